/*
 * Holds channel-modifier links that pair a host cell with U- or V-direction cells, and reads and
 * writes them as free-format text. Reading skips eight header lines, then reads a count and
 * diagnostics line and a three-value parameter line. It then reads link lines, range-checking each
 * against the model grid and keeping only valid ones in SegChan. Writing produces eight matching
 * header lines and uses SegChan.Count as the link count, so a written file reads back with the
 * kept links.
 */
using System.IO;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC;

public class ModChan
{
    protected Model m_model;
    /// <summary>
    /// The reader appends to this list without clearing it, so a second read adds to the links
    /// already held.
    /// </summary>
    public List<ChannelModifier> SegChan = new();

    /// <summary>
    /// Starts as the count read from the file and drops by one for each rejected link line.
    /// </summary>
    public long CM_nLinks;
    public bool CM_bDiag;
    public int CM_nSkip;
    public float CM_MaxIter;
    public float CM_Junk;
    public float CM_QCHERR;

    public ModChan(Model model)
    {
        m_model = model;
    }


    public void ReadMODCHAN(string fileName)
    {
        string[] values;

        var rdata = "";

        string line;

        var nLink = 0;

        var isError = false;

        // A missing file only logs a warning and sets the count to 0, leaving SegChan unchanged.
        if (!File.Exists(fileName))
        {
            LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!");
            CM_nLinks = 0;
            return;
        }


        try
        {
            using (var reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Eight lines are skipped without inspection, which matches the eight comment
                // lines WriteMODCHAN emits.
                for (int i = 0; i < 8; i++)
                {
                    if (!reader.EndOfStream) 
                        line = reader.ReadLine();

                }

                if (!reader.EndOfStream)
                {
                    line = reader.ReadLine();
                    CM_bDiag = false;
                    int numvalues = InputUtilities.ParseDataLine(line, out values, out rdata);
                    // With fewer than three values, the fields keep their earlier values because
                    // each parse falls back to the value passed in.
                    if (numvalues >= 3)
                    {
                        CM_nLinks = Parse.ParseLng(values[0], CM_nLinks);
                        nLink = Parse.ParseInt(values[1], nLink);
                        CM_nSkip = Parse.ParseInt(values[2], CM_nSkip);

                        if (nLink > 0)
                            CM_bDiag = true;
                    }
                }

                if (!reader.EndOfStream)
                {
                    line = reader.ReadLine();
                    int numvalues = InputUtilities.ParseDataLine(line, out values, out rdata);
                    if (numvalues >= 3)
                    {
                        CM_MaxIter = Parse.ParseFltSafe(values[0], CM_MaxIter);
                        CM_Junk = Parse.ParseFltSafe(values[1], CM_Junk);
                        CM_QCHERR = Parse.ParseFltSafe(values[2], CM_QCHERR);
                    }
                }

                // nLink is reused as the loop counter for link lines.
                nLink = 0;
                while (!reader.EndOfStream)
                {
                    nLink++;
                    // Rejected lines decrement both counters, so they use up the expected total.
                    // With a count of 3 and lines ok, bad, ok, ok, two links are kept and the
                    // fourth line is never read.
                    if (nLink > CM_nLinks) break;
                    
                        
                    line = reader.ReadLine();
                    var cl = new ChannelModifier();
                    int numvalues = InputUtilities.ParseDataLine(line, out values, out rdata);
                    // A line with fewer than 7 values leaves the new link at its defaults, and the
                    // range checks below then decide whether it is kept. The length and PMDCH
                    // columns are read only when present.
                    if (numvalues >= 7)
                    {
                        cl.MDCHTYP = Parse.ParseInt(values[0], cl.MDCHTYP);
                        cl.IMDCHH = Parse.ParseInt(values[1], cl.IMDCHH);
                        cl.JMDCHH = Parse.ParseInt(values[2], cl.JMDCHH);
                        cl.IMDCHU = Parse.ParseInt(values[3], cl.IMDCHU);
                        cl.JMDCHU = Parse.ParseInt(values[4], cl.JMDCHU);
                        cl.IMDCHV = Parse.ParseInt(values[5], cl.IMDCHV);
                        cl.JMDCHV = Parse.ParseInt(values[6], cl.JMDCHV);
                        if (numvalues >= 9)
                        {
                            cl.CHANLEN = Parse.ParseFltSafe(values[7], cl.CHANLEN);
                            cl.PMDCH = Parse.ParseFltSafe(values[8], cl.PMDCH);
                        }
                    }

                    isError = false;

                    // Indices must lie in 2..IC-1 and 2..JC-1. Type 2 checks the V cell pair, and
                    // every other type checks the U cell pair.
                    if (cl.IMDCHH < 2 || cl.IMDCHH > m_model.Grid.IC - 1)
                        isError = true;
                    if (cl.JMDCHH < 2 || cl.JMDCHH > m_model.Grid.JC - 1)
                        isError = true;
                    if (cl.MDCHTYP == 2)
                    {
                        if (cl.IMDCHV < 2 || cl.IMDCHV > m_model.Grid.IC - 1)
                            isError = true;
                        if (cl.JMDCHV < 2 || cl.JMDCHV > m_model.Grid.JC - 1)
                            isError = true;
                    }
                    else
                    {
                        if (cl.IMDCHU < 2 || cl.IMDCHU > m_model.Grid.IC - 1)
                            isError = true;
                        if (cl.JMDCHU < 2 || cl.JMDCHU > m_model.Grid.JC - 1)
                            isError = true;
                    }

                    if (isError)
                    {
                        nLink--;
                        CM_nLinks--;
                        // Once the remaining count falls below 1, reading ends; links added so far
                        // stay in SegChan.
                        if (CM_nLinks >= 1)
                            continue;
                        return;
                    }

                    SegChan.Add(cl);
                }
            }
        }
        catch (Exception e)
        {
            // Read errors are shown, not rethrown, and any links already added remain.
            CommonLib.ShowReadWriteFileError(fileName, e);
        }
    }

