/*
 * Builds the comment headers and unit metadata for EFDC boundary time-series input files, defines
 * the groundwater time-series layout, and represents a hydraulic-structure boundary as an
 * upstream/downstream cell pair. HeaderText picks a type-specific file writer and asks it for its
 * header, falling back to FileHeader for hydraulic-structure and unhandled types. FileHeader reads
 * the shared static m_filename, so callers must set that name before asking for a header.
 * GetVersion and GetFormat parse header lines when a file is read back, and SeriesQuantity gives
 * each series type a title, a model parameter and a pair of display units. GroundwaterDataSeries
 * keeps column labels, units and number formats in parallel arrays and writes a one-line series
 * header that ReadSeriesHeader reads back in the same field order. BcStructCell keeps its upstream
 * and downstream indices mirrored between the base cell and its Options object.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using EVRALIX.EFDC.BoundaryConditions.IO.Open;
using EVRALIX.EFDC.BoundaryConditions.IO.PointSource;
using EVRALIX.EFDC.BoundaryConditions.IO.Transport;
using EVRALIX.EFDC.BoundaryConditions.IO.WithdrawalReturn;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.GenCon;
using EVRALIX.EFDC.Parameter;
using Sentry;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Static helpers shared by the boundary-condition file writers and readers. Its static fields
    /// are process-wide, so every header built by FileHeader depends on whatever m_filename was
    /// last set to.
    /// </summary>
    public class EFDC_Data
    {
        /// <summary>
        /// Written into every header as "Version: {1}"; the default float formatting prints 13.0f
        /// as "13", which GetVersion later parses back to 13.
        /// </summary>
        public static float Version = 13.0f;

        /// <summary>
        /// Name of the input file whose header is being built; FileHeader reads it both to choose
        /// the layout and to print the first line, so it must be set before that call.
        /// </summary>
        public static string m_filename = "";
        public static int m_header = 0;

        public static int HeaderLengthCheck = 15;

        /// <summary>
        /// Generate header text for a particular type of DataSeries 
        /// </summary> 
        public static string HeaderText(Model model, DataSeriesType type, InputFormat fileFormat = InputFormat.EEMS10)
        {
            
            // Each case builds the writer object for that file type and returns only its header
            // text; the writer is not kept.
            switch (type)
            {
                case DataSeriesType.Ice:
                    // Ice option 2 uses the IStatFile header, and every other option uses the
                    // ISerFile header.
                    if (model.TempModule.ControlData.Ice.IceOption == 2)
                        return new Modules.IO.Ice.IStatFile(model.IceModule,model).FileHeader(fileFormat);
                    return new Modules.IO.Ice.ISerFile( model.IceModule,model ).FileHeader(fileFormat);

                case DataSeriesType.Atm:
                    return new Modules.IO.Atmospheric.ASerFile(model.AtmModule, model).FileHeader(fileFormat);

                case DataSeriesType.Wind:
                    return new Modules.IO.Wind.WSerFile(model.WindModule, model).FileHeader(fileFormat);

                case DataSeriesType.Water_Surface_Elevation:
                    return new PserFile(model).FileHeader(fileFormat);
                
                case DataSeriesType.Flow:
                    return new QserFile(model).FileHeader(fileFormat);

                case DataSeriesType.WithdrawalReturn:
                    return new QwrsFile(model).FileHeader(fileFormat);

                case DataSeriesType.Temperature:
                case DataSeriesType.Salinity:
                case DataSeriesType.DissolvedOxygen:
                    return new TransportSerFile(model,type).FileHeader(fileFormat);

                case DataSeriesType.Groundwater:
                    return new IO.Groundwater.GwSerFile(model).FileHeader(fileFormat);

                case DataSeriesType.SedimentInput:
                    return new Modules.IO.Sediment.SdSerFile(model.SedimentModule, model).FileHeader(fileFormat);

                case DataSeriesType.SedimentKinetic:
                    return new Modules.IO.Sediment.SnSerFile(model.SedimentModule, model).FileHeader(fileFormat);

                case DataSeriesType.Edit:
                    return new Modules.IO.ChemFate.TxSerFile( model.ChemFate, model).FileHeader(fileFormat);
                
                case DataSeriesType.TxDryDep:
                    return new Modules.IO.ChemFate.TxDryFile(model.ChemFate, model).FileHeader(fileFormat);

                case DataSeriesType.TxWetDep:
                    return new Modules.IO.ChemFate.TxWetFile(model.ChemFate, model).FileHeader(fileFormat);

                case DataSeriesType.General_Concentration:
                    return new DyeSerFile(model.TracerModule, model).FileHeader(fileFormat);

                case DataSeriesType.HS:
                    // Hydraulic-structure series have no dedicated writer here and get the generic
                    // concentration header from FileHeader.
                    return FileHeader(model,type,fileFormat);

                case DataSeriesType.Lookup_Table:
                    return LookupTableDataSeries.FileHeader(model,fileFormat);

                default:
                    // Any type not listed above also gets the generic header, whose title line
                    // depends only on m_filename and type.
                    return FileHeader(model,type,fileFormat);
            }

        }

        /// <summary>
        /// General Header Text for Dataseries
        /// </summary>
        /// <param name="model"></param>
        /// <param name="type"></param>
        /// <param name="fileFormat"></param>
        /// <returns></returns>
        public static string FileHeader(Model model, DataSeriesType type, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Builds the header in memory so the caller receives one string and can write it
            // wherever it likes.
            using var sw = new StringWriter();

            // The two toxic deposition files share a single-series layout: only one series is
            // allowed and the layer weights are read but ignored.
            if (m_filename=="TXDRY.INP" || m_filename=="TXWET.INP")
            {
                if(m_filename=="TXDRY.INP")
                {
                    sw.WriteLine("*  {0} - DRY DEPOSITION FLUX TIME SERIES DATA - Version: {1}", m_filename,Version);
                }
                else if (m_filename=="TXWET.INP")
                {
                    sw.WriteLine("*  {0} - WET DEPOSITION CONCENTRATION TIME SERIES DATA - Version: {1}", m_filename,Version);
                }

                sw.WriteLine("*  Project: "+model.ProjectTitle);
                sw.WriteLine("* ");
                sw.WriteLine("*  TIME-SERIES DATA (ONLY ONE SERIES ALLOWED)");
                sw.WriteLine("*  INTYPE  MCSER(1)  TCCSER(1)  TACSER(1)  RMULADJ(1)  ADDADJ(1)");
                sw.WriteLine("* ");
                sw.WriteLine("*  INTYPE=1   READ LAYER WEIGHTS THEN A SINGLE VALUE FOR EACH TIME");
                sw.WriteLine("*  ");
                sw.WriteLine("*  INTYPE=1 Structure");
                sw.WriteLine("*    WKQ(K),K=1,KC                  ! WEIGHT MULTIPLIER (IGNORED)");
                sw.WriteLine("*    TCSER(M,NT)    CSER(M,1,1)     ! MCSER PAIRS FOR EACH TOXIC CONSTITUENT");
                sw.WriteLine("*                   CSER(M,NT,1)    ! LOOP OVER REMAINING NTOX CONSTITUENTS");
            }
            else
            {
                // For every other file the title follows the series type: temperature and salinity
                // have their own wording, and all other types are labelled as concentration.
                switch (type)
                {
                    case DataSeriesType.Temperature:
                        sw.WriteLine("*  {0} - TEMPERATURE TIME SERIES DATA - Version: {1}", m_filename, Version);
                        break;
                    case DataSeriesType.Salinity:
                        sw.WriteLine("*  {0} - SALINITY TIME SERIES DATA - Version: {1}", m_filename, Version);
                        break;
                    default:
                        sw.WriteLine("*  {0} - CONCENTRATION TIME SERIES DATA - Version: {1}", m_filename, Version);
                        break;
                }

                sw.WriteLine("*  Project: "+model.ProjectTitle);
                sw.WriteLine("* ");
                sw.WriteLine("*  Time-series data repeats NCSER times");
                sw.WriteLine("*  INTYPE  MCSER(NS)  TCCSER(NS)  TACSER(NS)  RMULADJ(NS)  ADDADJ(NS)");
                sw.WriteLine("* ");
                sw.WriteLine("*  IF INTYPE=1  READ LAYER WEIGHTS THEN A SINGLE VALUE FOR EACH TIME");
                sw.WriteLine("*     ELSE");
                sw.WriteLine("*               READ A VALUE FOR EACH LAYER FOR EACH TIME");
                sw.WriteLine("*  ");
                sw.WriteLine("*  INTYPE=1 Structure");
                sw.WriteLine("*    WKQ(K),K=1,KC                  ! WEIGHT MULTIPLIER FOR EACH LAYER");
                sw.WriteLine("*    TCSER(M,NS)    CSER(M,1,NS)    ! MCSER(NS) PAIRS FOR NS=1,NCSER SERIES");
                sw.WriteLine("*");
                sw.WriteLine("*  INTYPE=0 Structure");
                sw.WriteLine("*    TCSER(M,NS)    (CSER(M,K,NS),K=1,KC) !(MCSER(NS) pairs)");
            }

            // The header ends with "* " and no newline, so whatever the caller writes next
            // continues on that last comment line.
            sw.Write("* ");

            return sw.ToString();
        }

        /// <summary>
        /// Check the incoming file path to see if it is a folder or a file
        /// If the path needs adjusting then make it full path
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        /// <param name="warning"></param>
        /// <returns></returns>
        public static string CheckFilePath(string filePath, string fileName, string warning = null)
        {
            // With no folder or path given, the bare file name is returned, which resolves against
            // the current working directory.
            if (string.IsNullOrEmpty(filePath))
            {
                return fileName;
            }

            string path = filePath;
            // A path that does not already end in .INP (in any letter case) is treated as a folder
            // and the file name is appended; for example "run" with "QSER.INP" becomes
            // "run/QSER.INP" on a slash-separated system.
            if (!path.ToUpper().EndsWith(".INP"))
            {
                path = System.IO.Path.Combine(path, fileName);
            }

            // The existence check and log happen only when a warning text is passed; a missing
            // file then returns the caller's original filePath rather than the combined path.
            if (warning != null && !File.Exists(path))
            {
                LimitedLogger.Log(warning, fileName);
                return filePath;
            }

            return path;
        }

        /// <summary>
        /// Returns a composite-format item 14 characters wide that uses the application's
        /// configured time format, ready for String.Format or TextWriter.Write.
        /// </summary>
        public static string TimeFormat()
        {
            return "{0,14:" + Settings.TimeFormat + "}";
        }

        /// <summary>
        /// Extracts the format entries from a header line
        /// </summary>
        /// <param name="lineFormat"></param>
        /// <returns></returns>
        public static string[] GetFormat(string lineFormat)
        {
            // Optional leading asterisk, optional spaces, the word Format (case-sensitive) and an
            // optional colon; group 1 captures the rest of the line. The match is not anchored, so
            // "Format" may appear anywhere in the line.
            var patt = @"\*?\s*Format\s*:?(.*)";
            var match = Regex.Match(lineFormat, patt);
            if (match.Success)
            {
                var moduleString = match.Groups[1].Value.Trim();
                // The captured text is trimmed and split on StringConstants.Separators with empty
                // entries dropped; a line without "Format" returns null rather than an empty
                // array, so callers must check for null.
                return moduleString.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            }

            return null;
        }

        /// <summary>
        /// Extracts the file version from the header of an INP file  
        /// </summary>
        /// <param name="lineFormat"></param>
        /// <returns></returns>
        public static float GetVersion(string lineFormat)
        {
            // Captures the token after "Version:" in any letter case, preferring a run of digits
            // and dots; for the line "*  QSER.INP - ... - Version: 13" the captured text is "13".
            var patt = @"\bVersion:\s*([\d.]+|\S+)\b";

            try
            {
                var match = Regex.Match(lineFormat, patt, RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    var version = match.Groups[1].Value.Trim();
                    // The captured text goes to Parse.ParseFlt; a line without a version tag
                    // returns 0, which callers can use to tell an unversioned file from a
                    // versioned one.
                    return Parse.ParseFlt(version);
                }
                else
                {
                    return 0.0f;
                }
            }
            catch (Exception e)
            {
                // Any exception from matching or parsing is logged and the method falls through to
                // return 0 instead of failing the read.
                LimitedLogger.Log("Warning: Failed to get the file version. {0}" + e.Message);
            }

            return 0.0f;
        }

        /// <summary>
        /// Looks up the model parameter for a series type and returns it, along with a display
        /// title and a two-entry unit array; each fallback pair lists a metric unit first and an
        /// imperial or equivalent unit second, for example Celsius then Fahrenheit for temperature.
        /// </summary>
        public static Parameter.Parameter SeriesQuantity(Model model, DataSeriesType type, out string title, out Common.UnitConversion.Units[] m_units)
        {
            title = "";
            Parameter.Parameter units = null;

            // Before the switch, m_units holds the metre/foot pair, and this is what the
            // Constituent and default cases leave in place.
            m_units = units != null
                ? units.Units
                : new Common.UnitConversion.Units[]
                {
                    new Common.UnitConversion.UnitLengthMeter(),
                    new Common.UnitConversion.UnitLengthFoot()
                };

            // In each case the parameter's own units are used when the model has that parameter;
            // otherwise the hard-coded pair for the type is used.
            switch (type)
            {
                case DataSeriesType.General_Concentration:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_GenCon);
                    units = model.GetParameter(Parameters.Parameter_GenCon);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitDensityMilligramPerLiter(),
                            new Common.UnitConversion.UnitDensityMilligramPerLiter()
                        };
                    break;
                case DataSeriesType.Dye:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Dye);
                    units = model.GetParameter(Parameters.Dye);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitDensityMilligramPerLiter(),
                            new Common.UnitConversion.UnitDensityMilligramPerLiter()
                        };
                    break;
                case DataSeriesType.Flow:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Flow);
                    units = model.GetParameter(Parameters.Parameter_Flow);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitFlowCubicMeterPerSecond(),
                            new Common.UnitConversion.UnitFlowCubicFootPerSecond()
                        };
                    break;
                case DataSeriesType.Salinity:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Sal);
                    units = model.GetParameter(Parameters.Parameter_Sal);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitSalinityPPT(),
                            new Common.UnitConversion.UnitSalinityPPT()
                        };
                    break;
                case DataSeriesType.Temperature:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Temp);
                    units = model.GetParameter(Parameters.Parameter_Temp);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitTemperatureCelsius(),
                            new Common.UnitConversion.UnitTemperatureFahrenheit()
                        };
                    break;
                case DataSeriesType.Wind:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Wind);
                    units = model.GetParameter(Parameters.Parameter_Wind);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitSpeedMeterPerSecond(),
                            new Common.UnitConversion.UnitSpeedFootPerSecond()
                        };
                    break;
                case DataSeriesType.Water_Surface_Elevation:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Open);
                    units = model.GetParameter(Parameters.Parameter_Open);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitLengthMeter(),
                            new Common.UnitConversion.UnitLengthFoot()
                        };
                    break;
                case DataSeriesType.Atm:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Atm);
                    units = model.GetParameter(Parameters.Parameter_Atm);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitDimensionless(),
                            new Common.UnitConversion.UnitDimensionless()
                        };
                    break;
                case DataSeriesType.SedimentInput:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Sed);
                    units = model.GetParameter(Parameters.Parameter_Sed);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitDensityMilligramPerLiter(),
                            new Common.UnitConversion.UnitDensityMilligramPerLiter()
                        };
                    break;
                case DataSeriesType.SedimentKinetic:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Snd);
                    units = model.GetParameter(Parameters.Parameter_Snd);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitDensityMilligramPerLiter(),
                            new Common.UnitConversion.UnitDensityMilligramPerLiter()
                        };
                    break;
                // All three toxic types share one parameter and one fallback, micrograms per litre
                // and pounds per second per foot.
                case DataSeriesType.Edit:
                case DataSeriesType.TxWetDep:
                case DataSeriesType.TxDryDep:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Edit);
                    units = model.GetParameter(Parameters.Parameter_Edit);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitDensityMicrogramPerLiter(),
                            new Common.UnitConversion.UnitFluxPoundPerSecondPerFoot()
                        };
                    break;
                case DataSeriesType.Ice:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_Ice);
                    units = model.GetParameter(Parameters.Parameter_Ice);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitLengthMeter(),
                            new Common.UnitConversion.UnitLengthFoot()
                        };
                    break;
                // Constituent gets a fixed title only: no parameter lookup, so it returns null
                // with the metre/foot default units.
                case DataSeriesType.Constituent:
                    title = "Constituent";
                    break;
                case DataSeriesType.Groundwater:
                    title = EnumHelper.GetDescription(Common.Enums.Parameters.Parameter_GW);
                    units = model.GetParameter(Parameters.Parameter_GW);
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitDimensionless(),
                            new Common.UnitConversion.UnitDimensionless()
                        };
                    break;
                // No parameter is looked up for HS, so units is still null here; the
                // milligram-per-litre pair is chosen and the title stays empty.
                case DataSeriesType.HS:
                    m_units = units != null
                        ? units.Units
                        : new Common.UnitConversion.Units[]
                        {
                            new Common.UnitConversion.UnitDensityMilligramPerLiter(),
                            new Common.UnitConversion.UnitDensityMilligramPerLiter()
                        };
                    break;
                // Any other type is given the hydraulic-structure operation-rules title and
                // returns null, keeping the default units.
                default:
                    title = "Operation rules for hydraulic structure control";
                    break;
            }

            // May be null; callers must not assume a parameter exists for every type.
            return units;
        }
    }


    #region Groundwater DataSeries
    /// <summary>
    /// Groundwater time series whose columns are flow, salinity, temperature and SFL, followed by
    /// one column per tracer, toxic, sediment and sand class.
    /// </summary>
    [Serializable]
    public class GroundwaterDataSeries : DataSeries
    {
        /// <summary>
        /// Selects how the first column is read: 0 means a flow in m³/s and 1 means a velocity in
        /// m/s. Any other value read from a file is reset to 0.
        /// </summary>
        public int iType = 0;       // 0 = value [m3/s], 1 = velocity [m/s]

        /// <summary>
        /// LayerCount is the total column count and must be at least 4 plus the tracer, toxic, NSED
        /// and NSND counts of the model, or the indexed writes below go out of range.
        /// </summary>
        public GroundwaterDataSeries(Model model, int LayerCount, int idx) : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.Groundwater;
            ColCnt = LayerCount;
            Columns = new string[LayerCount];
            Units = new string[LayerCount];
            Formats = new string[LayerCount];
            Columns[0] = "Flow";
            // iType is still 0 here, so the first unit starts as m³/s until ReadSeriesHeader or
            // ResizeArrays relabels it.
            Units[0] = iType == 1 ? "m/s" : "m³/s";
            Formats[0] = "0.000000e-0";
            Columns[1] = "Salt";
            Units[1] = "ppt";
            Formats[1] = "F3";
            Columns[2] = "Temp";
            Units[2] = "\u00B0C";
            Formats[2] = "F3";
            Columns[3] = "Sfl";
            Units[3] = "#/L";
            Formats[3] = "F3";
            // counter holds the index of the last filled column; the class loops below each
            // advance it first, so the first tracer lands at index 4.
            var counter = 3;
            // Without a model only the four fixed columns are labelled, and the rest of the arrays
            // keep their default entries.
            if (model != null)
            {
                // Class columns follow in a fixed order (tracers, toxics, sediments, sands), and
                // it must match the order in which values are written per row; with 2 tracers and
                // 1 toxic they fill indices 4, 5 and 6.
                for (int i = 1; i <= model.TracerModule.ClassCount; i++)
                {
                    counter++;
                    Formats[counter] = "0.000000e-0";
                    Columns[counter] = $"Tracer{i}";
                    Units[counter] = "mg/L";
                }

                for (int i = 1; i <= model.ChemFate.ClassCount; i++)
                {
                    counter++;
                    Formats[counter] = "0.000000e-0";
                    Columns[counter] = $"Tox{i}";
                    Units[counter] = "μg/L";
                }

                for (int i = 1; i <= model.NSED; i++)
                {
                    counter++;
                    Formats[counter] = "F3";
                    Columns[counter] = $"Sed{i}";
                    Units[counter] = "mg/L";
                }

                for (int i = 1; i <= model.NSND; i++)
                {
                    counter++;
                    Formats[counter] = "F3";
                    Columns[counter] = $"Snd{i}";
                    Units[counter] = "mg/L";
                }
            }
        }

        /// <summary>
        /// Builds the copy with a null model, so only the four fixed labels come from the
        /// constructor; CopyBaseTo then carries over the base series data, and iType is copied here
        /// because the base copy does not handle it.
        /// </summary>
        public override object Clone()
        {
            var gwds = new GroundwaterDataSeries(null, ColCnt, ID);
            CopyBaseTo(gwds);
            gwds.iType = iType;
            return gwds;
        }

        /// <summary>
        /// Resizes the label, unit, format and value arrays to the column count the model now
        /// needs. Columns that already existed keep their labels unless isInit is true, in which
        /// case every label is rewritten.
        /// </summary>
        public void ResizeArrays(Model model, bool isInit = false)
        {
            // At least one tracer column is always kept, even when the model has no tracer
            // classes.
            var nt = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;
            // Four fixed columns, then the tracer, sediment-class and toxic counts; for example 1
            // tracer, 3 sediment classes and 2 toxics give 4 + 1 + 3 + 2 = 10 columns.
            var nc = 4 + nt + model.NSXD + model.ChemFate.ClassCount;

            var wqModule = model.WQModule;
            // oldCnt is the number of columns already labelled; treating it as 0 on init forces
            // every label to be rewritten.
            var oldCnt = isInit ? 0 : Columns.Length;
            // The column count is updated before the value grid is resized, so Values takes the
            // new width along with the existing row count.
            m_ColCnt = nc;
            ArrayResize.Resize1D(ref Columns, nc);
            ArrayResize.Resize1D(ref Units, nc);
            ArrayResize.Resize1D(ref Formats, nc);

            ArrayResize.Resize2D(ref Values, RowCnt, ColCnt);
            var c = 0;
            // Each fixed column is labelled only if it lies beyond the old width; for example with
            // oldCnt 2, Flow and Salinity keep their labels and Temp. and SFL. are written.
            if (oldCnt < 1)
            {
                Columns[c] = "Flow";
                Units[c] = iType == 1 ? "m/s" : "m³/s";
                Formats[c] = "F3";
            }

            c++;
            if (oldCnt < 2)
            {
                Columns[c] = "Salinity";
                Units[c] = "ppt";
                Formats[c] = "F3";
            }

            c++;
            if (oldCnt < 3)
            {
                Columns[c] = "Temp.";
                Units[c] = "\u00B0C";
                Formats[c] = "F2";
            }

            c++;
            if (oldCnt < c + 1)
            {
                Columns[c] = "SFL.";
                Units[c] = "#/L";
                Formats[c] = "F3";
            }

            // New trailing tracer columns get zero-padded names; growing from 4 to 6 columns with
            // 2 tracers writes Tracer01 at index 4 and Tracer02 at index 5.
            for (var n = 1; n <= nt; n++)
            {
                c++;
                if (oldCnt >= c + 1)
                {
                    continue;
                }

                Columns[c] = "Tracer" + $"{n:D2}";
                Units[c] = "mg/L";
                Formats[c] = "0.000000e-0";
            }

            for (var n = 1; n <= model.ChemFate.ClassCount; n++)
            {
                c++;
                if (oldCnt >= c + 1)
                {
                    continue;
                }

                if (oldCnt > 5)
                {
                    continue;
                }

                Columns[c] = "TOX" + $"{n:D2}";
                Units[c] = "μg/L";
                Formats[c] = "0.000000e-0";
            }

            for (var n = 1; n <= model.NSED; n++)
            {
                c++;
                if (oldCnt >= c + 1)
                {
                    continue;
                }

                if (oldCnt > 5)
                {
                    continue;
                }

                Columns[c] = "SED" + $"{n:D2}";
                Units[c] = "mg/L";
                Formats[c] = "F3";
            }

            for (var n = 1; n <= model.NSND; n++)
            {
                c++;
                if (oldCnt >= c + 1)
                {
                    continue;
                }

                if (oldCnt > 5)
                {
                    continue;
                }

                Columns[c] = "SND" + $"{n:D2}";
                Units[c] = "mg/L";
                Formats[c] = "F3";
            }
        }

        /// <summary>
        ///     Reads a single line giving the time series time units, type etc.
        /// </summary>
        /// <param name="strData"> </param>
        public void ReadSeriesHeader(StreamReader fi, string strData)
        {
            string[] lineArray = null;
            string comment;
            // Splits the line into value fields and a trailing comment; ic is the number of fields
            // found.
            var ic = InputUtilities.ParseDataLine(strData, out lineArray, out comment, true);
            // The header needs at least five fields: row count, time scale, time offset, value
            // scale and value offset. A shorter line leaves all of them unchanged.
            if (ic > 4)
            {
                // Each parse is given the current value as its fallback, so an unreadable field
                // keeps its previous setting instead of being zeroed.
                RowCnt = Parse.ParseInt(lineArray[0], RowCnt);
                TimeScale = Parse.ParseDblSafe(lineArray[1], TimeScale);
                TimeOffset = Parse.ParseDblSafe(lineArray[2], TimeOffset);
                ValueScale = (float) Parse.ParseFltSafe(lineArray[3], ValueScale);
                ValueOffset = (float) Parse.ParseFltSafe(lineArray[4], ValueOffset);
                // The sixth field is optional; when it is missing the series is treated as a flow
                // in m³/s.
                iType = 0;
                if (ic > 5)
                {
                    iType = Parse.ParseInt(lineArray[5], iType);
                    if (iType < 0 || iType > 1)
                    {
                        iType = 0;
                    }
                }

                // The first column's unit label is refreshed to match the iType just read.
                Units[0] = iType == 1 ? "m/s" : "m³/s";
            }

            // A non-empty comment after the fields becomes the series name; otherwise the existing
            // name is kept.
            if (!string.IsNullOrWhiteSpace(comment) || !string.IsNullOrEmpty(comment))
            {
                Name = comment;
            }
        }

        /// <summary>
        /// Returns a fixed comment line of column titles that does not change with the number of
        /// class columns.
        /// </summary>
        public override string ColumnHeaders()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("*        Flow    Sal    Temp    Dye    SFL");
            return sb.ToString();
        }

        /// <summary>
        /// Writes the series header line and then one row per time. The field order matches what
        /// ReadSeriesHeader expects, so a written file can be read back.
        /// </summary>
        public override void WriteToFile(StreamWriter fo)
        {
            // A time scale of zero or below becomes 86400, the number of seconds in a day, so
            // stored times are read as days.
            if (TimeScale < Constants.EPSILON9)
            {
                TimeScale = 86400.0;
            }

            // A value scale of zero or below becomes 1, so values are written without scaling.
            if (ValueScale < Constants.EPSILON9)
            {
                ValueScale = 1;
            }

            var timeFormat = JulianTimeFormat();
            // Header fields are right-aligned in 9-character columns and the name follows "!" as a
            // comment; for example RowCnt 3 and TimeScale 86400 print as "         3 86400.000".
            fo.WriteLine(@" {0,9:D} {1,9:F3} {2,9:F4} {3,9:F3} {4,9:F4} {5,9:D} ! {6}",
                RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset, iType, Name);
            // Loops use the backing row and column counts, so Times and Values must hold at least
            // that many entries.
            for (var r = 0; r < m_RowCnt; r++)
            {
                fo.Write(timeFormat, Times[r]);
                for (var c = 0; c < m_ColCnt; c++)
                {
                    // Each value uses its column's own format; with "F3" the value 1.5 is written
                    // as "     1.500", and with "0.000000e-0" flows and tracers are written in
                    // scientific notation.
                    fo.Write(" {0,9:" + Formats[c] + "}", Values[r, c]);
                }

                fo.WriteLine();
            }
        }
    }
    #endregion
    #region Hydraulic Structure
    /// <summary>
    /// A boundary cell that links an upstream cell to a downstream cell through a hydraulic
    /// structure. Its Options object stores both cell positions and the table control id.
    /// </summary>
    public class BcStructCell : PairedBoundaryCell, IOptionsData<StructureBoundaryCell>
    {
        /// <summary>
        /// Starts as structure 0; the index-based constructor replaces it with one built from the
        /// control id.
        /// </summary>
        public HydraulicStructure Structure = null;
        /// <summary>
        /// Structure controlId, type, controlValue
        /// </summary>
        public ControlStructure Control;
        /// <summary>
        /// The structure group this cell belongs to; it is null when the single-model constructor
        /// is used alone.
        /// </summary>
        public StructureBcGroup Group;
        /// <summary>
        /// Holds the upstream indices (column_idx, row_idx) and the Downstream column and row that
        /// the Check and Find methods compare against.
        /// </summary>
        public StructureBoundaryCell Options { get; set; }

        /// <summary>
        /// Every constructor chains to this one, so Structure, Control and Options are never null
        /// right after construction.
        /// </summary>
        public BcStructCell(Model model) : base(model)
        {
            Structure = new HydraulicStructure(0);
            Control = new ControlStructure();
            Type = BoundaryType.CellPair;
            Options = new StructureBoundaryCell(0, 0);
        }

        public BcStructCell(Model model, StructureBcGroup group) : this(model)
        {
            Type = BoundaryType.CellPair;
            Group = group;
        }

        /// <summary>
        /// Replaces the default options with the given object rather than copying it, so the caller
        /// and the cell share that Options instance.
        /// </summary>
        public BcStructCell(Model model, StructureBoundaryCell options, StructureBcGroup group) : this(model, group)
        {
            Options = options;
        }

        /// <summary>
        /// Records the control id, sets both cell positions through the overrides so base and
        /// Options agree, then resolves grid cells before building the structure for that id.
        /// </summary>
        public BcStructCell(Model model, StructureBcGroup group, int id, int iqctlu, int jqctlu, int iqctld, int jqctld)
            : this(model, group)
        {
            Options.TableControlId = id;
            SetUpstreamCellIndices(iqctlu, jqctlu);
            SetDownstreamCellIndices(iqctld, jqctld);
            // Must follow both index setters so that the grid-cell lookup uses the new positions.
            GetCellIndices(model);
            Structure = new HydraulicStructure(id);
            Control = new ControlStructure();
        }
        public override object Clone()
        {
            var clone = (BcStructCell)base.Clone();
            // Options is cloned separately so that editing the copy's positions does not move the
            // original cell.
            clone.Options = Options?.Clone();

            return clone;
        }

        /// <summary>
        /// True when the given cell has the same upstream and the same downstream position as this
        /// one; a zero index means the position is unset and gives false.
        /// </summary>
        public bool CheckCell(BcStructCell cellIn)
        {
            if (cellIn == null)
            {
                return false;
            }
            if (cellIn.Options.column_idx == 0 || Options.row_idx == 0)
            {
                return false;
            }

            if (cellIn.Options.column_idx != Options.column_idx || cellIn.Options.row_idx != Options.row_idx)
            {
                return false;
            }

            return cellIn.Options.Downstream.Column == Options.Downstream.Column &&
                   cellIn.Options.Downstream.Row == Options.Downstream.Row;
        }


        /// <summary>
        /// Same upstream
        /// </summary>        
        public bool CheckCellU(BcStructCell cellIn)
        {
            // A null cell never matches.
            if (cellIn == null)
            {
                return false;
            }

            if (cellIn.Options.column_idx == 0 || Options.row_idx == 0)
            {
                return false;
            }

            // Only the upstream positions are compared; the downstream cells may differ.
            return cellIn.Options.column_idx == Options.column_idx && cellIn.Options.row_idx == Options.row_idx;
        }

        /// <summary>
        /// Same downstream
        /// </summary>        
        public bool CheckCellD(BcStructCell cellIn)
        {
            // A null cell never matches.
            if (cellIn == null)
            {
                return false;
            }

            if (cellIn.Options.Downstream.Column == 0 || Options.Downstream.Row == 0)
            {
                return false;
            }

            // Only the downstream positions are compared; the upstream cells may differ.
            return cellIn.Options.Downstream.Column == Options.Downstream.Column && cellIn.Options.Downstream.Row == Options.Downstream.Row;
        }

        /// <summary>
        /// given the cell indices
        /// </summary>
        /// <param name="iU"></param>
        /// <param name="jU"></param>
        /// <param name="iD"></param>
        /// <param name="jD"></param>
        /// <returns></returns>
        public bool CheckCell(int iU, int jU, int iD, int jD)
        {
            // A cell whose upstream column or row is 0 is treated as unplaced and never matches.
            if (Options.column_idx == 0 || Options.row_idx == 0)
            {
                return false;
            }

            // All four indices must match, with the upstream pair first and the downstream pair
            // second.
            return iU == (int)Options.column_idx && jU == (int)Options.row_idx && iD == Options.Downstream.Column && jD == Options.Downstream.Row;
        }

        /// <summary>
        /// Create a clone of a bc cell.splitting or expanding a side
        /// 
        /// cell indices are swapped depending on the position of the 
        /// new cell compared to the original
        /// </summary>
        /// <param name="model"></param>
        /// <param name="group"></param>
        /// <param name="col"></param>
        /// <param name="row"></param>
        public BcStructCell(Model model, BoundaryGroup<BcStructCell> group, BcStructCell cell, int col, int row)
            : this(model)
        {
            // Type and Group are taken from the source cell rather than from the group argument.
            Type = cell.Type;
            Group = cell.Group;

            int iU, jU, iD, jD;
            // If the source's downstream column or row is one step from the new position, the new
            // cell becomes the downstream end and the upstream keeps the same offset. For example
            // a source (10,5)->(11,5) with a new position (12,5) gives iU = 12 + 10 - 11 = 11, so
            // the new pair is (11,5)->(12,5).
            if (cell.Options.Downstream.Column == col - 1 || cell.Options.Downstream.Column == col + 1 || cell.Options.Downstream.Row == row - 1 || cell.Options.Downstream.Row == row + 1)
            {
                iD = col;
                jD = row;

                // Swap upstream and downstream cell ids
                iU = col + cell.Options.column_idx - cell.Options.Downstream.Column;
                jU = row + cell.Options.row_idx - cell.Options.Downstream.Row;
            }
            else
            {
                // Same upstream and downstream cell ids
                iU = col;
                // Otherwise the new cell becomes the upstream end and the downstream keeps the
                // source offset; for example a source (10,5)->(11,5) with a new position (20,20)
                // gives (20,20)->(21,20).
                jU = row;
                iD = col + cell.Options.Downstream.Column - cell.Options.column_idx;
                jD = row + cell.Options.Downstream.Row - cell.Options.row_idx;
            }

            // Options is cloned from the source first, so the setters below overwrite only the
            // copied positions.
            Options = cell.Options.Clone();
            Structure = cell.Structure;
            Control = cell.Control;
            SetUpstreamCellIndices(iU, jU);
            SetDownstreamCellIndices(iD, jD);
            // Grid cells are resolved after both positions are set, so the lookup sees the final
            // pair.
            GetCellIndices(model);
        }


        /// <summary>
        /// Every upstream change goes through here so the base cell and Options stay in step;
        /// writing Options directly would leave the base indices stale.
        /// </summary>
        public override void SetUpstreamCellIndices(int col, int row)
        {
            base.SetUpstreamCellIndices(col, row);
            Options.column_idx = col;
            Options.row_idx = row;
        }

        /// <summary>
        /// Same mirroring for the downstream end.
        /// </summary>
        public override void SetDownstreamCellIndices(int col, int row)
        {
            base.SetDownstreamCellIndices(col, row);
            Options.Downstream.Column = col;
            Options.Downstream.Row = row;
        }

        /// <summary>
        /// Find Cell in boundary condition
        /// </summary>
        /// <param name="col">column of cell is spreadsheet format (1 based)</param>
        /// <param name="row">row of cell in spreadsheet format (1 based)</param>
        /// <returns></returns>
        public override BoundaryCell FindBcCell(int col, int row)
        {
            // A cell is found if the position matches either its upstream or its downstream end;
            // only when both differ is null returned.
            if (Options.column_idx != col || Options.row_idx != row)
            {
                if (Options.Downstream.Column != col || Options.Downstream.Row != row)
                {
                    return null;
                }
            }

            return this;
        }

        public override Cell GetGridCell(int index)
        {
            // Index 0 returns the upstream grid cell and any other index returns the downstream
            // one.
            return index != 0 ? m_model.Grid.Cell(Options.Downstream.Column, Options.Downstream.Row) : m_model.Grid.Cell(Options.column_idx, Options.row_idx);
        }

        public override Annotation Location(Grid grid)
        {
            // Only the upstream position is used; if the grid has no location there, null is
            // returned and no symbol is set.
            var location = grid.Location(Options.column_idx, Options.row_idx);
            if (location != null)
            {
                // Shown as a green structure marker without text, and Data points back to this
                // cell.
                location.Symbol = new SymbolObject(SymbolStyle.Structure, System.Drawing.Color.Green);
                location.Data = this;
                location.IsVisible = true;
                location.IsMarkerVisible = true;
                location.IsTextVisible = false;
            }
            return location;

        }

        /// <summary>
        /// Upstream and Downstream locations
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public override Annotation[] Locations(Grid grid)
        {
            // Element 0 is the upstream end and element 1 the downstream end, matching the order
            // used by GetGridCell.
            var locations = new Annotation[2];
            locations[0] = grid.Location(Options.column_idx, Options.row_idx);
            locations[0].Symbol = new SymbolObject(SymbolStyle.Structure, Color.Green);
            locations[0].Data = this;

            locations[1] = grid.Location(Options.Downstream.Column, Options.Downstream.Row);
            // The downstream end is drawn as a green circle so it can be told apart from the
            // structure symbol at the upstream cell.
            locations[1].Symbol = new SymbolObject(SymbolStyle.Circle, Color.Green);
            locations[1].Data = this;

            return locations;
        }
    }
    #endregion
}
