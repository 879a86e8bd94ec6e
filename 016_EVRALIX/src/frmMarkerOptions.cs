/*
 * Edits a chart's markers through a list of working copies. Each constructor builds a new
 * ChartMarker for every caller marker and stores it in m_markers, which the handlers edit.
 * Choosing a list entry sets imarker, and GetValues pushes that marker into the controls while
 * bloading is raised. Most control handlers then copy their one value to every selected marker,
 * but skip that write-back while bloading is set. Values are shown in axis display units and
 * stored in model units. OK hands m_markers to the chart. Save/Load use sectioned .mrk files, and
 * Export/Import use whitespace- or comma-separated .dat text.
 */
#define TRACE
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;


namespace EVRALIX
{
	/// <summary>
	/// Dialog for editing chart markers.
	/// </summary>
	public class frmMarkerOptions : frmBase
	{
		/// <summary>
		/// Shared scratch reference that GetValues, the paint handlers and the write-back loops all
		/// reassign. After any handler it holds whichever marker that handler touched last, which
		/// txtValue_Leave, btnFont_Click and btnBgColor_Click then act on.
		/// </summary>
		private ChartMarker m_marker = null;
	    private EVRALIXChart m_dsichart = null;
	    /// <summary>
	    /// Stations whose cumulative path distances btnLoadCrSta_Click turns into markers. When
	    /// null, that handler returns without touching the list.
	    /// </summary>
	    public  List<Station> CalTrack = null;
		/// <summary>
		/// Raised while GetValues assigns control values, so the CheckedChanged and
		/// SelectedIndexChanged handlers those assignments fire do not write back into the selected
		/// markers.
		/// </summary>
		private bool bloading = false;
		/// <summary>
		/// Index into m_markers of the marker shown in the controls and symbol preview.
		/// lstMarkers_SelectedIndexChanged falls back to 0 when the list box index is out of range.
		/// </summary>
		private int imarker = 0;
		private bool isSelectAll = false;
		
		/// <summary>
		/// Working copies edited by the dialog. m_markers_org only holds the caller's list
		/// reference.
		/// </summary>
		private List<ChartMarker> m_markers = new List<ChartMarker>();
		private List<ChartMarker> m_markers_org = new List<ChartMarker>();
		private System.Drawing.Color m_BackColor = Color.White;
		
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chkVisibleAll;
		private System.Windows.Forms.CheckBox chkVisible;
		private System.Windows.Forms.GroupBox grbCurMarker;
		private System.Windows.Forms.Button btnFont;
		private System.Windows.Forms.GroupBox grbOrientation;
		private System.Windows.Forms.RadioButton rdbYValue;
		private System.Windows.Forms.RadioButton rdbXValue;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Label lblLegend;
		private System.Windows.Forms.ListBox lstMarkers;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnLoadCrSta;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnSymbol;
		private System.Windows.Forms.CheckBox chkShowSymbol;
		private System.Windows.Forms.CheckBox chkShowLine;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.CheckBox chkShowTitle;
		private System.Windows.Forms.TextBox txtSymLoc;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnForecolor;
		private System.Windows.Forms.CheckBox chkUseBgTitle;
		private System.Windows.Forms.Button btnBgColor;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnLineStyle;
	    private ToolTip toolTip1;
	    private ComboBox cbxHAlign;
	    private Label label6;
	    private GroupBox groupBox2;
	    private Button btnExport;
	    private Button btnImport;

	    /// <summary>
	    /// Only builds the controls. The other constructors chain here so the controls exist before
	    /// the list box is bound.
	    /// </summary>
	    public frmMarkerOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Copies each caller marker into a new ChartMarker on the same chart, via SetProperties
		/// plus Title and Value. The handlers change these objects, and the chart receives them
		/// only in btnOK_Click.
		/// </summary>
		public frmMarkerOptions(List<ChartMarker> list, EVRALIXChart dsichart) 
            : this()
		{
            m_dsichart = dsichart;
			
			 m_markers_org = list;
			foreach(ChartMarker mk in list)
			{
				m_marker = new ChartMarker(dsichart);
				m_marker.SetProperties(mk);
				m_marker.Title = mk.Title;
				m_marker.Value = mk.Value;
				
				m_markers.Add(m_marker);
			}

			lstMarkers.DataSource = m_markers;
			// The "Show All" box starts checked whatever the chart's ShowMarker is. btnOK_Click
			// writes the box back to the chart.
			chkVisibleAll.Checked = true;
		}
		
		/// <summary>
		/// Same copying as the two-argument constructor, but also preselects the given marker.
		/// </summary>
		public frmMarkerOptions(List<ChartMarker> list, EVRALIXChart dsichart, ChartMarker marker)
			: this()
		{
			m_dsichart = dsichart;

			m_markers_org = list;
			foreach(ChartMarker mk in list)
			{
			    var m = new ChartMarker(dsichart);
			    m.SetProperties(mk);
				m.Title		= mk.Title;
				m.Value		= mk.Value;

				m_markers.Add(m);
			}
			// The list box is bound to the caller's list here, so the SelectedItem assignment
			// below can find the passed marker by reference.
			lstMarkers.DataSource = list;
			// With MultiExtended selection, clearing first leaves the passed marker as the only
			// selected entry.
			if( marker != null )
			{
				lstMarkers.ClearSelected();
			}
			lstMarkers.SelectedItem = marker;
			chkVisibleAll.Checked = true;
		}

