/*
 * Splits a planar network of splines into minimal cycles and returns each as a MeshArea of the
 * splines around it. Spline endpoints are merged into nodes by tolerance, and each spline becomes
 * an undirected edge. Nodes are sorted by X then Y, and one primitive at a time is peeled off from
 * the lowest-left node. Each primitive is recorded as a cycle or a filament, and its edges and
 * nodes are deleted from the shared lists. Node adjacency is refreshed from the edge list through
 * CheckAdjacents after every edge removal, so Adj and the edge list must stay in step.
 */
namespace EVRALIX.Common.Geometry;

using System;
using System.Collections.Generic;
using System.Drawing;

public class MinimalCycle
{
    /// <summary>
    /// Endpoint matching is a linear scan, so building the graph costs O(splines × nodes). The test
    /// is strict and per axis: with tol 0.01, an endpoint at (1.005, 2.0) reuses a node at (1.0,
    /// 2.0), while one at (1.01, 2.0) makes a new node.
    /// </summary>
    public static List<MeshArea> FindCycleBasis(List<Spline> splines, float tol)
    {
        var primitives = new List<Primitive>();
        var nodes = new List<Node>();
        var edges = new List<Edge>();
        var n = splines.Count;
        edges.Capacity = n;

        for (var i = 0; i < n; i++)
        {
            var spl = splines[i];
            var p0 = spl.Begin;
            var p1 = spl.End;

            Node n0 = null;
            Node n1 = null;

            // There is no break, so when several nodes lie within tol of an endpoint, the last one
            // in the list wins.
            for (int j = 0; j < nodes.Count; j++)
            {
                if (Math.Abs(nodes[j].X - p0.X) < tol && Math.Abs(nodes[j].Y - p0.Y) < tol)
                    n0 = nodes[j];
                if (Math.Abs(nodes[j].X - p1.X) < tol && Math.Abs(nodes[j].Y - p1.Y) < tol)
                    n1 = nodes[j];
            }

            if (n0 == null)
            {
                // ID equals the node's position in nodes when it is created, and coordinates are
                // narrowed to float.
                n0 = new Node { ID = nodes.Count, X = (float)p0.X, Y = (float)p0.Y };
                nodes.Add(n0);
            }

            if (n1 == null)
            {
                n1 = new Node { ID = nodes.Count, X = (float)p1.X, Y = (float)p1.Y };
                nodes.Add(n1);
            }

            var e = new Edge { Spline = spl, N1 = n0, N2 = n1 };
            edges.Add(e);
        }
        
        // This pass sorts copies of the lists but shares the Node and Edge objects, so their Adj
        // and IsPartOfCycle state carry over. Its primitives are then discarded, and the second
        // pass runs on the original lists, which are sorted separately here.
        Extract(nodes, edges, ref primitives);
        primitives.Clear();
        SortNodes(ref nodes);
        ExtractPrimitivesRecursive(ref nodes, ref edges, ref primitives);

        var meshAreas = new List<MeshArea>();
        
        // Filament primitives are dropped, and each cycle's splines are added in walk order.
        foreach (var prim in primitives)
        {
            if (prim.Type == GraphPrimitiveType.MinimalCycle)
            {
                var ma = new MeshArea();
                foreach(var edge in prim.Edges)
                    ma.Add(edge.Spline);
                meshAreas.Add(ma);
            }
        }

        return meshAreas;
    }

    /// <summary>
    /// Copying the lists keeps removals from shrinking the caller's lists, though the nodes and
    /// edges inside them are still modified.
    /// </summary>
    public static void Extract(List<Node> nodes, List<Edge> edges, ref List<Primitive> primitives)
    {
        var ns = new List<Node>();
        var es = new List<Edge>();

        ns.AddRange(nodes);
        es.AddRange(edges);

        SortNodes(ref ns);
        ExtractPrimitivesRecursive(ref ns, ref es, ref primitives);
    }

    static void SortNodes(ref List<Node> nodes)
    {
        // The sort is ascending by X, with ties broken by ascending Y, so nodes[0] is the
        // lowest-left node; for example, (1,5) precedes (1,7), which precedes (2,0).
        nodes.Sort((n0, n1) => {
            if (n0.X == n1.X && n0.Y < n1.Y || n0.X < n1.X)
                return -1;
            if (n0.X == n1.X && n0.Y == n1.Y)
                return 0;
            if (n0.X == n1.X && n0.Y > n1.Y || n0.X > n1.X)
                return 1;
            return 0;
        });
    }

