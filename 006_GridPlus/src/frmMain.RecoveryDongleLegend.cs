/*
 * Restores map layers from a binary recovery file, keeps the window title and save commands in
 * step with the license and project state, watches for removal of a licensing USB dongle, and
 * sizes and paints the layer legend. Recovery reads a file of headed records and rebuilds layers
 * into m_layers. Startup and the license dialogs drive UpdateAppTitle, CheckDongleWorker and
 * DemoVersionChecking in that order. The legend is sized by GetSizeLegend and then drawn by
 * DrawLegend, and both walk lbxLayers with the same row arithmetic.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Threading;
using System.Timers;

using EVRALIX;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using SysIO = System.IO;
using ProjNet.CoordinateSystems;
using PelriRio;
using MongoDB.Bson;
using System.Management;

namespace GridPlus {
	public partial class frmMain: Form
	{
		/// <summary>
		/// Works in two passes over the file. The first pass walks record headers by their Size to
		/// map each layer GUID to the offset of its newest record. The second pass seeks to each
		/// kept offset and builds a layer of the matching type. Any exception ends recovery without
		/// a message, and layers already added stay in place.
		/// </summary>
		public void RecoverData(string fileName)
		{
			if (!File.Exists(fileName)) return;
			
			lblStatus.Text = string.Format("Recovering {0}...", fileName);
			// Lets the status label repaint before the blocking file read starts.
			Application.DoEvents();

			bool bLegacyFile = true;
			bool bRepeatedData = false;
			int numLayers = 0;
			Dictionary<Guid, long> Layers = new Dictionary<Guid, long>();
			long pos = 0;
			try{
				// FileShare.ReadWrite allows reading even while another handle still has the file
				// open for writing.
				using (BinaryReader reader = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite))){
					while (pos < reader.BaseStream.Length)
					{
						// Seeking to pos on every pass means each header is read from its record
						// start, whatever the previous LoadHeader or index read consumed.
						reader.BaseStream.Position = pos;

						RecordHeader rh = Layer.LoadHeader(reader, bLegacyFile);
						// An empty GUID marks an index record. Clearing the map keeps only layers
						// named in the latest index, plus records written after it. Listed ids
						// start at offset 0 until a later record replaces that offset. Example:
						// record A at 0, index [A,B] at 100, record A at 300 gives {A:300, B:0},
						// so for B the second pass reads the header at the start of the file.
						if (rh.GUID.Equals(Guid.Empty))
						{
							Layers.Clear();
							numLayers = reader.ReadInt32();
							for (int n = 0; n < numLayers; n++)
							{
								// The flag and the name are read only to move the reader past each
								// 16-byte id entry.
								byte[] id_data = reader.ReadBytes(16);
								bool show3d = reader.ReadBoolean();
								string name = reader.ReadString();
								Guid id = new Guid(id_data);
								if (!Layers.ContainsKey(id))
									Layers.Add(id, 0);
							}
						}
						else
						{
							// A repeated GUID overwrites the earlier offset, so the last saved
							// state of a layer is the one restored.
							if (!Layers.ContainsKey(rh.GUID))
								Layers.Add(rh.GUID, pos);
							else Layers[rh.GUID] = pos;
						}

						// Skips the whole record, payload included, to reach the next header.
						pos += rh.Size;
					}

					// Layers are created in the order the dictionary enumerates its values.
					foreach (long lpos in Layers.Values)
					{
						reader.BaseStream.Position = lpos;
						// Re-reading the header leaves the reader at the payload, where each
						// LoadData call starts.
						RecordHeader rh = Layer.LoadHeader(reader, true);

						switch ((LayerType)rh.LayerType)
						{
							case LayerType.RadialGird:
								RadialGrid rg = new RadialGrid();
								rg.LoadData(reader, bRepeatedData);
								rg.OnShowProperties += new System.EventHandler(SetGridProperties_Click);
								m_layers.AddLayer(rg, false);
								AddLayerHandlers(rg);
								UpdateLayers(null, null);
								break;
							case LayerType.RegularGrid:
								RegularGrid regGrid = new RegularGrid();
								regGrid.LoadData(reader, bRepeatedData);
								regGrid.OnShowProperties += new System.EventHandler(SetGridProperties_Click);
								m_layers.AddLayer(regGrid, false);
								AddLayerHandlers(regGrid);
								UpdateLayers(null, null);
								break;
							case LayerType.GridElements:
							case LayerType.GridCellCorners:
							case LayerType.GridCellCenters:
								CurvilinearGrid grid = new CurvilinearGrid();
								grid.LoadData(reader, bRepeatedData);
								grid.OnShowProperties += new System.EventHandler(SetGridProperties_Click);
								grid.ShowCellMap += new System.EventHandler(ShowCellMapClick);
								m_layers.AddLayer(grid, false);
								AddLayerHandlers(grid);
								UpdateLayers(null, null);
								break;
							case LayerType.SplineLayer:
								SplineLayer sp = new SplineLayer(m_viewer);
								// The form's coordinate system is set on the spline layer before
								// its data is read.
								sp.SetCoordSys(this._coordSys, false);
								sp.LoadData(reader, bRepeatedData);
								sp.OnShowProperties += new System.EventHandler(UpdateProperties);
								m_layers.AddLayer(sp, false);
								AddLayerHandlers(sp);
								UpdateLayers(null, null);
								break;
							case LayerType.TimeSeriesLayer:
							case LayerType.ScatterLayer:
								ScatterLayer sl = new ScatterLayer(m_viewer);
								sl.LoadData(reader, bRepeatedData);
								m_layers.AddLayer(sl, false);
								AddLayerHandlers(sl);
								UpdateLayers(null, null);
								break;
							case LayerType.Overlay:
							case LayerType.ShapefileLayer:
							case LayerType.AreaLayer:
							case LayerType.LineLayer:
								OverlayLayer ol = new OverlayLayer(m_viewer);
								ol.LoadData(reader,bRepeatedData);
								m_layers.AddLayer(ol, false);
								AddLayerHandlers(ol);
								UpdateLayers(null, null);
								break;
							case LayerType.TinLayer:
							case LayerType.MGTinLayer:
							case LayerType.MGHighResTinLayer:
							case LayerType.DemLayer:
							case LayerType.MGDemLayer:
							case LayerType.MGHighResDemLayer:
							case LayerType.LidarLayer:
								DemLayer dl = new DemLayer(m_viewer, false);
								dl.LoadData(reader, bRepeatedData);
								// A DEM-family layer is kept only if it recovered a source file
								// name. It is then loaded again from that file and added with true
								// rather than false.
								if (!string.IsNullOrEmpty(dl.FileName))
								{
									dl.Show3D = true;
									// Marks the layer as lat/lon exactly when its coordinate
									// system is geographic.
									dl.IsLatLon = (dl.CoordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem);
									dl.LoadFromFile(dl.FileName, null);
									m_layers.AddLayer(dl, true);
									AddLayerHandlers(dl);
									UpdateLayers(null, null);
								}
								break;
							case LayerType.RasterLayer:
								RasterLayer rl = new RasterLayer(m_viewer, false);
								rl.LoadData(reader, bRepeatedData);
								m_layers.AddLayer(rl, false);
								AddLayerHandlers(rl);
								UpdateLayers(null, null);
								break;
							case LayerType.TileLayer:
								// Only one tile background is kept: once m_tile exists, later tile
								// records are skipped.
								if (m_tile == null)
								{
									m_tile = new TileLayer(m_viewer);
									m_tile.Name = "Online Background";
									m_tile.LoadData(reader, bRepeatedData);
									m_tile.Invalidated += new EventHandler(map_Invalidated);
									m_layers.AddLayer(m_tile, false,false);
									AddLayerHandlers(m_tile);
									UpdateLayers(null, null);
								}
								break;
						}
					}
				}
			}catch{}

			lblStatus.Text = "Ready";
		}
		/// <summary>
		/// Builds the title from the assembly title (or "Grid+"), then the license title unless
		/// PMCBypass is set, then the project name with "*" when the bottom or the layers are
		/// modified, then a suffix when a model is passed. Example: project "bay.prj" with changes
		/// gives "Grid+ - &lt;license title&gt; [bay*]".
		/// </summary>
		void UpdateAppTitle(EVRALIX.EFDC.Model model = null)
        {
			Assembly thisApp = Assembly.GetExecutingAssembly();
			AssemblyTitleAttribute titleAttr = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(thisApp, typeof(AssemblyTitleAttribute));
			string appTitle = titleAttr?.Title ?? "Grid+";

			if (!Act_License.PMCBypass)
				appTitle += " - " + m_lic.LicenseTitle();

			if (!string.IsNullOrEmpty(m_prj_file))
			{
				string modified = m_bottomChanged || m_layers.IsModified ? "*" : "";
				appTitle += string.Format(" [{0}{1}]", string.IsNullOrEmpty(m_prj_file) ? "" : System.IO.Path.GetFileNameWithoutExtension(m_prj_file), modified);
			}
				
			if (model != null)
				appTitle += " - Launched from EFDC+ Explorer";


			this.Text = appTitle;
		}

        /// <summary>
        /// Runs only in standalone mode. It shows the splash, starts the license check, and updates
        /// the title and the dongle watch while the check is still pending. It awaits the check,
        /// ignoring any exception, and then closes the splash and applies the demo restrictions.
        /// Being async void, callers do not wait for it.
        /// </summary>
        private async void ShowSplashScreen()
        {
			if (!m_standalone)
				return;

			frmSplashScreen frmSplash = new frmSplashScreen(m_lic, true);
			frmSplash.StartPosition = FormStartPosition.CenterScreen;
			frmSplash.Show();
			frmSplash.Refresh();
 
			// With the bypass cleared, UpdateAppTitle below appends the license title.
			Act_License.PMCBypass = false;

			System.Threading.Tasks.Task task = m_lic.CheckLicensing(this);
			// This exit path is taken only when CheckLicensing has already finished synchronously.
			if (task.IsCompleted && !PelriRio.LicInfo.IsActivated)
			{
				DialogService.Show("The application will stop now!", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				Application.Exit();
			}

			UpdateAppTitle();
			CheckDongleWorker();

			// Awaiting keeps the UI thread free, so the splash stays open while licensing
			// completes.
			try { await task; } catch { }
			
			frmSplash.Close();

			DemoVersionChecking();
		}

		private void licenseManagementToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The title and dongle watch are refreshed after the dialog closes because the license
			// may have changed in it.
			frmLicMan frmLic = new frmLicMan(m_lic);
			frmLic.UpdateTitle += new System.EventHandler(UpdateTitle);
			Utilities.SetControlCenter(this, frmLic);
			frmLic.ShowDialog(this);
			UpdateAppTitle();
			CheckDongleWorker();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			frmSplashScreen frmSplash = new frmSplashScreen(m_lic, false);
			frmSplash.ShowDialog(this);
		}

		/// <summary>
		/// Starts the USB watcher only for an activated dongle license. The IsBusy guard avoids
		/// calling RunWorkerAsync on a worker that is already running, which BackgroundWorker
		/// rejects.
		/// </summary>
		public void CheckDongleWorker()
		{
			if (LicInfo.IsActivated && LicInfo.IsDongle)
			{ 				
				if (!backgroundWorker2.IsBusy)
					backgroundWorker2.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Subscribes two WMI watchers that poll every 2 seconds for Win32_USBHub instances being
		/// created and deleted. DoWork returns right after starting them, and the watchers then
		/// raise their events on their own threads.
		/// </summary>
		private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
		{
			if (LicInfo.IsActivated && LicInfo.IsDongle)
			{ 
			    WqlEventQuery q;

			    q = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");
			    ManagementEventWatcher insertWatcher = new ManagementEventWatcher(q);
			    insertWatcher.EventArrived += DeviceInsertedEvent;
			    insertWatcher.Start();

			    q = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");
			    ManagementEventWatcher removeWatcher = new ManagementEventWatcher(q);
			    removeWatcher.EventArrived += DeviceRemovedEvent;
			    removeWatcher.Start();
			}
		}
		

		private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
		{
			if (LicInfo.IsActivated)
			{
				bool test = LicInfo.IsDongle;
			}
		}

		private void legend_Click(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{

			}
		}

		/// <summary>
		/// Reacts to the removal of any USB hub while a dongle license is active. Clearing IsDongle
		/// first means later removal events fail the check, so the warning and the timer start only
		/// once.
		/// </summary>
		private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
		{
			if (LicInfo.IsActivated && LicInfo.IsDongle)
			{
				LicInfo.IsDongle = false;
				string msg = "The licensing dongle has been removed.\nYou have 5 minutes to save your work after which EEMS will close.";
				 DialogService.Show(msg, "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Error);
				DongleTimer();
			}
		}

		/// <summary>
		/// 300000 ms is the 5 minutes named in the warning. Elapsed fires on a thread-pool thread
		/// and calls Application.Exit.
		/// </summary>
		private void DongleTimer()
		{
			System.Timers.Timer aTimer = new System.Timers.Timer(300000);
			aTimer.Elapsed += new ElapsedEventHandler(DongleTimer_Elapsed);
			aTimer.Start();
		}



		private void lbxLayers_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Marks every character key as handled, so the list box does no further processing of
			// typed characters.
			e.Handled = true;
		}

		private void ctlLegend_MouseMove(object sender, MouseEventArgs e)
		{
			// Any mouse movement over the legend forces a full repaint.
			ctlLegend.Invalidate();
		}

		/// <summary>
		/// Clears the area and draws a border 1 px inside the clip rectangle. It centres a bold 10
		/// pt "Legend" header, then sizes and draws the entries in 8 pt. Example: a 200 px wide rc
		/// and a 50 px header give w2 = 75.
		/// </summary>
		private void ctlLegend_Paint(object sender, PaintEventArgs e)
		{
			if (ctlLegend.Visible)
			{
				int legend_indent = 4;
				Graphics g = e.Graphics;
				g.Clear(Color.White);
				Rectangle rc = e.ClipRectangle;
				rc.Inflate(-1, -1);

				g.DrawRectangle(Pens.Black, rc);

				Font font = new Font(this.Font.FontFamily, 10, FontStyle.Bold);
				string txt = "Legend";
				SizeF size = g.MeasureString(txt, font);
				float w2 = (rc.Width - size.Width) / 2;
				float hei = legend_indent;
				g.DrawString(txt, font, Brushes.Black, w2, hei);
				font = new Font(font.FontFamily, 8, FontStyle.Regular);
				int wid = 0, het = 0;
				GetSizeLegend(g, rc, font, out wid, out het);
				DrawLegend(g, rc, font, wid, het, legend_indent);
			}
		}



		/// <summary>
		/// Height starts at 24 for the header, and each visible layer adds its measured text height
		/// plus 6 (4 free plus a 2 margin). Width is 45 plus the widest text plus 6. Example: two
		/// visible layers with text 13 px high and 100 px at widest give hei = 24 + 2*19 = 62 and
		/// wid = 151.
		/// </summary>
		public void GetSizeLegend(Graphics g, Rectangle rect, Font font, out int wid, out int hei)
		{
			int nCnt = 0;
			wid = 0;
			hei = 0;

			if (nCnt < 0) return;

			string text;

			int Left = rect.Left;
			int Top = rect.Top + (rect.Height - 15) / 2;

			float width = 0;
			float height = 16f;
			float yScale = 24.0f;
			float xScale = 45f;
			float minMargin = 2f;
			float freeSpace = 8f;


			FontStyle mode = FontStyle.Regular;
			Font f2 = new Font(this.Font.FontFamily, 8.5f, mode);

			//Get width and height from all layer names
			for (int i = 0; i < lbxLayers.Items.Count; ++i)
			{
				Layer layer = (Layer)lbxLayers.Items[i];
				if (layer.IsVisible)
				{
					text = layer.Name;
					SizeF size = g.MeasureString(text, font);
					if (width < size.Width) width = size.Width;
					if (height < size.Height) height = size.Height;

					Rectangle rc = new Rectangle(rect.X + 20, rect.Y, 24, rect.Height);

					text = lbxLayers.Items[nCnt].ToString();
					size = g.MeasureString(text, font);
					if (width < size.Width) width = size.Width;
					if (height < size.Height) height = size.Height;
					yScale += size.Height + freeSpace / 2 + minMargin;
				}
			}
			xScale += width + freeSpace / 2 + minMargin;
			wid = (int)(xScale);
			hei = (int)yScale;
		}
		public void DrawLegend(Graphics g, Rectangle rect, Font font, int wid, int hei, int m)
		{
			int nCnt = 0;
			if (nCnt < 0) return;

			string text;

			int Left = rect.Left;
			int Top = rect.Top + (rect.Height - 15) / 2;

			float width = 0;
			float height = 16f;
			float yScale = 0;
			float xScale = 0;
			float minMargin = 2f;
			float freeSpace = 8f;

			// Resizes the legend control from inside its own paint to the size computed by
			// GetSizeLegend.
			this.ctlLegend.Width = wid;
			this.ctlLegend.Height = hei;

			FontStyle mode = FontStyle.Regular;
			Font f2 = new Font(this.Font.FontFamily, 8.5f, mode);

			//Get width and height from all layer names
			Rectangle rc = new Rectangle(rect.X, 5, 24, 19);
			for (int i = 0; i < lbxLayers.Items.Count; ++i)
			{
				Layer layer = (Layer)lbxLayers.Items[i];
				if (layer == null) continue;

				if (layer.IsVisible)
				{
					text = layer.Name;
					SizeF size = g.MeasureString(text, font);
					if (width < size.Width) width = size.Width;
					if (height < size.Height) height = size.Height;
					yScale += height + freeSpace / 2 + minMargin;

					// Each visible layer moves the 24x19 icon box down one row. From the start at
					// y 5, the first row sits at y 24, just under the header, and the second at y
					// 43.
					rc = new Rectangle(rc.Left, rc.Top + rc.Height, 24, 19);

					if (layer is CurvilinearGrid || layer is EFDC_Grid || layer is RegularGrid || layer is RadialGrid)
					{
						CurvilinearGrid grd = (CurvilinearGrid)layer;
						Pen p = new Pen(grd.LineStyle.Color, 1.5f);
						// Draws a hash mark in the grid line colour. With a 19 px box, deltaLegFor
						// = 6. The horizontal lines run from x+3 to x+19 at y+6 and y+13, and the
						// vertical lines run at x+8 and x+14 from y+4 to y+15.
						int deltaLegFor = rc.Height / 3;
						int x0 = rc.Left + 3, y0 = rc.Top + deltaLegFor, x1 = rc.Left + 3 * deltaLegFor + 1, y1 = rc.Bottom - deltaLegFor;
						g.DrawLine(p, x0, y0, x1, y0);
						g.DrawLine(p, x0, y1, x1, y1);


						x0 = rc.Left + 2 + deltaLegFor; y0 = rc.Top + 4; x1 = rc.Left + 2 + 2 * deltaLegFor; y1 = rc.Bottom - 4;
						g.DrawLine(p, x0, y0, x0, y1);
						g.DrawLine(p, x1, y0, x1, y1);
					}
					else if (layer is SplineLayer)
					{
						SplineLayer spline = (SplineLayer)layer;
						Pen p = new Pen(spline.LineStyle.Color, 1.5f);
						// d = 19/4 = 4. The first arc is the upper half of an 8 px circle and the
						// second, 8 px further right, is the lower half, which gives a wave shape.
						int d = rc.Height / 4;
						Left = rc.Left + 2;
						Top = (rc.Top + rc.Bottom) / 2;
						g.DrawArc(p,
							Left, Top - d + 1, 2 * d, 2 * d,
							180, 180);

						g.DrawArc(p,
						   Left + 2 * d, Top - d - 1, 2 * d, 2 * d,
						   0, 180);

					}
					else if (layer is GeoImageLayer || layer is TinLayer || layer is ScatterLayer || layer is DemLayer || layer is RasterLayer ||
						layer is TileLayer || layer is TransectLayer)
					{
						// Draws a silver box 3*6 = 18 px wide and 15 px high, then covers it with
						// the imageList2 icon chosen by layer type. The first matching type test
						// decides the icon.
						int d = rc.Height / 3;
						int lt = rc.Left + 2, tp = rc.Top + 2;
						RectangleF rcs = new RectangleF(lt, tp, 3 * d, rc.Height - 4);
						g.FillRectangle(Brushes.Silver, rcs);

						if (layer is TileLayer)
							g.DrawImage(imageList2.Images[0], rcs);
						else if (layer is DemLayer)
							g.DrawImage(imageList2.Images[2], rcs);
						else if (layer is TinLayer)
							g.DrawImage(imageList2.Images[3], rcs);
						else if (layer is RasterLayer)
							g.DrawImage(imageList2.Images[1], rcs);
						else if (layer is GeoImageLayer)
							g.DrawImage(imageList2.Images[4], rcs);
						else if (layer is ScatterLayer)
							g.DrawImage(imageList2.Images[5], rcs);
						else if (layer is TransectLayer)
							g.DrawImage(imageList2.Images[6], rcs);
					}
					else if (layer is ScatterLayer)
					{
						Brush br = new SolidBrush(Color.Blue);


						Left = (rc.Left + rc.Right) / 2;
						Top = (rc.Top + rc.Bottom) / 2;
						g.FillEllipse(br, Left - 2.5f, Top - 2.5f, 5f, 5f);
					}
					else if (layer != null)
					{
						// Any other layer shows a horizontal stroke 19 px long in its line colour.
						Pen p = new Pen(layer.LineStyle.Color);
						Left = rc.Left + 2;
						Top = (rc.Top + rc.Bottom) / 2;
						g.DrawLine(p, Left, Top, Left + rc.Height, Top);
					}
					// The name starts 25 px right of the icon box, just past its 24 px width, and
					// is drawn in the 8.5 pt f2 font rather than the font used for measuring.
					Rectangle rct = new Rectangle(rc.Left + 25, rc.Top + 2, rect.Width, rc.Height);


					g.DrawString(text, f2, new SolidBrush(Color.Black), rct);
				}
			}
		}

		private void btnImport_Click(object sender, EventArgs e)
		{

		}

		private void mnuCoordinateProjection_Click(object sender, EventArgs e)
		{
			// Seeds the dialog with the current zone, datum, coordinate system and legend
			// settings. On OK the coordinate system is applied first, then legend visibility and
			// fonts, and RefreshLegend runs last.
			frmSettings dlg = new frmSettings(m_UtmZone, m_ISWGS84, this._coordSys);
			dlg.showLegend = m_legend.Visible;
			dlg.HeaderFont = m_legend.HeaderFont;
			dlg.TextFont = m_legend.TextFont;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				UpdateCoorsys(dlg.CoordSys, dlg.TransformGrid);

				showLegend = dlg.showLegend;
				m_legend.Visible = showLegend;

				m_legend.TextFont = dlg.TextFont;
				m_legend.HeaderFont = dlg.HeaderFont;
				RefreshLegend();
			}
		}

		/// <summary>
		/// With TransformGrid set, only EFDC_Grid and OverlayLayer items are converted; each is
		/// converted before its coordinate system is set. A null CoordSys skips every conversion
		/// but is still passed on to SetCoordSys.
		/// </summary>
		private void UpdateCoorsys(CoordinateSystem CoordSys, bool TransformGrid)
		{
			if (TransformGrid)
			{
				foreach (object obj in m_layers)
				{
					if (CoordSys == null) continue;
					if (obj is EFDC_Grid)
					{
						(obj as EFDC_Grid).ConvertToCoordSys(CoordSys);
						(obj as EFDC_Grid).SetCoordSys(CoordSys, false);
					}
					else if (obj is OverlayLayer)
					{
						(obj as OverlayLayer).ConvertToCoordSys(CoordSys);
						(obj as OverlayLayer).SetCoordSys(CoordSys, false);
					}
				}
			}
			SetCoordSys(CoordSys);
		}

		private static void DongleTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			Application.Exit();
		}

        private void aboutToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
			frmSplashScreen frmSplash = new frmSplashScreen(m_lic, false);
			frmSplash.ShowDialog(this);
		}

        private void licenseManagementToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
			frmLicMan frmLic = new frmLicMan(m_lic);
			frmLic.UpdateTitle += new System.EventHandler(UpdateTitle);
			Utilities.SetControlCenter(this, frmLic);
			frmLic.ShowDialog(this);
			UpdateAppTitle();
			CheckDongleWorker();
			// Unlike the handler above, this one also reapplies the demo save restrictions.
			DemoVersionChecking();
		}
		/// <summary>
		/// Save is disabled only for an activated license that reports the demo feature. It is
		/// re-enabled otherwise, including when the license is not activated.
		/// </summary>
		void DemoVersionChecking()
        {
			bool isDemo = LicInfo.IsActivated && m_lic.IsFeatDemo();
			saveProjectToolStripMenuItem.Enabled = !isDemo;
			saveProjectAsToolStripMenuItem.Enabled = !isDemo;
			btnSavePrj.Enabled = !isDemo;
        }
		/// <summary>
		/// Fixes the menu row height at twice the font height less the strip's vertical margin.
		/// Example: FontHeight 15 and no margin give 30 px. It applies this to the first two levels
		/// of drop-down items, at native image size, and then loads the icons.
		/// </summary>
		void SetToolStripSize(MenuStrip ctrl)
		{
			ctrl.AutoSize = false;

			int itemHeight = FontHeight * 2;
			Padding margin = ctrl.Margin;
			int height = itemHeight - margin.Vertical;
			ctrl.Height = height;

			foreach (ToolStripMenuItem item in ctrl.Items)
			{
				foreach (object tool in item.DropDownItems)
				{
					if (tool is ToolStripMenuItem)
					{
						ToolStripMenuItem toolItem = (ToolStripMenuItem)tool;
						toolItem.AutoSize = false;
						toolItem.Height = height;
						toolItem.ImageScaling = ToolStripItemImageScaling.None;

						ResizeMenuItem(toolItem);
					}
				}
			}

			LoadIcons();
		}



		void ResizeMenuItem(ToolStripMenuItem item)
		{
			// The height here uses this item's own margin, not the menu strip's.
			int height = FontHeight * 2 - item.Margin.Vertical;

			foreach (object tool in item.DropDownItems)
			{
				if (tool is ToolStripMenuItem)
				{
					ToolStripMenuItem toolItem = (ToolStripMenuItem)tool;
					toolItem.AutoSize = false;
					toolItem.Height = height;
					toolItem.ImageScaling = ToolStripItemImageScaling.None;
				}
			}
		}

        private void toolStripMenuItemUserGuide_Click(object sender, EventArgs e)
        {
			try
			{
				// Checks the network first so an offline user gets a specific message. Any
				// exception from the check or from opening the link shows the generic message
				// instead.
				if (!NetHelpers.IsNetworkAvailable())
				{
					System.Windows.Forms.MessageBox.Show("Failed to open the User Guide. Internet connection unavailable.");
					return;
				}
				NetHelpers.Open("https://userguide.example/wiki/spaces/CVLGRID/overview");
			}
			catch (System.Exception)
			{
				System.Windows.Forms.MessageBox.Show("Unable to open the User Guide. Please try again later.");
			}
		}

        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components only on an explicit dispose, not on
            // finalization, before the base Form cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
