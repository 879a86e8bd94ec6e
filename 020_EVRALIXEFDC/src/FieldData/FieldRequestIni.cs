/*
 * Maps a FieldRequest to and from key=value entries of one INI section. Read looks up ParameterID
 * first, hands the view options to ReadOptions, then layers the toggles, I/J/K windows, blanking
 * and clip values on top with `with` copies. Each writer pairs Write with WriteOptions in the same
 * split, for both an IniFile and a raw StreamWriter, emitting the same keys in the same order. The
 * layer-option/level pair goes through VerticalMode in both directions, so reading needs the
 * caller's VerticalDomain.
 */
namespace EVRALIX.EFDC.FieldData;

using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

/// <summary>
/// INI section-key serialization of <see cref="FieldRequest"/>.
/// <para>
/// The section/key names match the saved project files. Each method does
/// the obvious one thing — <see cref="Read"/> parses a section,
/// <see cref="Write(IniFile,string,FieldRequest)"/> emits one
/// (via <see cref="FieldRequest.LegacyLayerOption"/> for the int/level
/// pair). The two writer flavours (<see cref="IniFile"/> and
/// <see cref="StreamWriter"/>) share one key set behind two
/// key-emission backends.
/// </para>
/// </summary>
public static class FieldRequestIni
{
    /// <summary>
    /// These strings are the persisted key names; Read and both writers share them, so renaming one
    /// breaks loading of previously saved sections.
    /// </summary>
    private const string KeyParameterId = "ParameterID";
    private const string KeyLevel = "Level";
    private const string KeyClassOption = "ClassIdx";
    private const string KeyLayerOption = "VerAgg";
    private const string KeyStationId = "StnId";
    private const string KeyBlockTimeId = "BlockId";
    private const string KeyToxicOption = "ToxOpt";
    private const string KeyWqOption = "WQOption";
    private const string KeyDoCutoff = "DOCutoff";
    private const string KeyTimeLen = "TimeLen";
    private const string KeyTimeOption = "TimeOpt";
    private const string KeyBlanking = "ClippingOptions";
    private const string KeyI1 = "I1";
    private const string KeyI2 = "I2";
    private const string KeyJ1 = "J1";
    private const string KeyJ2 = "J2";
    private const string KeyK1 = "K1";
    private const string KeyK2 = "K2";
    private const string KeyLowerClip = "LowerClipValue";
    private const string KeyUpperClip = "UpperClipValue";

    /// <summary>
    /// Used for both reading and writing the average-cells flag, so the two directions stay
    /// symmetric.
    /// </summary>
    private const string KeyAverageCellsWrite = "AvgCells";

    /// <summary>
    /// Sentinel meaning "no limit": passing it as maxClasses or maxLayers skips that clamp, and it
    /// is also the fallback upper bound of each index window.
    /// </summary>
    public const int NoClamp = int.MaxValue;

    /// <summary>
    /// Reads one request section. <paramref name="domain"/> is the
    /// layer's vertical domain, needed to decode
    /// <see cref="FieldRequest.Vertical"/> from the legacy
    /// option/level pair.
    /// </summary>
    public static FieldRequest? Read(
        IniFile fi,
        string section,
        VerticalDomain domain,
        int maxClasses = NoClamp,
        int maxLayers = NoClamp)
    {
        Parameters id = (Parameters)fi.ReadInteger(section, KeyParameterId, 0);
        // A section whose ParameterID decodes to Parameters.none yields null instead of a request,
        // so callers can treat it as empty.
        if (id == Parameters.none)
        {
            return null;
        }

        // Fresh defaults supply the fallbacks below, e.g. OrthogonalityPositive reads as true when
        // its key is absent.
        FieldRequest defaults = new FieldRequest();
        FieldRequest fieldRequest = ReadOptions(fi, section, defaults, id, domain, maxClasses, maxLayers);

        // `with` copies the option fields just decoded by ReadOptions;
        // only the section-level toggles/windows are spelled out here.
        fieldRequest = fieldRequest with
        {
            UseIce = fi.ReadBoolean(section, "UseIce", defaults.UseIce),
            OrthogonalityPositive = fi.ReadBoolean(section, "OrthogonalityPositive", defaults.OrthogonalityPositive),
            AverageCells = fi.ReadBoolean(section, KeyAverageCellsWrite, false),

            IWindow = new IndexWindow(fi.ReadInteger(section, KeyI1, 0), fi.ReadInteger(section, KeyI2, NoClamp)),
            JWindow = new IndexWindow(fi.ReadInteger(section, KeyJ1, 0), fi.ReadInteger(section, KeyJ2, NoClamp)),
            KWindow = new IndexWindow(fi.ReadInteger(section, KeyK1, 0), fi.ReadInteger(section, KeyK2, NoClamp)),

            Blanking = fi.ReadInteger(section, KeyBlanking, 0),
            Clip = new ValueClip(
                (float)fi.ReadDouble(section, KeyLowerClip, 0d),
                (float)fi.ReadDouble(section, KeyUpperClip, 0d)),
        };

        // Absent clip keys give a (0, 0) ValueClip rather than the record's ValueClip.None
        // initializer.
        return fieldRequest;
    }

