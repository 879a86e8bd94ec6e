using EVRALIX.Common;
using EVRALIX.EFDC.Results;
using EVRALIX.Hydrodynamics;
using System;
using static EVRALIX.Hydrodynamics.Time;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Describes where one parameter sits inside a record and how it splits into classes and
    /// layers.
    /// </summary>
    public class OutputItem
    {
        public Parameters ID;   //Parameter id corresponding to this output.
        public int Offset;      //Binary file offset at which the data is written in the record. A complete output file event has the time autput followed by the variable data.
        public int Skip;        //A parameter can have classes and layers so skip will + 4 bytes * layers to get to the next class 
        public int Size;        //The size of the variable being written in bytes (1 byte/char, 4 bytes/int).
        public int Classes;     //Typically 1; Phyto class count (EFDC.KC,ME,3) 1st index; Macroalgae 1st index
        public int Layers;      //Number of model vertical layers; KC; 1st index Water Quality 
        public float Level;
        public int Components;  //2nd  index, PH, PN, PC, PP (toxics) 4 possible components (ihdyemin) Toxics + 
        public Group Group;
        public OutputType OutputType;
        public bool Active;

        public void SetSize(Output file, int offset, int size, Type type, int skip, int components, int classes, int layers)
        {
            Offset = offset;
            Size = size;
            // Skip is given as a count of floats and kept in bytes.
            Skip = 4 * skip;

            Components = components;
            Classes = classes;
            Layers = layers;
            Active = true;
        }

        /// <summary>
        /// Class ids start at 1; with offset 40, 5 layers and skip 0, class 3 starts at 40 + 2 * 4
        /// * 5 = 80.
        /// </summary>
        public long ClassOffset(int clsId)
        {
            return Offset + ((clsId - 1) * 4 * Layers) + Skip;
        }
    }
}
