using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.BoundaryConditions
{
	/// <summary>
	/// Class defining Vegetation Density series.
	/// </summary>
	[Serializable]
	public class VegDataSeries : DataSeries
    {
        /// <summary>
        /// Public class constructor.
        /// </summary>
        public VegDataSeries(int idx) : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.VegetationDensity;
            // A vegetation series always has three value columns.
            ColCnt = 3;
        }
        
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            VegDataSeries vSeries = new VegDataSeries(ID);
            CopyBaseTo(vSeries);
            return vSeries;
        }
    
        public override string ColumnHeaders()
        {
            using (StringWriter sw = new StringWriter())
            {                
                sw.Write("*  TIME");
                for (int k = 1; k <= m_ColCnt; k++)
                    sw.Write($" {"LAYER_" + k,9}");
                return sw.ToString();
            }
        }

        public override void WriteToFile(StreamWriter fo)
        {
            //The time series header
            if (TimeScale < Constants.EPSILON9) TimeScale = 86400.0;
            string tFormat = JulianTimeFormat();
            // This header has only the row count and time scale/offset. There is no value scale or
            // offset.
            fo.WriteLine($"{RowCnt,14} {TimeScale,9:F3} {TimeOffset,9:F3}");

            //Write series values
            for (int j = 0; j < RowCnt; j++)
            {
                // Times are held in days; they are written back in the file's own scale and offset.
                fo.Write(tFormat, Times[j] * 86400.0 / TimeScale - TimeOffset);
                // The three columns use fixed F3/F4/F4 formats, not the per-column Formats.
                fo.WriteLine($" {Values[j, 0],9:F3} {Values[j, 1],9:F4} {Values[j, 2],9:F4}");
            }
        }        
    }
}