    /// <summary>
    /// Reads just the "which map / how to view it" options of a section
    /// — the dialog-shared subset, used by <see cref="Read"/>.
    /// </summary>
    public static FieldRequest ReadOptions(
        IniFile fi,
        string section,
        FieldRequest? request,
        Parameters id,
        VerticalDomain domain,
        int maxClasses = NoClamp,
        int maxLayers = NoClamp)
    {
        // Legacy option clamps; NoClamp disables them.
        int classOption = fi.ReadInteger(section, KeyClassOption, 0);
        // The layer option is the legacy integer that VerticalMode decodes together with the level
        // and domain.
        int layerOption = fi.ReadInteger(section, KeyLayerOption, 0);

        // Class options above maxClasses reset to 0, except for zResidual and the three pH
        // parameters, which keep theirs; e.g. maxClasses 5 and ClassIdx 7 for another parameter
        // gives 0. A value equal to the limit is kept.
        if (maxClasses != NoClamp && id != Parameters.zResidual && id != Parameters.pH1 && id != Parameters.pH2 && id != Parameters.pHBase && classOption > maxClasses)
        {
            classOption = 0;
        }

        // Only pHBase is exempt from the layer clamp; any other layer option greater than
        // maxLayers falls back to 0.
        if (maxLayers != NoClamp && id != Parameters.pHBase && layerOption > maxLayers)
        {
            layerOption = 0;
        }

        // Level is read as a double and narrowed to float before decoding the vertical mode.
        double written = fi.ReadDouble(section, KeyLevel, 0d);

        // Fields not set below keep their values from the supplied request, or from a new default
        // request when it is null.
        FieldRequest output = (request ?? new FieldRequest()) with
        {
            ParameterId = id,
            Vertical = VerticalMode.FromLegacyLayerOption(layerOption, domain, (float)written),
            ClassOption = classOption,

            WQOption = fi.ReadInteger(section, KeyWqOption, 0),
            DOCutoff = fi.ReadInteger(section, KeyDoCutoff, 0),

            ToxicOption = fi.ReadInteger(section, KeyToxicOption, 0),
            TimeOption = fi.ReadInteger(section, KeyTimeOption, 0),
            TimeLen = (float)fi.ReadDouble(section, KeyTimeLen, 0d),

            StationId = fi.ReadInteger(section, KeyStationId, 0),
            BlockTimeId = fi.ReadInteger(section, KeyBlockTimeId, 0),
        };

        return output;
    }

    /// <summary>Writes a full request section to an ini document.</summary>
    public static void Write(IniFile fi, string section, FieldRequest request)
    {
        // Only the keys written here and in WriteOptions are stored; request fields without a key,
        // such as Tolerance, Interpolate or CellSubset, do not survive a Write/Read round trip.
        fi.WriteInteger(section, KeyParameterId, (int)request.ParameterId);
        WriteOptions(fi, section, request);

        fi.WriteBoolean(section, "UseIce", request.UseIce);
        fi.WriteBoolean(section, "OrthogonalityPositive", request.OrthogonalityPositive);
        fi.WriteBoolean(section, KeyAverageCellsWrite, request.AverageCells);

        fi.WriteInteger(section, KeyI1, request.IWindow.First);
        fi.WriteInteger(section, KeyI2, request.IWindow.Last);
        fi.WriteInteger(section, KeyJ1, request.JWindow.First);
        fi.WriteInteger(section, KeyJ2, request.JWindow.Last);
        fi.WriteInteger(section, KeyK1, request.KWindow.First);
        fi.WriteInteger(section, KeyK2, request.KWindow.Last);

        fi.WriteInteger(section, KeyBlanking, request.Blanking);
        fi.WriteDouble(section, KeyLowerClip, request.Clip.Lower);
        fi.WriteDouble(section, KeyUpperClip, request.Clip.Upper);
    }