		/// <summary>
		/// Loads m_markers[imarker] into the controls. It does nothing on an empty list and expects
		/// imarker to be in range, which the selection handler ensures.
		/// </summary>
		private void GetValues()
        {
			if (m_markers.Count == 0)
				return;
			m_marker = m_markers[imarker];
			
			if ( m_marker != null )
			{
				txtTitle.Text = m_marker.Title;
				// The preview box always uses 8 pt with the marker's family and style, so the
				// marker's real font size is not shown here.
				txtTitle.Font = new System.Drawing.Font(m_marker.Font.Name, 8.0f, m_marker.Font.Style);
				// This reads the checkbox state left from the previously shown marker. The box is
				// updated from this marker further down, and that fires
				// chkUseBgTitle_CheckedChanged, which refreshes the button and back color before
				// its bloading check.
				if( chkUseBgTitle.Checked )
				{
					// Alpha is forced to 255, so the preview is opaque even if the stored color is
					// not.
					txtTitle.BackColor = System.Drawing.Color.FromArgb(255, m_marker.Bgcolor);
				}
				else
				{
					btnBgColor.Visible = false;
					txtTitle.BackColor = System.Drawing.Color.White;
				}
				txtTitle.ForeColor = m_marker.Textcolor;

                // The same HAlign index means Top/Center/Bottom for a horizontal marker and
                // Left/Center/Right for a vertical one, so 0 is Top or Left.
                if (m_marker.Horizontal)
                {
                    cbxHAlign.Items.Clear();
                    cbxHAlign.Items.Add("Top");
                    cbxHAlign.Items.Add("Center");
                    cbxHAlign.Items.Add("Bottom");
                }
                else
                {
                    cbxHAlign.Items.Clear();
                    cbxHAlign.Items.Add("Left");
                    cbxHAlign.Items.Add("Center");
                    cbxHAlign.Items.Add("Right");
                }
                // Raised before SelectedIndex is set, so cbxHAlign_SelectedIndexChanged does not
                // copy this index to every selected marker. HAlign must be -1..2 or the assignment
                // throws.
                bloading = true;
                cbxHAlign.SelectedIndex = m_marker.HAlign;
                
				// G5 keeps five significant digits: 1234.567 shows as 1234.6 and 0.000012345 as
				// 1.2345E-05.
				string format = "G5";
				txtValue.Text = m_marker.Value.ToString(format);

				// A horizontal marker sits at a Y value and a vertical one at an X value, so the
				// matching axis converts the stored model value into display units. With no model
				// units the raw value stays.
				if (m_marker.Horizontal)
				{
					if (m_dsichart.PrimaryYAxis().ModelUnits != null)
					{
						txtValue.Text = m_dsichart.PrimaryYAxis().ModelUnits.ConvertTo(m_marker.Value, m_dsichart.PrimaryYAxis().DisplayUnits).ToString(format);
					}
				}
				else
				{
					if (m_dsichart.PrimaryXAxis().ModelUnits != null)
					{
						txtValue.Text = m_dsichart.PrimaryXAxis().ModelUnits.ConvertTo(m_marker.Value, m_dsichart.PrimaryXAxis().DisplayUnits).ToString(format);
					}
				}
                // txtValue_Leave ignores the box while Modified is false, so the programmatic text
                // is not converted and stored back until the user types.
                txtValue.Modified = false;
                chkVisible.Checked = m_marker.Visible;
                
				// Both radios are set explicitly. Their CheckedChanged events are neutralised by
				// bloading.
				rdbXValue.Checked = !m_marker.Horizontal;
				rdbYValue.Checked = m_marker.Horizontal;
	
				chkShowSymbol.Checked = m_marker.ShowSymbol;
				chkShowLine.Checked = m_marker.ShowLine;
				chkShowTitle.Checked = m_marker.ShowTitle;
                txtSymLoc.Text = m_marker.SymbolLoc.ToString(format);

				chkUseBgTitle.Checked = m_marker.useBGTitle;
                bloading = false;

				// Repaints the symbol and line previews for the newly shown marker.
				this.panel1.Invalidate();
				this.panel2.Invalidate();

			}
			
		}
		
		/// <summary>
		/// Writes every control into each selected marker; it is only called by the Apply button.
		/// Value text that ParseDblSafe is given falls back to the marker's current Value. The unit
		/// conversion uses the orientation the marker had before this call, because Horizontal is
		/// assigned further down.
		/// </summary>
		private void SetValues()
		{
			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.Font = txtTitle.Font;
					m_marker.Textcolor = txtTitle.ForeColor;
                    m_marker.HAlign = cbxHAlign.SelectedIndex;
					
					m_marker.Value = Common.Utilities.ParseDblSafe(txtValue.Text, m_marker.Value);
					if (m_marker.Horizontal)
					{
						if (m_dsichart.PrimaryYAxis().ModelUnits != null)
						{
							m_marker.Value = m_dsichart.PrimaryYAxis().ModelUnits.ConvertFrom(m_marker.Value, m_dsichart.PrimaryYAxis().DisplayUnits);
						}
					}
					else
					{
						if (m_dsichart.PrimaryXAxis().ModelUnits != null)
						{
							m_marker.Value = m_dsichart.PrimaryXAxis().ModelUnits.ConvertFrom(m_marker.Value, m_dsichart.PrimaryXAxis().DisplayUnits);
						}
					}
					// Chart-wide flag, assigned on every pass with the same value.
					m_dsichart.ShowMarker = chkVisibleAll.Checked;
					m_marker.Visible = chkVisible.Checked;
					m_marker.Horizontal	= !rdbXValue.Checked;
					
					m_marker.ShowSymbol = chkShowSymbol.Checked;
					m_marker.ShowLine = chkShowLine.Checked;
					m_marker.ShowTitle = chkShowTitle.Checked;
					m_marker.SymbolLoc = Common.Utilities.ParseDblSafe(txtSymLoc.Text, m_marker.SymbolLoc);
					m_marker.useBGTitle = chkUseBgTitle.Checked;
					// Without background the stored Bgcolor is left as it was.
					if( chkUseBgTitle.Checked )
					{
						m_marker.Bgcolor = txtTitle.BackColor;
					}

					// A plain List raises no change notifications, so clearing and resetting
					// DataSource makes the list box re-read the marker titles.
					this.lstMarkers.DataSource = null;
					this.lstMarkers.DataSource = this.m_markers;
					
					this.panel1.Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Draws the current marker's symbol centred in the preview panel. An empty list leaves it
		/// plain white.
		/// </summary>
		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.Clear(Color.White);
			
			if (m_markers.Count < 1)
				return;
			m_marker = m_markers[imarker];
			if ( m_marker != null)
			{
				EVRALIX.Common.Geometry.SymbolShape.DrawShape(e.Graphics, 
					new Pen(m_marker.Symbol.Outline.Color, 1),
					new SolidBrush(m_marker.Symbol.FillColor), 
					(int)m_marker.Symbol.Style, 
					e.ClipRectangle.Width/2, 
					(float)(e.ClipRectangle.Height/2), 
					m_marker.Symbol.Size);
			}
		}

		/// <summary>
		/// Edits the symbol of m_markers[imarker] in frmSymbolOptions. On OK it assigns the
		/// resulting Symbol to that marker and then to every selected marker.
		/// </summary>
		private void btnSymbol_Click(object sender, System.EventArgs e)
		{
			m_marker = m_markers[imarker];
			if ( m_marker != null )
			{
				frmSymbolOptions f = new frmSymbolOptions(m_marker.Symbol, false);
				Common.Utilities.SetControlCenter(this, f as Form);
				if ( f.ShowDialog(this) == DialogResult.OK)
				{
					m_marker.Symbol = f.Symbol;
					panel1.Invalidate();

					if( bloading ) return;

					for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
					{
						ChartMarker lm = m_markers[lstMarkers.SelectedIndices[i]];
						if ( lm != null )
						{
							lm.Symbol = m_marker.Symbol;
						}
					}
				}	
			}
		}

