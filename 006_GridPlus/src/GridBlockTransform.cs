/*
 * Moves one grid node and carries the nodes around it along in four quadrant pieces. Init sets a
 * frame around the block that holds the node strictly inside, then builds one Affine per quadrant.
 * Each Affine is tied to the node and to the active frame nodes on its outer sides, which map to
 * themselves. MoveTo retargets the node in every Affine; Draw previews the mapped interior lines
 * without changing the grid, and ApplyTransform writes the mapped positions into the interior
 * nodes.
 */
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;

using OpenTK.Graphics.OpenGL;

namespace GridPlus
{
    public class GridBlockTransform
    {
        /// <summary>
        /// Frame bounds: the block bounds, pushed out by one on each side where the node lies on
        /// the block's edge.
        /// </summary>
        private int m_i1, m_j1, m_i2, m_j2;
        private CurvilinearGrid m_grd;
        private GridBlock m_block;
        private GridNode m_node;
        /// <summary>
        /// Indexed [ix, jx], where an index is 0 below the node's index and 1 at or above it.
        /// </summary>
        private Affine[,] m_trans;

        public GridBlockTransform(CurvilinearGrid grid, GridBlock blk, GridNode node)
        {
            m_grd = grid;
            m_block = blk;
            m_node = node;
            Init(grid, blk, node);
        }
        private void Init(CurvilinearGrid grid, GridBlock blk, GridNode node)
        {
            m_i1 = blk.I1;
            m_j1 = blk.J1;
            m_i2 = blk.I2;
            m_j2 = blk.J2;
            // Pushing a side out keeps the node strictly inside the frame, so ApplyTransform,
            // which skips frame lines, still moves it. Example: block I 4..8 with the node at I 4
            // gives frame I 3..8.
            if (m_i1 == node.I)
            {
                m_i1--;
            }
            if (m_j1 == node.J)
            {
                m_j1--;
            }
            if (m_i2 == node.I)
            {
                m_i2++;
            }
            if (m_j2 == node.J)
            {
                m_j2++;
            }
            m_trans = new Affine[2, 2];
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                   m_trans[i, j] = new Affine();
                   // Every quadrant starts with the node mapped onto itself; MoveTo later changes
                   // where it maps.
                   m_trans[i, j].Add(node.X, node.Y, node.X, node.Y);
                }
            }
            // The lower and upper frame rows anchor the lower and upper quadrants; nodes with Flag
            // 0 are left out.
            for (int i = m_i1; i <= m_i2; i++)
            {
                int ix = (i >= node.I) ? 1 : 0;
                GridNode node1 = grid.Node(i, m_j1);
                GridNode node2 = grid.Node(i, m_j2);
                if (node1 != null && node1.Flag != 0)
                {
                    m_trans[ix, 0].Add(node1.X, node1.Y, node1.X, node1.Y);
                }
                if (node2 != null && node2.Flag != 0)
                {
                    m_trans[ix, 1].Add(node2.X, node2.Y, node2.X, node2.Y);
                }
            }
            // The left and right frame columns anchor the quadrants the same way, so each Affine
            // holds the node plus fixed frame points along its two outer sides.
            for (int j = m_j1; j <= m_j2; j++)
            {
                int jx = (j >= node.J) ? 1 : 0;
                GridNode node1 = grid.Node(m_i1, j);
                GridNode node2 = grid.Node(m_i2, j);
                if (node1 != null && node1.Flag != 0)
                {
                    m_trans[0, jx].Add(node1.X, node1.Y, node1.X, node1.Y);
                }
                if (node2 != null && node2.Flag != 0)
                {
                    m_trans[1, jx].Add(node2.X, node2.Y, node2.X, node2.Y);
                }
            }
        }
        /// <summary>
        /// Index 0 is the node's pair, the first one Init added. It is retargeted from the node's
        /// current position to (x, y) in all four Affines, and each is then finalized.
        /// </summary>
        public void MoveTo(double x, double y)
        {
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    m_trans[i, j].Update(0, m_node.X, m_node.Y, x, y);
                    m_trans[i, j].Finalize();
                }
            }
        }
        public void ApplyTransform()
        {
            double x = 0, y = 0;
            // Only nodes strictly inside the frame move; the frame lines keep their places and
            // stay joined to the rest of the grid.
            for (int i = m_i1 + 1; i < m_i2; i++)
            {
                int ix = (i >= m_node.I) ? 1 : 0;
                for (int j = m_j1 + 1; j < m_j2; j++)
                {
                    int jx = (j >= m_node.J) ? 1 : 0;
                    GridNode node = m_grd.Node(i, j);
                    if (node != null && node.Flag != 0)
                    {
                        m_trans[ix, jx].Transform(node.X, node.Y, out x, out y);
                        node.X = x;
                        node.Y = y;
                    }
                }
            }
        }
        public void Draw(Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, System.Drawing.Color color)
        {
            double x = 0, y = 0;
            double[,][] vals = new double[m_i2 - m_i1 + 1, m_j2 - m_j1 + 1][];
            for (int i = m_i1; i <= m_i2; i++)
            {
                int i1 = i - m_i1;
                int ix = (i >= m_node.I) ? 1 : 0;
                for (int j = m_j1; j <= m_j2; j++)
                {
                    GridNode node = m_grd.Node(i, j);
                    if (node != null && node.Flag != 0)
                    {
                        int j1 = j - m_j1;
                        int jy = (j >= m_node.J) ? 1 : 0;
                        vals[i1, j1] = new double[] { node.X, node.Y };
                        if (i > m_i1 && i < m_i2 && j > m_j1 && j < m_j2)
                        {
                            m_trans[ix, jy].Transform(node.X, node.Y, out x, out y);
                            vals[i1, j1][0] = x;
                            vals[i1, j1][1] = y;
                        }
                    }
                }
            }
            GL.Color3(color);
            for (int i = m_i1 + 1; i < m_i2; i++)
            {
                int i1 = i - m_i1;
                GL.Begin(PrimitiveType.LineStrip);
                for (int j = m_j1; j <= m_j2; j++)
                {
                    int j1 = j - m_j1;
                    if (vals[i1, j1] != null)
                    {
                        x = vals[i1, j1][0];
                        y = vals[i1, j1][1];
                        viewer.Vertex(x, y, 0.0, trans);
                    }
                }
                GL.End();
            }
            for (int j = m_j1 + 1; j < m_j2; j++)
            {
                int j1 = j - m_j1;
                GL.Begin(PrimitiveType.LineStrip);
                for (int i = m_i1; i <= m_i2; i++)
                {
                    int i1 = i - m_i1;
                    if (vals[i1, j1] != null)
                    {
                        x = vals[i1, j1][0];
                        y = vals[i1, j1][1];
                        viewer.Vertex(x, y, 0.0, trans);
                    }
                }
                GL.End();
            }
        }
    }
}
