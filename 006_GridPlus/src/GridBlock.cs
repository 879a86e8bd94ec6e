/*
 * Tracks a rectangular range of I/J node indices on a curvilinear grid that is built up by picking
 * nodes, and works on that range. Update grows the bounds and records each picked index pair in MB
 * and NB. It also sets Type, which classes the range as a point, an I-span, a J-span or a
 * rectangle; Extent, Draw and CreateTransform branch on that class. UpdateFactors averages spline
 * distances across the range into ColFac and RowFac, which SetSplines and SetSplineFactor share
 * with the four boundary splines. The index-remapping methods keep the bounds and factors
 * consistent when the grid is flipped, transposed or rotated. An optional GridBlockTransform is
 * set by CreateTransform, driven by TransformTo and ApplyTransform, and previewed in Draw.
 */
using System;
using System.Collections.Generic;

using OpenTK;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;

using OpenTK.Graphics.OpenGL;
using EVRALIX.EFDC;

namespace GridPlus
{
    public class GridBlock
    {
        public int ID;
        public int Type;
        /// <summary>
        /// Inclusive index bounds; a normal Update only widens them, while a forced Update
        /// collapses all four onto one node.
        /// </summary>
        public int I1;
        public int J1;
        public int I2;
        public int J2;
        public List<Cell> Cells = new List<Cell>();
        public List<int> MB = new List<int>();
        public List<int> NB = new List<int>();

        public CurvilinearGrid Grid;
        public Spline[] Splines;

        public int Orientation = 0;
        /// <summary>
        /// Column factors along I. SetSplines or SetSplineFactor may replace this with an object
        /// shared with splines, so changes to its values reach those splines too.
        /// </summary>
        public GridFactor ColFac = new GridFactor();
        public GridFactor RowFac = new GridFactor();
        /// <summary>
        /// Pending move of one node; null until CreateTransform accepts a node, and cleared again
        /// by DeleteTransform.
        /// </summary>
        protected GridBlockTransform m_trans = null;
        // Constructor
        public GridBlock(CurvilinearGrid grd)
        {
            Grid = grd;
        }
        public void Init(int min, int max)
        {
            I1 = min;
            J1 = min;
            I2 = max;
            J2 = max;
        }
        /// <summary>
        /// With forced, the bounds collapse onto (i, j) and the pick lists restart; otherwise the
        /// bounds only grow to take in (i, j). Example: bounds I 2..2, J 3..3 and a pick at (5, 3)
        /// give I 2..5, J 3..3, so Type becomes 1.
        /// </summary>
        public void Update(int i, int j, bool forced)
        {
            if (forced || I1 > i)
            {
                I1 = i;
            }
            if (forced || I2 < i)
            {
                I2 = i;
            }
            if (forced || J1 > j)
            {
                J1 = j;
            }
            if (forced || J2 < j)
            {
                J2 = j;
            }
            // Type is recomputed from the new bounds on every call, so it always matches them.
            if (I1 != I2 && J1 != J2)
            {
                Type = 3;
            }
            else if (I1 != I2)
            {
                Type = 1;
            }
            else if (J1 != J2)
            {
                Type = 2;
            }
            else
            {
                Type = 0;
            }
            if (forced)
            {
                MB.Clear();
                NB.Clear();
            }
            // The pick is recorded on every call, even when it lies inside the bounds and changes
            // nothing else.
            MB.Add(i);
            NB.Add(j);
        }
        public void Update(GridNode node, bool forced = false)
        {
            Update(node.I, node.J, forced);
        }
        public void DeleteBlock()
        {
            Grid.DeleteBlock(I1, J1, I2, J2);
        }

