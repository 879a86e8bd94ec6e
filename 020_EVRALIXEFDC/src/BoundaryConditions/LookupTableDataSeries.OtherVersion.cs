/*
 * Holds a hydraulic-structure lookup table that gives flow per layer from upstream head (InType 0
 * and 1) or from upstream and downstream heads (InType 2 and 3), and reads and writes it in the
 * qctl.inp layouts. The RowCnt setter sizes HU, HD and QCTL according to InType, so InType must be
 * set before RowCnt. RowCnt must also be set before ReadFromFile, because the reader loops over
 * RowCnt and writes into those arrays. WriteToFile emits the same layouts; for types 1 and 3 it
 * sums each cell's per-layer flows into one total. ResizeWCLayers spreads the flows evenly when
 * the layer count changes.
 */
using System;
using System.IO;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Constants;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// QCTL is indexed [layer, upstream-head row, downstream-head column]; for InType 0 and 1 the
    /// column dimension is 1 and HD stays null.
    /// </summary>
    [Serializable]
    public class LookupTableDataSeries : EFDC_DataSeries
    {
        /// <summary>
        /// Size of the first dimension of QCTL, changed only by the constructor and ResizeWCLayers;
        /// ResizeWCLayers compares it against the new count, so it must match QCTL's real layer
        /// dimension.
        /// </summary>
        int m_LyrCnt;
        /// <summary>
        /// WriteToFile writes RowCnt in the MQCTL position, not this field.
        /// </summary>
        public int MQCTL;             // Number of Lookup Table Pairs - HCTL vs QCTL
        public double HCTLUA;         // Upstream Reference Elevation
        public double HCTLDA;         // Downstream Reference Elevation
        /// <summary>
        /// These are declared with new, so code that holds this object as an EFDC_DataSeries reads
        /// the base members, not these.
        /// </summary>
        public new double HCTLUM;      // Upstream Head Adjustment Multiplier
        public new double HCTLDM;      // Downstream Head Adjustment Multiplier
        public double RMULADJ;        // Global Multiplier for the Lookup Table (all flows adjusted by this value)
        public double ADDADJ;         // Global Addition Constant for the Lookup Table (all flows adjusted by this value)
        public double AQCTL;          // Additional Constant Flow
        /// <summary>
        /// One upstream head per table row.
        /// </summary>
        public float[] HU;
        /// <summary>
        /// One downstream head per table column; null while InType is 0 or 1.
        /// </summary>
        public float[] HD;
        public float[,,] QCTL;

        /// <summary>
        /// Column labels follow InType at construction time. For example, LayerCount 3 with InType
        /// 0 gives four columns: Head, then Layer 1 to Layer 3.
        /// </summary>
        public LookupTableDataSeries(int LayerCount, int idx) : base(idx)
        {
            HCTLUM = 1.0;
            HCTLDM = 1.0;
            RMULADJ = 1.0;
            ID = idx;
            Type = DataSeriesType.Structure;

            if (InType <= 1)
            {
                ColCnt = LayerCount + 1;

                Columns = new string[ColCnt];
                Units = new string[ColCnt];
                Formats = new string[ColCnt];
                Columns[0] = "Head";
                Units[0] = "m";
                Formats[0] = "F4";
                for (int i = 1; i < ColCnt; i++)
                {
                    Columns[i] = $"Layer {i}";
                    Units[i] = "m³/s";
                    Formats[i] = "F4";
                }
            }
            else
            {
                ColCnt = 2;

                Columns = new string[] { "Head", "Flow" };
                Units = new string[] { "m", "m³/s" };
                Formats = new string[] { "F4", "F4" };
            }
            // One weight per layer, ready for the weight line that ReadFromFile parses for types
            // other than 0.
            ArrayResize.Resize1D(ref Weights, LayerCount);
            m_LyrCnt = LayerCount;
        }

        /// <summary>
        /// Builds the comment block for qctl.inp; with EEMS85 the first line has no version, and
        /// the project title line is left out, so model is used only for other formats.
        /// </summary>
        public static string FileHeader(Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            using (StringWriter sw = new StringWriter())
            {
                if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                {
                    sw.WriteLine("**  READ IN FREE SURFACE ELEVATION OR PRESSURE CONTROLLED FLOWS FROM THE FILE {0}",
                    "qctl.inp");
                }
                else
                {
                    sw.WriteLine("*  {0} - FREE SURFACE ELEVATION OR PRESSURE CONTROLLED FLOW - Version: {1}",
                    "qctl.inp",
                    EFDC_Data.Version);
                    sw.WriteLine("*  Project: " + model.ProjectTitle);
                }
                sw.WriteLine("*");
                sw.WriteLine("*  THE FLOW IS GIVEN BY:");
                sw.WriteLine("*    HUP=HP()+BELV()+HCTLUA(NS)=ADJUSTED ELEVATION OF UPSTREAM CELL FREE SURFACE");
                sw.WriteLine("*    HDW=HP()+BELV()+HCTLDA(NS)=ADJUSTED ELEVATION OF DOWNSTREAM CELL FREE SURFACE");
                sw.WriteLine("*    DELH = HCTLUM(NS) * HUP - HCTLDM(NS) * HDW");
                sw.WriteLine("*    If DELH <= 0 Then FLOW = 0  ELSE  FLOW = Lookup(QCTL() VS HDIFCTL())");
                sw.WriteLine("*");
                sw.WriteLine("*  InType MQCTL() HCTLUA() HCTLUM() HCTLDA() HCTLDM() RMULADJ() ADDADJ() AQCTL()");
                sw.WriteLine("*    IF ISTYP=0 THEN                             If ISTYP=1 THEN");
                sw.WriteLine("*      Loop Over MQCTL HDIFCTL vs QCTL Pairs       Read (WKQ(K),K=1,KC)");
                sw.WriteLine("*        (explicit assignment for each layer)      Loop Over MQCTL HDIFCTL vs QCTL Pairs");
                return sw.ToString();
            }
        }

        public int LyrCnt => m_LyrCnt;

        /// <summary>
        /// Setting the row count reallocates the head and flow arrays to match the current InType.
        /// </summary>
        public override int RowCnt
        {
            get => m_RowCnt;
            set
            {
                // Returning early keeps the table contents when the same count is assigned again.
                if (m_RowCnt == value) return;           // Already set

                m_RowCnt = value;
                // A single column per row, so only upstream heads apply and HD is dropped.
                if (InType <= 1)
                {
                    m_ColCnt = 1;
                    if (HU == null) HU = new float[m_RowCnt];
                    else ArrayResize.Resize1D(ref HU, m_RowCnt);
                    HD = null;
                    if (QCTL == null) QCTL = new float[m_LyrCnt, m_RowCnt, m_ColCnt];
                    else ArrayResize.Resize3D(ref QCTL, m_LyrCnt, m_RowCnt, m_ColCnt);
                }
                else
                {
                    // The table is square: there are as many downstream-head columns as
                    // upstream-head rows. RowCnt 5 with 3 layers gives a 3x5x5 QCTL.
                    m_ColCnt = m_RowCnt;

                    if (HU == null) HU = new float[m_RowCnt];
                    else ArrayResize.Resize1D(ref HU, m_RowCnt);
                    if (HD == null) HD = new float[m_ColCnt];
                    else ArrayResize.Resize1D(ref HD, m_RowCnt);
                    if (QCTL == null) QCTL = new float[m_LyrCnt, m_RowCnt, m_ColCnt];
                    else ArrayResize.Resize3D(ref QCTL, m_LyrCnt, m_RowCnt, m_ColCnt);

                }

            }
        }


        /// <summary>
        /// Changes the layer count to KKC and sets every new layer to the total of the old layers
        /// divided by KKC, so each cell's summed flow stays the same.
        /// </summary>
        public override void ResizeWCLayers(int KKC)
        {
            // With zero layers or a zero m_ClsCnt, nothing changes, and m_LyrCnt keeps its old
            // value.
            if (KKC == 0 || m_ClsCnt == 0) return;

            ArrayResize.Resize1D(ref Weights, KKC);
            // Both outcomes of the condition are 1/KKC.
            double new_mult = Type == DataSeriesType.Flow ? 1.0D / KKC : 1.0D / KKC;
            double sum = 0;
            if (double.IsNaN(new_mult)) new_mult = 1;
            // Shrinking, example: old layers 1, 2, 3 with KKC 2 sum to 6, and each of the two
            // remaining layers gets 3.
            if (m_LyrCnt > KKC)
            {
                for (int c_r = 0; c_r < m_RowCnt; c_r++)
                {
                    for (int c_c = 0; c_c < m_ColCnt; c_c++)
                    {
                        sum = 0;
                        for (int c_l = 0; c_l < m_LyrCnt; c_l++)
                        {
                            sum += QCTL[c_l, c_r, c_c];
                        }
                        sum *= new_mult;
                        for (int c_l = 0; c_l < KKC; c_l++)
                        {
                            QCTL[c_l, c_r, c_c] = (float)sum;
                        }
                    }
                }
                // The array is cut only after the values are written, so the first KKC layers keep
                // them.
                ArrayResize.Resize3D(ref QCTL, KKC, m_RowCnt, m_ColCnt);
            }
            else if (m_LyrCnt < KKC)
            {
                // Growing: the array is enlarged first so indexes up to KKC are valid. The sum
                // covers only the old m_LyrCnt layers; for example, 2 and 4 with KKC 3 give 2 in
                // each layer.
                ArrayResize.Resize3D(ref QCTL, KKC, m_RowCnt, m_ColCnt);

                for (int c_r = 0; c_r < m_RowCnt; c_r++)
                {
                    for (int c_c = 0; c_c < m_ColCnt; c_c++)
                    {
                        sum = 0;
                        for (int c_l = 0; c_l < m_LyrCnt; c_l++)
                        {
                            sum += QCTL[c_l, c_r, c_c];
                        }
                        sum = (float)(sum * new_mult);
                        for (int c_l = 0; c_l < KKC; c_l++)
                        {
                            QCTL[c_l, c_r, c_c] = (float)sum;
                        }
                    }
                }
            }
            // Recorded last because both loops above need the old layer count.
            m_LyrCnt = KKC;
        }

        /// <summary>
        /// Reads the table body in the layout chosen by InType and the legacy check. Each parse
        /// gets the current value as its fallback, so a bad token leaves the old value. A line with
        /// too few tokens only prints a message, and the reader still moves on one line.
        /// </summary>
        public virtual void ReadFromFile(Model model, StreamReader fi)
        {
            string strTemp = "";
            string[] tokens;
            float qWU = 0;      // weighted q

            // Legacy models that use a different file layout
            // ---------------------------------------------------------------------------
            bool IsSI = (model.ProjVersion.Year <= 1998 && model.Grid.Area == 7084545.5 && model.Grid.LC == 7363);
            // A project year of 1998 or earlier, together with one of three fixed pairs of grid
            // area and LC, marks the legacy layout. Such models reach the final branch unless
            // InType is 1.
            if (!IsSI) IsSI = model.ProjVersion.Year <= 1998 && model.Grid.Area == 2806912.0 && model.Grid.LC == 13213;
            if (!IsSI) IsSI = model.ProjVersion.Year <= 1998 && model.Grid.Area == 9944992.0 && model.Grid.LC == 17960;
            // ---------------------------------------------------------------------------

            if (!IsSI && InType == 0)                                                   // Old InType == 0,
            {
                // Each row holds the head followed by one flow per layer, read directly.
                for (int i = 0; i < RowCnt; i++)
                {
                    strTemp = fi.ReadLine();
                    tokens = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // The check needs more tokens than m_LyrCnt, so the row holds the head and
                    // one flow value per layer.
                    if (tokens.Length > m_LyrCnt)
                    {
                        HU[i] = tokens[0].ParseFltSafe(HU[i]);
                        for (int j = 0; j < m_LyrCnt; j++)
                            QCTL[j, i, 0] = tokens[j + 1].ParseFltSafe(QCTL[j, i, 0]);
                    }
                    else
                    {
                        Console.WriteLine("Error parsing line {0}", i + 1);
                    }
                }
            }
            else if (InType == 1)
            {
                // The first line holds one weight per layer, followed by rows of head and total
                // flow.
                strTemp = fi.ReadLine();
                tokens = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length >= m_LyrCnt)
                {
                    double sum = 0;
                    for (int i = 0; i < m_LyrCnt; i++)
                    {
                        if (i < Weights.Length)
                        {
                            Weights[i] = tokens[i].ParseDblSafe(Weights[i]);      // Parse for weighting factors
                            sum += Weights[i];
                        }
                    }
                    // Weights must sum to 1 within 5 percent. For example, 0.3, 0.3 and 0.3 sum to
                    // 0.9, so each weight is reset to 1/3.
                    if (sum < 0.95 || sum > 1.05)
                    {
                        Console.WriteLine("Weighting factors are incorrect for series {0}", Name);
                        for (int i = 0; i < m_LyrCnt; i++)
                        {
                            if (i < Weights.Length) Weights[i] = 1.0 / m_LyrCnt;
                        }
                    }
                }
                else
                {
                    Console.WriteLine("Error parsing layer weights for hydraulic structure {0}", Name);
                    for (int i = 0; i < m_LyrCnt; i++)
                    {
                        if (i < Weights.Length) Weights[i] = 1.0 / m_LyrCnt;
                    }
                }
                // Each layer gets weight times total flow. If the total fails to parse, qWU keeps
                // the previous row's value.
                for (int i = 0; i < RowCnt; i++)
                {
                    strTemp = fi.ReadLine();
                    tokens = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length >= 2)
                    {
                        HU[i] = tokens[0].ParseFltSafe(HU[i]);                        // Parse Heads
                        qWU = tokens[1].ParseFltSafe(qWU);                   // Parse total Flow
                        for (int j = 0; j < m_LyrCnt; j++)
                            if (j <= Weights.Length) QCTL[j, i, 0] = (float)(Weights[j] * qWU);
                    }
                    else
                    {
                        Console.WriteLine("Error parsing line {0}", i + 1);
                    }
                }
            }
            else if (!IsSI && InType == 2)
            {
                // The file holds m_ColCnt blocks of RowCnt lines, each line with upstream head,
                // downstream head and per-layer flows. HU is rewritten in each block, so the last
                // block's heads remain. The error line number counts within a block.
                for (int c = 0; c < m_ColCnt; c++)
                {
                    for (int i = 0; i < RowCnt; i++)
                    {
                        strTemp = fi.ReadLine();
                        tokens = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (tokens.Length >= m_LyrCnt + 2)
                        {
                            HU[i] = tokens[0].ParseFltSafe(HU[i]);
                            HD[c] = tokens[1].ParseFltSafe(HD[c]);
                            for (int j = 0; j < m_LyrCnt; j++)
                                QCTL[j, i, c] = tokens[j + 2].ParseFltSafe(QCTL[j, i, c]);
                        }
                        else
                        {
                            Console.WriteLine("Error parsing line {0}", i + 1);
                        }
                    }
                }
            }
            else if (!IsSI && InType == 3)
            {
                // Unlike InType 1, these weights get no sum check and no fallback.
                strTemp = fi.ReadLine();
                tokens = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length >= m_LyrCnt)
                {
                    for (int i = 0; i < m_LyrCnt; i++)
                    {
                        if (i < Weights.Length) Weights[i] = tokens[i].ParseDblSafe(Weights[i]);      // Parse for weighting factors
                    }
                }
                else
                {
                    Console.WriteLine("Error parsing layer weights for hydraulic structure {0}", Name);
                }
                for (int c = 0; c < m_ColCnt; c++)
                {
                    for (int i = 0; i < RowCnt; i++)
                    {
                        strTemp = fi.ReadLine();
                        tokens = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (tokens.Length >= 3)
                        {
                            HU[i] = tokens[0].ParseFltSafe(HU[i]);
                            HD[c] = tokens[1].ParseFltSafe(HD[c]);
                            // The total is parked in layer 0, and the loop runs downward so layer
                            // 0 is overwritten last, after the other layers have used the total.
                            // With total 10 and weights 0.2 and 0.8, layer 1 gets 8, then layer 0
                            // gets 2.
                            QCTL[0, i, c] = tokens[2].ParseFltSafe(QCTL[0, i, c]);
                            for (int j = m_LyrCnt - 1; j >= 0; j--)
                                if (j < Weights.Length) QCTL[j, i, c] = (float)(Weights[j] * QCTL[0, i, c]);
                        }
                        else
                        {
                            Console.WriteLine("Error parsing line {0}", i + 1);
                        }
                    }
                }
            }
            else                            //       Canyon:  InType == 2
            {
                // The first line is discarded; the weights are on the second.
                strTemp = fi.ReadLine();
                strTemp = fi.ReadLine();
                // HD may be null here because the RowCnt setter drops it for InType 0 and 1. Each
                // row's downstream head is stored at the same index, and only column 0 of QCTL is
                // filled.
                if (HD == null) HD = new float[m_RowCnt];
                tokens = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length >= m_LyrCnt)
                {
                    for (int i = 0; i < m_LyrCnt; i++)
                    {
                        if (i < Weights.Length) Weights[i] = tokens[i].ParseDblSafe(Weights[i]);  // Parse for weighting factors
                    }
                }
                else
                {
                    Console.WriteLine("Error parsing layer weights for hydraulic structure {0}", Name);
                }
                for (int i = 0; i < m_RowCnt; i++)
                {
                    strTemp = fi.ReadLine();
                    tokens = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length >= 3)
                    {
                        HU[i] = tokens[0].ParseFltSafe(HU[i]);
                        HD[i] = tokens[1].ParseFltSafe(HD[i]);
                        QCTL[0, i, 0] = tokens[2].ParseFltSafe(QCTL[0, i, 0]);
                        for (int j = m_LyrCnt - 1; j >= 0; j--)
                            if (j < Weights.Length) QCTL[j, i, 0] = (float)(Weights[j] * QCTL[0, i, 0]);
                    }
                    else
                    {
                        Console.WriteLine("Error parsing line {0}", i + 1);
                    }
                }
                // From here on, WriteToFile writes this series in the InType 3 layout.
                InType = 3; // canyon is InType 2, but the EFDC+ type is 3.
            }
        }

        /// <summary>
        /// Lists and other displays show the series by its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The model is not used. The labels follow the order of the first line that WriteToFile
        /// writes.
        /// </summary>
        public override string ColumnHeaders(Model model)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("*  ISTYPE    MQCTL   HCTLUA   HCTLUM   HCTLDA   HCTLDM   RMULADJ   ADDADJ   AQCTL");

            return sb.ToString();
        }
        /// <summary>
        /// Writes the parameter line and then the table in the layout for InType; other InType
        /// values get only the parameter line.
        /// </summary>
        public void WriteToFile(StreamWriter fo, Model model)
        {
            string tempStr = JulianTimeFormat();        // Just to be consistent with other file headers ...
            float qWU = 0;                             // weighted q

            // The parameter line ends with the name after "!".
            fo.WriteLine("{0,9:D} {1,9:D} {2,9:F3} {3,9:F3} {4,9:F3} {5,9:F3} {6,9:F3} {7,9:F3} {8,9:F3} ! {9}", InType,
                    RowCnt, HCTLUA, HCTLUM, HCTLDA, HCTLDM, RMULADJ, ADDADJ, AQCTL, Name);

            // Each row holds the head and each layer's flow in scientific form.
            if (InType == 0)
            {
                for (int j = 0; j < RowCnt; j++)
                {
                    fo.Write(" {0,14:" + Formats[0] + "}", HU[j]);
                    for (int l = 0; l < LyrCnt; l++) fo.Write(" {0,9:0.0###e0}", QCTL[l, j, 0]);
                    fo.WriteLine();
                }
            }
            else if (InType == 1)
            {
                // The weight line is filled from the grid's layer thicknesses, not from Weights.
                // ReadFromFile reads this line back as weights, so it is subject to the 0.95 to
                // 1.05 sum check there.
                fo.Write("{0,14}", " ");
                for (int l = 0; l < LyrCnt; l++)
                {
                    fo.Write(" {0,9:F6}", model.Grid.GetDZC(l));
                }
                fo.WriteLine();
                for (int j = 0; j < RowCnt; j++)
                {
                    qWU = 0;
                    for (int l = 0; l < LyrCnt; l++)
                    {
                        qWU += QCTL[l, j, 0];
                    }
                    // Only the per-layer total is written; the reader splits it again by weight.
                    fo.WriteLine(" {0,9:" + Formats[0] + "} {1,9:0.0###e0}", HU[j], qWU);
                }
            }
            else if (InType == 2)
            {
                // Each column is a block of all rows, repeating every upstream head with that
                // column's downstream head, in the same order the reader expects.
                for (int k = 0; k < ColCnt; k++)
                {
                    for (int j = 0; j < RowCnt; j++)
                    {
                        fo.Write(" {0,9:" + Formats[0] + "} {1,9:" + Formats[1] + "}", HU[j], HD[k]);
                        for (int l = 0; l < LyrCnt; l++) fo.Write(" {0,9:0.0###e0}", QCTL[l, j, k]);
                        fo.WriteLine();
                    }
                }
            }
            else if (InType == 3)
            {
                // The stored Weights are written, followed by blocks of upstream head, downstream
                // head and summed flow per cell.
                fo.Write("{0,14}", " ");
                for (int l = 0; l < LyrCnt; l++) fo.Write(" {0,9:F6}", Weights[l]);
                fo.WriteLine();
                for (int k = 0; k < ColCnt; k++)
                {
                    for (int j = 0; j < RowCnt; j++)
                    {
                        qWU = 0;
                        for (int l = 0; l < LyrCnt; l++)
                        {
                            qWU += QCTL[l, j, k];
                        }
                        fo.WriteLine(" {0,9:" + Formats[0] + "} {1,9:" + Formats[1] + "} {2,9:F3}", HU[j], HD[k], qWU);
                    }
                }
            }
        }
    }
}
