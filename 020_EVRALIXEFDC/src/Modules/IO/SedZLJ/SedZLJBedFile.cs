/*
 * Loads SEDZLJ bed settings from a text file into the SEDZLJ module, the model's sediment module
 * and the sediment bed. ReadCore scans the file one line at a time and uses keywords in each
 * header line to decide how many value lines follow and which fields they fill. ReadValues fetches
 * those value lines through the module's ReadLine and advances a line counter shared with ReadCore
 * for error messages. Per-class sections rely on counts set earlier in the same read (the count
 * section) or elsewhere (ClassCount, NSEDFLUME), so section order in the file matters. A section
 * with too few values is logged and the scan continues, while any exception ends the read and is
 * reported. WriteCore lays out the same sections in read order, but ShouldWrite is fixed false, so
 * it returns at once.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.SedZLJ
{
    /// <summary>
    /// Maps each section of the bed file onto fields of the SEDZLJ module, the model's sediment
    /// module and its sediment bed. Both objects are given at construction and never replaced.
    /// </summary>
    public class SedZLJBedFile : ModuleFileBase
    {
        #region Members

        /// <summary>
        /// Holds the counts and per-class arrays that ReadCore fills, and supplies ReadLine, which
        /// ReadValues uses to fetch value lines.
        /// </summary>
        private readonly SedZLJModule _module;

        /// <summary>
        /// The EFDC model to which this data belongs
        /// </summary>
        private readonly Model _model;

        /// <summary>
        /// Number of lines consumed so far in the current read, counting header lines in ReadCore
        /// and value lines in ReadValues. ReadCore resets it to 0 each time, so a logged error
        /// points at the line just read.
        /// </summary>
        private int _lineNo;

        #endregion

        #region Properties

        /// <summary>
        /// Reading happens only when the module is enabled and the project version is below 13.
        /// ReadCore checks this again itself, so calling it directly while either condition is
        /// false does nothing.
        /// </summary>
        public override bool ShouldRead => _module.Enabled && _model.ProjEEVer < 13;

        /// <summary>
        /// Fixed false, so WriteCore always returns before touching the file.
        /// </summary>
        public override bool ShouldWrite => false;

        public override string FileName => "bed.sdf";

        #endregion

        #region Constructors

        public SedZLJBedFile(SedZLJModule module, Model model) {
            _module = module;
            _model = model;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null result from ReadLine (end of file) becomes an empty array and does not advance
        /// _lineNo. Callers can then test Length without a null check, and the message still names
        /// the last line actually read.
        /// </summary>
        private string[] ReadValues(StreamReader fi)
        {
            var values = _module.ReadLine(fi);

            if (values == null)
            {
                return Array.Empty<string>();
            }

            _lineNo++;
            return values;
        }

        /// <summary>
        /// Builds the tail of a logged error. An empty array reads as end of file and any other
        /// array as a count mismatch; for example, three items with 10 expected gives "expected 10
        /// value(s), found 3.".
        /// </summary>
        private static string Found(string[] items, int expected)
        {
            return items.Length == 0 ? "the file ends here." : $"expected {expected} value(s), found {items.Length}.";
        }

        protected override void ReadCore(string filePath) {
            if (ShouldRead == false) {
                return;
            }

            // Shared by every section check: {0} is _lineNo after the value line was read, and {1}
            // names the section, with the detail from Found.
            const string errorMessage = "Error: Invalid file format bed.sdf. Line #{0} {1}";

            string line;
            string[] items;
            // Set once the first erosion-rates header is handled. A later line with the same
            // keywords then falls through to the remaining checks instead of reading the rate
            // table again.
            bool erateFound = false;

            _lineNo = 0;

            try {
                // FileShare.ReadWrite lets the file open even while another process holds it for
                // writing. The using block disposes the reader on every exit, including the early
                // return from the count section.
                using (var fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                    while (fi.EndOfStream == false) {
                        line = fi.ReadLine();
                        _lineNo++;
                        // Only lines beginning with '#' are uppercased, so keyword matching
                        // ignores case on headers. Any other line that reaches this loop is
                        // matched exactly as written.
                        if (line.StartsWith("#"))
                            line = line.ToUpper();
                        // The control header picks one of four value layouts by the column names
                        // it contains. The four defaults set first remain in place when the chosen
                        // layout has no such column or its value line is too short.
                        if (line.Contains("VAR_BED")) {
                            _module.NEQUIL = 0;
                            _module.ControlData.DepositionFraction = 1;
                            _module.IHTSTRT = 0;
                            _module.ControlData.MinShearDepth = 0.25f;
                            // Checked first, so a header naming SEDSTART, MAXDEPLIM and HPMIN,
                            // like the one WriteCore emits, takes this branch. Here the start time
                            // and interaction timestep come straight from items 4 and 3, and at
                            // least 10 values are required.
                            if (line.Contains("SEDSTART") && line.Contains("HPMIN")) {
                                items = ReadValues(fi);
                                if (items.Length > 9) {
                                    _module.ControlData.CoreField.Icflag = items[0].ParseTo(0);
                                    _model.SedimentModule.ControlData.BedloadOption = items[2].ParseTo(0);
                                    _model.SedimentModule.ControlData.BedInteractionTimestep = items[3].ParseTo(0.0);
                                    _model.SedimentModule.ControlData.SedtranStart = items[4].ParseTo(0.0);
                                    _module.IHTSTRT = items[5].ParseTo(0);
                                    _model.SedimentModule.ControlData.Morphology = items[6].ParseTo(0);
                                    _module.ControlData.WaveOption = items[7].ParseTo(0);
                                    _module.ControlData.DepositionFraction = items[8].ParseTo(0f);
                                    _module.ControlData.MinShearDepth = items[9].ParseTo(0f);
                                } else {
                                    LimitedLogger.Log(errorMessage, _lineNo, $"Bed control parameters: {Found(items, 10)}");
                                }
                            } else if (line.Contains("MAXDEPLIM") && line.Contains("HPMIN")) {
                                items = ReadValues(fi);
                                if (items.Length > 9) {
                                    _module.ControlData.CoreField.Icflag = items[0].ParseTo(0);
                                    _model.SedimentModule.ControlData.BedloadOption = items[2].ParseTo(0);
                                    _module.ISEDDT = items[3].ParseTo(0);
                                    _module.ISEDTIME = items[4].ParseTo(0L);
                                    _module.IHTSTRT = items[5].ParseTo(0);
                                    _model.SedimentModule.ControlData.Morphology = items[6].ParseTo(0);
                                    _module.ControlData.WaveOption = items[7].ParseTo(0);
                                    _module.ControlData.DepositionFraction = items[8].ParseTo(0f);
                                    _module.ControlData.MinShearDepth = items[9].ParseTo(0f);
                                } else {
                                    LimitedLogger.Log(errorMessage, _lineNo, $"Bed control parameters: {Found(items, 10)}");
                                }
                                // The step multiplier is forced to 1, replacing parsed item 3, and
                                // one step lasts RefTimePeriod / NTSPTC. For example,
                                // RefTimePeriod 86400, NTSPTC 1440 and ISEDTIME 1440 give 60 per
                                // step, so SedtranStart = StartTime + 1440 * 60 / 86400.0 =
                                // StartTime + 1 and BedInteractionTimestep = 60.
                                _module.ISEDDT = 1;
                                _model.SedimentModule.ControlData.SedtranStart = _model.JsonInputData.RunControl.Timing.StartTime + (_module.ISEDTIME * (_model.JsonInputData.RunControl.Timing.RefTimePeriod / _model.JsonInputData.RunControl.Timing.NTSPTC) / 86400.0);
                                _model.SedimentModule.ControlData.BedInteractionTimestep = _module.ISEDDT * (_model.JsonInputData.RunControl.Timing.RefTimePeriod / _model.JsonInputData.RunControl.Timing.NTSPTC);
                            } else if (line.Contains("MAXDEPLIM")) {
                                items = ReadValues(fi);
                                if (items.Length > 7) {
                                    _module.ControlData.CoreField.Icflag = items[0].ParseTo(0);
                                    _model.SedimentModule.ControlData.BedloadOption = items[1].ParseTo(0);
                                    _module.NEQUIL = items[2].ParseTo(0);
                                    _module.ISEDTIME = items[4].ParseTo(0L);
                                    _model.SedimentModule.ControlData.Morphology = items[5].ParseTo(0);
                                    _module.ControlData.WaveOption = items[6].ParseTo(0);
                                    _module.ControlData.DepositionFraction = items[7].ParseTo(0f);
                                } else {
                                    LimitedLogger.Log(errorMessage, _lineNo, $"Bed control parameters: {Found(items, 8)}");
                                }
                                // Same conversion as in the branch above, using ISEDTIME from item
                                // 4, or its earlier value when the line was short.
                                _module.ISEDDT = 1;
                                _model.SedimentModule.ControlData.SedtranStart = _model.JsonInputData.RunControl.Timing.StartTime + (_module.ISEDTIME * (_model.JsonInputData.RunControl.Timing.RefTimePeriod / _model.JsonInputData.RunControl.Timing.NTSPTC) / 86400.0);
                                _model.SedimentModule.ControlData.BedInteractionTimestep = _module.ISEDDT * (_model.JsonInputData.RunControl.Timing.RefTimePeriod / _model.JsonInputData.RunControl.Timing.NTSPTC);

                            } else if (line.Contains("ICONSOL")) {
                                items = ReadValues(fi);
                                if (items.Length > 9) {
                                    _module.ControlData.CoreField.Icflag = items[0].ParseTo(0);
                                    _module.ISEDDT = items[1].ParseTo(0);
                                    _model.SedimentModule.ControlData.BedloadOption = items[2].ParseTo(0);
                                    _module.IHTSTRT = items[3].ParseTo(0);
                                    _module.ISEDTIME = items[5].ParseTo(0L);
                                    _module.NCOHSED = items[6].ParseTo(0);
                                    _model.SedimentModule.ControlData.Morphology = items[7].ParseTo(0);
                                    _module.ControlData.WaveOption = items[8].ParseTo(0);
                                    _module.ICONSOL = items[9].ParseTo(0L);
                                } else {
                                    LimitedLogger.Log(errorMessage, _lineNo, $"Bed control parameters: {Found(items, 10)}");
                                }
                                _module.ISEDDT = 1;
                                _model.SedimentModule.ControlData.SedtranStart = _model.JsonInputData.RunControl.Timing.StartTime + (_module.ISEDTIME * (_model.JsonInputData.RunControl.Timing.RefTimePeriod / _model.JsonInputData.RunControl.Timing.NTSPTC) / 86400.0);
                                _model.SedimentModule.ControlData.BedInteractionTimestep = _module.ISEDDT * (_model.JsonInputData.RunControl.Timing.RefTimePeriod / _model.JsonInputData.RunControl.Timing.NTSPTC);
                            }

                            // Runs after any of the layouts, or after none if the header matched
                            // only VAR_BED. When Icflag is 0 and IcConstant is 0, IcConstant
                            // becomes 1, so flag 0 is never left paired with a zero constant.
                            if (_module.ControlData.CoreField.Icflag == 0 && _module.ControlData.CoreField.IcConstant == 0)
                                _module.ControlData.CoreField.IcConstant = 1;
                        }

                        // This count section sets the shear-category and bed-class counts that
                        // size every later ActiveDeposited section. It must therefore come before
                        // those sections in the file.
                        if (line.Contains("ITBM")) {
                            // Takes two or three values: shear categories, NM_SED, and optionally
                            // the bed class count. NSICM takes NM_SED only while it is still 0;
                            // for example, "8 3 4" gives 8 categories, NM_SED 3 and 4 classes, and
                            // NSICM becomes 3 if it was 0.
                            if (line.Contains("NM_SED")) {
                                items = ReadValues(fi);
                                if (items.Length >= 2) {
                                    _module.ControlData.NumberShearCategories = items[0].ParseTo(0);
                                    _module.NM_SED = items[1].ParseTo(0);
                                    if (items.Length > 2) {
                                        _module.ControlData.ActiveDeposited.NumberOfClasses = items[2].ParseTo(0);
                                    }
                                    if (_module.NSICM == 0) {
                                        _module.NSICM = _module.NM_SED;
                                    }
                                }
                            } else {
                                // Without NM_SED in the header, the line holds only the shear
                                // categories and the bed class count, and NM_SED and NSICM are
                                // left untouched.
                                items = ReadValues(fi);
                                if (items.Length > 1) {
                                    _module.ControlData.NumberShearCategories = items[0].ParseTo(0);
                                    _module.ControlData.ActiveDeposited.NumberOfClasses = items[1].ParseTo(0);
                                }
                            }

                            // With fewer than two SEDFlume options and no NSICM, NSEDFLUME is set
                            // to 0 and ReadCore returns at once. Every later section of the file
                            // is left unread and the resizes below never run.
                            if (_model.SedimentBed.NSEDFLUME < 2 && _module.NSICM < 1) {
                                LimitedLogger.Log("No SEDFlume data loaded.  Check BED.SDF file Format.  Deactivating SEDZLJ");
                                _model.SedimentBed.NSEDFLUME = 0;
                                return;
                            }

                            // Resizing uses the counts just read and happens before any per-class
                            // section below is parsed.
                            _module.ResizeArray();
                            _module.ResizeErosionRatesAndCores();
                        } else if (line.Contains("ZBSKIN")) {
                            // The cutoff defaults to 64 whenever this section is present. A value
                            // below 10 from the file is replaced by 64, so 5 becomes 64 while 12
                            // is kept.
                            _module.ControlData.Bedload.SizeCutoff = 64f;
                            if (line.Contains("BEDLOAD")) {
                                items = ReadValues(fi);
                                if (items.Length > 3) {
                                    _module.ControlData.SpecialConditions.FixedSkinFriction = items[0].ParseTo(0f);
                                    _module.ControlData.SpecialConditions.ConstantTau = items[1].ParseTo(0f);
                                    _module.ControlData.Bedload.UseSlopes = items[2].ParseTo(0);
                                    _module.ControlData.Bedload.SizeCutoff = items[3].ParseTo(0f);
                                }

                                if (_module.ControlData.Bedload.SizeCutoff < 10) {
                                    _module.ControlData.Bedload.SizeCutoff = 64f;
                                }
                            } else {
                                // Older three-value form with no cutoff column, so SizeCutoff
                                // stays at the 64 set above.
                                items = ReadValues(fi);
                                if (items.Length > 2) {
                                    _module.ControlData.SpecialConditions.FixedSkinFriction = items[0].ParseTo(0f);
                                    _module.ControlData.SpecialConditions.ConstantTau = items[1].ParseTo(0f);
                                    _module.ControlData.Bedload.UseSlopes = items[2].ParseTo(0);
                                }
                            }
                        } else if (line.Contains("D50")) {
                            // One diameter per class is required. On success, each positive
                            // diameter also gives a computed settling speed, which a settling
                            // section later in the file overwrites.
                            items = ReadValues(fi);
                            if (items.Length >= _module.ClassCount) {
                                double tempD;    // for computing settling velocity
                                for (int i = 0; i < _module.ClassCount; i++) {
                                    _module.Classes[i].EffectiveDiameter = items[i].ParseTo(0f);
                                }

                                _module.SedDens = 2.65f;   // Set Sediment Density (gm/cm^3)
                                _module.ControlData.DensityWater = 1f;  // Set Water Density (gm/cm^3)
                                // DISTAR is reallocated on every D50 section. A class whose
                                // diameter is 0 or less keeps 0 here and keeps whatever
                                // SettlingSpeed it already had.
                                _module.DISTAR = new float[_module.ClassCount];   //For Settling Velocity
                                for (int l = 0; l < _module.ClassCount; l++) {
                                    if (_module.Classes[l].EffectiveDiameter > 0) {
                                        // Example: a diameter of 100 gives 100 / 10000 = 0.01,
                                        // times the cube root of (2.65 / 1 - 1) * 980 / 0.0001 =
                                        // 16,170,000, which is about 252.9. DISTAR is therefore
                                        // about 2.529.
                                        _module.DISTAR[l] = (float)((_module.Classes[l].EffectiveDiameter / 10000) * Math.Pow((((_module.SedDens / _module.ControlData.DensityWater) - 1f) * 980f) / Math.Pow(0.01, 2), 1f / 3f));
                                        // Continuing the example: 0.01 / (100 * 0.0001) = 1, and
                                        // sqrt(25 + 1.2 * 6.395) - 5 is about 0.716. Raising 0.716
                                        // to the power 1.5 gives about 0.606, which is rounded to
                                        // four decimals and stored.
                                        tempD = 0.01 / (_module.Classes[l].EffectiveDiameter * 0.0001) * Math.Pow((Math.Sqrt(25.0 + (1.2 * Math.Pow(_module.DISTAR[l], 2))) - 5.0), 1.5);
                                        _module.Classes[l].SettlingSpeed = (float)Math.Round(tempD, 4);
                                    }
                                }
                            } else {
                                LimitedLogger.Log(errorMessage, _lineNo, $"D50 of sediment classes: {Found(items, _module.ClassCount)}");
                            }
                        } else if (line.Contains("TCRE") || line.Contains("TAUCRS")) {
                            items = ReadValues(fi);
                            if (items.Length >= _module.ClassCount) {
                                for (int k = 0; k < _module.ClassCount; k++) {
                                    _module.Classes[k].Shears.TauCritical = items[k].ParseTo(0f);
                                }
                            } else {
                                LimitedLogger.Log(errorMessage, _lineNo, $"Critical shear for erosion: {Found(items, _module.ClassCount)}");
                            }
                        } else if (line.Contains("TCRSUS") || line.Contains("TCRDPS")) {
                            items = ReadValues(fi);
                            if (items.Length >= _module.ClassCount) {
                                for (int j = 0; j < _module.ClassCount; j++) {
                                    _module.Classes[j].Shears.TauCriticalResusp = items[j].ParseTo(0f);
                                }
                            } else {
                                LimitedLogger.Log(errorMessage, _lineNo, $"Critical shear for suspension: {Found(items, _module.ClassCount)}");
                            }
                        } else if (line.Contains("SPECIFIC GRAVITY")) {
                            items = ReadValues(fi);
                            if (items.Length >= _module.ClassCount) {
                                for (int j = 0; j < _module.ClassCount; j++) {
                                    _module.Classes[j].SpecificGravity = items[j].ParseTo(0f);
                                }
                            } else {
                                LimitedLogger.Log(errorMessage, _lineNo, $"Specific gravity: {Found(items, _module.ClassCount)}");
                            }
                        } else if (line.Contains("DWS") || line.Contains("SETTLING")) {
                            items = ReadValues(fi);
                            int min = Math.Min(items.Length, _module.ClassCount);
                            for (int j = 0; j < min; j++)
                                _module.Classes[j].SettlingSpeed = items[j].ParseTo(0f);
                            // A header containing MM/S marks values given in mm/s, and dividing by
                            // 10 turns them into cm/s; for example, 5 becomes 0.5.
                            if (line.Contains("MM/S")) {
                                for (int j = 0; j < min; j++)
                                    _module.Classes[j].SettlingSpeed /= 10.0;
                            }
                        }

                        // Read only when NSEDFLUME is 2. These are separate checks from the chain
                        // above and below, so one header line can trigger more than one read.
                        // KPART and DIFFCOFF value lines are consumed and not stored.
                        if (_model.SedimentBed.NSEDFLUME == 2) {
                            if (line.Contains("KPART")) {
                                items = ReadValues(fi);
                            }
                            if (line.Contains("DIFFCOFF")) {
                                items = ReadValues(fi);
                            }
                            if (line.Contains("PCONTEMP")) {
                                items = ReadValues(fi);
                                if (items.Length >= _module.ClassCount)
                                {
                                    // The single row of ClassCount values is copied into every one
                                    // of the KB layers, so all layers start with the same values.
                                    _module.PCONTEMP = new float[_model.KB, _module.ClassCount];
                                    for (int k = 0; k < _model.KB; k++) {
                                        for (int j = 0; j < _module.ClassCount; j++)
                                            _module.PCONTEMP[k, j] = items[j].ParseTo(0f);
                                    }
                                }
                            }
                        }

                        // Sized by ActiveDeposited.NumberOfClasses from the count section. A short
                        // line is logged and leaves every bed class unchanged.
                        if (line.Contains("SCND") || line.Contains("SEDIMENT BED SIZE")) {
                            items = ReadValues(fi);
                            if (items.Length >= _module.ControlData.ActiveDeposited.NumberOfClasses) {
                                for (int j = 0; j < _module.ControlData.ActiveDeposited.NumberOfClasses; j++) {
                                    _module.ControlData.ActiveDeposited.Classes[j].EffectiveDiameter = items[j].ParseTo(0f);
                                }
                            } else {
                                LimitedLogger.Log(errorMessage, _lineNo, $"Sediment bed size: {Found(items, _module.ControlData.ActiveDeposited.NumberOfClasses)}");
                            }
                        } else if (line.Contains("TAUCRITE") || (line.Contains("CRITICAL SHEAR") && line.Contains("BED SURFACE"))) {
                            items = ReadValues(fi);
                            if (items.Length >= _module.ControlData.ActiveDeposited.NumberOfClasses) {
                                for (int j = 0; j < _module.ControlData.ActiveDeposited.NumberOfClasses; j++) {
                                    _module.ControlData.ActiveDeposited.Classes[j].TauCritical = items[j].ParseTo(0f);
                                }
                            } else {
                                LimitedLogger.Log(errorMessage, _lineNo, $"Critical shear for erosion of bed surface: {Found(items, _module.ControlData.ActiveDeposited.NumberOfClasses)}");
                            }
                        } else if (erateFound == false && (line.Contains("ERATEND") || line.Contains("EROSION RATES"))) {
                            erateFound = true;
                            // Tabulated form: each class line holds one rate per shear category,
                            // so 8 categories need 8 values on each of the NumberOfClasses lines.
                            if (_model.SedimentBed.NSEDFLUME == 1) {
                                for (int k = 0; k < _module.ControlData.ActiveDeposited.NumberOfClasses; k++) {
                                    items = ReadValues(fi);
                                    if (items.Length >= _module.ControlData.NumberShearCategories) {
                                        for (int j = 0; j < _module.ControlData.NumberShearCategories; j++) {
                                            _module.ControlData.ActiveDeposited.Classes[k].ErosionRates[j] = items[j].ParseTo(0f);
                                        }
                                    } else {
                                        LimitedLogger.Log(errorMessage, _lineNo, $"Erosion rates for bed size class {k + 1} of {_module.ControlData.ActiveDeposited.NumberOfClasses}: {Found(items, _module.ControlData.NumberShearCategories)}");
                                    }
                                }
                            } else if (_model.SedimentBed.NSEDFLUME > 1) {
                                for (int k = 0; k < _module.ControlData.ActiveDeposited.NumberOfClasses; k++) {
                                    items = ReadValues(fi);
                                    if (items.Length >= 2) {
                                        _module.ControlData.ActiveDeposited.Classes[k].ExpMultiplier = items[0].ParseTo(0f);
                                        _module.ControlData.ActiveDeposited.Classes[k].ExpExponent = items[1].ParseTo(0f);
                                        _module.ControlData.ActiveDeposited.Classes[k].MaxErosionRate = 10000f;
                                        // Item 2 becomes the maximum only when more than three
                                        // items are present and it is not "!". Values A, N, M, !,
                                        // 100 use M, while A, N, !, 100 keep 10000.
                                        if (items.Length > 3 && items[2] != "!") {
                                            _module.ControlData.ActiveDeposited.Classes[k].MaxErosionRate = items[2].ParseTo(0f);
                                        }
                                    }
                                    else {
                                        LimitedLogger.Log(errorMessage, _lineNo, $"Erosion rate multiplier and exponent for bed size class {k + 1} of {_module.ControlData.ActiveDeposited.NumberOfClasses}: {Found(items, 2)}");
                                    }
                                }
                            }
                        }
                        else if (line.Contains("DTHICK")) {
                            items = ReadValues(fi);
                        }
                        else if (line.Contains("DBINF")) {
                            items = ReadValues(fi);
                        } else if (line.Contains("DCONR")) {
                            items = ReadValues(fi);
                        }
                        else if (line.Contains("TAUSURF")) {
                            items = ReadValues(fi);
                        }
                    }
                }
            } catch (Exception ex) {
                // Any exception raised while opening or parsing, including one from the module or
                // model calls above, ends the read here. It is passed with the path to
                // ShowReadWriteFileError.
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
            }
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            if (ShouldWrite == false)
            {
                return;
            }

            // ClassCount is reset from the model's NSXD before writing, so the per-class loops
            // below cover NSXD classes.
            _module.ClassCount = _model.NSXD;

            try
            {
                // Writes to the folder of filePath under a lowercased copy of its file name.
                using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    // This header contains SEDSTART, HPMIN and MAXDEPLIM, so ReadCore reads the
                    // next line with the first VAR_BED layout. Its ten columns follow the order
                    // written here, with KB in column 1.
                    sw.WriteLine($"#  VAR_BED  LAYMAX BEDLOAD SEDSTEP SEDSTART IHTSTRT  IMORPH ISWNWAVE MAXDEPLIM   HPMIN  [Written by EVRALIX's EE8.2 or higher] #");
                    sw.WriteLine($"   {_module.ControlData.CoreField.Icflag,7:D} {_model.KB,7:D} {_model.SedimentModule.ControlData.BedloadOption,7:D} {_model.SedimentModule.ControlData.BedInteractionTimestep,7:G4} {_model.SedimentModule.ControlData.SedtranStart,8:G6} {_module.IHTSTRT,7:D} {_model.SedimentModule.ControlData.Morphology,7:D} {_module.ControlData.WaveOption,8:D} {_module.ControlData.DepositionFraction,9:G4} {_module.ControlData.MinShearDepth,7:G4}");

                    sw.WriteLine("#      ITBM     NSICM   Array Parameters  #");
                    // The header has no NM_SED, so ReadCore takes the two-value branch when
                    // reading it back. The first value becomes the shear-category count and the
                    // second the bed class count.
                    sw.WriteLine($" {_module.ITBM,10} {_module.NSICM,9}");

                    // The header contains ZBSKIN and BEDLOAD, so it reads back in the four-value
                    // form; the field widths only add spacing.
                    sw.WriteLine("#    ZBSKIN (>0 sets Zo in [um]) TAUCONST [dynes/cm^2] (> 0 to set constant)  ISSLOPE  BEDLOAD_CUTOFF  #");
                    sw.WriteLine($" {_module.ControlData.SpecialConditions.FixedSkinFriction,10} {_module.ControlData.SpecialConditions.ConstantTau,30} {_module.ControlData.Bedload.UseSlopes,40} {_module.ControlData.Bedload.SizeCutoff,10}");

                    sw.WriteLine("# D50 of Each Size Class D50(NSEDS) [um]                    #");
                    for (int j = 0; j < _module.ClassCount; j++)
                        sw.Write($" {_module.Classes[j].EffectiveDiameter,9}");
                    sw.WriteLine();

                    sw.WriteLine("# Critical Shear for Erosion TCRE(NSEDS) [dynes/cm^2]       #");
                    for (int j = 0; j < _module.ClassCount; j++)
                        sw.Write($" {_module.Classes[j].Shears.TauCritical,9}");
                    sw.WriteLine();

                    sw.WriteLine("# Critical Shear for Suspension TCRSUS(NSEDS) [dynes/cm^2]  #");
                    for (int j = 0; j < _module.ClassCount; j++)
                        sw.Write($" {_module.Classes[j].Shears.TauCriticalResusp,9}");
                    sw.WriteLine();

                    // The header contains DWS and CM/S but not MM/S, so these values read back
                    // unscaled. They overwrite the speeds ReadCore computes from the D50 line
                    // written above.
                    sw.WriteLine("# Settling Velocities DWS(NSEDS) [cm/s] or Option if < 0    #");
                    for (int j = 0; j < _module.ClassCount; j++)
                        sw.Write($" {_module.Classes[j].SettlingSpeed,9:G6}");
                    sw.WriteLine();

                    #region Sediment Bed Size and Properties

                    sw.WriteLine("# Sediment Bed Size SCND [um]                                      #");
                    for (int j = 0; j < _module.ControlData.ActiveDeposited.NumberOfClasses; j++)
                        sw.Write($" {_module.ControlData.ActiveDeposited.Classes[j].EffectiveDiameter,9}");
                    sw.WriteLine();

                    sw.WriteLine("# Critical Shear for Erosion of Bed Surface TAUCRITE  [dynes/cm^2] #");
                    for (int j = 0; j < _module.ControlData.ActiveDeposited.NumberOfClasses; j++)
                        sw.Write($" {_module.ControlData.ActiveDeposited.Classes[j].TauCritical,9}");
                    sw.WriteLine();

                    #endregion

                    #region Erosion Rates

                    // Each form matches what ReadCore expects for the same NSEDFLUME value. Every
                    // line ends with "!" and the class diameter, which sits after the values
                    // ReadCore reads in the tabulated form.
                    if (_model.SedimentBed.NSEDFLUME == 1) {
                        sw.WriteLine("# Erosion Rates for Active and Deposited Layers ERATEND [cm/s]     #");
                        for (int j = 0; j < _module.ControlData.ActiveDeposited.NumberOfClasses; j++) {
                            for (int i = 0; i < _module.ControlData.NumberShearCategories; i++) {
                                sw.Write($" {_module.ControlData.ActiveDeposited.Classes[j].ErosionRates[i],9:E2}");
                            }
                            sw.WriteLine($" ! {_module.ControlData.ActiveDeposited.Classes[j].EffectiveDiameter,5}   microns");
                        }
                    }
                    else if (_model.SedimentBed.NSEDFLUME > 1) {
                        sw.WriteLine("# Erosion Rates Multiplier (A), Exponent (N) and Maximum Erosion Rate for Active and Deposited Layers    #");
                        for (int j = 0; j < _module.ControlData.ActiveDeposited.NumberOfClasses; j++) {
                            // The custom format "0.000e-0" writes three decimals and an exponent
                            // that shows a sign only when negative, so 0.001234 becomes 1.234e-3
                            // and 10000 becomes 1.000e4.
                            sw.Write($" {_module.ControlData.ActiveDeposited.Classes[j].ExpMultiplier,14:0.000e-0} {_module.ControlData.ActiveDeposited.Classes[j].ExpExponent,14:0.000e-0} {_module.ControlData.ActiveDeposited.Classes[j].MaxErosionRate,14:0.000e-0}");
                            sw.WriteLine($" ! {_module.ControlData.ActiveDeposited.Classes[j].EffectiveDiameter,5}   microns");
                        }
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
            }
        }
        #endregion
    }
}
