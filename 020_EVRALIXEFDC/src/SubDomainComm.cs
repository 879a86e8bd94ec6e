/*
 * Describes one directed link between two subdomains: the owner D1, the neighbour D2, their ids, a
 * side code (1 west, 2 east, 3 south, 4 north) and paired Send and Recv arrays of one-based cell
 * ids. Connect records the pair and, for codes 1 to 4, scans a two-cell-deep strip along the
 * shared side. A cell pair is kept only when both cells exist, so Send[k] and Recv[k] belong
 * together and Count equals their length. Any other code fills no arrays.
 */
namespace EVRALIX.EFDC
{
    using System.Collections.Generic;
    using EVRALIX.Data;

    public class SubDomainComm
    {
        public SubDomain D1;
        public SubDomain D2;
        public int ID;
        public int ID1;
        public int ID2;
        public int Type;
        public int Count;

        public int[] Send;
        public int[] Recv;


        public SubDomainComm()
        {

        }
        /// <summary>
        /// SubDomainTopology builds its links through this constructor and then replaces Count,
        /// Send and Recv with lists it gathered itself.
        /// </summary>
        public SubDomainComm(Grid grid, SubDomain d1, SubDomain d2, int id, int type, bool connect = true)
        {
            ID = id;

            Connect(grid, d1, d2, type);
        }

        public void Connect(Grid grid, SubDomain d1, SubDomain d2, int type)
        {
            Type = type;
            D1 = d1;
            D2 = d2;
            ID1 = d1.ID;
            ID2 = d2.ID;
            switch (type)
            {
                default: break;
                case 1: ConnectWest(grid, d1, d2); break;
                case 2: ConnectEast(grid, d1, d2); break;
                case 3: ConnectSouth(grid, d1, d2); break;
                case 4: ConnectNorth(grid, d1, d2); break;
            }
        }

        /// <summary>
        /// Walks every row of d1 and two columns per row, reading grid rows at j + 1. With d1.I1 =
        /// 10, d2.I2 = 9 and j = 4, it pairs send cell (11, 5) with receive cell (9, 5), then (12,
        /// 5) with (10, 5).
        /// </summary>
        private void ConnectWest(Grid grid, SubDomain d1, SubDomain d2)
        {
            var send = new List<int>();
            var recv = new List<int>();
            var count = 0;
            for (int j = d1.J1; j <= d1.J2; j++)
            {
                for (int i = 1; i <= 2; i++)
                {
                    
                        var c1 = grid.Cell(d1.I1 + i, j + 1);
                        var c2 = grid.Cell(d2.I2 + i - 1, j + 1);
                        if (c1 != null && c2 != null)
                        {
                            send.Add(c1.ID + 1);
                            recv.Add(c2.ID + 1);
                            count++;
                        }
                    
                }
            }

            Send = send.ToArray();
            Recv = recv.ToArray();
            Count = count;
        }

        /// <summary>
        /// East mirrors west: sends come from columns d1.I2 and d1.I2 + 1 and receives from d2.I1 +
        /// 1 and d2.I1 + 2, paired in that order.
        /// </summary>
        private void ConnectEast(Grid grid, SubDomain d1, SubDomain d2)
        {
            var send = new List<int>();
            var recv = new List<int>();
            var count = 0;
            for (int j = d1.J1; j <= d1.J2; j++)
            {
                for (int i = 1; i <= 2; i++)
                {
                    
                        var c1 = grid.Cell(d1.I2 + i - 1, j + 1);
                        var c2 = grid.Cell(d2.I1 + i, j + 1);
                        if (c1 != null && c2 != null)
                        {
                            send.Add(c1.ID + 1);
                            recv.Add(c2.ID + 1);
                            count++;
                        }
                    
                }
            }

            Send = send.ToArray();
            Recv = recv.ToArray();
            Count = count;
        }

        private void ConnectSouth(Grid grid, SubDomain d1, SubDomain d2)
        {
            var send = new List<int>();
            var recv = new List<int>();
            var count = 0;
            for (int j = d1.I1; j <= d1.I2; j++)
            {
                for (int i = 1; i <= 2; i++)
                {
                    
                        var c1 = grid.Cell(j + 1, d1.J1 + i);
                        var c2 = grid.Cell(j + 1, d2.J2 + i - 1);
                        if (c1 != null && c2 != null)
                        {
                            send.Add(c1.ID + 1);
                            recv.Add(c2.ID + 1);
                            count++;
                        }
                    
                }
            }

            Send = send.ToArray();
            Recv = recv.ToArray();
            Count = count;
        }

        /// <summary>
        /// North mirrors south along J: rows d1.J2 and d1.J2 + 1 send, and rows d2.J1 + 1 and d2.J1
        /// + 2 receive.
        /// </summary>
        private void ConnectNorth(Grid grid, SubDomain d1, SubDomain d2)
        {
            var send = new List<int>();
            var recv = new List<int>();
            var count = 0;
            for (int j = d1.I1; j <= d1.I2; j++)
            {
                for (int i = 1; i <= 2; i++)
                {
                    
                        var c1 = grid.Cell(j + 1, d1.J2 + i - 1);
                        var c2 = grid.Cell(j + 1, d2.J1 + i);
                        if (c1 != null && c2 != null)
                        {
                            send.Add(c1.ID + 1);
                            recv.Add(c2.ID + 1);
                            count++;
                        }
                    
                }
            }

            Send = send.ToArray();
            Recv = recv.ToArray();
            Count = count;
        }
    }
}