    static void ExtractPrimitivesRecursive(ref List<Node> nodes, ref List<Edge> edges, ref List<Primitive> primitives, int limit = 0)
    {
        // Each call extracts once from nodes[0] and then recurses. The limit stops the recursion
        // after 1000 calls, and any nodes still in the list are left unprocessed.
        limit++;
        if (limit > 1000)
            return;
        if (nodes.Count > 0)
        {
            ExtractPrimitive(nodes[0], ref nodes, ref edges, ref primitives);
            ExtractPrimitivesRecursive(ref nodes, ref edges, ref primitives, limit);
        }
    }

    public static void ExtractPrimitive(Node n0, ref List<Node> nodes, ref List<Edge> edges, ref List<Primitive> primitives)
    {
        var path = new List<Node>();
        var cycleNodes = new List<Node>();

        CheckAdjacentNodes(ref nodes, ref edges);

        // A node with no remaining edges can bound nothing, so it is dropped and the next call
        // moves on.
        if (n0.Adj.Count == 0)
        {
            RemoveNodeAndCleanAdjacents(n0, ref nodes);
            return;
        }
        cycleNodes.Add(n0);

        // The first step takes the clockwise-most neighbour against the downward reference (0,-1).
        // Every later step takes the counter-clockwise-most neighbour relative to the incoming
        // direction.
        var first = GetClockwiseMostAdjacent(null, n0, ref nodes);
        var prev = n0;
        var curr = first;
        // The walk stops at a dead end (null), on returning to n0, or on revisiting a node already
        // in path, which means it closed a loop that does not pass through n0.
        while (curr != null && curr != n0 && !path.Contains(curr))
        {
            cycleNodes.Add(curr);
            path.Add(curr);
            var tmp = GetCounterClockwiseMostAdjacent(prev, curr, ref nodes);
            prev = curr;
            curr = tmp;
        }

        // filament found
        if (curr == null)
        {
            // prev is the last node reached, and the filament is extracted from it toward its
            // first neighbour.
            ExtractFilament(prev, prev.Adj[0], ref nodes, ref edges, ref primitives);
            return;
        }

        if (curr == n0)
        {
            var cycle = new Primitive(GraphPrimitiveType.MinimalCycle);
            cycle.Nodes.AddRange(cycleNodes);
            
            // Edges are looked up pairwise along cycleNodes, with the last node paired back to
            // cycleNodes[0]; a pair that has no edge is skipped.
            for (int i = 0; i < cycleNodes.Count; i++)
            {
                Node cn0, cn1;
                if (i == cycleNodes.Count - 1)
                {
                    cn0 = cycleNodes[i];
                    cn1 = cycleNodes[0];
                }
                else
                {
                    cn0 = cycleNodes[i];
                    cn1 = cycleNodes[i + 1];
                }
                
                Edge the_edge = FindEdgeByNodes(cn0, cn1, edges);
                if (the_edge != null)
                {
                    cycle.Edges.Add(the_edge);
                    the_edge.IsPartOfCycle = true;
                }
            }

            // Only the edge from n0 to first is deleted, which breaks this cycle so it is not
            // traced again. If that leaves either endpoint with one neighbour, the dangling branch
            // is removed as a filament.
            RemoveEdgeAndCleanAdjacents(n0, first, ref nodes, ref edges);
            
            if (n0.Adj.Count == 1)
            {
                ExtractFilament(n0, n0.Adj[0], ref nodes, ref edges, ref primitives);
            }

            if (first.Adj.Count == 1)
            {
                ExtractFilament(first, first.Adj[0], ref nodes, ref edges, ref primitives);
            }

            primitives.Add(cycle);
        }
        else
        {
            // The walk looped without reaching n0, so n0 hangs off that loop. This step follows
            // degree-2 nodes away from first, keeping first as the node just left, until it
            // reaches a node of another degree.
            while (n0.Adj.Count == 2)
            {
                if (n0.Adj[0] != first)
                {
                    first = n0;
                    n0 = n0.Adj[0];
                }
                else
                {
                    first = n0;
                    n0 = n0.Adj[1];
                }
            }
            
            // now the starting filament
            ExtractFilament(n0, first, ref nodes, ref edges, ref primitives);
        }
    }

