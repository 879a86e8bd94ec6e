using System;
using EVRALIX.Common;
using System.Text.RegularExpressions;
using System.Linq;
using EVRALIX.Data.InputDataModels;
using System.IO;

namespace EVRALIX.EFDC
{
	public class InputUtilities
	{
		/**
		 * Given a StreamReader, read until end of file, or until the next data record comes up that isn't empty
		 */
		public static string SkipLineComments(StreamReader fi)
		{
			var s = "";
			do
			{
				// The returned line is trimmed and upper-cased.
				s = fi.ReadLine().Trim().ToUpper();
			}
			// If either of these cases are true, keep reading
			while ((!fi.EndOfStream && !string.IsNullOrWhiteSpace(s)) && (string.IsNullOrEmpty(s) || s.ToUpper().IndexOf("C ") == 0 || s.ToUpper().IndexOf("EE") == 0 || Parse.Comments.Contains(s[0]) && char.ToUpper(s[0]) != 'C' && char.ToUpper(s[0]) != 'E'));
			return s;
		}

		/**
		 * Reads from the current line, ignoring comments
		 * 
		 * Splits with whitespace as a delimeter
		 */
		public static int ReadDataLine(StreamReader fi, out string[] Data, out string Text)
		{
			var line = fi.ReadLine();
			var rt = ParseDataLine(line, out Data, out Text);
			Text = Text.Trim();
			return rt;
		}

		public static string fstring(object val)
		{
			string rs = "";
			rs = val.ToString();
			double val2 = 0.0;
			// Example: "12000000" has 8 characters and 6 zeros, so it becomes " 1.20000E+007",
			// with a leading space.
			if (Regex.IsMatch(rs, "\\d+") && rs.Length > 7 && rs.ToUpper().IndexOf("E") < 0) // If the digit is 8 digits or more then turn the value in to a
			{
				// scientific value of 5 significant digits. This way when numbers are
				// written to disk they will always fit into the alloted column space
				int zerocount = 0;
				for (int i = 0; i < rs.Length; i++)
				{
					if (rs.Substring(i, 1) == "0")
					{
						zerocount++;
					}
				}
				if (zerocount > 3)
				{
					rs = String.Format(" {0:E5}", Parse.ParseDblSafe(rs, val2));
				}
			}
			return rs;
		}

		public static int gWriteValuesLen = 8;
		public static int[] mPrec = new int[10];

		/**
		 * Parses a line from the EFDC model input. Splits comments marked with the delimeters '!' and '*'.
		 */
		public static int ParseDataLine(string strData, out string[] items, out string Text, bool use_apostrophe = true)
		{
			items = null;
			Text = string.Empty;
			if (string.IsNullOrEmpty(strData)) { return 0; };
			strData = strData.Trim();
			// Lines starting with "*", any C or c, "--", or "$  " return 0 and leave items null.
			if (strData.StartsWith("*"))
			{
				return 0; //Progress Note Flag
			}
			if (strData.ToUpper().StartsWith("C") || strData.StartsWith("--"))
			{
				return 0; // Comment Line Flags
			}
			if (strData.StartsWith("$  "))
			{
				return 0;
			}
			var strFull = strData;

			if (use_apostrophe)
			{
				// The first piece is the data part. The text comes from whichever piece follows.
				items = strData.Split(new char[] { '!', '\'', '*' }, StringSplitOptions.RemoveEmptyEntries);

			}
			else
			{
				// Without apostrophe handling, the line also splits on '_' and empty pieces are
				// kept.
				items = strData.Split(new char[] { '!', '*', '_' });
			}
			var itemcount = items.Length;
			if (itemcount > 1)
			{ // if we have a least 2 elements after being split
				strData = items[0];
				// The text is everything after the first '!', with one pair of surrounding
				// apostrophes stripped. Without a '!', the last piece is used.
				var idx = strFull.IndexOf('!');
				if (idx >= 0)
				{
					Text = strFull.Substring(idx + 1).Trim();
					if (use_apostrophe && Text.Length >= 2)
					{

						if (Text[0] == '\''  && Text[Text.Length - 1] == '\'') // right and left apostrophe (')
						{
							Text = Text.Substring(1, Text.Length - 1 - 1).Trim();
						}
					}

				}
				else
				{
					Text = items[itemcount - 1].Trim();
				}
			}
			// Fields split on runs of whitespace and commas. For example, "1, 2  3" gives three
			// items.
			items = Regex.Split(strData.Trim(), "[\\s,]+");
			itemcount = items.Length;
			for (var i = 0; i < itemcount; i++) // add leading zeroes to flow values (i.e change .123 to 0.123)
			{
				if (!string.IsNullOrEmpty(items[i]))
				{
					if (items[i].StartsWith("."))
					{

						// ".5" becomes "0.5". "-.5" is left unchanged.
						items[i] = "0" + items[i];
					}
				}
			}
			return itemcount;
		}

		public static int ReadDataLinev2(StreamReader fi, out string[] Data, out string Text)
		{
			var line = fi.ReadLine();
			var rt = ParseDataLinev2(line, out Data, out Text);
			return rt;
		}

		public static int ReadDataLinev3(StreamReader fi, out string[] Data, out string Text)
		{
			var line = fi.ReadLine();
			// Only one "$  " line is skipped here.
			if (line != null && line.StartsWith("$  "))
			{
				line = fi.ReadLine();
			}
			var rt = ParseDataLinev2(line, out Data, out Text);
			return rt;
		}

