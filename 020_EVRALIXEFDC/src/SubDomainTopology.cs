/*
 * Turns a list of rectangular subdomains into a graph for exchanging boundary cells.
 * UpdateSubDomains first renumbers the blocks and stamps their cells. It then compares every pair
 * and, where one block sits directly beside another with an overlapping span, creates two
 * SubDomainComm links, one owned by each block, holding the two boundary rows or columns on each
 * side. GetEdges flattens those links into cumulative offsets and neighbour ids, so it reads
 * whatever the last UpdateSubDomains left.
 */
namespace EVRALIX.EFDC
{
    using System;
    using System.Collections.Generic;
    using EVRALIX.Data;

    public class SubDomainTopology
    {
        public Grid Grid;

        /// <summary>
        /// nnodes is set by UpdateNodes and bounds every loop here; nedges counts links, two per
        /// adjacent pair.
        /// </summary>
        public int nnodes;
        public int nedges;

        public List<SubDomain> nodes;
        public List<SubDomainComm> edges;

        public SubDomainTopology(Grid grid)
        {
            this.Grid = grid;
            nodes = new List<SubDomain>();
            edges = new List<SubDomainComm>();
        }

        /// <summary>
        /// Offsets are cumulative end positions: degrees 2, 1, 3 give indices [2, 3, 6], and edges
        /// lists each node's neighbour ids in that order. Inside this method, edges means the out
        /// parameter, not the field.
        /// </summary>
        public void GetEdges(out int[] indices, out int[] edges)
        {
            for (int i = 0; i < nnodes; i++)
            {
                // Ids are renumbered to list positions first, so the neighbour ids read below
                // match the offsets.
                nodes[i].ID = i;
            }

            var _indices = new List<int>();
            var _edges = new List<int>();
            var index = 0;

            for (int i = 0; i < nnodes; i++)
            {
                var d = nodes[i];
                var id1 = d.ID;
                foreach (var c in d.Comms)
                {
                    var id2 = c.D2.ID;
                    // Link ids and the node's index are refreshed to the current numbering as a
                    // side effect.
                    c.ID1 = id1;
                    c.ID2 = id2;
                    _edges.Add(id2);
                    index++;
                }

                d.index = index;
                _indices.Add(index);
            }

            edges = _edges.ToArray();
            indices = _indices.ToArray();
        }

        private void UpdateNodes(List<SubDomain> domains)
        {
            nodes.Clear();
            nodes.AddRange(domains);
            nnodes = domains.Count;

            for (int i = 0; i < nnodes; i++)
            {
                var d = nodes[i];
                // The id must be set before UpdateCells, which writes it into each cell's Domain.
                d.ID = i;
                d.UpdateCells();
            }
        }

