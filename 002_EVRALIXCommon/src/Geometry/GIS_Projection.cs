/*
 * Holds a parsed map projection definition and the helpers that break its bracketed text apart.
 * GIS_Project pairs a geographic GIS_Projection with a projected one. Each GIS_Projection groups
 * named GIS_Parameter entries and a free parameter list. Read_PRJ_Structure fills one parameter
 * from a KEYWORD[...] fragment: the keyword becomes Type, and the bracket body is split at
 * top-level commas by Parse_Line_Defined into Desc, Value1 and Value2. Parse_Delimited separately
 * pulls out the text at a chosen nesting level of matching brackets or quotes.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EVRALIX.Common.Geometry
{
    public class GIS_Project
    {
        public int Projected;
        public int InZone;
        public string Type = "";
        public string Desc = "";
        public string Raw = "";
        public GIS_Projection GEOGCS;
        public GIS_Projection PROJCS;

        /// <summary>
        /// Both GIS_Projection members are built up front, so callers can fill their fields without
        /// null checks.
        /// </summary>
        public GIS_Project()
        {
            GEOGCS = new GIS_Projection();
            PROJCS = new GIS_Projection();
        }
    }

    public class GIS_Projection
    {
        public int nParams;
        public string Type = "";
        public string Desc = "";
        public GIS_Parameter datum;
        public GIS_Parameter SPHEROID;
        public GIS_Parameter PRIMEM;
        public GIS_Parameter Unit;
        public GIS_Parameter PROJECTION;
        public List<GIS_Parameter> PARAMS;

        /// <summary>
        /// Every named parameter and the PARAMS list start non-null, so a fresh projection can be
        /// written into field by field.
        /// </summary>
        public GIS_Projection()
        {
            datum = new GIS_Parameter();
            SPHEROID = new GIS_Parameter();
            PRIMEM = new GIS_Parameter();
            Unit = new GIS_Parameter();
            PROJECTION = new GIS_Parameter();
            PARAMS = new List<GIS_Parameter>();
        }
    }

    public class GIS_Parameter
    {
        public string Type = "";
        public string Desc = "";
        public string Value1 = "";
        public string Value2 = "";

        public GIS_Parameter()
        {
        }

        /// <summary>
        /// Splits the trimmed input at each occurrence of delim, skipping one character after each
        /// match, so delim is expected to be a single character. The tail after the last delimiter
        /// is kept only when it is shorter than the original input. As a result, a string with no
        /// delimiter and no surrounding whitespace yields an empty list. For example, "a\tb" gives
        /// ["a","b"].
        /// </summary>
        public static List<string> Parse_Line_Defined(string instr, int nval, string delim)
        {
            int abc;
            string TempStr = instr.Trim();
            string Temp;
            List<string> TempList = new List<string>();
            do
            {
                abc = TempStr.IndexOf(delim);
                if (abc < 0)
                {
                    Temp = TempStr;
                    if (TempStr.Length >= instr.Length)
                        break;
                    TempList.Add(Temp);
                    break;
                }
                Temp = TempStr.Substring(0, abc);
                TempStr = TempStr.Substring(abc + 1, TempStr.Length - abc - 1);
                TempList.Add(Temp);
            }
            while (TempStr.Length > 0);
            return TempList;
        }

        /// <summary>
        /// Returns the text between the level-th opening delimiter and its matching closer,
        /// counting nesting. For "A[B[C]D]" with "[", level 1 gives "B[C]D" and level 2 gives "C".
        /// Either bracket of a pair selects that pair. For quotes, where both ends are the same
        /// character, a quote opens only while fewer than level are open and otherwise closes. The
        /// input comes back unchanged when delim is absent, sits at index 0, is not one of the
        /// listed delimiters, or no matching closer is found.
        /// </summary>
        public static string Parse_Delimited(string instr, string delim, int level)
        {
            int k, s, t;
            int cnt = 0;
            string Temp_Str1 = instr;
            string LDelim = "";
            string RDelim = "";
            string Tokenstr = "";

            k = instr.IndexOf(delim);
            if (k < 1)
            {
                return instr;
            }

            if (level < 1)
                level = 1;
            if (delim == "\"") { LDelim = "\""; RDelim = "\""; }
            else if (delim == "'") { LDelim = "'"; RDelim = "'"; }
            else if ((delim == "(") || (delim == ")")) { LDelim = "("; RDelim = ")"; }
            else if ((delim == "[") || (delim == "]")) { LDelim = "["; RDelim = "]"; }
            else if ((delim == "{") || (delim == "}")) { LDelim = "{"; RDelim = "}"; }
            else if ((delim == "<") || (delim == ">")) { LDelim = "<"; RDelim = ">"; }

            cnt = 0;
            Tokenstr = instr;
            s = 1;
            t = instr.Length;
            string cc = "";
            for (k = 0; k < instr.Length; k++)
            {
                cc = instr.Substring(k, 1);
                if ((cc == LDelim) && ((LDelim != RDelim) || (cnt < level)))
                {
                    cnt++;
                    if (cnt == level)
                        s = k;
                }
                else if (cc == RDelim)
                {
                    t = k;
                    if (cnt == level)
                    {
                        Tokenstr = Tokenstr.Substring(s + 1, t - s - 1);
                        break;
                    }
                    else
                        cnt--;

                }
            }
            return Tokenstr;
        }

        /// <summary>
        /// Parses one KEYWORD[...] fragment into this parameter. For
        /// SPHEROID["WGS_1984",6378137.0,298.257223563] it sets Type to SPHEROID, Desc to WGS_1984
        /// with quotes and backslashes stripped, Value1 to 6378137.0 and Value2 to 298.257223563.
        /// Inputs shorter than four characters leave every field untouched, and Type is set only
        /// when "[" appears after position 0.
        /// </summary>
        public void Read_PRJ_Structure(string instr)
        {
            int zz;
            string str2 = instr;
            string keystr;
            string Type_Temp;

            if (instr.Length < 4)
                return;

            zz = 0;
            zz = instr.IndexOf("[");
            if (zz > 0)
            {
                Type = str2.Substring(0, zz);
                str2 = str2.Substring(zz + 1);
                // The body is cut at the first closing bracket, so nothing after a nested
                // bracket's close reaches the split below.
                zz = str2.IndexOf("]");
                if (zz > 1)
                    str2 = str2.Substring(0, zz);
            }

            int level = 0;
            List<string> TempList;
            keystr = "";

            // Commas at bracket depth 0 are swapped for tabs. Rebuilding the string keeps its
            // length, so index i stays valid. Commas inside nested brackets stay with their value.
            for (int i = 0; i < str2.Length; i++)
            {
                keystr = str2.Substring(i, 1);
                if (keystr == "[")
                {
                    level++;
                }
                else if (keystr == "]")
                {
                    level--;
                }
                if ((level == 0) && (keystr == ","))
                {
                    Type_Temp = str2.Substring(0, i);
                    string Len_Str_Temp = str2.Substring(i + 1, str2.Length - i - 1);
                    str2 = Type_Temp + "\t" + Len_Str_Temp;
                }
            }

            TempList = Parse_Line_Defined(str2, 0, "\t");
            if (TempList.Count > 0)
            {
                Desc = TempList[0];
                Desc = Regex.Replace(Desc, "\\\\", "");
                Desc = Regex.Replace(Desc, "\"", "");
                if (TempList.Count > 1)
                    Value1 = TempList[1];
                if (TempList.Count > 2)
                    Value2 = TempList[2];
            }
        }
    }
}
