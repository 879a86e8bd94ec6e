using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Controls;
using EVRALIX.EE.Hydrodynamics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EE
{
    public partial class frmModelControl: Form
    {
        #region Edit/View
                            #region Salinity
                            #endregion
                            #region Temperature
                            #endregion
                            #region Tracer
                            #endregion
                            #region Toxics
                            #endregion
                            #region Sediemnt
                            #endregion
                            #region WQ
                            #endregion
                            #region Shellfish Farm
                            #endregion

        #endregion

        /// <summary>
        /// Maps a forcing/boundary-condition menu group to the data-series type used
        /// by the plot traits.
        /// </summary>
        private static DataSeriesType ForcingType(MainMenuItems group)
        {
            switch (group)
            {
                case MainMenuItems.WindData:             return DataSeriesType.Wind;
                case MainMenuItems.ControlData:          return DataSeriesType.Control;
                case MainMenuItems.AtmosphericData:      return DataSeriesType.Atmospheric;
                case MainMenuItems.LevelData:            return DataSeriesType.Level;
                case MainMenuItems.HarmonicData:         return DataSeriesType.Harmonic;
                case MainMenuItems.FlowData:             return DataSeriesType.Flow;
                case MainMenuItems.WithdrawalReturnData: return DataSeriesType.WithdrawalReturn;
                case MainMenuItems.RatingCurveData:      return DataSeriesType.RatingCurveData;
                case MainMenuItems.SalinityData:         return DataSeriesType.Salinity;
                case MainMenuItems.TemperatureData:      return DataSeriesType.Temp;
                case MainMenuItems.DyeData:              return DataSeriesType.Dye;
                case MainMenuItems.CohesiveData:         return DataSeriesType.Cohesive;
                case MainMenuItems.NoncohesiveData:      return DataSeriesType.NonCohesive;
                case MainMenuItems.ToxicData:            return DataSeriesType.Toxics;
                case MainMenuItems.ToxicDry:             return DataSeriesType.ToxDry;
                case MainMenuItems.ToxicWet:             return DataSeriesType.ToxWet;
                case MainMenuItems.WaterQualityData:     return DataSeriesType.WaterQuality;
                case MainMenuItems.IceData:              return DataSeriesType.Ice;
                case MainMenuItems.GroundWaterData:      return DataSeriesType.GroundWater;
                default:                                 return DataSeriesType.Notset;
            }
        }

        /// <summary>Gathers the data the plot-type menu needs for one boundary-condition series.</summary>
        private BcSeriesPlotTraits PlotTraits(MainMenuItems group, int index)
        {
            IReadOnlyList<DataSeries> series;
            switch (group)
            {
                case MainMenuItems.WindData:             series = m_model.WindModule.WSER;    break;
                case MainMenuItems.ControlData:          series = m_model.QCTLSER;            break;
                case MainMenuItems.AtmosphericData:      series = m_model.AtmModule.ASER;     break;
                case MainMenuItems.LevelData:            series = m_model.PSER;               break;
                case MainMenuItems.FlowData:             series = m_model.QSER;               break;
                case MainMenuItems.WithdrawalReturnData: series = m_model.QWRSR;              break;
                case MainMenuItems.RatingCurveData:      series = m_model.FLOWTABLE;          break;
                case MainMenuItems.SalinityData:         series = m_model.SSER;               break;
                case MainMenuItems.TemperatureData:      series = m_model.TSER;               break;
                case MainMenuItems.DyeData:              series = m_model.TracerModule.DataSeries; break;
                case MainMenuItems.CohesiveData:         series = m_model.SDSER;              break;
                case MainMenuItems.NoncohesiveData:      series = m_model.SNSER;              break;
                case MainMenuItems.ToxicData:            series = m_model.TXSER;              break;
                case MainMenuItems.ToxicDry:             series = m_model.TXDRY;              break;
                case MainMenuItems.ToxicWet:             series = m_model.TXWET;              break;
                case MainMenuItems.WaterQualityData:     series = m_model.WQModule.CWQSR;     break;
                case MainMenuItems.IceData:              series = m_model.IceModule.ISER;     break;
                case MainMenuItems.GroundWaterData:      series = m_model.GWSER;              break;
                // HarmonicData has a type in ForcingType but no list here. Its traits are
                // therefore always built with a null series.
                default:                                 series = null;                       break;
            }

            // Series are numbered from 1. Index 1 reads series[0] and index == Count reads the
            // last one. An index of 0, one past Count, or a group with no list gives a null series
            // instead of throwing.
            DataSeries ds = (series != null && index >= 1 && index <= series.Count) ? series[index - 1] : null;
            // ForcingType falls back to Unknown for any group not listed there. For must therefore
            // accept Unknown and a null series together.
            return BcSeriesPlotTraits.For(m_model, ForcingType(group), ds);
        }

        /// <summary>
        /// Adds the plot-type entries (and any grouped submenus) to a context menu.
        /// </summary>
        private void AddPlotItems(ToolStripItemCollection items, MainMenuItems tag, IEnumerable<PlotMenuEntry> entries)
        {
            foreach (PlotMenuEntry entry in entries)
            {
                // A separator adds no menu item and takes no tag.
                if (entry.IsSeparator)
                {
                    items.Add(new ToolStripSeparator());
                    continue;
                }

                var item = new ToolStripMenuItem(entry.Text);
                item.Tag = tag;

                if (entry.Request != null)
                {
                    // The handler captures this entry's request, so each menu item plots its own
                    // request rather than the last one built.
                    BcSeriesPlotRequest request = entry.Request;
                    item.Click += (sender, e) => PlotForcingData(tag, request);
                }
                else
                {
                    // An entry without a request becomes a submenu, filled by recursion from its
                    // Children. Every nested item carries the same tag as its parent.
                    AddPlotItems(item.DropDownItems, tag, entry.Children);
                }

                items.Add(item);
            }
        }

        /// <summary>
        /// Dispatches a BC plot: a wind rose is plotted directly, every other plot
        /// goes through the forcing data view.
        /// </summary>
        private void PlotForcingData(MainMenuItems tag, BcSeriesPlotRequest request)
        {
            if (request.Action == BcPlotAction.WindRose)
            {
                // This takes the same low four decimal digits of the tag that ShowEditForm
                // computes as subitem. For example, a tag value ending in 0007 passes 7.
                PlotWindRose((int)tag % 10000);
            }
            else
            {
                ViewBCForcingData(m_model, tag, request);
            }
        }
    }
}