    #region WriteMODCHAN

    public void WriteMODCHAN(string fileName, InputFormat fileFormat = InputFormat.EEMS10)
    {
        // No file is created when the grid is not ready.
        if (m_model.Grid.IsReady == false)
            return;
        try
        {
            using var fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower()));
            fo.WriteLine("C  {0} - file, in free Format across columns - Version: {1}",
                "modchan.inp",
                EFDC_Data.Version);
            fo.WriteLine("C  Project: " + m_model.ProjectTitle);
            fo.WriteLine("C    MDCHH: # NUMBER OF CHANNEL-HOST LINKS ");
            fo.WriteLine("C   MDCHHD: Diagnostics Flag,    MDCHHD2: Print Interval");
            fo.WriteLine("C  CHNFACT: PIPE SCALING FACTOR, MDCHHQ: NOT USED,  QWEIGHT = TIME STEP WEIGHTING");
            fo.WriteLine("C  ");
            fo.WriteLine("C  Type    I Host  j Host  i UDOM   j UDOM   i VDOM   J VDOM  (-) calculated");
            fo.WriteLine("C MDCHTYP  IMDCHH  JMDCHH  IMDCHU  JMDCHU  IMDCHV  JMDCHV   RLENGTH     PMDCH");
            // The written count is the number of links actually held, not CM_nLinks, and the
            // diagnostics flag is written as 1 or 0.
            fo.WriteLine(" {0,5:D} {1,5:D} {2,5:D}", SegChan.Count, CM_bDiag ? 1 : 0, CM_nSkip);
            // F3 rounds each parameter to three decimals, so 0.12345 is stored as 0.123 and reads
            // back as that value.
            fo.WriteLine(" {0,10:F3} {1,10:F3} {2,10:F3}", CM_MaxIter, CM_Junk, CM_QCHERR);

            foreach (var cl in SegChan)
            {
                // Every type carries the length and PMDCH columns; the reader takes them from a 9-value line.
                    fo.WriteLine(
                        "  {0,7:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,9:F5} {8,9:F3}",
                            cl.MDCHTYP,
                            cl.IMDCHH,
                            cl.JMDCHH,
                            cl.IMDCHU,
                            cl.JMDCHU,
                            cl.IMDCHV,
                            cl.JMDCHV,
                            cl.CHANLEN,
                            cl.PMDCH);
            }
        }
        catch (Exception e)
        {
            CommonLib.ShowReadWriteFileError(fileName, e);
        }
    }

    #endregion WriteMODCHAN
}