    /// <summary>Writes the dialog-shared option subset of a section.</summary>
    public static void WriteOptions(IniFile fi, string section, FieldRequest request)
    {
        // A null Vertical writes layer option 0 and level 0, matching the fallbacks of
        // LegacyLayerOption and the level expression below.
        fi.WriteInteger(section, KeyLayerOption, request.LegacyLayerOption());
        fi.WriteFloat(section, KeyLevel, request.Vertical?.Level ?? 0f);
        fi.WriteInteger(section, KeyClassOption, request.ClassOption);

        fi.WriteInteger(section, KeyStationId, request.StationId);
        fi.WriteInteger(section, KeyBlockTimeId, request.BlockTimeId);

        fi.WriteInteger(section, KeyToxicOption, request.ToxicOption);
        fi.WriteInteger(section, KeyWqOption, request.WQOption);
        fi.WriteInteger(section, KeyDoCutoff, (int)request.DOCutoff);

        fi.WriteFloat(section, KeyTimeLen, request.TimeLen);
        fi.WriteInteger(section, KeyTimeOption, request.TimeOption);
    }

    /// <summary>
    /// <see cref="StreamWriter"/>-sectioned variant of
    /// <see cref="Write(IniFile,string,FieldRequest)"/> for the legacy
    /// monolithic export files.
    /// </summary>
    public static void Write(StreamWriter fo, FieldRequest request)
    {
        // Writes only key=value lines and no section header, so the caller must have emitted the
        // header before calling this.
        fo.WriteLine("{0}={1}", KeyParameterId, (int)request.ParameterId);
        WriteOptions(fo, request);

        // Booleans go through the writer's default formatting, so they appear as True or False
        // text.
        fo.WriteLine("{0}={1}", "UseIce", request.UseIce);
        fo.WriteLine("{0}={1}", "OrthogonalityPositive", request.OrthogonalityPositive);
        fo.WriteLine("{0}={1}", KeyAverageCellsWrite, request.AverageCells);

        // Window bounds are written as stored, so an open window writes int.MaxValue as its upper
        // bound.
        fo.WriteLine("{0}={1}", KeyI1, request.IWindow.First);
        fo.WriteLine("{0}={1}", KeyI2, request.IWindow.Last);
        fo.WriteLine("{0}={1}", KeyJ1, request.JWindow.First);
        fo.WriteLine("{0}={1}", KeyJ2, request.JWindow.Last);
        fo.WriteLine("{0}={1}", KeyK1, request.KWindow.First);
        fo.WriteLine("{0}={1}", KeyK2, request.KWindow.Last);

        fo.WriteLine("{0}={1}", KeyBlanking, request.Blanking);
        fo.WriteLine("{0}={1}", KeyLowerClip, request.Clip.Lower);
        fo.WriteLine("{0}={1}", KeyUpperClip, request.Clip.Upper);
    }

    /// <summary>
    /// <see cref="StreamWriter"/>-sectioned variant of
    /// <see cref="WriteOptions(IniFile,string,FieldRequest)"/>.
    /// </summary>
    public static void WriteOptions(StreamWriter fo, FieldRequest request)
    {
        // Same keys and order as the IniFile variant, keeping both export forms aligned.
        fo.WriteLine("{0}={1}", KeyLayerOption, request.LegacyLayerOption());
        fo.WriteLine("{0}={1}", KeyLevel, request.Vertical?.Level ?? 0f);
        fo.WriteLine("{0}={1}", KeyClassOption, request.ClassOption);

        fo.WriteLine("{0}={1}", KeyStationId, request.StationId);
        fo.WriteLine("{0}={1}", KeyBlockTimeId, request.BlockTimeId);

        fo.WriteLine("{0}={1}", KeyToxicOption, request.ToxicOption);
        fo.WriteLine("{0}={1}", KeyWqOption, request.WQOption);
        // Same integer truncation of DOCutoff as the IniFile writer.
        fo.WriteLine("{0}={1}", KeyDoCutoff, (int)request.DOCutoff);

        fo.WriteLine("{0}={1}", KeyTimeLen, request.TimeLen);
        fo.WriteLine("{0}={1}", KeyTimeOption, request.TimeOption);
    }
}
