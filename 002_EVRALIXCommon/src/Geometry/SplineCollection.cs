/*
 * Chains splines end to end into a ring and serves that ring as a boundary for drawing and mesh
 * input. Sort links the splines by matching end points within a tolerance. It records one
 * direction flag per spline and a list of corner nodes, then flips both when the signed area is
 * positive. Rotate, GetSplineIndices and the two boundary getters read those lists, so Sort must
 * run first, and the getters also need exactly four splines and four nodes. Contains uses the
 * separate point list that the constructors fill.
 */
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TriangleNet.Geometry;

namespace EVRALIX.Common.Geometry
{
	public class SplineCollection : IEnumerable<Spline>
	{
		protected Point3D m_origin;
		protected Triangulation m_tri;
		protected List<Vertex> m_points;
		protected List<Spline> m_splines = new();
		/// <summary>
		/// One flag per spline in m_splines, filled by Sort; true means the ring runs from Begin to
		/// End.
		/// </summary>
		protected List<bool> m_dirs = new();
		protected List<Point3D> m_nodes = new();
		protected SplineLayer m_layer;

		public List<Spline> Splines { get => m_splines; set => m_splines = value; }

		/// <summary>
		/// Returns null instead of throwing when the index is out of range.
		/// </summary>
		public Spline this[int index] { get { if (m_splines == null || index < 0 || index >= m_splines.Count) return null; return m_splines[index]; } }
		public int Count { get { if (m_splines == null) return 0; return m_splines.Count; } }

		public SplineCollection()
		{
		}

		public SplineCollection(SplineLayer layer, Triangulation tri, List<Vertex> points)
		{
			m_layer = layer;
			m_tri = tri;
			m_points = points;
		}

		/// <summary>
		/// Collects each distinct control point once. A point is skipped when an earlier one is
		/// within tol in both X and Y. Each check scans the whole list, so the cost grows with the
		/// square of the point count.
		/// </summary>
		public SplineCollection(SplineLayer layer, Triangulation tri, List<Spline> splines, double tol = 1e-9)
		{
			m_layer = layer;
			m_tri = tri;
			m_splines.Clear();

			m_points = new();
			foreach (var spline in splines)
			{
				m_splines.Add(spline);
				foreach (var point in spline.Controls)
				{
					// search for point in m_points
					// if not found, add point to m_points
					bool found = false;
					foreach (var vertex in m_points)
						if (Math.Abs(point.X - vertex.X) < tol && Math.Abs(point.Y - vertex.Y) < tol)
						{ found = true; break; }
					if (!found)
						m_points.Add(new Vertex(point.X, point.Y));
				}
			}
		}

		public void ChangeCoordSys(ICoordinateTransformation trans)
		{
			if (trans == null)
				return;
			foreach (var spline in m_splines)
				spline.ConvertCoordSys(trans);
			// The nodes and the origin are normally the splines' own end points, already moved
			// above; each point object is moved once.
			var moved = m_splines.SelectMany(s => s.Controls).ToList();
			foreach (var point in m_nodes.Concat(new[] { m_origin }))
				if (point != null && !moved.Any(p => ReferenceEquals(p, point)))
				{
					point.ConvertCoordSys(trans);
					moved.Add(point);
				}
		}

		public void Add(Spline spline, Vertex begin, Vertex end)
		{
			m_splines.Add(spline);
		}

		/// <summary>
		/// Trapezoid sum over the closed node loop, starting from the last node. The square
		/// (0,0),(1,0),(1,1),(0,1) gives -1, so a counter-clockwise order yields a negative value
		/// and a clockwise order a positive one.
		/// </summary>
		public double Area()
		{
			if (m_nodes.Count < 2)
				return 0;
			double area = 0;
			int nn = m_nodes.Count;
			Point3D last = m_nodes[nn - 1];
			for (int i = 0; i < nn; i++)
			{
				area += 0.5 * (m_nodes[i].X - last.X) * (m_nodes[i].Y + last.Y);
				last = m_nodes[i];
			}
			return area;
		}

