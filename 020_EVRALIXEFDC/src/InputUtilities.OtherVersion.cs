/*
 * Text-parsing helpers for reading whitespace- or comma-separated data files line by line,
 * skipping comment lines and splitting a trailing description off each data line. The Read methods
 * each take one line from a StreamReader and pass it to a matching Parse method, which returns the
 * token count and hands back the tokens and any trailing text through out parameters. Parse
 * methods return 0 and leave the tokens null for null, empty or comment lines, so callers should
 * check the count before using the array. Other helpers search files for keys, check file names,
 * format long numbers and split free-form strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    public class InputUtilities
    {
        public static int gWriteValuesLen = 8;
        public static int[] mPrec = new int[10];

        public static string SkipLineComments(StreamReader fi)
        {
            string rv = "";
            bool tof1, tof2, tof3, tof4;
            do
            {
                // Lines are trimmed and upper-cased before testing, and the returned line keeps
                // that form.
                rv = fi.ReadLine().Trim().ToUpper();

                // A blank line, or reaching the end of the stream, ends the loop, so an empty
                // string can be returned. Otherwise lines starting "C " or "EE", or starting with
                // a comment character other than C or E, are skipped.
                tof1 = !fi.EndOfStream && !string.IsNullOrWhiteSpace(rv);
                tof2 = string.IsNullOrEmpty(rv);
                tof3 = (rv.ToUpper().IndexOf("C ") == 0) || (rv.ToUpper().IndexOf("EE") == 0);
                tof4 = rv.Length > 0 && Utilities.Comments.Contains(rv[0]) && ((char.ToUpper(rv[0]) != 'C') && char.ToUpper(rv[0]) != 'E');
            }
            while (tof1 && (tof2 || tof3 || tof4));
            return rv;
        }

        public static int ReadDataLine(StreamReader fi, out string[] Data, out string Text)
        {
            int rv = 0;
            string strData;

            strData = fi.ReadLine();
            rv = ParseDataLine(strData, out Data, out Text, true);

            // Text is empty whenever ParseDataLine returns early, so the trim always has a string
            // to work on.
            Text = Text.Trim();
            return rv;
        }

        public static string fstring(object val)
        {
            string sval = "";
            sval = val.ToString();
            double blank = 0;
            // Applies only to a string with digits, longer than 7 characters and not already in
            // exponent form; more than three zeros then rewrites it in E5 notation with a leading
            // space, e.g. "100000000" becomes " 1.00000E+008".
            if (System.Text.RegularExpressions.Regex.IsMatch(sval, @"\d+") && sval.Length > 7 && sval.ToUpper().IndexOf("E") < 0)
            {
                int c = 0;
                for (int i = 0; i < sval.Length; i++)
                {
                    if (sval.Substring(i, 1) == "0")
                        c++;
                }
                if (c > 3)
                    sval = $" {Utilities.ParseDblSafe(sval, blank):E5}";
            }
            return sval;
        }

        public static int ParseDataLine(string strData, out string[] items, out string Text, bool use_apostrophe = true)
        {
            Text = string.Empty;
            int _ndat = 0;
            items = null;
            if (string.IsNullOrEmpty(strData))
                return _ndat;

            strData = strData.Trim();
            // *, C, -- and $ mark comment lines
            if (strData.StartsWith("*") || ((strData.ToUpper()).StartsWith("C")) || strData.StartsWith("--") || strData.StartsWith("$  "))
                return _ndat;

            // The apostrophe variant drops empty pieces; the other keeps them and also splits on
            // underscores.
            if (use_apostrophe)
                items = strData.Split(new char[] { '!', '\'', '*' }, StringSplitOptions.RemoveEmptyEntries);
            else
                items = strData.Split(new char[] { '!', '*', '_' });

            _ndat = items.Length;
            // With more than one piece, the first holds the data and the last is taken as the
            // trailing text, e.g. "1 2.5 .3 ! flow" gives Text "flow".
            if (_ndat > 1)
            {
                strData = items[0];
                Text = items[_ndat - 1].Trim();
            }

            items = System.Text.RegularExpressions.Regex.Split(strData.Trim(), "[\\s,]+");

            _ndat = items.Length;
            for (int i = 0; i < _ndat; i++)
            {
                // A leading dot gets a zero in front, so ".3" becomes "0.3" and the line above
                // yields tokens 1, 2.5 and 0.3 with a count of 3.
                if (!string.IsNullOrEmpty(items[i]) && items[i].StartsWith("."))
                    items[i] = "0" + items[i];
            }
            return _ndat;

        }


        /// <summary>
        /// Read the next noncomment data line in the dataset
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Data"></param>
        /// <param name="Text"></param>
        /// <returns></returns>
        public static int ReadDataLinev2(StreamReader fi, out string[] Data, out string Text)
        {
            string strData;
            int rv = 0;

            strData = fi.ReadLine();

            rv = ParseDataLinev2(strData, out Data, out Text);
            return rv;
        }

        /// <summary>
        /// Read the next noncomment data line in the dataset, vector version
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Data"></param>
        /// <param name="Text"></param>
        /// <returns></returns>
        public static int ReadDataLinev3(StreamReader fi, out string[] Data, out string Text)
        {
            int rv = 0;
            string strData;

            strData = fi.ReadLine();
            // At most one following "$  " line is skipped; a second one reaches ParseDataLinev2
            // and returns 0.
            if (strData != null)
                if (strData.StartsWith("$  "))
                    strData = fi.ReadLine();

            rv = ParseDataLinev2(strData, out Data, out Text);
            return rv;
        }

        /// <summary>
        /// Read the next noncomment data line in the dataset, vector version
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Data"></param>
        /// <param name="Text"></param>
        /// <returns></returns>
        public static int ReadDataLinev4(StreamReader fi, out string[] Data, out string Text)
        {
            int rv = 0;
            string strData;

            do
            {
                strData = fi.ReadLine();
            }
            while (strData.StartsWith("$"));

            rv = ParseDataLinev4(strData, out Data, out Text);
            return rv;
        }

        public static int ParseDataLinev2(string strData, out string[] Data, out string Text)
        {
            Data = null;
            Text = "";
            if (strData == null)
                return 0;
            // Unlike ParseDataLine, the line is not trimmed first, so a comment character after
            // leading spaces is not caught here, and Text is not trimmed later.
            if (string.IsNullOrEmpty(strData) || Utilities.Comments.Contains(strData[0]))
                return 0;

            // *, -- and $ mark comment lines
            if (strData.StartsWith("*") || (strData.StartsWith("--")) || strData.StartsWith("$"))
                return 0;

            // A "C--" line returns a single marker token instead of being split.
            if (strData.StartsWith("C--"))
            {
                Data = new string[1];
                Data[0] = "C--";
                return Data.Length;
            }

            Data = strData.Split(new char[] { '!', '\'', '*' }, StringSplitOptions.RemoveEmptyEntries);
            if (Data.Length > 1)
            {
                strData = Data[0];
                Text = Data[Data.Length - 1];
            }

            Data = System.Text.RegularExpressions.Regex.Split(strData.Trim(), "[\\s,]+");

            return Data.Length;
        }

        public static int ParseDataLinev4(string strData, out string[] Data, out string Text)
        {
            Data = null;
            Text = "";
            if (strData == null)
                return 0;

            if (strData.StartsWith("*") || (strData.StartsWith("--")) || strData.StartsWith("$"))
                return 0;

            if (strData.StartsWith("C--"))
            {
                Data = new string[1];
                Data[0] = "C--";
                return Data.Length;
            }

            Data = strData.Split(new char[] { '!', '\'', '*' }, StringSplitOptions.RemoveEmptyEntries);
            // Text is the last piece even when there is only one, so a line with no separator
            // returns the whole line as Text.
            if (Data.Length > 0)
                Text = Data[Data.Length - 1];

            // The split runs on the whole line, so words after a '!' also become tokens and count
            // in the return value.
            Data = System.Text.RegularExpressions.Regex.Split(strData.Trim(), "[\\s,]+");

            return Data.Length;
        }

        public static bool ConvertCRLFType_Valid(string strFile)
        {
            bool rv = false;

            // True only for FETCH.OUT or FETCH.INP, ignoring case in both name and extension.
            if ((Path.GetFileNameWithoutExtension(strFile)).ToUpper() == "FETCH" && (Path.GetExtension(strFile).ToUpper() == ".OUT" || Path.GetExtension(strFile).ToUpper() == ".INP"))
                rv = true;

            return rv;
        }

        public static void Scan_Forward(ref StreamReader fi, string cardNo, string key1, string key2, bool bUC, ref bool bNotFound)
        {
            // Stays true if the end of the stream is reached; on a match the reader is left just
            // after the matching line.
            bNotFound = true;
            while (!fi.EndOfStream)
            {
                string strData = fi.ReadLine();
                // Only the line is upper-cased; cardNo and the keys are compared as given, so
                // callers pass them in upper case when bUC is set.
                if (bUC)
                    strData = strData.ToUpper();

                if (strData.StartsWith(cardNo) && (strData.IndexOf(key1) > 0 && strData.IndexOf(key2) > 0))
                {
                    bNotFound = false;
                    break;
                }
            }
        }

        public static bool IsFoundinFile(string fileName, bool bIgnoreCase, string strKey, long iLine = 0)
        {
            string s = "";
            if (!File.Exists(fileName))
                return false;

            if (bIgnoreCase)
                strKey = strKey.ToUpper();

            try
            {
                // ReadWrite sharing lets the file be read while another process still has it open
                // for writing.
                using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        s = sr.ReadLine();
                        if (bIgnoreCase)
                            s = s.ToUpper();
                        iLine++;
                        if (s.IndexOf(strKey)>0)
                            return true;
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
                return false;
            }

            return false;
        }

        public static string InStrBack(string instr, string delim, int istart)
        {
            int i = 0;
            string rv = instr;

            if (istart < 1) istart = rv.Length;
            for (i = istart; i > 0; i--)
            {
                ;
            }

            return rv;
        }

        // function to split a string; perform some checks and return the resulting array
        public static string[] SplitString(string instr)
        {
            string[] split_str;
            string[] split_dels = { " ", "\t", "\n", "\v", "\r", "\f", "," };

            // The two-character sequence backslash-t is turned into a real tab, and runs of
            // delimiters are reduced; the empty pieces still left are dropped by the split.
            instr = instr.Trim();

            instr = instr.Replace("  ", " ");
            instr = instr.Replace("\\t", "\t");
            instr = instr.Replace("\n\n", "\n");
            instr = instr.Replace("\v\v", "\v");
            instr = instr.Replace("\r\r", "\r");
            instr = instr.Replace("\f\f", "\f");
            instr = instr.Replace(",,", ",");

            // Splits on whitespace and commas, e.g. "1,, 2\t3" gives "1", "2" and "3".
            split_str = instr.Split(split_dels, StringSplitOptions.RemoveEmptyEntries);
            return split_str;
        }

    }
}
