/*
 * Holds a mesh node with world coordinates (X, Y, Z), grid indices (I, J, K), optional values and
 * lists of linked cells and neighbouring nodes. Every constructor creates both lists, so they
 * start empty and never null. Static helpers convert between (i, j, k) and a flat node index. For
 * a grid of nI by nJ cells, each layer has (nI+1)(nJ+1) nodes. Cells that touch the node are
 * recorded with a top-or-bottom face flag, and UpdateElevation then resets Z to the mean elevation
 * those cells report.
 */
using System;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC.Abstractions;

namespace EVRALIX.EFDC {
    public class Node3D : INodeData {
        public int Id { get;set; }
        public double X { get;set; }
        public double Y { get;set; }
        public double Z { get;set; }
        public int I { get;set; }
        public int J { get;set; }
        public int K { get;set; }
        public float[] Values { get;set; }
        public System.Collections.Generic.List<Cell3D> ConnectedCells { get;set; }
        public System.Collections.Generic.List<Node3D> Neighbors { get;set; }

        public Node3D() {
            ConnectedCells=new System.Collections.Generic.List<Cell3D>();
            Neighbors=new System.Collections.Generic.List<Node3D>();
        }

        public Node3D(double x,double y,double z) {
            X=x;
            Y=y;
            Z=z;
            ConnectedCells=new System.Collections.Generic.List<Cell3D>();
            Neighbors=new System.Collections.Generic.List<Node3D>();
        }

        public Node3D(int id,double x,double y,double z,int i,int j,int k) {
            Id=id;
            X=x;
            Y=y;
            Z=z;
            I=i;
            J=j;
            K=k;
            ConnectedCells=new System.Collections.Generic.List<Cell3D>();
            Neighbors=new System.Collections.Generic.List<Node3D>();
        }

        public Node3D(int id,Point3D point,int i,int j,int k) {
            Id=id;
            X=point.X;
            Y=point.Y;
            Z=point.Z;
            I=i;
            J=j;
            K=k;
            ConnectedCells=new System.Collections.Generic.List<Cell3D>();
            Neighbors=new System.Collections.Generic.List<Node3D>();
        }

        public Point3D ToPoint3D() {
            return new Point3D(X,Y,Z);
        }

        /// <summary>
        /// Example with nI=2 and nJ=1: rows hold 3 nodes and layers hold 6, so (1,1,1) gives
        /// 1+3+6=10.
        /// </summary>
        public static int CalculateNodeIndex(int i,int j,int k,int nI,int nJ) {
            return i+(nI+1)*j+(nI+1)*(nJ+1)*k;
        }

        /// <summary>
        /// This is the inverse of CalculateNodeIndex. Tracing index 10 with nI=2 and nJ=1: there
        /// are 6 nodes per layer, so k=1 and the remainder is 4, giving j=1 and i=1.
        /// </summary>
        public static void CalculateGridIndices(int nodeIndex,int nI,int nJ,out int i,out int j,out int k) {
            int nodesPerLayer = (nI+1)*(nJ+1);
            k=nodeIndex/nodesPerLayer;
            int remainder = nodeIndex%nodesPerLayer;
            j=remainder/(nI+1);
            i=remainder%(nI+1);
        }

        public double DistanceTo(Node3D other) {
            double dx=X-other.X;
            double dy=Y-other.Y;
            double dz=Z-other.Z;
            return Math.Sqrt(dx*dx+dy*dy+dz*dz);
        }

        public override string ToString() {
            return $"Node[{Id}] ({I},{J},{K}) = ({X:F3}, {Y:F3}, {Z:F3})";
        }

        /// <summary>
        /// Equality compares position only, each axis within 1e-6, and ignores Id and the grid
        /// indices.
        /// </summary>
        public override bool Equals(object obj) {
            if(obj is not Node3D other) return false;
            return Math.Abs(X-other.X)<1e-6&&Math.Abs(Y-other.Y)<1e-6&&Math.Abs(Z-other.Z)<1e-6;
        }

        public override int GetHashCode() {
            return Id.GetHashCode();
        }


        /// <summary>
        /// Stays null until InitializeContributionMap or AddContributingCell is first called.
        /// </summary>
        private System.Collections.Generic.List<(Cell3D Cell,bool IsTopFace)> _contributingCells;

        /// <summary>
        /// Replaces any existing list, so cells recorded earlier are dropped.
        /// </summary>
        public void InitializeContributionMap() {
            _contributingCells=new System.Collections.Generic.List<(Cell3D,bool)>();
        }

        public void AddContributingCell(Cell3D cell,bool isTopFace) {
            if(_contributingCells==null) InitializeContributionMap();
            _contributingCells.Add((cell,isTopFace));
        }

        public void UpdateElevation(float[] depth,float[] bottom) {
            if(_contributingCells==null||_contributingCells.Count==0) return;
            double sum = 0;
            int count = 0;
            foreach(var (cell,isTopFace) in _contributingCells) {
                if(cell.BaseCell==null) continue;
                // Base cell IDs are 1-based. The same index is used for bottom, so bottom must be
                // at least as long as depth.
                int baseCellIndex=cell.BaseCell.ID-1;
                if(baseCellIndex<0||baseCellIndex>=depth.Length) continue;
                // A top face lies at the layer interface above the cell, K+1.
                int elementK = isTopFace ? cell.K+1 : cell.K;
                double elev = cell.CalculateNodeElevation(elementK,depth[baseCellIndex],bottom[baseCellIndex]);
                sum+=elev;
                count++;
            }
            // If no cell contributed, Z keeps its old value. Otherwise two cells giving 2.0 and
            // 4.0 set Z to 3.0.
            if(count>0) {
                Z=sum/count;
            }
        }

        public int GetContributingCellCount() {
            // Returns 0 when the map was never created.
            return _contributingCells?.Count??0;
        }
    }
}
