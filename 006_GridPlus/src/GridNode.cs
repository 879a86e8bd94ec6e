/*
 * Holds one node of a curvilinear grid: its array indices, its coordinates, a Code byte that
 * encodes whether the node is active, and a Flag byte marking it valid. Each node keeps a
 * reference to its owning grid, and the status and coordinate-transformation members consult that
 * grid's size and coordinate system. Serialization goes through GridNodeSerializer, and Write and
 * Read carry only X, Y and Z as a three-element BSON array.
 */
using System;

using EVRALIX.Common.OpenGL;

using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization.Attributes;

using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Geometry;

namespace GridPlus
{
    [BsonDiscriminator("node")]
    [BsonSerializer(typeof(GridNodeSerializer))]
    public class GridNode
    {
        public int I { get; set; }        //m
        public int J { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public byte Code { get; set; }          // center:5, left6, right 7, upper 8, lower: 9
        public byte Flag { get; set; }          // the valid node is 1

        public bool Active
        {
            get
            {
                // Active means Code 1 to 8; a Code of 0, or of 9 and above, counts as inactive.
                return (Code > 0 && Code < 9);
            }
            set
            {
                // Setting true keeps a Code already in 1..8 and otherwise sets 5; setting false
                // clears it to 0. Example: a node with Code 9 set active gets 5.
                Code = value ? Code == 0 || Code >= 9 ? (byte)5 : Code : (byte)0;
            }
        }

        public int ID;
        public EVRALIX.EFDC.Cell Cell; //to where this node belongs
        public GridBlock Block;
        public CurvilinearGrid Grid; //-- to where this node belongs

        // constructor
        public GridNode(CurvilinearGrid grd)
        {
            this.Grid = grd;
            this.I = 0;
            this.J = 0;
            // New nodes start undefined (NaN coordinates), inactive and unflagged.
            this.X = double.NaN;
            this.Y = double.NaN;
            this.Z = double.NaN;
            this.Code = 0;
            this.Flag = 0;
        }

        public bool IsNaN
        {
            get
            {
                return (double.IsNaN(this.X) || double.IsNaN(this.Y));
            }
        }

        public bool IsValid
        {
            get
            {
                // Stricter than IsNaN: an exact 0 in X or Y also counts as invalid.
                return !double.IsNaN(this.X) && this.X != 0.0 && !double.IsNaN(this.Y) && this.Y != 0.0;
            }
        }

        public bool IsValidZ
        {
            get
            {
                // Both -999 and 0 count as a missing Z.
                return !double.IsNaN(this.Z) && this.Z != -999.0 && this.Z != 0.0;
            }
        }

        public void ChangeCoordSys(ICoordinateTransformation trans)
        {
            if (trans == null)
            {
                return;
            }

            double x = this.X;
            double y = this.Y;
            // Coordinates that fail the check against the owning grid's coordinate system are kept
            // as they are.
            if (EVRALIX.Cartography.IsCoordinatesValid(this.X, this.Y, this.Grid.CoordSys))
            {
                var pt = EVRALIX.Cartography.Transform(trans, this.X, this.Y);
                x = pt.Item1;
                y = pt.Item2;
            }
            this.X = x;
            this.Y = y;
        }

        public void Assign(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public void SetGridNode(GridNode node, bool activeCell, ICoordinateTransformation trans = null)
        {
            // A source that is null or has Flag 0 leaves this node unchanged.
            if (node == null || node.Flag <= 0)
                return;

            this.X = node.X;
            this.Y = node.Y;

            if (trans != null && EVRALIX.Cartography.IsCoordinatesValid(node.X, node.Y, this.Grid.CoordSys))
            {
                var pt = EVRALIX.Cartography.Transform(trans, node.X, node.Y);
                this.X = pt.Item1;
                this.Y = pt.Item2;
            }

            this.Z = node.Z;
            this.Flag = node.Flag;

            // The active code is copied only when activeCell is true; otherwise this node keeps
            // its own Code.
            if (activeCell)
                this.Active = node.Active;
        }

        public NodeStatus Status
        {
            get
            {
                // Checks run in this order, so an index problem is reported before anything about
                // coordinates; NaN coordinates pass the zero test and come out Invalid or Valid by
                // Flag alone.
                if (this.I >= this.Grid.NX || this.J >= this.Grid.NY)
                    return NodeStatus.OverIndex;

                if (this.I < 0 || this.J < 0)
                    return NodeStatus.NegativeIndex;

                if (this.X == 0 || this.Y == 0)
                    return NodeStatus.Inactive;

                if (this.Flag == 0 && this.X != 0 && this.Y != 0)
                    return NodeStatus.Invalid;

                return NodeStatus.Valid;
            }
        }

        /// <summary>
        /// Draws the node as a vertex when it is valid and flagged.
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="trans"></param>
        public void Draw(Viewer viewer, ICoordinateTransformation trans)
        {
            if (this.IsValid && this.Flag != 0)
            {
                viewer.Vertex(this.X, this.Y, 0, trans);
            }
        }

        public double Distance(double x, double y)
        {
            double dx = X - x;
            double dy = Y - y;

            return Math.Sqrt(dx * dx + dy * dy);
        }

        public override string ToString()
        {
            // Indices are shown 1-based: node (0, 0) prints as "1,1".
            return string.Format("{0},{1}", I + 1, J + 1);
        }

        public void Write(IBsonWriter writer)
        {
            // Only X, Y and Z are written; I, J, Code and Flag are not stored here.
            writer.WriteStartArray();
            writer.WriteDouble(X);
            writer.WriteDouble(Y);
            writer.WriteDouble(Z);
            writer.WriteEndArray();
        }

        public void Read(IBsonReader reader)
        {
            // Must read in the same X, Y, Z order that Write uses.
            reader.ReadStartArray();
            this.X = reader.ReadDouble();
            this.Y = reader.ReadDouble();
            this.Z = reader.ReadDouble();
            reader.ReadEndArray();
        }
    }
}
