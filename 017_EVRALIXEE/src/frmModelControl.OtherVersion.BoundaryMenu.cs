/*
 * Routes boundary-condition menu commands from the model control form to the shared series
 * editors, series viewers and boundary-group dialogs. Each command carries a MainMenuItems tag
 * that packs two parts. The remainder after dividing by 10000 is the item id, and what is left is
 * the category; the hydraulic-conditions category is split further by the thousands digit of the
 * id. The edit, view and count methods all decode the tag this way and then pick the matching
 * series list on m_model. The click handlers use the same split to find a boundary group by its
 * 1-based position, and then rebuild the tree menu so it shows the changed model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

using EVRALIX.EFDC;
using GridPlus;

using EVRALIX.PR_Net;

using EVRALIX.EFDC.Trans;

using EVRALIX.EVRALIXChart;
using EVRALIX.Common;
using EVRALIX.Common.Serializers;
using EVRALIX.EFDC.BoundaryConditions;
using System.Drawing.Printing;
using System.Reflection.Metadata.Ecma335;
using System.Net.Http;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
	/// <summary>
	/// PopUp for model control data and options sets	
	/// </summary>
	public partial class frmModelControl : Form
	{
		#region Methods
		#region "Public Methods"

		/// <summary>
		/// Opens the editor that matches the decoded tag. Series lists on m_model are passed by
		/// ref, so an editor can hand back a replacement list. If the editor reports a change, the
		/// tree is refreshed, and the report for the selected item is redisplayed in every case.
		/// The model parameter is only read for the two water quality range checks; every edit goes
		/// through the m_model field.
		/// </summary>
		public void EditBCForcingData(Model model, MainMenuItems selectedItem)
		{
			// Stays false for categories with no editor, and when a sediment or contaminant count
			// check blocks editing, so the tree refresh at the end is skipped in those cases.
			bool update = false;
			int id;

			// Worked split: a tag of 52003 gives id 2003, intLayer 3 and itemType 50000. The id
			// keeps its thousands digit, and only the hydraulic-conditions remapping below looks
			// at that digit.
			int itemTag = (int)selectedItem;
			//since some items have sub dividers,
            //we need to get the index by subtracting the rest of the tag
            id = itemTag % 10000;

            //now remove any leftover values
            int intLayer = id % 1000;

            // Subtracting the remainder leaves the category with its last four digits zeroed,
            // which is the form the switch compares against.
            int itemType = itemTag - id;

            // Under hydraulic conditions, the thousands of the id act as a sub-category. Ids
            // between 1000 and 1999 become waste load structures and ids between 2000 and 3000
            // become direct flow structures, as IsBetween judges them; any other id keeps the
            // hydraulic-conditions category.
            if (itemType == (int)MainMenuItems.HydraulicConditions)
            {
                if (id.IsBetween(1000, 1999))
                {
                    itemType = (int)MainMenuItems.WasteLoadStructures;
                }
                else if (id.IsBetween(2000, 3000))
                {
                    itemType = (int)MainMenuItems.DirectFlowStructures;
                }
            }


            // Categories without a case here, including the remapped structure categories, leave
            // the switch with update still false.
            switch ((MainMenuItems)itemType)
            {
                case MainMenuItems.WindData:
                    // Single-series lists such as wind are edited by id. The generic argument and
                    // the DataSeriesType tell the shared editor which series class and layout to
                    // use.
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<WindDataSeries>(m_parent, m_model, ref m_model.WindModule.WSER, DataSeriesType.WindDataSeries, id, out update);
                    break;

                case MainMenuItems.AtmosphericData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<AtmosphericDataSeries>(m_parent, m_model, ref m_model.AtmModule.ASER, DataSeriesType.AtmosphericDataSeries, id, out update);
                    break;

                case MainMenuItems.LevelData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<WSELDataSeries>(m_parent, m_model, ref m_model.PSER, DataSeriesType.WSELDataSeries, id, out update);
                    break;

                case MainMenuItems.HarmonicData:
                    // Unlike the neighbouring calls, the harmonic list is not passed by ref, so
                    // the editor works on the list object the model already holds.
                    EE_BoundaryDataEdit.EditBoundaryHarmonicDataSeries(m_parent, m_model, m_model.HARSER, id, out update);
                    break;

                case MainMenuItems.FlowData:
                    // Flow series go through the layer variant of the editor, with FlowDataSeries
                    // as the series class.
                    EE_BoundaryDataEdit.EditBoundaryLayerDataSeries<FlowDataSeries>(m_parent, m_model, ref m_model.QSER, DataSeriesType.FlowDataSeries, id, out update);
                    break;

                case MainMenuItems.GroundWaterData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<GroundwaterDataSeries>(m_parent, m_model, ref m_model.GWSER, DataSeriesType.GroundwaterDataSeries, id, out update);
                    break;

                case MainMenuItems.WithdrawalReturnData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<WithdrawlReturnDataSeries>(m_parent, m_model,
                                                                                     ref m_model.QWRSR,
                                                                                     DataSeriesType.WithdrawlReturnDataSeries,
                                                                                     id, out update);
                    break;

                case MainMenuItems.RatingCurveData:

                    // Rating curves are lookup tables and are edited through the
                    // hydraulic-structure editor, which takes no DataSeriesType. The curve image
                    // is then rebuilt with the 0-based index id - 1, whether or not the editor
                    // reported a change; for id 1 it draws entry 0.
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesHydraulicStructure<LookupTableDataSeries>(m_parent, m_model, ref m_model.FLOWTABLE, id, out update);

                    //Create Image
                    GetGraphic_RatingCurveDataSeries((id - 1), true);

                    break;

                case MainMenuItems.StructureData:

                    // Structure equations take only the model and the id, with no series list or
                    // type argument.
                    EE_BoundaryDataEdit.EditHSEquation(m_parent, m_model, id, out update);

                    break;

                case MainMenuItems.SalinityData:

                    // Salinity and temperature share TransportDataSeries and the layer editor;
                    // only the list and the DataSeriesType tell them apart.
                    EE_BoundaryDataEdit.EditBoundaryLayerDataSeries<TransportDataSeries>(m_parent, m_model, ref m_model.SSER, DataSeriesType.SalinityDataSeries, id, out update);
                    break;

                case MainMenuItems.TemperatureData:

                    EE_BoundaryDataEdit.EditBoundaryLayerDataSeries<TransportDataSeries>(m_parent, m_model, ref m_model.TSER, DataSeriesType.TemperatureDataSeries, id, out update);
                    break;

                case MainMenuItems.DyeData:

                    // Dye uses the class editor with ConcentrationDataSeries, the same path the
                    // sediment and toxic cases take below.
                    EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model,
                                                                           ref m_model.DSER, DataSeriesType.DyeDataSeries,
                                                                           id, out update);
                    
                    break;

                case MainMenuItems.CohesiveData:

                    // Cohesive series can only be edited once NSED is positive. Otherwise a
                    // message is shown and update stays false, so the tree is not refreshed,
                    // though the report still is.
                    if (m_model.NSED > 0)
                    {
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model,
                                                                               ref m_model.SDSER,
                                                                               DataSeriesType.SedimentCohesiveDataSeries,
                                                                               id, out update);
                    }
                    else
                        DialogService.Show("You must first define the number of cohesive sediments before you can define/edit a series!",
                           EE_Config.ApplicationName());
                    break;

                case MainMenuItems.NoncohesiveData:
                    // Noncohesive series follow the same guard, keyed on NSND instead of NSED.
                    if (m_model.NSND > 0)
                    {
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model,
                                                                               ref m_model.SNSER,
                                                                               DataSeriesType.SedimentNoncohesiveDataSeries,
                                                                               id, out update);
                    }
                    else
                        DialogService.Show("You must first define the number of non-cohesive sediments before you can define/edit a series!",
                           EE_Config.ApplicationName());
                    break;

                case MainMenuItems.ToxicData:
                    // Toxic concentration series require NTOX to be positive. The dry and wet
                    // variants below use the same guard and message, but each edits its own list:
                    // TXSER, TXDRY or TXWET.
                    if (m_model.NTOX > 0)
                    {
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model,
                                                                               ref m_model.TXSER,
                                                                               DataSeriesType.ToxicDataSeries,
                                                                               id, out update);
                    }
                    else
                        DialogService.Show("You must first define the number of contaminants before you can define/edit a series!",
                           EE_Config.ApplicationName());
                    break;
                case MainMenuItems.ToxicDry:
                    // Dry toxic series use the TXDRY list with ToxicDryDataSeries under the same
                    // NTOX guard.
                    if (m_model.NTOX > 0)
                    {
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model,
                                                                               ref m_model.TXDRY,
                                                                               DataSeriesType.ToxicDryDataSeries,
                                                                               id, out update);
                    }
                    else
                        DialogService.Show("You must first define the number of contaminants before you can define/edit a series!",
                           EE_Config.ApplicationName());
                    break;
                case MainMenuItems.ToxicWet:
                    // Wet toxic series use the TXWET list with ToxicWetDataSeries under the same
                    // NTOX guard.
                    if (m_model.NTOX > 0)
                    {
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model,
                                                                               ref m_model.TXWET,
                                                                               DataSeriesType.ToxicWetDataSeries,
                                                                               id, out update);
                    }
                    else
                        DialogService.Show("You must first define the number of contaminants before you can define/edit a series!",
                           EE_Config.ApplicationName());
                    break;

                case MainMenuItems.WaterQualityDataML:
                    {
                        // intLayer, the id modulo 1000, selects the water quality entry. It is
                        // accepted from 0 up to and including the PSLSR count on the passed model;
                        // a value outside that range opens nothing and leaves update false.
                        if (intLayer >= 0 && intLayer <= model.WQModule.PSLSR.Count)
                        {
							EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref m_model.WQModule.PSLSR,
                                                                                    DataSeriesType.WaterQualityKineticsIcePESLSR, intLayer, out update, -1);
                        }
                        
                    }
                    break;

                case MainMenuItems.WaterQualityDataConc:
                    {
                        // The concentration list CWQSR follows the same range rule, and the call
                        // passes the same DataSeriesType value and trailing -1 as the PSLSR case
                        // above.
                        if (intLayer >= 0 && intLayer <= model.WQModule.CWQSR.Count)
                        {
							EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model,
                                                                           ref m_model.WQModule.CWQSR,
                                                                           DataSeriesType.WaterQualityKineticsIcePESLSR,
                                                                           intLayer, out update, -1);
                        }
                    }
                    break;

                case MainMenuItems.IceData:

                    // Ice series are single series edited by id, like wind and atmospheric data.
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<IceDataSeries>(m_parent, m_model, ref m_model.IceModule.ISER, DataSeriesType.IceDataSeries, id, out update);
                    break;

                case MainMenuItems.ControlRules:

                    // The rules dialog receives this form and the 0-based index id - 1, so for id
                    // 1 it works on rule entry 0.
                    frmBcStrCtrlRules f = new frmBcStrCtrlRules(this, m_model, id - 1);

                    Utilities.SetControlCenter(m_parent, f);
                    // A deep copy of QCTRULES is taken before the dialog opens. Any result other
                    // than OK puts the copy back, dropping changes the dialog made to the live
                    // list. OK keeps those changes and marks the tree for refresh.
                    List<ControlRules> origRule = DeepCopyByExpressionTrees.DeepClone(m_model.QCTRULES);
                    if (f.ShowDialog(m_parent) == DialogResult.OK)
                        update = true;
                    else
                        m_model.QCTRULES = origRule;

                    break;

                case MainMenuItems.ControlData:
                    // Control series go through the CTL variant of the single-series editor,
                    // passed by ref like the other lists.
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesCTL<ControlDataSeries>(m_parent, m_model, ref m_model.QCTLSER, DataSeriesType.ControlDataSeries, id, out update);
                    break;

                case MainMenuItems.ZooplanktonData:
                    // Zooplankton items are accepted but open nothing, leaving update false.
                    break;
            }

            // Only a reported change rebuilds the tree, and selectedItem is passed along with the
            // model and culture info.
            if (update == true)
            {
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);
            }

            // The report is redrawn on every path, including cancelled edits, blocked categories
            // and categories with no editor.
            ShowReport(m_model, selectedItem);
        }//End Edit Forcing Data

        /// <summary>
        /// Returns how many series are in the list that EditBCForcingData would edit for the same
        /// tag, after decoding the tag the same way. It yields 0 for sediment or toxic lists when
        /// NSED, NSND or NTOX is not positive. It also yields 0 for structures, control rules,
        /// zooplankton and any other category, since those cases leave ret untouched.
        /// </summary>
        public int GetNumberofSeries(Model model, MainMenuItems selectedItem)
        {
            // Starts at 0, so every category without a count below reports no series.
            int ret = 0;

            //since some items have sub dividers,
            //we need to get the index by subtracting the rest of the tag

            int currentTag = (int)selectedItem;

            // Here the id is used only to strip the index off the tag and to pick the hydraulic
            // sub-category; the per-item index plays no part in the count.
            int id = currentTag % 10000;

            int itemType = currentTag - id;

            // Same hydraulic sub-category remapping as in EditBCForcingData; the remapped
            // categories then reach the default branch and return 0.
            if (itemType == (int)MainMenuItems.HydraulicConditions)
            {
                if (id.IsBetween(1000, 1999))
                {
                    itemType = (int)MainMenuItems.WasteLoadStructures;
                }
                else if (id.IsBetween(2000, 3000))
                {
                    itemType = (int)MainMenuItems.DirectFlowStructures;
                }
            }

            //convert to an enumeration so we can easily identify the series type
            MainMenuItems realItemType = (MainMenuItems)itemType;

            switch (realItemType)
            {
                case MainMenuItems.WindData:
                    ret=m_model.WindModule.WSER.Count;
                    break;

                case MainMenuItems.AtmosphericData:
                    ret = m_model.AtmModule.ASER.Count;
                    break;

                case MainMenuItems.LevelData:
                    ret = m_model.PSER.Count;
                    break;

                case MainMenuItems.HarmonicData:
                    ret = m_model.HARSER.Count;
                    break;

                case MainMenuItems.FlowData:
                    ret = m_model.QSER.Count;
                    break;

                case MainMenuItems.GroundWaterData:
                    ret = m_model.GWSER.Count;
                    break;

                case MainMenuItems.WithdrawalReturnData:
                    ret = m_model.QWRSR.Count;
                    break;

                case MainMenuItems.RatingCurveData:
                    ret = m_model.FLOWTABLE.Count;
                    break;

                case MainMenuItems.SalinityData:
                    ret = m_model.SSER.Count;
                    break;

                case MainMenuItems.TemperatureData:
                    ret = m_model.TSER.Count;
                    break;

                case MainMenuItems.DyeData:
                    ret = m_model.DSER.Count;
                    break;

                case MainMenuItems.CohesiveData:
                    // Guarded like the editor: with no cohesive sediments defined, the count is 0
                    // even if SDSER holds entries.
                    if (m_model.NSED > 0)
                    {
                        ret = m_model.SDSER.Count;
                    }
                    break;

                case MainMenuItems.NoncohesiveData:
                    if (m_model.NSND > 0)
                    {
                        ret = m_model.SNSER.Count;
                    }
                    break;

                case MainMenuItems.ToxicData:
                    // With NTOX at 0 or below, the toxic count is 0; the dry and wet cases below
                    // use the same guard on their own lists.
                    if (m_model.NTOX > 0)
                    {
                        ret = m_model.TXSER.Count;
                    }
                    break;
                case MainMenuItems.ToxicDry:
                    if (m_model.NTOX > 0)
                    {
                        ret = m_model.TXDRY.Count;
                    }
                    break;
                case MainMenuItems.ToxicWet:
                    if (m_model.NTOX > 0)
                    {
                        ret = m_model.TXWET.Count;
                    }
                    break;

                case MainMenuItems.WaterQualityDataML:
                    {
                        // The water quality counts have no guard and report the whole list.
                        ret = m_model.WQModule.PSLSR.Count;
                    }
                    break;

                case MainMenuItems.WaterQualityDataConc:
                    {
                        ret = m_model.WQModule.CWQSR.Count;
                    }
                    break;

                case MainMenuItems.IceData:
                    ret = m_model.IceModule.ISER.Count;
                    break;

                case MainMenuItems.ControlData:
                    ret = m_model.QCTLSER.Count;
                    break;

                // Structure equations, control rules and zooplankton have no list counted here and
                // return 0.
                case MainMenuItems.StructureData:
                    break;

                case MainMenuItems.ControlRules:
                    break;

                case MainMenuItems.ZooplanktonData:
                    break;

                default:
                    break;
            }
            return ret;

        }//end

        /// <summary>
		/// Display the Boundary Forcing Data tables
		/// </summary>
        public void ViewBCForcingData(Model model, MainMenuItems selectedItem)
		{
			//since some items have sub dividers,
			//we need to get the index by subtracting the rest of the tag

            int currentTag = (int)selectedItem;
            // Opens a viewer for the series chosen by the tag. Unlike the edit path, lists are
            // passed without ref, no update flag comes back and nothing is rebuilt afterwards.
            // There is also no NSED, NSND or NTOX check before sediment or toxic series are shown.
            int id = currentTag % 10000;

            // intLayer is used only by the two water quality cases, which pass it in place of id.
            int intLayer = id % 1000;

			int itemType = currentTag - id;

            // Same hydraulic sub-category remapping as the edit and count methods, so all three
            // agree on the category for a given tag.
            if (itemType == (int)MainMenuItems.HydraulicConditions)
            {
                if (id.IsBetween(1000, 1999))
                {
                    itemType = (int)MainMenuItems.WasteLoadStructures;
                }

                else if (id.IsBetween(2000, 3000))
                {
                    itemType = (int)MainMenuItems.DirectFlowStructures;
                }
            }

            //convert to an enumeration so we can easily identify the series type
            MainMenuItems realItemType = (MainMenuItems)itemType;

			//now decipher the menu item
			switch (realItemType)
			{
                case MainMenuItems.WindData:

                    // Single-series viewers get the raw id and no TSType.
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<WindDataSeries>(m_parent, m_model, m_model.WindModule.WSER, DataSeriesType.WindDataSeries, id);
					break;

                case MainMenuItems.ControlData:

                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<ControlDataSeries>(m_parent, m_model, m_model.QCTLSER, DataSeriesType.ControlDataSeries, id);
                    break;

                case MainMenuItems.AtmosphericData:

                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<AtmosphericDataSeries>(m_parent, m_model, m_model.AtmModule.ASER, DataSeriesType.AtmosphericDataSeries, id);
                    break;

                case MainMenuItems.LevelData:

                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<WSELDataSeries>(m_parent, m_model, m_model.PSER, DataSeriesType.WSELDataSeries, id);
					break;

                case MainMenuItems.HarmonicData:

                    EE_BoundaryDataEdit.ViewBoundaryHarmonicDataSeries(m_parent, m_model, m_model.HARSER,id);
                    break;

                case MainMenuItems.FlowData:

                    // Layer and class viewers also receive TSType, a field of the form, which the
                    // single-series viewers do not take.
                    EE_BoundaryDataEdit.ViewBoundaryLayerDataSeries<FlowDataSeries>(m_parent, m_model, m_model.QSER, DataSeriesType.FlowDataSeries, id, TSType);
                    break;

                case MainMenuItems.WithdrawalReturnData:

                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<WithdrawlReturnDataSeries>(m_parent, m_model, m_model.QWRSR, DataSeriesType.WithdrawlReturnDataSeries, id);
                    break;

                case MainMenuItems.RatingCurveData:

                    // Rating curves use the lookup-table viewer with the raw id, while the edit
                    // path draws the curve image with id - 1.
                    EE_BoundaryDataEdit.ViewBoundaryLookupTableDataSeries(m_parent, m_model, m_model.FLOWTABLE, id);
                    break;

                case MainMenuItems.SalinityData:

                    EE_BoundaryDataEdit.ViewBoundaryLayerDataSeries<TransportDataSeries>(m_parent, m_model, m_model.SSER, DataSeriesType.SalinityDataSeries, id, TSType);
                    break;

                case MainMenuItems.TemperatureData:

                    EE_BoundaryDataEdit.ViewBoundaryLayerDataSeries<TransportDataSeries>(m_parent, m_model, m_model.TSER, DataSeriesType.TemperatureDataSeries, id, TSType);
                    break;

                case MainMenuItems.DyeData:

                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, m_model.DSER, DataSeriesType.DyeDataSeries, id, TSType);
                    break;

                case MainMenuItems.CohesiveData:

                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, m_model.SDSER, DataSeriesType.SedimentCohesiveDataSeries, id,  TSType);
                    break;

                case MainMenuItems.NoncohesiveData:

                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, m_model.SNSER, DataSeriesType.SedimentNoncohesiveDataSeries, id, TSType);
                    break;

                case MainMenuItems.ToxicData:

                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, m_model.TXSER, DataSeriesType.ToxicDataSeries, id, TSType);
                    break;
                case MainMenuItems.ToxicDry:

                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, m_model.TXDRY, DataSeriesType.ToxicDryDataSeries, id, TSType);
                    break;
                case MainMenuItems.ToxicWet:

                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, m_model.TXWET, DataSeriesType.ToxicWetDataSeries, id, TSType);
                    break;

                case MainMenuItems.WaterQualityDataML:

                    // Water quality views pass intLayer straight through, without the count check
                    // the edit path makes.
                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries<WaterQualityDataSeries>(m_parent, m_model, m_model.WQModule.PSLSR, DataSeriesType.WaterQualityKineticsIcePESLSR, intLayer, TSType);
                    break;

                case MainMenuItems.WaterQualityDataConc:

                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries<WaterQualityDataSeries>(m_parent, m_model, m_model.WQModule.CWQSR, DataSeriesType.WaterQualityKineticsIcePESLSR, intLayer, TSType);
                    break;

                case MainMenuItems.IceData:

                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<IceDataSeries>(m_parent, m_model, m_model.IceModule.ISER, DataSeriesType.IceDataSeries, id);
                    break;

                case MainMenuItems.GroundWaterData:

                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle<GroundwaterDataSeries>(m_parent, m_model, m_model.GWSER, DataSeriesType.GroundwaterDataSeries, id);
                    break;

				// Categories not listed, such as structure equations, control rules and the
				// remapped hydraulic ones, show nothing.
				default:
					break;
			}
        }//end

		// Review and edit cyclone tracks
		private void EditCycloneTracksClick(object sender, EventArgs e)
		{
			// Reads the tag of the selected tree node rather than the sender. The remainder after
			// dividing by 10000 becomes the track id given to the cyclone dialog.
			int id = (int)(MainMenuItems)this.trvMenu.SelectedNode.Tag % 10000;
			// C# remainders keep the sign of the dividend, so a negative tag gives a negative id
			// and the handler returns without opening anything.
			if (id < 0) return;

			// Without a cyclone definition on the model, the dialog is opened with model type 0;
			// otherwise it gets the model's CycloneModel value.
			int cyctype = (m_model.Cyclone == null) ? 0 : m_model.Cyclone.CycloneModel;
			frmCyclone fc = new frmCyclone(m_model, cyctype, id);
			// The dialog is shown modally with no owner, and no menu refresh follows.
			fc.ShowDialog();
		}

		/// <summary>
		/// Add multiple boundary groups
		/// </summary>
		private void AddMultipleBoundariesClick(object sender, EventArgs e)
		{
      // The click handlers expect sender to be a ToolStripMenuItem whose Tag holds a MainMenuItems
      // value. Here the whole tag goes to the batch dialog as the boundary type.
      MainMenuItems type = (MainMenuItems)(sender as ToolStripMenuItem).Tag;

        frmBcAddBatchGroup f = new frmBcAddBatchGroup(m_model, type);
        if (f.ShowDialog() == DialogResult.OK)
        {
          // The menu is rebuilt only when the batch dialog returns OK.
          this.UpdateMenu();
        }
		}
		/// <summary>
		/// Add a boundary group
		/// </summary>
		private void AddBoundaryClick(object sender, EventArgs e)
		{
			MainMenuItems type = (MainMenuItems)(sender as ToolStripMenuItem).Tag;

            // The new group is added through EE_Boundary with this form as the first argument. The
            // menu is then rebuilt without checking whether a group was added.
            EE_Boundary.AddNewBcGroup(this, m_model, type);
			this.UpdateMenu();
		}

		/// <summary>
		/// Edit boundary
		/// </summary>
		private void EditBoundaryClick(object sender, EventArgs e)
		{
			MainMenuItems type = (MainMenuItems)(sender as ToolStripMenuItem).Tag;
            // The undecoded tag is handed to EditBoundary along with m_model.
            this.EditBoundary(m_model, type);
		}
		private void SetUniformLayerFlowClick(object sender, EventArgs e)
		{
			MainMenuItems type = (MainMenuItems)(sender as ToolStripMenuItem).Tag;
            // The undecoded tag is handed to SetUniformLayerFlow along with m_model.
            this.SetUniformLayerFlow(m_model, type);
		}
       
		/// <summary>
		/// Finds the boundary group the tag addresses and opens it in the group viewer with the
		/// flag false; ViewGroupTSSClick does the same lookup with the flag true.
		/// </summary>
		private void ViewGroupClick(object sender, EventArgs e)
		{
        // Stays null when the category is not one of the five below or the id is outside its list,
        // in which case no viewer opens.
        BoundaryGroup group = null;
			MainMenuItems selectedItem = (MainMenuItems)(sender as ToolStripMenuItem).Tag;
			//Get a unique ID that references the item in the BC Group list (BCG_ID)
			int id = (int)selectedItem % 10000;

            // The id is a 1-based position in the category's group list. With three flow groups,
            // ids 1 to 3 map to BcGroupFlow[0] to [2], while 0 or 4 leave group null.
            int itemType = (int)selectedItem - id;

			// Only level, flow, withdrawal-return, structure and jet-plume groups are looked up;
			// each case checks the id against its own list before indexing.
			switch ((MainMenuItems)itemType)
			{
				case MainMenuItems.LevelBC:
					if (id >= 1 && id <= m_model.BcGroupLevel.Count)
						group = m_model.BcGroupLevel[id - 1];

					break;

				case MainMenuItems.FlowBC:
					if (id >= 1 && id <= m_model.BcGroupFlow.Count)
						group = m_model.BcGroupFlow[id - 1];

					break;

                case MainMenuItems.WithdrawalReturnBC:
                    if (id >= 1 && id <= m_model.BcGroupWR.Count)
                        group = m_model.BcGroupWR[id - 1];

                    break;

                case MainMenuItems.StructureBC:
                    if (id >= 1 && id <= m_model.BcGroupStruct.Count)
                        group = m_model.BcGroupStruct[id - 1];

                    break;

                case MainMenuItems.JetPlumeBC:
                    if (id >= 1 && id <= m_model.BcGroupJet.Count)
                        group = m_model.BcGroupJet[id - 1];

                    break;

				default:
					break;
			}
        if (group != null)
					EE_Boundary.View_BCGroups(m_parent, m_model, group, false);
		}//end

		/// <summary>
		/// Same lookup and bounds rules as ViewGroupClick, but the group viewer is called with the
		/// flag true.
		/// </summary>
		private void ViewGroupTSSClick(object sender, EventArgs e)
		{
        BoundaryGroup group = null;
			MainMenuItems selectedItem = (MainMenuItems)(sender as ToolStripMenuItem).Tag;
			//Get a unique ID that references the item in the BC Group list (BCG_ID)
			int id = (int)selectedItem % 10000;

            // The category is recovered by removing the 0 to 9999 remainder, as in the other
            // handlers.
            int itemType = (int)selectedItem - id;

			switch ((MainMenuItems)itemType)
			{
				case MainMenuItems.LevelBC:
					if (id >= 1 && id <= m_model.BcGroupLevel.Count)
						group = m_model.BcGroupLevel[id - 1];

					break;

				case MainMenuItems.FlowBC:
					if (id >= 1 && id <= m_model.BcGroupFlow.Count)
						group = m_model.BcGroupFlow[id - 1];

					break;

                case MainMenuItems.WithdrawalReturnBC:
                    if (id >= 1 && id <= m_model.BcGroupWR.Count)
                        group = m_model.BcGroupWR[id - 1];

                    break;

                case MainMenuItems.StructureBC:
                    if (id >= 1 && id <= m_model.BcGroupStruct.Count)
                        group = m_model.BcGroupStruct[id - 1];

                    break;

                case MainMenuItems.JetPlumeBC:
                    if (id >= 1 && id <= m_model.BcGroupJet.Count)
                        group = m_model.BcGroupJet[id - 1];

                    break;

				default:
					break;
			}
        if (group != null)
				EE_Boundary.View_BCGroups(m_parent, m_model, group, true);
        }//end

        /// <summary>
        /// Asks for confirmation, then removes the addressed boundary group together with its
        /// series through DeleteBCSandSeries. The tree is refreshed whatever the answer.
        /// </summary>
        private void DeleteAllSeriesClick(object sender, EventArgs e)
        {
            BoundaryGroup group = null;
            MainMenuItems selectedItem = (MainMenuItems)(sender as ToolStripMenuItem).Tag;
            //Get a unique ID that references the item in the BC Group list (BCG_ID)
            int id = (int)selectedItem % 10000;

            int itemType = (int)selectedItem - id;

            // Answering No skips the switch and leaves the model untouched.
            if (DialogService.Show("Are you sure you want to delete the selected BC Group and ALL associated series?",
                "Boundary Conditions", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                switch ((MainMenuItems)itemType)
                {
                    case MainMenuItems.LevelBC:
                        // The id is 1-based, so the group at id - 1 is passed for deletion; for id
                        // 2 that is BcGroupLevel[1].
                        if (id <= m_model.BcGroupLevel.Count)
                        {
                            group = m_model.BcGroupLevel[id - 1];
                            // The false argument is passed to DeleteBCSandSeries in all five
                            // categories.
                            EE_Boundary.DeleteBCSandSeries(m_model, group, false);
                        }
                        break;

                    case MainMenuItems.FlowBC:
                        if (id <= m_model.BcGroupFlow.Count)
                        {
                            group = m_model.BcGroupFlow[id - 1];
                            EE_Boundary.DeleteBCSandSeries(m_model, group, false);
                        }
                        break;

                    case MainMenuItems.WithdrawalReturnBC:
                        if (id <= m_model.BcGroupWR.Count)
                        {
                            group = m_model.BcGroupWR[id - 1];
                            EE_Boundary.DeleteBCSandSeries(m_model, group, false);
                        }
                        break;

                    case MainMenuItems.StructureBC:
                        if (id <= m_model.BcGroupStruct.Count)
                        {
                            group = m_model.BcGroupStruct[id - 1];
                            EE_Boundary.DeleteBCSandSeries(m_model, group, false);
                        }
                        break;

                    case MainMenuItems.JetPlumeBC:
                        if (id <= m_model.BcGroupJet.Count)
                        {
                            group = m_model.BcGroupJet[id - 1];
                            EE_Boundary.DeleteBCSandSeries(m_model, group, false);
                        }
                        break;

                    default:
                        break;
                }
            }

            // The tree is rebuilt on every path, even after a No answer or a category with no
            // case.
            EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);
        }
		#endregion

		#endregion
	}
}
