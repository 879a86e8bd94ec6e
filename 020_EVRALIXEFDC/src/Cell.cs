using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Data.Components;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;
using Point = EVRALIX.Common.Geometry.Point3D;
using Color = System.Drawing.Color;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// One quadrilateral cell of the mesh. Corners in Nodes run SW, NW, NE, SE, which gives a
	/// positive area in GetArea. The rotation cosines CUE, CUN, CVE and CVN, together with DX and
	/// DY, describe the same shape, so editing one set means recomputing the other.
	/// </summary>
	public class Cell : ICellData, Abstractions.IMeshCell
	{
		#region Variables
		//General
		private EE_EditCell m_EditCell = new EE_EditCell();
		public int _id = 0;
		public int _row = 0;
		public int _col = 0;
		public int Domain = 1;
		public int Code = 0;
		public int Block = 0;
		public int _kl = 1;
		public double Xc = 0;
		public double Yc = 0;
		public float DX = 0f;
		public float DY = 0f;
		public float Depthdxdy = 0f;
		public float BELV = 0f;
		public float selec_height = 0f;
		public int iGVC = 0;
		public float ZScale = 1f;
		public float ZScale2 = 0f;
		public float WindShelter = 1f;
		public float[] _dzc = null;
		public float CUE = 0f;
		public float CVE = 0f;
		public float CUN = 0f;
		public float CVN = 0f;
		public float Rough = 0.01f;
		public int Veg = 0;
		public float BLANCHORU = 0f;
		public float BLANCHORV = 0f;
		public float BLDRAFTU = 0f;
		public float BLDRAFTV = 0f;
		public float BLSILLU = 0f;
		public float BLSILLV = 0f;
		public float FCORC = 0f;

		//Services
		public Grid Grid = null;
		public int Masks = 0;
		public int TextureId = 0;
		public bool IsSelected = false;
		public bool IsDry = false;
		protected bool m_active = true;

		//Transient variables
		private Cell m_cell;

		public ValueTuple<double, double>[] Nodes = new ValueTuple<double, double>[4];
		public float[] Zn = new float[4];
		public int[] NodeIds { get; set; } = new int[4];

		//Neighbor-cells
		public Cell[] Neighbors = new Cell[8];

		public List<object> Objects = new System.Collections.Generic.List<object>();
		#endregion

		#region Properties

		public int ID
		{
			get { return this._id; }
			set { this._id = value; }
		}
		public int Row
		{
			get { return this._row; }
			set { this._row = value; }
		}
		public int Col
		{
			get { return this._col; }
			set { this._col = value; }
		}
		public EVRALIX.Data.Components.CellIndex CellIndex
		{
			get { return new EVRALIX.Data.Components.CellIndex(this._col, this._row, this._id); }
			set
			{
				this._col = value.I;
				this._row = value.J;
				this._id = value.L;
			}
		}
		public int KL
		{
			get { return this._kl; }
			set { this._kl = value; }
		}
		public float[] DZC
		{
			get { return this._dzc; }
			set { this._dzc = value; }
		}

		/// <summary>
		/// A null NodeIds counts as zero nodes.
		/// </summary>
		int Abstractions.IMeshCell.NodeCount => NodeIds?.Length ?? 0;

		public float Depth { get; set; } = 0;

		/// <summary>
		/// The model's horizontal option decides when a model exists. Otherwise the grid's
		/// coordinate system type decides.
		/// </summary>
		private bool IsGeographic => Grid?.Model != null? Grid.Model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.Geographic : Grid?.CoordSys is GeographicCoordinateSystem;

		public bool IsActive
		{
			get { return m_active; }
			set
			{
				m_active = value;
			}
		}

		/// <summary>
		/// Code 7 marks a sliver, and slivers are left out of IsPlotted.
		/// </summary>
		[JsonIgnore]
		public bool IsSliver => Code == 7;     //Sliver

		[JsonIgnore]
		public bool IsPlotted => m_active && !IsSliver;     //Sliver cells

		#region Neighbors

		/// <summary>
		/// Neighbors slots run SW=0, W=1, NW=2, N=3, NE=4, E=5, SE=6, S=7. These getters return
		/// null for inactive cells, but Neighbors itself does not.
		/// </summary>
		public Cell SouthWest      //cell 0
		{
			get { return Neighbors[0] != null && Neighbors[0].IsActive ? Neighbors[0] : null; }
			set { Neighbors[0] = value; }
		}
		public Cell West           //cell 1
		{
			get { return Neighbors[1] != null && Neighbors[1].IsActive ? Neighbors[1] : null; }
			set { Neighbors[1] = value; }
		}
		public Cell NorthWest      //cell 2
		{
			get { return Neighbors[2] != null && Neighbors[2].IsActive ? Neighbors[2] : null; }
			set { Neighbors[2] = value; }
		}
		public Cell North          //cell 3
		{
			get { return Neighbors[3] != null && Neighbors[3].IsActive ? Neighbors[3] : null; }
			set { Neighbors[3] = value; }
		}
		public Cell NorthEast      //cell 4
		{
			get { return Neighbors[4] != null && Neighbors[4].IsActive ? Neighbors[4] : null; }
			set { Neighbors[4] = value; }
		}
		public Cell East           //cell 5
		{
			get { return Neighbors[5] != null && Neighbors[5].IsActive ? Neighbors[5] : null; }
			set { Neighbors[5] = value; }
		}
		public Cell SouthEast      //cell 6
		{
			get { return Neighbors[6] != null && Neighbors[6].IsActive ? Neighbors[6] : null; }
			set { Neighbors[6] = value; }
		}
		public Cell South          //cell 7
		{
			get { return Neighbors[7] != null && Neighbors[7].IsActive ? Neighbors[7] : null; }
			set { Neighbors[7] = value; }
		}

		#endregion

		public Annotation Location()
		{
			return new Annotation(this.Xc, this.Yc, this.SurfaceElevation);
		}

		//Masks
		public bool MaskedWest
		{
			// Bit 0x01 is west and 0x02 is south. The setters flip a bit only when it differs, so
			// other bits are untouched.
			get { return (this.Masks & 0x01) > 0 ? true : false; }
			set
			{
				if ((this.Masks & 0x01) > 0 != value)
				{
					this.Masks ^= 0x01;
				}
			}
		}
		public bool MaskedSouth
		{
			get { return (this.Masks & 0x02) > 0 ? true : false; }
			set
			{
				if ((this.Masks & 0x02) > 0 != value)
				{
					this.Masks ^= 0x02;
				}
			}
		}

		public float SurfaceElevation { get { return (float)(this.BELV + this.Depth); } }
		public float SelectionHeight
		{
			get
			{
				// A stored 0 counts as unset and is replaced by the surface elevation on the next
				// read.
				if(selec_height == 0f)
					selec_height = this.SurfaceElevation;

				return selec_height;
			}
			set { this.selec_height = value; }
		}

		public double Area { get { return GetArea(); } }
		/// <summary>
		/// No angle is stored. The getter derives it from the cosines, and the setter rewrites
		/// them.
		/// </summary>
		public double Angle { get { return ComputeAngle(); } set { ComputeRotation(value); } }

		public void ClearMasks()
		{
			ClearWestMasks();
			ClearSouthMasks();
		}
		public void ClearWestMasks()
		{
			this.MaskedWest = false;
			this.BLANCHORU = this.BLDRAFTU = this.BLSILLU = 0f;
		}
		public void ClearSouthMasks()
		{
			this.MaskedSouth = false;
			this.BLANCHORV = this.BLDRAFTV = this.BLSILLV = 0f;
		}
		#endregion

		#region Constructors, clone

		public Cell()
		{
		}

		/// <summary>Default constructor.
		/// <para>Object representation of a base EFDC mesh cell.</para>
		/// </summary>
		/// <param name="grid">The <see cref="Grid"/> that will contain this <see cref="Cell"/>.</param>
		///<param name="id">The <see cref="Cell"/> id number.</param>
		/// <param name="i">The west-to-east logical row this <see cref="Cell"/> will belong to.</param>
		/// <param name="j">The south-to-north logical column that this <see cref="Cell"/> will belong to.</param>
		///<param name="type">The <see cref="Cell"/> type represents the basic shape of the cell. This method will create a generic cell.</param>
		public Cell(Grid grid, int id, int i, int j, int type)
		{
			this.Grid = grid;
			this._id = id;
			this._col = i;
			this._row = j;
			this.Code = type;
		}

		public ICellData Clone()
		{
			// Arrays are copied so the clone's geometry is independent. Neighbours, objects and
			// the editor start empty, while Grid is shared.
			Cell clone = (Cell)this.MemberwiseClone();

			clone._dzc = (float[])this._dzc?.Clone();
			clone.Nodes = (ValueTuple<double, double>[])this.Nodes?.Clone();
			clone.Zn = (float[])this.Zn?.Clone();
			clone.NodeIds = (int[])this.NodeIds?.Clone();
			clone.Neighbors = new Cell[8];
			clone.Objects = new List<object>();
			clone.m_EditCell = new EE_EditCell();
			clone.m_cell = null;

			return clone;
		}
		#endregion

		#region General methods and properties for cell creation and modification

		/// <summary>Gets the shortest side length of this <see cref="Cell"/>.
		/// <para>This is used to estimate a search radius for things in nearby cells.</para></summary>
		/// <param name="viewer"></param>
		/// <returns>The shortest side length.</returns>
		public double Radius(Viewer viewer)
		{
			var nodes = new ValueTuple<double, double>[4];
			// Every corner uses the mean latitude as its reference, so all four sides are scaled
			// the same way.
			double avgY = (Nodes[0].Item2 + Nodes[1].Item2 + Nodes[2].Item2 + Nodes[3].Item2) / 4;
			double dX;

			for (int i = 0; i < 4; i++)
			{
				nodes[i] = IsGeographic ? Geometry.LatLonToMeters(Nodes[i].Item1, Nodes[i].Item2, avgY) : new ValueTuple<double, double>(Nodes[i].Item1, Nodes[i].Item2);
			}

			//compute distance between each side
			double d1 = Distance(nodes[0], nodes[1]);
			double d2 = Distance(nodes[1], nodes[2]);
			double d3 = Distance(nodes[2], nodes[3]);
			double d4 = Distance(nodes[3], nodes[0]);
			dX = Math.Min(Math.Min(d1, d2), Math.Min(d3, d4));

			return dX;

			double Distance(ValueTuple<double, double> a, ValueTuple<double, double> b)
			{
				double dx = (a.Item1 - b.Item1);
				double dy = (a.Item2 - b.Item2);
				return Math.Sqrt(dx * dx + dy * dy);
			}
		}

		public double[][] GetUtmCorners()
		{
			double[][] utm = new double[2][];
			utm[0] = new double[4];
			utm[1] = new double[4];

			if (IsGeographic)
			{
				var proj = new EVRALIX.Common.Mapping.Projection();
				// All four corners use the zone of the cell centre, even when a corner lies across
				// a zone boundary.
				proj.Zone = EVRALIX.Common.Mapping.Projection.UtmZone(Xc, Yc);
				//translate corners to utm
				for (int i = 0; i < 4; i++)
				{
					proj.Geo_2_UTM(Nodes[i].Item1, Nodes[i].Item2, out utm[0][i], out utm[1][i]);
				}
			}
			else
			{
				for (int i = 0; i < 4; i++)
				{
					utm[0][i] = Nodes[i].Item1;
					utm[1][i] = Nodes[i].Item2;
				}
			}
			return utm;
		}

		/// <summary>Computes and reassigns node values to the <see cref="Cell"/> set.
		/// <para>Should be called after the dx, dy, and angle of rotation have been changed.</para></summary>
		/// <param name="isGeographic">If true, the horizontal projection is assumed to be geographic and the node values are transformed to latitude and longitude.</param>
		/// <returns></returns>
		public double[][] ComputeNodes(bool isGeographic)
		{
			//should use UTM
			double Xc = this.Xc;
			double Yc = this.Yc;
			double[] utmX = new double[4];
			double[] utmY = new double[4];
			var proj = new EVRALIX.Common.Mapping.Projection();
			if (isGeographic)
			{
				// The zone is chosen from the cell centre, so every corner is converted in the
				// same zone and back again.
				proj.Zone = EVRALIX.Common.Mapping.Projection.UtmZone(this.Xc, this.Yc);
				proj.Geo_2_UTM(Xc, Yc, out Xc, out Yc);
			}

			// At angle 0 (CUE=CVN=1, CUN=CVE=0) with DX=10 and DY=4, this produces SW (Xc-5,Yc-2),
			// NW (Xc-5,Yc+2), NE (Xc+5,Yc+2) and SE (Xc+5,Yc-2). This matches the order GetArea
			// expects.
			utmX[0] = Xc - 0.5 * (DX * CUE + DY * CVE);
			utmY[0] = Yc - 0.5 * (DX * CUN + DY * CVN);
			utmX[1] = Xc - 0.5 * (DX * CUE - DY * CVE);
			utmY[1] = Yc - 0.5 * (DX * CUN - DY * CVN);
			utmX[2] = Xc + 0.5 * (DX * CUE + DY * CVE);
			utmY[2] = Yc + 0.5 * (DX * CUN + DY * CVN);
			utmX[3] = Xc + 0.5 * (DX * CUE - DY * CVE);
			utmY[3] = Yc + 0.5 * (DX * CUN - DY * CVN);
			var corners = new double[2][] { new double[4], new double[4] };
			for (int i = 0; i < 4; i++)
			{
				corners[0][i] = utmX[i];
				corners[1][i] = utmY[i];
			}
			if (isGeographic)
			{
				for (int i = 0; i < 4; i++)
				{
					proj.UTM_2_Geo(utmX[i], utmY[i], out corners[0][i], out corners[1][i]);
				}
			}
			return corners;
		}

		/// <summary>Gets the area of this <see cref="Cell"/> in m2.</summary>
		/// <remarks><para>This is a square-meter area computed from the corner nodes of this <see cref="Cell"/>.</para>
		/// <para>The sign of the area corresponds to which direction (clock- or counter-clockwise) the corner nodes are assembled.</para></remarks>
		public double GetArea()
		{
			double area = 0;

			var utm = GetUtmCorners();
			double[] x = utm[0];
			double[] y = utm[1];
			int j = 3;

			for (int i = 0; i < 4; i++)
			{
				// Shoelace sum with j trailing i. For the unit square ordered SW(0,0), NW(0,1),
				// NE(1,1), SE(1,0), the sum is 2 and the area is +1. A negative result means the
				// corners run the other way.
				area += (x[i] - x[j]) * (y[i] + y[j]);
				j = i;
			}
			return 0.5 * area;
		}

		/// <summary>Gets the area of this <see cref="Cell"/> in m2.</summary>
		/// <remarks><para>Assumes the  result of ComputeDXDY() returns the square-meter dimensions of the cell.</para></remarks>
		public double CellArea() { return DX * DY; }

		/// <summary>Based on the <see cref="Cell"/> CornerPoints this method calculates the dx, dy, and angle of this <see cref="Cell"/>
		/// <para>The results of this method assume the longtitude and latitude of each corner point are projected to UTM.</para>
		/// <para>The angle is calculated as the angle between the lines connecting c0 to c3 and c2 to c1.</para>
		/// </summary>
		public void ComputeDXDY()
		{
			var utm = GetUtmCorners();
			double[] utmX = utm[0];
			double[] utmY = utm[1];
			double area = 0;

			int j = 3;
			for (int i = 0; i < 4; i++)
			{
				area += (utmX[i] - utmX[j]) * (utmY[i] + utmY[j]);
				j = i;
			}
			area /= 2.0;


			//Angle--note the top-left to bottom-right diagonal is used as the xi of the grid
			double xi1 = utmX[3] - utmX[0];
			double eta1 = utmY[3] - utmY[0];
			double c1 = Math.Sqrt(xi1 * xi1 + eta1 * eta1);
			double angle1 = Math.Atan2(eta1, xi1);
			double xi2 = utmX[2] - utmX[1];
			double eta2 = utmY[2] - utmY[1];
			double c2 = Math.Sqrt(xi2 * xi2 + eta2 * eta2);
			double angle2 = Math.Atan2(eta2, xi2);

			//dX and dY
			DX = (float)(c1 + c2) / 2.0f;
			DY = (float)(Math.Abs(area) / DX);

			//Angle
			double a = 0.5 * (angle1 + angle2);
			// Averaging two angles on either side of ±180° gives the wrong direction. For example,
			// 179° and -179° average to 0°; adding π turns the result into the intended 180°.
			if (Math.Sign(angle1) != Math.Sign(angle2) && Math.Abs(angle1) > Math.PI / 2)  //If one of the angle components is near zero
			{
				a += Math.PI;
			}

			a *= MathHelpers.Rad2Deg;
			while (a < 0.0) a += 360.0;
			while (a >= 360.0) a -= 360.0;
			// Assigning Angle goes through ComputeRotation, so this call also overwrites CUE, CUN,
			// CVE and CVN.
			this.Angle = a;
		}

		/// <summary>computes the cosine and sine of the cell rotation</summary>
		public void ComputeRotation(double value)
		{
			double a = value * Math.PI / 180.0;
			CUE = (float)Math.Cos(a);
			CUN = (float)Math.Sin(a);
			// The v axis is the u axis turned 90° anticlockwise. At 90°, CUE≈0, CUN=1, CVE=-1 and
			// CVN≈0.
			CVE = -CUN;
			CVN = CUE;
		}

		/// <summary>
		/// Computes the angle of the x-grid line and the angle of the y-grid line and averages them to obtain
		/// the angle of the cell.
		/// </summary>
		public double ComputeAngle()
		{
			double angle1 = System.Math.Atan2(CUN, CUE);
			// For the orthogonal axes set by ComputeRotation, this gives the same angle as angle1.
			double angle2 = System.Math.Atan2(-CVE, CVN);

			double angle = 0.5 * (angle1 + angle2);
			if (Math.Sign(angle1) != Math.Sign(angle2) && Math.Abs(angle1) > Math.PI / 2)  //If one of the angle components is near zero
			{
				angle += Math.PI;
			}

			angle *= MathHelpers.Rad2Deg;
			while (angle < 0.0) angle += 360.0;
			while (angle >= 360.0) angle -= 360.0;

			return angle;
		}

		/// <summary>Reverses the corner node order,</summary>
		/// <remarks>This is done for cells whose area have a negative sign, which can be with the following corner node configuration.</remarks>
		/// <remarks><para>cnw---cne</para>
		/// <para>|-----|</para>
		/// <para>csw___cse</para>
		/// return</remarks>
		public void Reverse()
		{
			var nodes = new ValueTuple<double, double>[4];
			var zn = new float[4];
			for (int i = 0; i < 4; i++)
			{
				// Swaps 0↔3 and 1↔2. This flips the sign of the area while the same diagonal pairs
				// stay opposite.
				int ii = 3 - i;
				nodes[ii] = Nodes[i];
				zn[ii] = Zn[i];
			}
			Nodes = nodes;
			Zn = zn;
			ComputeDXDY();
		}

		/// <summary>
		/// Rotates the cell--rotates the cell nodes by one position 0->1, 1->2, 2->3, 3->0. 
		/// </summary>
		/// <remarks>This is useful for Cells which have twisted (self-crossing) 
		/// corner nodes, which can lead to erroring out of the Cell.ComputeDXDY() method.
		/// <code>Example: cnw---cne, 
		/// |-----|, 
		/// csw___cse is turned to
		/// cnw___csw,
		/// |_____|,
		/// cse---cne</code>
		/// </remarks>
		/// <returns>sizes the cell</returns>
		public void Rotate()
		{
			var nodes = new ValueTuple<double, double>[4];
			var zn = new float[4];
			for (int i = 0; i < 4; i++)
			{
				// Node i moves to slot i+1.
				int ii = (i + 1) % 4;
				nodes[ii] = Nodes[i];
				zn[ii] = Zn[i];
			}
			Nodes = nodes;
			Zn = zn;
			ComputeDXDY();
		}
		/// <summary>
		/// Rotates the cell corner nodes for rotation around the cell centers
		/// </summary>
		public void AutoRotate(bool isGeographic, bool updateDxDy = false)
		{
			//auto align the grid to east/west or north/south
			//cell center points
			double[,] pointP = new double[8, 2];
			// Orientation is fixed first, so every candidate rotation is tested on corners in the
			// same winding.
			double area = this.Area;

			if (area < 0.0)
			{
				this.Reverse();
			}

			//get neighboring cell center locations
			for (int n = 0; n < 8; n++)
			{
				if (this.Neighbors[n] != null)
				{
					pointP[n, 0] = 0.5 * (this.Xc + this.Neighbors[n].Xc);
					pointP[n, 1] = 0.5 * (this.Yc + this.Neighbors[n].Yc);
				}
			}

			//try different node orders to find the rotation closest to 
			// neighbors that yields the orthonalist grid
			double best = double.MaxValue;
			int ibest = -1;
			for (int i = 0; i < 4; i++)
			{
				double distsq = 0.0;
				// Candidate i is scored by matching node i+n to the midpoint toward diagonal
				// neighbour 2n (SW, NW, NE, SE), and the edge after it to the midpoint toward side
				// neighbour 2n+1 (W, N, E, S). Raw Neighbors are used here, so inactive cells
				// count too.
				for (int n = 0; n < 4; n++)
				{
					//grid node index
					int j = (i + n) % 4;
					//next grid node index
					int k = (i + n + 1) % 4;
					//neighboring celldistance from mid-node
					if (this.Neighbors[2 * n] != null)
					{
						double x = 0.5 * (this.Xc + this.Neighbors[2 * n].Xc);
						double y = 0.5 * (this.Yc + this.Neighbors[2 * n].Yc);
						double dist1 = this.Nodes[j].Item1 - x;
						double dist2 = this.Nodes[j].Item2 - y;
						distsq += dist1 * dist1 + dist2 * dist2;
					}
					//edge between nodes
					if (this.Neighbors[2 * n + 1] != null)
					{
						double x = 0.5 * (this.Xc + this.Neighbors[2 * n + 1].Xc);
						double y = 0.5 * (this.Yc + this.Neighbors[2 * n + 1].Yc);
						double dist1 = 0.5 * (this.Nodes[j].Item1 + this.Nodes[k].Item1) - x;
						double dist2 = 0.5 * (this.Nodes[j].Item2 + this.Nodes[k].Item2) - y;
						distsq += dist1 * dist1 + dist2 * dist2;
					}
				}
				// if distance is shortest, save info
				if (best > distsq)
				{
					best = distsq;
					ibest = i;
				}
			}
			// rotate nodes based on shortest distance
			var nodes = new ValueTuple<double, double>[4];
			float[] zn = new float[4];
			double xc = 0.0, yc = 0.0;
			for (int i = 0; i < 4; i++)
			{
				int j = (ibest + i) % 4;
				nodes[i] = Nodes[j];
				zn[i] = Zn[j];
				xc += nodes[i].Item1;
				yc += nodes[i].Item2;
			}
			Nodes = nodes;
			Zn = zn;
			// The centre is reset to the mean of the corners.
			this.Xc = xc / 4.0;
			this.Yc = yc / 4.0;

			if (updateDxDy)
			{
				this.ComputeDXDY();
			}
			this.ComputeNodes(isGeographic);
		}

		/// <summary>Like <see cref="AutoRotate"/> this method rotates the corner nodes to find a rotation closer to the original point location.</summary>
		/// <remarks><para>It is used to rotate 4 cells, two of which have been swapped to fit a quasi-rectilinear mesh.</para>
		/// </remarks>
		public void RotateCorners()
		{
			double area = this.Area;
			if (area < 0.0)
			{
				this.Reverse();
			}
			// Each pass scores the current order and then shifts it one step. After four passes
			// the nodes are back in their original order, so the loop below applies the best
			// shift.
			int roti = 0;
			int bestScore = -1;
			for (int i = 0; i < 4; i++)
			{
				int score = this.CornerOrderScore();
				// choose best point setting
				if (score > bestScore)
				{
					bestScore = score;
					roti = i;
				}
				this.RotateNodes();
			}
			for (int i = 0; i < roti; i++)
			{
				this.RotateNodes();
			}
		}

		private int CornerOrderScore()
		{
			double xa = 0.25 * (this.Nodes[0].Item1 + this.Nodes[1].Item1 + this.Nodes[2].Item1 + this.Nodes[3].Item1);
			double ya = 0.25 * (this.Nodes[0].Item2 + this.Nodes[1].Item2 + this.Nodes[2].Item2 + this.Nodes[3].Item2);

			Cell[] pcell = new Cell[] { this.West, this.North, this.East, this.South };
			// Edges 0-1, 1-2, 2-3 and 3-0 face West, North, East and South for SW, NW, NE, SE
			// order, matching pcell.
			int[,] rot = { { 0, 1 }, { 1, 2 }, { 2, 3 }, { 3, 0 } };
			int score = 0;

			for (int i = 0; i < 4; i++)
			{
				if (pcell[i] == null)
				{
					continue;
				}
				// compute direction from cell center to neighboring cell center
				double xd = pcell[i].Xc - xa;
				double yd = pcell[i].Yc - ya;

				// compute parallel rotation with bet dot product
				int bestrot = -1;
				double max = double.NegativeInfinity;
				for (int j = 0; j < 4; j++)
				{
					double xr = 0.5 * (this.Nodes[rot[j, 0]].Item1 + this.Nodes[rot[j, 1]].Item1) - xa;
					double yr = 0.5 * (this.Nodes[rot[j, 0]].Item2 + this.Nodes[rot[j, 1]].Item2) - ya;
					// compute dot product
					double dp = xr * xd + yr * yd;
					if (dp > max)
					{
						max = dp;
						bestrot = j;
					}
				}
				// A point is scored when the neighbour lies most nearly in the direction of its
				// expected edge. Totals range from 0 to 4, and only active W, N, E and S
				// neighbours take part.
				if (bestrot == i)
				{
					score++;
				}
			}
			return score;
		}

		private void RotateNodes()
		{
			var nodes = new ValueTuple<double, double>[4];
			var zn = new float[4];
			for (int i = 0; i < 4; i++)
			{
				// Slot i takes node i+1, which is the opposite shift to Rotate.
				int k = (i + 1) % 4;
				nodes[i] = Nodes[k];
				zn[i] = Zn[k];
			}
			Nodes = nodes;
			Zn = zn;
		}

		//Cell area from nodes
		public double ComputeArea()
		{
			double area = 0.0;
			int j = 3;
			for (var i = 0; i < 4; i++)
			{
				area += (this.Nodes[i].Item1 - this.Nodes[j].Item1) * (this.Nodes[i].Item2 + this.Nodes[j].Item2);
				j = i;
			}
			return 0.5 * area;
		}

		/// <summary>
		/// Makes a valid EFDC cell by computing cell rotation and nodes, checks area direction, and sets dx, dy.
		/// <para>Removes twisted cells and computes the cell rotation as the average up-down and left-right line rotations.</para>
		/// </summary>
		public void MakeValid()
		{
			double area = GetArea();
			if (area < 0)
			{
				this.Reverse();
				area = GetArea();
			}
			{
				// Sizes must already be positive. Otherwise the cell is logged and its nodes are
				// left as they were.
				if (DX <= 0 || DY <= 0)
				{
					LimitedLogger.Log("Cell {0}, DX={1:F2}, DY={2:F2}", _id, DX, DY);
					return;
				}

				int iCnt = 0;
				double cosa = 0, sina = 0;
				Action<Cell, Cell, int> dAngle = (Cell c1, Cell c2, int dir) =>
				  {
					  if (c1 != null && c2 != null)
					  {
						  double dx = c2.Xc - c1.Xc;
						  double dy = c2.Yc - c1.Yc;
						  double dist = Math.Sqrt(dx * dx + dy * dy);
						  switch (dir)
						  {
							  case 1:
								  // North-south pairs are turned by -90° so that they also
								  // estimate the u direction. A north neighbour straight above
								  // (dx=0, dy=d) adds cos 1 and sin 0, which is 0°.
								  cosa += dy / dist; sina += -dx / dist;
								  break;
							  default:
								  cosa += dx / dist; sina += dy / dist;
								  break;
						  }
						  iCnt++;
					  }
				  };
				dAngle(this, this.East, 0);
				dAngle(this.West, this, 0);
				dAngle(this, this.North, 1);
				dAngle(this.South, this, 1);

				// With no active E, W, N or S neighbour there is no direction, and the nodes are
				// left as they are.
				if (iCnt == 0)
					return;
				cosa /= iCnt;
				sina /= iCnt;
				//Compute averge angle
				double invDx = 0.5 * DX;
				double invDy = 0.5 * DY;
				double xc = Xc, yc = Yc;
				bool geo = IsGeographic;
				var proj = new EVRALIX.Common.Mapping.Projection();
				if (geo)
				{
					proj.Zone = EVRALIX.Common.Mapping.Projection.UtmZone(Xc, Yc);
					proj.Geo_2_UTM(Xc, Yc, out xc, out yc);
				}
				ValueTuple<double, double>[] nodes = new ValueTuple<double, double>[4];
				nodes[0] = new ValueTuple<double, double>(xc - (invDx * cosa - invDy * sina), yc - (invDx * sina + invDy * cosa));
				nodes[1] = new ValueTuple<double, double>(xc - (invDx * cosa + invDy * sina), yc - (invDx * sina - invDy * cosa));
				nodes[2] = new ValueTuple<double, double>(xc + (invDx * cosa - invDy * sina), yc + (invDx * sina + invDy * cosa));
				nodes[3] = new ValueTuple<double, double>(xc + (invDx * cosa + invDy * sina), yc + (invDx * sina - invDy * cosa));
				if (geo)
				{
					for (int i = 0; i < 4; i++)
					{
						proj.UTM_2_Geo(nodes[i].Item1, nodes[i].Item2, out double lon, out double lat);
						nodes[i] = new ValueTuple<double, double>(lon, lat);
					}
				}

				Nodes = nodes;
			}
		}

		/// <summary>
		/// Transforms the locations of the cell's corner noded based on a coordinate system.
		/// <para>Applies conversions to projected, geographic, cartesian, and imperial coordinate systems.</para>
		/// <para>The source coordinate system should be the currently viewed chart and the destination coordinate system the one specified for the model.</para>
		/// </summary>
		/// <param name="trans">The transformation into the destination coordinate system where corner nodes will be transformed into.</param>
		public void ConvertToCoordSys(ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
		{
			// A null transformation leaves the nodes and centre unchanged.
			if (trans != null)
			{
				int n = 4;
				Xc = 0;
				Yc = 0;
				// transform all corner points
				for (int i = 0; i < n; i++)
				{
					var (x, y) = Cartography.Transform(trans, Nodes[i].Item1, Nodes[i].Item2);
					Nodes[i] = new ValueTuple<double, double>(x, y);
					Xc += Nodes[i].Item1;
					Yc += Nodes[i].Item2;
				}
				// The centre becomes the mean of the transformed corners, not a transform of the
				// old centre.
				Xc /= n;
				Yc /= n;
			}
		}

		private bool IsBetween(Cell cell, int idx)
		{
			if (cell == null)
			{
				return false;
			}
			return IsBetween(Nodes[idx].Item1, Xc, cell.Xc) || IsBetween(Nodes[idx].Item2, Yc, cell.Yc);
		}

		private bool IsBetween(double value, double value1, double value2)
		{
			return (value > value1 && value < value2) || (value > value2 && value < value1);
		}

		#endregion

		#region OpenGL Drawing
		public Point Centroid => new Point(Xc, Yc, BELV);
		/// <summary>
		/// Bottom gives the bed elevation, and top adds Depth.
		/// </summary>
		public Point Center(bool isBottom, float offset = 0)  //Grid box centers added 6/2015
		{
			float elev = BELV + (isBottom ? 0 : Depth) + offset;
			return new Point(Xc, Yc, elev);
		}
		public Polyline3D Polygon() //Grid boxes added 6/2015
		{

			var poly = new Polyline3D();
			// Five points close the ring by repeating node 0.
			for (int i = 0; i < 5; i++)
			{
				int ii = i % 4;
				poly.Add(new Point(Nodes[ii].Item1, Nodes[ii].Item2, Zn[ii]));
			}

			return poly;
		}
		/// <summary>
		/// Unit square in I,J index space, not in map coordinates.
		/// </summary>
		public Polyline3D CellMap()
		{
			var poly = new Polyline3D();
			poly.Name = (_col).ToString() + ", " + (_row).ToString();
			poly.Add(new Point(_col, _row, 0));
			poly.Add(new Point(_col, _row + 1, 0));
			poly.Add(new Point(_col + 1, _row + 1, 0));
			poly.Add(new Point(_col + 1, _row, 0));
			poly.Add(new Point(_col, _row, 0));
			poly.ShowMarkers = false;
			return poly;
		}

		/// <summary>Tests whether a location (x, y) is within a cell.</summary>
		/// <param name="Xp">x-cartesian location</param>
		/// <param name="Yp">y-cartesian location</param>
		/// <returns>true if the point (Xp, Yp) is inside this <see cref="Cell"/></returns>
		public bool Contains(double Xp, double Yp, bool winding = false)
		{
			// Crossing test along a ray toward +x. The winding option counts signed crossings
			// instead, and any nonzero total means inside.
			bool inside = false;
			bool yflag0, yflag1;
			int inode = 4;
			double xOrigIntersect;
			double xnode = Nodes[inode - 1].Item1;
			double xnode1;
			double ynode = Nodes[inode - 1].Item2;
			double ynode1;
			// Treating y == Yp as "above" makes a vertex on the ray count for only one of its two
			// edges.
			yflag0 = (ynode >= Yp);
			int windingDegree = 0;
			for (int jnode = 0; jnode < inode; jnode++)
			{
				//** XOR replaced with logical testing
				xnode1 = Nodes[jnode].Item1;
				ynode1 = Nodes[jnode].Item2;
				yflag1 = (ynode1 >= Yp);
				if (yflag0 != yflag1)
				{
					bool xflag0 = (xnode >= Xp);
					// When both ends are on the same side of Xp, the crossing is decided without
					// division. Both right means a crossing; both left means none.
					if (xflag0 == (xnode1 >= Xp))
					{
						if (winding)
						{
							if (xflag0) { windingDegree += yflag0 ? -1 : 1; };
						}
						else
						{
							if (xflag0) { inside = !inside; };
						}
					}
					else
					{
						xOrigIntersect = xnode1 - (ynode1 - Yp) * (xnode - xnode1) / (ynode - ynode1);
						if (xOrigIntersect >= Xp)
						{
							if (winding)
							{
								windingDegree += yflag0 ? -1 : 1;
							}
							else
							{
								inside = !inside;
							}
						}
					}
				}
				//** Move to the next pair of vertices, retaining info as possible
				yflag0 = yflag1;
				xnode = xnode1;
				ynode = ynode1;
			}
			if (winding)
			{
				inside = windingDegree != 0;
			}
			return inside;
		}

		public List<Point> GetPoints(bool useCorner = true)
		{
			List<Point> points = new List<Point>();

			if (!useCorner)
			{
				// Corners are rebuilt from DX, DY and the rotation rather than taken from Nodes.
				double[][] corners = ComputeNodes(IsGeographic);
				for (int i = 0; i < 5; i++)
				{
					points.Add(new Point(corners[0][i % 4], corners[1][i % 4], 0));
				}
				return points;
			}
			// Codes 1–4 give closed triangles. Code 1 drops node 2, code 2 drops node 3, code 3
			// drops node 0 and code 4 drops node 1. Any other code gives the closed quad.
			// GetColors must use the same order.
			int code = this.Code;
			switch (code)
			{
				case 3:
					points.Add(new Point(Nodes[1].Item1, Nodes[1].Item2, 0));
					points.Add(new Point(Nodes[2].Item1, Nodes[2].Item2, 0));
					points.Add(new Point(Nodes[3].Item1, Nodes[3].Item2, 0));
					points.Add(new Point(Nodes[1].Item1, Nodes[1].Item2, 0));
					break;
				case 4:
					points.Add(new Point(Nodes[2].Item1, Nodes[2].Item2, 0));
					points.Add(new Point(Nodes[3].Item1, Nodes[3].Item2, 0));
					points.Add(new Point(Nodes[0].Item1, Nodes[0].Item2, 0));
					points.Add(new Point(Nodes[2].Item1, Nodes[2].Item2, 0));
					break;
				case 1:
					points.Add(new Point(Nodes[0].Item1, Nodes[0].Item2, 0));
					points.Add(new Point(Nodes[1].Item1, Nodes[1].Item2, 0));
					points.Add(new Point(Nodes[3].Item1, Nodes[3].Item2, 0));
					points.Add(new Point(Nodes[0].Item1, Nodes[0].Item2, 0));
					break;
				case 2:
					points.Add(new Point(Nodes[0].Item1, Nodes[0].Item2, 0));
					points.Add(new Point(Nodes[1].Item1, Nodes[1].Item2, 0));
					points.Add(new Point(Nodes[2].Item1, Nodes[2].Item2, 0));
					points.Add(new Point(Nodes[0].Item1, Nodes[0].Item2, 0));
					break;
				default:
					for (int i = 0; i < 5; i++)
					{
						int ii = (i > 3) ? i - 4 : i;
						points.Add(new Point(Nodes[ii].Item1, Nodes[ii].Item2, 0));
					}
					break;
			}
			return points;
		}
		public List<Color> GetColors(Color[] c)
		{
			List<Color> colors = new List<Color>();
			int code = this.Code;
			switch (code)
			{
				// Mirrors GetPoints case by case, so c needs at least four entries.
				case 3:
					colors.Add(c[1]);
					colors.Add(c[2]);
					colors.Add(c[3]);
					colors.Add(c[1]);
					break;
				case 4:
					colors.Add(c[2]);
					colors.Add(c[3]);
					colors.Add(c[0]);
					colors.Add(c[2]);
					break;
				case 1:
					colors.Add(c[0]);
					colors.Add(c[1]);
					colors.Add(c[3]);
					colors.Add(c[0]);
					break;
				case 2:
					colors.Add(c[0]);
					colors.Add(c[1]);
					colors.Add(c[2]);
					colors.Add(c[0]);
					break;
				default:
					for (int i = 0; i < 5; i++)
					{
						int ii = (i > 3) ? i - 4 : i;
						colors.Add(c[ii]);
					}
					break;
			}
			return colors;
		}
		public bool IsPointInside(double Xp, double Yp)
		{
			// Codes 5 and above always test the full quad. Lower codes test the shape from
			// GetPoints.
			if (Code >= 5)
			{
				double[] x = new double[4];
				double[] y = new double[4];
				for (int i = 0; i < 4; i++)
				{
					x[i] = Nodes[i].Item1;
					y[i] = Nodes[i].Item2;
				}
				return Geometry.InsidePolygon(Xp, Yp, x, y, 4);
			}

			var cp = GetPoints(true);
			if (cp.Count < 3)
			{
				return false;
			}

			// The repeated closing point is dropped.
			double[] xc = new double[cp.Count - 1];
			double[] yc = new double[cp.Count - 1];
			for (int i = 0; i < cp.Count - 1; i++)
			{
				xc[i] = (float)cp[i].X;
				yc[i] = (float)cp[i].Y;
			}
			return Geometry.InsidePolygon(Xp, Yp, xc, yc, cp.Count - 1);
		}
		#endregion

		#region Cell methods and properties for modeling hydrodynamic, etc.

		#region Properties

		public void Properties(EvralixControl control, object obj)
		{
			if (control == null || !(obj is Cell))
				return;

			m_cell = (Cell)obj;

			var dg = (DataGridView)control.Data;
			m_EditCell.BindCell(dg, m_cell, null, m_cell.Grid.Model, null);
			control.Source = obj;
			control.ClearHandler();
			control.Update += new EventHandler(PropertiesUpdate);
			control.Button.Enabled = true;
		}

		public void PropertiesUpdate(object sender, EventArgs e)
		{
			if (sender is EvralixControl)
			{
				var dg = (DataGridView)((EvralixControl)sender).Data;
				m_EditCell.UpdateCell(dg, m_cell, m_cell.Grid.Model);      //Update range, etc
			}
		}
		#endregion

		#region Text annotations
		public string CellInfo(ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ct)
		{
			string info = "";
			info += string.Format("\nL = {0}; I,J = {1}, {2}", _id + 1, _col, _row);
			if (IsGeographic)
			{
				double x = Xc;
				double y = Yc;
				// Wraps longitudes above 180 and latitudes above 90, so 200 shows as 160°W. Zero
				// is labelled W or S.
				if (x > 180)
					x = x - 360;
				if (y > 90)
					y = y - 180;

				string EW = (x > 0) ? "E" : "W";
				string NS = (y > 0) ? "N" : "S";
				info += string.Format("\nLon, Lat: {0:F6}°{2}, {1:F6}°{3}", Math.Abs(x), Math.Abs(y), EW, NS);
			}
			double x1 = Xc;
			double y1 = Yc;

			var (x2, y2) = Cartography.Transform(ct, Xc, Yc);
			x1 = x2;
			y1 = y2;
			info += string.Format("\nX, Y (m): {0:F3}, {1:F3}", x1, y1);
			info += string.Format("\ndX, dY (m): {0:F3}, {1:F3}", DX, DY);
			return info;
		}
		public void UpdateBottomDepth(float elev, float depth, double hdry)
		{
			float sElevation = this.SurfaceElevation;
			// If both values changed, both are taken. If only depth changed, only depth changes.
			// If only elevation changed, the water surface stays put: with BELV 2 and Depth 3
			// (surface 5), a new elevation of 3 gives a depth of 2.
			if (this.BELV != elev && this.Depth != depth)
			{
				this.BELV = elev;
				this.Depth = depth;
			}
			else if (this.BELV == elev && this.Depth != depth)
			{
				this.Depth = depth;
			}
			else if (this.BELV != elev && this.Depth == depth)
			{
				this.BELV = elev;
				this.Depth = sElevation - elev;
			}
			// Applied in every branch, including when nothing changed, so depth is never left
			// below hdry.
			if (Depth < hdry)
			{
				this.Depth = (float)hdry;
			}
		}
		#endregion

		#region Model utils
		/// <summary>Returns the closest two cell corner nodes.</summary>
		/// <param name="x">The x-cartesian coordinate to check against.</param>
		/// <param name="y">The y-cartesian coordinate to check against.</param>
		/// <param name="i1">The first closest cell corner index. This index corresponds to the sides of <see cref="Cell"/>.</param>
		/// <param name="i2">The second closest cell corner index. This index corresponds to the sides of <see cref="Cell"/>.</param>
		public void Cell_ClosestSide(double x, double y, out int i1, out int i2)
		{
			int[] idx;
			double[] dist = new double[4];
			for (int i = 0; i < 4; i++)
			{
				//Distance from the corners
				dist[i] = MathHelpers.HYPOT(this.Nodes[i].Item1 - x, this.Nodes[i].Item2 - y);
			}
			ArrayHelpers.SortS_1D_Index(dist, out idx, false);
			i1 = idx[0];
			i2 = idx[1];
			// After the swap, i1 is always the lower corner index.
			if (i1 > i2)
			{
				ArrayHelpers.Swap<int>(ref i1, ref i2);
			}
		}

		public void SetSGZ(int KC)
		{
			float zsig = 0;
			// Only layers KL-1 through KC-1 are active. For example, GlobalDzc of 0.25 each, KC=4
			// and KL=3 give zsig=0.5, ZScale=2 and DZC=[0,0,0.5,0.5].
			for (int k = this.KL - 1; k < KC; k++)
			{
				zsig += this.Grid.ControlData.GridVertical.GlobalDzc[k];
			}
			// When the active layers sum to zero or less, ZScale and DZC keep their previous
			// values.
			if (zsig > 0)
			{
				this.ZScale = 1 / zsig;
				// A fresh array is created, so the += below starts from zero and layers under KL
				// stay 0.
				this.DZC = new float[KC];
				for (int k = this.KL - 1; k < KC; k++)
				{
					this.DZC[k] += this.Grid.ControlData.GridVertical.GlobalDzc[k] / zsig;
				}
			}
		}
		#endregion
		#endregion

		#region Overrides and operators
		public override bool Equals(object obj)
		{
			return Equals(obj as Cell);
		}
		public bool Equals(Cell p)
		{
			if (object.ReferenceEquals(p, null))
			{
				return false;
			}
			if (object.ReferenceEquals(this, p))
			{
				return true;
			}
			if (GetType() != p.GetType())
			{
				return false;
			}
			// Equality uses only the I,J position, not id or geometry.
			return (_row.Equals(p._row)) && (_col.Equals(p._col));
		}
		public static bool operator ==(Cell lhs, Cell rhs)
		{
			if (object.ReferenceEquals(lhs, null))
			{
				if (object.ReferenceEquals(rhs, null))
				{
					return true;
				}
				return false;
			}
			return lhs.Equals(rhs);
		}
		public static bool operator !=(Cell lhs, Cell rhs)
		{
			return !(lhs == rhs);
		}


		#region Overrides

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}
		public override string ToString()
		{
			return string.Format("{0} ({1}, {2})", _id + 1, _col, _row);
		}
		#endregion
		#endregion
	}


}