    /// <summary>
    /// Edges flagged IsPartOfCycle are deleted without producing a primitive; otherwise the chain
    /// is recorded as a Filament. In both cases the walk steps once from n0 to n1 if n0 has three
    /// or more neighbours, then consumes degree-1 nodes.
    /// </summary>
    public static void ExtractFilament(Node n0, Node n1, ref List<Node> nodes, ref List<Edge> edges, ref List<Primitive> primitives)
    {
        var edge = FindEdgeByNodes(n0, n1, edges);

        // if the branch being removed is part of a cycle, validate it first before removing
        // valid when the final node is an exit
        if (edge != null && edge.IsPartOfCycle)
        {
            // first intersection
            if (n0.Adj.Count >= 3)
            {
                // Only the junction's edge is deleted here; the junction itself stays because its
                // other edges remain.
                RemoveEdgeAndCleanAdjacents(n0, n1, ref nodes, ref edges);

                n0 = n1;
                if (n0.Adj.Count == 1)
                {
                    n1 = n0.Adj[0];
                }
            }
            while (n0.Adj.Count == 1)
            {
                n1 = n0.Adj[0];
                var e = FindEdgeByNodes(n0, n1, edges);
                if (e != null && edge.IsPartOfCycle)
                {
                    RemoveNodeAndCleanAdjacents(n0, ref nodes);
                    RemoveEdgeAndCleanAdjacents(n0, n1, ref nodes, ref edges);
                }
                else
                    break;
            }
            if (n0.Adj.Count == 0)
            {
                RemoveNodeAndCleanAdjacents(n0, ref nodes);
            }
        }
        else
        {
            var primitive = new Primitive(GraphPrimitiveType.Filament);

            // first intersection
            if (n0.Adj.Count >= 3)
            {
                primitive.Nodes.Add(n0);
                primitive.Edges.Add(edge);
                
                RemoveEdgeAndCleanAdjacents(n0, n1, ref nodes, ref edges);

                n0 = n1;
                if (n0.Adj.Count == 1)
                {
                    n1 = n0.Adj[0];
                }
            }
            // Each degree-1 node is recorded and removed, and its one edge is deleted and
            // recorded. Its neighbour then becomes n0, and the final node reached is added to
            // Nodes even if it stays in the graph.
            while (n0.Adj.Count == 1)
            {
                primitive.Nodes.Add(n0);
                n1 = n0.Adj[0];
                RemoveNodeAndCleanAdjacents(n0, ref nodes);
                var e = RemoveEdgeAndCleanAdjacents(n0, n1, ref nodes, ref edges);
                if (e != null)
                {
                    primitive.Edges.Add(e);
                }
                n0 = n1;
            }
            
            // last intersection
            primitive.Nodes.Add(n0);

            // exit in the graph, remove
            if (n0.Adj.Count == 0)
            {
                RemoveNodeAndCleanAdjacents(n0, ref nodes);
            }
            
            primitives.Add(primitive);
        }
    }

    /// <summary>
    /// Among curr's neighbours, this picks the one turning furthest clockwise from curr − prev, or
    /// from (0,-1) when prev is null. It returns null if curr has no neighbours or the starting
    /// candidate is null.
    /// </summary>
    public static Node GetClockwiseMostAdjacent(Node prev, Node curr, ref List<Node> nodes)
    {
        if (curr.Adj == null || curr.Adj.Count == 0)
            return null;

        PointF refvec;
        if (prev != null)
            refvec = Subtract(curr, prev);
        else
            refvec = new PointF(0f, -1f);
        
        Node best = prev != null ? curr.GetAdjacent(prev) : curr.Adj[0];
        if (best == null)
        {
            return null;
        }

        PointF vec = Subtract(best, curr);

        // While vec × refvec ≤ 0, a candidate need only lie clockwise of refvec or of vec;
        // otherwise it must lie clockwise of both.
        bool testLt1 = DotPerp(vec, refvec) <= 0.0f;

        foreach (Node n in curr.Adj)
        {
            PointF test_vec = Subtract(n, curr);
            if (testLt1)
            {
                if (DotPerp(refvec, test_vec) < 0.0f || DotPerp(vec, test_vec) < 0.0f)
                {
                    best = n;
                    vec = test_vec;
                    testLt1 = DotPerp(vec, refvec) <= 0.0f;
                }
            }
            else if (DotPerp(refvec, test_vec) < 0.0f && DotPerp(vec, test_vec) < 0.0f)
            {
                best = n;
                vec = test_vec;
                testLt1 = DotPerp(vec, refvec) <= 0.0f;
            }
        }

        return best;
    }

