/*
 * Loads SEDZLJ erosion-core data from erate.sdf in two passes. GetFormatErateSdf reads ahead to
 * pick one of four layouts and stores it in the module's ErateFormat; ReadCore then reopens the
 * file from the top and walks it in that layout. For each core it fills critical shear stress,
 * layer thickness, dry and wet density, grain and water density, and size distribution. It also
 * fills either tabulated erosion rates or A, N and a maximum rate per layer, depending on
 * NSEDFLUME. Layer counts come from the model's KB, and ErateFormat, SedDens and ControlData are
 * module state both passes rely on. Reading happens only when the module is enabled and the
 * project version is below 13, and ShouldWrite is false.
 */
namespace EVRALIX.EFDC.Modules.IO.SedZLJ
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    using EVRALIX.Common;
    using EVRALIX.Common.Extensions;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Data.InputDataModels.Sediment;

    using static EVRALIX.EFDC.Constants;

    public class SedZLJErateFile : ModuleFileBase
    {
        private readonly SedZLJModule _module;

        private readonly Model _model;

        public override string FileName { get => "erate.sdf"; }

        public override bool ShouldRead => _module.Enabled && _model.ProjEEVer < 13;

        public override bool ShouldWrite => false; // We should never write to the OE files

        public SedZLJErateFile(SedZLJModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        /// <summary>
        /// Picks the layout from the first line and, when needed, from the rest of the stream, and
        /// leaves it in _module.ErateFormat. A header with MULTIPLIER and EVRALIX'S EE gives 0, a
        /// leading THICKNESS header gives 1 or 2, and otherwise the position of the last LAYER
        /// THICKNESS header gives 1 or 3. It returns false only through ReportUnknownFormat. The
        /// stream is consumed, so ReadCore must open a new one to parse the data.
        /// </summary>
        private bool GetFormatErateSdf(StreamReader fi, ref bool isDry)
        {
            // Format 1 is the fallback that stays in place when the scan below finds a LAYER
            // THICKNESS header that is not near the end of the file.
            _module.ErateFormat = 1;
            isDry = false;
            string line;
            do
            {
                line = fi.ReadLine();
                // A null or empty first line leaves no layout to tell, so the unknown-format
                // report runs and false is returned.
                if (string.IsNullOrEmpty(line))
                {
                    return ReportUnknownFormat();
                }

                // Upper-casing lets every header test below match whatever letter case the file
                // uses.
                line = line.ToUpper();
            } while (false);

            // The header WriteCore emits contains both words once upper-cased, so a file in that
            // layout reads back as format 0.
            if (line.Contains("MULTIPLIER") && line.Contains("EVRALIX'S EE") )
            {
                // Default for this data is format 0, so do nothing.
                _module.ErateFormat = 0;
                return true;
            }

            if (line.Contains("THICKNESS"))
            {
                // Active Layer Thickness Multiplier. 
                line = fi.ReadLine();
                // The line after the thickness header holds the values, and the one after that is
                // the next header. If it mentions a multiplier the layout is format 1; otherwise
                // it is format 2, where ReadCore skips NumberOfCores extra lines before the
                // thickness row. A null here throws, and ReadCore's catch logs it and shows it, so
                // the read ends.
                line = fi.ReadLine().ToUpper();
                if (line.Contains("MULTIPLIER") || line.Contains("MULTIPLY"))
                {
                    _module.ErateFormat = 1;
                }
                else
                {
                    _module.ErateFormat = 2;
                }

                return true;
            }

            // i counts the lines read after the first one, and pos keeps that count at the last
            // LAYER THICKNESS header, so pos stays 0 when no such header exists.
            int pos = 0;
            int i = 0;
            while (!fi.EndOfStream)
            {
                i++;
                line = fi.ReadLine()?.ToUpper();
                if (line != null && line.Contains("LAYER THICKNESS"))
                {
                    pos = i;
                }
            }

            if (pos == 0)
            {
                return ReportUnknownFormat();
            }

            // Note: Numbers may make more sense if SEDFLUME grids were available.
            // Position is the line number for the layer starting thickness value.
            if (pos > (i - 2 *_module.INCORE))
            {
                _module.ErateFormat = 3;
                return true;
            }

            // Any other header position keeps the format 1 set at the start.
            return true;
        }

        /// <summary>
        /// Always returns false after logging. When NSEDFLUME is below 2 it is set to 0, switching
        /// the SEDZLJ bed option off; otherwise NSEDFLUME is kept and only the cores stay unread.
        /// </summary>
        private bool ReportUnknownFormat()
        {
            if ((_model.SedimentBed.NSEDFLUME < 2))
            {
                LimitedLogger.Log(
                    "Error: The format of {0} is not recognized. Deactivating SEDZLJ.",
                    FileName);
                _model.SedimentBed.NSEDFLUME = 0;
            }
            else
            {
                LimitedLogger.Log(
                    "Error: The format of {0} is not recognized. The SEDFlume cores were not read.",
                    FileName);
            }

            return false;
        }

        /// <summary>
        /// Works in two stages. The first stream only detects the layout, and a fresh stream
        /// starting at the top then parses it, so every skip below assumes nothing has been
        /// consumed yet. Errors in the first stage are logged, shown in a dialog and end the read.
        /// Errors in the second stage go to CommonLib, and the closing wet-density pass still runs
        /// afterwards.
        /// </summary>
        protected override void ReadCore(string filePath)
        {
            if (!ShouldRead)
            {
                return;
            }

            string line;
            // {0} receives the core number and {1} the item that was missing or short.
            const string ErrorMessage = "Error: Invalid {1} for core #{0} in erate.sdf";
            string[] fields;
            bool isDry = false;
            bool formattedOk = false;

            try
            {
                using (var fi = new StreamReader(new FileStream(filePath,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.ReadWrite)))
                {
                    formattedOk = GetFormatErateSdf(fi, ref isDry);
                }
            }
            catch (Exception eX)
            {
                LimitedLogger.Log("Error: File reading {0}: {1}", Path.GetFileName(filePath), eX.Message);
                DialogService.Show(eX.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Read the file pre-processed above.
            // ... Format 0 might read ok, but the values for the Critical
            // ... or Multiplier might not be correct in some way.
            if (!formattedOk)
            {
                return;
            }

            try
            {
                // Reset for the file format we just looked at.
                var fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                try
                {
                    // Format 0 has a header line and then a line whose first token is the
                    // active-layer multiplier; an unparsable token keeps the current multiplier.
                    // Thicknesses for this format come per core inside the loop below.
                    if (_module.ErateFormat == 0)
                    {
                        // Current Format.
                        line = fi.ReadLine();

                        // MULTIPLIER has File Revision in it now...
                        fields = _module.ReadLine(fi);

                        // ... So, we have Multiplier on this line only.
                        _module.ControlData.ActiveLayerMultiplier =
                            Parse.ParseFltSafe(fields[0], _module.ControlData.ActiveLayerMultiplier);
                    }
                    else if (_module.ErateFormat == 1 || _module.ErateFormat == 2)
                    {
                        // Formats 1 and 2 put one thickness row, shared by every core, ahead of
                        // the multiplier.
                        line = fi.ReadLine();
                        if (_module.ErateFormat == 2)
                        {
                            // Skip it.
                            // Count all the cores.
                            for (var z = 0; z < _module.ControlData.NumberOfCores; z++)
                            {
                                // Format 2 has one extra line per core between the header and the
                                // thickness row, and these are read and discarded.
                                line = fi.ReadLine();
                            }
                        }

                        fields = _module.ReadLine(fi);
                        // Each of the first KB values is copied into that layer of every core, and
                        // an unparsable value becomes 0. With fewer than KB values nothing is set
                        // and only the error is logged.
                        if (fields.Length >= _model.KB)
                        {
                            for (var K3 = 0; K3 < _model.KB; K3++)
                            {
                                var meters = StringExtensions.ParseTo<float>(fields[K3], 0);

                                for (int ncore = 0; ncore < _module.ControlData.NumberOfCores; ncore++)
                                {
                                    _module.ControlData.Cores[ncore].Layers[K3].Thickness = meters;
                                }
                            }
                        }
                        else
                        {
                            LimitedLogger.Log(ErrorMessage, 2, "Layer Thicknesses");
                        }

                        // Skips the multiplier header, then takes the first token of the next line
                        // as the multiplier.
                        line = fi.ReadLine();
                        fields = _module.ReadLine(fi);
                        _module.ControlData.ActiveLayerMultiplier =
                            Parse.ParseFltSafe(fields[0], _module.ControlData.ActiveLayerMultiplier);
                    }
                    else
                    {
                        // Format 3 carries no multiplier, so it is fixed at 1.
                        _module.ControlData.ActiveLayerMultiplier = 1.0f;
                    }

                    // Core blocks must appear in core order. Exactly NumberOfCores blocks are
                    // read, and each row is expected to hold KB layer values.
                    for (int p = 0; p < _module.ControlData.NumberOfCores; p++)
                    {
                        line = fi.ReadLine();
                        // A missing core header stops the read. The finally block still disposes
                        // the stream, but returning here also skips the closing wet-density pass.
                        if (string.IsNullOrEmpty(line))
                        {
                            LimitedLogger.Log($"UnKnown Format file: {FileName}");
                            fi.Close();
                            return;
                        }

                        // The ID is the second dash-separated piece, so '# Core  1 - A12 -
                        // Critical Shear Stress' gives 'A12'. A header with no dash but containing
                        // '###' uses the whole line with every '#' removed. In any other case the
                        // ID is left unchanged.
                        fields = Regex.Split(line, "-");
                        if (fields.Length > 1)
                        {
                            _module.ControlData.Cores[p].ID = fields[1].Trim();
                        }
                        else if (line.Contains("###"))
                        {
                            _module.ControlData.Cores[p].ID = Regex.Replace(line, "#", "");
                        }

                        fields = _module.ReadLine(fi);
                        // TauCritical is taken from the first KB values; a short row is logged and
                        // leaves the previous values in place.
                        if (fields.Length >= _model.KB)
                        {
                            SedzljCore core = _module.ControlData.Cores[p];
                            for (var K3 = 0; K3 < _model.KB; K3++)
                            {
                                core.Layers[K3].TauCritical = fields[K3].ParseTo<double>();
                            }
                        }
                        else
                        {
                            LimitedLogger.Log(ErrorMessage, p + 1, $"Missing Critical Shear Stress for core: {_module.ControlData.Cores[p].ID}");
                        }

                        // Only format 0 carries a thickness row per core, after its own header
                        // line.
                        if (_module.ErateFormat == 0)
                        {
                            line = fi.ReadLine();
                            fields = _module.ReadLine(fi);
                            if (fields.Length >= _model.KB)
                            {
                                SedzljCore core = _module.ControlData.Cores[p];
                                for (var K3 = 0; K3 < _model.KB; K3++)
                                {
                                    core.Layers[K3].Thickness = fields[K3].ParseTo<double>();
                                }
                            }
                            else
                            {
                                LimitedLogger.Log(ErrorMessage, p + 1, "Layer Thicknesses");
                            }
                        }

                        // Dry Bulk Density KG[M,3]/m^3 - old format dry g / cm^3.
                        line = fi.ReadLine().ToUpper();
                        // Once any core's header names DRY BULK DENSITY, isDry stays true, and the
                        // closing recompute over all cores is skipped. The per-core wet density
                        // further down is still set. A null line here throws and is handled by the
                        // outer catch.
                        if (line.Contains("DRY BULK DENSITY"))
                        {
                            isDry = true;
                        }

                        fields = _module.ReadLine(fi);
                        if (fields.Length >= _model.KB)
                        {
                            SedzljCore core = _module.ControlData.Cores[p];
                            for (var K3 = 0; K3 < _model.KB; K3++)
                            {
                                core.Layers[K3].DryDensity = fields[K3].ParseTo<double>();
                            }
                        }
                        else
                        {
                            LimitedLogger.Log(ErrorMessage, p + 1, $"Missing Bulk Density for core: {_module.ControlData.Cores[p].ID}");
                        }

                        // File Changed to add Water and Sed density (g / cm ^3) after Dry Bulk density.
                        // The Original Format does not have this part.
                        line = fi.ReadLine().ToUpper();
                        // The line just read is the next header. Format 3 ignores it and uses
                        // grain density 2.65 and water density 1.0 g/cm³. Other formats read the
                        // two values only when this header names WATER and SED.
                        if (_module.ErateFormat == 3)
                        {
                            _module.SedDens = 2.65f;
                            _module.ControlData.DensityWater = 1.0f;
                        }
                        else if (line.Contains("WATER") && line.Contains(" SED"))
                        {
                            fields = _module.ReadLine(fi);
                            _module.ControlData.DensityWater = Parse.ParseFltSafe(fields[0], _module.ControlData.DensityWater);
                            _module.SedDens = Parse.ParseFltSafe(fields[1], _module.SedDens);
                            // Grain density outside 1 to 4 is replaced with 2.65, and water
                            // density outside 0.6 to 1.4 with 1.0. SedDens is still in kg/m³ from
                            // the previous core, so a failed parse falls back to a value such as
                            // 2650, which this check turns back into 2.65.
                            if (_module.SedDens > 4.0f || _module.SedDens < 1.0)
                            {
                                _module.SedDens = 2.65f;
                            }

                            if (_module.ControlData.DensityWater > 1.4 || _module.ControlData.DensityWater < 0.6)
                            {
                                _module.ControlData.DensityWater = 1.0f;
                            }

                            // Continue on, read past the Sediment Grain Size Distribution Line.
                            line = fi.ReadLine();
                        }
                        else
                        {
                            // Without a water-and-sediment line, the header just read belongs to
                            // the size distribution, so no extra line is skipped here.
                            _module.SedDens = 2.65f;
                            _module.ControlData.DensityWater = 1.0f;
                        }

                        // The core keeps both densities in g/cm³, while the module's SedDens is
                        // left in kg/m³; for example, 2.65 becomes 2650. The next core sets
                        // SedDens again before it is used.
                        var core1 = _module.ControlData.Cores[p];
                        core1.AvgGrainDensity = _module.SedDens;
                        core1.WaterDens = _module.ControlData.DensityWater;
                        _module.SedDens = _module.SedDens * 1000.0f;

                        // Make sure we have a wet density.
                        for (int K4 = 0; K4 < _model.KB; K4++)
                        {
                            // Wet density is the dry density plus the void fraction 1 - dry/grain.
                            // Example: dry 1.325 and grain 2.65 give a fraction of 0.5 and a wet
                            // density of 1.825.
                            var VV = 1.0 - _module.ControlData.Cores[p].Layers[K4].DryDensity / _module.ControlData.Cores[p].AvgGrainDensity;
                            _module.ControlData.Cores[p].Layers[K4].WetDensity = _module.ControlData.Cores[p].Layers[K4].DryDensity + (float)VV;
                        }

                        // We have to read the size dist. for the next line whether we use it or not.
                        for (int K4 = 0; K4 < _model.KB; K4++)
                        {
                            // Reads one row per layer holding up to ClassCount fractions. Extra
                            // values are ignored, and missing ones keep their previous value. A
                            // null result ends the read the same way a missing core header does.
                            fields = _module.ReadLine(fi);
                            if (fields == null)
                            {
                                LimitedLogger.Log($"UnKnown Format file: {FileName}");
                                fi.Close();
                                return;
                            }

                            SedzljCore core = _module.ControlData.Cores[p];
                            for (var size = 0; size < _module.ClassCount && size < fields.Length; size++)
                            {
                                core.Layers[K4].SizeDistribution[size] = fields[size].ParseTo<double>();
                            }
                        }

                        // Cell(L) = 0   File(L) = KB
                        line = fi.ReadLine();
                        // With NSEDFLUME 1, each shear category has a stress line followed by a
                        // rate row. With 2 or more, each layer has a row of A, N and an optional
                        // maximum rate.
                        if (_model.SedimentBed.NSEDFLUME == 1)
                        {
                            // Number of Shear Stress in this file.
                            if (p == 0)
                            {
                                // The applied stresses are rebuilt from the first core only. Later
                                // cores' stress lines are parsed but not stored, so every core
                                // shares the first core's stress list.
                                _module.ControlData.ShearStressApplied.Clear();
                            }

                            for (var shear = 0; shear < _module.ControlData.NumberShearCategories; shear++)
                            {
                                fields = _module.ReadLine(fi);
                                if (fields == null)
                                {
                                    LimitedLogger.Log($"UnKnown Format file: {FileName}");
                                    fi.Close();
                                    return;
                                }

                                SedzljCore core = _module.ControlData.Cores[p];
                                if (fields.Length != 0)
                                {
                                    var ssr = fields[0].ParseTo<double>();
                                    if (p == 0)
                                    {
                                        // Store for past cores.
                                        _module.ControlData.ShearStressApplied.Add(ssr);
                                    }
                                }
                                else
                                {
                                    LimitedLogger.Log(ErrorMessage, p + 1, $" Shear Stress #{shear + 1}");
                                }

                                fields = _module.ReadLine(fi);
                                if (fields.Length >= _model.KB)
                                {
                                    for (var K3 = 0; K3 < _model.KB; K3++)
                                    {
                                        // Rates are listed from the last layer index down, so file
                                        // column K3 goes to layer KB-1-K3. With KB 3, column 0
                                        // fills layer 2 and column 2 fills layer 0.
                                        var K2 = _model.KB - K3 - 1;
                                        core.Layers[K2].ErosionRates.ErosionRate[shear] = fields[K3].ParseTo<double>();
                                    }
                                }
                                else
                                {
                                    LimitedLogger.Log(ErrorMessage, p + 1, $"Initial Bed Erosion Rates at Shear #{shear + 1}");
                                }
                            }
                        }
                        else if (_model.SedimentBed.NSEDFLUME >= 2.0f)
                        {
                            for (int K4 = 0; K4 < _model.KB; K4++)
                            {
                                fields = _module.ReadLine(fi);
                                if (fields.Length > 1)
                                {
                                    SedzljCore core = _module.ControlData.Cores[p];
                                    core.Layers[K4].ErosionRates.ExpMultiplier = fields[0].ParseTo<double>();
                                    core.Layers[K4].ErosionRates.ExpExponent = fields[1].ParseTo<double>();
                                    // The maximum rate defaults to 10000 unless there is a third
                                    // token other than '!', which starts a trailing note. Rows
                                    // with fewer than two tokens are passed over without a log.
                                    core.Layers[K4].ErosionRates.MaxErosionRate = 10000.0;
                                    if (fields.Length > 2 && fields[2] != "!")
                                    {
                                        core.Layers[K4].ErosionRates.MaxErosionRate = fields[2].ParseTo<double>();
                                    }
                                }
                            }
                        }
                    }

                    // Read Layers Format file (Sediment Layer Thickness)
                    if (_module.ErateFormat == 3)
                    {
                        // Skip the Comment line.
                        line = fi.ReadLine();

                        // Now to get the layer thicknesses.
                        fields = _module.ReadLine(fi);
                        // Format 3 places its shared thickness row after all core blocks, behind
                        // one comment line. Each value goes to that layer of every core, and an
                        // unparsable value throws into the catch below.
                        if (fields.Length >= _model.KB)
                        {
                            for (var K3 = 0; K3 < _model.KB; K3++)
                            {
                                var meters = fields[K3].ParseTo<float>();

                                for (int ncore = 0; ncore < _module.ControlData.NumberOfCores; ncore++)
                                {
                                    _module.ControlData.Cores[ncore].Layers[K3].Thickness = meters;
                                }
                            }
                        }
                        else
                        {
                            LimitedLogger.Log(ErrorMessage, 2, "Layer Thicknesses");
                        }
                    }
                }
                finally
                {
                    fi?.Dispose();
                }
            }
            catch (Exception eX)
            {
                // Second-stage errors are reported here. The wet-density pass below still runs
                // over whatever values were loaded before the error.
                CommonLib.ShowReadWriteFileError(filePath, eX, true);
            }

            // All Files:
            if (!isDry)
            {
                // Calculate from Saturated.
                for (int z = 0; z < _module.ControlData.NumberOfCores; z++)
                {
                    // Unless a dry-density header was seen, wet density is recomputed for every
                    // core with the same formula used in the core loop. This also covers cores the
                    // loop never reached.
                    SedzljCore core = _module.ControlData.Cores[z];
                    for (int K4 = 0; K4 < _model.KB; K4++)
                    {
                        var VV = 1.0 - core.Layers[K4].DryDensity / core.AvgGrainDensity;
                        core.Layers[K4].WetDensity = core.Layers[K4].DryDensity + VV;
                    }
                }
            }
        }

        /// <summary>
        /// ShouldWrite is false, so this method returns at once. The layout below is format 0: a
        /// multiplier header that GetFormatErateSdf recognises, then, for each core, the stress,
        /// thickness, dry-density, water-and-grain, size and erosion blocks.
        /// </summary>
        protected override void WriteCore(string filePath, Enums.InputFormat format)
        {
            if (!ShouldWrite)
            {
                // We should never write to the OE files.
                return;
            }

            // The file name is lower-cased and the file is written in the same directory as the
            // given path.
            using (var fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                fo.WriteLine("# Active Layer Thickness Multiplier  TACTM    [Written by EVRALIX's EE8.2.1 or higher] #");
                fo.WriteLine("{0,10}", _module.ControlData.ActiveLayerMultiplier);

                // ClassCount is set from the model's NSXD before the size rows, and this fixes how
                // many fractions each layer row holds.
                _module.ClassCount = _model.NSXD;

                for (int z = 0; z < _module.ControlData.NumberOfCores; z++)
                {
                    SedzljCore core = _module.ControlData.Cores[z];

                    // The dashes around the ID match how ReadCore takes the second dash-separated
                    // piece as the core ID.
                    fo.WriteLine("# Core {0,2:D} - {1} - Critical Shear Stress TAUTEMP(KB) [dynes/cm^2]  #", z + 1, core.ID);

                    for (var K3 = 0; K3 < _model.KB; K3++)
                    {
                        fo.Write(" {0,9}", core.Layers[K3].TauCritical);
                    }

                    fo.WriteLine();

                    if (_model.SedimentBed.NSEDFLUME == 3)
                    {
                        fo.WriteLine("# Layer Thicknesses  TSED0S[KB] [cm]   NSEDFLUME=3 So Not Used #");
                    }
                    else
                    {
                        fo.WriteLine("# Layer Thicknesses  TSED0S[KB] [cm]              #");
                    }

                    for (var K3 = 0; K3 < _model.KB; K3++)
                    {
                        fo.Write(" {0,9}", core.Layers[K3].Thickness);
                    }

                    fo.WriteLine();

                    if (_model.SedimentBed.NSEDFLUME == 3)
                    {
                        fo.WriteLine("# Dry Bulk Density  BDEN(KB) [g/cm^3]   NSEDFLUME=3 So Not Used #");
                    }
                    else
                    {
                        fo.WriteLine("# Dry Bulk Density  BDEN(KB) [g/cm^3]                 #");
                    }

                    for (var K3 = 0; K3 < _model.KB; K3++)
                    {
                        fo.Write(" {0,9}", core.Layers[K3].DryDensity);
                    }

                    fo.WriteLine();

                    fo.WriteLine("# Water and Sediment Density  [g/cm^3]            #");
                    fo.WriteLine(" {0,9} {1,9}", core.WaterDens, core.AvgGrainDensity);

                    if (_model.SedimentBed.NSEDFLUME == 3)
                    {
                        fo.WriteLine("# Particle Size Distribution  PNEW [percent]   NSEDFLUME=3 So Not Used #");
                    }
                    else
                    {
                        fo.WriteLine("# Particle Size Distribution  PNEW [percent]      #");
                    }

                    for (var K3 = 0; K3 < _model.KB; K3++)
                    {
                        for (int NCA = 0; NCA < _module.ClassCount; NCA++)
                        {
                            fo.Write(" {0,9}", core.Layers[K3].SizeDistribution[NCA]);
                        }

                        fo.WriteLine();
                    }

                    if (_model.SedimentBed.NSEDFLUME == 1)
                    {
                        fo.WriteLine("# Initial Bed Erosion Rates  ERATETEMP(KB,ITBM) by TAULOC(ITBM)  #");

                        for (int ITBM = 0; ITBM < _module.ControlData.NumberShearCategories; ITBM++)
                        {
                            fo.WriteLine("{0,10}", _module.ControlData.ShearStressApplied[ITBM]);

                            // Layers are written from the last index down, the reverse of storage,
                            // which undoes the flip ReadCore applies when reading rates.
                            for (int k = 0; k < _model.KB; k++)
                            {
                                // Back to reverse layers.
                                fo.Write(" {0,12:0.0000e-0}", core.Layers[_model.KB - k - 1].ErosionRates.ErosionRate[ITBM]);
                            }

                            // The stress is repeated after '!' as a trailing note on the rate row.
                            fo.WriteLine("  !{0,6} dynes/cm2", _module.ControlData.ShearStressApplied[ITBM]);
                        }
                    }
                    else
                    {
                        fo.WriteLine("# Initial Bed Erosion Rates A and N for  E=A*tau^N  and Maximum Rate #");
                        for (int k = 0; k < _model.KB; k++)
                        {
                            fo.Write(" {0,14:0.000e-0} {1,14:0.000e-0} {2,14:0.000e-0}", core.Layers[k].ErosionRates.ExpMultiplier, core.Layers[k].ErosionRates.ExpExponent, core.Layers[k].ErosionRates.MaxErosionRate);

                            fo.WriteLine(" ! Bed Layer {0,2}", k + 1);
                        }
                    }
                }
            }
        }
    }
}
