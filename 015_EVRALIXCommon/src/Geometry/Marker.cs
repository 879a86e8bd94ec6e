/*
 * A point with an integer ID whose two-coordinate Assign can raise OnChanged with null sender and
 * arguments.
 */
using System;

namespace EVRALIX.Common.Geometry;

public class Marker : Point3D
{
	public int ID;
	public EventHandler OnChanged;

	public Marker(double x, double y, int id = 0) : base(x, y)
	{
		ID = id;
	}

	public void Assign(double x, double y, bool updateFlag)
	{
		X = x;
		Y = y;
		if (updateFlag && OnChanged != null) OnChanged(null, null);
	}
}