		public void Sort(float tol)
		{
			if (m_splines.Count < 2)
				return;
			int n = m_splines.Count;
			// Uses Spline's own ordering; the first spline after sorting sets the origin and runs
			// forward.
			m_splines.Sort();

			List<Spline> ordSplines = new();   // group of splines sorted by connectivity
			m_dirs.Clear();
			m_nodes.Clear();

			var remSplines = m_splines.Skip(1).ToList();
			List<Spline> rem = new();
			Spline spline = m_splines[0];
			m_origin = spline.Begin;
			Point3D last = spline.End;
			ordSplines.Add(spline);
			m_dirs.Add(true);
			m_nodes.Add(m_origin);
			m_nodes.Add(last);

			// Each pass scans the remaining splines, and last moves as soon as one attaches, so
			// several can join in one pass. When a pass attaches nothing the loop stops, and
			// splines never attached are dropped when m_splines is replaced at the end.
			while (remSplines.Count > 0)
			{
				rem.Clear();
				foreach (var other in remSplines)
				{
					if (last.IsClose(other.Begin, tol))
					{
						last = other.End;
						ordSplines.Add(other);
						m_dirs.Add(true);
						// A node that closes the ring is skipped if it lies close to one already
						// listed, whether or not it is the same object.
						if (!m_nodes.Any(node => node.IsClose(last, tol)))
							m_nodes.Add(last);
						rem.Add(other);
					}
					else if (last.IsClose(other.End, tol))
					{
						last = other.Begin;
						ordSplines.Add(other);
						m_dirs.Add(false);
						if (!m_nodes.Any(node => node.IsClose(last, tol)))
							m_nodes.Add(last);
						rem.Add(other);
					}
				}
				if (rem.Count == 0)
					break;
				foreach (Spline other in rem)
					remSplines.Remove(other);
			}
			double ar = Area();
			// With a positive area, every flag is inverted and the nodes are reversed, so the old
			// last node becomes the origin; the spline list itself keeps its order.
			if (ar > 0)
			{
				for (int i = 0; i < m_dirs.Count; i++)
					m_dirs[i] = !m_dirs[i];
				m_nodes.Reverse();
				m_origin = m_nodes[0];
			}
			m_splines = ordSplines;
		}

		/// <summary>
		/// Shifts nodes, splines and flags left by one. Nodes [A,B,C,D] with origin A become
		/// [B,C,D,A] with origin B. Empty lists make the index access throw.
		/// </summary>
		public void Rotate()
		{
			m_nodes = m_nodes.Skip(1).ToList();
			m_nodes.Add(m_origin);
			m_origin = m_nodes[0];

			var tempSpline = m_splines[0];
			m_splines = m_splines.Skip(1).ToList();
			m_splines.Add(tempSpline);
			bool dir = m_dirs[0];
			m_dirs = m_dirs.Skip(1).ToList();
			m_dirs.Add(dir);
		}

		/// <summary>
		/// Removes the splines from the layer's objects only; this collection still holds them.
		/// </summary>
		public void Delete()
		{
			if (m_layer == null)
				return;
			foreach (var spline in m_splines)
				m_layer.Objects.Remove(spline);
		}

		/// <summary>
		/// For side i, from node i to node (i+1)%4, stores j+1 when spline j starts at node i,
		/// -(j+1) when it runs the other way, and 0 when none matches. The one-based value lets the
		/// sign carry the direction even for spline 0, as in {1, -3, 2, 4}.
		/// </summary>
		public int[] GetSplineIndices(double tol)
		{
			if (m_splines == null || m_splines.Count != 4 || m_nodes == null || m_nodes.Count != 4)
				return null;
			int[] ind = new int[4];
			Array.Clear(ind, 0, 4);
			for (int i = 0; i < 4; i++)
			{
				var n0 = m_nodes[i];
				var n1 = m_nodes[(i + 1) % 4];
				for (int j = 0; j < 4; j++)
				{
					var s0 = m_splines[j].Begin;
					var s1 = m_splines[j].End;
					if (Geometry.Distance(s0.X, s0.Y, n0.X, n0.Y) <= tol && Geometry.Distance(s1.X, s1.Y, n1.X, n1.Y) <= tol)
					{
						ind[i] = j + 1;
						break;
					}
					if (Geometry.Distance(s1.X, s1.Y, n0.X, n0.Y) <= tol && Geometry.Distance(s0.X, s0.Y, n1.X, n1.Y) <= tol)
					{
						ind[i] = -(j + 1);
						break;
					}
				}
			}
			return ind;
		}