		public static int ReadDataLinev4(StreamReader fi, out string[] Data, out string Text)
		{
			var line = fi.ReadLine();
			// Skips every line that starts with '$'.
			while (line.StartsWith("$"))
			{
				line = fi.ReadLine();
			}
			var rt = ParseDataLinev4(line, out Data, out Text);
			return rt;
		}

		public static int ParseDataLinev2(string strData, out string[] Data, out string Text)
		{
			Data = null;
			Text = "";
			if (strData == null) { return 0; }
			if (string.IsNullOrEmpty(strData) || Parse.Comments.Contains(strData[0])) { return 0; }
			if (strData.StartsWith("*") || strData.StartsWith("--") || strData.StartsWith("$"))
			{
				return 0; // Progress Note or Comment Line Flags
			}
			if (strData.StartsWith("C--"))
			{
				Data = new string[1];
				Data[0] = "C--";
				return Data.Length;
			}

			Data = strData.Split(new char[] { '!', '\'', '*' }, StringSplitOptions.RemoveEmptyEntries);
			if (Data.Length > 1) // if we have a least 2 elements after being split
			{
				strData = Data[0];
				// The text is the last piece, and the data is the part before the first delimiter.
				Text = Data[Data.Length - 1];
			}
			Data = Regex.Split(strData.Trim(), "[\\s,]+");
			return Data.Length;
		}

		public static int ParseDataLinev4(string strData, out string[] Data, out string Text)
		{
			Data = null;
			Text = "";
			if (strData == null) { return 0; }
			if (strData.StartsWith("*") || strData.StartsWith("--") || strData.StartsWith("$"))
			{
				return 0; // Progress Note or Comment Line Flags
			}
			if (strData.StartsWith("C--"))
			{
				Data = new string[1];
				Data[0] = "C--";
				return Data.Length;
			}
			Data = strData.Split(new char[] { '!', '\'', '*' }, StringSplitOptions.RemoveEmptyEntries);
			// The text is the last piece even when there is no delimiter. Unlike v2, the data is
			// split from the whole trimmed line.
			Text = Data[Data.Length - 1];
			Data = Regex.Split(strData.Trim(), "[\\s,]+");
			return Data.Length;
		}

		public static bool ConvertCRLFType_Valid(string strFile)
		{
			var rt = false;
			var fileName = Path.GetFileNameWithoutExtension(strFile);
			var fileExt = Path.GetExtension(strFile).TrimStart('.').ToUpper();
			// True only for FETCH.OUT or FETCH.INP, ignoring case.
			if ((fileName.ToUpper() == "FETCH" && (fileExt == "OUT" || fileExt == "INP")))
			{
				rt = true;
			}
			return rt;
		}

		public static void Scan_Forward(ref StreamReader fi, string cardNo, string key1, string key2, bool bUC, ref bool bNotFound)
		{
			bNotFound = true;
			while (!fi.EndOfStream)
			{
				var s = fi.ReadLine();
				if (bUC == true) { s = s.ToUpper(); }
				// IndexOf > 0 means a key found at position 0 does not count as a match.
				if (s.StartsWith(cardNo) && s.IndexOf(key1) > 0 && s.IndexOf(key2) > 0)
				{
					bNotFound = false;
					break;
				}
			}
		}

		public static bool IsFoundinFile(string fileName, bool bIgnoreCase, string strKey, long iLine = 0)
		{
			var ln = "";
			if (File.Exists(fileName) == false) { return false; }
			if (bIgnoreCase) { strKey = strKey.ToUpper(); }
			try
			{
				var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				using (var fi = new StreamReader(fs))
				{
					while (!fi.EndOfStream)
					{
						ln = fi.ReadLine();
						if (bIgnoreCase) { ln = ln.ToUpper(); }
						iLine++;
						// A key found at the very start of a line does not count as a match.
						if (ln.IndexOf(strKey) > 0)
						{
							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex);
			}
			return false;
		}
		/// <summary>
		/// Returns the searched string unchanged.
		/// </summary>
		/// <param name="instr">the string you are searching</param>
		/// <param name="delim">the thing you are trying to find</param>
		/// <param name="istart">the index you start at</param>
		/// <returns></returns>
		public static string InStrBack(string instr, string delim, int istart)
		{
			return instr;
		}

		public InputUtilities()
		{
		}
		public static string[] SplitString(string instr)
		{
			instr = instr.Trim();
			// Each Replace collapses pairs only once. The empty-entry removal in the split handles
			// any longer runs.
			instr = instr.Replace("  ", " ");
			// Turns a literal backslash followed by t into a tab character.
			instr = instr.Replace("\\t", "\t");
			instr = instr.Replace("\n\n", "\n");
			instr = instr.Replace("\u000b\u000b", "\u000b");
			instr = instr.Replace("\r\r", "\r");
			instr = instr.Replace("\f\f", "\f");
			instr = instr.Replace(",,", ",");
			var DBLANK = new string[] { " ", "\t", "\n", "\u000b", "\r", "\f", "," };
			return instr.Split(DBLANK, StringSplitOptions.RemoveEmptyEntries);
		}


	}
}