		/// <summary>
		/// With several entries selected, SelectedIndex is the lowest selected index, so the
		/// controls show that marker while edits go to all selected ones. Examples: -1 after a
		/// clear maps to 0, and so does an index beyond the list.
		/// </summary>
		private void lstMarkers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			imarker = (lstMarkers.SelectedIndex < 0 || lstMarkers.SelectedIndex >= m_markers.Count)? 0: lstMarkers.SelectedIndex;
			GetValues();
		}

		/// <summary>
		/// Replaces the chart's marker list with the working copies and applies the Show All flag.
		/// The button's DialogResult is OK, so ShowDialog returns OK.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			m_markers_org = m_markers;
            m_dsichart.Markers = m_markers;
			m_dsichart.ShowMarker = chkVisibleAll.Checked;
			Close();
		}

		/// <summary>
		/// Closes without touching the chart, so the working copies are dropped.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			SetValues();
		}

		/// <summary>
		/// The font dialog starts from m_marker's font. The preview gets an 8 pt version, while
		/// each selected marker receives the font exactly as chosen, including its size.
		/// </summary>
		private void btnFont_Click(object sender, System.EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.Font = m_marker.Font;
			if ( dlg.ShowDialog(this) == DialogResult.OK)
			{
				txtTitle.Font = new System.Drawing.Font(dlg.Font.Name, 8.0f, dlg.Font.Style);

				if( bloading ) return;

				for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
				{
					m_marker = m_markers[lstMarkers.SelectedIndices[i]];
					if ( m_marker != null )
					{
						m_marker.Font = dlg.Font;
					}
				}
			}
		}

	    /// <summary>
	    /// Writes a [ChartMarker] section with Markers=count, then lets each marker write its own
	    /// section named Marker_1..Marker_n (1-based). Errors are reported through
	    /// ShowReadWriteFileError rather than thrown, so callers' catch blocks do not see them.
	    /// </summary>
	    public void WriteIniFile(string fileName)
	    {
	        try
	        {
	            using( StreamWriter myFile = new StreamWriter(fileName))
	            {
	                string iniSection;
	                iniSection = "ChartMarker";
	                myFile.WriteLine("[{0}]", iniSection);

	                myFile.WriteLine("Markers={0}", m_markers.Count);

	                for( int i = 0; i < m_markers.Count; i++)
	                {
	                    iniSection = "Marker_" + (i + 1).ToString();
	                    m_markers[i].WriteIniFile(myFile, iniSection);
	                }
	            }
	        }
	        catch(Exception ex)
	        {
	            Common.CommonLib.ShowReadWriteFileError(fileName, ex);
	        }
	    }

	    /// <summary>
	    /// With Markers &gt; 0 it reads exactly that many Marker_i sections. Otherwise it falls
	    /// back to ReadIniFile084, reading Marker_1, Marker_2, … and stopping at the first title
	    /// that is empty or "NoName"; that last marker is not added. If a read throws, the file is
	    /// still disposed, m_markers keeps what was added so far and the list box is not rebound.
	    /// </summary>
	    public void ReadIniFile(string fileName)
		{
			Common.SystemHelpers.IniFile iniFile = new Common.SystemHelpers.IniFile( fileName );
            try		
			{
				string iniSection;
				iniSection = "ChartMarker";
				int iMarker_files = iniFile.ReadInteger(iniSection, "Markers", 0);
				if (iMarker_files > 0)
				{
					m_markers.Clear();
					for(int i = 0; i < iMarker_files; i++)
					{
						m_marker = new ChartMarker(m_dsichart);
						m_marker.ReadIniFile(iniFile, iniSection, "Marker_" + (i+1).ToString());
						m_markers.Add(m_marker);
					}
				}
				else
				{
					int i = 0;
                    m_markers.Clear();
                    do
                    {
                        m_marker = new ChartMarker(m_dsichart);
                        m_marker.ReadIniFile084(iniFile, "Marker_" + (i + 1).ToString());

                        if (!string.IsNullOrEmpty(m_marker.Title) && m_marker.Title != "NoName")
                            m_markers.Add(m_marker);

                        i++;
                    } while (!string.IsNullOrEmpty(m_marker.Title) && m_marker.Title != "NoName");
				}
			}
			finally
			{
				if (iniFile != null)
					iniFile.Dispose();
			}

			// Rebinding makes the list box show the replaced list.
			lstMarkers.DataSource = null;
			lstMarkers.DataSource = this.m_markers;
		}

        /// <summary>
        /// Appends one marker per data line and never clears the list. It skips lines starting with
        /// '*' and lines whose first token is not a number. Value is taken as stored, with no unit
        /// conversion. Because commas also separate tokens, numbers written with a comma decimal
        /// separator are split apart.
        /// </summary>
        public void ImportFromFile( string fileName)
        {
            if (!File.Exists(fileName)) return;

            string parsedLine = "";
            string title = "";
            double value = 0;
            double location = 0;

            using (var rd = new StreamReader(fileName))
            {
                while (!rd.EndOfStream)
                {
                    parsedLine = rd.ReadLine()?.Trim();
                    // Splits on runs of whitespace and commas. An empty line gives one empty
                    // token, which fails the number test and is skipped.
                    var lineData = Regex.Split(parsedLine, "[\\s,]+");

                    if (parsedLine.StartsWith("*") || lineData.Length == 0
                        || !double.TryParse(lineData[0], out value))
                        continue;

                    m_marker = new ChartMarker(m_dsichart);
                    m_marker.Value = value;
                    int pos = 2;
                    // A numeric second token is the symbol location. Otherwise the location
                    // defaults to 0.1 and the title starts at the second token: "100 Bridge A"
                    // gives SymbolLoc 0.1 and title "Bridge A".
                    if (lineData.Length > 1)
                    {
                        if (double.TryParse(lineData[1], out location))
                            m_marker.SymbolLoc = location;
                        else
                        {
                            m_marker.SymbolLoc = 0.1;
                            pos = 1;
                        }
                    }

                    m_marker.Title = "Marker_" + (m_markers.Count + 1).ToString();

                    // A numeric third token is skipped. "100, 0.5, 7, Bridge A" gives Value 100,
                    // SymbolLoc 0.5 and title "Bridge A". A title whose first word is a number
                    // loses that word.
                    if (lineData.Length > 2 && double.TryParse(lineData[pos], out var d))
                        pos++;

                    // When no title tokens remain, the last token becomes the title: "12.5 0.3"
                    // gets title "0.3". A lone "12.5" leaves pos at 2 and gets an empty title.
                    if (pos == lineData.Length) pos--;

                    title = string.Join(" ", lineData.Skip(pos));
                    m_marker.Title = title;

                    m_markers.Add(m_marker);
                }
            }
        }

        /// <summary>
        /// Writes a '*' header line, which ImportFromFile skips, then "Value SymbolLoc Title" per
        /// marker in stored model units. That is the layout ImportFromFile reads back.
        /// </summary>
        public void WriteMarkersData(string fileName)
	    {
	        try
	        {
	            using (var wt = new StreamWriter(fileName))
	            {
	                wt.WriteLine("* Markers exported on {0}", DateTime.Now.ToString(Common.SystemHelpers.StringConstants.FormatDateTime));

	                foreach (var m in m_markers)
	                {
	                    wt.WriteLine("{0} {1} {2}", m.Value, m.SymbolLoc, m.Title);
	                }
	            }
	        }
	        catch(Exception ex)
	        {
	            Common.CommonLib.ShowReadWriteFileError(fileName, ex);
	        }
	    }

        /// <summary>
        /// Saves to a .mrk file, offering the model's "#analysis" folder first. The chosen folder
        /// becomes the working folder that btnLoad_Click opens in.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "Marker Files (*.mrk)|*.mrk";
				dlg.DefaultExt = "mrk";
				dlg.InitialDirectory = Path.Combine( FolderSettings.ModelFolder, "#analysis" + Path.DirectorySeparatorChar); 
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
					string newFile = dlg.FileName;
					try
					{
						WriteIniFile(newFile);
					}
					catch (Exception ex)
					{
						Console.WriteLine("Failed to Marker file: " + ex.Message);
					}
				}
			}
			catch(Exception ex)
			{
				DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Replaces the working list with the markers read from the chosen .mrk file.
		/// </summary>
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "Marker Files (*.mrk)|*.mrk";
				dlg.FilterIndex = 1;
				dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					ReadIniFile(dlg.FileName);
				}
			}
			catch (Exception ex)
			{
				DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// The write-back runs whether or not the dialog was accepted, copying the preview's
		/// current fore color to each selected marker.
		/// </summary>
		private void btnForecolor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = txtTitle.ForeColor;
			if ( dlg.ShowDialog(this) == DialogResult.OK)
			{
				txtTitle.ForeColor = dlg.Color;
			}
			if( bloading ) return;

			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.Textcolor = txtTitle.ForeColor;
				}
			}
		}

		/// <summary>
		/// The color dialog starts from m_marker's background. The chosen color is made opaque and
		/// copied to each selected marker.
		/// </summary>
		private void btnBgColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = m_marker.Bgcolor;
			if ( dlg.ShowDialog(this) == DialogResult.OK)
			{
				txtTitle.BackColor = System.Drawing.Color.FromArgb(255, dlg.Color);
				if( bloading ) return;

				for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
				{
					m_marker = m_markers[lstMarkers.SelectedIndices[i]];
					if ( m_marker != null )
					{
						m_marker.Bgcolor = txtTitle.BackColor;
					}
				}
			}
		}

		/// <summary>
		/// The button visibility and preview color change even while bloading is set; only the
		/// write-back to markers is skipped. The imarker &lt; Count check covers an empty list.
		/// </summary>
		private void chkUseBgTitle_CheckedChanged(object sender, System.EventArgs e)
		{
			if( chkUseBgTitle.Checked )
			{
				btnBgColor.Visible = true;
				if (imarker < m_markers.Count)
				{
					m_marker = m_markers[imarker];
					txtTitle.BackColor = System.Drawing.Color.FromArgb(255, m_marker.Bgcolor);
				}
			}
			else
			{
				btnBgColor.Visible = false;
				txtTitle.BackColor = System.Drawing.Color.White;
			}
			
			if( bloading ) return;

			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.useBGTitle = chkUseBgTitle.Checked;
				}
			}
		}

		/// <summary>
		/// Opens the Add/Delete menu at the click point, relative to the list box.
		/// </summary>
		private void lstMarkers_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				this.contextMenuStrip1.Show(this.lstMarkers, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Selected markers are gathered first and then removed by reference, because removing
		/// while walking SelectedIndices would shift the indices still to be read.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if( bloading ) return;

			List<ChartMarker> lms = new List<ChartMarker>();
			
			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				lms.Add(m_markers[lstMarkers.SelectedIndices[i]]);
			}
			foreach(ChartMarker item in lms)
			{
				m_markers.Remove(item);
			}
			lstMarkers.DataSource = null;
			lstMarkers.DataSource = this.m_markers;
			
		}

		/// <summary>
		/// Titles the new marker by count. With three markers it is "Marker_4", but after deleting
		/// Marker_2 of three the new one repeats "Marker_3".
		/// </summary>
		private void addToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ChartMarker m = new ChartMarker(m_dsichart);
			m.Title = "Marker_" + (m_markers.Count + 1).ToString();
			m_markers.Add(m);
			lstMarkers.DataSource = null;
			lstMarkers.DataSource = this.m_markers;
		}

		private void lineMarker_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Clears the list and adds one marker per station. Titles come from station names, and
		/// Value from the running sum of straight-line HYPOT distances between consecutive
		/// stations, narrowed to float precision.
		/// </summary>
		private void btnLoadCrSta_Click(object sender, System.EventArgs e)
		{
			if (CalTrack == null)
				return;
			m_markers.Clear();
			
			double dist, dx, dy, cum = 0;
			for (int i=0; i<CalTrack.Count; i++)
				m_markers.Add(new ChartMarker(m_dsichart));

			for (int i = 1; i < CalTrack.Count; i++)
			{
				if (i > 0)
				{
					dx = CalTrack[i].X - CalTrack[i-1].X;
					dy = CalTrack[i].Y - CalTrack[i-1].Y;
					dist = Common.Utilities.HYPOT(dx, dy);

					cum = cum + dist;
				}
				m_markers[i-1].Title = CalTrack[i-1].Name;
				m_markers[i-1].Value = (float)cum;
				m_markers[i-1].Visible = true;
			}
		}

		private void txtTitle_TextChanged(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Each of these checkbox handlers copies one flag to every selected marker unless bloading
		/// is set.
		/// </summary>
		private void chkShowSymbol_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.bloading )
				return;
			
			for(int i=0; i < lstMarkers.SelectedItems.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.ShowSymbol = chkShowSymbol.Checked;
				}
			}
		}

		private void chkShowLine_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.bloading )
				return;
			
			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.ShowLine = chkShowLine.Checked;
				}
			}
		}

		private void chkVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.bloading )	return;

			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.Visible = chkVisible.Checked;
				}
			}
		}

		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void chkHideTitle_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.bloading )
				return;

			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.ShowTitle = chkShowTitle.Checked;
				}
			}
		}

		/// <summary>
		/// The two radios both write Horizontal, and toggling one fires both handlers with the same
		/// result. The alignment list and the value's unit conversion only follow the new
		/// orientation when GetValues runs again.
		/// </summary>
		private void rdbXValue_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.bloading )
				return;

			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.Horizontal	= !rdbXValue.Checked;
				}
			}
		}

		private void rdbYValue_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.bloading )
				return;

			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.Horizontal	=  rdbYValue.Checked;
				}
			}
		}

		private void lineMarker_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( this.bloading )
				return;
		}

		private void lineMarker_Validated(object sender, System.EventArgs e)
		{
		}

		private void lineMarker_StyleChanged(object sender, System.EventArgs e)
		{
		}

		private void lstMarkers_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void lineMarker_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

        private void btnLineStyle_ClientSizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens frmLineOptions on the first selected marker's LineStyle. No value is read back
        /// from f; on OK the loop copies whatever LineStyle that marker then holds to the other
        /// selected markers.
        /// </summary>
        private void btnLineStyle_Click(object sender, System.EventArgs e)
        {
            if ( this.bloading || lstMarkers.SelectedIndices.Count == 0 )
                return;

            m_marker = m_markers[lstMarkers.SelectedIndices[0]];
            frmLineOptions f = new frmLineOptions(m_marker.LineStyle, m_marker.Visible, false);
            Common.Utilities.SetControlCenter(this, f as Form);
            if ( f.ShowDialog(this) == DialogResult.OK )
            {
                for( int i = 0; i < lstMarkers.SelectedIndices.Count; i++ )
                {
                    ChartMarker lm = m_markers[lstMarkers.SelectedIndices[i]];
                    if ( lm != null )
                    {
                        lm.LineStyle = m_marker.LineStyle;
                    }
                }
                this.panel2.Invalidate();
            }
        }

        /// <summary>
        /// Draws a horizontal line across the panel with the pen of the first selected marker. With
        /// an empty list or no selection it stays white.
        /// </summary>
        private void panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.Clear( Color.White );
            if ( this.m_markers.Count < 1 )
                return;

            if ( this.lstMarkers.SelectedIndex >= 0 && this.lstMarkers.SelectedIndex < m_markers.Count )
            {
                m_marker = m_markers[this.lstMarkers.SelectedIndex];
                Pen cLineType = m_marker.LineStyle;
                e.Graphics.DrawLine( cLineType, 0, e.ClipRectangle.Height / 2, e.ClipRectangle.Width, e.ClipRectangle.Height / 2 );
            }
        }

		private void txtSymLoc_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void lstMarkers_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// Copies the title to each selected marker and rebinds the list so the new text appears,
		/// then reselects that marker. Pressing Enter runs the same code.
		/// </summary>
		private void txtTitle_Leave(object sender, System.EventArgs e)
		{
			if( this.bloading )
				return;

			for(int i=0; i < lstMarkers.SelectedItems.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					m_marker.Title = txtTitle.Text;
					this.lstMarkers.DataSource = null;
					this.lstMarkers.DataSource = this.m_markers;
					this.lstMarkers.SelectedItem = m_marker;
				}
			}
		}

		private void txtTitle_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				txtTitle_Leave(sender, e);
			}
		}

		/// <summary>
		/// Acts only on m_marker, not on the whole selection, and only after the user edited the
		/// box. Unparsable text stores 0, because TryParse sets x to 0 on failure. The typed
		/// display value is then converted to model units by the axis matching the orientation.
		/// </summary>
		private void txtValue_Leave(object sender, System.EventArgs e)
		{
			double x=0;
			if( this.bloading || !txtValue.Modified )
				return;

			if ( m_marker != null )
			{
				double.TryParse(txtValue.Text, out x);
				m_marker.Value = x;
				if (m_marker.Horizontal)
				{
					if (m_dsichart.PrimaryYAxis().ModelUnits != null)
					{
						m_marker.Value = m_dsichart.PrimaryYAxis().ModelUnits.ConvertFrom(m_marker.Value, m_dsichart.PrimaryYAxis().DisplayUnits);
					}
				}
				else
				{
					if (m_dsichart.PrimaryXAxis().ModelUnits != null)
					{
						m_marker.Value = m_dsichart.PrimaryXAxis().ModelUnits.ConvertFrom(m_marker.Value, m_dsichart.PrimaryXAxis().DisplayUnits);
					}
				}
				
			}
		}

		private void txtValue_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				txtValue_Leave(sender, e);
			}
		}

		/// <summary>
		/// Unparsable text stores 0 in every selected marker, unlike SetValues, which keeps the old
		/// SymbolLoc.
		/// </summary>
		private void txtSymLoc_Leave(object sender, System.EventArgs e)
		{
			double x=0;
			if( this.bloading )
				return;
			
			for(int i=0; i < lstMarkers.SelectedIndices.Count; i++)
			{
				m_marker = m_markers[lstMarkers.SelectedIndices[i]];
				if ( m_marker != null )
				{
					double.TryParse(txtSymLoc.Text, out x);
					m_marker.SymbolLoc = x;
				}
			}
		}

		private void txtSymLoc_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				txtSymLoc_Leave(sender, e);	
			}
		}

		/// <summary>
		/// Stores the index 0..2, whose meaning depends on each marker's orientation as GetValues
		/// lists it.
		/// </summary>
		private void cbxHAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (this.bloading)
                return;

            for (int i = 0; i < lstMarkers.SelectedIndices.Count; i++)
            {
                m_marker = m_markers[lstMarkers.SelectedIndices[i]];
                if (m_marker != null)
                {
                    m_marker.HAlign = cbxHAlign.SelectedIndex;
                }
            }
            
		}

        /// <summary>
        /// Exports to a .dat file in the format ImportFromFile reads. Write errors are reported
        /// inside WriteMarkersData.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new SaveFileDialog())
                {
                    dlg.Filter = "Data Files (*.dat)|*.dat";
                    dlg.DefaultExt = "dat";
                    dlg.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, "#analysis" + Path.DirectorySeparatorChar);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                        string newFile = dlg.FileName;
                        try
                        {
                            WriteMarkersData(newFile);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Failed to Marker file: " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Imported markers are appended to the current list, which is then rebound so they appear.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new OpenFileDialog())
                {
                    dlg.Filter = "Data Files (*.dat)|*.dat";
                    dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        ImportFromFile(dlg.FileName);
                        this.lstMarkers.DataSource = null;
                        this.lstMarkers.DataSource = m_markers;
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container holds the tooltip and context menu created with it in
			// InitializeComponent.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMarkerOptions));
			this.chkVisibleAll = new System.Windows.Forms.CheckBox();
			this.chkVisible = new System.Windows.Forms.CheckBox();
			this.grbCurMarker = new System.Windows.Forms.GroupBox();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.lblLegend = new System.Windows.Forms.Label();
			this.grbOrientation = new System.Windows.Forms.GroupBox();
			this.rdbYValue = new System.Windows.Forms.RadioButton();
			this.rdbXValue = new System.Windows.Forms.RadioButton();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnLineStyle = new System.Windows.Forms.Button();
			this.chkShowSymbol = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkShowLine = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtSymLoc = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnSymbol = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbxHAlign = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btnForecolor = new System.Windows.Forms.Button();
			this.chkShowTitle = new System.Windows.Forms.CheckBox();
			this.chkUseBgTitle = new System.Windows.Forms.CheckBox();
			this.btnFont = new System.Windows.Forms.Button();
			this.btnBgColor = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.lstMarkers = new System.Windows.Forms.ListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnLoadCrSta = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnExport = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.grbCurMarker.SuspendLayout();
			this.grbOrientation.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkVisibleAll
			// 
			this.chkVisibleAll.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkVisibleAll.Location = new System.Drawing.Point(778, 14);
			this.chkVisibleAll.Margin = new System.Windows.Forms.Padding(4);
			this.chkVisibleAll.Name = "chkVisibleAll";
			this.chkVisibleAll.Size = new System.Drawing.Size(125, 23);
			this.chkVisibleAll.TabIndex = 0;
			this.chkVisibleAll.Text = "Show All";
			this.chkVisibleAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkVisibleAll.UseVisualStyleBackColor = true;
			// 
			// chkVisible
			// 
			this.chkVisible.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkVisible.Location = new System.Drawing.Point(598, 16);
			this.chkVisible.Margin = new System.Windows.Forms.Padding(4);
			this.chkVisible.Name = "chkVisible";
			this.chkVisible.Size = new System.Drawing.Size(94, 23);
			this.chkVisible.TabIndex = 10;
			this.chkVisible.Text = "Visible";
			this.chkVisible.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip1.SetToolTip(this.chkVisible, "Visible selected marker(s)");
			this.chkVisible.UseVisualStyleBackColor = true;
			this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
			// 
			// grbCurMarker
			// 
			this.grbCurMarker.Controls.Add(this.txtTitle);
			this.grbCurMarker.Controls.Add(this.lblLegend);
			this.grbCurMarker.Controls.Add(this.grbOrientation);
			this.grbCurMarker.Controls.Add(this.groupBox2);
			this.grbCurMarker.Controls.Add(this.groupBox1);
			this.grbCurMarker.Controls.Add(this.chkVisible);
			this.grbCurMarker.Location = new System.Drawing.Point(211, 47);
			this.grbCurMarker.Margin = new System.Windows.Forms.Padding(4);
			this.grbCurMarker.Name = "grbCurMarker";
			this.grbCurMarker.Padding = new System.Windows.Forms.Padding(4);
			this.grbCurMarker.Size = new System.Drawing.Size(707, 209);
			this.grbCurMarker.TabIndex = 1;
			this.grbCurMarker.TabStop = false;
			this.grbCurMarker.Text = "Current Marker";
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(74, 19);
			this.txtTitle.Margin = new System.Windows.Forms.Padding(4);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(179, 23);
			this.txtTitle.TabIndex = 1;
			this.txtTitle.TextChanged += new System.EventHandler(this.txtTitle_TextChanged);
			this.txtTitle.Leave += new System.EventHandler(this.txtTitle_Leave);
			this.txtTitle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle_KeyDown);
			// 
			// lblLegend
			// 
			this.lblLegend.Location = new System.Drawing.Point(7, 16);
			this.lblLegend.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblLegend.Name = "lblLegend";
			this.lblLegend.Size = new System.Drawing.Size(60, 23);
			this.lblLegend.TabIndex = 2;
			this.lblLegend.Text = "Title:";
			this.lblLegend.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// grbOrientation
			// 
			this.grbOrientation.Controls.Add(this.rdbYValue);
			this.grbOrientation.Controls.Add(this.rdbXValue);
			this.grbOrientation.Controls.Add(this.txtValue);
			this.grbOrientation.Controls.Add(this.label1);
			this.grbOrientation.Location = new System.Drawing.Point(557, 50);
			this.grbOrientation.Margin = new System.Windows.Forms.Padding(4);
			this.grbOrientation.Name = "grbOrientation";
			this.grbOrientation.Padding = new System.Windows.Forms.Padding(4);
			this.grbOrientation.Size = new System.Drawing.Size(140, 146);
			this.grbOrientation.TabIndex = 1;
			this.grbOrientation.TabStop = false;
			this.grbOrientation.Text = "Orientation";
			// 
			// rdbYValue
			// 
			this.rdbYValue.AutoSize = true;
			this.rdbYValue.Location = new System.Drawing.Point(20, 49);
			this.rdbYValue.Margin = new System.Windows.Forms.Padding(4);
			this.rdbYValue.Name = "rdbYValue";
			this.rdbYValue.Size = new System.Drawing.Size(63, 19);
			this.rdbYValue.TabIndex = 9;
			this.rdbYValue.TabStop = true;
			this.rdbYValue.Text = "Y Value";
			this.rdbYValue.UseVisualStyleBackColor = true;
			this.rdbYValue.CheckedChanged += new System.EventHandler(this.rdbYValue_CheckedChanged);
			// 
			// rdbXValue
			// 
			this.rdbXValue.AutoSize = true;
			this.rdbXValue.Location = new System.Drawing.Point(20, 22);
			this.rdbXValue.Margin = new System.Windows.Forms.Padding(4);
			this.rdbXValue.Name = "rdbXValue";
			this.rdbXValue.Size = new System.Drawing.Size(92, 19);
			this.rdbXValue.TabIndex = 8;
			this.rdbXValue.TabStop = true;
			this.rdbXValue.Text = "Date/X Value";
			this.rdbXValue.UseVisualStyleBackColor = true;
			this.rdbXValue.CheckedChanged += new System.EventHandler(this.rdbXValue_CheckedChanged);
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(80, 83);
			this.txtValue.Margin = new System.Windows.Forms.Padding(4);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(53, 23);
			this.txtValue.TabIndex = 12;
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			this.txtValue.Leave += new System.EventHandler(this.txtValue_Leave);
			this.txtValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtValue_KeyDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(20, 82);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(55, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "Value:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.panel2);
			this.groupBox2.Controls.Add(this.btnLineStyle);
			this.groupBox2.Controls.Add(this.chkShowSymbol);
			this.groupBox2.Controls.Add(this.panel1);
			this.groupBox2.Controls.Add(this.chkShowLine);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.txtSymLoc);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.btnSymbol);
			this.groupBox2.Location = new System.Drawing.Point(297, 50);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox2.Size = new System.Drawing.Size(255, 146);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Line and Symbol Options";
			// 
			// panel2
			// 
			this.panel2.Location = new System.Drawing.Point(116, 19);
			this.panel2.Margin = new System.Windows.Forms.Padding(4);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(119, 26);
			this.panel2.TabIndex = 49;
			this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
			// 
			// btnLineStyle
			// 
			this.btnLineStyle.Location = new System.Drawing.Point(160, 50);
			this.btnLineStyle.Margin = new System.Windows.Forms.Padding(4);
			this.btnLineStyle.Name = "btnLineStyle";
			this.btnLineStyle.Size = new System.Drawing.Size(76, 26);
			this.btnLineStyle.TabIndex = 13;
			this.btnLineStyle.Tag = "0";
			this.btnLineStyle.Text = "&Line Style";
			this.btnLineStyle.UseVisualStyleBackColor = true;
			this.btnLineStyle.ClientSizeChanged += new System.EventHandler(this.btnLineStyle_ClientSizeChanged);
			this.btnLineStyle.Click += new System.EventHandler(this.btnLineStyle_Click);
			// 
			// chkShowSymbol
			// 
			this.chkShowSymbol.AutoSize = true;
			this.chkShowSymbol.Location = new System.Drawing.Point(32, 116);
			this.chkShowSymbol.Margin = new System.Windows.Forms.Padding(4);
			this.chkShowSymbol.Name = "chkShowSymbol";
			this.chkShowSymbol.Size = new System.Drawing.Size(98, 19);
			this.chkShowSymbol.TabIndex = 14;
			this.chkShowSymbol.Text = "Show Symbol";
			this.toolTip1.SetToolTip(this.chkShowSymbol, "Show symbol marker");
			this.chkShowSymbol.UseVisualStyleBackColor = true;
			this.chkShowSymbol.CheckedChanged += new System.EventHandler(this.chkShowSymbol_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(195, 82);
			this.panel1.Margin = new System.Windows.Forms.Padding(4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(41, 28);
			this.panel1.TabIndex = 49;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// chkShowLine
			// 
			this.chkShowLine.AutoSize = true;
			this.chkShowLine.Location = new System.Drawing.Point(32, 55);
			this.chkShowLine.Margin = new System.Windows.Forms.Padding(4);
			this.chkShowLine.Name = "chkShowLine";
			this.chkShowLine.Size = new System.Drawing.Size(80, 19);
			this.chkShowLine.TabIndex = 17;
			this.chkShowLine.Text = "Show Line";
			this.toolTip1.SetToolTip(this.chkShowLine, "Show line marker");
			this.chkShowLine.UseVisualStyleBackColor = true;
			this.chkShowLine.CheckedChanged += new System.EventHandler(this.chkShowLine_CheckedChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 83);
			this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 23);
			this.label3.TabIndex = 2;
			this.label3.Text = "Relative (%):";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtSymLoc
			// 
			this.txtSymLoc.Location = new System.Drawing.Point(105, 85);
			this.txtSymLoc.Margin = new System.Windows.Forms.Padding(4);
			this.txtSymLoc.Name = "txtSymLoc";
			this.txtSymLoc.Size = new System.Drawing.Size(68, 23);
			this.txtSymLoc.TabIndex = 15;
			this.toolTip1.SetToolTip(this.txtSymLoc, "Title/Symbol Marker Position");
			this.txtSymLoc.TextChanged += new System.EventHandler(this.txtSymLoc_TextChanged);
			this.txtSymLoc.Leave += new System.EventHandler(this.txtSymLoc_Leave);
			this.txtSymLoc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSymLoc_KeyDown);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(7, 20);
			this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 23);
			this.label2.TabIndex = 34;
			this.label2.Text = "Line Style:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSymbol
			// 
			this.btnSymbol.Location = new System.Drawing.Point(160, 113);
			this.btnSymbol.Margin = new System.Windows.Forms.Padding(4);
			this.btnSymbol.Name = "btnSymbol";
			this.btnSymbol.Size = new System.Drawing.Size(76, 26);
			this.btnSymbol.TabIndex = 16;
			this.btnSymbol.Tag = "0";
			this.btnSymbol.Text = "&Symbols";
			this.btnSymbol.UseVisualStyleBackColor = true;
			this.btnSymbol.Click += new System.EventHandler(this.btnSymbol_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbxHAlign);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.btnForecolor);
			this.groupBox1.Controls.Add(this.chkShowTitle);
			this.groupBox1.Controls.Add(this.chkUseBgTitle);
			this.groupBox1.Controls.Add(this.btnFont);
			this.groupBox1.Controls.Add(this.btnBgColor);
			this.groupBox1.Location = new System.Drawing.Point(7, 50);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(283, 146);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Title Options";
			// 
			// cbxHAlign
			// 
			this.cbxHAlign.FormattingEnabled = true;
			this.cbxHAlign.Items.AddRange(new object[] {
            "Right",
            "Center",
            "Left"});
			this.cbxHAlign.Location = new System.Drawing.Point(119, 83);
			this.cbxHAlign.Margin = new System.Windows.Forms.Padding(4);
			this.cbxHAlign.Name = "cbxHAlign";
			this.cbxHAlign.Size = new System.Drawing.Size(144, 23);
			this.cbxHAlign.TabIndex = 7;
			this.cbxHAlign.SelectedIndexChanged += new System.EventHandler(this.cbxHAlign_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(7, 82);
			this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(105, 23);
			this.label6.TabIndex = 50;
			this.label6.Text = "Alignment:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnForecolor
			// 
			this.btnForecolor.Location = new System.Drawing.Point(182, 19);
			this.btnForecolor.Margin = new System.Windows.Forms.Padding(4);
			this.btnForecolor.Name = "btnForecolor";
			this.btnForecolor.Size = new System.Drawing.Size(81, 26);
			this.btnForecolor.TabIndex = 4;
			this.btnForecolor.Text = "ForeColor";
			this.btnForecolor.UseVisualStyleBackColor = true;
			this.btnForecolor.Click += new System.EventHandler(this.btnForecolor_Click);
			// 
			// chkShowTitle
			// 
			this.chkShowTitle.AutoSize = true;
			this.chkShowTitle.Location = new System.Drawing.Point(14, 22);
			this.chkShowTitle.Margin = new System.Windows.Forms.Padding(4);
			this.chkShowTitle.Name = "chkShowTitle";
			this.chkShowTitle.Size = new System.Drawing.Size(55, 19);
			this.chkShowTitle.TabIndex = 3;
			this.chkShowTitle.Text = "Show";
			this.toolTip1.SetToolTip(this.chkShowTitle, "Show title marker");
			this.chkShowTitle.UseVisualStyleBackColor = true;
			this.chkShowTitle.CheckedChanged += new System.EventHandler(this.chkHideTitle_CheckedChanged);
			// 
			// chkUseBgTitle
			// 
			this.chkUseBgTitle.AutoSize = true;
			this.chkUseBgTitle.Location = new System.Drawing.Point(14, 53);
			this.chkUseBgTitle.Margin = new System.Windows.Forms.Padding(4);
			this.chkUseBgTitle.Name = "chkUseBgTitle";
			this.chkUseBgTitle.Size = new System.Drawing.Size(112, 19);
			this.chkUseBgTitle.TabIndex = 5;
			this.chkUseBgTitle.Text = "Use Background";
			this.chkUseBgTitle.UseVisualStyleBackColor = true;
			this.chkUseBgTitle.CheckedChanged += new System.EventHandler(this.chkUseBgTitle_CheckedChanged);
			// 
			// btnFont
			// 
			this.btnFont.Location = new System.Drawing.Point(94, 19);
			this.btnFont.Margin = new System.Windows.Forms.Padding(4);
			this.btnFont.Name = "btnFont";
			this.btnFont.Size = new System.Drawing.Size(81, 26);
			this.btnFont.TabIndex = 2;
			this.btnFont.Text = "&Font";
			this.btnFont.UseVisualStyleBackColor = true;
			this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
			// 
			// btnBgColor
			// 
			this.btnBgColor.Location = new System.Drawing.Point(182, 50);
			this.btnBgColor.Margin = new System.Windows.Forms.Padding(4);
			this.btnBgColor.Name = "btnBgColor";
			this.btnBgColor.Size = new System.Drawing.Size(81, 26);
			this.btnBgColor.TabIndex = 6;
			this.btnBgColor.Text = "Color";
			this.btnBgColor.UseVisualStyleBackColor = true;
			this.btnBgColor.Visible = false;
			this.btnBgColor.Click += new System.EventHandler(this.btnBgColor_Click);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(633, 263);
			this.btnApply.Margin = new System.Windows.Forms.Padding(4);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(81, 26);
			this.btnApply.TabIndex = 11;
			this.btnApply.Tag = "0";
			this.btnApply.Text = "&Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Visible = false;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lstMarkers
			// 
			this.lstMarkers.FormattingEnabled = true;
			this.lstMarkers.ItemHeight = 15;
			this.lstMarkers.Location = new System.Drawing.Point(14, 11);
			this.lstMarkers.Margin = new System.Windows.Forms.Padding(4);
			this.lstMarkers.Name = "lstMarkers";
			this.lstMarkers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstMarkers.Size = new System.Drawing.Size(182, 244);
			this.lstMarkers.TabIndex = 3;
			this.lstMarkers.SelectedIndexChanged += new System.EventHandler(this.lstMarkers_SelectedIndexChanged);
			this.lstMarkers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstMarkers_KeyDown);
			this.lstMarkers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstMarkers_MouseUp);
			this.lstMarkers.Validating += new System.ComponentModel.CancelEventHandler(this.lstMarkers_Validating);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(829, 263);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 26);
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnLoadCrSta
			// 
			this.btnLoadCrSta.Location = new System.Drawing.Point(423, 14);
			this.btnLoadCrSta.Margin = new System.Windows.Forms.Padding(4);
			this.btnLoadCrSta.Name = "btnLoadCrSta";
			this.btnLoadCrSta.Size = new System.Drawing.Size(144, 26);
			this.btnLoadCrSta.TabIndex = 5;
			this.btnLoadCrSta.Text = "Load &Cruise Station";
			this.btnLoadCrSta.UseVisualStyleBackColor = true;
			this.btnLoadCrSta.Visible = false;
			this.btnLoadCrSta.Click += new System.EventHandler(this.btnLoadCrSta_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(734, 263);
			this.btnOK.Margin = new System.Windows.Forms.Padding(4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(88, 26);
			this.btnOK.TabIndex = 20;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(148, 263);
			this.btnSave.Margin = new System.Windows.Forms.Padding(4);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(49, 26);
			this.btnSave.TabIndex = 19;
			this.btnSave.Text = "&Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.Location = new System.Drawing.Point(14, 263);
			this.btnLoad.Margin = new System.Windows.Forms.Padding(4);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(53, 26);
			this.btnLoad.TabIndex = 18;
			this.btnLoad.Text = "&Load";
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.addToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(108, 48);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// addToolStripMenuItem
			// 
			this.addToolStripMenuItem.Name = "addToolStripMenuItem";
			this.addToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.addToolStripMenuItem.Text = "Add";
			this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
			// 
			// btnExport
			// 
			this.btnExport.Location = new System.Drawing.Point(312, 14);
			this.btnExport.Margin = new System.Windows.Forms.Padding(4);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(94, 26);
			this.btnExport.TabIndex = 11;
			this.btnExport.Tag = "0";
			this.btnExport.Text = "&Export Data";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(206, 14);
			this.btnImport.Margin = new System.Windows.Forms.Padding(4);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(81, 26);
			this.btnImport.TabIndex = 11;
			this.btnImport.Tag = "0";
			this.btnImport.Text = "&Import Data";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// frmMarkerOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(930, 329);
			this.Controls.Add(this.btnLoadCrSta);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lstMarkers);
			this.Controls.Add(this.grbCurMarker);
			this.Controls.Add(this.chkVisibleAll);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMarkerOptions";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Marker Options";
			this.grbCurMarker.ResumeLayout(false);
			this.grbCurMarker.PerformLayout();
			this.grbOrientation.ResumeLayout(false);
			this.grbOrientation.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

	}
}