        /// <summary>
        /// Returns a new block and leaves this one unchanged. An I-span (Type 1) is widened in J,
        /// or a J-span (Type 2) in I, for as long as every node across the span is valid. Example:
        /// I 2..5 at J 4 with NY 10, where rows 1 to 7 are valid across I 2..5 and row 0 is not,
        /// gives J 1..7 and Type 3. MB, NB and the splines are not copied.
        /// </summary>
        public GridBlock Extent()
        {
            CurvilinearGrid grid = Grid;
            int myType = Type;
            int myI1 = I1;
            int myJ1 = J1;
            int myI2 = I2;
            int myJ2 = J2;
            if (Type == 1)
            {
                // The scan starts at the block's own row, so that row is tested as well, and then
                // walks down toward 0.
                for (; myJ1 >= 0; myJ1--)
                {
                    bool bInvalid = false;
                    for (int i = I1; i <= I2; i++)
                    {
                        GridNode node = grid.Node(i, myJ1);
                        if (node == null || !node.IsValid)
                        {
                            // The row at myJ1 failed, so the bound moves back to the last row that
                            // passed. If the loop ends at -1 with no failure, myJ1 is clamped to 0 below.
                            myJ1++;
                            bInvalid = true;
                            break;
                        }
                    }
                    if (bInvalid)
                    {
                        break;
                    }
                }
                for (; myJ2 < grid.NY; myJ2++)
                {
                    bool bInvalid = false;
                    for (int i = I1; i <= I2; i++)
                    {
                        GridNode node = grid.Node(i, myJ2);
                        if (node == null || !node.IsValid)
                        {
                            // Same step upward: the bound stops one row below the first failing
                            // row; a run past the top leaves NY, which is clamped below.
                            myJ2--;
                            bInvalid = true;
                            break;
                        }
                    }
                    if (bInvalid)
                    {
                        break;
                    }
                }
                myJ1 = Math.Max(myJ1, 0);
                myJ2 = Math.Min(myJ2, grid.NY - 1);
                // A result spanning more than one row becomes a rectangle; otherwise the original
                // line bounds are restored.
                if (myJ2 > myJ1)
                {
                    myType = 3;
                }
                else
                {
                    myJ1 = J1;
                    myJ2 = J2;
                }
            }
            else if (Type == 2)
            {
                for (; myI1 >= 0; myI1--)
                {
                    bool bInvalid = false;
                    for (int j = J1; j <= J2; j++)
                    {
                        GridNode node = grid.Node(myI1, j);
                        if (node == null || !node.IsValid)
                        {
                            myI1++;
                            bInvalid = true;
                            break;
                        }
                    }
                    if (bInvalid)
                    {
                        break;
                    }
                }
                for (; myI2 < grid.NX; myI2++)
                {
                    bool bInvalid = false;
                    for (int j = J1; j <= J2; j++)
                    {
                        GridNode node = grid.Node(myI2, j);
                        if (node == null || !node.IsValid)
                        {
                            myI2--;
                            bInvalid = true;
                            break;
                        }
                    }
                    if (bInvalid)
                    {
                        break;
                    }
                }
                myI1 = Math.Max(myI1, 0);
                myI2 = Math.Min(myI2, grid.NX - 1);
                if (myI2 > myI1)
                {
                    myType = 3;
                }
                else
                {
                    myI1 = I1;
                    myI2 = I2;
                }
            }
            GridBlock blk = new GridBlock(grid) { Type = myType, I1 = myI1, J1 = myJ1, I2 = myI2, J2 = myJ2 };
            return blk;
        }
        /// <summary>
        /// For each row J1..J2, takes the spline from I1 to I2, divides its distances by the last
        /// one so that they end at 1, and averages these over the usable rows into ColFac; columns
        /// I1..I2 give RowFac the same way. Example: rows with distances 0,2,5,10 and 0,4,6,8
        /// become 0,0.2,0.5,1 and 0,0.5,0.75,1, which average to 0,0.35,0.625,1.
        /// </summary>
        public void UpdateFactors()
        {
            CurvilinearGrid grid = Grid;
            int M = I2 - I1 + 1;
            int N = J2 - J1 + 1;
            double[] colfac = new double[M];
            Array.Clear(colfac, 0, M);
            int numj = 0;
            for (int j = J1; j <= J2; j++)
            {
                Spline spline = grid.GetSplineJ(j, I1, I2);
                if (spline == null)
                {
                    continue;
                }
                double[] fac = spline.Distance;
                // Rows are left out of the average when their spline lacks one entry per node in
                // the span, or when its last distance is NaN or not positive. This keeps entries
                // aligned and avoids dividing by zero.
                if (fac.Length != M)
                {
                    continue;
                }
                if (double.IsNaN(fac[M - 1]) || fac[M - 1] <= 0)
                {
                    continue;
                }
                double dinv = 1 / fac[M - 1];
                for (int i = 0; i < M; i++)
                {
                    colfac[i] += dinv * fac[i];
                }
                numj++;
            }
            // If no row was usable, numj is 0 and the zero sums are kept as they are.
            double zinv = numj > 0 ? 1.0 / numj : 0.0;
            for (int i = 0; i < M; i++)
            {
                colfac[i] *= zinv;
            }
            ColFac.SetValues(colfac);

            double[] rowfac = new double[N];
            Array.Clear(rowfac, 0, N);
            int numi = 0;
            for (int i = I1; i <= I2; i++)
            {
                Spline spline = grid.GetSplineI(i, J1, J2);
                if (spline == null)
                {
                    continue;
                }
                double[] fac = spline.Distance;
                if (fac.Length != N)
                {
                    continue;
                }
                if (double.IsNaN(fac[N - 1]) || fac[N - 1] <= 0)
                {
                    continue;
                }
                double dinv = 1 / fac[N - 1];
                for (int j = 0; j < N; j++)
                {
                    rowfac[j] += dinv * fac[j];
                }
                numi++;
            }
            zinv = numi > 0 ? 1.0 / numi : 0.0;
            for (int j = 0; j < N; j++)
            {
                rowfac[j] *= zinv;
            }
            RowFac.SetValues(rowfac);
        }
        /// <summary>
        /// Recomputes the factors first, then returns the column factors and the row factors as the
        /// Values arrays held by ColFac and RowFac.
        /// </summary>
        public double[][] GetFactors()
        {
            UpdateFactors();
            double[][] fac = new double[2][];
            fac[0] = ColFac.Values;
            fac[1] = RowFac.Values;
            return fac;
        }
        /// <summary>
        /// Returns null unless the first two picks share exactly one index. Otherwise it returns
        /// i1, j1, i2, j2 with each pair ordered low to high: picks (7,3) then (2,3) give 2,3,7,3.
        /// </summary>
        public int[] GetFistLine()
        {
            if (!LineMode)
            {
                return null;
            }
            int i1, j1, i2, j2;
            if (MB[0] < MB[1])
            {
                i1 = MB[0];
                i2 = MB[1];
            }
            else
            {
                i2 = MB[0];
                i1 = MB[1];
            }
            if (NB[0] < NB[1])
            {
                j1 = NB[0];
                j2 = NB[1];
            }
            else
            {
                j2 = NB[0];
                j1 = NB[1];
            }
            return new int[] { i1, j1, i2, j2 };
        }
        /// <summary>
        /// Needs exactly four splines, used in their stored order. Splines 0 and 1 take this block
        /// as Left and splines 2 and 3 take it as Right. Splines 0 and 2 share colFac, splines 1
        /// and 3 share rowFac, and both objects also become this block's factors.
        /// </summary>
        public bool SetSplines(SplineCollection splines, GridFactor colFac, GridFactor rowFac, float tol)
        {
            if (splines.Count != 4)
            {
                return false;
            }
            Splines = splines.Splines.ToArray();
            if (Splines == null)
            {
                return false;
            }
            Splines[0].Left = this;
            Splines[1].Left = this;
            Splines[2].Right = this;
            Splines[3].Right = this;

            ColFac = colFac;
            RowFac = rowFac;
            Splines[0].Factors = colFac;
            Splines[1].Factors = rowFac;
            Splines[2].Factors = colFac;
            Splines[3].Factors = rowFac;

            return true;
        }
        /// <summary>
        /// Returns false unless CurvilinearGrid.ConnectSplines can join the four splines within
        /// tol. It then sets the same Left and Right owners as the other overload, and
        /// SetSplineFactor sizes and shares the factors.
        /// </summary>
        public bool SetSplines(List<Spline> splines, int M, int N, float tol)
        {
            if (splines.Count != 4)
            {
                return false;
            }
            Splines = CurvilinearGrid.ConnectSplines(splines, tol);
            if (Splines == null)
            {
                return false;
            }
            Splines[0].Left = this;
            Splines[1].Left = this;
            Splines[2].Right = this;
            Splines[3].Right = this;
            SetSplineFactor(M, N);
            return true;
        }
        /// <summary>
        /// Resets ColFac to M and RowFac to N, then pairs them with the opposite splines 0/2 and
        /// 1/3. If neither spline of a pair has factors, both take the block's own. Otherwise the
        /// block adopts the existing object, preferring spline 0 or 1, resets it if it has no
        /// values, and hands it to the partner whose factors are missing or empty.
        /// </summary>
        public void SetSplineFactor(int M, int N)
        {
            ColFac.SetParams(M, 0, 0);
            RowFac.SetParams(N, 0, 0);
            if (Splines[0].Factors == null && Splines[2].Factors == null)
            {
                Splines[0].Factors = ColFac;
                Splines[2].Factors = ColFac;
            }
            else
            {
                ColFac = Splines[0].Factors != null ? Splines[0].Factors : Splines[2].Factors;
                if (ColFac.Values == null || ColFac.Values.Length == 0)
                {
                    ColFac.SetParams(M, 0, 0);
                }
                if (Splines[0].Factors == null || Splines[0].Factors.Count == 0)
                {
                    Splines[0].Factors = ColFac;
                }
                if (Splines[2].Factors == null || Splines[2].Factors.Count == 0)
                {
                    Splines[2].Factors = ColFac;
                }
            }
            if (Splines[1].Factors == null && Splines[3].Factors == null)
            {
                Splines[1].Factors = RowFac;
                Splines[3].Factors = RowFac;
            }
            else
            {
                RowFac = Splines[1].Factors != null ? Splines[1].Factors : Splines[3].Factors;
                if (RowFac.Values == null || RowFac.Values.Length == 0)
                {
                    RowFac.SetParams(N, 0, 0);
                }
                if (Splines[1].Factors == null || Splines[1].Factors.Count == 0)
                {
                    Splines[1].Factors = RowFac;
                }
                if (Splines[3].Factors == null || Splines[3].Factors.Count == 0)
                {
                    Splines[3].Factors = RowFac;
                }
            }
        }
        /// <summary>
        /// Number of recorded picks, or 0 when MB is null.
        /// </summary>
        public int Count
        {
            get
            {
                if (MB == null)
                {
                    return 0;
                }
                return MB.Count;
            }
        }
        public bool LineMode
        {
            get
            {
                return (Count >= 2 && ((MB[0] == MB[1] && NB[0] != NB[1]) || (MB[0] != MB[1] && NB[0] == NB[1])));
            }
        }
        public void Draw(Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            GL.LineWidth(2.0f);
            if (Type == 1)
            {
                GL.Color3(System.Drawing.Color.Black);
                Grid.DrawLineStripI(viewer, I1, 0, Grid.NY - 1, trans);
                Grid.DrawLineStripI(viewer, I2, 0, Grid.NY - 1, trans);

                GL.Color3(System.Drawing.Color.Blue);
                Grid.DrawLineStripJ(viewer, J1, 0, Grid.NX - 1, trans);

                GL.Color3(System.Drawing.Color.Red);
                Grid.DrawLineStripJ(viewer, J1, I1, I2, trans);
            }
            else if (Type == 2)
            {
                GL.Color3(System.Drawing.Color.Black);
                Grid.DrawLineStripI(viewer, I1, 0, Grid.NY - 1, trans);

                GL.Color3(System.Drawing.Color.Blue);
                Grid.DrawLineStripJ(viewer, J1, 0, Grid.NX - 1, trans);
                Grid.DrawLineStripJ(viewer, J2, 0, Grid.NX - 1, trans);

                GL.Color3(System.Drawing.Color.Red);
                Grid.DrawLineStripI(viewer, I1, J1, J2, trans);
            }
            else if (Type == 3)
            {
                GL.Color3(System.Drawing.Color.Black);
                Grid.DrawLineStripI(viewer, I1, 0, Grid.NY - 1, trans);
                Grid.DrawLineStripI(viewer, I2, 0, Grid.NY - 1, trans);

                GL.Color3(System.Drawing.Color.Blue);
                Grid.DrawLineStripJ(viewer, J1, 0, Grid.NX - 1, trans);
                Grid.DrawLineStripJ(viewer, J2, 0, Grid.NX - 1, trans);

                GL.Color3(System.Drawing.Color.Red);
                Grid.DrawLineStripI(viewer, I2, J1, J2, trans);
                Grid.DrawLineStripI(viewer, I1, J1, J2, trans);
                Grid.DrawLineStripJ(viewer, J1, I1, I2, trans);
                Grid.DrawLineStripJ(viewer, J2, I1, I2, trans);
            }
            // Only the first two picks are drawn, and only when they share one index but differ in
            // the other; the segment is passed from low to high index.
            if (Count > 1)
            {
                GL.Color3(System.Drawing.Color.Magenta);
                if (MB[0] == MB[1])
                {
                    if (NB[0] < NB[1])
                    {
                        Grid.DrawLineStripI(viewer, MB[0], NB[0], NB[1], trans);
                    }
                    else if (NB[0] > NB[1])
                    {
                        Grid.DrawLineStripI(viewer, MB[0], NB[1], NB[0], trans);
                    }
                }
                else if (NB[0] == NB[1])
                {
                    if (MB[0] < MB[1])
                    {
                        Grid.DrawLineStripJ(viewer, NB[0], MB[0], MB[1], trans);
                    }
                    else if (MB[0] > MB[1])
                    {
                        Grid.DrawLineStripJ(viewer, NB[0], MB[1], MB[0], trans);
                    }
                }
            }
            // Width goes back to 1 before the preview, so the yellow lines and any later drawing
            // are thin.
            GL.LineWidth(1.0f);
            if (m_trans != null)
            {
                m_trans.Draw(viewer, trans, System.Drawing.Color.Yellow);
            }
        }