		/// <summary>
		/// Returns null when any side has no matching spline.
		/// </summary>
		public VertList GetBoundayVertices(double tol)
		{
			int[] ind = GetSplineIndices(tol);
			if (ind == null)
				return null;

			VertList vertList = new VertList();
			int id = 0;
			int p = 0;
			for (int i = 0; i < 4; i++)
			{
				int k;
				List<Point3D>[] bounds = new List<Point3D>[4];
				if (ind[i] > 0)
				{
					k = ind[i] - 1;
					bounds[i] = m_splines[k].GetVertices(out double _, false);
				}
				else if (ind[i] < 0)
				{
					k = -ind[i] - 1;
					bounds[i] = m_splines[k].GetVertices(out double _, true);
				}
				else
					return null;
				var nb = bounds[i].Count;
				// Drops each side's last vertex, because it is the next side's first, so each
				// corner appears once. A side's first vertex is marked 1 in both the constructor
				// argument and Z, the rest 0, and IDs run from 0.
				for (int j = 0; j < nb - 1; j++)
				{
					var pt = bounds[i][j];
					p = j == 0 ? 1 : 0;
					var v = new Vertex(pt.X, pt.Y, p);
					v.ID = id++;
					v.Z = p;
					vertList.Add(v);
				}
			}

			return vertList;
		}

		public List<Point3D>[] GetBounday(double tol)
		{
			int[] ind = GetSplineIndices(tol);
			if (ind == null)
				return null;

			List<Point3D>[] bounds = new List<Point3D>[4];
			for (int i = 0; i < 4; i++)
			{
				int k;
				if (ind[i] > 0)
				{
					k = ind[i] - 1;
					bounds[i] = m_splines[k].GetVertices(out double _, false);
				}
				else if (ind[i] < 0)
				{
					k = -ind[i] - 1;
					bounds[i] = m_splines[k].GetVertices(out double _, true);
				}
				else
				{
					return null;
				}
			}
			return bounds;
		}

		/// <summary>
		/// Needs more than three stored points; a positive result from Triangulation.in_poly counts
		/// as inside.
		/// </summary>
		public bool Contains(Point3D point)
		{
			if (m_points != null && m_points.Count > 3)
			{
				Vertex p = new Vertex(point.X, point.Y);
				int wn = Triangulation.in_poly(p, m_points);
				return wn > 0;
			}
			return false;
		}


		public void Draw(Viewer viewer, ICoordinateTransformation trans)
		{
			if (m_splines.Count == 0)
				return;
			if (m_origin != null)
			{
				// The origin is plotted at its raw X and Y, while the splines and labels below are
				// given trans.
				OpenTK.Graphics.OpenGL.GL.PointSize(10);
				OpenTK.Graphics.OpenGL.GL.Color3(Color.Red);
				OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Points);
				OpenTK.Graphics.OpenGL.GL.Vertex2(m_origin.X, m_origin.Y);
				OpenTK.Graphics.OpenGL.GL.End();
			}
			foreach (var spline in m_splines)
				spline.Draw(viewer, trans, Color.Red, 2, 6);
			if (m_nodes.Count > 0)
			{
				for (int i = 0; i < m_nodes.Count; i++)
				{
					// Labels number the nodes from 1 in list order.
					var label = new TextLabel(m_nodes[i].X, m_nodes[i].Y, 0, string.Format("{0}", i + 1));
					viewer.WriteLabel(label, trans, isView3D: false);
				}
			}
		}

		public IEnumerator<Spline> GetEnumerator()
		{
			return m_splines.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
