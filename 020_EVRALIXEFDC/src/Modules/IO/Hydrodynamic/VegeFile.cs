using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC.Modules.IO.Hydrodynamic
{
    public class VegeFile : ModuleFileBase
    {
        private readonly HydrodynamicModule _module;
        private readonly Model _model;

        public override string FileName => "vege.inp";
        public override bool ShouldRead => _module.ControlData.Vegetation.Option > 0;
        public override bool ShouldWrite => _module.ControlData.Vegetation.Option > 0;

        public VegeFile(HydrodynamicModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            bool readOld = true;
            string strAll = "";
            string line11 = "";
            DateTime cutoff = new DateTime(2012, 3, 1);
            int classCount = 0;
            string directoryName = Path.GetDirectoryName(filePath);

            var vegData = _module.ControlData.Vegetation;
            // Cleared up front, so classes from an earlier read never mix with this file's rows,
            // even if the count line does not parse.
            vegData.Classes.Clear();

            using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                int lineCount = 0;
                string[] fields;
                string[] line11Fields = null;

                do
                {
                    lineCount++;
                    strAll = sr.ReadLine().Trim();
                    if (lineCount == 11)
                        line11 = strAll;
                }
                while (!sr.EndOfStream && (string.IsNullOrEmpty(strAll) || Parse.Comments.Contains(strAll[0])));

                fields = strAll.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (line11 != "")
                    line11Fields = Regex.Split(line11, "[\\s,]+");

                if (fields.Length >= 3 && line11Fields != null && line11Fields.Length >= 4 && int.TryParse(line11Fields[0], out int firstValue) && int.TryParse(line11Fields[1], out _) && int.TryParse(line11Fields[2], out _) && float.TryParse(line11Fields[3], out _) && firstValue > 0 && firstValue < 2000)
                    readOld = false;

                if (readOld)
                {
                    // TryParse leaves 0 in any missing or non-numeric field, so a short count line
                    // yields zero classes, no open-water class, no series and a zero velocity
                    // scale.
                    int.TryParse(fields.ElementAtOrDefault(0), out classCount);
                    int.TryParse(fields.ElementAtOrDefault(1), out var openWaterClass);
                    int.TryParse(fields.ElementAtOrDefault(2), out var seriesCount);
                    float.TryParse(fields.ElementAtOrDefault(3), out var maxVelocity);

                    vegData.NumberOfClasses = classCount;
                    vegData.OpenWaterClass = openWaterClass;
                    vegData.NumberOfTimeSeries = seriesCount;
                    vegData.MaxVelocity = maxVelocity;

                    for (int j = 0; j < classCount; j++)
                    {
                        strAll = sr.ReadLine();
                        fields = strAll.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // Short rows are skipped but still use up one of the classCount lines, so
                        // kept classes are numbered by row position. For example, if row 2 of 3 is
                        // short, the classes are 1 and 3.
                        if (fields.Length < 8)
                            continue;

                        VegetationClass vc = new VegetationClass(j + 1);
                        vc.SeriesId = Parse.ParseInt(fields[1], vc.SeriesId);
                        vc.Stem.Density = Parse.ParseFltSafe(fields[2], vc.Stem.Density);
                        vc.Stem.Diameter = Parse.ParseFltSafe(fields[3], vc.Stem.Diameter);
                        vc.Stem.Height = Parse.ParseFltSafe(fields[4], vc.Stem.Height);
                        vc.FormFactor = Parse.ParseFltSafe(fields[5], vc.FormFactor);

                        // Rows with more than 9 tokens whose columns 7 and 8 are numeric take the
                        // drag coefficient from column 8 and the label from column 9 on. Other
                        // rows use columns 6 and 7. For
                        // example, an 8-token row gets DragCoeff from fields[6] and its label from
                        // fields[7].
                        if (fields.Length > 9 && float.TryParse(fields[7], out _) && float.TryParse(fields[8], out _))
                        {
                            vc.DragCoeff = Parse.ParseFltSafe(fields[8], vc.DragCoeff);
                            vc.Label = string.Join(" ", fields.Skip(9)).Trim();
                        }
                        else
                        {
                            vc.DragCoeff = Parse.ParseFltSafe(fields[6], vc.DragCoeff);
                            vc.Label = string.Join(" ", fields.Skip(7)).Trim();
                        }

                        vegData.Classes.Add(vc);

                        // Projects saved before the date in 'cutoff' have their density
                        // divided by _model.Grid.KC. Files from EFDC_GVC are left unchanged.
                        if (_model.ProjVersion < cutoff && !_model.IsEFDC_GVC)
                            vc.Stem.Density /= _model.Grid.KC;  // Plant density is now m-2 of bottom area, rather than a volumetric number

                        // Sets the open-water class from the data. A class with density at or
                        // below zero always takes over, so the last such class wins; a class with
                        // non-positive diameter is used only if no open-water class is set yet.
                        // For example, header open-water 0 and class 2 with diameter 0 give
                        // OpenWaterClass 2.
                        if (vc.Stem.Density <= 0 || (vc.Stem.Diameter <= 0 && vegData.OpenWaterClass == 0))
                            vegData.OpenWaterClass = j + 1;
                    }

                    // The class file is closed before vegser.inp is opened from the same
                    // directory.
                    sr.Close();

                    if (vegData.NumberOfTimeSeries > 0)
                        ReadVegser(_module.VEGSER, directoryName);
                }
                else
                {
                    // NewStyle file
                    if (fields.Length >= 2 && int.TryParse(fields[0], out classCount) && int.TryParse(fields[1], out var openWaterClass) && float.TryParse(fields[2], out var maxVelocity))
                    {
                        vegData.NumberOfClasses = classCount;
                        vegData.OpenWaterClass = openWaterClass;
                        vegData.MaxVelocity = maxVelocity;

                        for (int k = 0; k < classCount; k++)
                        {
                            strAll = sr.ReadLine();
                            fields = strAll.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            // Rows need at least 9 tokens, and the drag coefficient comes from the
                            // ninth. Columns 7 and 8 and any label are not read, and shorter rows
                            // add no class.
                            if (fields.Length >= 9)
                            {
                                // Classes on this path are numbered from 0 by row position,
                                // whereas the legacy path numbers them from 1.
                                VegetationClass vc = new VegetationClass(k);
                                vc.SeriesId = Parse.ParseInt(fields[1], vc.SeriesId);
                                vc.Stem.Density = Parse.ParseFlt(fields[2], vc.Stem.Density);
                                vc.Stem.Diameter = Parse.ParseFlt(fields[3], vc.Stem.Diameter);
                                vc.Stem.Height = Parse.ParseFlt(fields[4], vc.Stem.Height);
                                vc.FormFactor = Parse.ParseFlt(fields[5], vc.FormFactor);
                                vc.DragCoeff = Parse.ParseFlt(fields[8], vc.DragCoeff);

                                if (_model.ProjVersion < cutoff && !_model.IsEFDC_GVC)
                                    vc.Stem.Density /= _model.Grid.KC; // Plant density is now m-2 of bottom area, rather than a volumetric number

                                vegData.Classes.Add(vc);
                            }
                        }
                    }
                }
            }

            // Runs for both layouts with the header class count. On the legacy path this is the
            // declared count, even when short rows were skipped.
            ResetInvalidCellClasses(classCount, vegData.OpenWaterClass);
        }

        /// <summary>
        /// Reads vegser.inp from the given directory when series are declared. It then resets cell
        /// codes against the number of classes actually in the list rather than a header count.
        /// </summary>
        public void ReadCompanionFiles(string directory)
        {
            var vegData = _module.ControlData.Vegetation;
            if (vegData.NumberOfTimeSeries > 0)
                ReadVegser(_module.VEGSER, directory);

            ResetInvalidCellClasses(vegData.Classes.Count, vegData.OpenWaterClass);
        }

        /// <summary>
        /// Cells with a negative code, or a code above classCount but below 91, are set to
        /// openWaterClass; 0, codes from 1 to classCount and codes of 91 and up are kept. With 4
        /// classes and open water 1, codes -1 and 5 to 90 become 1, while 0, 3 and 95 stay.
        /// </summary>
        private void ResetInvalidCellClasses(int classCount, int openWaterClass)
        {
            foreach (Cell c in _model.Grid.Cells)
                if (c.Veg < 0 || (c.Veg > classCount && c.Veg < 91))
                    c.Veg = openWaterClass;
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            var vegData = _module.ControlData.Vegetation;

            string directoryName = Path.GetDirectoryName(filePath);
            // vegser.inp is written before the legacy check, so it is refreshed even when vege.inp
            // itself is not written.
            if (vegData.NumberOfTimeSeries > 0)
                WriteVegser(_model, _module.VEGSER, Path.Combine(directoryName, "vegser.inp"), format);

            if (!Settings.WriteLegacyInputFiles)
                return;

            using (var sw = new StreamWriter(filePath))
            {
                sw.WriteLine("C  {0} - VEGETATION DATA - Version: {1}", "vege.inp", EFDC_Data.Version);
                sw.WriteLine("C  Project: " + _model.ProjectTitle);
                sw.WriteLine("C");

                sw.WriteLine("C  MVEGTYP  MVEGOW NVEGSER  UVEGSCL");
                sw.WriteLine("C  MVEGTYP: Number of Vegetation Classes,   MVEGOW:  Vegetation Class of Open Water");
                sw.WriteLine("C  NVEGSER: Number of Vegetation Series,    UVEGSCL: Vel Scale");

                sw.WriteLine("C  ");
                sw.WriteLine("C  After reading MVEGTYP then read in MVEGTYP lines of the following variables");
                sw.WriteLine("C  ");
                sw.WriteLine("C    M  NVEGSERV     RDLPSQ      BPVEG      HPVEG     ALPVEG      SCVEG");
                sw.WriteLine("C type#    no dim      1/m^2     meters     meters     no dim     no dim");

                // Plant density is now m-2 of bottom area, rather than a volumetric number
                sw.WriteLine(" {0,5:D} {1,9:D} {2,10:D} {3,10:F4}", vegData.Classes.Count, vegData.OpenWaterClass, vegData.NumberOfTimeSeries, vegData.MaxVelocity);
                for (int j = 0; j < vegData.Classes.Count; j++)
                {
                    // Each row has seven numeric columns and then the label, the shape the legacy
                    // reader expects, with drag in column 7 and the label after it.
                    sw.WriteLine(" {0,5:D} {1,9:D} {2,10:F4} {3,10:F4} {4,10:F4} {5,10:F4} {6,10:F4}     {7}",
                        j + 1, vegData.Classes[j].SeriesId, vegData.Classes[j].Stem.Density, vegData.Classes[j].Stem.Diameter, vegData.Classes[j].Stem.Height, vegData.Classes[j].FormFactor, vegData.Classes[j].DragCoeff,
                        vegData.Classes[j].Label);
                }
            }
        }

        /// <summary>
        /// Called with a directory, which CheckFilePath is given along with the name vegser.inp to
        /// resolve the file. A missing file returns without touching data.
        /// </summary>
        private static void ReadVegser(List<VegDataSeries> data, string filePath)
        {
            int fieldCount;
            int seriesId = 0;
            filePath = DataFileBase.CheckFilePath(filePath, "vegser.inp", null);

            if (!File.Exists(filePath))
                return;

            LimitedLogger.Log("Reading vegser.inp");

            string[] fields;
            string[] formats = null;
            string strToParse;
            string strAll = "";

            try
            {
                using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skips blank and comment lines. The format descriptor is taken from the first
                    // line read and is not replaced once set.
                    do
                    {
                        strAll = sr.ReadLine().Trim();
                        if (formats == null)
                            formats = EFDC_Data.GetFormat(strAll);
                    }
                    while (!sr.EndOfStream && (string.IsNullOrEmpty(strAll) || Parse.Comments.Contains(strAll[0])));

                    // The list is cleared only once the file is open, so a missing file leaves
                    // earlier series in place.
                    data.Clear();
                    while (!sr.EndOfStream)
                    {
                        // seriesId counts header lines, including ones with fewer than three
                        // tokens that produce no series, so ids can skip numbers.
                        seriesId++;
                        fieldCount = InputUtilities.ParseDataLine(strAll, out fields, out strToParse);

                        if (fieldCount >= 3)
                        {
                            VegDataSeries seriesData = new VegDataSeries(seriesId);
                            seriesData.SetFormats(formats);
                            seriesData.RowCnt = Parse.ParseInt(fields[0], seriesData.RowCnt);
                            seriesData.TimeScale = Parse.ParseDblSafe(fields[1], seriesData.TimeScale);
                            seriesData.TimeOffset = Parse.ParseDblSafe(fields[2], seriesData.TimeOffset);
                            if (!string.IsNullOrWhiteSpace(strToParse))
                                seriesData.Name = strToParse;

                            // Reads up to RowCnt data rows and stops early at end of stream. A row
                            // with 3 or fewer tokens leaves that slot at its existing value.
                            for (int k = 0; k < seriesData.RowCnt; k++)
                            {
                                if (sr.EndOfStream)
                                    break;

                                strAll = sr.ReadLine();
                                fieldCount = InputUtilities.ParseDataLine(strAll, out fields, out strToParse);
                                if (fieldCount > 3)
                                {
                                    // Times are converted to days: with time 12, offset 0 and
                                    // scale 3600, the stored time is (12 + 0) * 3600 / 86400 =
                                    // 0.5.
                                    seriesData.Times[k] = (Parse.ParseDblSafe(fields[0], seriesData.Times[k]) + seriesData.TimeOffset) * seriesData.TimeScale / 86400.0;
                                    seriesData.Values[k, 0] = Parse.ParseFltSafe(fields[1], seriesData.Values[k, 0]);
                                    seriesData.Values[k, 1] = Parse.ParseFltSafe(fields[2], seriesData.Values[k, 1]);
                                    seriesData.Values[k, 2] = Parse.ParseFltSafe(fields[3], seriesData.Values[k, 2]);
                                }
                            }

                            data.Add(seriesData);
                        }

                        // Reads the next series header; the outer loop ends when no further line
                        // remains.
                        if (!sr.EndOfStream)
                        {
                            strAll = sr.ReadLine();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or parse error is reported through ShowReadWriteFileError instead of
                // propagating.
                CommonLib.ShowReadWriteFileError("vegser.inp", e, true);
            }
        }

        private static void WriteVegser(Model model, List<VegDataSeries> data, string filePath, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            // With no series nothing is written, and any existing vegser.inp is left as is.
            if (data.Count == 0)
                return;

            filePath = DataFileBase.CheckFilePath(filePath, "vegser.inp", null);

            try
            {
                using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    sw.WriteLine("*  {0} - TIME VARYING VEGETATION PARAMETERS - Version: {1}", "vegser.inp", 13.0f);
                    sw.WriteLine("*  Project: " + model.ProjectTitle);

                    sw.WriteLine("*");
                    sw.WriteLine("*  REPEATS NS = 1, NVEGSER TIMES");
                    sw.WriteLine("*           1 LINE HEADER FOR EACH SERIES, MVEGSER(NS) DATA LINES FOR EACH SERIES");
                    sw.WriteLine("*  HEADER:  MVEGSER(NS)  TCVEGSER(NS,1)  TAVEGSER(NS,1)");
                    sw.WriteLine("*");
                    sw.WriteLine("*  TVEGSER(M,NS) VEGSERR(M,NS)  VEGSERB(M,NS) VEGSERH(M,NS)");
                    sw.WriteLine("*                   RDLPSQ          BPVEG         HPVEG");
                    sw.WriteLine("*     TIME         (NO DIM)          (m)           (m)");

                    // The format line comes from the first series only and is written once, before
                    // all series blocks.
                    data[0].WriteSeriesFormats(sw);
                    foreach (VegDataSeries series in data)
                        series.WriteToFile(sw);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
            }
        }
    }
}
