/*
 * Reads the bed partition array TOXPARB and shows it as a 2D plan or 3D bottom-gradient map. The
 * constructor sets the parameter's metadata and view options. GetVerticallyAggregatedValues pulls
 * one contaminant's value per cell, either for one sediment class or summed over all classes.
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
    public class ToxicBedPartition : EVRALIX.EFDC.Parameter
    {
        public ToxicBedPartition(EVRALIX.EFDC.Model model)
            : base(model, Parameters.Bed_ToxicsPartition)
        {
            Name = "Sediment Bed Contaminants Partition";
            Desc = "Partition Contaminants in Sediment Bed";
            Abbr = "TOXBP";
            this.Group = EVRALIX.EFDC.Group.Toxics;
            m_format = "0.00e0";

            m_editable = true;
            // Each contaminant is one class of this parameter, so LayerOption below selects a
            // contaminant rather than a grid layer.
            m_NC = model.NTOX;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_out = null;
            m_ValidMin = 0f;

            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Time arguments are not read: the result comes from the toxic module's current TOXPARB,
        /// returned as a single row of one value per requested cell.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            var tbp = m_model.ToxicModule.TOXPARB;
            if (tbp == null) return null;

            float[] values;

            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            values = new float[NC];
            // Out-of-range selections return a row of zeros rather than null. For example, with
            // NTOX = 2 a LayerOption of 3 yields all zeros.
            if (lyrOpts.LayerOption < 1 || lyrOpts.LayerOption > m_model.NTOX || lyrOpts.ClassOption > m_model.NSED)
                return new float[][] { values };

            for (int n = 0; n < NC; n++)
            {
                int c = cellIdx == null ? n : cellIdx[n];

                if (lyrOpts.ClassOption == 0)
                {
                    // ClassOption 0 sums every sediment class into the zero-initialised slot. For
                    // example, 0.1 and 0.2 give 0.3.
                    for (int ns = 0; ns < m_model.NSED; ns++)
                    {
                        values[n] += m_model.ToxicModule.TOXPARB[lyrOpts.LayerOption - 1][c][ns];
                    }
                }
                else
                {
                    // A positive ClassOption is 1-based, so class 1 reads index 0.
                    values[n] = m_model.ToxicModule.TOXPARB[lyrOpts.LayerOption - 1][c][lyrOpts.ClassOption-1];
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
        /// Builds a label such as "Bed Contaminant Partition 2 - &lt;name&gt; (total classes)".
        /// When LayerOption is outside the contaminant list, only the class suffix is returned.
        /// </summary>
        public static string GetLayerName(Model model, LayerOptions lyrOpts)
        {
            string srtLayer = "";
            if (lyrOpts.LayerOption > 0 && model.ToxicModule.Classes != null && lyrOpts.LayerOption <= model.ToxicModule.Classes.Count)
            {
                srtLayer = "Bed Contaminant Partition " + lyrOpts.LayerOption.ToString() + " - " + model.ToxicModule.Classes[lyrOpts.LayerOption - 1].Name + srtLayer;
            }
            
            if (lyrOpts.ClassOption == 0) srtLayer += " (total classes)";
            else if (model.SedimentModule.Classes != null && lyrOpts.ClassOption <= model.SedimentModule.Classes.Count)
            {
                // The sediment class object is formatted through its own string form.
                srtLayer += String.Format(" ({0})", model.SedimentModule.Classes[lyrOpts.ClassOption - 1]);
            }

            return srtLayer;
        }
    }
}
