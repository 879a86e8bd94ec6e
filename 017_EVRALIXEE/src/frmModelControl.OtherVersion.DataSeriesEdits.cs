/*
 * Lets the user replace, delete or add boundary and forcing time series in the loaded model
 * (m_model) from menu and tree commands. Each integer menu tag packs a group and a position: the
 * group is the tag rounded down to a multiple of 10000, and the position is the remainder. The
 * override handler sets up a file dialog for the group and reads the chosen folder into a fresh
 * collection. It then syncs the matching count fields, calls UpdateNCSER and rebuilds the tree
 * menu. The delete handler removes one series by its 1-based position, updates the counts and
 * boundary-cell links, rebuilds the tree and shows a report. The add handler passes the menu tag
 * straight to EditBCForcingData.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmModelControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Replaces every series of one group with the contents read from a user-chosen file or
        /// folder. Any exception, including a bad cast of sender, is caught at the end and shown as
        /// an error dialog, so nothing propagates to the menu.
        /// </summary>
        private void OverrideDataSeriesClick(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                // sender must be a ToolStripMenuItem whose Tag holds a MainMenuItems value; any
                // other sender throws InvalidCastException, which the catch below reports.
                MainMenuItems tag = (MainMenuItems)((System.Windows.Forms.ToolStripMenuItem)sender).Tag;
                int enumCount = ((int)tag);
                // Integer division strips the position: a tag value of 50012 gives 50012 / 10000 *
                // 10000 = 50000 as the group.
                MainMenuItems tagMenu = (MainMenuItems)(((int)enumCount / 10000) * 10000);
                // For non-negative tags this is the remainder after the group, so 50012 leaves
                // nTag = 12.
                int nTag = enumCount - (int)enumCount / 10000 * 10000;
                float pslFileVersion = 0;
                // Water-quality mass-loading tags add a further thousands band to the position,
                // which picks a sub-group. After this block nTag keeps only the part below 1000.
                if(tagMenu == MainMenuItems.WaterQualityDataML){
                    // A position of 1003 falls in the first band, so the group becomes the
                    // stations sub-group and nTag becomes 3 at the modulo below.
                    if (Utilities.IsBetween(nTag, 1000, 1999)){
                        tagMenu = MainMenuItems.WaterQualityDataML_Stations;
                    }else if (Utilities.IsBetween(nTag, 2000, 3000)){
                        tagMenu = MainMenuItems.WaterQualityDataML_Loads;
                    }
                    // Runs for every water-quality mass-loading tag, including positions below
                    // 1000, which keep the original group.
                    nTag = nTag % 1000;
                }
                // This first switch only sets the dialog's title and filter. Groups with no case
                // here, such as HarmonicData and IceData, open the dialog with its default title
                // and filter.
                switch (tagMenu)
                {
                    case MainMenuItems.AtmosphericData:
                        openFileDialog1.Title = "Select a ASER.INP File";
                        openFileDialog1.Filter = "Atmospheric Time Series (aser.inp)|aser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.WindData:
                        openFileDialog1.Title = "Select a WSER.INP File";
                        openFileDialog1.Filter = "Wind Time Series (wser.inp)|wser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.LevelData:
                        openFileDialog1.Title = "Select a PSER.INP File";
                        openFileDialog1.Filter = "Pressure Time Series (pser.inp)|pser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.FlowData:
                        openFileDialog1.Title = "Select a QSER.INP File";
                        openFileDialog1.Filter = "Flow Time Series (qser.inp)|qser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.SalinityData:
                        openFileDialog1.Title = "Select a SSER.INP File";
                        openFileDialog1.Filter = "Salinity Time Series (sser.inp)|sser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.TemperatureData:
                        openFileDialog1.Title = "|Select a TSER.INP File";
                        openFileDialog1.Filter = "Temperature Time Series (tser.inp)|tser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.DyeData:
                        openFileDialog1.Title = "|Select a DSER.INP File";
                        openFileDialog1.Filter = "Dye Input (dser.inp)|dser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.CohesiveData:
                        openFileDialog1.Title = "Select a SDSER.INP File";
                        openFileDialog1.Filter = "Cohesive Sediment Time Series (sdser.inp)|sdser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.NoncohesiveData:
                        openFileDialog1.Title = "Select a SNSER.INP File";
                        openFileDialog1.Filter = "Non-Cohesive Sediment Time Series (snser.inp)|snser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ToxicData:
                        openFileDialog1.Title = "Select a TXSER.INP File";
                        openFileDialog1.Filter = "Contaminant Time Series (txser.inp)|txser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ToxicDry:
                        openFileDialog1.Title = "Select a TXDRY.INP File";
                        openFileDialog1.Filter = "Contaminant Dry Deposition Series (txdry.inp)|txdry.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ToxicWet:
                        openFileDialog1.Title = "Select a TXWET.INP File";
                        openFileDialog1.Filter = "Contaminant Wet Deposition Series (txwet.inp)|txwet.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.WaterQualityDataML:
                        openFileDialog1.Filter = "WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        openFileDialog1.Title = "WQ Mass Loading Time Series Files";
                        break;
                    case MainMenuItems.WaterQualityDataConc:
                        // Unlike the other filters, the first entry accepts two name patterns,
                        // wqcsr*.inp and cwqsr*.inp, which the read step below tells apart.
                        openFileDialog1.Filter = "WQ Concentration Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp|WQ Point Source Concentration File |wqpslc.inp|All Files (*.*)|*.*";
                        openFileDialog1.Title = "WQ Concentration Time Series Files";
                        break;
                    case MainMenuItems.ZooplanktonData:
                        openFileDialog1.Title = "Select a ZOOPSL.INP File";
                        openFileDialog1.Filter = "Zooplankton Series (zoopsl.inp)|zoopsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.WithdrawalReturnData:
                        openFileDialog1.Title = "Select a QWRS.INP File";
                        openFileDialog1.Filter = "Withdrawal/Return Series (qwrs.inp)|qwrs.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.RatingCurveData:
                        openFileDialog1.Title = "Select a QCTL.INP File";
                        openFileDialog1.Filter = "Hydraulic Structure Parameters (qctl.inp)|qctl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ControlData:
                        openFileDialog1.Title = "Select a QCTLSER.INP File";
                        openFileDialog1.Filter = "Operation rules for hydraulic structure control (qctlser.inp)|qctlser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.GroundWaterData:
                        openFileDialog1.Title = "Select a GWSER.INP File";
                        openFileDialog1.Filter = "Groundwater Time Series (gwser.inp)|gwser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ControlRules:
                        openFileDialog1.Title = "Select a QCTRULES.INP File";
                        openFileDialog1.Filter = "Control Rules (qctrules.inp)|qctrules.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.HarmonicData:
                        break;
                    default:
                        break;
                }
                // The dialog opens in the current model folder from the shared folder settings.
                openFileDialog1.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder;
                // Cancelling the dialog leaves the model and the tree untouched.
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // Most readers receive only the directory of the chosen file, so they find
                    // their own file inside it by its standard name. The file name itself matters
                    // only in the two water-quality branches.
                    string model_folder = System.IO.Path.GetDirectoryName(openFileDialog1.FileName);
                    switch (tagMenu)
                    {
                        case MainMenuItems.AtmosphericData:
                            // A new empty list replaces the existing series before reading, so the
                            // file's contents replace the old series rather than being appended to
                            // them.
                            m_model.AtmModule.ASER = new List<AtmosphericDataSeries>();
                            AtmosphericData.ReadFromFile(ref m_model, m_model.AtmModule.ASER, model_folder, null);
                            // The model keeps a separate count field beside the list. It is set
                            // from the list after reading, and the station map, if any, gets the
                            // same count.
                            m_model.NASER = m_model.AtmModule.ASER.Count;
                            if (m_model.AtmModule.AtmMap != null)
                            {
                                m_model.AtmModule.AtmMap.StationCount = m_model.NASER;
                            }                           
                            break;
                        case MainMenuItems.WindData:
                            m_model.WindModule.WSER = new List<WindDataSeries>();
                            m_model.WindModule.ReadFromFiles(m_model, model_folder, null);
                            m_model.NWSER = m_model.WindModule.WSER.Count;
                            if (m_model.WindModule.WindMap != null)
                            {
                                m_model.WindModule.WindMap.StationCount = m_model.NWSER;
                            }
                            break;
                        case MainMenuItems.LevelData:
                            m_model.PSER = new List<WSELDataSeries>();
                            // The grid's layer count (KC) goes to readers whose series can hold
                            // one value per layer.
                            WSELData.ReadFromFile(m_model.PSER, m_model.Grid.KC, model_folder, null);
                            m_model.NPSER = m_model.PSER.Count;
                            break;
                        case MainMenuItems.ControlData:
                            m_model.QCTLSER = new List<ControlDataSeries>();
                            HydraulicControlData.ReadFromFile(m_model, m_model.QCTLSER, model_folder, null);
                            m_model.NQCTLSER = m_model.QCTLSER.Count;
                            break;
                        case MainMenuItems.ControlRules:
                            m_model.QCTRULES = ControlRules.ReadQCTRULES(m_model, model_folder, null);
                            m_model.NQCTRULES = m_model.QCTRULES.Count;
                            break;
                        case MainMenuItems.FlowData:
                            m_model.QSER = new List<FlowDataSeries>();
                            FlowData.ReadFromFile(m_model.QSER, m_model.Grid.KC, model_folder, null);
                            m_model.NQSER = m_model.QSER.Count;
                            break;
                        case MainMenuItems.SalinityData:
                            m_model.SSER = new List<TransportDataSeries>();
                            TransportData.ReadFromFile(m_model.SSER, DataSeriesType.SALT, m_model.Grid.KC, model_folder, null);
                            // NCSER slots are fixed per constituent: 1 salinity, 2 temperature, 3
                            // dye, 5 toxics, 6 cohesive and 7 non-cohesive sediment. These are the
                            // same codes the delete handler passes as tag_series.
                            m_model.NCSER[1] = m_model.SSER.Count;
                            break;
                        case MainMenuItems.TemperatureData:
                            m_model.TSER = new List<TransportDataSeries>();
                            TransportData.ReadFromFile(m_model.TSER, DataSeriesType.TEMP, m_model.Grid.KC, model_folder, null);
                            m_model.NCSER[2] = m_model.TSER.Count;
                            break;
                        case MainMenuItems.DyeData:
                            m_model.DSER = new List<ConcentrationDataSeries>();
                            // The dye, sediment and toxic readers also take the number of classes
                            // (NDYE, NSED, NSND, NTOX), so each series can carry one column per
                            // class.
                            BCSeriesData.ReadFromFile(m_model.DSER, DataSeriesType.DYE, m_model.Grid.KC, m_model.NDYE, model_folder, null);
                            m_model.NCSER[3] = m_model.DSER.Count;
                            break;
                        case MainMenuItems.CohesiveData:
                            m_model.SDSER = new List<ConcentrationDataSeries>();
                            BCSeriesData.ReadFromFile(m_model.SDSER, DataSeriesType.SD, m_model.Grid.KC, m_model.NSED, model_folder, null);
                            m_model.NCSER[6] = m_model.SDSER.Count;
                            break;
                        case MainMenuItems.NoncohesiveData:
                            m_model.SNSER = new List<ConcentrationDataSeries>();
                            BCSeriesData.ReadFromFile(m_model.SNSER, DataSeriesType.SN, m_model.Grid.KC, m_model.NSND, model_folder, null);
                            m_model.NCSER[7] = m_model.SNSER.Count;
                            break;
                        case MainMenuItems.ToxicData:
                            m_model.TXSER = new List<ConcentrationDataSeries>();
                            BCSeriesData.ReadFromFile(m_model.TXSER, DataSeriesType.TOX, m_model.Grid.KC, m_model.NTOX, model_folder, null);
                            m_model.NCSER[5] = m_model.TXSER.Count;
                            break;
                        case MainMenuItems.ToxicDry:
                            m_model.TXDRY = new List<ConcentrationDataSeries>();
                            // Dry and wet deposition series pass 1 instead of KC as the layer
                            // count. No NCSER slot is set for them.
                            BCSeriesData.ReadFromFile(m_model.TXDRY, DataSeriesType.DRY, 1, m_model.NTOX, model_folder, null);
                            break;
                        case MainMenuItems.ToxicWet:
                            m_model.TXWET = new List<ConcentrationDataSeries>();
                            BCSeriesData.ReadFromFile(m_model.TXWET, DataSeriesType.WET, 1, m_model.NTOX, model_folder, null);
                            break;
                        case MainMenuItems.WaterQualityDataML:
                            // Reads into the existing PSLSR collection from the full chosen file
                            // name and returns the file's format version through pslFileVersion.
                            WaterQualityData.Read_WQ_PSL(m_model.WQModule.PSLSR, m_model.WQModule, DataSeriesType.PSLTS, 1, m_model.WQModule.NWQV, openFileDialog1.FileName, 1, null, out pslFileVersion);
                            // Files older than version 10.3 get their algae series brought up to
                            // date after reading.
                            if (pslFileVersion < 10.3){
                                WaterQualityData.UpdateAlgaeDataSeries(m_model, m_model.WQModule.PSLSR);
                            }
                            break;
                        case MainMenuItems.WaterQualityDataConc:
                            // IsWQ102 is changed only for this read. The saved value is restored
                            // once the reads are done.
                            bool isWQ102 = m_model.WQModule.IsWQ102;
                            // The flag is true when the chosen name starts with "cwqsr",
                            // case-insensitively.
                            m_model.WQModule.IsWQ102 = System.IO.Path.GetFileNameWithoutExtension(openFileDialog1.FileName).ToLower().StartsWith("cwqsr");
                            String SelectedFileName = System.IO.Path.GetFileName(openFileDialog1.FileName);
                            // Choosing any file whose name contains either series prefix makes the
                            // reader load all such files from the folder, and forces the flag on.
                            // A name such as wqpslc.inp is passed through as is, with the flag
                            // left as set above.
                            if (SelectedFileName.ToLower().Contains("cwqsr") || SelectedFileName.ToLower().Contains("wqcsr"))
                            {
                                SelectedFileName = "allfiles";
                                m_model.WQModule.IsWQ102 = true;
                            }
                            // The reader's return value is reused as the file version. The
                            // constituent count passed is NWQV + 1.
                            pslFileVersion = WaterQualityData.ReadFromFile(m_model, m_model.WQModule.CWQSR, DataSeriesType.CWQTS, m_model.Grid.KC, m_model.WQModule.NWQV + 1, model_folder, diag, SelectedFileName, true);
                            if (pslFileVersion >= 10.3){
                                // Phytoplankton series are read only when the model has algae
                                // groups and the flag is off. Given the step above, that happens
                                // only for a selected file whose name contains neither series
                                // prefix.
                                if ((m_model.NALGAE > 0) && !m_model.WQModule.IsWQ102 ){
                                    m_model.PhytoModule.ReadTimeSeries(m_model, m_model.WQModule.CWQSR, model_folder, diag, "allfiles", true);
                                }
                                if ( m_model.IsZooplanktonOn){
                                    ZooPlanktonData.ReadFromFile(m_model, m_model.WQModule.CWQSR, DataSeriesType.CWQTS, m_model.Grid.KC, m_model.WQModule.NWQV, model_folder, diag, true);
                                }
                            }else{
                                // Older versions take the same algae update as the mass-loading
                                // branch.
                                WaterQualityData.UpdateAlgaeDataSeries(m_model, m_model.WQModule.CWQSR);
                            }
                            // Restores the flag saved before the read, so later code sees the
                            // model's own setting.
                            m_model.WQModule.IsWQ102 = isWQ102;
                            break;
                        case MainMenuItems.WithdrawalReturnData:
                            m_model.QWRSR = new List<WithdrawlReturnDataSeries>();
                            WithdrawalReturnData.ReadFromFile(m_model, m_model.QWRSR, model_folder, null);
                            // Models flagged IsWR102 have their withdrawal/return series updated
                            // right after reading, before the count is taken.
                            if (m_model.WQModule.IsWR102){
                                WithdrawalReturnData.UpdateDataSeries(m_model); 
                            }
                            m_model.NQWRSR = m_model.QWRSR.Count;
                            break;
                        case MainMenuItems.RatingCurveData:
                            HydraulicStructureData.ReadFromFile(m_model, m_model.FLOWTABLE, m_model.Grid.KC, model_folder, null);
                            m_model.NQCTLT = m_model.FLOWTABLE.Count;
                            break;
                        case MainMenuItems.GroundWaterData:
                            // Groundwater series use the groundwater module's own layer count when
                            // that module exists, and the grid's KC otherwise.
                            int LayerCnt = m_model.GroundwaterModule != null ? m_model.GroundwaterModule.LayerCnt : m_model.Grid.KC;
                            GroundwaterData.ReadFromFile(m_model, m_model.GWSER, LayerCnt, model_folder, null);
                            break;
                        // Ice series are read only when the model has an ice module. The map's
                        // station count is taken from the existing NISER value.
                        case MainMenuItems.IceData:
                            if (m_model.IceModule != null)
                            {
                                IceData.ReadIser(m_model.IceModule.ISER, model_folder, null);
                                if (m_model.IceModule.IceMap != null)
                                {
                                    m_model.IceModule.IceMap.StationCount = m_model.NISER;
                                }
                            }
                            break;
                    }
                    // Runs after every branch, including groups that matched no case, so the NCSER
                    // counts are recomputed from the model each time.
                    m_model.UpdateNCSER();
                    // The original, undecoded tag is passed so the tree can be rebuilt around the
                    // item that started the command.
                    EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Deletes the series at the position encoded in the selected tree node's tag. It then
        /// updates counts, boundary-cell references, the tree and the report. This handler has no
        /// exception handler of its own.
        /// </summary>
        private void DeleteDataSeriesClick(object sender, EventArgs e)
        {
            // The tag comes from the tree's selected node, not from sender, so a node must be
            // selected.
            MainMenuItems tag = (MainMenuItems)trvMenu.SelectedNode.Tag;
            MainMenuItems newTag = tag;
            int enumCount = ((int)tag);
            MainMenuItems tagMenu = (MainMenuItems)(((int)enumCount / 10000) * 10000);
            // The group and position are decoded the same way as in the override handler, but here
            // nTag keeps its thousands band.
            int nTag = (int)enumCount - (int)enumCount / 10000 * 10000;
            // mlPos drops the band for the water-quality cases: a position of 2004 gives mlPos =
            // 4.
            int mlPos = nTag % 1000;
            if (tagMenu == MainMenuItems.WaterQualityDataML){
                if (Utilities.IsBetween(nTag, 1000, 1999)){
                    tagMenu = MainMenuItems.WaterQualityDataML_Stations;
                }else if (Utilities.IsBetween(nTag, 2000, 3000)){
                    tagMenu = MainMenuItems.WaterQualityDataML_Loads;
                }
            }
            // tag_series is the series-type code passed to UpdateBCCellSER. Groups that set no
            // code keep -1, and tag_series_sub stays 0 except for the two water-quality groups.
            int tag_series = -1;
            int tag_series_sub = 0;
            // A negative position returns before any confirmation is shown.
            if (nTag < 0) { return; }
            string message = "Do you want to delete current series ?";
            if (tagMenu == MainMenuItems.ControlRules) { message = "Do you want to delete current control rule ?"; }
            // Nothing is changed unless the user answers OK.
            if (EVRALIX.Common.SystemHelpers.DialogService.Show(message, EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                switch (tagMenu)
                {
                    case MainMenuItems.AtmosphericData:
                        // nTag is a 1-based position, so it must be from 1 to the list's count for
                        // RemoveAt to succeed.
                        m_model.AtmModule.ASER.RemoveAt(nTag - 1);
                        // The count field is decremented only while positive, so it never goes
                        // below zero. The atmospheric parameters are refreshed afterwards.
                        if (m_model.NASER > 0)
                        {
                            m_model.NASER--;
                        }
                        m_model.Parameters.ActiveAtmospheric();
                        break;
                    case MainMenuItems.WindData:
                        m_model.WindModule.WSER.RemoveAt(nTag - 1);
                        if (m_model.NWSER > 0)
                        {
                            m_model.NWSER--;
                        }
                        m_model.Parameters.ActiveWind();
                        break;
                    case MainMenuItems.IceData:
                        m_model.IceModule.ISER.RemoveAt(nTag - 1);
                        if (m_model.NISER > 0)
                        {
                            m_model.NISER--;
                        }
                        break;
                    case MainMenuItems.GroundWaterData:
                        // Groundwater only removes the list entry. No count field is adjusted
                        // here.
                        m_model.GWSER.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.LevelData:
                        tag_series = 11;
                        m_model.PSER.RemoveAt(nTag - 1);
                        if (m_model.NPSER > 0)
                        {
                            m_model.NPSER--;
                        }
                        break;
                    case MainMenuItems.FlowData:
                        tag_series = 0;
                        m_model.QSER.RemoveAt(nTag - 1);
                        if (m_model.NQSER > 0)
                        {
                            m_model.NQSER--;
                        }
                        break;
                    case MainMenuItems.SalinityData:
                        tag_series = 1;
                        // Constituent branches only remove the entry. Their NCSER slots are
                        // recomputed by UpdateNCSER after the switch.
                        m_model.SSER.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.TemperatureData:
                        tag_series = 2;
                        m_model.TSER.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.DyeData:
                        tag_series = 3;
                        m_model.DSER.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.CohesiveData:
                        tag_series = 6;
                        m_model.SDSER.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.NoncohesiveData:
                        tag_series = 7;
                        m_model.SNSER.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.ToxicData:
                        tag_series = 5;
                        m_model.TXSER.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.ToxicDry:
                        // Dry and wet deposition share code 5 with the toxic series.
                        tag_series = 5;
                        m_model.TXDRY.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.ToxicWet:
                        tag_series = 5;
                        m_model.TXWET.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.WaterQualityDataConc:
                        tag_series = 8;
                        // Both water-quality groups use code 8. The sub code 2 marks concentration
                        // series and 1 marks mass-loading series, and both remove at mlPos - 1
                        // rather than nTag - 1.
                        tag_series_sub = 2;
                        m_model.WQModule.CWQSR.RemoveAt(mlPos - 1);
                        break;
                    case MainMenuItems.WaterQualityDataML:
                        tag_series_sub = 1;
                        tag_series = 8;
                        m_model.WQModule.PSLSR.RemoveAt(mlPos - 1);
                        break;
                    case MainMenuItems.ZooplanktonData:
                        // No series is removed for zooplankton, but the update steps after the
                        // switch still run.
                        break;
                    // Harmonic tags remove from HARSER, and NPFOR is reset to its count.
                    case MainMenuItems.HarmonicData:
                        tag_series = 12;
                        m_model.HARSER.RemoveAt(nTag - 1);
                        // Unlike the other branches, NPFOR is set from the list's count rather
                        // than decremented.
                        m_model.NPFOR = m_model.HARSER.Count;
                        break;
                    case MainMenuItems.WithdrawalReturnData:
                        tag_series = 9;
                        m_model.QWRSR.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.RatingCurveData:
                        tag_series = 13;
                        m_model.FLOWTABLE.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.StructureData:
                        tag_series = 14;
                        m_model.HYDSTR.RemoveAt(nTag - 1);
                        break;
                    case MainMenuItems.ControlRules:
                        tag_series = 15;
                        m_model.QCTRULES.RemoveAt(nTag - 1);
                        // Control rules and control series decrement their count fields with the
                        // same zero guard as the atmospheric branch.
                        if (m_model.NQCTRULES > 0) { m_model.NQCTRULES--; }
                        break;
                    case MainMenuItems.ControlData:
                        tag_series = 16;
                        m_model.QCTLSER.RemoveAt(nTag - 1);
                        if (m_model.NQCTLSER > 0) { m_model.NQCTLSER--; }
                        break;
                }
                // Recounts NCSER before boundary cells are updated, so the update sees the reduced
                // series lists.
                m_model.UpdateNCSER();
                // Passes the series code, the zero-based position nTag - 1 and the sub code so
                // that boundary cells linked to the removed series can be updated.
                EE_BoundaryDataEdit.UpdateBCCellSER(m_model, tag_series, nTag - 1, tag_series_sub);
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                // The report is shown for the decoded group, not the full tag.
                ShowReport(m_model, tagMenu);
            }
        }
        /// <summary>
        /// Adds a series by passing the clicked menu item's tag, undecoded, to the form's shared
        /// forcing-data editor.
        /// </summary>
        private void AddNewDataSeriesClick(object sender, EventArgs e)
        {
            
            // sender must be a ToolStripMenuItem carrying a MainMenuItems tag. There is no catch
            // here, so a bad cast propagates.
            MainMenuItems tag = (MainMenuItems)((System.Windows.Forms.ToolStripMenuItem)sender).Tag;                   
            EditBCForcingData(m_model, tag);
        }
    }
}
