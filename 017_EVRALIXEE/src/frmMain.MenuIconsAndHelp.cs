/*
 * Supports the main window with toolbar and menu sizing and icons, a demo-licence watermark on
 * charts, dongle-removal monitoring and the help window. Icons, menu rows and the toolbar all
 * share one size, FontHeight * 2 minus toolStripContainer1.Margin.Vertical; for example,
 * FontHeight 15 and a vertical margin of 6 give 24 px. LoadImage reads a named image from the
 * executing assembly's embedded PNGs first, then from the resource manager, and scales it to that
 * square; LoadIcon assigns the result only when one is found. A demo licence (activated, demo and
 * not PMCBypass) gates both the model demo limits and the watermark. When a dongle licence is
 * active, a background worker starts WMI watchers for USB hub changes, and a removal arms a
 * five-minute timer that exits the application.
 */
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

		/// <summary>
		/// Asks the model for its demo level only under an activated demo licence without
		/// PMCBypass, storing the level and the limits it writes through the out parameter in
		/// Act_Program; control states are refreshed on every call, whatever the licence.
		/// </summary>
		void DemoVersionChecking(EFDC.Model model, bool showMsg)
		{
			if (LicInfo.IsActivated && LicInfo.IsDemo && !ActLicense.PMCBypass)
			{
				Act_Program.DemoLevel = model.DemoModelChecks.DemoVersion(out Act_Program.DemoLimits, showMsg);
			}
			SetControls4DemoLicense();
		}

        #endregion

        #region Toolbar/Menus Operations
        /// <summary>
        /// Resize Top Control Bar to make menu bigger
        /// </summary>
        /// <param name="ctrl"></param>
        void SetToolStripSize(MenuStrip ctrl)
        {
            // AutoSize is switched off first, or the strip would recompute its height and ignore
            // the value set below.
            ctrl.AutoSize = false;
            int iSize = FontHeight * 2 - toolStripContainer1.Margin.Vertical;
            ctrl.Height = iSize;
            // Every top-level item must be a ToolStripMenuItem, since the direct cast throws
            // InvalidCastException otherwise; separators and other item types inside a drop-down
            // are skipped by the type test.
            foreach (object item in ctrl.Items)
            {
                foreach (object subitem in ((ToolStripMenuItem)item).DropDownItems)
                {
                    if (subitem is ToolStripMenuItem)
                    {
                        ToolStripMenuItem menuItem = (ToolStripMenuItem)subitem;
                        menuItem.AutoSize = false;
                        menuItem.Height = iSize;
                        menuItem.ImageScaling = ToolStripItemImageScaling.None;
                        // Only two levels below the strip are resized: the first drop-down level
                        // here and its children in ResizeMenuItem; deeper submenus keep their own
                        // size.
                        ResizeMenuItem(menuItem);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same fixed height and unscaled images to the direct ToolStripMenuItem
        /// children of one menu item, without descending further.
        /// </summary>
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
            // The numeric id becomes the resource name, so 55 looks up the PNG or resource named
            // "55".
            Bitmap bitmap = LoadImage(id.ToString());
            if (bitmap != null)
            {
                // When no image is found the control keeps whatever image it already had.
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
            // The embedded stream is tried first; the resource manager is only the fallback when
            // the stream is null.
            string resourceName = string.Format("EVRALIX.EE.Resources.{0}.png", name);
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            int iSize = FontHeight * 2 - toolStripContainer1.Margin.Vertical;
            if (stream != null)
            {
                // Scaling to iSize by iSize does not keep the aspect ratio, so a 32x16 source
                // becomes a 24x24 icon at the example size.
                Bitmap img = new Bitmap(new Bitmap(stream), new Size(iSize, iSize));
                return img;
            }
            object obj = EVRALIX.EE.Properties.Resources.ResourceManager.GetObject(name);
            // A resource that exists but is not a Bitmap is treated like a missing one and yields
            // null.
            if ((obj != null) && (obj is Bitmap))
            {
                return new Bitmap((Bitmap)obj, new Size(iSize, iSize));
            }
            return null;
        }

        /// <summary>
        /// Assigns an image to each menu and toolbar item by numeric id; where a control is set
        /// twice, such as btnCellMap or saveToolStripButton, the later call replaces the earlier
        /// image when it loads.
        /// </summary>
        void LoadIcons()
		{
			//---the following are disabled to give a clean look and feel
			printToolStripButton.Visible = false;
			// Hiding the print buttons does not stop their icons being loaded further down.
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

			// These two Window items get icons above but are then hidden.
			newWindowToolStripMenuItem.Visible = false;
			closeAllToolStripMenuItem.Visible = false;
		}

		/// <summary>
		/// Returns the unscaled watermark image only under the same demo condition used by
		/// DemoVersionChecking, looked up first as an embedded PNG and then through the resource
		/// manager; it returns null without a demo licence or when neither source has the image.
		/// </summary>
		public Bitmap WaterMark()
		{
			if (LicInfo.IsActivated && LicInfo.IsDemo && !ActLicense.PMCBypass)
			{
				const string group_Forms = "EVRALIX.EE.Resources.{0}.png";
				const string id = "watermark";
				string resourceName = string.Format(group_Forms, id);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				if (stream != null)
				{
					return new Bitmap(stream);
				}
				// The as cast yields null for a resource that is missing or is not a Bitmap.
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
			// The mark is scaled to a tenth of the clip width and centred in it; with an 800x600
			// clip and a 400x200 mark, SF is 0.2, giving an 80x40 image drawn at (360, 280).
			Rectangle clipRectangle = e.ClipRectangle;
			float SF = clipRectangle.Width * 0.1f / mark.Width;
			int w = (int)(mark.Width * SF);
			int h = (int)(mark.Height * SF);
			int Xloc = (clipRectangle.Width - w) / 2;
			int Yloc = (clipRectangle.Height - h) / 2;
			e.Graphics.DrawImage(mark, Xloc, Yloc, w, h);
		}
		#endregion

		#region dongle
		/// <summary>
		/// The IsBusy check keeps RunWorkerAsync from being called on a worker that is already
		/// running, which would throw InvalidOperationException.
		/// </summary>
		public void CheckDongleWorker()
		{
			if (LicInfo.IsActivated && LicInfo.IsDongle && !backgroundWorker2.IsBusy)
			{
				backgroundWorker2.RunWorkerAsync();
			}
		}

		void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
		{
			if (LicInfo.IsActivated && LicInfo.IsDongle)
			{
				// WITHIN 2 makes WMI poll every two seconds for new Win32_USBHub instances, so
				// insertions are reported with up to that delay.
				ManagementEventWatcher w = new ManagementEventWatcher(
						new WqlEventQuery("SELECT * FROM __InstanceCreationEvent " +
												"WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
				w.EventArrived += DeviceInsertedEvent;
				w.Start();

				// The variable is reused for the deletion watcher once the creation watcher has
				// been started; the query matches any USB hub, so any hub removal reaches
				// DeviceRemovedEvent.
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
				// Clearing IsDongle before the dialog makes later removal events fail the
				// condition, so only one warning is shown and only one shutdown timer is started.
				LicInfo.IsDongle = false;
				DialogService.Show("The licensing dongle has been removed.\nYou have 5 minutes to save your work after which EEMS will close.",
					"EEMS", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				DongleTimer();
			}
		}

		void DongleTimer()
		{
			// The interval is 5 * 60 * 1000 = 300000 ms, the five minutes given in the warning.
			System.Timers.Timer dongleTimer = new System.Timers.Timer(5*60*1000);
			dongleTimer.Elapsed += DongleTimer_Elapsed;
			dongleTimer.Start();
		}

		/// <summary>
		/// Runs when the dongle timer elapses and exits the application without any further prompt.
		/// </summary>
		private static void DongleTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
            Application.Exit();
        }

		#endregion

		#region new help
		private void ShowHelp(string Id, bool showDirectLink = false)
		{
			// A null or empty Id opens the local index.htm from the documentation path; any other
			// Id is resolved through CommonLib.HelpLink, passing showDirectLink on.
			string helpPath = string.IsNullOrEmpty(Id) ? frmReport.DocPath("index.htm") : CommonLib.HelpLink(Id, showDirectLink);

			// Each call opens a new help window as an MDI child rather than reusing an open one.
			frmReport frm = new frmReport(this, "Help");
			frm.MdiParent = this;
			frm.LoadFile(helpPath);

			// The child is registered through SetChildForm before it is shown.
			SetChildForm(frm);
			frm.Show();
		}

        /// <summary>
        /// Both the index and search menu items open the same help page id.
        /// </summary>
        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowHelp("223051777");
		}

		private void searchToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowHelp("223051777");
		}

		/// <summary>
		/// The form's help button and F1 requests go to CommonLib.ShowHelp for this form rather
		/// than to the local ShowHelp.
		/// </summary>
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
        #endregion

        private void timerTracking_Tick(object sender, EventArgs e)
		{
		}

    }

}
