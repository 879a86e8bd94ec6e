/*
 * Holds water-quality boundary values indexed by class, time row and layer column, together with
 * an IWQPSL setting. Cloning copies the base-class data through CopyBaseTo and then copies the
 * three arrays, so the two series do not share them. Changing the layer count through ColCnt calls
 * ResizeWCLayers, which collapses each class and row to one averaged value, writes it to every new
 * layer and rebuilds the per-layer labels. CheckWeighting derives per-layer weights for a single
 * class and clears them when rows disagree.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using SystemHelpers = EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class WaterQualityDataSeries : ConcentrationDataSeries
    {
        public int IWQPSL;

        public void CloneWaterQualityDataSeries(WaterQualityDataSeries serIn)
        {
            if (serIn == null)
            {
                return;
            }
            serIn.CopyBaseTo(this);
            // Each array is cloned only when the source has one; a null source array leaves a null
            // here.
            Values = (float[,,])serIn.Values?.Clone();
            ValueScale = (float[])serIn.ValueScale?.Clone();
            ValueOffset = (float[])serIn.ValueOffset?.Clone();
            IWQPSL = serIn.IWQPSL;
        }

        public WaterQualityDataSeries(int LayerCount, int ClassCount, int idx, int IWQPSL_ = 2)
            : base(DataSeriesType.WaterQuality, LayerCount, ClassCount, idx)
        {
            IWQPSL = IWQPSL_;
        }

        public override int ColCnt
        {
            get => m_ColCnt;
            set
            {
                if (m_ColCnt == value) return;
                // Nothing changes when the count is unchanged; otherwise the resize also stores
                // the new count in m_ColCnt.
                ResizeWCLayers(value);
            }
        }

        public override void ResizeWCLayers(int KKC)
        {
            // A zero target layer count or zero classes leaves values, labels and m_ColCnt
            // unchanged.
            if (KKC == 0 || m_ClsCnt == 0) return;
            SystemHelpers.ArrayResize.Resize1D(ref Weights, KKC);
            // For this series type the factor is 1 over the old layer count, so the row sum
            // becomes a plain average. For example, old layers 4 and 6 expanded to 3 layers give
            // 0.5 × 10 = 5 in all three.
            var layPct = Type == DataSeriesType.Flow ? 1.0 / KKC : 1.0 / m_ColCnt;
            // The guard only matters when the factor is undefined or infinite. The zero-layer case cannot
            // reach here, because of the early return.
            if (double.IsNaN(layPct) || double.IsInfinity(layPct))
            {
                layPct = 1.0;
            }
            if (m_ColCnt > KKC) //Shrink
            {
                for (var m = 0; m < m_ClsCnt; m++)
                for (var i = 0; i < m_RowCnt; i++)
                {
                    var avg = 0.0f;
                    for (var j = 0; j < m_ColCnt; j++)
                        avg += Values[m,i,j];
                    avg = (float)(avg * layPct);
                    for (var j = 0; j < KKC; j++)
                        Values[m,i,j] = avg;
                }
                SystemHelpers.ArrayResize.Resize3D(ref Values, m_ClsCnt, m_RowCnt, KKC);
            }
            else if (m_ColCnt < KKC) //Expand
            {
                // The array is grown first so that writing indices up to KKC − 1 stays in range.
                // The sum reads only the old m_ColCnt columns.
                SystemHelpers.ArrayResize.Resize3D(ref Values, m_ClsCnt, m_RowCnt, KKC);
                for (var m = 0; m < m_ClsCnt; m++)
                for (var i = 0; i < m_RowCnt; i++)
                {
                    var avg = 0.0f;
                    for (var j = 0; j < m_ColCnt; j++)
                        avg += Values[m,i,j];
                    avg = (float)(avg * layPct);
                    for (var j = 0; j < KKC; j++)
                        Values[m,i,j] = avg;
                }
            }
            m_ColCnt = KKC;
            // The first existing format and unit are reused for every layer, falling back to "F3"
            // and "mg/L".
            var format = Formats != null && Formats.Length > 0 ? Formats[0] : "F3";
            var unit = Units != null && Units.Length > 0 ? Units[0] : "mg/L";
            Columns = new string[m_ColCnt];
            Formats = new string[m_ColCnt];
            Units = new string[m_ColCnt];
            for (var i = 0; i < m_ColCnt; i++)
            {
                Columns[i] = $"Layer {i + 1}";
                Formats[i] = format;
                Units[i] = unit;
            }
        }

        public void RemoveAlgaeAt(int idx)
        {
            // Each class after idx is shifted down one slot. m_ClsCnt is not changed, and the last
            // class slot keeps its old values.
            for (var k = idx; k < m_ClsCnt - 1; k++)
            for (var i = 0; i < m_RowCnt; i++)
            for (var j = 0; j < m_ColCnt; j++)
                Values[k,i,j] = Values[k + 1,i,j];
        }

        public override void CheckWeighting(bool isTotal, int clsId = -1, double tol = 1e-4)
        {
            // An out-of-range class index returns before IsWeighting or Weights are touched.
            if (clsId < 0 || clsId >= m_ClsCnt) return;

            IsWeighting = false;
            Weights = null;
            var isZero = true;
            var uniform = true;
            var c = clsId;
            for (var i = 0; i < m_RowCnt; i++)
            {
                var sum = 0.0; //summation of waste loads in each row
                var num = 0.0; //number of non-zero waste loads in the row
                for (var j = 0; j < m_ColCnt; j++)
                    if (Math.Abs(Values[c,i,j]) >= 1e-9)
                    {
                        sum += Values[c,i,j];
                        num += 1;
                        isZero = false;
                    }

                //average the WC sum in the row is we calculate flowing WC
                if (!isTotal && num > 0)
                {
                    // For flowing water-column values, the row sum becomes the mean of its
                    // non-zero entries. For example, 2 and 6 give f = 1/4 and weights 0.5 and 1.5.
                    // As a total, they give f = 1/8 and weights 0.25 and 0.75.
                    sum /= num;
                }

                var f = sum > 0 ? 1 / sum : 1.0;

                // The first row whose sum reaches tol sets the weights. After that, uniform stays
                // false, so weights cleared by a later row are never rebuilt.
                if (uniform && !IsWeighting && Math.Abs(sum) >= tol)
                {
                    IsWeighting = true;
                    Weights = new double[m_ColCnt];
                    for (var j = 0; j < m_ColCnt; j++)
                        Weights[j] = f * Values[c,i,j];
                    uniform = false;
                    continue;
                }

                for (var j = 0; j < m_ColCnt; j++)
                {
                    var wj = f * Values[c,i,j];
                    // ReSharper disable once CompareOfFloatsByEqualityOperator
                    if (Weights == null || sum == 0 || Math.Abs(Weights[j] - wj) <= tol) continue;

                    IsWeighting = false;
                    Weights = null;
                }
            }

            if (!isZero) return;

            // When every value in the class is below 1e-9, uniform weights are set: 1 / m_ColCnt
            // each for totals, 1 each otherwise.
            IsWeighting = true;
            Weights = new double[m_ColCnt];
            var w = isTotal ? 1.0 / m_ColCnt : 1;
            for (var i = 0; i < m_ColCnt; i++)
                Weights[i] = w;
        }
    }
}
