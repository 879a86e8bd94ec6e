/*
 * Reads the water-column partition array TOXPARW and shows it as a 2D plan or 3D bottom-gradient
 * map. Values are one per cell, either for one sediment class or summed over all classes.
 * BuildLayer2DH names the layer through GetLayerName unless the user has changed it.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using OpenTK.WinForms;
using System;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class ToxicWCPartition : EVRALIX.EFDC.Parameter
    {      
        public ToxicWCPartition(EVRALIX.EFDC.Model model)
            : base(model, Parameters.ToxicsPartition)
        {
            Name = "Water Column Contaminants Partition";
            Desc = "Partition Contaminants in the Water Column";
            Abbr = "TOXWCP";
            this.Group = EVRALIX.EFDC.Group.Toxics;

            m_format = "0.00e0";

            m_editable = true;
            m_NC = model.NTOX;
            // m_NK holds the sediment class count here, not a vertical layer count. The summing
            // loop below uses it as the number of classes.
            m_NK = model.NSED;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_out = null;
            m_ValidMin = 0f;

            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Time arguments are not read. LayerOption picks the contaminant (1-based), and
        /// ClassOption picks a sediment class (1-based) or 0 for the sum.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            var twp = m_model.ToxicModule.TOXPARW;
            if (twp == null) return null;

            float[] values;

            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            values = new float[NC];

            for (int n = 0; n < NC; n++)
            {
                int c = cellIdx == null ? n : cellIdx[n];

                if (lyrOpts.ClassOption == 0)
                {
                    // The values slot starts at zero, so the loop yields the plain sum. For
                    // example, 0.5 and 1.5 give 2.0.
                    for (int ns = 0; ns < m_NK; ns++)
                    {
                        values[n] += m_model.ToxicModule.TOXPARW[lyrOpts.LayerOption - 1][c][ns];
                    }
                }
                else
                {
                    values[n] = m_model.ToxicModule.TOXPARW[lyrOpts.LayerOption - 1][c][lyrOpts.ClassOption-1];
                }
            }
            return new float[][] { values };
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {            
            // build all layers (active and WC)
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer == null) return;


            // set layer attributes      
            if(!layer.IsUserChanged)
            {            
                layer.Name = GetLayerName(m_model, lyrOpts);

                layer.Format = "F3";
            }
        }

        /// <summary>
        /// Builds a label such as "WC Contaminant Partition 1 - &lt;name&gt; (total classes)". The
        /// contaminant part is left off when LayerOption is not a valid 1-based contaminant index.
        /// </summary>
        public static string GetLayerName(Model model, LayerOptions lyrOpts)
        {
            string srtLayer = "";
            if (lyrOpts.LayerOption > 0 && model.ToxicModule.Classes != null && lyrOpts.LayerOption <= model.ToxicModule.Classes.Count)
            {
                srtLayer = "WC Contaminant Partition " + lyrOpts.LayerOption.ToString() + " - " + model.ToxicModule.Classes[lyrOpts.LayerOption - 1].Name + srtLayer;
            }
            
            if (lyrOpts.ClassOption == 0) srtLayer += " (total classes)";
            else if (model.SedimentModule.Classes != null && lyrOpts.ClassOption <= model.SedimentModule.Classes.Count)
            {
                srtLayer += String.Format(" ({0})", model.SedimentModule.Classes[lyrOpts.ClassOption - 1]);
            }

            return srtLayer;
        }
    }
}
