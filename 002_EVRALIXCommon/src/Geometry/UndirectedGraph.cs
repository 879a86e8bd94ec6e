/*
 * Finds closed areas in a planar network of splines by treating each spline as a graph edge
 * between its two endpoints. Endpoints lying within tol of each other are merged into one node,
 * which gives every spline a pair of node indices and every node a list of incident splines. A
 * depth-first search over each connected part records, for every node, the edge it was reached by.
 * When an edge leads to a node already in the search tree, the tree path back from the current
 * node is walked to build a MeshArea of the splines around that cycle. Node, Edge and Primitive
 * form a separate object graph in which nodes compare by ID.
 */
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.Geometry
{
    public class UndirectedGraph
    {
        /// <summary>
        /// Cycle basis identification in a planar undirected graph
        /// </summary>
        public static List<MeshArea> FindCycleBasis(List<Spline> splines, float tol)
        {
            List<MeshArea> areas = new List<MeshArea>();
            int n = splines.Count; 
            
            //Graph edge connectivity
            int[][] connectivity = new int[n][];
            //Graph nodes and adjacencies
            List<List<int>> adjacencies = new List<List<int>>();
            //Node positions
            List<Point3D> nodePositions = new List<Point3D>();

            int nodeCount = 0;
            //Create graph nodes from spline control point list
            for (int i=0;i< n;i++)
            {
                // -1 marks an end not yet matched to a node.
                connectivity[i] = new int[2] { -1, -1 };
                Point3D begP = splines[i].Begin;
                Point3D endP = splines[i].End;

                //find if a node has been added 
                for (int j=0;j< nodeCount; j++)
                {
                    // Every existing node is checked without stopping, so if several nodes lie
                    // within tol, the last one matched wins.
                    if (nodePositions[j].IsCloseTo(begP, tol))
                    {
                        connectivity[i][0] = j;
                        adjacencies[j].Add(i);
                    }
                    if (nodePositions[j].IsCloseTo(endP, tol))
                    {
                        connectivity[i][1] = j;
                        // If both ends fall on the same node, the spline is listed only once in
                        // that node's adjacency.
                        if (connectivity[i][0] != j) adjacencies[j].Add(i);
                    }
                }
                // An unmatched end creates a new node, and a spline whose two ends are within tol
                // of each other shares a single node here.
                if (connectivity[i][0] < 0)
                {
                    nodePositions.Add(begP);
                    connectivity[i][0] = nodeCount;
                    adjacencies.Add(new List<int> { i });
                    nodeCount++;
                }
                if (connectivity[i][1] < 0 && nodePositions[connectivity[i][0]].IsCloseTo(endP, tol)) connectivity[i][1] = connectivity[i][0];
                if (connectivity[i][1] < 0)
                {
                    nodePositions.Add(endP);
                    connectivity[i][1] = nodeCount;
                    adjacencies.Add(new List<int> { i });
                    nodeCount++;
                }
            }

            // Maps each node in the current search tree to the neighbours it is linked to, with
            // the edge for each link. It holds the parent link and any cycle-closing links added
            // later, and is cleared for each new connected part.
            Dictionary<int, Dictionary<int,int>> visitTree = new Dictionary<int, Dictionary<int,int>>();
            // Maps each reached node to the edge it was first reached by, or -1 for a search root.
            // It persists across roots, so each connected part is searched only once.
            Dictionary<int, int> visitedNodes = new Dictionary<int, int>();
            Stack<int> stk = new Stack<int>();
            for (int i=0;i<nodeCount;i++)
            {
                Point3D P = nodePositions[i];
                if (!visitedNodes.ContainsKey(i))
                {
                    visitTree.Clear();
                    visitedNodes.Add(i, -1);
                    visitTree.Add(i, new Dictionary<int, int>());
                    //Depth-first search to find all cycles in the graph
                    stk.Push(i);
                    while (stk.Count > 0)
                    {
                        int node = stk.Pop();
                        Dictionary<int, int> tn = visitTree[node];

                        for (int j=0;j<adjacencies[node].Count;j++)
                        {
                            int edge = adjacencies[node][j];
                            // The other endpoint of this edge, as seen from the current node.
                            int nextNode = (node == connectivity[edge][0]) ? connectivity[edge][1] : connectivity[edge][0];
                            //if node not visited, add it to the search tree
                            if (!visitTree.ContainsKey(nextNode))
                            {
                                // A newly reached node records its parent edge both here and in
                                // its own tree entry, then waits on the stack.
                                visitedNodes.Add(nextNode, edge);
                                Dictionary<int, int> td = new Dictionary<int, int>();
                                td.Add(node, edge);
                                visitTree.Add(nextNode, td);
                                stk.Push(nextNode);
                            }
                            else if (nextNode.Equals(node))
                            {
                                //This node is connected to itself, generate spline area from this edge
                                MeshArea area = new MeshArea();
                                area.Add(splines[edge]);
                                areas.Add(area);
                            }
                            else if (!tn.ContainsKey(nextNode))
                            {
                                //A cycle has been found, lets extract edges that form this closed area
                                //by walking back from this node till we find the cycle.
                                Dictionary<int, int> dict = visitTree[nextNode];
                                MeshArea area = new MeshArea();
                                area.Add(splines[edge]);

                                // Walks parent edges from the current node until it reaches a node
                                // linked to nextNode. For a triangle with edges e0(0-1), e1(1-2)
                                // and e2(2-0) searched from node 0, node 2 reaches node 1 by e1.
                                // The walk goes 2 by e2 to node 0, and node 0 is linked to node 1
                                // by e0, so the area holds e1, e2 and e0.
                                int vn = node;
                                while (!dict.ContainsKey(vn))
                                {
                                    int ae = visitedNodes[vn];
                                    area.Add(splines[ae]);
                                    vn = (vn == connectivity[ae][0]) ? connectivity[ae][1] : connectivity[ae][0];
                                }
                                int ea = dict[vn];
                                area.Add(splines[ea]);

                                // Recording this link on nextNode makes the same edge read as
                                // already linked when nextNode is popped, so the cycle is not
                                // reported again from the other side.
                                if (!dict.ContainsKey(node)) dict.Add(node, edge);
                                areas.Add(area);

                            }
                        }
                    }
                }
            }
            return areas;
        }
    }

    #region Helper classes
    /// <summary>
    /// spline node
    /// </summary>
    public class Node
    {
        public int ID;
        /// <summary>
        /// X and Y read and write the wrapped PointF position.
        /// </summary>
        public float X
        {
            get
            {
                return position.X;
            }
            set
            {
                position.X = value;
            }
        }
        public float Y
        {
            get
            {
                return position.Y;
            }
            set
            {
                position.Y = value;
            }
        }

        private System.Drawing.PointF position = System.Drawing.PointF.Empty;
        public List<Node> Adj = new List<Node>();

        public Node()
        {
        }

        /// <summary>
        /// Rebuilds Adj from the edges in which this node is an endpoint, adding each neighbour
        /// once.
        /// </summary>
        public void CheckAdjacents(List<Edge> edges)
        {
            Adj.Clear();
            for (int i = 0; i < edges.Count; i++)
            {
                Node n = edges[i].GetAdjacentNode(this);
                if ((n != null) && (!Adj.Contains(n)))
                {
                    Adj.Add(n);
                }
            }
        }

        /// <summary>
        /// Returns the first neighbour that differs from the given node, compared by ID through !=,
        /// or null if there is none.
        /// </summary>
        public Node GetAdjacent(Node ignored)
        {
            for (int i = 0; i < Adj.Count; i++)
            {
                if (Adj[i] != ignored) return Adj[i];
            }
            return null;
        }

        /// <summary>
        /// Nodes are equal when they are the same reference or share an ID; a null and a non-null
        /// node are never equal.
        /// </summary>
        public static bool operator ==(Node obj1, Node obj2)
        {
            if (object.ReferenceEquals(obj1, obj2)) return true;
            if (object.ReferenceEquals(obj1, null)) return false;
            if (object.ReferenceEquals(obj2, null)) return false;

            return obj1.ID == obj2.ID;
        }
        public static bool operator !=(Node obj1, Node obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// The hash follows ID, matching the ID-based == operator.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("N{0}", ID);
        }
    }
    
    /// <summary>
    /// Spline graph edge
    /// </summary>
    [System.Serializable]
    public class Edge
    {
        public Spline Spline;
        public Node N1;
        public Node N2;
        public bool IsPartOfCycle;

        public Edge()
        {
        }

        public Edge(Node node1, Node node2)
        {
            this.N1 = node1;
            this.N2 = node2;
        }

        /// <summary>
        /// Endpoints are matched with the ID-based ==, so a different Node object with a matching
        /// ID also counts. If both endpoints share that ID, N2 is returned. A node that is neither
        /// endpoint gives null.
        /// </summary>
        public Node GetAdjacentNode(Node node)
        {
            if (node == N1) return N2;
            if (node == N2) return N1;
            return null;
        }
    }

    /// <summary>
    /// Spline primitive
    /// </summary>
    [System.Serializable]
    public class Primitive
    {
        public GraphPrimitiveType Type;
        public List<Node> Nodes = new List<Node>();
        public List<Edge> Edges = new List<Edge>();

        public Primitive()
        {
        }

        public Primitive(GraphPrimitiveType type)
        {
            this.Type = type;
        }
    }
    #endregion
}
