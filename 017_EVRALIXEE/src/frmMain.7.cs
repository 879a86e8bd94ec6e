using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using PelriRio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Sentry;

namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        #region Model Operations
        public void LoadModel(EFDC.Model model, string strFolder, bool loadINI = false, double ConvCentroid = 1.0)
        {
			if (!Directory.Exists(strFolder))
			{
				return;
			}
			if (!File.Exists(Path.Combine(strFolder, "efdc.inp")))
			{
				return;
			}

			Cursor.Current = Cursors.WaitCursor;
			// Only a warning is shown and loading goes on, so number parsing may still run under a
			// comma separator.
			if (!System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.Equals("."))
			{
				DialogService.Show("Please use '.' as a decimal separator. Go to 'Region and Language' in Window Control Panel to select the correct decimal separator.");
			}
			IODiagnostic diag = new IODiagnostic(statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);
			EE_Config settings = new EE_Config(model);
			frmLogs.ShowForm();

			model.WorkPath = strFolder;
			model.Grid.ConvCentroid = ConvCentroid;
			model.SetEFDC_Type();
			model.LoadASCII(strFolder, diag);

			// WorkPath is checked again after LoadASCII because that call may change it. The
			// messages show FolderSettings.ModelFolder, which is not yet set to strFolder at this
			// point.
			if (!Directory.Exists(model.WorkPath))
			{
				Console.WriteLine(string.Format("Error: Model '{0}' does not exist!", FolderSettings.ModelFolder));
				DialogService.Show(string.Format("Model: '{0}' does not exist!", FolderSettings.ModelFolder));
				return;
			}

			model.CheckOutput(diag);
			model.ActivateQuantities();
			model.Units = m_unit;

			//---read option settings from EFDC.EE file
			Console.WriteLine("Reading configuration profiles...");
			// ActivateQuantities runs again after the EE settings are read, since those settings
			// can change which quantities are active.
			settings.ReadFromFile(Path.Combine(strFolder, "EFDC.EE"));
			model.ActivateQuantities();
			model.Run_Log = settings.ReadLogReport(model);
			EE_Boundary.SetHarmonics(model);
			CheckLayoutSettingsFile(strFolder);

			//2020-09-20 Perform basic EFDC check
			model.CheckEFDCData(false);

			m_manager.Add(model);
			EnableMenuItems();
			double timeStep = model.Results.GetMinTimeStep();
			// Tolerance is half the smallest time step, in minutes if the step is in days; e.g.
			// 0.001 gives 0.001*1440/2 = 0.72. NaN, meaning no step could be found, falls back to
			// 1.0.
			m_manager.TimeArray.Tolerance = !double.IsNaN(timeStep) ? timeStep * 24 * 60 / 2 : 1.0;

			// Make sure that the selected model is visible in the combobox1
			try
			{
				// The data source is set to null first so the combo box rebinds to the model list
				// and shows the model just added.
				cbxActiveModel.ComboBox.DataSource = null;
				cbxActiveModel.ComboBox.DataSource = m_manager.Models;
				DemoVersionChecking(model, true);

				model.EEVersion = Act_Program.ProdName + Act_Program.ProdVersion;
				model.EERelease = m_lic.ReleaseDate;

				// WorkingFolder is the "#analysis" subfolder with a trailing backslash; e.g. C:\M
				// gives C:\M\#analysis\.
				FolderSettings.ModelFolder = strFolder;
				FolderSettings.WorkingFolder = Path.Combine(FolderSettings.ModelFolder, "#analysis" + "\\");

				// Keep the last model open so can open automatically
				UpdateRecentModels(strFolder);

				CommonLib.SaveSetting("AnimationTimingStart", "0");
				CommonLib.SaveSetting("AnimationTimingStop", "0");

				Cursor.Current = Cursors.Default;
				//---set the active model to the one just loaded
				cbxActiveModel.SelectedItem = model;
				mnuModelCreateWarmStart.Enabled = model.Results.IsOutputWSReady;
			}
			catch (Exception ex)
			{
				ErrorHelpers.Instance.GenericErrorHandler(ex);
            }

            // Report App Usage to Log
            if (LicInfo.IsReportUsage)
			{
				if (model.SedORG != null)
				{
					_ = model.SedORG.ISEDINT;
				}

				_ = model.IsEFDC_GVC;
			}
			UpdateEditInputFilesMenu();

            // Warn users if model is old
            float viewVersion = 0;
			float.TryParse(Act_Program.ProdVersion, out viewVersion);

			// A failed parse leaves viewVersion at 0, so in that case no model is reported as
			// older.
			if (model.ProjEEVer < viewVersion)
			{
				Console.WriteLine("Warning: An older model (version {0}) was loaded. Before running this model with the current version, you need to save the model to update file formats to version {1}.", model.ProjEEVer, viewVersion);
			}
			Console.WriteLine("Complete loading model.");
            Telemetry.Capture("model_opened", TelemetryEvents.ModelProperties(model));

            // Show the Error log automatically
            int error, warning;
            frmLogs.GetError_Warning(out error, out warning);
			Console.WriteLine("Error list: {0} Errors, {1} Warnings", error, warning);
			// Only errors raise the dialog, although its text also mentions warnings. A count of
			// warnings alone does not show it.
			if (error > 0)
			{
				DialogService.Show("Warnings and/or errors were found with this model. Please review the log file before proceeding", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			frmLogs.BringToFront();
		}

        /// <summary>
        /// Clear layout file name if not loaded last time
        /// </summary>
        /// <param name="modelPath"></param>
        void CheckLayoutSettingsFile(string modelPath)
		{
			// Clear last setting of layout file for critical model information
			bool IsClearSetting = true;
			if (LayoutSettings.FileExists)
			{
				List<string> history = EE_Settings.GetHistory(LayoutType.Proj);
				if (history.Count() > 0)
				{
					// The layout setting is kept only when this model is the last entry in the
					// project history. An empty history, or no layout file, clears it.
					if (modelPath == history[history.Count() - 1])
					{
						IsClearSetting = false;
					}
				}
			}
			if (IsClearSetting)
			{
				LayoutSettings.LayoutSettingsFile = ""; //clear last setting in any case for model option tree
			}
		}

		void DemoVersionChecking(EFDC.Model model, bool showMsg)
		{
			// The demo level is computed only for an activated demo licence without the PMC
			// bypass. In every case SetControls4DemoLicense then sets the controls from the
			// current DemoLevel.
			if (LicInfo.IsActivated && m_lic.IsFeatDemo() && !Act_License.PMCBypass)
			{
				Act_Program.DemoLevel = model.DemoVersion(out Act_Program.DemoLimits, showMsg);
			}
			SetControls4DemoLicense();
		}

		private void txtActiveFolder_Click(object sender, EventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(txtActiveFolder.Text))
				{
					Clipboard.SetText(txtActiveFolder.Text);
					DialogService.Show(txtActiveFolder.Text + "\nhas been copied to clipboard.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
                SentrySdk.CaptureException(ex);
            }
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
            if (model != null)
            {
                string strFile = Report.ModelReport(model);
                frmReport frm = new frmReport(model.RunID, strFile, model.RunID);
                frm.MdiParent = this;
                SetChildForm(frm);
                frm.Show();
            }
        }
        #endregion

        #region Toolbar/Menus Operations
        /// <summary>
        /// Resize Top Control Bar to make menu bigger
        /// </summary>
        /// <param name="ctrl"></param>
        void SetToolStripSize(MenuStrip ctrl)
        {
            ctrl.AutoSize = false;
            // One height is used for the bar and its items: two font heights less the container's
            // vertical margin. The same value sizes icons in LoadImage.
            int iSize = FontHeight * 2 - toolStripContainer1.Margin.Vertical;
            ctrl.Height = iSize;
            foreach (object item in ctrl.Items)
            {
                // The cast assumes every top-level item is a ToolStripMenuItem, and a separator at
                // that level would throw. Sizing goes two levels deep: ResizeMenuItem does not
                // recurse further.
                foreach (object subitem in ((ToolStripMenuItem)item).DropDownItems)
                {
                    if (subitem is ToolStripMenuItem)
                    {
                        ToolStripMenuItem menuItem = (ToolStripMenuItem)subitem;
                        menuItem.AutoSize = false;
                        menuItem.Height = iSize;
                        menuItem.ImageScaling = ToolStripItemImageScaling.None;
                        ResizeMenuItem(menuItem);
                    }
                }
            }
        }

        void ResizeMenuItem(ToolStripMenuItem item)
        {
            int iSize = FontHeight * 2 - toolStripContainer1.Margin.Vertical;
            foreach (object subitem in item.DropDownItems)
            {
                if (subitem is ToolStripMenuItem)
                {
                    ToolStripItem menuItem = (ToolStripMenuItem)subitem;
                    menuItem.AutoSize = false;
                    menuItem.Height = iSize;
                    menuItem.ImageScaling = ToolStripItemImageScaling.None;
                }
            }
        }

        void LoadIcon(int id, ToolStripItem ctrl)
        {
            Bitmap bitmap = LoadImage(id.ToString());
            if (bitmap != null)
            {
                ctrl.Image = bitmap;
            }
        }

        /// <summary>
        /// Get icon bitmap from resource dll
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Bitmap LoadImage(string name)
        {
            string resourceName = string.Format("EVRALIX.EE.Resources.{0}.png", name);
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            int iSize = FontHeight * 2 - toolStripContainer1.Margin.Vertical;
            if (stream != null)
            {
                // The embedded PNG is tried first, then the named resource. Both are scaled to a
                // square of the menu height, and null means the caller keeps its current image.
                Bitmap img = new Bitmap(new Bitmap(stream), new Size(iSize, iSize));
                return img;
            }
            object obj = EVRALIX.EE.Properties.Resources.ResourceManager.GetObject(name);
            if ((obj != null) && (obj is Bitmap))
            {
                return new Bitmap((Bitmap)obj, new Size(iSize, iSize));
            }
            return null;
        }

        void LoadIcons()
		{
			//---the following are disabled to give a clean look and feel
			printToolStripButton.Visible = false;
			printPreviewToolStripButton.Visible = false;

			//--view menu---new plot
			LoadIcon(8, mnu2DHNewView);
			LoadIcon(11, mnu2DVNewView);
			LoadIcon(79, mnuTSNewTimeSeriesPlot);
			LoadIcon(80, mnuVPNewVerticalProfilePlot);
			LoadIcon(79, mnuToolTimeStep);


			//--toolbar top level
			LoadIcon(1, newToolStripButton);
			LoadIcon(2, openToolStripButton);
			LoadIcon(3, saveToolStripButton);
			LoadIcon(4, printToolStripButton);
			LoadIcon(5, printPreviewToolStripButton);
			LoadIcon(55, btnEFDCRun);
            LoadIcon(7, btnRefresh);
            LoadIcon(8, btn2DHNewView);
            LoadIcon(201, btnLProfiles);
            LoadIcon(11, btn2DVNewView);
            LoadIcon(203, btnFlux);
			LoadIcon(13, btnSetting);
			LoadIcon(14, btnCellMap);

			//--2DH---
			LoadIcon(97, mnu2DHLoadSettings);

			//---Model menus
			LoadIcon(1, mnuModelNew);
			LoadIcon(2, mnuModelOpen);
			LoadIcon(134, mnuModelClose);
			LoadIcon(134, mnuCloseAllModels);
			LoadIcon(3, mnuModelSave);
			LoadIcon(127, mnuModelSaveAs);

			LoadIcon(97, mnuLoadProject);
			LoadIcon(96, mnuSaveProject);
			LoadIcon(13, mnuProjectSettings);
			LoadIcon(175, mnuRecentModels);
			LoadIcon(177, mnuExit);
			LoadIcon(7, mnuModelReScanOutput);
			// btnCellMap and saveToolStripButton are assigned twice, and the later call wins.
			LoadIcon(159, btnCellMap);
			LoadIcon(159, mnuModelCellMap);
			LoadIcon(255, mnuModelGenerateReport);
			LoadIcon(127, saveToolStripButton);

            //---View menu
            LoadIcon(130, mnuModelShowActive);

            //---Tools menu
            LoadIcon(161, mnuErrorLog);
			LoadIcon(58, exportBitmapToolStripMenuItem);
			LoadIcon(145, exportAVIToolStripMenuItem);
			LoadIcon(205, mnuToolNewBlankPlot);

			LoadIcon(146, editInputFilesToolStripMenuItem);
			LoadIcon(164, conversionToolStripMenuItem);

			LoadIcon(164, mnuCoordinateConversion);
			LoadIcon(165, mnuUnitConversion);

			LoadIcon(228, mnuDownloadData);
			LoadIcon(139, mnuImageGeoreference);
			LoadIcon(138, mnuColorRampEditor);

			LoadIcon(163, dataExtractionToolStripMenuItem);
			LoadIcon(13, optionsToolStripMenuItem);
			LoadIcon(181, toolBarsToolStripMenuItem);

			LoadIcon(183, mnuModelTidalLevel);
			LoadIcon(230, mnuStationTides);

			LoadIcon(81, mnuTimeStepStatistics);

			//---input files
			LoadIcon(168, editEFDCINPToolStripMenuItem);
			LoadIcon(169, editDXDYINPToolStripMenuItem);
			LoadIcon(170, editLXLYINPToolStripMenuItem);
			LoadIcon(171, editCELLINPToolStripMenuItem);
			LoadIcon(172, editWQ3DWCINPToolStripMenuItem);
			LoadIcon(173, editASERINPToolStripMenuItem);
			LoadIcon(174, editWQ3DSDINPToolStripMenuItem);
			LoadIcon(146, editOtherINPToolStripMenuItem);
			LoadIcon(146, settingShowINPEditorToolStripMenuItem);
			LoadIcon(203, fluxExtractionToolStripMenuItem);

            //---addtional model tools
            LoadIcon(140, mnuModelNesting);
			LoadIcon(196, mnuModelCreateWarmStart);
			LoadIcon(126, mnuModelMassBalance);
			LoadIcon(310, mnuWaterBalance);
			LoadIcon(329, mnuMassLoading);
			LoadIcon(313, taylorDiagramToolStripMenuItem);

			LoadIcon(251, mnuConvertTVF);
			LoadIcon(305, mnuExportNetCDF);
			LoadIcon(338, mnuTecplot);
            LoadIcon(311, mnuCVLGrid);

			LoadIcon(67, mnuGenDEM);

			//---Window
			LoadIcon(149, newWindowToolStripMenuItem);
			LoadIcon(150, cascadeToolStripMenuItem);
			LoadIcon(151, tileVerticalToolStripMenuItem);
			LoadIcon(152, tileHorizontalToolStripMenuItem);
			LoadIcon(153, closeAllToolStripMenuItem);
			LoadIcon(182, arrangeIconsToolStripMenuItem);
			LoadIcon(78, mnuArrangeWindows);
			LoadIcon(210, mnuSaveWindow);
			LoadIcon(209, mnuRestoreWindow);

			//---Help
			LoadIcon(176, contentsToolStripMenuItem);
			LoadIcon(179, indexToolStripMenuItem);
			LoadIcon(180, searchToolStripMenuItem);
			LoadIcon(156, aboutToolStripMenuItem);
			LoadIcon(155, licenseManagerToolStripMenuItem);
			LoadIcon(328, mnuEFDCTheory);
			LoadIcon(328, mnuEULA);

            LoadIcon(134, btnCloseActiveModel);

			//--2DH Toolbar
			LoadIcon(79, btn2DHExtractTS);
			LoadIcon(80, btn2DHExtractVP);

			//--2D Vert Section
			LoadIcon(97, mnu2DVLoadLayout);

            //--Lateral profiles
            LoadIcon(201, mnuLPNew);
			LoadIcon(97, mnuLPLoadLayout);

			//--Add new 
			LoadIcon(80, mnuVP_New);
			LoadIcon(97, mnuVP_LoadLayout);

			//--TS Toolbar
			LoadIcon(97, btnTSLoadSettings);
			LoadIcon(96, btnTSSaveSettings);
			LoadIcon(187, btnSaveAll);
			LoadIcon(84, btnTSDataSeries);
			LoadIcon(59, btnTSImportData);
			LoadIcon(60, btnTSExportData);
			LoadIcon(61, btnTSComments);
			LoadIcon(62, btnTSMarkers);
			LoadIcon(63, btnTSChartSettings);
			LoadIcon(64, btnTSMoveLeft);
			LoadIcon(65, btnTSMoveDown);
			LoadIcon(66, btnTSMoveUp);
			LoadIcon(67, btnTSMoveRight);
			LoadIcon(15, btnTSViewAllData);
			LoadIcon(68, btnTSZoomIn);
			LoadIcon(69, btnTSZoomOut);
			LoadIcon(93, btnTSZoomArea);
			LoadIcon(77, btnTSPan);
			LoadIcon(141, btnTSPrevStation);
			LoadIcon(142, btnTSNextStation);
			LoadIcon(83, btnTSContours);

			LoadIcon(205, mnuTSNewBlankPlot);
			LoadIcon(97, mnuTSLoadSettings);

			//--VP Toolbar
			LoadIcon(97, btnVPLoadSettings);
			LoadIcon(96, btnVPSaveSettings);
			LoadIcon(187, btnSaveAll2);
			LoadIcon(58, btnVPExportImage);
			LoadIcon(84, btnVPStationData);
			LoadIcon(59, btnVPImportData);
			LoadIcon(60, btnVPExportData);
			LoadIcon(61, btnVPComments);
			LoadIcon(62, btnVPMarkers);
			LoadIcon(63, btnVPChartSettings);
			LoadIcon(64, btnVPMoveLeft);
			LoadIcon(65, btnVPMoveDown);
			LoadIcon(15, btnVPViewAllData);
			LoadIcon(66, btnVPMoveUp);
			LoadIcon(67, btnVPMoveRight);
			LoadIcon(68, btnVPZoomIn);
			LoadIcon(69, btnVPZoomOut);
			LoadIcon(93, btnVPZoomArea);
			LoadIcon(77, btnVPPan);
			LoadIcon(73, btnVPSelectObj);
			LoadIcon(145, btnVPAnimate);
			LoadIcon(147, btnVPPrevPlot);
			LoadIcon(148, btnVPNextPlot);
			LoadIcon(141, btnVPPrevStation);
			LoadIcon(142, btnVPNextStation);
			LoadIcon(78, btnVPLayout);


			LoadIcon(252, mnu3DNewView);
			LoadIcon(97, mnuLoadLayout3D);

			newWindowToolStripMenuItem.Visible = false;
			closeAllToolStripMenuItem.Visible = false;
		}

		public Bitmap WaterMark()
		{
			if (LicInfo.IsActivated && m_lic.IsFeatDemo() && !Act_License.PMCBypass)
			{
				const string group_Forms = "EVRALIX.EE.Resources.{0}.png";
				const string id = "watermark";
				string resourceName = string.Format(group_Forms, id);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				if (stream != null)
				{
					return new Bitmap(stream);
				}
				return Properties.Resources.ResourceManager.GetObject(id) as Bitmap;
			}
			return null;
		}

		public void DrawWaterMark(object sender, PaintEventArgs e)
		{
			Bitmap mark = WaterMark();
			// Only EVRALIXChart senders get the mark, and when no demo licence is active
			// WaterMark returns null.
			if (mark == null || !(sender is EVRALIX.EVRALIXChart))
			{
				return;
			}
			Rectangle clipRectangle = e.ClipRectangle;
			// The watermark is scaled to a tenth of the clip width and centred, with the aspect
			// ratio kept; e.g. a 400 px clip and a 200 px mark give SF 0.2 and a 40 px wide mark.
			float SF = clipRectangle.Width * 0.1f / mark.Width;
			int w = (int)(mark.Width * SF);
			int h = (int)(mark.Height * SF);
			int Xloc = (clipRectangle.Width - w) / 2;
			int Yloc = (clipRectangle.Height - h) / 2;
			e.Graphics.DrawImage(mark, Xloc, Yloc, w, h);
		}
		#endregion

		#region dongle
		public void CheckDongleWorker()
		{
			// IsBusy stops a second start while the worker is still running.
			if (LicInfo.IsActivated && LicInfo.IsDongle && !backgroundWorker2.IsBusy)
			{
				backgroundWorker2.RunWorkerAsync();
			}
		}

		void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
		{
			if (LicInfo.IsActivated && LicInfo.IsDongle)
			{
				// WMI polls every 2 seconds for USB hub creation and deletion, so a removal is
				// noticed up to about 2 seconds late. The watchers keep running after DoWork
				// returns.
				ManagementEventWatcher w = new ManagementEventWatcher(
						new WqlEventQuery("SELECT * FROM __InstanceCreationEvent " +
												"WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
				w.EventArrived += DeviceInsertedEvent;
				w.Start();

				w = new ManagementEventWatcher(
					new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent " +
											"WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
				w.EventArrived += DeviceRemovedEvent;
				w.Start();
			}
		}

		private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
		{
			if (LicInfo.IsActivated)
			{
				_ = LicInfo.IsDongle;
			}
		}

		private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
		{
			if (LicInfo.IsActivated && LicInfo.IsDongle)
			{
				// IsDongle is cleared before the dialog so later removal events fail the check and
				// do not start another timer.
				LicInfo.IsDongle = false;
				// The dialog is modal, so the 5-minute countdown starts only after the user closes
				// it.
				DialogService.Show("The licensing dongle has been removed.\nYou have 5 minutes to save your work after which EEMS will close.",
					"EEMS", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				DongleTimer();
			}
		}

		void DongleTimer()
		{
			// The timer runs for 5 minutes (300000 ms) and then exits the application. It raises
			// Elapsed on a thread-pool thread.
			System.Timers.Timer dongleTimer = new System.Timers.Timer(5*60*1000);
			dongleTimer.Elapsed += DongleTimer_Elapsed;
			dongleTimer.Start();
		}

		private static void DongleTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
            Application.Exit();
        }

		#endregion

		#region new help
		private void ShowHelp(string Id, bool showDirectLink = false)
		{
			// An empty Id opens the local index page; any other Id is resolved through HelpLink.
			string helpPath = string.IsNullOrEmpty(Id) ? frmReport.DocPath("index.htm") : CommonLib.HelpLink(Id, showDirectLink);

			frmReport frm = new frmReport(this, "Help");
			frm.MdiParent = this;
			frm.LoadFile(helpPath);

			SetChildForm(frm);
			frm.Show();
		}

		private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
		{
            NetHelpers.Open("https://docs.example/wiki/spaces/EK/overview");
        }

        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowHelp("223051777");
		}

		void SetControls4DemoLicense()
		{
			bool disable = true;
			if (m_lic.IsFeatDemo())
			{
				//0-no restriction; 1-disable some functions; 2- update some values; 3-expired
				disable = (Act_Program.DemoLevel == 1 || Act_Program.DemoLevel == 2);
			}
			else
			{
				Act_Program.DemoLevel = -1;
			}
			CommonLib.ExtractData = disable;

			//---disable menus
			mnuExportNetCDF.Enabled = disable;
			mnuTecplot.Enabled = disable;

			saveToolStripButton.Enabled = disable;
			printToolStripButton.Enabled = disable;
			printPreviewToolStripButton.Enabled = disable;
			btnEFDCRun.Enabled = disable;

			mnuModelSave.Enabled = disable;
			mnuModelSaveAs.Enabled = disable;
			mnuModelCreateWarmStart.Enabled = disable;
		}

		private void searchToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowHelp("223051777");
		}

		private void frmMain_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			CommonLib.ShowHelp(this);
		}

		private void frmMain_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CommonLib.ShowHelp(this);
		}

		#endregion

		#region Blank Plot
		private void mnuToolNewBlankPlot_Click(object sender, EventArgs e)
		{
			frmPlotEEChart frm = new frmPlotEEChart(this, ActiveModel, false);
			LayoutSettings.ActiveModel = ActiveModel;
			SetEventPlotEEChart(frm);
			frm.Manager = m_manager;
            frm.Diag = diag;
			SetChildForm(frm);
			frm.Show();
		}

        public void OnToggleJulianDates(object sender, EventArgs e)
        {
            ToggleJulianDates(timeControl1.TimeArray.IsJulian);
        }
        #endregion

        private void timerTracking_Tick(object sender, EventArgs e)
		{
		}

		private void mnuToolTimeStep_Click(object sender, EventArgs e)
		{
			if (m_manager != null && ActiveModel != null)
			{
				EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
				frmPlotTS frm = new frmPlotTS(this, model, m_manager);
				frm.TSPlotType = TimeSeriesPlotType.TimeStep;
				SetEventPlotEEChart(frm);
				double beginTime = model.Timing.TBEGIN;
				double stopTime = model.Timing.TEND;
				this.Cursor = Cursors.WaitCursor;
				EFDC_Layer pl = new EFDC_Layer(EFDC_LayerType.Sigma);
				EFDCLayerManager ml = new EFDCLayerManager(null);
				pl.Name = "EFDC+ Time Step";
				ml.AddLayer(pl, true, true);
				pl.Parameter = model.GetParameter(Parameters.DeltaT);
				if (pl.Parameter == null)
				{
					DialogService.Show("There is no data to plot!");
				}
				else
				{
					frm.TimeseriesPlot(ml, model.ListSelCells, beginTime, stopTime, diag, true);
				}
				// The cursor is restored on both the no-data path and the plot path.
				this.Cursor = Cursors.Default;
			}
		}

		private void mnuTimeStepStatistics_Click(object sender, EventArgs e)
		{
			if (m_manager == null || ActiveModel == null)
			{
				return;
			}

			EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;
			if (model == null)
			{
				return;
			}

			double beginTime = model.Timing.TBEGIN;
			double stopTime = model.Timing.TEND;
			this.Cursor = Cursors.WaitCursor;
			List<EFDC_Layer> ml = new List<EFDC_Layer>();
			EFDC_Layer pl = new EFDC_Layer(EFDC_LayerType.Sigma);
			pl.Name = "EFDC+ Time Step";
			ml.Add(pl);
			pl.Parameter = model.GetParameter(Parameters.DeltaT);

			// This exits with the wait cursor still set, because the cursor is restored only at
			// the end.
			if (model.Results.Times == null) { return; }

			float[] Dts = new float[model.Results.Times.Length];
			int[] LMin = new int[model.Results.Times.Length];
			int NLC = model.Grid.LC;
			int[] NRS = new int[NLC];
			float[] TSRS = new float[NLC];

			// The file's open state is recorded so the loop can open it when needed and close it
			// afterwards only if this method opened it, leaving an already open file as it was.
			bool ReopenData = model.Results.OutputWS.IsOpened;
			if (!ReopenData) model.Results.OutputWS.Open(false);   // Should have the file already opened.

			for (int i = 0; i < model.Results.Times.Length; i++)
			{
				// Per-step values come from the output file only when dynamic stepping is on
				// (IS2TIM>0 with DTSSFAC>0, or IS2TIM==0 with VARYTHRESH>0). Otherwise every step
				// uses the fixed TimeStep.
				if ((model.HydroModule.IS2TIM > 0 && model.Timing.DTSSFAC > 0) || (model.HydroModule.IS2TIM == 0 && model.Timing.VARYTHRESH > 0))
				{
					Dts[i] = model.Results.OutputWS.GetTimeStep(i);
				}

				else
				{
					Dts[i] = (float)(model.Timing.TimeStep);
				}

				LMin[i] = model.Results.OutputWS.GetLMin(i);
				// Only LMin values 2..NLC+1 are tallied, stored at index LMin-2; e.g. LMin 2 goes
				// to slot 0 and NLC+1 to slot NLC-1. Values of 0, 1 or above NLC+1 are skipped, so
				// they add to neither the count nor the time-step sum.
				if (LMin[i] > 1 && LMin[i] <= NLC + 1)
				{
					NRS[LMin[i] - 2]++;
					TSRS[LMin[i] - 2] += Dts[i];
				}

			}
			if (!ReopenData) model.Results.OutputWS.Close();

			int[] LindexA = new int[NLC];
			int[] LcountA = new int[NLC];

			// NUMLRS is the last filled slot, not a count: it starts at -1, so with no limiting
			// cells the count is 0 and the rows loop does not run.
			int NUMLRS = -1;
			for (int L = 0; L < NLC; L++)
			{
				if (NRS[L] > 0)
				{
					NUMLRS++;
					LindexA[NUMLRS] = L;
					LcountA[NUMLRS] = NRS[L];
				}
			}
			// After the resize both arrays hold NUMLRS+1 entries. TSRS and LindexA keep their full
			// length because the rows loop reads TSRS by cell index and LindexA by row.
			ArrayResize.Resize1D<int>(ref NRS, NUMLRS + 1);
			ArrayResize.Resize1D<int>(ref LcountA, NUMLRS + 1);

			StringWriter sw = new StringWriter();
			Report.WriteReportHeader(sw, "Dynamic Time Stepping Summary<br>");
			sw.WriteLine(model.ProjectTitle);
			sw.WriteLine("<ul>");
			sw.WriteLine("<li>Time block from {0,12:F3} to {1,12:F3}</li>", beginTime, stopTime);
			sw.WriteLine("<li>Number of cells that limited the time step: {0}</li>", NUMLRS + 1);
			sw.WriteLine("</ul>");
			sw.WriteLine("<table>");
			sw.WriteLine("<tr><th>Cell Index<br>(L)</th><th>Count<br>&nbsp;</th><th>Avg. Δt<br>(s)</th><tr>");

			for (int i = 0; i <= NUMLRS; i++)
			{
				// Adding 2 turns the zero-based slot back into the cell index L. The average is
				// TSRS over the count for that cell; e.g. 3 steps summing 1.5 s give 0.500 s.
				sw.WriteLine("<tr><td class=\"val\">{0,10:D}</td><td class=\"val\">{1,10:D}</td><td class=\"val\">{2,14:F3}</td><tr>", (LindexA[i] + 2), LcountA[i], TSRS[LindexA[i]] / LcountA[i]);
			}

			sw.WriteLine("</table>");
			Report.WriteReportFooter(sw);
			frmReport frm = new frmReport("Dynamic Time Stepping Summary", sw.ToString(), "");

			this.Cursor = Cursors.Default;
			SetChildForm(frm);
			Utilities.SetControlCenter(this, frm);
			frm.ShowDialog();
		}
    }

}
