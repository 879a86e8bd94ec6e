/*
 * Ice-coverage data series with one value column that also keeps a station location in its INI
 * section. Writing puts the four station coordinates ahead of the base series data, with null
 * coordinates written as 0. Reading restores them, using the current values as defaults for
 * missing keys, and then hands the rest to the base reader. Clone builds a new series with the
 * same ID and copies the base state across.
 */
using System;
using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{

    [Serializable()]
    public class IceDataSeries : DataSeries
    {
        public IceDataSeries(int idx) : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.IceCoverage;
            ColCnt = 1;
        }

        public override void WriteIniFile(StreamWriter fo)
        {
            fo.WriteLine("X_UTM={0}", Station.X.GetValueOrDefault());
            fo.WriteLine("Y_UTM={0}", Station.Y.GetValueOrDefault());
            fo.WriteLine("Latitude={0}", Station.Latitude.GetValueOrDefault());
            fo.WriteLine("Longtitude={0}", Station.Longitude.GetValueOrDefault());
            base.WriteIniFile(fo);
        }

        public override void ReadIniFile(IniFile fi, string Section, string TimeFormat="F4", int TimePrec=4)
        {
            // Key names, including "Longtitude", match the writer, so a saved section reads back;
            // the UTM zone is kept from the current station.
            Station = GeoreferencedCoordinate.FromFile(
                fi.ReadDouble(Section, "Longtitude", Station.Longitude.GetValueOrDefault()),
                fi.ReadDouble(Section, "Latitude", Station.Latitude.GetValueOrDefault()),
                fi.ReadDouble(Section, "X_UTM", Station.X.GetValueOrDefault()),
                fi.ReadDouble(Section, "Y_UTM", Station.Y.GetValueOrDefault()),
                Station.UtmZone
            );
            base.ReadIniFile(fi, Section, TimeFormat, TimePrec);
        }

        public override object Clone()
        {
            var series = new IceDataSeries(ID);
            CopyBaseTo(series);
            return series;
        }
    }
}
