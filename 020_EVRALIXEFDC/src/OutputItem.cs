/*
 * Describes where one parameter sits in an output record: its offset, size, class and layer counts
 * and a skip stored in bytes.
 */
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.Parameter;
using System;

namespace EVRALIX.EFDC
{
    public class OutputItem
    {
        public Parameters ID;
        public Int32 Offset;
        public Int32 Skip;
        public Int32 Size;
        public Int32 Classes;
        public Int32 Layers;
        public float Level;
        public Int32 Components;
        public Group Group;

        public OutputType OutputType;
        public Boolean Active;

        public void SetSize(Output file, Int32 offset, Int32 size, Type type, int skip, int components, int classes, int layers)
        {
            this.Offset = offset;
            this.Size = size;
            this.Skip = 4 * skip;
            this.Components = components;
            this.Classes = classes;
            this.Layers = layers;
            this.Active = true;
        }

        public Int64 ClassOffset(int clsId)
        {
            // Classes count from 1; e.g. offset 40, 5 layers and skip 2 (8 bytes) put class 3 at
            // 40 + 2 × 4 × 5 + 8 = 88.
            return this.Offset + ((clsId - 1) * 4 * Layers) + Skip;
        }
    }
}
