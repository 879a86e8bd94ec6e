/*
 * Holds the channel-modifier settings of an EFDC model and moves them between memory and a
 * MODCHAN.INP text file. ReadMODCHAN fills the count, diagnostic, iteration and error fields. It
 * also appends one ChannelModifier to SegChan per accepted record, dropping records whose cells
 * fall outside the grid interior. WriteMODCHAN emits the same layout back from those fields and
 * SegChan. Both methods take grid extents, readiness and the project title from the Model passed
 * to the constructor. SegChan is only ever appended to, so reading twice into one instance keeps
 * the earlier entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Constants = EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
 
namespace EVRALIX.EFDC
{
    public class ModChan 
    {
        /// <summary>
        /// A reference to the EFDC model object.
        /// </summary>
        protected Model m_model;
 
        /// <summary>Number of Channel Modifiers</summary>
        public long CM_nLinks;
        /// <summary>Diagnostics True/False</summary>
        public bool CM_bDiag;
        /// <summary>Skip interval of time steps to print diagnostics file</summary>
        public int CM_nSkip;
        /// <summary>Maximum Iterations</summary>
        public float CM_MaxIter;
        /// <summary>Junk from EEMS</summary>
        public float CM_Junk;
        /// <summary>Maximum Error</summary>
        public float CM_QCHERR;
        /// <summary>List of Segment Channels, i.e. ChannelModifiers, inclduing things like bridge abutments</summary>
        public List<ChannelModifier> SegChan = new List<ChannelModifier>();

        /// <summary>
        /// Constructor passes a reference to the EFDC model object.
        /// </summary>
        /// <param name="model"></param>
        public ModChan(Model model)
        {
            this.m_model = model;
        }

        /// <summary>
        /// Read the MODCHAN.INP file into the Model.
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadMODCHAN(string fileName, IODiagnostic diag)
        {
            string[] arrDataLine;
            string comment = "";
            string lineRead = "";
            int numDataItems;
            int numChannel = 0;
            bool found = false;

            // An absent file is not treated as an error: a warning goes to the console, the link
            // count becomes zero, and the other fields and SegChan keep their values.
            if (!File.Exists(fileName))
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                this.CM_nLinks = 0;
                return;
            }
            try
            {
                using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    //discard all blank or '!' comment lines
                    for (int hr = 0; hr < 8; hr++)
                    {
                        // The first eight lines are discarded whatever they hold, so the data must
                        // start on line nine; the EndOfStream check lets a shorter file leave this
                        // loop without an exception.
                        if (!sr.EndOfStream)
                            lineRead = sr.ReadLine();
                    }
                    //Read first non-comment data line
                    if (!sr.EndOfStream)
                    {
                        lineRead = sr.ReadLine();
                        // The flag is reset before parsing, so a control line with fewer than
                        // three fields leaves diagnostics off while the count and skip interval
                        // keep their previous values.
                        CM_bDiag = false;
                        numDataItems = InputUtilities.ParseDataLine(lineRead, out arrDataLine, out comment);
                        if (numDataItems >= 3)
                        {
                            CM_nLinks = Utilities.ParseLng(arrDataLine[0], CM_nLinks);
                            // numChannel briefly holds the diagnostic flag field; any value above
                            // zero turns CM_bDiag on, so 1 or 2 give true and 0 or a negative
                            // value gives false.
                            numChannel = Utilities.ParseInt(arrDataLine[1], numChannel); // Diagnostic Flag
                            CM_nSkip = Utilities.ParseInt(arrDataLine[2], CM_nSkip);
                            if (numChannel > 0)
                                CM_bDiag = true;
                        }
                    }
                    //Read 2nd non-comment data line
                    if (!sr.EndOfStream)
                    {
                        lineRead = sr.ReadLine();
                        numDataItems = InputUtilities.ParseDataLine(lineRead, out arrDataLine, out comment);
                        if (numDataItems >= 3)
                        {
                            CM_MaxIter = Utilities.ParseFltSafe(arrDataLine[0], CM_MaxIter);
                            CM_Junk = Utilities.ParseFltSafe(arrDataLine[1], CM_Junk);
                            CM_QCHERR = Utilities.ParseFltSafe(arrDataLine[2], CM_QCHERR);
                        }
                    }
                    // The counter is reset because it held the diagnostic flag; from here on it
                    // counts records against CM_nLinks.
                    numChannel = 0;
                    //read remaining data lines
                    while (!sr.EndOfStream)
                    {
                        numChannel++;
                        // At most CM_nLinks records are read and any lines after them are ignored;
                        // end of file can stop the loop earlier with fewer channels than declared.
                        if (numChannel > CM_nLinks)
                            break;
                        lineRead = sr.ReadLine();

                        ChannelModifier chn = new ChannelModifier();
                        numDataItems = InputUtilities.ParseDataLine(lineRead, out arrDataLine, out comment);
                        // A line with fewer than seven fields leaves the new ChannelModifier at its
                        // defaults, which then face the same bounds test below.
                        if (numDataItems >= 7)
                        {
                            chn.MDCHTYP = Utilities.ParseInt(arrDataLine[0], chn.MDCHTYP);  /// Channel Type
                            chn.IMDCHH = Utilities.ParseInt(arrDataLine[1], chn.IMDCHH);
                            chn.JMDCHH = Utilities.ParseInt(arrDataLine[2], chn.JMDCHH);
                            chn.IMDCHU = Utilities.ParseInt(arrDataLine[3], chn.IMDCHU);
                            chn.JMDCHU = Utilities.ParseInt(arrDataLine[4], chn.JMDCHU);
                            chn.IMDCHV = Utilities.ParseInt(arrDataLine[5], chn.IMDCHV);
                            chn.JMDCHV = Utilities.ParseInt(arrDataLine[6], chn.JMDCHV);
                            // Length and PMDCH are taken only from lines with at least nine
                            // fields; a seven- or eight-field line keeps their defaults.
                            if (numDataItems >= 9)
                            {
                                chn.CHANLEN = Utilities.ParseFltSafe(arrDataLine[7], chn.CHANLEN);
                                chn.PMDCH = Utilities.ParseFltSafe(arrDataLine[8], chn.PMDCH);
                            }
                        }
                        found = false;
                        if (chn.IMDCHH < 2 || chn.IMDCHH > (m_model.Grid.IC - 1))
                            found = true;
                        if (chn.JMDCHH < 2 || chn.JMDCHH > (m_model.Grid.JC - 1))
                            found = true;
                        if (chn.MDCHTYP == 2)
                        {
                            if (chn.IMDCHV < 2 || chn.IMDCHV > (m_model.Grid.IC - 1))
                                found = true;
                            if (chn.JMDCHV < 2 || chn.JMDCHV > (m_model.Grid.JC - 1))
                                found = true;
                        }
                        else
                        {
                            if (chn.IMDCHU < 2 || chn.IMDCHU > (m_model.Grid.IC - 1))
                                found = true;
                            if (chn.JMDCHU < 2 || chn.JMDCHU > (m_model.Grid.JC - 1))
                                found = true;
                        }
                        if (found)
                        {
                            // A rejected record still uses up one declared link: both counters
                            // drop by one, so the next line is tried at the same position against
                            // a smaller limit. With CM_nLinks = 3 and lines bad, good, good, two
                            // channels are added and CM_nLinks ends at 2. Once every link is
                            // rejected and the count falls below one, the method returns.
                            numChannel--;
                            CM_nLinks--;
                            if (CM_nLinks < 1)
                                return;
                            continue;
                        }
                        SegChan.Add(chn);
                    }

                }
            }
            catch (Exception ex)
            {
                // Read or parse exceptions are reported through the shared error dialog; fields
                // and SegChan entries set before the failure are kept.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Write the contents of the Model to a MODCHAN.INP file.
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteMODCHAN(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            int numChannel;
            // While the grid is not ready nothing is written and no file is created.
            if (!m_model.Grid.IsReady)
                return;

            string projectTitle = m_model.ProjectTitle;

            try
            {
                // The path is lower-cased before opening, so the file is created under the
                // lower-cased name.
                using (var sw = new StreamWriter(fileName.ToLower()))
                {
                    // EEMS85 output starts with a fixed title line and uses slightly different
                    // header spacing; every other format writes the file name, the EFDC_Data
                    // version and the project title instead.
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("C  MODCHAN.inp file, in free Format across columns");
                        sw.WriteLine("C ");
                        //              0123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789
                        sw.WriteLine("C    MDCHH: # NUMBER OF CHANNEL-HOST LINKS ");
                        sw.WriteLine("C   MDCHHD: Diagnostics Flag,    MDCHHD2: Print Interval");
                        sw.WriteLine("C  CHNFACT: PIPE SCALING FACTOR, MDCHHQ: NOT USED,  QWEIGHT = TIME STEP WEIGHTING");
                        sw.WriteLine("C  ");
                        //              0123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789
                        sw.WriteLine("C  Type    I Host  j Host  i UDOM   j UDOM   i VDOM   J VDOM  (-) calculated");
                        sw.WriteLine("C MDCHTYP  IMDCHH  JMDCHH  IMDCHU   JMDCHU   IMDCHV   JMDCHV   RLENGTH   PMDCH ");
                    }
                    else
                    {
                        sw.WriteLine("C  {0} - file, in free Format across columns - Version: {1}", "modchan.inp", EFDC_Data.Version);
                        sw.WriteLine("C  Project: " + projectTitle);
                        //              0123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789
                        sw.WriteLine("C    MDCHH: # NUMBER OF CHANNEL-HOST LINKS ");
                        sw.WriteLine("C   MDCHHD: Diagnostics Flag,    MDCHHD2: Print Interval");
                        sw.WriteLine("C  CHNFACT: PIPE SCALING FACTOR, MDCHHQ: NOT USED,  QWEIGHT = TIME STEP WEIGHTING");
                        sw.WriteLine("C  ");
                        //              0123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789_123456789
                        sw.WriteLine("C  Type    I Host  j Host  i UDOM   j UDOM   i VDOM   J VDOM  (-) calculated");
                        sw.WriteLine("C MDCHTYP  IMDCHH  JMDCHH  IMDCHU  JMDCHU  IMDCHV  JMDCHV   RLENGTH     PMDCH");
                    }
                    //4 3 5
                    sw.WriteLine(" {0,5:D} {1,5:D} {2,5:D}", this.CM_nLinks, this.CM_bDiag ? (numChannel = 1) : (numChannel = 0), this.CM_nSkip);
                    //2.000000.00000 0.0010
                    sw.WriteLine(" {0,10:F3} {1,10:F3} {2,10:F3}", CM_MaxIter, CM_Junk, CM_QCHERR);
                    // CM_nLinks, written above, is taken as stored and not recounted from SegChan.
                    // Type-2 channels write nine fields, including length with five decimals and
                    // PMDCH with three. Other types write only the seven integers, so when read
                    // back their length and PMDCH stay at defaults.
                    foreach (ChannelModifier chan in SegChan)
                    {
                        if(chan.MDCHTYP == 2)
                            sw.WriteLine("  {0,7:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,9:F5} {8,9:F3}",
                                chan.MDCHTYP, chan.IMDCHH, chan.JMDCHH, chan.IMDCHU, chan.JMDCHU, chan.IMDCHV, chan.JMDCHV, chan.CHANLEN, chan.PMDCH);
                        else
                            sw.WriteLine("  {0,7:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} {6,7:D}",
                                chan.MDCHTYP, chan.IMDCHH, chan.JMDCHH, chan.IMDCHU, chan.JMDCHU, chan.IMDCHV, chan.JMDCHV);

                    }
                }


            }
            catch (Exception ex)
            {
                // Write failures go to the same error dialog used for reading.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }
    }
}