        /// <summary>
        /// For a block one column wide, returns 1 when column I1-1 has no active node over J1..J2
        /// while column I1+1 has one, and 3 for the reverse. For a block one row wide, returns 4
        /// when row J1+1 is empty while row J1-1 is not, and 2 for the reverse. Returns 0 when both
        /// sides or neither side is empty, and for points and rectangles.
        /// </summary>
        public int FindEdge()
        {
            if (I1 == I2 && J1 < J2 )
            {
                bool left = true, right = true;
                int li = I1 - 1, ri = I1 + 1;
                for (int j = J1; j <= J2; j++)
                {
                    if (Grid.NodeActive(li, j))
                    {
                        left = false;
                    }
                    if (Grid.NodeActive(ri, j))
                    {
                        right = false;
                    }
                }
                if (left && !right)
                {
                    return 1;
                }
                if (!left && right)
                {
                    return 3;
                }
            }
            if (I1 < I2 && J1 == J2)
            {
                bool top = true, bottom = true;
                int bj = J1 - 1, tj = J1 + 1;
                for (int i = I1; i <= I2; i++)
                {
                    if (Grid.NodeActive(i, bj))
                    {
                        bottom = false;
                    }
                    if (Grid.NodeActive(i, tj))
                    {
                        top = false;
                    }
                }
                if (top && !bottom)
                {
                    return 4;
                }
                if (!top && bottom)
                {
                    return 2;
                }
            }
            return 0;
        }
        public void TransposeIJIndices(int M, int N)
        {
            Swap(ref I1, ref J1);
            Swap(ref I2, ref J2);
            if (ColFac != null && RowFac != null)
            {
                double[] colfac = ColFac.Values;
                double[] rowfac = RowFac.Values;
                RowFac.SetValues(colfac);
                ColFac.SetValues(rowfac);
                Swap(ref RowFac.Growth, ref ColFac.Growth);
                Swap(ref RowFac.Position, ref ColFac.Position);
            }
        }
        public void FlipIIndices(int M, int N)
        {
            I1 = M - 1 - I1;
            I2 = M - 1 - I2;
            Swap(ref I1, ref I2);
            if (ColFac != null)
            {
                Array.Reverse(ColFac.Values);
            }
        }
        /// <summary>
        /// Same as FlipIIndices but for J, with N nodes along J, reversing the row factors.
        /// </summary>
        public void FlipJIndices(int M, int N)
        {
            J1 = N - 1 - J1;
            J2 = N - 1 - J2;
            Swap(ref J1, ref J2);
            if (RowFac != null)
            {
                Array.Reverse(RowFac.Values);
            }
        }
        /// <summary>
        /// Done as a J flip followed by a transpose; doing the transpose first would give the
        /// counter-clockwise result instead.
        /// </summary>
        public void RotateIndicesCW(int M, int N)
        {
            FlipJIndices(M, N);
            TransposeIJIndices(M, N);
        }
        public void RotateIndicesCCW(int M, int N)
        {
            FlipIIndices(M, N);
            TransposeIJIndices(M, N);
        }
        public static void Swap<T>(ref T a, ref T b)
        {
            T temp = a;
            a = b;
            b = temp;
        }
        /// <summary>
        /// Builds a transform only for a block larger than a point and for a node inside its
        /// inclusive bounds; otherwise any existing transform is kept.
        /// </summary>
        public void CreateTransform(GridNode node)
        {
            if ((Type > 0) && node.I >= I1 && node.I <= I2 && node.J >= J1 && node.J <= J2)
            {
                m_trans = new GridBlockTransform(Grid, this, node);
            }
        }
        /// <summary>
        /// Moves the chosen node of the pending transform to (x, y); does nothing before
        /// CreateTransform.
        /// </summary>
        public void TransformTo(double x, double y)
        {
            if (m_trans == null)
            {
                return;
            }
            m_trans.MoveTo(x, y);
        }
        /// <summary>
        /// Writes the transformed positions into the grid nodes; the transform stays set until
        /// DeleteTransform.
        /// </summary>
        public void ApplyTransform()
        {
            if (m_trans == null)
            {
                return;
            }
            m_trans.ApplyTransform();
        }
        public void DeleteTransform()
        {
            m_trans = null;
        }
        public bool Equals(GridBlock a, GridBlock b)
        {
            return Compare(a, b) == 0;
        }
        public int Compare(GridBlock a, GridBlock b)
        {
            return a.CompareTo(b);
        }
        /// <summary>
        /// Orders by index area with the largest first, so a bigger block returns -1. Area is
        /// (I2-I1)*(J2-J1), so any one-row or one-column block has area 0, and I 2..5, J 1..3 has
        /// area 6.
        /// </summary>
        public int CompareTo(GridBlock other)
        {
            int xArea = Math.Abs((I2 - I1) * (J2 - J1));
            int yArea = Math.Abs((other.I2 - other.I1) * (other.J2 - other.J1));
            if (xArea < yArea)
            {
                return 1;
            }
            if (xArea > yArea)
            {
                return -1;
            }
            return 0;
        }
        public int GetHashCode(GridBlock pt)
        {
            return new { a = pt.I1, b = pt.I2, c = pt.J1, d = pt.J2 }.GetHashCode();
        }
    }
}
