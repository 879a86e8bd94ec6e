/*
 * Loads a model's starting state from restart text files and carries those files into a
 * continuation run. ReadMainRestart takes the version from the header's third token, then
 * per-constituent flags and, in newer files, a line of layer counts. It then walks one block of
 * lines per cell, reading or skipping records in a fixed order, so one misread line shifts every
 * later value. ReadMainRestart and UpdateContinuationVersion write the version into the run's
 * restart options, and the temperature readers check that version, so one of those two must run
 * before them. Smaller helpers read the header date or version, resolve a continuation path and
 * copy files forward.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.RunControl;

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Keeps the restart options through its ControlData base and the velocity arrays filled by
    /// ReadMainRestart; EutrophicationLoaded reports whether the last main read applied the
    /// eutrophication block.
    /// </summary>
    public class Restart : ControlDataContainer<Restart_Options>
    {
        public int ISLOG;

        /// <summary>
        /// Indexed [component][cell][k]. ReadMainRestart sizes it to 3 by LC by KC and fills
        /// components 0 and 1 from the first two per-cell profile records; this class never writes
        /// component 2.
        /// </summary>
        public float[][][] ICVel;

        /// <summary>
        /// Versions are compared as plain numbers, so 1300 here is the 13.00 named in the comments.
        /// At or above it, CopyRestartSet does not copy sedbed_hot.sdf.
        /// </summary>
        public const double VersionWithBedInRestart = 1300d;

        /// <summary>
        /// At or above this value, ReadMainRestart probes for the flat layer-count line, always
        /// expects the HDF record and looks for the eutrophication block. It has the same value as
        /// VersionWithBedInRestart, but the two are tested separately.
        /// </summary>
        public const double VersionWithWQInRestart = 1300d;

        /// <summary>
        /// Matched case-insensitively against each line after its leading blanks are trimmed, so
        /// indented markers are found too.
        /// </summary>
        private const string EutrophicationMarker = "C HOTSTART: EUTROPHICATION";

        /// <summary>
        /// Reset to false at the start of every ReadMainRestart call; set to true only when the
        /// eutrophication block stored at least one in-grid row.
        /// </summary>
        public bool EutrophicationLoaded { get; private set; }

        /// Copies the restart, hot-start, temperature and bed restart files
        /// forward into a continuation folder.

        public static void CopyRestartSet(string sourceFolder, string targetFolder, double restartVersion)
        {
            // Each listed file that exists is copied with overwrite on; missing files are skipped
            // without a message.
            foreach (var name in new[] { "restart.inp", "rstwd.inp", "temp.rst", "tempb.rst" })
            {
                var src = Path.Combine(sourceFolder, name);
                if (File.Exists(src)) File.Copy(src, Path.Combine(targetFolder, name), true);
            }

            // From version 13.00 the restart carries the bed itself; an older restart keeps it
            // in its own sedbed_hot.sdf, which is copied beside the restart.
            if (restartVersion >= VersionWithBedInRestart)
                return;
            // Reached only when restartVersion is below 1300, so a version of 0 from a missing or
            // unreadable header also brings the bed file forward.
            var bedFile = Path.Combine(sourceFolder, "sedbed_hot.sdf");
            if (File.Exists(bedFile))
            {
                File.Copy(bedFile, Path.Combine(targetFolder, "sedbed_hot.sdf"), true);
                LimitedLogger.Log("Copied {0} forward: the restart file is version {1}, which predates the bed being carried in the restart stream.", "sedbed_hot.sdf", restartVersion);
            }
        }

        /// the last date of the simulation of the restart file

        public double GetLastDate(string fileName)
        {
            var currentString = "";                    //  string used for reading file

            // A missing file returns 0, the same result as a data line with fewer than two tokens,
            // so callers cannot tell the two cases apart.
            if (!File.Exists(fileName))
            {
                LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!");
                return (0f);
            }


            try
            {

                using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {

                    // Stops at the first line that is non-empty and does not start with a
                    // Parse.Comments character, or at end of stream; at end of stream the last
                    // line read is kept even if it is blank or a comment.
                    do
                    {
                        currentString = fi.ReadLine().Trim();

                    } while (!fi.EndOfStream && (string.IsNullOrEmpty(currentString) || Parse.Comments.Contains(currentString[0])));

                }

            }
            catch (Exception E)
            {
                // After the error dialog, parsing goes on with whatever line was last read. If
                // nothing was read, the empty string splits to one token and 0 is returned.
                CommonLib.ShowReadWriteFileError(fileName, E);
            }
            // Splits on runs of whitespace or commas. For example, '5 1234.5 1300' gives three
            // tokens and returns 1234.5, the second one.
            var stringItems = Regex.Split(currentString, @"[\s,]+");

            if (stringItems.Length >= 2)
                return (Parse.ParseDblSafe(stringItems[1], 0, ""));

            return (0);


        }

        /// <summary>
        /// the version number of the restart file
        /// </summary>
        /// <returns></returns>
        public double GetVersion(string fileName)
        {

            if (!File.Exists(fileName))
            {
                LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!");
                return (0f);
            }

            var currentString = ""; //  string used for reading file

            try
            {
                using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Only the first line is used, with no comment skipping, unlike GetLastDate;
                    // an empty file yields an empty string and so version 0.
                    currentString = (fi.ReadLine() ?? "").Trim();
                }
            }
            catch (Exception E)
            {
                CommonLib.ShowReadWriteFileError(fileName, E);
                return (0);
            }

            var stringItems = Regex.Split(currentString, @"[\s,]+");

            // The version is the third token: '5 1234.5 1300' returns 1300, while a header with
            // only two tokens returns 0.
            if (stringItems.Length > 2)
                return (Parse.ParseDblSafe(stringItems[2], 0, ""));

            return (0);

        }

        /// Resolves a restart file reference against the run folder: an empty reference returns an
        /// empty path, a rooted path is used as is, a path with a folder is joined to the work folder,
        /// and a bare file name is looked up under #output\.

        public static string ResolveContinuationFile(string workPath, string pathname)
        {
            // Null and whitespace-only references both become empty and return an empty path.
            var p = (pathname ?? "").Trim();
            if (p.Length == 0)
                return "";
            if (Path.IsPathRooted(p))
                return p;
            // Either separator counts, so 'run1/restart.out' is joined to workPath while a bare
            // 'restart.out' goes under the #output folder.
            if (p.IndexOfAny(new[] { '\\', '/' }) >= 0)
                return Path.Combine(workPath, p);
            // For example, workPath 'work' and 'restart.out' give 'work\#output\restart.out'.
            return Path.Combine(workPath, "#output\\", p);
        }

        /// Reads the version of the continuation file a restart read targets and stores it in the model's
        /// Restart options. An empty path reads as version 0.

        public void UpdateContinuationVersion(Model model, string workPath)
        {
            // If any link in this chain is null, the options stay unchanged.
            var restartOption = model?.JsonInputData?.RunControl?.RestartOptions;
            if (restartOption == null)
                return;

            var fileRestart = ResolveContinuationFile(workPath, restartOption.Path);
            // A resolved path that does not exist, or that fails to open, also stores 0, through
            // GetVersion's own fallbacks.
            restartOption.Version = fileRestart.Length == 0 ? 0 : GetVersion(fileRestart);
        }

        /// <summary>
        /// Returns true once every cell block, and the eutrophication block when it applies, has
        /// been read. Returns false for a null model, a missing file, a user declining after a
        /// negative depth, or any exception; exceptions are reported with the reader's line number.
        /// Each parse is given the array's current value as its fallback argument, so a token that
        /// does not parse leaves the earlier value in place.
        /// </summary>
        public bool ReadMainRestart(Model model, string fileName)
        {
            // Set again by the eutrophication loader when the restart carries that state
            EutrophicationLoaded = false;

            if (model == null)
                return false;

            // For a missing file, the read and bathymetry flags are cleared both here and in the
            // run options, and the stored version becomes 0. The temperature readers skip only at
            // version 720 or above, so the version does not stop them afterwards.
            if (!File.Exists(fileName))
            {
                IODiagnostic.Instance.SetText("Warning: The file <" + fileName + "> does not exist! Setting ISRESTI = 0.");

                ControlData.Read = false;
                ControlData.BathyOverwrite = false;
                var ro = model.JsonInputData?.RunControl?.RestartOptions;
                if (ro != null)
                {
                    ro.Read = false;
                    ro.BathyOverwrite = false;
                    ro.Version = 0;
                }
                return false;
            }


            var currentString = "";
            // Nine flags from the second header line. Index 1 gates salinity, 2 temperature, 3
            // tracers, 4 a skipped pair of lines, 5 water-quality classes, 6 cohesive and 7
            // non-cohesive sediment, and 8 the eutrophication block; index 0 is not tested later
            // in this method.
            var nRest = new int[9];

            var countBadHDepth = 0;
            // These counts start from the model's configuration and change only when a flat
            // layer-count line is found in the header.
            var tracerClassCount = model.TracerModule.ClassCount;
            var wqClassCount = model.ChemFate.ClassCount;
            var cohSedLayerCount = model.SedimentModule.SedOrg.CohesiveClassCount;
            var cohSedCfg = cohSedLayerCount;
            var nonCohSedLayerCount = model.SedimentModule.SedOrg.NonCohesiveClassCount;
            var zljLayerCount = model.SedimentModule.SedZLJ.ClassCount;
            var zljCfg = zljLayerCount;
            var isFlat = false;
            // Holds a line that was read while probing for the flat count line but turned out to
            // belong to the first cell, so the cell loop uses it instead of reading ahead.
            string pendingClassLine = null;

            // Sized before the file is opened, so ICVel has its 3 by LC by KC shape even when the
            // read fails.
            ArrayResize.Resize3D(ref ICVel, 3, model.Grid.LC, model.Grid.KC);


            // Declared outside the using block so the catch can still read LineNumber.
            TrackingStreamReader fi = null;
            try
            {
                IODiagnostic.Instance.SetText("Reading Restart Files");

                // INPUT INITIAL CONDITIONS FROM RESTART FILE
                double versionNum = 0;

                using (fi = new TrackingStreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    currentString = fi.ReadLine().Trim();

                    var stringItems = Regex.Split(currentString, @"[\s,]+"); // Split line into strings
                    long.TryParse(stringItems[0], out long IS);
                    // Without a third token versionNum stays 0, and the old-format branch below
                    // builds the flags from the model.
                    if (stringItems.Length > 2)
                        versionNum = Parse.ParseDblSafe(stringItems[2], versionNum, "");

                    var ro = model.JsonInputData?.RunControl?.RestartOptions;
                    // Stored before any cell is parsed, so the version is kept even if the read
                    // fails later.
                    if (ro != null)
                        ro.Version = versionNum;

                    if (versionNum >= 720)
                    {
                        currentString = fi.ReadLine();       // for version >=7.20 only

                        stringItems = Regex.Split(currentString.Trim(), @"[\s,]+"); // Split line into strings

                        // Needs at least nine tokens; a shorter flag line throws, which the catch
                        // turns into a false return.
                        for (var constInd = 0; constInd < 9; constInd++)
                            nRest[constInd] = Parse.ParseInt(stringItems[constInd], nRest[constInd], "");

                        if (versionNum >= VersionWithWQInRestart)
                        {
                            // Flat per-constituent layer counts, after NRest (version >= 13.00).
                            // A line that does not parse as seven integers belongs to the first cell,
                            // so it is kept for the cell loop and the counts fall back to the model.
                            currentString = fi.ReadLine();
                            var flat = Regex.Split(currentString.Trim(), @"[\s,]+");
                            // For example, '3 21 1 1 2 0 0' has seven integer tokens and is taken
                            // as counts, while a cell line starting '1.25 0.83' fails int.TryParse
                            // on its first token and is held back.
                            isFlat = flat.Length >= 7 && flat.Take(7).All(t => int.TryParse(t, out _));
                            if (isFlat)
                            {
                                // The token order is tracer, water-quality, cohesive, cohesive
                                // config, non-cohesive, ZLJ and ZLJ config.
                                tracerClassCount = Parse.ParseInt(flat[0], tracerClassCount, "");
                                wqClassCount = Parse.ParseInt(flat[1], wqClassCount, "");
                                cohSedLayerCount = Parse.ParseInt(flat[2], cohSedLayerCount, "");
                                cohSedCfg = Parse.ParseInt(flat[3], cohSedCfg, "");
                                nonCohSedLayerCount = Parse.ParseInt(flat[4], nonCohSedLayerCount, "");
                                zljLayerCount = Parse.ParseInt(flat[5], zljLayerCount, "");
                                zljCfg = Parse.ParseInt(flat[6], zljCfg, "");
                            }
                            else
                            {
                                pendingClassLine = currentString;
                            }
                        }
                    }
                    else // old restart files
                    {
                        // Old files have no flag line. Index 0 comes from ControlData.Read and the
                        // others from each constituent's Restart.InFlag; an index with no control
                        // or no restart setting stays 0.
                        for (var constInd = 0; constInd < 9; constInd++)
                        {
                            var con = model.GetConstituentControl(constInd);
                            if (con != null)
                            {
                                if (constInd == 0)
                                    nRest[constInd] = (ControlData.Read ? 1 : 0);
                                else if (con.Restart != null)
                                    nRest[constInd] = (int)con.Restart.InFlag;
                            }
                        }
                    }


                    // The configured cohesive count is NSED, or NSED plus NSND when ZLJ sediment
                    // is on. Cohesive groups at or beyond it are read but not stored.
                    var nSedLayCfg = model.NSED;
                    if (model.SedimentModule.IsSedZLJ)
                        nSedLayCfg = model.NSED + model.NSND;

                    // The layer counts the load loops walk, read from restarts with the flat layout;
                    // otherwise those keep the counts from the model's own inputs.
                    var nwqvRestarted = isFlat ? System.Math.Max(1, wqClassCount) : model.ChemFate.ClassCount;
                    // For example, flat counts with ZLJ on and zljLayerCount 4 walk four cohesive
                    // groups per cell. With ZLJ off and a cohesive count of 0, the Max still walks
                    // one; the ZLJ branch has no such floor.
                    var nSedLayCohesiveLoaded = isFlat
                        ? (model.SedimentModule.IsSedZLJ ? zljLayerCount : System.Math.Max(1, cohSedLayerCount))
                        : nSedLayCfg;
                    var nSedLayNonCohesiveLoaded = isFlat ? System.Math.Max(1, nonCohSedLayerCount) : model.NSND;

                    // Set from the fast-settling count line, which is read only in the first cell,
                    // and reused for every later cell.
                    var fastCohesiveCount = 0;

                    // 1st do for LAYER = L=1 to L=L
                    for (var layer = 0; layer < model.Grid.LC; layer++)
                    {
                        // Only the first cell can take the held line; clearing it right after
                        // makes every later cell read fresh.
                        currentString = pendingClassLine ?? fi.ReadLine();
                        pendingClassLine = null;
                        stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                        var isWaveBottomStreamPresent = true;
                        // Before 1300, a first cell line with fewer than six tokens means the HDF
                        // record is absent for this cell; from 1300 on it is always expected.
                        if (versionNum < VersionWithWQInRestart && stringItems.Length < 6)
                            isWaveBottomStreamPresent = false;

                        float layerLen;
                        float depth;
                        if (!ControlData.Read)
                        {
                            layerLen = Parse.ParseFltSafe(stringItems[0], model.Grid.Cells[layer].Depth, "");
                            depth = Parse.ParseFltSafe(stringItems[1], 0, "");
                        }
                        else
                        {
                            layerLen = Parse.ParseFltSafe(stringItems[0], model.Grid.Cells[layer].Depth, "");
                            depth = Parse.ParseFltSafe(stringItems[1], 0, "");
                        }
                        // Only the first negative value raises the prompt; later ones are counted
                        // silently. Choosing No returns false, and the using block closes the
                        // file.
                        if (layerLen < 0 || depth < 0)
                        {
                            countBadHDepth += 1;
                            if (countBadHDepth == 1)
                            {
                                var result = DialogService.Show("Bad RESTART:  Water Depth is < 0 at L = " + layer + "  Continue Loading Restart File?", "", MessageBoxButtons.YesNo);
                                if (result == DialogResult.No)
                                    return (false);
                            }
                        }

                        currentString = fi.ReadLine();
                        stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                        var windSpeedFactorX = Parse.ParseFltSafe(stringItems[0], 0, "");
                        var windSpeedFactorY = Parse.ParseFltSafe(stringItems[1], 0, "");
                        var windShearStress = Parse.ParseFltSafe(stringItems[2], 0, "");
                        var dyerCoefficient = Parse.ParseFltSafe(stringItems[3], 0, "");

                        // Files above version 1000 carry an extra five-token record here, which
                        // must be consumed to keep later records aligned.
                        if (versionNum > 1000)
                        {
                            currentString = fi.ReadLine();
                            stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                            var lineI = Parse.ParseInt(stringItems[0], 0, "");
                            var lineJ = Parse.ParseInt(stringItems[1], 0, "");
                            var lineFlag = Parse.ParseInt(stringItems[2], 0, "");
                            var lineValue1 = Parse.ParseFltSafe(stringItems[3], 0, "");
                            var lineValue2 = Parse.ParseFltSafe(stringItems[4], 0, "");
                        }

                        currentString = fi.ReadLine();
                        stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                        // Only the first KC tokens are used; with fewer tokens the index runs past
                        // the array, and the catch reports it as a read error.
                        for (var k = 0; k < model.Grid.KC; k++)
                        {
                            ICVel[0][layer][k] = Parse.ParseFltSafe(stringItems[k], ICVel[0][layer][k], "");
                        }

                        // The record between the two stored velocity profiles is consumed without
                        // parsing.
                        currentString = fi.ReadLine(); // VZ  FOR K=1  To K=KS
                        currentString = fi.ReadLine();
                        stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                        for (var k = 0; k < model.Grid.KC; k++)
                        {
                            ICVel[1][layer][k] = Parse.ParseFltSafe(stringItems[k], ICVel[1][layer][k], "");
                        }

                        // Six fixed records are skipped by count; adding or removing any of these
                        // reads shifts every field after it.
                        currentString = fi.ReadLine(); // HDG
                        currentString = fi.ReadLine(); // SEDG
                        currentString = fi.ReadLine(); // HTAUB
                        currentString = fi.ReadLine(); // ERCB
                        currentString = fi.ReadLine(); // taubd
                        currentString = fi.ReadLine(); // mper

                        // From 1200 on, one record is always skipped, then HDF if present, then
                        // three more only when the model's vertical closure option is above 0. The
                        // file must have been written with a matching closure setting for the
                        // counts to line up.
                        if (versionNum >= 1200) //restart version 12.00 and greater
                        {
                            currentString = fi.ReadLine(); // Ava, Dva, petpice and petpicee, etc.

                            if (isWaveBottomStreamPresent)
                                currentString = fi.ReadLine(); // HDF

                            if (model.HydroModule.ControlData.Turbulence.Vertical.Closure.Option > 0)
                            {
                                currentString = fi.ReadLine(); //UUUTTAVER
                                currentString = fi.ReadLine(); //VVVTTAVER
                                currentString = fi.ReadLine(); //WWWTTAVER
                            }
                        }
                        if (versionNum >= 720)
                        {
                            // The ice record is present only for versions from 720 and only when
                            // IceOption exceeds 2.
                            if (model.TempModule.ControlData.Ice.IceOption > 2)
                            {
                                // CICECOVER
                                currentString = fi.ReadLine();  //Save CICECOVER
                            }
                        }

                        // 2nd do for CONSTITUENT loop
                        if (nRest[1] == 1) // restart salinity
                        {
                            // When flagged, the salinity line is always consumed but stored only
                            // if salinity is on; the line after it is skipped either way.
                            currentString = fi.ReadLine();

                            if (model.IsSalinityOn)
                            {
                                stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                                for (var k = 0; k < model.Grid.KC; k++)
                                {
                                    model.SaltModule.IC[0][layer][k] = Parse.ParseFltSafe(stringItems[k], model.SaltModule.IC[0][layer][k], "");
                                }
                            }
                            currentString = fi.ReadLine(); // SAN
                        }

                        if (nRest[2] > 0) // restart temperature
                        {
                            // Version >= 7.20
                            if (versionNum >= 720)
                            {
                                // From 720 on, the line starts with one bed value, so water values
                                // start at token 1: with KC 3, tokens 1 to 3 fill k 0 to 2.
                                currentString = fi.ReadLine();

                                if (model.IsTemperatureOn)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                                    // TBed may be unallocated; its token is then ignored, but the
                                    // water values still start at token 1.
                                    if (model.AtmModule.TBed != null)
                                        model.AtmModule.TBed[0][layer] = Parse.ParseFltSafe(stringItems[0], model.AtmModule.TBed[0][layer], "");

                                    for (var k = 0; k < model.Grid.KC; k++)
                                    {
                                        model.TempModule.IC[0][layer][k] = Parse.ParseFltSafe(stringItems[k + 1], model.TempModule.IC[0][layer][k], "");
                                    }
                                }

                            }
                            // Version < 7.20
                            else
                            {
                                // Older lines have no leading bed token. For those versions,
                                // ReadTempbRestart and ReadTempRestart are the readers that do not
                                // skip.
                                currentString = fi.ReadLine();

                                if (model.IsTemperatureOn)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                                    for (var k = 0; k < model.Grid.KC; k++)
                                    {
                                        model.TempModule.IC[0][layer][k] = Parse.ParseFltSafe(stringItems[k], model.TempModule.IC[0][layer][k], "");
                                    }
                                }

                            }

                            currentString = fi.ReadLine(); //TVA

                        }

                        // 3rd do for (ncopy=3; ncopy <= (3 + ntlen - 1); ncopy++)// restart tracers
                        if (nRest[3] > 0)
                        {
                            // Walks the file's tracer count, which can exceed the model's; extra
                            // classes are consumed and dropped. Each class takes two lines.
                            for (var conReadIndex = 0; conReadIndex < tracerClassCount; conReadIndex++)
                            {
                                currentString = fi.ReadLine();

                                if (model.TracerModule.Enabled && conReadIndex < model.TracerModule.ClassCount)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                                    for (var k = 0; k < model.Grid.KC; k++)
                                    {
                                        model.TracerModule.Classes[conReadIndex].InitialConditions.Data.Values[layer][k] = Parse.ParseFltSafe(stringItems[k], model.TracerModule.Classes[conReadIndex].InitialConditions.Data.Values[layer][k], "");
                                    }
                                }

                                currentString = fi.ReadLine(); // Ant2
                            }
                        }

                        // 4th do for (ncopy=14; ncopy <= 14; ncopy++)
                        if (nRest[4] > 0)
                        {
                            // Both lines are consumed only to stay aligned.
                            currentString = fi.ReadLine(); // ANT3
                            currentString = fi.ReadLine(); // NTS3
                        } //nRest[4]

                        // 5th do for (ncopy=15; ncopy <= (15+ntlen3-1); ncopy++) // wq constituent main loop
                        if (nRest[5] > 0)
                        {
                            // Each class takes four lines: KB bed values, KC water values, then
                            // two skipped lines. Classes are stored only when ChemFate is enabled
                            // and the index is below its class count.
                            for (var constInd = 0; constInd < nwqvRestarted; constInd++)
                            {
                                var constituentBulkRecord = model.ChemFate.Enabled && constInd < model.ChemFate.ClassCount;

                                currentString = fi.ReadLine();
                                if (constituentBulkRecord)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                                    for (var i = 0; i < model.KB; i++)
                                    {
                                        // The cast throws if a class is not a BedWaterColumnClass,
                                        // and the catch then reports a read error.
                                        var WQ = (BedWaterColumnClass)model.ChemFate.Classes[constInd];
                                        WQ.InitialConditionsBed.Data.Values[layer][i] = Parse.ParseFltSafe(stringItems[i], WQ.InitialConditionsBed.Data.Values[layer][i], "");
                                    }
                                }

                                currentString = fi.ReadLine();
                                if (constituentBulkRecord)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                                    for (var i = 0; i < model.Grid.KC; i++)
                                    {
                                        var WQ = (BedWaterColumnClass)model.ChemFate.Classes[constInd];
                                        WQ.InitialConditionsWater.Data.Values[layer][i] = Parse.ParseFltSafe(stringItems[i], WQ.InitialConditionsWater.Data.Values[layer][i], "");
                                    }
                                }

                                currentString = fi.ReadLine(); // SEDFCW
                                currentString = fi.ReadLine(); // SEDFCB
                            }

                        } //nRest[5]
                        // 6th do for (int ncopy = (15 + ntlen3); ncopy <= (15 + ntlen3 + ncs - 1); ncopy++) of cohesive sediment
                        if (nRest[6] > 0)
                        {
                            // Each cohesive group uses the same four-line pattern as the
                            // water-quality classes; storage stops at nSedLayCfg even if the file
                            // holds more groups.
                            for (var cohSedLayer = 0; cohSedLayer < nSedLayCohesiveLoaded; cohSedLayer++)
                            {
                                var sedimentLoopRecord = (model.IsSedimentOn) && cohSedLayer < nSedLayCfg;
                                // bottom chemistry
                                currentString = fi.ReadLine();
                                if (sedimentLoopRecord)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                                    for (var k = 0; k < model.KB; k++)
                                    {
                                        model.SedimentModule.MassIC[cohSedLayer][layer][k] = Parse.ParseFltSafe(stringItems[k], model.SedimentModule.MassIC[cohSedLayer][layer][k], "");
                                    }
                                }
                                // water chemistry
                                currentString = fi.ReadLine();
                                if (sedimentLoopRecord)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                                    for (var k = 0; k < model.Grid.KC; k++)
                                    {
                                        model.SedimentModule.IC[cohSedLayer][layer][k] = Parse.ParseFltSafe(stringItems[k], model.SedimentModule.IC[cohSedLayer][layer][k], "");
                                    }
                                }
                                currentString = fi.ReadLine(); // SEDFCW
                                currentString = fi.ReadLine(); // SEDFCB
                            }

                            // In flat files the fast-settling block exists when the configured ZLJ
                            // count exceeds the ZLJ layer count, for example 6 against 4.
                            // Otherwise it is assumed when both prop-wash fast settings are
                            // positive.
                            var readCohFast = false;
                            if (isFlat)
                            {
                                readCohFast = zljCfg > zljLayerCount;
                            }
                            else
                            {
                                readCohFast = (model.PropWash.ControlData.Parms.FastMultiplier > 0) && (model.PropWash.ControlData.Parms.FractionFast > 0);
                            }

                            if (readCohFast)
                            {
                                // The count line appears only in the first cell. For example,
                                // values 3 and 5 give two pairs of skipped lines in every cell,
                                // and a reversed pair is clamped to 0.
                                if (layer == 0)
                                {
                                    currentString = fi.ReadLine();                   // NSEDS NSEDS2
                                    var fastCounts = Regex.Split(currentString.Trim(), @"[\s,]+");
                                    if (fastCounts.Length < 2)
                                        throw new InvalidDataException("Expected the 'NSEDS NSEDS2' fast settling marker but found <" + currentString.Trim() + ">");
                                    fastCohesiveCount = System.Math.Max(0, Parse.ParseInt(fastCounts[1], 0, "") - Parse.ParseInt(fastCounts[0], 0, ""));
                                }

                                for (var fastClass = 0; fastClass < fastCohesiveCount; fastClass++)
                                {
                                    fi.ReadLine(); // SEDS
                                    fi.ReadLine(); // SEDS2
                                }
                            }
                        }
                        if (nRest[7] > 0)
                        {
                            // 7th do for (ncopy=(15+ntlen3+ncs); ncopy <= (15+ntlen3+ncs+nsn-1); ncopy++) of sand
                            for (var nonCohSedLayer = 0; nonCohSedLayer < nSedLayNonCohesiveLoaded; nonCohSedLayer++)
                            {
                                // Non-cohesive rows sit after the NSED cohesive rows in MassIC and
                                // IC, at index NSED plus n, and are stored only while n is below
                                // NSND.
                                var sedimentLoopRecord = (model.IsSedimentOn) && nonCohSedLayer < model.NSND;
                                // bottom chemistry
                                currentString = fi.ReadLine();
                                if (sedimentLoopRecord)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                                    for (var k = 0; k < model.KB; k++)
                                    {
                                        model.SedimentModule.MassIC[model.NSED + nonCohSedLayer][layer][k] = Parse.ParseFltSafe(stringItems[k], model.SedimentModule.MassIC[model.NSED + nonCohSedLayer][layer][k], "");
                                    }
                                }
                                // water chemistry
                                currentString = fi.ReadLine();
                                if (sedimentLoopRecord)
                                {
                                    stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                                    for (var k = 0; k < model.Grid.KC; k++)
                                    {
                                        model.SedimentModule.IC[model.NSED + nonCohSedLayer][layer][k] = Parse.ParseFltSafe(stringItems[k], model.SedimentModule.IC[model.NSED + nonCohSedLayer][layer][k], "");
                                    }
                                }
                                currentString = fi.ReadLine(); // SEDFSW
                                currentString = fi.ReadLine(); // SEDFSB
                            }
                        }
                        // The bed-structure lines follow whenever either sediment type was
                        // flagged, whether or not sediment is on in the model.
                        if ((nRest[6] > 0) || (nRest[7] > 0))
                        {
                            // 8th do for (ncopy=(15+ntlen3+ncs+nsn); ncopy <= (15+ntlen3+ncs+nsn+1); ncopy++)  // update core thickness
                            currentString = fi.ReadLine();
                            if (model.IsSedimentOn)
                            {
                                stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                                for (var i = 0; i < model.KB; i++)
                                {
                                    // TopLayerIC becomes one past the highest index with positive
                                    // thickness: thicknesses 0.2, 0.1, 0 give 2. If none is
                                    // positive, TopLayerIC keeps its earlier value.
                                    model.SedimentModule.ThicknessIC[layer][i] = Parse.ParseFltSafe(stringItems[i], model.SedimentModule.ThicknessIC[layer][i], "");
                                    if (model.SedimentModule.ThicknessIC[layer][i] > 0)
                                        model.SedimentModule.TopLayerIC[layer] = i + 1;
                                }
                            }

                            // SED3H1 is skipped, and the VDH1 line read next supplies the void
                            // ratios.
                            currentString = fi.ReadLine(); // SED3H1
                            currentString = fi.ReadLine(); // VDH1
                            if (model.IsSedimentOn)
                            {
                                stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");
                                for (var i = 0; i < model.KB; i++)
                                {
                                    model.SedimentModule.VoidRatioIC[layer][i] = Parse.ParseFltSafe(stringItems[i], model.SedimentModule.VoidRatioIC[layer][i], "");
                                }
                            }
                            currentString = fi.ReadLine(); // PORSED
                        }
                    } // layer = 1 to LA
                    // Reads on from the reader's position after the last cell. It needs version
                    // 1300 or later, flag 8 set and water quality on.
                    if ((versionNum >= VersionWithWQInRestart) && (nRest[8] > 0) && model.IsWaterQualityOn)
                    {
                        EutrophicationLoaded = ReadEutrophicationBlock(model, fi);
                    }
                } // using
                return (true);
            }
            catch (Exception E)
            {
                // The line number shows how far the reader got before the failure, which helps
                // find the record where alignment was lost.
                var lineInfo = (fi == null) ? "" : " (line " + fi.LineNumber + ")";
                IODiagnostic.Instance.SetText("Error when reading the file <" + fileName + ">" + lineInfo + ". " + E.Message);
                CommonLib.ShowReadWriteFileError(fileName, E);
                return (false);
            }
        }

        /// Reads the eutrophication state appended after the main restart data; finding
        /// nothing there leaves the initial conditions as they are.

        static bool ReadEutrophicationBlock(Model model, TextReader fi)
        {
            // Lines before the marker are discarded. Reaching end of stream without finding it
            // returns false with nothing changed, and no later line can be read.
            string line;
            while ((line = fi.ReadLine()) != null)
                if (line.TrimStart().StartsWith(EutrophicationMarker, StringComparison.OrdinalIgnoreCase))
                    break;
            if (line == null)
                return false;

            var WQ = model.WQModule;

            // The initialisation constants authored with the state
            var stringItems = Regex.Split(fi.ReadLine()?.Trim() ?? "", @"[\s,]+");
            // With fewer than three tokens the current WQI1 to WQI3 values stay as they are.
            if (stringItems.Length >= 3)
            {
                WQ.WQI1 = Parse.ParseDblSafe(stringItems[0], WQ.WQI1, "");
                WQ.WQI2 = Parse.ParseDblSafe(stringItems[1], WQ.WQI2, "");
                WQ.WQI3 = Parse.ParseDblSafe(stringItems[2], WQ.WQI3, "");
            }

            // Skipped line before the rows
            fi.ReadLine();

            // Expects at most LC times KC rows after the skipped line.
            var cellCount = model.Grid.LC;
            var layerCount = model.Grid.KC;
            var wqv = WQ.NWQV;

            // Only IC is restored
            ArrayResize.Resize3D(ref WQ.IC, wqv, cellCount, layerCount);

            var loaded = 0;
            // Taken from the first row only, and used just for the width warning.
            var columnCount = -1;

            // Stops early at end of file or at a row with fewer than three tokens, so a trailing
            // blank line ends the block.
            for (var row = 0; row < cellCount * layerCount; row++)
            {
                var rowText = fi.ReadLine();
                if (rowText == null)
                    break;
                stringItems = Regex.Split(rowText.Trim(), @"[\s,]+");
                // Need the index columns plus at least one value column
                if (stringItems.Length < 3)
                    break;
                if (columnCount < 0)
                    columnCount = stringItems.Length - 2;

                // The first token minus 2 and the second minus 1 give the zero-based i and j, so a
                // row starting '2 1' maps to cell 0, layer 0. Rows outside the grid are read but
                // not counted.
                var i = Parse.ParseInt(stringItems[0], 0, "") - 2;
                var j = Parse.ParseInt(stringItems[1], 0, "") - 1;

                if (i >= 0 && i < cellCount && j >= 0 && j < layerCount)
                {
                    // The token walk is capped at the model's constituent count and the row's width.
                    var last = System.Math.Min(wqv, stringItems.Length - 2);
                    // For example, a row with 20 value columns against an NWQV of 22 fills
                    // constituents 0 to 19 and leaves the other two as they were.
                    for (var nw = 0; nw < last; nw++)
                        WQ.IC[nw][i][j] = Parse.ParseFltSafe(stringItems[nw + 2], WQ.IC[nw][i][j], "");
                    loaded++;
                }
            }

            if (columnCount >= 0 && columnCount != wqv)
                LimitedLogger.Log("Warning: The restart file carries {0} eutrophication constituents but the model has {1}. Columns were mapped by position.", columnCount, wqv);

            // Repeated rows for the same cell each count toward loaded, so the total can match
            // even when some cells were never set.
            if (loaded != cellCount * layerCount)
                LimitedLogger.Log("Warning: The restart file assigned eutrophication values to {0} of {1} cells/layers.", loaded, cellCount * layerCount);

            // With no in-grid rows, IWQICI is left unchanged and false is returned, although IC
            // was already resized.
            if (loaded == 0)
                return false;

            WQ.IWQICI = 2; // IC(NW,L,K) = initial concentration, loaded from the restart file
            return true;
        }



        /// RESTART OPTION READ  TEMP.RST OR TEMPB.RST OR ENDLAKE.RST
        public void ReadTempbRestart(Model model, string fileName) // this works for file tempb.rst by default
        {
            if (model == null)
                return;

            // Skipped unless temperature is on and the stored restart version is below 720,
            // because newer main restarts carry bed temperature themselves.
            if (!model.IsTemperatureOn || model.JsonInputData.RunControl.RestartOptions.Version >= 720)
                return;

            if (!File.Exists(fileName))
            {
                IODiagnostic.Instance.SetText("Warning: The file <" + fileName + "> does not exist! Skipping.");

                return;
            }

            var currentString = "";

            try
            {

                using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {

                    // One line per cell. The first three tokens are skipped and the rest fill
                    // TBed[i] for i below KBH: '5 3 1 12.1 11.8' with KBH 2 sets TBed[0] to 12.1
                    // and TBed[1] to 11.8.
                    for (var layer = 0; layer < model.Grid.LC; layer++)
                    {
                        currentString = fi.ReadLine();
                        var stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                        // The token bound stops a short line from indexing past its end. A file
                        // with fewer than LC lines throws on the null line, and the catch reports
                        // it, keeping the cells already read.
                        for (var i = 0; i < model.KBH && i < stringItems.Length - 3; i++)
                        {
                            model.AtmModule.TBed[i][layer] = Parse.ParseFltSafe(stringItems[3 + i], model.AtmModule.TBed[i][layer], "");
                        }
                    }
                }
            }
            catch (Exception E)
            {
                IODiagnostic.Instance.SetText("Error when reading the file <" + fileName + ">. " + E.Message);
                CommonLib.ShowReadWriteFileError(fileName, E);
            }

        }

        /// RESTART OPTION READ TEMPERITURE TEMP.RST or temp.rst or ENDLAKE.RST
        public void ReadTempRestart(Model model, string fileName) // this works for file temp.rst and enddlake.rst by default
        {
            if (model == null)
                return;

            // Same gate as ReadTempbRestart: the read happens only for restart versions below 720
            // with temperature on.
            if (!model.IsTemperatureOn || model.JsonInputData.RunControl.RestartOptions.Version >= 720)
                return;

            if (!File.Exists(fileName))
            {
                IODiagnostic.Instance.SetText("Warning: The file <" + fileName + "> does not exist! Skipping.");
                return;
            }

            var currentString = "";

            try
            {

                using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // One line per cell; tokens from index 3 on fill k 0 up to KC or the token
                    // count, whichever is smaller.
                    for (var layer = 0; layer < model.Grid.LC; layer++)
                    {
                        currentString = fi.ReadLine();
                        var stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                        for (var k = 0; k < model.Grid.KC && k < stringItems.Length - 3; k++)
                        {
                            model.TempModule.IC[0][layer][k] = Parse.ParseFltSafe(stringItems[3 + k], model.TempModule.IC[0][layer][k], "");
                        }
                    }

                }

            }
            catch (Exception E)
            {
                IODiagnostic.Instance.SetText("Error when reading the file <" + fileName + ">. " + E.Message);
                CommonLib.ShowReadWriteFileError(fileName, E);
            }

        }

        /// RESTART OPTION READ SALINITY SAL.RST or SAL.RST or ENDLAKE.RST
        public void ReadSalilityRestart(Model model, string fileName) // this works for file sal.rst and enddlake.rst by default
        {
            if (model == null)
                return;

            // Unlike the temperature readers there is no version gate, so this file is read
            // whenever salinity is on and the file exists.
            if (!model.IsSalinityOn)
                return;

            if (!File.Exists(fileName))
            {
                IODiagnostic.Instance.SetText("Warning: The file <" + fileName + "> does not exist! Skipping.");
                return;
            }

            var currentString = "";

            try
            {
                using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Same layout as temp.rst: three leading tokens skipped, then one value per k.
                    // A shortage of lines is reported by the catch.
                    for (var layer = 0; layer < model.Grid.LC; layer++)
                    {
                        currentString = fi.ReadLine();
                        var stringItems = Regex.Split(currentString.Trim(), @"[\s,]+");

                        for (var k = 0; k < model.Grid.KC && k < stringItems.Length - 3; k++)
                        {
                            model.SaltModule.IC[0][layer][k] = Parse.ParseFltSafe(stringItems[3 + k], model.SaltModule.IC[0][layer][k], "");
                        }
                    }
                }
            }
            catch (Exception E)
            {
                IODiagnostic.Instance.SetText("Error when reading the file <" + fileName + ">. " + E.Message);
                CommonLib.ShowReadWriteFileError(fileName, E);
            }
        }
    }

}
