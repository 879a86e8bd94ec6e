using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EFDC {
    #region Subdomain-Types

    /// <summary>
    /// Subdomain of a representing a region of EFDC grid cells
    /// </summary>
    public class SubDomain {

        /// <summary>
        /// EFDC Grid
        /// </summary>
        public Grid Grid;

        /// <summary>
        /// The 0-based Id of the subdomain
        /// </summary>
        public int ID;

        /// <summary>
        /// R and C are never read or written by the members shown here.
        /// </summary>
        public int R;
        public int C;

        /// <summary>
        /// EFDC main loops for the subdomain
        /// </summary>
        public int I1,I2;
        /// <summary>
        /// The ranges are inclusive at both ends. UpdateCells, Contains and the edge search all
        /// treat I2 and J2 as part of the subdomain.
        /// </summary>
        public int J1,J2;

        /// <summary>
        /// The four neighboring subdomains
        /// </summary>
        public SubDomain West,East,South,North;

        /// <summary>
        /// Sequence index to be assigned in link-node list
        /// </summary>
        public int index;
        
        /// <summary>
        /// Number of cells in the subdomain 
        /// </summary>
        public int Count;
        
        /// <summary>
        /// List of cells on the decomposed model in the subdomain
        /// </summary>
        public int[] Cells;
        
        /// <summary>
        /// Communications with neighboring subdomains
        /// </summary>
        public List<SubDomainComm> Comms;

        /// <summary>
        /// Subdomain constructor.
        /// </summary>
        /// <param name="grid"></param>
        public SubDomain(Grid grid) {
            Grid=grid;
            Comms=new List<SubDomainComm>();
        }

        /// <summary>
        /// Updates the cell list of the subdomain, and the domain id in the grid cells.
        /// </summary>
        public void UpdateCells() {
            var grid=Grid;
            List<int> cellIds=new List<int>();
            int count=0;
            for(int j=J1;j<=J2;j++) {
                for(int i=I1;i<=I2;i++) {
                    Cell cell=grid.Cell(i,j);
                    if(cell!=null) {
                        cellIds.Add(cell.ID+1);
                        // This writes the 0-based subdomain ID into the cell. ReadSubDomains
                        // writes ID+1 and uses 0 for "no subdomain".
                        cell.Domain = ID;
                        count++;
                    }
                }
            }
            Cells=cellIds.ToArray();
            Count=count;
        }

        /// <summary>
        /// Checks if the subdomain contains the specified (I,J) location.
        /// </summary>
        /// <param name="x">I value</param>
        /// <param name="y">J value</param>
        /// <returns></returns>
        public bool Contains(double x,double y) {
            // Both bounds are inclusive, so a point on the rectangle edge counts as contained.
            return x>=I1 && x<=I2 && y>=J1 && y<=J2;
        }

        /// <summary>
        /// Checks if the subdomain intersects the specified subdomain
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public bool Intersects(SubDomain d) {
            // The spans must overlap past a shared edge on both axes, so rectangles that only share
            // their outer row or column do not intersect. For example, I 1..10 and I 10..20 touch
            // at column 10 but test false. A span one cell wide overlaps where it lies, and blocks
            // crossing like a plus sign intersect.
            return Overlaps(I1,I2,d.I1,d.I2) && Overlaps(J1,J2,d.J1,d.J2);
        }

        private static bool Overlaps(int a1,int a2,int b1,int b2) {
            return a1==a2 || b1==b2 ? a1<=b2 && b1<=a2 : a1<b2 && b1<a2;
        }
    }

    /// <summary>
    /// Subdomain communications
    /// </summary>
    public class SubDomainComm {

        /// <summary>
        /// First sub-domain of the communications link.
        /// </summary>
        public SubDomain D1;

        /// <summary>
        /// Second sub-domain of the communication link
        /// </summary>
        public SubDomain D2;

        /// <summary>
        /// The overall Id of the communication link 
        /// </summary>
        public int ID;

        /// <summary>
        /// The Id of the first connected subdomain
        /// </summary>
        public int ID1;

        /// <summary>
        /// The Id of the second connected subdomain
        /// </summary>
        public int ID2;

        /// <summary>
        /// Flag that reprsents the relative location of D2 relative to D1
        /// </summary>
        public int Type;//(1/West,2/East,3/South,4/North)

        /// <summary>
        /// Number of cells on the boundary of D1 and D2
        /// </summary>
        public int Count;

        /// <summary>
        /// List of cells from D1 to send to D2
        /// </summary>
        public int[] Send;

        /// <summary>
        /// List of cells from D2 to be received by D1
        /// </summary>
        public int[] Recv;

        /// <summary>
        /// The fields are left empty so ReadLink can fill them from JSON. D1 and D2 are resolved
        /// later by ReadSubDomains.
        /// </summary>
        public SubDomainComm() {
        }

        /// <summary>
        /// Constructs a new SubDomainComm instance for the specified connections and relative types.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <param name="id"></param>
        /// <param name="type"></param>
        /// <param name="connect"></param>
        public SubDomainComm(Grid grid,SubDomain d1,SubDomain d2,int id,int type,bool connect=true) {
            // The connect argument is not consulted, so Connect always runs. UpdateEdges then
            // overwrites Send, Recv and Count with its own lists.
            ID=id;
            Connect(grid,d1,d2,type);
        }

        /// <summary>
        /// Connects d2 in the specified direction.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <param name="type"></param>
        public void Connect(Grid grid,SubDomain d1,SubDomain d2,int type) {
            Type=type;
            D1 = d1;
            D2 = d2;
            ID1 = d1.ID;
            ID2 = d2.ID;
            // Any type outside 1..4 leaves Send, Recv and Count unset.
            switch(type) {
                case 1:
                    ConnectWest(grid,d1,d2);
                    break;
                case 2:
                    ConnectEast(grid,d1,d2);
                    break;
                case 3:
                    ConnectSouth(grid,d1,d2);
                    break;
                case 4:
                    ConnectNorth(grid,d1,d2);
                    break;
            }
        }

        /// <summary>
        /// Connects d2 to the west side of d1.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        private void ConnectWest(Grid grid,SubDomain d1,SubDomain d2) {
            List<int> send=new List<int>();
            List<int> recv=new List<int>();
            int count=0;
            // The loops cover every row of d1 and two columns per row. Row indices are looked up
            // shifted by one (j+1).
            for(int j=d1.J1;j<=d1.J2;j++) {
                for(int i=1;i<=2;i++) {
                    // This pairs d1 columns I1+1 and I1+2 with d2 columns I2 and I2+1. A pair
                    // counts only when both grid positions hold a cell, so Send and Recv always
                    // have equal length and matching order.
                    Cell d1cell=grid.Cell(d1.I1+i,j+1);
                    Cell d2cell=grid.Cell(d2.I2+i-1,j+1);
                    if(d1cell!=null&&d2cell!=null) {
                        send.Add(d1cell.ID+1);
                        recv.Add(d2cell.ID+1);
                        count++;
                    }
                }
            }
            Send=send.ToArray();
            Recv=recv.ToArray();
            Count=count;
        }

        /// <summary>
        /// Connects d2 to the East side of d1.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        private void ConnectEast(Grid grid,SubDomain d1,SubDomain d2) {
            List<int> send=new List<int>();
            List<int> recv=new List<int>();
            int count=0;
            for(int j=d1.J1;j<=d1.J2;j++) {
                for(int i=1;i<=2;i++) {
                    // This pairs d1 columns I2 and I2+1 with d2 columns I1+1 and I1+2, row by row.
                    Cell d1cell=grid.Cell(d1.I2+i-1,j+1);
                    Cell d2cell=grid.Cell(d2.I1+i,j+1);
                    if(d1cell!=null&&d2cell!=null) {
                        send.Add(d1cell.ID+1);
                        recv.Add(d2cell.ID+1);
                        count++;
                    }
                }
            }
            Send=send.ToArray();
            Recv=recv.ToArray();
            Count=count;
        }

        /// <summary>
        /// Connects d2 to the South side of d1.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        private void ConnectSouth(Grid grid,SubDomain d1,SubDomain d2) {
            List<int> send=new List<int>();
            List<int> recv=new List<int>();
            int count=0;
            for(int i=d1.I1;i<=d1.I2;i++) {
                for(int j=1;j<=2;j++) {
                    // This is the row mirror of ConnectWest: d1 rows J1+1 and J1+2 pair with d2
                    // rows J2 and J2+1, with columns shifted by one.
                    Cell d1cell=grid.Cell(i+1,d1.J1+j);
                    Cell d2cell=grid.Cell(i+1,d2.J2+j-1);
                    if(d1cell!=null&&d2cell!=null) {
                        send.Add(d1cell.ID+1);
                        recv.Add(d2cell.ID+1);
                        count++;
                    }
                }
            }
            Send=send.ToArray();
            Recv=recv.ToArray();
            Count=count;
        }

        /// <summary>
        /// Connects d2 to the North side of d1.
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        private void ConnectNorth(Grid grid,SubDomain d1,SubDomain d2) {
            List<int> send=new List<int>();
            List<int> recv=new List<int>();
            int count=0;
            for(int i=d1.I1;i<=d1.I2;i++) {
                for(int j=1;j<=2;j++) {
                    // This is the row mirror of ConnectEast: d1 rows J2 and J2+1 pair with d2 rows
                    // J1+1 and J1+2.
                    Cell d1cell=grid.Cell(i+1,d1.J2+j-1);
                    Cell d2cell=grid.Cell(i+1,d2.J1+j);
                    if(d1cell!=null&&d2cell!=null) {
                        send.Add(d1cell.ID+1);
                        recv.Add(d2cell.ID+1);
                        count++;
                    }
                }
            }
            Send=send.ToArray();
            Recv=recv.ToArray();
            Count=count;
        }
    }

    #endregion

    #region Subdomains-IO

    /// <summary>
    /// Graph representing sub-domains and there communication connections.
    /// </summary>
    public class SubDomainTopology {

        /// <summary>
        /// EFDC Grid
        /// </summary>
        public Grid Grid;

        /// <summary>
        /// Number of nodes (sub-domains)
        /// </summary>
        public int nnodes;

        /// <summary>
        /// Number of edges (communication connections)
        /// </summary>
        public int nedges;

        /// <summary>
        /// List of subdomain instances in the graph
        /// </summary>
        public List<SubDomain> nodes;

        /// <summary>
        /// List of communications connections between subdomains
        /// </summary>
        public List<SubDomainComm> edges;

        /// <summary>
        /// Constructs a blank subdomain topology for the specified grid.
        /// </summary>
        /// <param name="grid"></param>
        public SubDomainTopology(Grid grid) {
            Grid=grid;
            nodes=new List<SubDomain>();
            edges=new List<SubDomainComm>();
        }

        /// <summary>
        /// This builds an adjacency list in compressed form. edges lists the neighbour IDs of every
        /// comm, node after node. indices[i] is the running total after node i, which is its end
        /// offset. For example, nodes with 2 and 1 comms give indices [2,3]. The out parameter
        /// edges hides the field of the same name.
        /// </summary>
        public void GetEdges(out int[] indices,out int[] edges) {
            // IDs are renumbered to list positions first, so the neighbour IDs written into
            // comm.ID1, comm.ID2 and edges match node order.
            for(int i=0;i<nnodes;i++) { nodes[i].ID=i; }
            var instIndices=new List<int>();
            var instEdges=new List<int>();
            int count=0;
            for(int i=0;i<nnodes;i++) {
                SubDomain d1=nodes[i];
                int d1Index=d1.ID;
                foreach(var comm in d1.Comms) {
                    int d2Index=comm.D2.ID;
                    comm.ID1=d1Index;
                    comm.ID2=d2Index;
                    instEdges.Add(d2Index);
                    count++;
                }
                // index is only set here or read from file. WriteSubDomains writes it as the node
                // list, so its output reflects the last GetEdges call.
                d1.index=count;
                instIndices.Add(count);
            }
            edges=instEdges.ToArray();
            indices=instIndices.ToArray();
        }

        /// <summary>
        /// Update sub-domain node lists
        /// </summary>
        /// <param name="domains"></param>
        private void UpdateNodes(List<SubDomain> domains) {
            // The passed list is copied, and each subdomain gets ID equal to its position before
            // its cells are stamped.
            nodes.Clear();
            nodes.AddRange(domains);
            nnodes=domains.Count;
            for(int i=0;i<nnodes;i++) {
                SubDomain node=nodes[i];
                node.ID=i;
                node.UpdateCells();
            }
        }

        /// <summary>
        /// Update the communications connections between sub-domains.
        /// </summary>
        private void UpdateEdges() {
            // In every branch below, the local send list ends up holding d2's cells and recv holds
            // d1's. addLink relies on this: d1's comm sends recv and receives send, and d2's comm
            // does the reverse.
            var grd=Grid;
            SubDomain d1=null;
            SubDomain d2=null;
            List<int> send=new List<int>();
            List<int> recv=new List<int>();
            int count=0;
            int i1,i2,j1,j2;
            // Each adjacency found creates two directed edges with consecutive IDs, one owned by
            // each subdomain. nedges therefore ends up twice the number of adjacent pairs.
            Action<int,int> addLink=(code1,code2) => {
                SubDomainComm comm1=new SubDomainComm(grd,d1,d2,nedges++,code1,false);
                comm1.Count=count;
                comm1.Send=recv.ToArray();
                comm1.Recv=send.ToArray();
                edges.Add(comm1);
                d1.Comms.Add(comm1);
                SubDomainComm comm2=new SubDomainComm(grd,d2,d1,nedges++,code2,false);
                comm2.Count=count;
                comm2.Send=send.ToArray();
                comm2.Recv=recv.ToArray();
                edges.Add(comm2);
                d2.Comms.Add(comm2);
            };
            // The state is rebuilt from scratch, the Comms lists on the subdomains included.
            nedges=0;
            edges.Clear();
            foreach(var node in nodes) { node.Comms.Clear(); }
            // Each unordered pair is visited once. All four relative directions are tested,
            // because d2 can lie on any side of d1.
            for(int d1Index=0;d1Index<nnodes-1;d1Index++) {
                d1=nodes[d1Index];
                for(int d2Index=d1Index+1;d2Index<nnodes;d2Index++) {
                    // test south-north connection
                    d2=nodes[d2Index];
                    j1=d1.J1;
                    j2=d2.J2;
                    // d2 lies directly south when its last row is the row just below d1's first.
                    // The j1>1 guard excludes subdomains that start on the first row. Only the
                    // overlapping column span i1..i2 is exchanged, and that span is empty if the
                    // two do not overlap.
                    if(j1>1&&j2==j1-1) {
                        i1=Math.Max(d1.I1,d2.I1);
                        i2=Math.Min(d1.I2,d2.I2);
                        send.Clear();
                        recv.Clear();
                        count=0;
                        for(int i=i1;i<=i2;i++) {
                            // d2's last two rows (j2-1, j2) are paired with d1's first two rows
                            // (j2+1, j2+2). For example, with d2 ending at row 5, rows 4 and 5
                            // pair with rows 6 and 7.
                            for(int j=j2-1;j<=j2;j++) {
                                Cell s=grd.Cell(i,j);
                                Cell r=grd.Cell(i,j+2);
                                if(r!=null&&s!=null) {
                                    send.Add(s.ID+1);
                                    recv.Add(r.ID+1);
                                    count++;
                                }
                            }
                        }
                        // A pair is linked only if at least one cell pair exists, so rectangles
                        // that touch only over land get no comm.
                        if(count>0) { addLink(3,4); }
                    }

                    // test west-east connection
                    i1=d1.I1;
                    i2=d2.I2;
                    // d2 lies directly west when its last column is the column just before d1's
                    // first. Only the overlapping row span is exchanged.
                    if(i1>1&&i2==i1-1) {
                        j1=Math.Max(d1.J1,d2.J1);
                        j2=Math.Min(d1.J2,d2.J2);
                        send.Clear();
                        recv.Clear();
                        count=0;
                        for(int j=j1;j<=j2;j++) {
                            for(int i=i2-1;i<=i2;i++) {
                                Cell s=grd.Cell(i,j);
                                Cell r=grd.Cell(i+2,j);
                                if(r!=null&&s!=null) {
                                    send.Add(s.ID+1);
                                    recv.Add(r.ID+1);
                                    count++;
                                }
                            }
                        }
                        if(count>0) { addLink(1,2); }
                    }

                    // test east-west connection
                    i1=d1.I2;
                    i2=d2.I1;
                    if(i1<grd.IC&&i2==i1+1) {
                        j1=Math.Max(d1.J1,d2.J1);
                        j2=Math.Min(d1.J2,d2.J2);
                        send.Clear();
                        recv.Clear();
                        count=0;
                        for(int j=j1;j<=j2;j++) {
                            for(int i=i1-1;i<=i1;i++) {
                                Cell s=grd.Cell(i,j);
                                Cell r=grd.Cell(i+2,j);
                                if(r!=null&&s!=null) {
                                    // The lists are swapped relative to the west case, so send
                                    // again holds d2's cells (columns I1, I1+1) and recv holds
                                    // d1's (I2-1, I2).
                                    send.Add(r.ID+1);
                                    recv.Add(s.ID+1);
                                    count++;
                                }
                            }
                        }
                        if(count>0) { addLink(2,1); }
                    }

                    // test north-south connection
                    j1=d1.J2;
                    j2=d2.J1;
                    // d2 lies directly north when its first row follows d1's last. The guard
                    // against grd.JC excludes d1 when it already ends at the last row.
                    if(j1<grd.JC&&j2==j1+1) {
                        i1=Math.Max(d1.I1,d2.I1);
                        i2=Math.Min(d1.I2,d2.I2);
                        send.Clear();
                        recv.Clear();
                        count=0;
                        for(int i=i1;i<=i2;i++) {
                            for(int j=j1-1;j<=j1;j++) {
                                Cell s=grd.Cell(i,j);
                                Cell r=grd.Cell(i,j+2);
                                if(r!=null&&s!=null) {
                                    // The lists are swapped here too, so send holds d2's first two
                                    // rows and recv holds d1's last two.
                                    send.Add(r.ID+1);
                                    recv.Add(s.ID+1);
                                    count++;
                                }
                            }
                        }
                        if(count>0) { addLink(4,3); }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the nodes and edges in the topology from the specified subdomains.
        /// </summary>
        /// <param name="domains"></param>
        public void UpdateSubDomains(List<SubDomain> domains) {
            // Nodes must be numbered and stamped before edges are built, because the edge search
            // reads subdomain bounds and cell lookups.
            UpdateNodes(domains);
            UpdateEdges();
        }

        /// <summary>
        /// Outputs the topology to the specified JSON file.
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteSubDomains(string fileName) {
            int i;
            string t1 = "  ";
            string t2 = t1 + t1;
            string t3 = t2 + t1;
            string t4 = t3 + t1;
            string t5 = t4 + t1;
            // A space is written instead of a comma after the last element, which keeps the
            // hand-built arrays valid JSON.
            Func<bool, string> comma = (check) => check ? "," : " ";

            int nNodes = nnodes;
            int nLinks = nedges;
            var nods = nodes;
            var links = edges;
            using(StreamWriter sw=new StreamWriter(fileName)) {
                sw.WriteLine("{");
                sw.WriteLine(t1+"\"nnodes\": {0},",nNodes);
                sw.WriteLine(t1+"\"nedges\": {0},",nLinks);
                sw.Write(t1+"\"nodes\": [");
                for(int n=0;n<nNodes;n++) {
                    // The top-level arrays hold each node's index and each edge's ID2. Together
                    // they form the compressed adjacency that GetEdges produces.
                    sw.Write(" {0}{1}",nods[n].index,comma(n<nNodes-1));
                }
                sw.WriteLine("],");
                sw.Write(t1+"\"edges\": [");
                for(int l=0;l<nLinks;l++) {
                    sw.Write(" {0}{1}",links[l].ID2,comma(l<nLinks-1));
                }
                sw.WriteLine("],");

                sw.WriteLine(t1+"\"subdomains\": [");
                for(int n=0;n<nNodes;n++) {
                    sw.WriteLine(t2+"{");
                    SubDomain node=nods[n];
                    sw.WriteLine(t3+"\"id\": {0},",node.ID);
                    sw.WriteLine(t3+"\"index\": {0},",node.index);
                    sw.WriteLine(t3+"\"rows\": [ {0}, {1} ],",node.J1,node.J2);
                    sw.WriteLine(t3+"\"columns\": [ {0}, {1} ],",node.I1,node.I2);
                    sw.WriteLine(t3+"\"count\": {0},",node.Count);
                    sw.Write(t3+"\"communications\": [");
                    for(int c=0;c<node.Comms.Count;c++) {
                        SubDomainComm comm=node.Comms[c];
                        sw.WriteLine(t4+"{");
                        sw.WriteLine(t5+"\"id\": {0},",comm.ID);
                        sw.WriteLine(t5+"\"type\": {0},",comm.Type);
                        sw.WriteLine(t5+"\"node\": {0},",comm.ID2);
                        sw.WriteLine(t5+"\"count\": {0},",comm.Count);
                        sw.Write(t5+"\"send\": [");
                        // Only the first Count entries are written, so Count must not exceed the
                        // lengths of Send and Recv.
                        for(i=0;i<comm.Count;i++) { sw.Write(" {0}{1}",comm.Send[i],comma(i<comm.Count-1)); }
                        sw.WriteLine("],"); sw.Write(t5+"\"receive\": [");
                        for(i=0;i<comm.Count;i++) { sw.Write(" {0}{1}",comm.Recv[i],comma(i<comm.Count-1)); }
                        sw.WriteLine("]"); sw.Write(t4+"}");
                        if(c<node.Comms.Count-1) { sw.Write(","); }
                        sw.WriteLine();
                    }
                    sw.WriteLine(t3+"]"); sw.Write(t2+"}");
                    if(n<nNodes-1) { sw.Write(","); }
                    sw.WriteLine();
                }
                sw.WriteLine(t1+"]");
                sw.WriteLine("}");
            }
        }
        
        /// <summary>
        /// Reads the subdomains from the specified JSON file.
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadSubDomains(string fileName) {
            // If the file is missing, the call returns before anything is cleared, so the current
            // topology stays in place.
            if(!(File.Exists(fileName))) { return; }
            string json=File.ReadAllText(fileName);
            var jsonObject=JObject.Parse(json);
            // nedges is reset before reading because ReadLink uses nedges++ as the default edge
            // ID.
            nodes.Clear();
            edges.Clear();
            nnodes=0;
            nedges=0;
            // Read sub-domains
            if(jsonObject.ContainsKey("subdomains")) {
                JArray jsonNodes=JArray.Parse(jsonObject["subdomains"].ToString());
                for(int n=0;n<jsonNodes.Count;n++) {
                    SubDomain node=ReadNode((JObject)jsonNodes[n],n);
                    nodes.Add(node);
                }
            }
            nnodes=nodes.Count;
            // Edge endpoints are resolved only after every node is read, since a comm can refer to
            // a subdomain that appears later in the file. An ID outside 0..nnodes-1, including the
            // -1 default, leaves D1 or D2 null and is only logged.
            nedges=edges.Count;
            for(int e=0;e<nedges;e++) {
                SubDomainComm comm=edges[e];
                int id1=comm.ID1;
                int id2=comm.ID2;
                if(id1>=0&&id1<nnodes) { comm.D1=nodes[id1]; } else { Console.WriteLine("Invalid MPI Sub-domain ID {0} in Edge {1}",id1,comm.ID);}
                if(id2>=0&&id2<nnodes) { comm.D2=nodes[id2]; } else { Console.WriteLine("Invalid MPI Sub-domain ID {0} in Edge {1}",id2,comm.ID); }
            }
            // Update cell-to-subdomain references
            foreach(var d in nodes) { d.Count=0; }
            foreach(var cell in Grid.Cells) {
                int cellRow=cell.Row;
                int cellCol=cell.Col;
                // Domain 0 means the cell lies in no subdomain. The first subdomain containing the
                // cell wins if rectangles overlap.
                cell.Domain=0;
                foreach(var node in nodes) {
                    // Contains takes (I,J), so the column goes first and the row second.
                    if(node.Contains(cellCol,cellRow)) {
                        cell.Domain=node.ID+1;
                        node.Count++;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a sub-domain from the specified JSON object. 
        /// </summary>
        /// <param name="json"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private SubDomain ReadNode(JObject json,int id) {
            SubDomain subDomain=new SubDomain(Grid);
            // The default ID is the position in the file. A missing index defaults to 0.
            subDomain.ID=EVRALIX.Common.FileFormats.JSON.ToInt(json,"id",id);
            subDomain.index=EVRALIX.Common.FileFormats.JSON.ToInt(json,"index",0);
            var jsonrows=EVRALIX.Common.FileFormats.JSON.ToInt(json,"rows",null);
            // Rows and columns are applied only when exactly two values are present. Otherwise the
            // bounds stay 0.
            if(jsonrows!=null&&jsonrows.Length==2) {
                subDomain.J1=jsonrows[0];
                subDomain.J2=jsonrows[1];
            }
            var jsoncols=EVRALIX.Common.FileFormats.JSON.ToInt(json,"columns",null);
            if(jsoncols!=null&&jsoncols.Length==2) {
                subDomain.I1=jsoncols[0];
                subDomain.I2=jsoncols[1];
            }
            var jsoncells = EVRALIX.Common.FileFormats.JSON.ToInt(json,"cells",null);
            if(jsoncells!=null) {
                subDomain.Cells=jsoncells;
                subDomain.Count=jsoncells.Length;
            }
            
            // read communications
            if(json.ContainsKey("communications")) {
                JArray comms=JArray.Parse(json["communications"].ToString());
                for(int lnk=0;lnk<comms.Count;lnk++) {
                    SubDomainComm comm=ReadLink(subDomain.ID,(JObject)comms[lnk]);
                    subDomain.Comms.Add(comm);
                    edges.Add(comm);
                }
            }
            return subDomain;
        }

        /// <summary>
        /// Reads the communication instance from a JSON object
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        private SubDomainComm ReadLink(int nodeId,JObject json) {
            SubDomainComm link=new SubDomainComm();
            link.ID1=nodeId;
            // Count is not read from the file and stays 0. A missing send or receive array leaves
            // the field null.
            link.ID=EVRALIX.Common.FileFormats.JSON.ToInt(json,"id",nedges++);
            link.Type=EVRALIX.Common.FileFormats.JSON.ToInt(json,"type",0);
            link.ID2=EVRALIX.Common.FileFormats.JSON.ToInt(json,"node",-1);
            link.Send=EVRALIX.Common.FileFormats.JSON.ToInt(json,"send",link.Send);
            link.Recv=EVRALIX.Common.FileFormats.JSON.ToInt(json,"receive",link.Recv);
            return link;
        }
    }

    #endregion
}
