/*
 * Holds one vegetation class's plant parameters as public fields, with a display name built from
 * the series ID passed to the constructor.
 */
using System;
using EVRALIX.Common;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    public class Vegetation
    {
        /// <summary>
        /// Plain name
        /// </summary>
        public string Name = "";
        public string Desc = "";

        /// <param name="id"><see cref="BoundaryConditions.BoundaryConditionSeriesData.ID"/></param>
        public Vegetation(Int32 id)
        {
            // An id of 3 gives "Class 3", and Desc stays empty until assigned.
            Name = string.Format("Class {0}", id);
        }

        public float Density;
        public float Diameter;
        public float Height;
        public float Alpha;
        public float Beta1;
        public float Beta2;
        public float SCVeg;
        public Int32 iVegSer;

        public override string ToString()
        {
            return Name;
        }
    }
}
