/*
 * Holds the event handlers of the water quality form that import, convert and edit its input data.
 * The handlers work on the shared `wq` settings object and on `m_model`, and after each change
 * they refresh the grids or the series-count text boxes. Mass loading series live in `wq.PSLSR`
 * and concentration series in `wq.CWQSR`. The import and convert handlers ask Yes or No to choose
 * between appending to those lists and replacing them, and the convert handlers can then empty the
 * source list. The phytoplankton count typed in `txtNC` drives the length of the class list and
 * the size of every per-variable array.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmWQ : frmBase
    {
		/// <summary>
		/// Standard dispose pattern: the designer `components` container is released only on an
		/// explicit dispose, never from the finalizer path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only the Return key applies the count, and text that doesn't parse or is negative is
		/// ignored. The class list is trimmed from the end or extended with new classes, which are
		/// numbered from one after the old count. Example: with 3 classes, entering 5 adds "Algae
		/// 4" and "Algae 5", while entering 1 removes classes 3 and 2.
		/// </summary>
		private void txtNC_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{										
				int newCount = 0;
				if (int.TryParse(txtNC.Text, out newCount) && newCount >= 0)
				{
					// The list may not exist yet on first use, so an empty list stands in before
					// it is counted.
					this.m_phytoClasses = this.m_phytoClasses ?? new List<PhytoplanktonClass>();

					int previousCount = this.m_phytoClasses.Count;
					// Removing from the end keeps the lower-numbered classes and their indices
					// intact.
					for (int i = previousCount; i > newCount; i--)
					{
						this.m_phytoClasses.RemoveAt(i - 1);
					}

					// When classes were removed above, `previousCount` is already larger than
					// `newCount`, so this loop does nothing.
					while (previousCount < newCount)
					{
						previousCount++;
						this.m_phytoClasses.Add(new PhytoplanktonClass(previousCount, this.wq.NWQZ) { Name = $"Algae {previousCount}" });
					}

					// The state-variable count is the number of algae classes plus 19 plus the
					// zooplankton count. Example: 2 classes and 1 zooplankton give 22, and the
					// arrays are then resized to match.
					wq.NWQV = newCount + 19 + zooph.NZOOP;
					wq.ResizeNWQVArrays(wq.NWQV, newCount, zooph.NZOOP, 0);

					BindGridIC();
                }
				
			}
		}
		private void txtNC_TextChanged(object sender, System.EventArgs e)
		{

		}

		#region Event Handling
		

        /// <summary>
        /// The prompt appears only when the user ticks the box. The `Focused` test keeps a checkbox
        /// change made from code from reloading defaults.
        /// </summary>
        private void chkRPEM_CheckedChanged(object sender, EventArgs e)
        {
            if (chkRPEM.Focused && chkRPEM.Checked)
            {
                var response = DialogService.Show("Do you want to initialize default values for the RPEM variables?",
                                                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (response == DialogResult.Yes)
                {
                    // A JSON file in the work folder takes precedence. `wqrpem.inp` is read only
                    // when that file is absent.
                    string jpf = Path.Combine(this.m_model.WorkPath, "wq_rpem.jnp");
                    if (File.Exists(jpf))
                    {
                        InputWQRPEM.ReadFromFileJSON(this.m_model, jpf);
                    }
                    else
                    {
                        InputWQRPEM.ReadFromFile(this.m_model, m_model.WorkPath, "wqrpem.inp");
						
                    }
                    // The initial-condition read uses the `INITRPEM` value of the RPEM settings as
                    // they stand after the parameter read above.
                    RPEMModule OriRPEM = wq.RPEM;
                    InputWQRPEM.ReadFromICFile(m_model, m_model.WQModule.RPEM, m_model.WorkPath, "wqrpemsic.inp", OriRPEM.INITRPEM);
                }



            }
			// This runs whether or not the prompt was shown, so the flag always mirrors the
			// checkbox. Because `ISRPEM` was just set from the box, `btnModify` ends up enabled
			// exactly when the box is checked.
			wq.ISRPEM = chkRPEM.Checked ? 1 : 0;
			btnModify.Enabled = chkRPEM.Checked || wq.ISRPEM > 0;

		}

		/// <summary>
		/// The selected initial-condition mode chooses the file type: index 1 imports an
		/// `icifn.inp`-style file and index 2 a `wq_wcrst.inp`-style file. Any other index does
		/// nothing. In both paths an exception from the read is shown as an error message.
		/// </summary>
		private void btnImportICFiles_Click(object sender, EventArgs e)
        {
            if (cboInitialConditions.SelectedIndex == 1)
            {
                try
                {
                                                                
                    OpenFileDialog OpenFileDlg = new OpenFileDialog();
                    OpenFileDlg.Title = "Load Water Column WQ IC's";
                    OpenFileDlg.Filter = "WQ Initial Conditions File (icifn.inp)|icifn.inp"
                                        + "|EFDC+ Input Files (*.inp,*.sdf)|*.inp"
                                        + "|All Files (*.*)|*.*";
                    OpenFileDlg.InitialDirectory = FolderSettings.ModelFolder;

                    if (OpenFileDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        string fullPath = Path.GetDirectoryName(OpenFileDlg.FileName);
                        string fileName = Path.GetFileName(OpenFileDlg.FileName);

                        // A false result is reported, and the message tells the user that the
                        // previous initial conditions remain.
                        var success = wq.Read_WQ_ICI(fullPath, fileName, wq.IC);
                        if (!success)
                        {
                            DialogService.Show("Failed to import " + fileName + ". The initial conditions have not been changed.",
                                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // The working folder moves to the chosen file's folder even when the
                        // import failed.
                        FolderSettings.SetWorkingFolder(fullPath);
                    }
                    // The averages are rebound even when the dialog was cancelled.
                    BindWQAVG();
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (cboInitialConditions.SelectedIndex == 2)
            {
                try
                {
                    OpenFileDialog OpenFileDlg = new OpenFileDialog();
                    OpenFileDlg.Title = "Load Water Column WQ IC's";
                    OpenFileDlg.Filter = "WQ Initial Conditions File (wq_wcrst.inp)|wq_wcrst.inp"
                                        + "|EFDC+ Input Files (*.inp,*.sdf)|*.inp"
                                        + "|All Files (*.*)|*.*";
                    OpenFileDlg.InitialDirectory = FolderSettings.ModelFolder;

                    if (OpenFileDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        string fullPath = Path.GetDirectoryName(OpenFileDlg.FileName);
                        string fileName = Path.GetFileName(OpenFileDlg.FileName);

                        // Unlike the `icifn.inp` path, this reader returns no status, so a failure
                        // here surfaces only as an exception.
                        wq.Read_WQWCRST(fullPath, fileName, wq.IC);

                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(OpenFileDlg.FileName));
                    }
                    BindWQAVG();
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }
        private void chkKineticZone_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the shared `GenOpts` fields with four prompts and their current values, then shows
        /// `frmOptionView`, which edits `GenOpts.Def` in place. The edited strings are parsed back
        /// only on OK.
        /// </summary>
        private void btnTemperature_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Temperature Effects";
            GenOpts.nOpts = 4;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int nOpt = 0;
            GenOpts.Prompt[nOpt + 0] = "Reference Temperature for Hydrolysis (°C):";
            GenOpts.Prompt[nOpt + 1] = "Reference Temperature for Mineralization (°C):";
            GenOpts.Prompt[nOpt + 2] = "Temperature Effect Coefficient for Hydrolysis:";
            GenOpts.Prompt[nOpt + 3] = "Temperature Effect Coefficient for Mineralization:";

            GenOpts.Def[nOpt + 0] = wq.TRHDR.ToString();
            GenOpts.Def[nOpt + 1] = wq.TRMNL.ToString();
            GenOpts.Def[nOpt + 2] = wq.KTHDR.ToString();
            GenOpts.Def[nOpt + 3] = wq.KTMNL.ToString();

            frmOptionView fo = new frmOptionView(null, false);
			EVRALIX.Common.Utilities.SetControlCenter(this, fo);
			if (fo.ShowDialog(this) == DialogResult.OK)
            {
                nOpt = 0;
                // `Single.TryParse` writes 0 to its target when the text isn't a number, so an
                // invalid entry sets the field to 0 rather than keeping the old value.
                Single.TryParse(GenOpts.Def[nOpt + 0], out wq.TRHDR);
                Single.TryParse(GenOpts.Def[nOpt + 1], out wq.TRMNL);
                Single.TryParse(GenOpts.Def[nOpt + 2], out wq.KTHDR);
                Single.TryParse(GenOpts.Def[nOpt + 3], out wq.KTMNL);
            }
            else if (fo.DialogResult == DialogResult.Cancel)
            {
                return;
            }
        }
        /// <summary>
        /// Sets the KRO text box from the reaeration option. Options 0 and 1 give 1, option 2 gives
        /// 3.933, and options 3 and 4 give 5.32. Any other index, including -1 when nothing is
        /// selected, leaves 0.
        /// </summary>
        private void cboKRO_SelectedIndexChanged(object sender, EventArgs e)
        {
            int nSelection = cbxReaerationOpt.SelectedIndex;
            //KROPT:  Input initial oxygen reaeration option
            //0:  Use equation two continuous dissolved oxygen wind function (Wanninkhof and
            //McGillis, 1999) (WQ Option 1, EFDC Explorer).
            //1:  Use equation three continuous dissolved oxygen wind function (Wanninkhof and
            //McGillis, 1999) (WQ Option 2, EFDC Explorer).
            //2:  Use equation three discontinuous dissolved oxygen wind function (GEMSS) (WQ
            //Option 3, EFDC Explorer).
            //3:  Use equation four discontinuous dissolved oxygen wind function (Wanninkhof,
            //1992) (WQ Option 4, EFDC Explorer).
            //4:  Use Archer (2000) for the combined wind wave reaeration velocity and reaeration
            //coefficient (WQ Option 5, EFDC Explorer).

            float newKRO = 0;
            if (nSelection < 2)
            {
                newKRO = 1f;

            }
            else if (nSelection == 2)
            {
                newKRO = 3.933f;
            }
            else if (nSelection == 3 || nSelection == 4)
            {
                newKRO = 5.32f;
            }
            this.txtKRO.Text = newKRO.ToString();

        }

        private void cbxDOSelev_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The elevation offset is editable for every choice except the first, and that
            // includes no selection (-1).
            this.txtElevOffset.Enabled = this.cbxDOSelev.SelectedIndex != 0;
        }


        /// <summary>
        /// Reads a mass loading file into a new list. "No" empties `wq.PSLSR` first, so the file
        /// replaces the existing series, while "Yes" appends to them.
        /// </summary>
        private void btnImportMLFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenFileDlg = new OpenFileDialog();
            OpenFileDlg.Filter = "WQ Point Source Loading File|wqpsl.inp"
                                 + "|EFDC+ Input Files (*.inp,*.sdf)|*.inp"
                                 + "|All Files (*.*)|*.*";

            OpenFileDlg.Title = "WQ Mass Loading Time Series Files";
            OpenFileDlg.InitialDirectory = FolderSettings.ModelFolder;

            if (OpenFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                string fullPath = Path.GetDirectoryName(OpenFileDlg.FileName);
                string Msg = "Import Mass Loading Time Series from file. Append (Yes), Override (No)?";
                if (DialogService.Show(Msg, EE_Config.ApplicationName(), MessageBoxButtons.YesNo)
                    == DialogResult.No)
                {
                    wq.PSLSR = new List<WaterQualityDataSeries>();
                }
                List<WaterQualityDataSeries> psds = new List<WaterQualityDataSeries>();
				float ver = 0f;
                // The reader reports the file's format version through `ver`.
                WaterQualityData.Read_WQ_PSL(psds, wq, DataSeriesType.MassLoading, 1, wq.NWQV,
		                                OpenFileDlg.FileName, 1, null, out ver);
                // Files older than format 10.3 have their algae series adjusted by
                // `UpdateAlgaeDataSeries` before they are added.
                if (ver < 10.3f)
                {
                    WaterQualityData.UpdateAlgaeDataSeries(m_model, psds);
                }
                wq.PSLSR.AddRange(psds);
                this.txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();

            }


        }

        /// <summary>
        /// Imports concentration series with the same append or replace choice, applied to
        /// `wq.CWQSR`.
        /// </summary>
        private void btnImportConcFile_Click(object sender, EventArgs e)
        {
			OpenFileDialog OpenFileDlg = new OpenFileDialog();
            OpenFileDlg.Filter = "WQ Concentration Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp"
                                 + "|WQ Point Source Concentration File |wqpslc.inp"
                                 + "|All Files (*.*)|*.*";

            OpenFileDlg.Title = "WQ Concentration Time Series Files";
            OpenFileDlg.InitialDirectory = FolderSettings.ModelFolder;

            if (OpenFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                string Msg = "Import WQ Concentration Time Seriesg from file. Append (Yes), Override (No)?";
                if (DialogService.Show(Msg, EE_Config.ApplicationName(), MessageBoxButtons.YesNo)
                    == DialogResult.No)
                {
                    wq.CWQSR = new List<WaterQualityDataSeries>();
                }
                string fullPath = Path.GetDirectoryName(OpenFileDlg.FileName);
                List<WaterQualityDataSeries> psds = new List<WaterQualityDataSeries>();

                // The module's `IsWQ102` flag is changed only for this read. It is set from
                // whether the file name starts with "CWQSR" and is restored after the series are
                // added.
                bool o_WQ102 = m_model.WQModule.IsWQ102;
                string targetName = Path.GetFileName(OpenFileDlg.FileName);
                m_model.WQModule.IsWQ102 = Path.GetFileNameWithoutExtension(OpenFileDlg.FileName).ToUpper().StartsWith("CWQSR", StringComparison.Ordinal);
                // A name containing either series prefix switches `wq.IsWQ102` on and makes the
                // reader take every matching file in the folder instead of one file. Unlike the
                // module flag, `wq.IsWQ102` is not restored.
                if (targetName.ToLower().Contains("cwqsr") || targetName.ToLower().Contains("wqcsr"))
                {
                    wq.IsWQ102 = true;
                    targetName = "allfiles";
                }
                // The reader's return value is compared as a format version. At 10.3 or above,
                // phytoplankton series are read separately, but only when algae exist and the
                // prefix test above did not set `wq.IsWQ102`. Zooplankton series are also read
                // when zooplankton is on. Older formats instead go through
                // `UpdateAlgaeDataSeries`.
                if (EVRALIX.EFDC.BoundaryConditions.WaterQualityData.ReadFromFile(m_model, psds, DataSeriesType.Concentration, m_model.Grid.KC, wq.NWQV + 1,
                                        fullPath, null, targetName, true) >= 10.3f)
                {
                    if (m_model.NALGAE > 0 && wq.IsWQ102 == false)
                    {
                        m_model.PhytoModule.ReadTimeSeries(m_model, psds, fullPath, null, "allfiles", true);
                    }
                    if (m_model.IsZooplanktonOn == true)
                    {
                        ZooPlanktonData.ReadFromFile(m_model, psds, DataSeriesType.Concentration, m_model.Grid.KC,
                                            wq.NWQV, fullPath, null, true);
                    }
                }
                else
                {
                    WaterQualityData.UpdateAlgaeDataSeries(m_model, psds);
                }
                wq.CWQSR.AddRange(psds);
                m_model.WQModule.IsWQ102 = o_WQ102;
                this.txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();


            }
        }



        /// <summary>
        /// Builds concentration series from the mass loading series. Yes appends them to
        /// `wq.CWQSR`, No replaces it, and Cancel stops before anything changes.
        /// </summary>
        private void btnConvertMLtoConc_Click(object sender, EventArgs e)
        {
			string Msg = "Convert Mass Loading to Concentration data series.  Append (Yes), Override (No)?";
            DialogResult yesnoCancel = DialogService.Show(Msg, EE_Config.ApplicationName(), MessageBoxButtons.YesNoCancel);
            if (yesnoCancel == DialogResult.Cancel) return;
            LOG.Write("Calculating Concentrations from Mass Loading");
            // The forced-boundary flag at index 1 is cleared before the series are computed.
            m_model.IsForceBC[1] = false;
            List<WaterQualityDataSeries> wqs = new List<WaterQualityDataSeries>();

            List<Profile_Construction> pcs = new List<Profile_Construction>();
            // `GetMinLoadingSeries` fills the profile list `pcs`, which the averaging step then
            // uses together with `wq.PSLSR` to produce `wqs`.
            WaterQualityData.GetMinLoadingSeries(m_model, wq, pcs, true);

            WaterQualityData.Compute_WQ_MassLoadingsAVG(m_model, wq, false, ref wqs, wq.PSLSR, pcs);

            if (yesnoCancel == DialogResult.Yes)
                wq.CWQSR.AddRange(wqs);
            else if (yesnoCancel == DialogResult.No)
                wq.CWQSR = wqs;

            bool deleteAllSeries = false;
            Msg = "Do you want to remove all the Mass Loading data series?";
            // A second, independent prompt decides whether the source mass loading series are
            // emptied after the conversion.
            if (DialogService.Show(Msg, EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                deleteAllSeries = true;
            }

            if (deleteAllSeries)
                wq.PSLSR.Clear();

            this.txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            this.txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();
        }

        /// <summary>
        /// Opens the boundary series editor on `wq.PSLSR`, passed by reference so the editor can
        /// replace the list. The water quality level and the phytoplankton module are snapshotted
        /// before the edit and put back afterwards.
        /// </summary>
        private void btnWQTimeSerieML_Click(object sender, EventArgs e)
        {
			// The editor's out parameter overwrites this value.
			refreshMainMenu = true;
            int oriLevel = wq.IWQLVL;
            ApplyChangeNWQV();
            UpdateWQParamStatus();

            // The copy is taken before editing, so any change the editor makes to
            // `m_model.PhytoModule` is discarded when the copy is assigned back below.
            PhytoplanktonModule CopiedPhyto = new PhytoplanktonModule(m_model);
            CopiedPhyto.GetDataFrom(m_model.PhytoModule);
			EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref wq.PSLSR, DataSeriesType.MassLoading, 1, 
																			out refreshMainMenu);
			// Replaces `NWQCSR` with a deep clone of itself.
			wq.NWQCSR = DeepCopyByExpressionTrees.DeepClone(wq.NWQCSR, null);

			this.txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            wq.IWQLVL = oriLevel;
            m_model.PhytoModule = CopiedPhyto;

		}

        /// <summary>
        /// Mirror of the mass-loading-to-concentration conversion. `Compute_WQ_PSLC` derives mass
        /// loading series from `wq.CWQSR`, and Yes appends them to `wq.PSLSR` while No replaces it.
        /// </summary>
        private void btnConvertConctoML_Click(object sender, EventArgs e)
        {
			string Msg = "Convert Concentration to Mass Loading data series.  Append (Yes), Override (No)?";
            DialogResult yesnoCancel = DialogService.Show(Msg, EE_Config.ApplicationName(), MessageBoxButtons.YesNoCancel);
            if (yesnoCancel == DialogResult.Cancel) return;

            List<Profile_Construction> pcs = new List<Profile_Construction>();
            List<WaterQualityDataSeries> pss = new List<WaterQualityDataSeries>();
            EVRALIX.EFDC.BoundaryConditions.WaterQualityData.Compute_WQ_PSLC(m_model, true, ref pss, wq.CWQSR, ref pcs);

            if (yesnoCancel == DialogResult.Yes)
                wq.PSLSR.AddRange(pss);
            else if (yesnoCancel == DialogResult.No)
                wq.PSLSR = pss;

            bool deleteAllSeries = false;
            Msg = "Do you want to remove all the Concentration data series?";
            // Optionally empties the source concentration series, after which both count boxes are
            // refreshed.
            if (DialogService.Show(Msg, EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                deleteAllSeries = true;
            }

            if (deleteAllSeries)
                wq.CWQSR.Clear();

            this.txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            this.txtWQTimeSerieNumConc.Text = wq.CWQSR.Count.ToString();

        }

        #endregion
    }
}
