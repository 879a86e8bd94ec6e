/*
 * Maps restart read and write settings to JSON and adds two integer views, ignored by the
 * serializer, that translate single coded values into the boolean and count fields.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.RunControl;

public record Restart_Options
{
    [JsonProperty("read")]
    public bool Read
    {
        get => mIsRead; set => mIsRead = value;
    }

    [JsonProperty("write_every_n_periods")]
    public int Write
    {
        get => miWriteEveryNPeriods;
        set => miWriteEveryNPeriods = value;
    }

    [JsonProperty("write_end")]
    public bool WriteEnd
    {
        get => mIsWriteEnd;
        set => mIsWriteEnd = value;
    }

    [JsonProperty("date_stamped_files")]
    public bool TimeStamp
    {
        get => mIsTimeStamp;
        set => mIsTimeStamp = value;
    }

    [JsonProperty("continuation")]
    public bool Continuation
    {
        get => mbContinuation;
        set => mbContinuation = value;
    }

    [JsonProperty("bathymetry_overwrite")]
    public bool BathyOverwrite
    {
        get => mIsBathyOverWrite;
        set => mIsBathyOverWrite = value;
    }

    [JsonProperty("version")]
    public double Version
    {
        get => mdVersion;
        set => mdVersion = value;
    }

    [JsonProperty("pathname")]
    public string Path
    {
        get => msPath;
        set => msPath = value;
    }

    /// <summary>
    /// Codes read state as 0 for no read, 1 for read, and -1 for read with bathymetry overwrite.
    /// </summary>
    [JsonIgnore]
    public int ISRESTICompat
    {
        get
        {
            if (!Read) return 0;
            if (BathyOverwrite) return -1;
            return 1;
        }
        set
        {
            switch (value)
            {
                case 0:
                    {
                        Read = false;
                        BathyOverwrite = false;
                        return;
                    }
                case 1:
                    {
                        Read = true;
                        BathyOverwrite = false;
                        break;
                    }
                case -1:
                    {
                        Read = true;
                        BathyOverwrite = true;
                        break;
                    }
                // 10 sets the same fields as 1, so reading the value back returns 1, not 10.
                case 10:
                    {
                        Read = true;
                        BathyOverwrite = false;
                        break;
                    }
                // Any other code throws and leaves the fields unchanged.
                default:
                    throw new InvalidOperationException($"Unsupported ISRESTI value: {value}");
            }
        }
    }

    [JsonIgnore]
    public int ISRESTOCompat
    {
        get
        {
            // With the defaults (Write 1, WriteEnd true) this returns 1, so WriteEnd only shows as
            // -1 when Write is zero.
            if (Write > 0) return Write;
            return WriteEnd ? -1 : 0;
        }
        set
        {
            // Example: 5 gives WriteEnd false and Write 5; -1 gives WriteEnd true and Write 0; 0
            // clears both.
            WriteEnd = value < 0;
            Write = value > 0 ? value : 0;
        }
    }

    private bool mIsRead;
    /// <summary>
    /// By default restart files are written every period and at run end.
    /// </summary>
    private int miWriteEveryNPeriods = 1;
    private bool mIsWriteEnd = true;
    private bool mIsTimeStamp;
    private bool mbContinuation;
    private bool mIsBathyOverWrite;
    private double mdVersion;
    private string msPath = string.Empty;
}