        private void UpdateEdges()
        {
            var grid = Grid;

            SubDomain d1 = null;
            SubDomain d2 = null;
            List<int> send = new List<int>();
            List<int> recv = new List<int>();
            int count = 0;
            int id1;
            int id2;
            int y1;
            int y2;
            int x1;
            int x2;

            // Reads d1, d2, send, recv and count as they stand at the call. In every check send
            // holds d2's cells and recv d1's, so d1's link sends recv and receives send, and d2's
            // link the reverse. ToArray copies the lists, which are then cleared and reused. Link
            // ids come in pairs: 2k for d1, 2k + 1 for d2.
            Action<int, int> Add = (code1, code2) =>
            {
                var e = new SubDomainComm(grid, d1, d2, nedges++, code1, false);
                e.Count = count;
                e.Send = recv.ToArray();
                e.Recv = send.ToArray();
                edges.Add(e);
                d1.Comms.Add(e);

                var f = new SubDomainComm(grid, d2, d1, nedges++, code2, false);
                f.Count = count;
                f.Send = send.ToArray();
                f.Recv = recv.ToArray();
                edges.Add(f);
                d2.Comms.Add(f);
            };

            nedges = 0;
            edges.Clear();

            // Each unordered pair is visited once; the four checks test d2 on each side of d1, so
            // the order within the pair does not matter.
            for (int i = 0; i < nnodes - 1; i++)
            {
                d1 = nodes[i];
                for (int j = i + 1; j < nnodes; j++)
                {
                    d2 = nodes[j];

                    y1 = d1.J1;
                    y2 = d2.J2;
                    if (y1 > 1 && y2 == y1 - 1)
                    {
                        x1 = Math.Max(d1.I1, d2.I1);
                        x2 = Math.Min(d1.I2, d2.I2);
                        send.Clear();
                        recv.Clear();
                        count = 0;
                        for (int i1 = x1; i1 <= x2; i1++)
                        {
                            for (int i2 = y2 - 1; i2 <= y2; i2++)
                            {
                                var c1 = grid.Cell(i1, i2);
                                var c2 = grid.Cell(i1, i2 + 2);
                                if (c2 != null && c1 != null)
                                {
                                    send.Add(c1.ID + 1);
                                    recv.Add(c2.ID + 1);
                                    count++;
                                }
                            }
                        }

                        if (count > 0)
                        {
                            // south, north
                            Add(3, 4);
                        }
                    }

                    x1 = d1.I1;
                    x2 = d2.I2;
                    // d2 lies directly west of d1: columns x2 - 1 and x2 are d2's, and the two
                    // past them are d1's.
                    if (x1 > 1 && x2 == x1 - 1)
                    {
                        y1 = Math.Max(d1.J1, d2.J1);
                        y2 = Math.Min(d1.J2, d2.J2);
                        send.Clear();
                        recv.Clear();
                        count = 0;
                        for (int j1 = y1; j1 <= y2; j1++)
                        {
                            for (int j2 = x2 - 1; j2 <= x2; j2++)
                            {
                                var c1 = grid.Cell(j2, j1);
                                var c2 = grid.Cell(j2 + 2, j1);
                                if (c2 != null && c1 != null)
                                {
                                    send.Add(c1.ID + 1);
                                    recv.Add(c2.ID + 1);
                                    count++;
                                }
                            }
                        }

                        if (count > 0)
                        {
                            // west, east
                            Add(1, 2);
                        }
                    }

                    x1 = d1.I2;
                    x2 = d2.I1;
                    // d2 lies directly east: d1's last two columns give c1 and d2's first two give
                    // c2, so send takes c2 to keep d2's cells in send.
                    if (x1 < grid.IC && x2 == x1 + 1)
                    {
                        y1 = Math.Max(d1.J1, d2.J1);
                        y2 = Math.Min(d1.J2, d2.J2);
                        send.Clear();
                        recv.Clear();
                        count = 0;
                        for (int j1 = y1; j1 <= y2; j1++)
                        {
                            for (int j2 = x1 - 1; j2 <= x1; j2++)
                            {
                                var c1 = grid.Cell(j2, j1);
                                var c2 = grid.Cell(j2 + 2, j1);
                                if (c2 != null && c1 != null)
                                {
                                    send.Add(c2.ID + 1);
                                    recv.Add(c1.ID + 1);
                                    count++;
                                }
                            }
                        }

                        if (count > 0)
                        {
                            // east, west
                            Add(2, 1);
                        }
                    }

                    y1 = d1.J2;
                    y2 = d2.J1;
                    // North mirrors east along J, again putting d2's cells in send.
                    if (y1 < grid.JC && y2 == y1 + 1)
                    {
                        x1 = Math.Max(d1.I1, d2.I1);
                        x2 = Math.Min(d1.I2, d2.I2);
                        send.Clear();
                        recv.Clear();
                        count = 0;
                        for (int i1 = x1; i1 <= x2; i1++)
                        {
                            for (int i2 = y1 - 1; i2 <= y1; i2++)
                            {
                                var c1 = grid.Cell(i1, i2);
                                var c2 = grid.Cell(i1, i2 + 2);
                                if (c2 != null && c1 != null)
                                {
                                    send.Add(c2.ID + 1);
                                    recv.Add(c1.ID + 1);
                                    count++;
                                }
                            }
                        }

                        if (count > 0)
                        {
                            // north, south
                            Add(4, 3);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nodes must be set up before edges, which rely on nnodes and the fresh ids.
        /// </summary>
        public void UpdateSubDomains(List<SubDomain> domains)
        {
            UpdateNodes(domains);
            UpdateEdges();
        }
    }
}
