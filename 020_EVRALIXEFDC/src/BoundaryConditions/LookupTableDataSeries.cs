/*
 * Stores one flow lookup table that maps upstream head to flow per layer; for InType 2 and 3 it
 * also maps downstream head. The class reads and writes the table in the qctl.inp text layout and
 * converts between layer counts. ReadSeriesHeader must run first: it parses InType, MQCTL and the
 * head adjustments, then sets RowCnt, whose setter sizes HU, HD and QCTL for that InType.
 * ReadFromFile then fills those arrays, splitting total flows by layer weights for InType 1 and 3.
 * WriteToFile writes the same layout back, turning layers into totals plus a fraction line where
 * the layout stores totals.
 */
using System;
using System.Text;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants.Enums;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    // ************************************************************
    // Class LookupTableDataSeries
    // Purpose: class to hold Lookup Table Data Series
    // ************************************************************
    public class LookupTableDataSeries : DataSeries
    {
        /// <summary>
        /// Layer count: the first dimension of QCTL and the number of weights; ReadFromFile,
        /// WriteToFile and LayerFractions all loop over it.
        /// </summary>
        private int m_LyrCnt;

        /// <summary>
        /// Number of table rows; ReadSeriesHeader copies it into RowCnt.
        /// </summary>
        public int MQCTL;          // QCTL INFO (IF >0 USER DEFINED Q, IF<0 PROGRAM
        /// <summary>
        /// Values from the series header that WriteToFile writes back in the same order.
        /// </summary>
        public double HCTLUA, HCTLUM, HCTLDA, HCTLDM, RMULADJ, ADDADJ;
        public double AQCTL;          // UPGRADE BACK COMPATIBLE TERM
        /// <summary>
        /// HU holds the upstream head for each row and HD the downstream head for each column; HD
        /// is null for InType 0 and 1.
        /// </summary>
        public float[] HU, HD;
        /// <summary>
        /// Flow indexed as [layer, row, column]. The column count is 1 for InType 0 and 1 and
        /// equals the row count otherwise.
        /// </summary>
        public float[,,] QCTL;

        public override object Clone()
        {
            // The constructor shapes Columns from InType and LayerCount before CopyBaseTo copies
            // the base state. The arrays are duplicated with Array.Clone, so editing values in the
            // copy leaves this series unchanged.
            var value = new LookupTableDataSeries(this.m_LyrCnt, this.ID);
            this.CopyBaseTo(value);
            value.m_LyrCnt = m_LyrCnt;
            value.MQCTL = MQCTL;
            value.HCTLUA = HCTLUA;
            value.HCTLUM = HCTLUM;
            value.HCTLDA = HCTLDA;
            value.HCTLDM = HCTLDM;
            value.RMULADJ = RMULADJ;
            value.ADDADJ = ADDADJ;
            value.AQCTL = AQCTL;
            value.HU = (float[])HU?.Clone();
            value.HD = (float[])HD?.Clone();
            value.QCTL = (float[,,])QCTL?.Clone();
            return value;
        }

        public LookupTableDataSeries(int LayerCount, int idx) : base(idx)
        {
            // The multipliers start at 1; a header too short to parse leaves them at these values.
            this.HCTLUM = 1.0;
            this.HCTLDM = 1.0;
            this.RMULADJ = 1.0;
            this.ID = idx;
            this.Type = DataSeriesType.Lookup;
            // InType 0 and 1 get one column per layer after Head: LayerCount 3 gives Head, Layer
            // 1, Layer 2, Layer 3. Other types get the two-column Head/Flow layout.
            if (InType <= 1)
            {
                m_ColCnt = LayerCount + 1;
                Columns = new string[m_ColCnt];
                Units = new string[m_ColCnt];
                Formats = new string[m_ColCnt];

                Columns[0] = "Head";
                Units[0] = "m";
                Formats[0] = "F4";

                for (int I = 1; I < m_ColCnt; I++)
                {
                    Columns[I] = $"Layer {I}";
                    Units[I] = "m³/s";
                    Formats[I] = "F4";
                }
            }
            else
            {
                m_ColCnt = 2;
                Columns = new[] { "Head", "Flow" };
                Units = new[] { "m", "m³/s" };
                Formats = new[] { "F4", "F4" };

            }

            // One weight per layer; ReadFromFile fills these for InType 1, 3 and its fallback
            // branch.
            ArrayResize.Resize1D(ref Weights, LayerCount);
            this.m_LyrCnt = LayerCount;
        }

        // ************************************************************
        // Function FileHeader
        // Purpose: Writes QCTL.INP file header
        // ************************************************************
        public static string FileHeader(Model model, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Builds only the comment block that opens the file, including the flow rule DELH =
            // HCTLUM*HUP - HCTLDM*HDW. It reads nothing from any series beyond the project title.
            using (var StrWriterOut = new StringWriter())
            {
                StrWriterOut.WriteLine("*  {0} - FREE SURFACE ELEVATION OR PRESSURE CONTROLLED FLOW - Version: {1}", "qctl.inp",
                    EFDC_Data.Version);
                StrWriterOut.WriteLine("*  Project: " + model.ProjectTitle);
                StrWriterOut.WriteLine("*");
                StrWriterOut.WriteLine("*  THE FLOW IS GIVEN BY:");
                StrWriterOut.WriteLine("*    HUP=HP()+BELV()+HCTLUA(NS)=ADJUSTED ELEVATION OF UPSTREAM CELL FREE SURFACE");
                StrWriterOut.WriteLine("*    HDW=HP()+BELV()+HCTLDA(NS)=ADJUSTED ELEVATION OF DOWNSTREAM CELL FREE SURFACE");
                StrWriterOut.WriteLine("*    DELH = HCTLUM(NS) * HUP - HCTLDM(NS) * HDW");
                StrWriterOut.WriteLine("*    If DELH <= 0 Then FLOW = 0  ELSE  FLOW = Lookup(QCTL() VS HDIFCTL())");
                StrWriterOut.WriteLine("*");
                StrWriterOut.WriteLine("*  InType MQCTL() HCTLUA() HCTLUM() HCTLDA() HCTLDM() RMULADJ() ADDADJ() AQCTL()");
                StrWriterOut.WriteLine("*    IF ISTYP=0 THEN                             If ISTYP=1 THEN");
                StrWriterOut.WriteLine("*      Loop Over MQCTL HDIFCTL vs QCTL Pairs       Read (WKQ(K),K=1,KC)");
                StrWriterOut.WriteLine("*        (explicit assignment for each layer)      Loop Over MQCTL HDIFCTL vs QCTL Pairs");

                return StrWriterOut.ToString();
            }
        }

        // ************************************************************
        // Property LyrCnt
        // ************************************************************
        public int LyrCnt
        {
            get => m_LyrCnt;
            set => m_LyrCnt = value;
        }

        // ************************************************************
        // Property RowCnt
        // Purpose: EFDC data input attribute
        // ************************************************************
        public override int RowCnt
        {
            get => m_RowCnt;
            set
            {
                // An unchanged value returns early, so the arrays are reallocated or resized only
                // when the row count actually changes.
                if (m_RowCnt == value)
                {
                    return;
                }

                m_RowCnt = value;
                if (InType <= 1)
                {
                    // Single-head table: one column, HD discarded, and QCTL shaped [layers, rows,
                    // 1].
                    m_ColCnt = 1;
                    if (HU == null)
                    {
                        HU = new float[m_RowCnt];
                    }
                    else
                    {
                        ArrayResize.Resize1D(ref HU, m_RowCnt);
                    }

                    HD = null;

                    if (QCTL == null)
                    {
                        QCTL = new float[m_LyrCnt, m_RowCnt, m_ColCnt];
                    }
                    else
                    {
                        // When m_LyrCnt is 0, the existing layer dimension is kept instead of
                        // being collapsed to zero.
                        ArrayResize.Resize3D(ref QCTL, m_LyrCnt > 0 ? m_LyrCnt : QCTL.GetLength(0), m_RowCnt, m_ColCnt);
                    }
                }
                else
                {
                    // A two-head table is square, with one column per downstream head. For
                    // example, MQCTL 5 with 3 layers gives HU[5], HD[5] and QCTL[3,5,5].
                    m_ColCnt = m_RowCnt;
                    if (HU == null)
                    {
                        HU = new float[m_RowCnt];
                    }
                    else
                    {
                        ArrayResize.Resize1D(ref HU, m_RowCnt);
                    }

                    if (HD == null)
                    {
                        HD = new float[m_ColCnt];
                    }
                    else
                    {
                        ArrayResize.Resize1D(ref HD, m_RowCnt);
                    }

                    if (QCTL == null)
                    {
                        QCTL = new float[m_LyrCnt, m_RowCnt, m_ColCnt];
                    }
                    else
                    {
                        ArrayResize.Resize3D(ref QCTL, m_LyrCnt > 0 ? m_LyrCnt : QCTL.GetLength(0), m_RowCnt, m_ColCnt);
                    }
                }
            }
        }

        // ************************************************************
        // Sub ResizeWCLayers
        // ************************************************************
        public override void ResizeWCLayers(int KKC)
        {
            int K;
            double WT;
            double KValue;

            // KKC is the new layer count; nothing changes when it is 0 or when m_ClsCnt is 0.
            if (KKC == 0 || m_ClsCnt == 0)
            {
                return;
            }

            // Weights is resized on every call that gets past the guard, even when the layer count
            // stays the same.
            ArrayResize.Resize1D(ref Weights, KKC);

            if (Type == DataSeriesType.ChannelDikeCell)
            {
                WT = 1.0 / KKC;
            }
            else
            {
                WT = 1.0 / KKC;
            }

            KValue = 0.0;
            if (double.IsNaN(WT))
            {
                WT = 1.0;
            }

            // Fewer layers: each row/column flow is summed over the old layers, spread evenly over
            // the new count, and written into the first KKC layers before the array is trimmed, so
            // the total is kept. Example: four layers of 2.0 reduced to KKC 2 sum to 8, leaving
            // 4.0 in each remaining layer.
            if (m_LyrCnt > KKC)
            {
                // *** COMBINE LAYERS INTO FEWER LAYERS
                for (int R = 0; R < m_RowCnt; R++)
                {
                    for (int C = 0; C < m_ColCnt; C++)
                    {
                        KValue = 0.0;
                        for (K = 0; K < m_LyrCnt; K++)
                        {
                            KValue += QCTL[K, R, C];
                        }

                        KValue *= WT;
                        for (K = 0; K < KKC; K++)
                        {
                            QCTL[K, R, C] = (float)KValue;
                        }
                    }
                }

                ArrayResize.Resize3D(ref QCTL, KKC, m_RowCnt, m_ColCnt);
            }
            else
            if (m_LyrCnt < KKC)
            {
                // More layers: the array grows first so the new slots exist. The sum still runs
                // over the old m_LyrCnt layers only, and the result is spread evenly. Example:
                // layers 3 and 5 expanded to KKC 4 give 2.0 in each of the four layers.
                ArrayResize.Resize3D(ref QCTL, KKC, m_RowCnt, m_ColCnt);
                for (int R = 0; R < m_RowCnt; R++)
                {
                    for (int C = 0; C < m_ColCnt; C++)
                    {
                        KValue = 0.0;
                        for (K = 0; K < m_LyrCnt; K++)
                        {
                            KValue += QCTL[K, R, C];
                        }

                        KValue = (float)(KValue * WT);

                        for (K = 0; K < KKC; K++)
                        {
                            QCTL[K, R, C] = (float)KValue;
                        }
                    }
                }
            }

            // Stored last because both loops above rely on the old count.
            m_LyrCnt = KKC;
        }

        /// <summary>
        /// Reads the table body that follows the series header. RowCnt, m_LyrCnt and InType must
        /// already be set so HU, HD and QCTL have their shape. A line with too few tokens is
        /// logged, and that row keeps its previous values.
        /// </summary>
        public virtual void ReadFromFile(Model model, StreamReader fi)
        {
            string buffer = "";
            string[] Tokens;
            float TmpVal = 0.0f;
            bool LC_7363;

            // Set only for projects with a version year of 1998 or earlier whose grid area and LC
            // match one of three fixed pairs. When it is set, InType 0, 2 and 3 tables are read by
            // the last branch instead of their own; InType 1 is still read normally.
            LC_7363 = model.ProjVersion.Year <= 1998 && model.Grid.Area == 7084545.5 && model.Grid.LC == 7363;
            if (!LC_7363)
            {
                LC_7363 = model.ProjVersion.Year <= 1998 && model.Grid.Area == 2806912 && model.Grid.LC == 13213;
            }

            if (!LC_7363)
            {
                LC_7363 = model.ProjVersion.Year <= 1998 && model.Grid.Area == 9944992 && model.Grid.LC == 17960;
            }

            if (!LC_7363 && InType == 0)
            {
                for (int R = 0; R < m_RowCnt; R++)
                {
                    buffer = fi.ReadLine();
                    Tokens = buffer.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // Needs the head plus one flow per layer, so 3 layers need at least 4 tokens.
                    if (Tokens.Length > m_LyrCnt)
                    {
                        HU[R] = Parse.ParseFltSafe(Tokens[0], HU[R]);
                        for (int K = 0; K < m_LyrCnt; K++)
                        {
                            QCTL[K, R, 0] = Parse.ParseFltSafe(Tokens[K + 1], QCTL[K, R, 0]);
                        }
                    }
                    else
                    {
                        LimitedLogger.Log("Error parsing line {0}", R + 1);
                    }
                }
            }
            else if (InType == 1)
            {
                buffer = fi.ReadLine();
                Tokens = buffer.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // A weight line with fewer tokens than layers falls back to equal weights of
                // 1/m_LyrCnt.
                if (Tokens.Length >= m_LyrCnt)
                {
                    double weightSum = 0.0;
                    for (int K = 0; K < m_LyrCnt; K++)
                    {
                        if (K < Weights.Length)
                        {
                            Weights[K] = Parse.ParseDblSafe(Tokens[K], Weights[K]);
                            weightSum += Weights[K];
                        }
                    }

                    // The weights must sum to 1 within ±0.05; otherwise the problem is logged and
                    // equal weights are used. For example, 0.3, 0.3, 0.3 (sum 0.9) becomes one
                    // third each.
                    if (weightSum < 0.95 || weightSum > 1.05)
                    {
                        LimitedLogger.Log("Weighting factors are incorrect for series {0}", this.Name);
                        for (int K = 0; K < m_LyrCnt; K++)
                        {
                            if (K < Weights.Length)
                            {
                                Weights[K] = 1.0 / m_LyrCnt;
                            }
                        }
                    }
                }
                else
                {
                    LimitedLogger.Log("Error parsing layer weights for hydraulic structure {0}", Name);
                    for (int K = 0; K < m_LyrCnt; K++)
                    {
                        if (K < Weights.Length)
                        {
                            Weights[K] = 1.0 / m_LyrCnt;
                        }
                    }
                }

                for (int R = 0; R < m_RowCnt; R++)
                {
                    buffer = fi.ReadLine();
                    Tokens = buffer.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (Tokens.Length >= 2)
                    {
                        HU[R] = Parse.ParseFltSafe(Tokens[0], HU[R]);
                        TmpVal = Parse.ParseFltSafe(Tokens[1], TmpVal);
                        for (int K = 0; K < m_LyrCnt; K++)
                        {
                            if (K < Weights.Length)
                            {
                                // The single total flow is split by weight: weights 0.2, 0.3, 0.5
                                // with a flow of 10 give 2, 3 and 5.
                                QCTL[K, R, 0] = (float)(Weights[K] * TmpVal);
                            }
                        }
                    }
                    else
                    {
                        LimitedLogger.Log("Error parsing line {0}", R + 1);
                    }
                }
            }
            else if (!LC_7363 && InType == 2)
            {
                // Read block by block: for each downstream-head column there is one line per
                // upstream-head row. HD[C] is reassigned on every line of its block, so the value
                // from the block's last line is the one kept.
                for (int C = 0; C < m_ColCnt; C++)
                {
                    for (int R = 0; R < m_RowCnt; R++)
                    {
                        buffer = fi.ReadLine();
                        Tokens = buffer.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (Tokens.Length >= m_LyrCnt + 2)
                        {
                            HU[R] = Parse.ParseFltSafe(Tokens[0], HU[R]);
                            HD[C] = Parse.ParseFltSafe(Tokens[1], HD[C]);

                            for (int K = 0; K < m_LyrCnt; K++)
                            {
                                QCTL[K, R, C] = Parse.ParseFltSafe(Tokens[K + 2], QCTL[K, R, C]);
                            }
                        }
                        else
                        {
                            LimitedLogger.Log("Error parsing line {0}", R + 1);
                        }
                    }
                }
            }
            else if (!LC_7363 && InType == 3)
            {
                buffer = fi.ReadLine();
                Tokens = buffer.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // Unlike InType 1, these weights are neither checked for their sum nor replaced
                // when the line is short.
                if (Tokens.Length >= m_LyrCnt)
                {
                    for (int K = 0; K < m_LyrCnt; K++)
                    {
                        if (K < Weights.Length)
                        {
                            Weights[K] = Parse.ParseDblSafe(Tokens[K], Weights[K]);
                        }
                    }
                }
                else
                {
                    LimitedLogger.Log("Error parsing layer weights for hydraulic structure {0}", Name);
                }

                for (int C = 0; C < m_ColCnt; C++)
                {
                    for (int R = 0; R < m_RowCnt; R++)
                    {
                        buffer = fi.ReadLine();
                        Tokens = buffer.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (Tokens.Length >= 3)
                        {
                            HU[R] = Parse.ParseFltSafe(Tokens[0], HU[R]);
                            HD[C] = Parse.ParseFltSafe(Tokens[1], HD[C]);
                            QCTL[0, R, C] = Parse.ParseFltSafe(Tokens[2], QCTL[0, R, C]);

                            // Runs from the top layer down because layer 0 holds the parsed total,
                            // so it must be overwritten last, after every other layer has used it.
                            for (int K = m_LyrCnt - 1; K >= 0; K--)
                            {
                                if (K < Weights.Length)
                                {
                                    QCTL[K, R, C] = (float)(Weights[K] * QCTL[0, R, C]);
                                }
                            }
                        }
                        else
                        {
                            LimitedLogger.Log("Error parsing line {0}", R + 1);
                        }
                    }
                }
            }
            else
            {
                // Fallback branch: the first line is skipped and the second is taken as the layer
                // weights. The table is then read into column 0, with one downstream head per row,
                // and InType becomes 3 so WriteToFile uses the InType 3 layout.
                buffer = fi.ReadLine();
                buffer = fi.ReadLine();
                if (HD == null)
                {
                    // HD is null when the table was shaped for InType 0 or 1, so it is created
                    // here with one entry per row.
                    HD = new float[m_RowCnt];
                }
                Tokens = buffer.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (Tokens.Length >= m_LyrCnt)
                {
                    for (int K = 0; K < m_LyrCnt; K++)
                    {
                        if (K < Weights.Length)
                        {
                            Weights[K] = Parse.ParseDblSafe(Tokens[K], Weights[K]);
                        }
                    }
                }
                else
                {
                    LimitedLogger.Log("Error parsing layer weights for hydraulic structure {0}", Name);
                }

                for (int R = 0; R < m_RowCnt; R++)
                {
                    buffer = fi.ReadLine();
                    Tokens = buffer.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (Tokens.Length >= 3)
                    {
                        HU[R] = Parse.ParseFltSafe(Tokens[0], HU[R]);
                        HD[R] = Parse.ParseFltSafe(Tokens[1], HD[R]);
                        QCTL[0, R, 0] = Parse.ParseFltSafe(Tokens[2], QCTL[0, R, 0]);

                        for (int K = m_LyrCnt - 1; K >= 0; K--)
                        {
                            if (K < Weights.Length)
                            {
                                QCTL[K, R, 0] = (float)(Weights[K] * QCTL[0, R, 0]);
                            }
                        }
                    }
                    else
                    {
                        LimitedLogger.Log("Error parsing line {0}", R + 1);
                    }
                }

                InType = 3;
            }
        }

        public void ReadSeriesHeader(StreamReader fi, string strData, int idx)
        {
            string[] Tokens;
            string name;
            int Cnt = InputUtilities.ParseDataLine(strData, out Tokens, out name, true);

            // A blank name falls back to CTRL_ followed by idx.
            this.Name = !string.IsNullOrEmpty(name) ? name : string.Format("CTRL_{0}", idx);

            // All nine fields are needed; a shorter line is logged and every field stays
            // unchanged. int.TryParse leaves InType or MQCTL at 0 when its token is not an
            // integer.
            if (Cnt > 8)
            {
                int.TryParse(Tokens[0], out InType);
                int.TryParse(Tokens[1], out MQCTL);
                HCTLUA = Parse.ParseDblSafe(Tokens[2], HCTLUA);
                HCTLUM = Parse.ParseDblSafe(Tokens[3], HCTLUM);
                HCTLDA = Parse.ParseDblSafe(Tokens[4], HCTLDA);
                HCTLDM = Parse.ParseDblSafe(Tokens[5], HCTLDM);
                RMULADJ = Parse.ParseDblSafe(Tokens[6], RMULADJ);
                ADDADJ = Parse.ParseDblSafe(Tokens[7], ADDADJ);
                AQCTL = Parse.ParseDblSafe(Tokens[8], AQCTL);

                // Tokens 2 to 5 are read a second time into the time and value offset and scale
                // fields, so those hold the same numbers as HCTLUA, HCTLUM, HCTLDA and HCTLDM.
                TimeOffset = Parse.ParseDblSafe(Tokens[2], TimeOffset);
                TimeScale = Parse.ParseDblSafe(Tokens[3], TimeScale);
                ValueOffset = Parse.ParseFltSafe(Tokens[4], ValueOffset);
                ValueScale = Parse.ParseFltSafe(Tokens[5], ValueScale);

                // Set after InType so the RowCnt setter sizes HU, HD and QCTL for this table type.
                RowCnt = MQCTL;
            }
            else
            {
                LimitedLogger.Log("Error parsing series header: {0}", strData);
            }
        }

        // ************************************************************
        // Function ToString
        // Purpose: Return name of object
        // ************************************************************
        public override string ToString()
        {
            return Name;
        }

        public override string ColumnHeaders()
        {
            var builder = new StringBuilder();
            // Names the nine header fields in the order WriteToFile writes them.
            builder.Append("*  ISTYPE    MQCTL   HCTLUA   HCTLUM   HCTLDA   HCTLDM   RMULADJ   ADDADJ   AQCTL");
            return builder.ToString();
        }

        // ************************************************************
        // Function WriteToFile
        // Purpose: Writes QCTL file
        // ************************************************************
        public void WriteToFile(StreamWriter fo, Model model)
        {
            string julianTm;
            float val;
            julianTm = JulianTimeFormat();

            val = 0.0f;
            // Header in the order ReadSeriesHeader parses it. RowCnt is written in the position
            // read back as MQCTL, and the name follows the '!'.
            fo.WriteLine("{0,9:D} {1,9:D} {2,9:F3} {3,9:F3} {4,9:F3} {5,9:F3} {6,9:F3} {7,9:F3} {8,9:F3} ! {9}",
                InType, RowCnt, HCTLUA, HCTLUM, HCTLDA, HCTLDM, RMULADJ, ADDADJ, AQCTL, Name);

            if (InType == 0)
            {
                // InType 0: one line per row, holding the head and then each layer's flow.
                for (int R = 0; R <= RowCnt - 1; R++)
                {
                    fo.Write(" {0,14:" + Formats[0] + "}", this.HU[R]);
                    for (int K = 0; K <= LyrCnt - 1; K++)
                    {
                        fo.Write(" {0,9:0.0###e0}", this.QCTL[K, R, 0]);
                    }
                    fo.WriteLine();
                }
            }
            else if (InType == 1)
            {
                // InType 1 stores one total per row. The layer split is written as a fraction
                // line, and each row sums its layers back into one flow, which ReadFromFile
                // multiplies by the weights again.
                double[] fractions = LayerFractions(model);
                // Seed the line with an equivalent number of blank space (that the "Head" value would have in it's same column)
                fo.Write("{0,14}", " "); 
                for (int K = 0; K <= LyrCnt - 1; K++)
                {
                    fo.Write(string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0,9:F6}", fractions[K]));
                }
                fo.WriteLine();
                for (int R = 0; R <= RowCnt - 1; R++)
                {
                    val = 0;
                    for (int K = 0; K <= LyrCnt - 1; K++)
                    {
                        val = val + QCTL[K, R, 0];
                    }
                    fo.WriteLine(" {0,9:" + Formats[0] + "} {1,9:0.0###e0}", HU[R], val);
                }
            }
            else if (InType == 2)
            {
                // InType 2: column-major blocks in the same order ReadFromFile reads them, each
                // line holding both heads and every layer's flow.
                for (int C = 0; C <= ColCnt - 1; C++)
                {
                    for (int R = 0; R <= RowCnt - 1; R++)
                    {
                        fo.Write(" {0,9:" + Formats[0] + "} {1,9:" + Formats[1] + "}", HU[R], HD[C]);
                        for (int K = 0; K <= LyrCnt - 1; K++)
                        {
                            fo.Write(" {0,9:0.0###e0}", QCTL[K, R, C]);
                        }
                        fo.WriteLine();
                    }
                }
            }
            else if (InType == 3)
            {
                // InType 3 writes the fraction line like InType 1, then each cell's layer total
                // with three decimals. Any other InType writes only the header line.
                double[] fractions = LayerFractions(model);
                fo.Write("{0,14}", " ");
                for (int K = 0; K <= LyrCnt - 1; K++)
                {
                    fo.Write(string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0,9:F6}", fractions[K]));
                }
                fo.WriteLine();
                for (int C = 0; C <= ColCnt - 1; C++)
                {
                    for (int R = 0; R <= RowCnt - 1; R++)
                    {
                        val = 0;

                        // three column
                        for (int K = 0; K <= LyrCnt - 1; K++)
                        {
                            val += QCTL[K, R, C];
                        }
                        fo.WriteLine(" {0,9:" + Formats[0] + "} {1,9:" + Formats[1] + "} {2,9:F3}", HU[R], HD[C], val);
                    }
                }
            }
        }

        /// <summary>
        /// Per-layer shares for the fraction line, tried in order until one applies. First comes
        /// the layer split of the first table cell, scanning columns then rows, whose total is not
        /// zero. Next come the Weights if they sum to 1 within ±0.05, then the grid's GlobalDzc
        /// through ToLayerFractions, and finally equal shares. With no layers, an empty array is
        /// returned.
        /// </summary>
        private double[] LayerFractions(Model model)
        {
            double[] fractions = new double[m_LyrCnt];
            if (m_LyrCnt < 1)
            {
                return fractions;
            }

            if (QCTL != null)
            {
                int layersAvailable = Math.Min(m_LyrCnt, QCTL.GetLength(0));
                // The bounds also respect QCTL's real dimensions, so counts larger than the array
                // are never read past its end.
                int rowsAvailable = Math.Min(m_RowCnt, QCTL.GetLength(1));
                int colsAvailable = QCTL.GetLength(2);

                for (int C = 0; C < colsAvailable; C++)
                {
                    for (int R = 0; R < rowsAvailable; R++)
                    {
                        double total = 0.0;
                        for (int K = 0; K < layersAvailable; K++)
                        {
                            total += QCTL[K, R, C];
                        }

                        // Skips all-zero cells, whose shares would divide by zero. For example,
                        // layer flows 2, 3, 5 in the first nonzero cell give 0.2, 0.3, 0.5.
                        if (Math.Abs(total) < 1e-12)
                        {
                            continue;
                        }

                        for (int K = 0; K < layersAvailable; K++)
                        {
                            fractions[K] = QCTL[K, R, C] / total;
                        }

                        return fractions;
                    }
                }
            }

            if (Weights != null && Weights.Length >= m_LyrCnt)
            {
                double weightSum = 0.0;
                for (int K = 0; K < m_LyrCnt; K++)
                {
                    weightSum += Weights[K];
                }

                // Accepted weights are divided by their sum: 0.33, 0.33, 0.35 (sum 1.01) become
                // about 0.327, 0.327, 0.347.
                if (weightSum >= 0.95 && weightSum <= 1.05)
                {
                    for (int K = 0; K < m_LyrCnt; K++)
                    {
                        fractions[K] = Weights[K] / weightSum;
                    }

                    return fractions;
                }
            }

            float[] layerFractions = model?.Grid?.ControlData?.GridVertical?.GlobalDzc;
            if (layerFractions != null && layerFractions.Length >= m_LyrCnt)
            {
                var result = ToLayerFractions(layerFractions, m_LyrCnt);
                for (int K = 0; K < m_LyrCnt; K++)
                {
                    fractions[K] = result[K];
                }

                return fractions;
            }

            // Last resort: equal shares, so 4 layers give 0.25 each.
            for (int K = 0; K < m_LyrCnt; K++)
            {
                fractions[K] = 1.0 / m_LyrCnt;
            }

            return fractions;
        }

    }
}