    /// <summary>
    /// This mirrors GetClockwiseMostAdjacent with the tests reversed, using positive cross
    /// products. prev must be non-null because the reference direction is curr − prev.
    /// </summary>
    public static Node GetCounterClockwiseMostAdjacent(Node prev, Node curr, ref List<Node> nodes)
    {
        if (curr.Adj == null || curr.Adj.Count == 0)
            return null;
        PointF refvec = Subtract(curr, prev);
        Node best = curr.GetAdjacent(prev);
        if (best == null)
            return null;

        PointF vec = Subtract(best, curr);

        bool testLt1 = DotPerp(vec, refvec) <= 0.0f;

        foreach (Node n in curr.Adj)
        {
            PointF test_vec = Subtract(n, curr);
            if (testLt1)
            {
                if (DotPerp(refvec, test_vec) > 0.0f && DotPerp(vec, test_vec) > 0.0f)
                {
                    best = n;
                    vec = test_vec;
                    testLt1 = DotPerp(vec, refvec) <= 0.0f;
                }
            }
            else if (DotPerp(refvec, test_vec) > 0.0f || DotPerp(vec, test_vec) > 0.0f)
            {
                best = n;
                vec = test_vec;
                testLt1 = DotPerp(vec, refvec) <= 0.0f;
            }
        }

        return best;
    }

    /// <summary>
    /// Either orientation matches; the first match in list order is returned, null entries are
    /// skipped, and a null node or no match gives null.
    /// </summary>
    public static Edge FindEdgeByNodes(Node n1, Node n2, List<Edge> edges)
    {
        if (n1 == null || n2 == null)
            return null;
        for (int i = 0; i < edges.Count; i++)
        {
            if (edges[i] != null)
            {
                if ((edges[i].N1 == n1 && edges[i].N2 == n2) || (edges[i].N1 == n2 && edges[i].N2 == n1))
                {
                    return edges[i];
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// n is removed from nodes and from every other node's Adj, but only if it was in the list; n's
    /// own Adj is left unchanged.
    /// </summary>
    public static void RemoveNodeAndCleanAdjacents(Node n, ref List<Node> nodes)
    {
        var removed = nodes.Remove(n);
        if (removed == true)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i] != n && nodes[i].Adj.Contains(n))
                {
                    nodes[i].Adj.Remove(n);
                }
            }
        }
    }

    /// <summary>
    /// The edge found is returned even after removal, so callers can record it. Every removal
    /// reruns CheckAdjacents on every node.
    /// </summary>
    public static Edge RemoveEdgeAndCleanAdjacents(Node n0, Node n1, ref List<Node> nodes, ref List<Edge> edges)
    {
        var edge = FindEdgeByNodes(n0, n1, edges);
        if (edge != null && edges.Contains(edge))
        {
            var removed = edges.Remove(edge);
            if (removed == true)
            {
                CheckAdjacentNodes(ref nodes, ref edges);
            }
        }
        return edge;
    }
    
    public static void CheckAdjacentNodes(ref List<Node> nodes, ref List<Edge> edges)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].CheckAdjacents(edges);
        }
    }

    /// <summary>
    /// This is the 2D cross product v0.X·v1.Y − v0.Y·v1.X, positive when v1 lies counter-clockwise
    /// of v0 with Y up. For example, DotPerp((1,0),(0,1)) = 1 and DotPerp((0,-1),(-1,0)) = −1.
    /// </summary>
    public static float DotPerp(PointF v0, PointF v1)
    {
        var v2 = new PointF(v1.Y, -v1.X);
        return Dot(v0, v2);
    }

    public static float Dot(PointF a, PointF b)
    {
        return a.X * b.X + a.Y * b.Y;
    }

    public static PointF Subtract(Node a, Node b)
    {
        float dx = a.X - b.X;
        float dy = a.Y - b.Y;
        return new PointF(dx, dy);
    }
    
    public static float Distance(PointF a, PointF b)
    {
        float dx = b.X - a.X;
        float dy = b.Y - a.Y;
        return (float)Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// A zero-length vector gives an infinite inverse length and NaN components.
    /// </summary>
    public static PointF Normalized(PointF v)
    {
        double len = Math.Sqrt(v.X * v.X + v.Y * v.Y);
        float invlen = (float)(1.0 / len);
        return new PointF(v.X * invlen, v.Y * invlen);
    }
}
