/*
 * Reads and writes mhk.inp, the marine hydrokinetic control data held in the module's ControlData.
 * ReadCore clears the device types and skips comment lines. It then reads one control line, one
 * line per device type, and, after skipping one line, a line of four turbulence coefficients.
 * WriteCore emits the same layout with '*' comments, so a written file reads back into the same
 * fields. Writing happens only when legacy input files are enabled in the settings.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.Modules.IO.MHK;

public class MHKFile : ModuleFileBase
{
    private readonly MHKModule _module;
    private readonly Model _model;

    public override string FileName => "mhk.inp";
    public override bool ShouldWrite => Settings.WriteLegacyInputFiles;

    public MHKFile(MHKModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    protected override void ReadCore(string filePath)
    {
        String line;
        string[] words;
        int intValue;
        int blockCount = 0;
        float floatValue;
        var data = _module.ControlData;

        // Device types are cleared before parsing, so a file with no control line leaves an empty
        // list while control and coefficient values keep their earlier values.
        data.DeviceTypes.Clear();
        using (var sr = new StreamReader(filePath))
        {
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine();
                // Lines starting with C, * or ! are comments. The first other line is the control
                // line. The count together with the break below means only one block is ever
                // parsed.
                if (!line.StartsWith("C") && !line.StartsWith("*") && !line.StartsWith("!") && blockCount == 0)
                {
                    blockCount++;
                    // Fields are split on runs of whitespace or commas, so "4, 1 0,2" gives four
                    // words.
                    words = Regex.Split(line.Trim(), @"[\s,]+");
                    var n = 0;
                    // The control line needs at least four fields, otherwise n stays 0 and no
                    // device lines are read. When the first word is not an integer, NumberOfTypes
                    // is set to 0. Each flag is set only when its word parses as an integer.
                    if (words.Length > 3)
                    {
                        if (Int32.TryParse(words[0], out intValue)) n = intValue;
                        data.Control.NumberOfTypes = n;
                        if (Int32.TryParse(words[1], out intValue)) data.Control.PowerCurveFlag = intValue;
                        if (Int32.TryParse(words[2], out intValue)) data.Control.UpstreamVelocityFlag = intValue;
                        if (Int32.TryParse(words[3], out intValue)) data.Control.OutputFlag = intValue;
                    }

                    // Exactly n lines follow the control line, one per device type. Each takes its
                    // name from the text after '!', or defaults to "Device k", where k is the
                    // 1-based type number.
                    for (var i = 0; i < n; i++)
                    {
                        line = sr.ReadLine();
                        intValue = line.IndexOf("!");
                        string description;
                        if (intValue > 0)
                        {
                            description = line.Substring(intValue + 1).Trim();
                            line = line.Substring(0, intValue - 1);
                        }
                        else
                        {
                            description = string.Format("Device {0}", i + 1);
                        }

                        words = Regex.Split(line.Trim(), @"[\s,]+");
                        // A device line needs eleven fields, and shorter lines are dropped. TypeId
                        // still follows the line position, so ids can have gaps. Fields are parsed
                        // with the invariant culture, so the decimal point is '.'. A field that
                        // does not parse leaves that property as the new object set it.
                        if (words.Length > 10)
                        {
                            var mhkType = new EVRALIX.Data.InputDataModels.MarineHydrokinetic.MarineHydrokineticDeviceType()
                            {
                                TypeId = i + 1,
                                Name = description
                            };
                            if (float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.Device.Width = floatValue;
                            if (float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.SupportStructure.Width = floatValue;
                            if (float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.Device.BottomOffset = floatValue;
                            if (float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.SupportStructure.BottomOffset = floatValue;
                            if (float.TryParse(words[4], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.Device.TopOffset = floatValue;
                            if (float.TryParse(words[5], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.SupportStructure.TopOffset = floatValue;
                            if (float.TryParse(words[6], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.Device.ThrustCoeff = floatValue;
                            if (float.TryParse(words[7], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.SupportStructure.DragCoeff = floatValue;
                            if (float.TryParse(words[8], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.Device.CutInVelocity = floatValue;
                            if (float.TryParse(words[9], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.Device.CutOutVelocity = floatValue;
                            if (float.TryParse(words[10], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) mhkType.Device.DevicesPerCell = floatValue;
                            data.DeviceTypes.Add(mhkType);
                        }

                    }

                    // The first read skips the line after the device lines, which is the comment
                    // line the writer puts before the coefficients. The second read takes BetaP,
                    // BetaD, Ce4 and blockage ratio, each set only when four fields exist and it
                    // parses.
                    line = sr.ReadLine();
                    line = sr.ReadLine();
                    words = Regex.Split(line.Trim(), @"[\s,]+");
                    if (words.Length > 3)
                    {
                        if (float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) data.TurbulenceCoefficients.BetaP = floatValue;
                        if (float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) data.TurbulenceCoefficients.BetaD = floatValue;
                        if (float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) data.TurbulenceCoefficients.Ce4 = floatValue;
                        if (float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue)) data.TurbulenceCoefficients.BlockageRatio = floatValue;
                    }
                    // The break ends the file loop after this block, so lines after the
                    // coefficients are never read.
                    break;
                }

            }
        }
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        var md = _module.ControlData;

        using StreamWriter sw = new StreamWriter(filePath);
        sw.WriteLine("*  MHK.INP file, Generated by EVRALIX's EFDC+ EXPLORER:  " + _model.JsonInputData.VersionId.EemsVersion);
        sw.WriteLine("*");
        sw.WriteLine("*  NMHKTYPE  : the number of MHK types");
        sw.WriteLine("*  NFLAGPWR  : a flag to indicate power curve calculation type (1=calculate from ~cube of velocity, 2=user-defined power curve)");
        sw.WriteLine("*  UPSTREAM  : a flag to indicate if you use the velocity in the cell of the MHK (0) or upstream of it (1)");
        sw.WriteLine("*  OUTPUTFLAG: output flag");
        sw.WriteLine("*");
        sw.WriteLine("*  If NFLAGPWR=1 then input NMHKTYPE lines of the following variables:");
        sw.WriteLine("*  WIDTHMHK  : the width of MHK device type");
        sw.WriteLine("*  WIDTHSUP  : the width of MHK support structure type");
        sw.WriteLine("*  BOFFMHK   : the bottom offset of the MHK device type (how far from the bottom)");
        sw.WriteLine("*  BOFFSUP   : the bottom offset of the MHK support structure type");
        sw.WriteLine("*  TOFFMHK   : the top offset of the MHK device type");
        sw.WriteLine("*  TOFFSUP   : the top offset of the MHK support structure type");
        sw.WriteLine("*  CTMHK     : the thrust coefficient of MHK device type");
        sw.WriteLine("*  CDSUP     : the coefficient of power dissipation of MHK support structure type");
        sw.WriteLine("*  VMINCUT   : the minimum velocity cut-in for MHK device type power curve");
        sw.WriteLine("*  VMAXCUT   : the maximum velocity cut-out for MHK device type power curve");
        sw.WriteLine("*  DENMHK    : the number of MHK devices in a cell");
        sw.WriteLine("*");
        sw.WriteLine("*  If NFLAGPWR=2 then input NMHKTYPE entries of the following variables:");
        sw.WriteLine("*  NPWRCRV   : the number of points on user-defined power curve, by device type");
        sw.WriteLine("*  VPWRCRV   : the velocity value on user-defined power curve");
        sw.WriteLine("*  PPWRCRV   : the corresponding power dissipation value on user-defined power curve");
        sw.WriteLine("*");
        sw.WriteLine("* NMHKTYPE NFLAGPWR UPSTREAM OUTPUTFLAG");
        sw.WriteLine("*   (-)       (-)     (-)        (-)");
        sw.WriteLine("* WIDTHMHK WIDTHSUP BOFFMHK BOFFSUP TOFFMHK TOFFSUP CTMHK CDSUP VMINCUT VMAXCUT DENMHK");
        sw.WriteLine("*   (m)      (m)      (m)     (m)     (m)     (m)    (-)   (-)   (m/s)   (m/s)    (-)");
        // The written type count is MHKCount, and the loop below indexes DeviceTypes with it.
        // MHKCount must therefore not exceed the list length, or the indexer throws.
        sw.WriteLine("    {0,7} {1,7} {2,7} {3,7}", _module.MHKCount, md.Control.PowerCurveFlag, md.Control.UpstreamVelocityFlag, md.Control.OutputFlag);

        for (var i = 0; i < _module.MHKCount; i++)
        {
            var mhk = md.DeviceTypes[i];
            // Field order matches the reader's words[0] to words[10]. The name follows '!' so the
            // reader takes it as the description.
            sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "    {0,7} {1,7} {2,7} {3,7} {4,7} {5,7} {6,7} {7,7} {8,7} {9,7} {10,7} ! {11}",
                mhk.Device.Width,
                mhk.SupportStructure.Width,
                mhk.Device.BottomOffset,
                mhk.SupportStructure.BottomOffset,
                mhk.Device.TopOffset,
                mhk.SupportStructure.TopOffset,
                mhk.Device.ThrustCoeff,
                mhk.SupportStructure.DragCoeff,
                mhk.Device.CutInVelocity,
                mhk.Device.CutOutVelocity,
                mhk.Device.DevicesPerCell,
                mhk.Name));
        }

        // This is the line the reader skips before parsing the coefficients. Removing it, or
        // adding lines before the coefficient line, would shift what the reader parses.
        sw.WriteLine("* BETAMHK_P BETAMHK_D CE4MHK PBCOEF   [Turbulence coefficients that can be tuned for calibration (Rethore et al 2009; Katul et al 2004)]");
        sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "    {0,7} {1,7} {2,7} {3,7}",
            md.TurbulenceCoefficients.BetaP,
            md.TurbulenceCoefficients.BetaD,
            md.TurbulenceCoefficients.Ce4,
            md.TurbulenceCoefficients.BlockageRatio));
        // The end marker is never parsed, because the reader stops after the coefficient line.
        sw.WriteLine("****  END OF DATA  **************");
    }


}
