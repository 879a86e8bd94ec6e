/*
 * Lets the user edit the chart's data series on working copies and copies the edits back to the
 * caller only on OK. The constructor deep-copies the series list and the legend, snapshots the
 * chart's four axes, and binds the copies to the list box. Picking a series loads its values into
 * the controls under the bloading guard. Each change handler then writes its control's value into
 * every selected copy. The axis-side radio handlers change the parent chart's axes directly, so
 * Cancel puts back the snapshot. The form also offers math on X/Y values, FFT filtering into new
 * series, adding or subtracting two series, a data-gap summary, and style files it can save and
 * load.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using SysUtil = EVRALIX.Common.Utilities;
using EVRALIX.Common.SystemHelpers;
using Sentry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Numerical;
using System.Text.RegularExpressions;
using System.Runtime.Versioning;

namespace EVRALIX
{
    public partial class frmEFDCSeries : Common.frmBase
    {
        /// <summary>
        /// The numeric values match the Tag strings "1" to "5" on the X and Y toolbar buttons. The
        /// click handlers convert the Tag to int and cast it to this enum, so renumbering a member
        /// changes which operation a button runs.
        /// </summary>
        public enum MathOperator { Assignment = 1, Addition = 2, Subtraction = 3, Multiply = 4, Division = 5 };
        /// <summary>
        /// The list of data series
        /// </summary>
        List<EVRALIX.EE.EFDCSeries> m_listseries = new List<EVRALIX.EE.EFDCSeries>();
        /// <summary>
        /// m_series to be dealt with
        /// </summary>
        EVRALIX.EE.EFDCSeries m_series = null;

        /// <summary>
        /// copy of  m_legend
        /// </summary>
        EVRALIX.EE.ChartLegend m_legend = null;

        /// <summary>
        ///the org. legend
        /// </summary>
        public EVRALIX.EE.ChartLegend m_legend_org;
        /// <summary>
        /// m_symbol
        /// </summary>
        EVRALIX.Common.Geometry.SymbolObject m_symbol= null;
        /// <summary>
        /// Linestyle
        /// </summary>
        System.Drawing.Pen m_pen;
        /// <summary>
        /// the org list of series
        /// </summary>
        public List<EVRALIX.EE.EFDCSeries> m_series_org;

        /// <summary>
        /// the chart's axes as they were, put back on Cancel
        /// </summary>
        List<(ChartAxis axis, double min, double max, bool visible, bool titleVisible)> m_axes_org = new List<(ChartAxis, double, double, bool, bool)>();

        /// <summary>
        /// Guard flag. It is set while controls are being filled from a series, so the change
        /// handlers, which return early when it is true, do not write the displayed values back
        /// into the selected series.
        /// </summary>
        bool bloading = false;
       
        /// <summary>
        /// Read only by ApplyChanges. When it is false, that method leaves dock sides, axis ranges
        /// and axis titles alone.
        /// </summary>
        bool updateaxis = true;//Whether to update the associate axis while change the plotting property of serie
       
        /// <summary>
        /// Index of the series last loaded by the selection handler. When nothing is selected it
        /// becomes 0.
        /// </summary>
        int iSeries = -1;//current idx
        /// <summary>
        /// Passed unchanged to frmChartLegend when the legend formatting dialog opens.
        /// </summary>
        int charttype;//chart type

        /// <summary>
        /// Trimmed title captured when the title box gains focus. txtTitle_Leave renames only the
        /// selected series whose current title still equals this text.
        /// </summary>
        string oldTitle = "";

        /// <summary>
        /// Starts false, so the first Ctrl-A or "Select ALL or NONE" clears the selection and the
        /// next one selects every item; the flag flips on each use.
        /// </summary>
        bool isSelectAll = false;

        /// <summary>
        /// defalt constructor
        /// </summary>
        public frmEFDCSeries()
        {
            // The overload constructor chains here, so the designer controls and their event
            // wiring exist before any series data is assigned to them.
            InitializeComponent();
            this.ShowIcon = false;

        }
        /// <summary>
        /// Public and set by the caller. It is read by the F2 help text, which then appends the
        /// title-mask lines, and by SetToolTips.
        /// </summary>
        public bool isCalibrationTool = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="listseries"></param>
        /// <param name="legend"></param>
        /// <param name="type"></param>
        /// <param name="isMultiChart"></param>
        public frmEFDCSeries(List<EVRALIX.EE.EFDCSeries> listseries,  EVRALIX.EE.ChartLegend legend,int type, bool isMultiChart = false) : this()
        {
            m_listseries = new List<EVRALIX.EE.EFDCSeries>();
            // Keeps the caller's legend so that btnOK_Click can copy the edited legend back into
            // it. Until then every edit goes to m_legend.
            m_legend_org = legend;
            charttype = type;
            if (legend != null) 
            {
                // Builds a separate legend with the same parent, location and dock, then copies
                // the settings over. frmChartLegend edits this copy, so Cancel leaves the caller's
                // legend untouched.
                m_legend = new EVRALIX.EE.ChartLegend(legend.Parent, legend.Location, legend.Dock);
                m_legend.SetProperties(legend, true, false);

                // Up/Down and legend buttons are shown only for a single chart. When no legend is
                // passed this call is skipped and the buttons keep their designer visibility,
                // which is visible.
                setcontrols(!isMultiChart);
                // Position and title text are copied separately after SetProperties, so the copy
                // starts where the original legend sits and with the same title.
                m_legend.Left = legend.Left;
                m_legend.Top = legend.Top;
                m_legend.Title.Text = legend.Title.Text;
            }
            // Holds the caller's own list object. OK rewrites this list in place, which is how the
            // caller sees the result.
            m_series_org = listseries;
            // Working copies. Every edit in the form goes to these until OK copies them back.
            m_listseries = EVRALIX.EE.EFDCSeries.CopySeries(listseries);
            // The chart is taken from the first original series that has a parent. If none has
            // one, nothing is snapshotted and Cancel has nothing to restore.
            var chart = listseries.FirstOrDefault(s => s.Parent != null)?.Parent;
            if (chart != null)
                foreach (ChartAxis ax in new[] { chart.LeftAxis, chart.RightAxis, chart.TopAxis, chart.BottomAxis })
                    m_axes_org.Add((ax, ax.MinVal, ax.MaxVal, ax.Visible, ax.Title.Visible));
            // Counts visible series per axis side on each copy's parent axes. The axis handlers
            // treat nSeries == 0 as an empty axis and take the series range outright instead of
            // widening the axis. For example, two visible left-docked series give LeftAxis.nSeries
            // 2 in addition to any count it already had.
            foreach (EVRALIX.EE.EFDCSeries serie in m_listseries)
            {
                if (serie.Parent != null)
                {
                    if (serie.Visible && serie.YDockType == DockStyle.Right)
                    {
                        serie.Parent.RightAxis.nSeries++;
                    }
                    if (serie.Visible && serie.YDockType == DockStyle.Left)
                    {
                        serie.Parent.LeftAxis.nSeries++;
                    }
                    if (serie.Visible && serie.XDockType == DockStyle.Top)
                    {
                        serie.Parent.TopAxis.nSeries++;
                    }
                    if (serie.Visible && serie.XDockType == DockStyle.Bottom)
                    {
                        serie.Parent.BottomAxis.nSeries++;
                    }
                }
            }
            // Filling the combo boxes and hooking the color events raises change events. The guard
            // stops those events from writing defaults into series.
            bloading = true;
            this.Init_SeriesStyle();
            bloading = false;
            // Binds the working list through a BindingSource. The selection handler fills the
            // controls whenever the list box selection changes.
            lbxSeries.DataSource = new BindingSource(m_listseries, null);

            // With an empty list the gap summary and the extra tooltips are not set up.
            if (lbxSeries.Items.Count < 1) return;

            // Fills the gap grid for the first selected series, or for the first series when none
            // is selected.
            LoadTimeserieInterval();

            SetToolTips();
        }
        /// <summary>
        /// show the button for this form
        /// </summary>
        /// <param name="show"></param>
        private void setcontrols(bool show = false)
        {
            // Defaults to hiding. The constructor passes true for a single chart and false for
            // multi-chart use.
            btnUp.Visible = show;
            btnDown.Visible = show;
            btnLegendSetting.Visible = show;
        }

        /// <summary>
        /// Tooltips for controls
        /// </summary>
        private void SetToolTips()
        {
            // A second ToolTip instance, separate from the designer's toolTip1, carries these
            // texts.
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(this.txtTitle, "Data series Title");
            toolTip.SetToolTip(this.btnUp, "Move up selected data series");
            toolTip.SetToolTip(this.btnDown, "Move down selected data series");
            toolTip.SetToolTip(this.btnLoad, "Load Line's Formats form a File");
            toolTip.SetToolTip(this.btnSave, "Save Current Line's Formats to a File");
            toolTip.SetToolTip(this.btnDelete, "Delete current selected line(s)");
            toolTip.SetToolTip(this.chkVisible, "Show/Hide selected data series");
            toolTip.SetToolTip(this.chkBoxWhisker, "Show Box-Whisker selected data series");
            toolTip.SetToolTip(this.btnLegendSetting, "Change legend options");
            toolTip.SetToolTip(this.chkShowBars, "Show data series as bars");
            toolTip.SetToolTip(this.tbxInvalid, "The values invalid"); 
            toolTip.SetToolTip(this.rdbBottom, "Define the position of X Axis");
            toolTip.SetToolTip(this.rdbLeft, "Define the position of X Axis");
            toolTip.SetToolTip(this.rdbRight, "Define the position of Y Axis");
            toolTip.SetToolTip(this.rdbTop, "Define the position of Y Axis");
            toolTip.SetToolTip(this.chkSkipSymb, "Skip display points of data series");
            toolTip.SetToolTip(this.nudSkipSymb, "Number of points to skip");
            if (isCalibrationTool)
            {
                toolTip.SetToolTip(this.lbxSeries, "Please hit F2 for more Details");
            }
            else
            {
                toolTip.SetToolTip(this.lbxSeries, "Please hit F2 for more Details");
            }
        }
        //InitForm
        /// <summary>
        /// Show data for the given serie
        /// </summary>
        /// <param name="m_series"></param>
        private void InitForm(EVRALIX.EE.EFDCSeries m_series)
        {
            // The skip interval cannot exceed the point count minus one. For a 10-point series the
            // maximum is 9.
            nudSkipSymb.Maximum = m_series.Points.Count - 1;
            // Clamps the stored skip count to that maximum, so SkipPoints 15 on 10 points shows as
            // 9. Setting Value raises ValueChanged, so callers must hold bloading to keep it from
            // writing back.
            nudSkipSymb.Value = ((decimal)m_series.SkipPoints > nudSkipSymb.Maximum ? nudSkipSymb.Maximum : m_series.SkipPoints);
            this.chkSkipSymb.Checked = m_series.IsSkipSymb;
            this.chkShowLine.Checked = m_series.ShowLine;
            this.chkShowSymbols.Checked = m_series.ShowSymbol;
            this.rbnLineTranform.Checked = m_series.bTranform;
            this.chkShowBars.Checked = m_series.ShowBar;
            this.chkShowinAxis.Checked = m_series.IsUpdatetoAxis;
            this.tbxInvalid.Text = m_series.InvalidFlag.ToString();
            // The X axis follows the dock side: Bottom picks the bottom axis, and any other value
            // picks the top axis. Without a parent chart, no axis is used.
            ChartAxis axis = null;
            this.txtTitle.Text = m_series.Title;
            if (m_series.Parent != null)
            {
                if (m_series.XDockType == DockStyle.Bottom)
                    axis = m_series.Parent.BottomAxis;
                else
                    axis = m_series.Parent.TopAxis;
            }
            // When the axis has model units, the range is converted to its display units so the
            // boxes match the axis labels. Otherwise the raw values are shown.
            if (axis != null && axis.ModelUnits != null)
            {
                this.txtXmin.Text = axis.ModelUnits.ConvertTo( m_series.Xmin, axis.DisplayUnits).ToString();
                this.txtXmax.Text = axis.ModelUnits.ConvertTo(m_series.Xmax,axis.DisplayUnits).ToString();
            }
            else
            {
                this.txtXmin.Text = m_series.Xmin.ToString();
                this.txtXmax.Text = m_series.Xmax.ToString();
            }
            // The Y side works the same way: Left picks the left axis, and anything else picks the
            // right axis.
            if (m_series.Parent != null)
            {
                if (m_series.YDockType == DockStyle.Left)
                    axis = m_series.Parent.LeftAxis;
                else
                    axis = m_series.Parent.RightAxis;
            }
            if (axis != null && axis.ModelUnits != null)
            {
                this.txtYmin.Text = axis.ModelUnits.ConvertTo(m_series.Ymin, axis.DisplayUnits).ToString();
                this.txtYmax.Text = axis.ModelUnits.ConvertTo(m_series.Ymax, axis.DisplayUnits).ToString();

            }
            else
            {
                this.txtYmin.Text = m_series.Ymin.ToString();
                this.txtYmax.Text = m_series.Ymax.ToString();
            }
            this.chkVisible.Checked = m_series.Visible;
            this.chkBoxWhisker.Checked = m_series.isBoxW2;
            // Set again here because checking the radio buttons would run the dock handlers and
            // move the selected series between axes. It is cleared at the end, so InitForm returns
            // with bloading false whatever it was on entry.
            this.bloading = true;
            // Left and Bottom are the default sides. Only an explicit Right or Top dock checks the
            // other button.
            this.rdbLeft.Checked = m_series.YDockType != DockStyle.Right;
            this.rdbRight.Checked = m_series.YDockType == DockStyle.Right;
            this.rdbTop.Checked = m_series.XDockType == DockStyle.Top;
            this.rdbBottom.Checked = m_series.XDockType != DockStyle.Top;
            this.txtnPoints.Text = m_series.Points.Count.ToString();
            // Shown as a 1-based position in the list.
            this.tbxIdx.Text = (this.lbxSeries.SelectedIndex + 1).ToString();
            SymSetting(m_series);
            if (m_series.Points != null && m_series.Points.Count > 0)
            {
                // Box-and-whisker is offered only when the first point's Rank is above 2. For an
                // empty series the checkbox keeps its previous enabled state.
                this.chkBoxWhisker.Enabled = m_series.Points[0].Rank > 2;
            }
            this.bloading = false;

        }
        /// <summary>
        /// selection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbxSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes made while loading or while the list is empty.
            if (this.bloading || m_listseries.Count == 0) return;
            // A negative index, meaning nothing is selected, falls back to the first series.
            iSeries = this.lbxSeries.SelectedIndex < 0 || this.lbxSeries.SelectedIndex > this.m_listseries.Count ? 0 : this.lbxSeries.SelectedIndex;
            // In multi-select mode SelectedIndex is the first selected item, so the controls show
            // that series while edits apply to every selected one.
            if (m_listseries[iSeries] != null)
            {
                bloading = true;
                InitForm(this.m_listseries[iSeries]);
                // Called while bloading is already cleared by InitForm. It rebuilds the gap grid
                // and resets m_series to the first selected series.
                LoadTimeserieInterval();
                bloading = false;
            }

        }
        /// <summary>
        /// restore back the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Runs before the dialog closes with OK.
            if (this.bloading) return;
            // After Clear, Count always equals i in the loop below, so every iteration takes the
            // Add branch. The caller's list ends up holding the working copies themselves, in
            // edited order, including deletions and added series.
            m_series_org.Clear();
            string series_index = "";
            for (int i = 0; i < m_listseries.Count; i++)
            {
                if (i < m_series_org.Count)
                {
                    m_series_org[i].Title = m_listseries[i].Title;
                    m_series_org[i].Set_Properties(m_listseries[i], true, false);
                }
                else m_series_org.Add(m_listseries[i]);
            }
            // Rebuilds the parent's SeriesIdx: for each file path, a comma-separated list of
            // 1-based positions of the series loaded from that file. With paths [A, B] and series
            // from A, B, A, the result is "1,3" and "2". A path with no series gets an empty
            // string.
            if (m_legend_org != null)
            {
                m_legend_org.Parent.SeriesIdx = new List<string>();
                for (int kf = 0; kf < m_legend_org.Parent.FilePaths.Count; kf++)
                {
                    series_index = "";
                    for (int si = 0; si < m_listseries.Count; si++)
                    {
                        if (!string.IsNullOrEmpty(m_series_org[si].FilePath) && m_series_org[si].FilePath == m_legend_org.Parent.FilePaths[kf])
                        {
                            series_index += series_index == "" ? "" : ",";
                            series_index += (si+1).ToString();
                        }
                    }
                    m_legend_org.Parent.SeriesIdx.Add(series_index);
                }

                // Copies the edited legend's settings and title back into the caller's legend.
                m_legend_org.SetProperties(m_legend, true, false);
                m_legend_org.Title.Text = m_legend.Title.Text;
            }
        }
        /// <summary>
        /// Apply changes to m_series
        /// </summary>
        private void ApplyLine()
        {
        }
        /// <summary>
        /// Apply m_sym style
        /// </summary>
        private void ApplySymbol()
        {
        }

        #region Event handler
        /// <summary>
        /// Apply property of m_series when changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyChanges(object sender, EventArgs e)
        {

            int i = 0;

            if (this.bloading) return;
            for (int si = 0; si < this.lbxSeries.SelectedIndices.Count; si++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[si]];
                i++;
                if (m_series != null)
                {
                    if (i == 0)
                    {
                        m_series.Title = this.txtTitle.Text;
                    }
                    m_series.Visible = this.chkVisible.Checked;
                    m_series.bTranform = this.rbnLineTranform.Checked;
                    m_series.ShowBar = this.chkShowBars.Checked;
                    float yy = -999;
                    Single.TryParse(this.tbxInvalid.Text, out yy);
                    m_series.InvalidFlag = yy;
                    ApplyLine();
                    m_series.LineStyle = this.m_pen;
                    ApplySymbol();
                    m_series.Symbol = this.m_symbol;
                    m_series.isBoxW2 = chkBoxWhisker.Checked;
                    if (updateaxis && m_series.Visible)
                    {
                        if (this.rdbRight.Checked)
                        {
                            m_series.YDockType = DockStyle.Right;
                            if (m_series.Parent.RightAxis.AutoScale)
                            {
                                if (m_series.Parent.RightAxis.nSeries == 0 || m_series.Parent.RightAxis.MinVal > m_series.Ymin)
                                {
                                    m_series.Parent.RightAxis.MinVal = m_series.Ymin;

                                }
                                if (m_series.Parent.RightAxis.nSeries == 0 || m_series.Parent.RightAxis.MaxVal < m_series.Ymax)
                                {
                                    m_series.Parent.RightAxis.MaxVal = m_series.Ymax;

                                }
                                if (m_series.Parent.RightAxis.nSeries == 0)
                                    m_series.Parent.RightAxis.nSeries = 1;
                                if (!m_series.Parent.RightAxis.Title.Visible)
                                    m_series.Parent.RightAxis.Title.Visible = true;

                            }
                        }
                        else
                        {
                            m_series.YDockType = DockStyle.Left;
                            if (m_series.Parent.LeftAxis.AutoScale)
                            {
                                if (m_series.Parent.LeftAxis.nSeries == 0 || m_series.Parent.LeftAxis.MinVal > m_series.Ymin)
                                {
                                    m_series.Parent.LeftAxis.MinVal = m_series.Ymin;

                                }
                                if (m_series.Parent.LeftAxis.nSeries == 0 || m_series.Parent.LeftAxis.MaxVal < m_series.Ymax)
                                {
                                    m_series.Parent.LeftAxis.MaxVal = m_series.Ymax;

                                }
                                if (m_series.Parent.LeftAxis.nSeries == 0)
                                    m_series.Parent.LeftAxis.nSeries = 1;
                                if (!m_series.Parent.LeftAxis.Title.Visible)
                                    m_series.Parent.LeftAxis.Title.Visible = true;
                            }
                        }
                        if (this.rdbTop.Checked)
                        {
                            m_series.XDockType = DockStyle.Top;
                            if (m_series.Parent.TopAxis.AutoScale)
                            {
                                if (m_series.Parent.TopAxis.nSeries == 0 || m_series.Parent.TopAxis.MinVal > m_series.Xmin)
                                {
                                    m_series.Parent.TopAxis.MinVal = m_series.Xmin;

                                }
                                if (m_series.Parent.TopAxis.nSeries == 0 || m_series.Parent.TopAxis.MaxVal < m_series.Xmax)
                                {
                                    m_series.Parent.TopAxis.MaxVal = m_series.Xmax;

                                }
                                if (m_series.Parent.TopAxis.nSeries == 0)
                                    m_series.Parent.TopAxis.nSeries = 1;
                                if (!m_series.Parent.TopAxis.Title.Visible)
                                    m_series.Parent.TopAxis.Title.Visible = true;
                            }
                        }
                        else
                        {
                            m_series.XDockType = DockStyle.Bottom;
                            if (m_series.Parent.BottomAxis.AutoScale)
                            {
                                if (m_series.Parent.BottomAxis.nSeries == 0 || m_series.Parent.BottomAxis.MinVal > m_series.Xmin)
                                {
                                    m_series.Parent.BottomAxis.MinVal = m_series.Xmin;

                                }
                                if (m_series.Parent.BottomAxis.nSeries == 0 || m_series.Parent.BottomAxis.MaxVal < m_series.Xmax)
                                {
                                    m_series.Parent.BottomAxis.MaxVal = m_series.Xmax;

                                }
                                if (m_series.Parent.BottomAxis.nSeries == 0)
                                    m_series.Parent.BottomAxis.nSeries = 1;
                                if (!m_series.Parent.BottomAxis.Title.Visible)
                                    m_series.Parent.BottomAxis.Title.Visible = true;
                            }

                        }
                        if (m_series.YDockType == DockStyle.Left)
                        {
                            m_series.Parent.LeftAxis.Type = DockStyle.Left;
                            m_series.Parent.LeftAxis.Visible = true;
                            if (m_series.YAxis != null)
                                m_series.Parent.LeftAxis.Title = m_series.YAxis.Title;

                        }
                        if (m_series.YDockType == DockStyle.Right)
                        {
                            m_series.Parent.RightAxis.Type = DockStyle.Right;
                            m_series.Parent.RightAxis.Visible = true;
                            if (m_series.YAxis != null)
                                m_series.Parent.RightAxis.Title = m_series.YAxis.Title;

                        }
                        if (m_series.XDockType == DockStyle.Bottom)
                        {
                            m_series.Parent.BottomAxis.Type = DockStyle.Bottom;
                            m_series.Parent.BottomAxis.Visible = true;
                            if (m_series.XAxis != null)
                                m_series.Parent.BottomAxis.Title = m_series.XAxis.Title;

                        }
                        if (m_series.XDockType == DockStyle.Top)
                        {
                            m_series.Parent.TopAxis.Type = DockStyle.Top;
                            m_series.Parent.TopAxis.Visible = true;
                            if (m_series.XAxis != null)
                                m_series.Parent.TopAxis.Title = m_series.XAxis.Title;

                        }
                    }
                }
            }
            // Leaves handlers enabled after applying.
            this.bloading = false;
        }
        /// <summary>
        /// Cancel changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The axis side handlers work on the chart's own axes; their ranges and visibility
            // are put back.
            foreach (var a in m_axes_org)
            {
                // Puts back each snapshotted axis's range, visibility and title visibility. The
                // working copies are discarded because OK does not run, so series edits need no
                // undo here.
                a.axis.MinVal = a.min;
                a.axis.MaxVal = a.max;
                a.axis.Visible = a.visible;
                a.axis.Title.Visible = a.titleVisible;
            }
        }
        /// <summary>
        /// Move selected m_series in the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, EventArgs e)
        {
           
                UpClick();
        }

        /// <summary>
        /// Shared by the Up button. It moves each selected series one place up, with wrap-around at
        /// the top.
        /// </summary>
        private void UpClick()
        {
            if (this.bloading) return;
            // Selected indices are captured first, because removing, inserting and rebinding
            // change the list and clear the selection.
            int[] idx = new int[this.lbxSeries.SelectedIndices.Count];

            for (int i = 0; i < idx.Length; i++)
            {
                idx[i] = this.lbxSeries.SelectedIndices[i];
            }
            // SelectedIndices come in ascending order, so a selected block moves up together. With
            // [2, 3] selected, item 2 goes to 1 and item 3 goes to 2.
            for (int i = 0; i < idx.Length; i++)
            {
                EVRALIX.EE.EFDCSeries serie = m_listseries[idx[i]];
                m_listseries.Remove(serie);
                // The top item wraps to the end. In a 4-item list with index 0 selected, removal
                // leaves Count 3, idx becomes 4, the item is inserted at 3 (last), and its index
                // becomes 3.
                if (idx[i] < 1) idx[i] = m_listseries.Count + 1;
                m_listseries.Insert(idx[i] - 1, serie);
                idx[i] = idx[i] - 1;
            }

            // Setting DataSource to null and back forces the list box to re-read the plain List,
            // which raises no change notifications. The list is bound directly from here on, not
            // through the BindingSource.
            this.lbxSeries.DataSource = null;
            this.lbxSeries.DataSource = m_listseries;
            // Reselects the moved items at their new positions.
            this.lbxSeries.ClearSelected();
            this.lbxSeries.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < idx.Length; i++)
            {
                this.lbxSeries.SelectedIndices.Add(idx[i]);
            }
        }

        /// <summary>
        /// Move selected m_series down
        /// </summary>
        private void DownClick()
        {
            // Mirrors UpClick but walks the selection from the bottom up, so a selected block
            // moves down together.
            if (this.bloading) return;
            int[] idx = new int[this.lbxSeries.SelectedIndices.Count];
            for (int i = 0; i < idx.Length; i++)
            {
                idx[i] = this.lbxSeries.SelectedIndices[i];
            }
            for (int i = idx.Length-1; i >= 0; i--)
            {
                EVRALIX.EE.EFDCSeries serie = m_listseries[idx[i]];
                m_listseries.Remove(serie);
                // The bottom item wraps to the top. In a 4-item list with index 3 selected,
                // removal leaves Count 3, 3 >= 3 sets idx to -1, the item is inserted at 0, and
                // its index becomes 0.
                if (idx[i] >=  m_listseries.Count) idx[i] = -1;
                m_listseries.Insert(idx[i] + 1, serie);
                idx[i] = idx[i] + 1;
            }

            this.lbxSeries.DataSource = null;
            this.lbxSeries.DataSource = m_listseries;
            this.lbxSeries.ClearSelected();
           this.lbxSeries.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < idx.Length; i++)
            {
                this.lbxSeries.SelectedIndices.Add(idx[i]);
            }
        }
        private void btnDown_Click(object sender, EventArgs e)
        {
            // Same guard as UpClick, checked before delegating.
            if (this.bloading) return;
            DownClick();
        }
        /// <summary>
        /// do some math ops to the given serie
        /// </summary>
        /// <param name="m_series"></param>
        /// <param name="opt"></param>
        /// <param name="value"></param>
        /// <param name="bYVal"></param>
        public static void MathManipulation(EVRALIX.EE.EFDCSeries m_series, frmEFDCSeries.MathOperator opt, double value,bool bYVal)
        {
            // Shared by both toolbars and public static, so it can run on any series. An empty
            // series is left unchanged.
            if (m_series.Points.Count == 0) return;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double v;
                for (int i = 0; i < m_series.Points.Count; i++)
                {
                    // Only one coordinate is changed per call: Y when bYVal is true, X otherwise.
                    // The value is read through its string form.
                    if(bYVal)
                        v = SysUtil.ParseDblSafe(m_series.Points[i].Y.ToString());
                    else
                        v = SysUtil.ParseDblSafe(m_series.Points[i].X.ToString());
                    // Points equal to the series' InvalidFlag are skipped for every operator, so
                    // missing-value markers survive. Adding 2 to Y values [1, -999, 3] with flag
                    // -999 gives [3, -999, 5]. Division by 0 does not throw on doubles; it yields
                    // infinity or NaN.
                    switch (opt)
                    {
                        case frmEFDCSeries.MathOperator.Assignment:
                            if (v != m_series.InvalidFlag)
                                v = value;
                            break;
                        case frmEFDCSeries.MathOperator.Addition:
                            if (v != m_series.InvalidFlag)
                                v += value;
                            break;
                        case frmEFDCSeries.MathOperator.Subtraction:
                            if (v != m_series.InvalidFlag)
                                v -= value;
                            break;
                        case frmEFDCSeries.MathOperator.Multiply:
                            if (v != m_series.InvalidFlag)
                                v *= value;
                            break;
                        case frmEFDCSeries.MathOperator.Division:
                            if (v != m_series.InvalidFlag)
                                v /= value;
                            break;
                    }
                    // Each point is replaced by a new DataPoint that keeps the other coordinate
                    // unchanged.
                    if(bYVal)
                        m_series.Points[i] = new DataPoint(m_series.Points[i].X, v);
                    else
                        m_series.Points[i] = new DataPoint(v, m_series.Points[i].Y);
                }
                // Refreshes the series' stored minima and maxima, which InitForm and the axis
                // handlers read.
                m_series.UpdateMinMax();
            }
            catch (Exception exe)
            {
                // Any failure is reported to Sentry and swallowed. The cursor is reset afterwards
                // either way.
                SentrySdk.CaptureException(exe);
            }
            Cursor.Current = Cursors.Default;
        }
        
        private void btnAssignYValue_Click(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // The button's Tag string ("1" to "5") selects the MathOperator, so all five Y buttons
            // share this handler.
            frmEFDCSeries.MathOperator opt = (frmEFDCSeries.MathOperator)Convert.ToInt32(((ToolStripButton)sender).Tag);
            try
            {
                // Parsed once and applied to every selected series.
                double value = SysUtil.ParseDblSafe(this.txbYValue.Text);
                for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
                {
                    m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                    // SelectedIndex is non-negative whenever anything is selected, so every
                    // selected series is processed.
                    if (m_series != null && this.lbxSeries.SelectedIndex >= 0)
                    {
                        MathManipulation(m_series, opt, value, true);
                    }
                }
                // Reloads the controls for the focused series under the guard, so the range and
                // point count reflect the new values.
                if (lbxSeries.SelectedIndex >= 0)
                {
                    this.bloading = true;
                    this.InitForm(this.m_listseries[this.lbxSeries.SelectedIndex]);
                    this.bloading = false;
                }
            }
            catch (Exception exe)
            {
                SentrySdk.CaptureException(exe);
            }
        }

        private void btnAssignXValue_Click(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // X counterpart of btnAssignYValue_Click. It takes the operand from the X box and
            // passes bYVal false.
            frmEFDCSeries.MathOperator opt = (frmEFDCSeries.MathOperator)Convert.ToInt32(((ToolStripButton)sender).Tag);
            try
            {
                double value = SysUtil.ParseDblSafe(this.txbXValue.Text);
                for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
                {
                    m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                    if (m_series != null && this.lbxSeries.SelectedIndex >= 0)
                    {
                        MathManipulation(m_series, opt, value, false);
                    }
                }
                if (this.lbxSeries.SelectedIndex >= 0)
                {
                    this.bloading = true;
                    // Reloads the focused series' ranges after the X values change.
                    this.InitForm(this.m_listseries[this.lbxSeries.SelectedIndex]);
                    this.bloading = false;
                }
            }
            catch (Exception exe)
            {
                SentrySdk.CaptureException(exe);
            }
        }

        /// <summary>
        /// Also wired to Click. Checking the line-transform option shows the X toolbar.
        /// </summary>
        private void rbnLineTranform_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            if (this.rbnLineTranform.Checked)
                this.tlsXVal.Visible = true;
        }

        /// <summary>
        /// Checking the series-edit option hides the X toolbar again.
        /// </summary>
        private void rbnSerieEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            if (this.rbnSerieEdit.Checked)
                this.tlsXVal.Visible = false;
        }
        #endregion

        

        #region ContextMenu
        /// <summary>
        /// Load Form file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuLoad_Click(object sender, EventArgs e)
        {
            // Shared by the Load button and the context menu. It applies styles from a layout file
            // to the working series by position.
            if (this.bloading) return;
            try
            {
                OpenFileDialog openFile = new OpenFileDialog();
                openFile.Filter = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";
                openFile.Title = "Open an Layout File";
                openFile.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder();
                // The dialog result is not checked. A cancelled dialog leaves FileName empty,
                // which skips the read.
                openFile.ShowDialog(this);
    
                if (openFile.FileName != "")
                {
                  
                    // Sections are tried in this order: "TimeSeries", then "TimeSeries_1", then
                    // "ChartLayout". If all three are empty, the format is rejected.
                    using (IniFile reader = new IniFile(openFile.FileName))
                    {
                        string section = "TimeSeries";
                        Dictionary<string, string> values = reader.ReadSection(section);
                        string sformat = "";
                        if (values.Count <= 0)
                        {
                            values = reader.ReadSection(string.Format("{0}_{1}", section, 1));
                            if (values.Count > 0)
                                section = string.Format("{0}_{1}", section, 1);
                            else
                            {
                                section = "ChartLayout";
                                values = reader.ReadSection(section);
                                if (values.Count <= 0)
                                {
                                    DialogService.Show("Invalid file format!", "Layout");
                                    return;
                                }
                            }
                        }
                        // The Format key defaults to "1". Only "1.1", the value mnuSave_Click
                        // writes, uses the 1.1 reader.
                        sformat = reader.ReadString(section, "Format", "1");
                        // Styles are matched by position: "Series_1" goes to the first series in
                        // the list, and so on. Files with fewer entries than the list are handled
                        // by the reader.
                        for (int i = 0; i < this.m_listseries.Count; i++)
                        {
                            if (sformat == "1.1")
                                this.m_listseries[i].ReadIniFile11(reader, section, "Series_" + (i + 1).ToString(), false, false);
                            else
                                this.m_listseries[i].ReadIniFile(reader, section, "Series_" + (i + 1).ToString(), false);
                        }
                    }
                    
                }
            }
            catch (Exception exe)
            {
                DialogService.Show(exe.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Rebinds on every exit path after the read, so changed titles show even after an
            // error.
            this.lbxSeries.DataSource = null;
            this.lbxSeries.DataSource = m_listseries;
         
        }
        /// <summary>
        /// Save Form file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuSave_Click(object sender, EventArgs e)
        {
            if (this.bloading) return;
            try
            {
                // Writes the styles of all working series to a layout file that mnuLoad_Click can
                // read back.
                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Filter = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";
                saveFile.Title = "Save an Layout File";
                // Opens in an analysis folder under the model folder.
                saveFile.InitialDirectory = Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder, @"#analysis\");
                saveFile.ShowDialog(this);
                
                string sectionprefix = "TimeSeries";
                int idx = 0;
                if (saveFile.FileName != "")
                {
                    // Remembers the chosen folder as the working folder, which mnuLoad_Click uses
                    // as its starting directory.
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFile.FileName));
                    try
                    {
                        using (StreamWriter writer = new StreamWriter(saveFile.FileName))
                        {
                            // Header section: series count, Format "1.1" (which routes loading to
                            // the 1.1 reader), and an IgnoreChart flag.
                            writer.WriteLine("[" + sectionprefix + "]");
                            writer.WriteLine("nSeries={0}", m_listseries.Count);
                            writer.WriteLine("Format={0}", "1.1");
                            writer.WriteLine("IgnoreChart={0}", "True");
                            foreach (EVRALIX.EE.EFDCSeries serie in m_listseries)
                            {
                                idx++;
                                // Each series gets its own section, "TimeSeries.Series_n", with n
                                // 1-based in list order.
                                writer.WriteLine("[{0}]", sectionprefix + ".Series_" + idx.ToString());
                                serie.WriteIniFile11(writer);
                            }
                        }
                    }
                    catch (Exception writeError)
                    {
                        // Write errors get the file-specific message. The outer catch covers
                        // dialog failures.
                        Common.CommonLib.ShowReadWriteFileError(saveFile.FileName, writeError, true);
                    }
                }
            }
            catch (Exception exe)
            {
                DialogService.Show(exe.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDelete_Click(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // The series objects are collected before removal, since removing by index would shift
            // the later indices.
            List<EVRALIX.EE.EFDCSeries> list = new List<EVRALIX.EE.EFDCSeries>();
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                list.Add(m_listseries[this.lbxSeries.SelectedIndices[i]]);
            }
            foreach (EVRALIX.EE.EFDCSeries serie in list)
            {
                m_listseries.Remove(serie);
            }
            // Rebinds so the list box shows the shortened list. Nothing is selected afterwards.
            this.lbxSeries.DataSource = null;
            this.lbxSeries.DataSource = m_listseries;
        }
        #endregion

        private void lbxSeries_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void lbxSeries_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.bloading) return;
            // A right-click opens the context menu at the cursor position within the list.
            if (e.Button == MouseButtons.Right)
                this.contextMenuStrip1.Show(this.lbxSeries, new Point(e.X, e.Y));
        }

        /// <summary>
        /// Show the chart legend option form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLegendSetting_Click(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // Edits the m_legend copy. The caller's legend changes only when OK copies it back.
            frmChartLegend frm = new frmChartLegend(m_legend, charttype);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        #region Bindings
        private void chkVisible_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // Like every control handler below, it writes the control's value into each selected
            // series, not only into the one whose values are displayed.
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.Visible = this.chkVisible.Checked;
            }
        }

        /// <summary>
        /// Handler for the "Show as Bars" checkbox.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.ShowBar = this.chkShowBars.Checked;
            }
        }

        /// <summary>
        /// Top, X Axes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbTop_CheckedChanged(object sender, EventArgs e)
        {
            // The handler does not read rdbTop.Checked. Each run docks the selected series to the
            // top, and rdbTop_Click calls it too.
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.XDockType = DockStyle.Top;
                    // The axis range changes only when the top axis auto-scales. An empty axis
                    // (nSeries 0) takes the series range outright; otherwise the range only
                    // widens. An axis at 0 to 10 with a series at -2 to 8 becomes -2 to 10.
                    if (m_series.Parent.TopAxis.AutoScale)
                    {
                        if (m_series.Parent.TopAxis.nSeries == 0 || m_series.Parent.TopAxis.MinVal > m_series.Xmin)
                        {
                            m_series.Parent.TopAxis.MinVal = m_series.Xmin;

                        }
                        if (m_series.Parent.TopAxis.nSeries == 0 || m_series.Parent.TopAxis.MaxVal < m_series.Xmax)
                        {
                            m_series.Parent.TopAxis.MaxVal = m_series.Xmax;

                        }
                        // The counter moves only from 0 to 1 here. Further series docked to the
                        // same axis do not raise it.
                        if (m_series.Parent.TopAxis.nSeries == 0)
                            m_series.Parent.TopAxis.nSeries = 1;
                        if (!m_series.Parent.TopAxis.Title.Visible)
                            m_series.Parent.TopAxis.Title.Visible = true;
                        // The axis and its title are made visible only inside the auto-scale
                        // branch. A fixed-scale axis keeps its visibility while the dock side
                        // still changes.
                        if (!m_series.Parent.TopAxis.Visible)
                            m_series.Parent.TopAxis.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Bottom counterpart of rdbTop_CheckedChanged. It uses the series' Xmin and Xmax to set or
        /// widen the auto-scaled bottom axis.
        /// </summary>
        private void rdbBottom_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.XDockType = DockStyle.Bottom;
                    if (m_series.Parent.BottomAxis.AutoScale)
                    {
                        if (m_series.Parent.BottomAxis.nSeries == 0 || m_series.Parent.BottomAxis.MinVal > m_series.Xmin)
                        {
                            m_series.Parent.BottomAxis.MinVal = m_series.Xmin;

                        }
                        if (m_series.Parent.BottomAxis.nSeries == 0 || m_series.Parent.BottomAxis.MaxVal < m_series.Xmax)
                        {
                            m_series.Parent.BottomAxis.MaxVal = m_series.Xmax;

                        }
                        if (m_series.Parent.BottomAxis.nSeries == 0)
                            m_series.Parent.BottomAxis.nSeries = 1;
                        if (!m_series.Parent.BottomAxis.Title.Visible)
                            m_series.Parent.BottomAxis.Title.Visible = true;
                        if (!m_series.Parent.BottomAxis.Visible)
                            m_series.Parent.BottomAxis.Visible = true;
                    }

                }
            }
        }
        /// <summary>
        /// Left, Y Axes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbLeft_CheckedChanged(object sender, EventArgs e)
        {
            // Left counterpart for Y. It uses Ymin and Ymax to set or widen the auto-scaled left
            // axis and makes it visible.
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.YDockType = DockStyle.Left;
                    if (m_series.Parent.LeftAxis.AutoScale)
                    {
                        if (m_series.Parent.LeftAxis.nSeries == 0 || m_series.Parent.LeftAxis.MinVal > m_series.Ymin)
                        {
                            m_series.Parent.LeftAxis.MinVal = m_series.Ymin;

                        }
                        if (m_series.Parent.LeftAxis.nSeries == 0 || m_series.Parent.LeftAxis.MaxVal < m_series.Ymax)
                        {
                            m_series.Parent.LeftAxis.MaxVal = m_series.Ymax;

                        }
                        if (m_series.Parent.LeftAxis.nSeries == 0)
                            m_series.Parent.LeftAxis.nSeries = 1;
                        if (!m_series.Parent.LeftAxis.Title.Visible)
                            m_series.Parent.LeftAxis.Title.Visible = true;
                        if (!m_series.Parent.LeftAxis.Visible)
                            m_series.Parent.LeftAxis.Visible = true;
                    }
                }
            }
        }
        /// <summary>
        /// The y axes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbRight_CheckedChanged(object sender, EventArgs e)
        {
            // Right counterpart for Y. The same set-or-widen rule applies to the right axis.
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.YDockType = DockStyle.Right;
                    if (m_series.Parent.RightAxis.AutoScale)
                    {
                        if (m_series.Parent.RightAxis.nSeries == 0 || m_series.Parent.RightAxis.MinVal > m_series.Ymin)
                        {
                            m_series.Parent.RightAxis.MinVal = m_series.Ymin;

                        }
                        if (m_series.Parent.RightAxis.nSeries == 0 || m_series.Parent.RightAxis.MaxVal < m_series.Ymax)
                        {
                            m_series.Parent.RightAxis.MaxVal = m_series.Ymax;

                        }
                        if (m_series.Parent.RightAxis.nSeries == 0)
                            m_series.Parent.RightAxis.nSeries = 1;
                        if (!m_series.Parent.RightAxis.Title.Visible)
                            m_series.Parent.RightAxis.Title.Visible = true;
                        if (!m_series.Parent.RightAxis.Visible)
                            m_series.Parent.RightAxis.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every keystroke, and only text that parses (current culture) is applied. Typing
        /// "-999" rejects "-" and then stores -9, -99 and finally -999.
        /// </summary>
        private void tbxInvalid_TextChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    float yy = -999;
                    bool parsed = Single.TryParse(this.tbxInvalid.Text, out yy);
                    if (parsed)
                        m_series.InvalidFlag = yy;
                }
            }
        }

        /// <summary>
        /// Enter gives every selected series the same title. The list is rebound to show the new
        /// names, and the selection is restored under the guard so the selection handler does not
        /// reload controls mid-way.
        /// </summary>
        private void txtTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.bloading) return;
            if (e.KeyCode == Keys.Enter)
            {
                this.bloading = true;
                int[] idx = new int[this.lbxSeries.SelectedIndices.Count];
                for (int i = 0; i < idx.Length; i++)
                {
                    idx[i] = this.lbxSeries.SelectedIndices[i];
                }
                for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
                {
                    m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                    if (m_series != null)
                        m_series.Title = this.txtTitle.Text;
                }

                this.lbxSeries.DataSource = null;
                this.lbxSeries.DataSource = m_listseries;
                this.lbxSeries.ClearSelected();
                this.lbxSeries.SelectionMode = SelectionMode.MultiExtended;
                for (int i = 0; i < idx.Length; i++)
                {
                    this.lbxSeries.SelectedIndices.Add(idx[i]);
                }
                this.bloading = false;
            }
        }

        /// <summary>
        /// On leaving the box, only selected series whose title equals oldTitle are renamed. With
        /// "A" and "B" selected and "A" shown, typing "C" and leaving renames A to C and leaves B
        /// alone. The comparison is exact and case-sensitive.
        /// </summary>
        private void txtTitle_Leave(object sender, EventArgs e)
        {
            if (this.bloading) return;
            
            this.bloading = true;
            int[] idx = new int[this.lbxSeries.SelectedIndices.Count];
            for (int i = 0; i < idx.Length; i++)
            {
                idx[i] = this.lbxSeries.SelectedIndices[i];
            }
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null && m_series.Title.Equals(oldTitle))
                {
                    m_series.Title = this.txtTitle.Text;
                }
            }

            this.lbxSeries.DataSource = null;
            this.lbxSeries.DataSource = m_listseries;
            this.lbxSeries.ClearSelected();
            this.lbxSeries.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < idx.Length; i++)
            {
                this.lbxSeries.SelectedIndices.Add(idx[i]);
            }
            this.bloading = false;
        }
        #endregion






        #region Initialization
        /// <summary>
        ///Initialize the Line style and symbol style combobox
        /// </summary>
        private void Init_SeriesStyle()
        {
            // The order must match the DashStyle enum (Solid 0, Dash 1, Dot 2, DashDot 3,
            // DashDotDot 4), because the selected index is cast straight to DashStyle.
            this.cbxLineStyle.Items.Clear();
            this.cbxLineStyle.Items.Add("Solid");
            this.cbxLineStyle.Items.Add("Dash");
            this.cbxLineStyle.Items.Add("Dot");
            this.cbxLineStyle.Items.Add("Dash Dot");
            this.cbxLineStyle.Items.Add("Dash Dot Dot");
            // Subscribes in addition to the designer's hookup, so each line-color change runs the
            // handler twice.
            this.cbxLineColor.ColorChanged += new EventHandler(this.cbxLineColor_ColorChanged);
            // The symbol list comes from the enum's descriptions. Its index is cast back to
            // SymbolStyle, so the list order must follow the enum values.
            this.cboType.DataSource = SysUtil.GetDescriptionOfType(typeof(EVRALIX.Common.Geometry.SymbolStyle));//get all discription for enum
            this.cbxFill.ColorChanged += new EventHandler(this.cbxFill_ColorChanged);
            // The outline box is also hooked to the fill handler here. An outline change therefore
            // re-applies the current fill color as well as the outline color.
            this.cbxOutline.ColorChanged += new EventHandler(this.cbxFill_ColorChanged);
        }
        #region sym
        private void SymSetting(EVRALIX.EE.EFDCSeries m_series)
        {
            // With no symbol, the symbol controls keep the previous series' values.
            if (m_series.Symbol != null)
            {
                // NumericUpDown raises ArgumentOutOfRangeException for a value outside its Minimum
                // and Maximum.
                this.nudSize.Value = (decimal)m_series.Symbol.Size;
                this.nudOutline.Value = (decimal)m_series.Symbol.Outline.Width;
                this.cbxFill.Color = m_series.Symbol.FillColor;
                this.cbxOutline.Color = m_series.Symbol.Outline.Color;
                // The enum's integer value is used as the list index, and the owner-drawn combo is
                // invalidated so its previews repaint.
                this.cboType.SelectedIndex = (int)m_series.Symbol.Style;
                this.cboType.Invalidate();

            }
            if (m_series.LineStyle != null)
            {
                this.cbxLineColor.Color = m_series.LineStyle.Color;
                this.cbxLineStyle.SelectedIndex = (int)m_series.LineStyle.DashStyle;
                // nudLineWidth allows 0 to 10, so a wider stored pen is outside its range.
                this.nudLineWidth.Value = (decimal)m_series.LineStyle.Width;
                this.cbxLineStyle.Invalidate();
            }
        }
        #endregion
        #endregion
        #region Control Event Handle

        #region  sym
        private void chkSkipSymb_CheckedChanged(object sender, EventArgs e)
        {
            // The enabled state is updated before the guard check, so it also follows values
            // loaded by InitForm.
            this.nudSkipSymb.Enabled = this.chkSkipSymb.Checked;
            this.label5.Enabled = this.chkSkipSymb.Checked;
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.IsSkipSymb = this.chkSkipSymb.Checked;
            }
        }

        private void nudSkipSymb_ValueChanged(object sender, EventArgs e)
        {
            // The value is truncated to an int skip count for each selected series.
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.SkipPoints = (int)this.nudSkipSymb.Value;
            }
        }
        #endregion
        #region ColorBox Event

        private void cbxFill_ColorChanged(object sender, EventArgs e)
        {
            // Repaints the owner-drawn symbol list, whose previews use the fill color. It assumes
            // each selected series has a Symbol.
            if (this.bloading) return;
            this.cboType.Invalidate();
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.Symbol.FillColor = this.cbxFill.Color;
            }
        }


        private void cbxOutline_ColorChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // Repaints the symbol previews, which draw their outline in this color.
            this.cboType.Invalidate();
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.Symbol.Outline.Color = this.cbxOutline.Color;
            }
        }

        private void cbxLineColor_ColorChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // Repaints the line-style previews, which are drawn in the chosen color.
            this.cbxLineStyle.Invalidate();
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.LineStyle.Color = this.cbxLineColor.Color;
            }
        }

        private void nudLineWidth_ValueChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // The previews are drawn at this width, so they are repainted too.
            this.cbxLineStyle.Invalidate();
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.LineStyle.Width = (float)this.nudLineWidth.Value;
            }
        }

        private void cbxLineStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            // A negative index (no selection) leaves the dash style unchanged. Otherwise the index
            // is cast straight to DashStyle.
            this.cbxLineStyle.Invalidate();
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    if (this.cbxLineStyle.SelectedIndex >= 0)
                        m_series.LineStyle.DashStyle = (DashStyle)this.cbxLineStyle.SelectedIndex;
            }
        }

        /// <summary>
        /// The getter builds a new SymbolObject from the controls on each call and stores it in
        /// m_symbol. The setter fills the controls and ignores null.
        /// </summary>
        public EVRALIX.Common.Geometry.SymbolObject Symbol
        {
            get
            {
                this.m_symbol = new EVRALIX.Common.Geometry.SymbolObject();
                this.m_symbol.Style = (EVRALIX.Common.Geometry.SymbolStyle)this.cboType.SelectedIndex;
                this.m_symbol.Size = (float)this.nudSize.Value;
                this.m_symbol.Outline.Color = this.cbxOutline.Color;
                this.m_symbol.Outline.Width = (float)this.nudOutline.Value;
                this.m_symbol.FillColor = this.cbxFill.Color;
                return this.m_symbol;
            }
            set
            {
                if (value != null)
                {
                    // The setter does not set bloading, so the control change events push these
                    // values into the selected series.
                    this.nudSize.Value = (decimal)value.Size;
                    this.nudOutline.Value = (decimal)value.Outline.Width;
                    this.cbxFill.Color = value.FillColor;
                    this.cbxOutline.Color = value.Outline.Color;
                    this.cboType.SelectedIndex = (int)value.Style;
                    this.cboType.Invalidate();
                }
            }
        }

        /// <summary>
        /// The getter creates a new Pen on each call and stores it in m_pen. The initial blue,
        /// width 1 pen is overwritten from the controls.
        /// </summary>
        public System.Drawing.Pen Style
        {
            get
            {
                this.m_pen = new System.Drawing.Pen(Color.Blue, 1f);
                this.m_pen.Color = this.cbxLineColor.Color;
                this.m_pen.DashStyle = (DashStyle)this.cbxLineStyle.SelectedIndex;
                this.m_pen.Width = (float)this.nudLineWidth.Value;
                return this.m_pen;
            }
            set
            {
                if (value != null)
                {
                    this.cbxLineColor.Color = value.Color;
                    this.cbxLineStyle.SelectedIndex = (int)value.DashStyle;
                    this.nudLineWidth.Value = (decimal)value.Width;
                    this.cbxLineStyle.Invalidate();
                }
            }
        }

        #endregion

        /// <summary>
        /// The index is cast to SymbolStyle, relying on the list order matching the enum.
        /// </summary>
        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.Symbol.Style = (EVRALIX.Common.Geometry.SymbolStyle)this.cboType.SelectedIndex;
            }
        }

        private void cbxFill_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Repaints the symbol previews and sets the size on each selected series' symbol.
        /// </summary>
        private void nudSize_ValueChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            this.cboType.Invalidate();
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.Symbol.Size = (float)this.nudSize.Value;
            }
        }
         
        /// <summary>
        /// Sets the outline width of each selected series' symbol and repaints the previews.
        /// </summary>
        private void nudOutline_ValueChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            this.cboType.Invalidate();
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.Symbol.Outline.Width = (float)this.nudOutline.Value;
            }
        }

        private void cbxOutline_Load(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Draws a symbol preview followed by the style name. Size is capped at 20 and outline at 5
        /// so the preview fits the row. At size 9 the symbol is centred 4.5 px in from the left and
        /// top, and the text starts 20 px in.
        /// </summary>
        private void cboType_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            e.DrawBackground();
            Rectangle r = e.Bounds;
            float sy = (float)this.nudSize.Value;
            SolidBrush brush = new SolidBrush(this.cbxFill.Color);
            if (sy > 20) sy = 20;
            float thick = (nudOutline.Value > 5 ? 5 : (float)nudOutline.Value);
            // The item index is passed as the shape index, so entries draw in enum order.
            EVRALIX.Common.Geometry.SymbolShape.DrawShape(e.Graphics, new System.Drawing.Pen(this.cbxOutline.Color, thick), brush, e.Index,
                r.Left + sy / 2, r.Top + sy / 2, sy);
           
            ComboBox combo = (ComboBox)sender;
            e.Graphics.DrawString(combo.Items[e.Index].ToString(), e.Font,
                new SolidBrush(e.ForeColor), e.Bounds.Left + 2*(((int)sy)+1), e.Bounds.Top + 2);
            e.DrawFocusRectangle();

        }

        /// <summary>
        /// Draws a line sample in the left half of the row and the style name in the right half.
        /// With bounds 257 px wide, w is 128, so the text starts at x + 128.
        /// </summary>
        private void cbxLineStyle_DrawItem(object sender, DrawItemEventArgs e)
        {
            int nLine = e.Index;
            if (nLine < 0) return;
            Rectangle r = e.Bounds;
            int w = e.Bounds.Width / 2;
            int y = r.Top + r.Height / 2;
            r.Width = w;
            ComboBox combo = (ComboBox)sender;
            e.DrawBackground();
            if (nLine >= 0)
            {
               System.Drawing.Pen pen = new System.Drawing.Pen(this.cbxLineColor.Color, 1f);
                pen.Width = (float)this.nudLineWidth.Value;
                // The row index is cast straight to DashStyle, using the same order as the item
                // list.
                pen.DashStyle = (DashStyle)nLine;
                e.Graphics.DrawLine(pen, r.Left + 2, y, w, y);
            }
            r.Offset(w, 0);
            e.Graphics.DrawString(combo.Items[nLine].ToString(),combo.Font, Brushes.Black, r);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Shows or hides the connecting line of each selected series.
        /// </summary>
        private void chkShowLine_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.ShowLine = this.chkShowLine.Checked;
            }
        }

        /// <summary>
        /// Shows or hides the symbols of each selected series.
        /// </summary>
        private void chkShowSymbols_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.ShowSymbol = this.chkShowSymbols.Checked;
            }
        }

        #endregion
        /// <summary>
        /// Runs an FFT low- or high-pass filter on each selected series and appends the result as a
        /// new series.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            double hours = 0;
            // Text that does not parse leaves the window at 0 hours.
            Double.TryParse(txtHoursFilter.Text, out hours);
            // 1 requests low pass and 2 high pass, following the radio buttons.
            int typeF = this.rdLowPass.Checked ? 1 : 2;
            bool hasAdded = false;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    var Xvals = new List<double>();
                    var Yvals = new List<double>();
                    for (int j = 0; j < m_series.Points.Count; j++)
                    {
                        var x = m_series.Points[j].X;
                        var y = m_series.Points[j].Y;

                        // Points with NaN X or Y are dropped, as are points whose Y is exactly
                        // -999 (a fixed value, not the series' InvalidFlag).
                        if (Double.IsNaN(x) || Double.IsNaN(y) || y == -999)
                        {
                            continue;
                        }
                        else
                        {
                            Xvals.Add(x);
                            Yvals.Add(y);
                        }
                    }
                    double[] _Xvals = Xvals.ToArray();
                    double[] _Yvals = Yvals.ToArray();
                    double[] numArray1 = null;
                    double[] numArray2 = null;
                    // The filter returns its result through the two out arrays: the first is used
                    // as X and the second as Y.
                    EVRALIX.Common.Numerical.FFTFilter fFTFilter = new EVRALIX.Common.Numerical.FFTFilter(_Xvals, _Yvals, hours, typeF, out numArray1, out numArray2);
                    // A new series is added only when the filter returns values.
                    if (numArray2 != null && numArray2.Length != 0)
                    {
                        EVRALIX.EE.EFDCSeries emSerie = new EE.EFDCSeries(m_series.Parent);
                        emSerie.Parent = m_series.Parent;
                        // Example title: "Flow low-pass filter 2 (hrs)". The hours part is the raw
                        // text from the box.
                        emSerie.Title = string.Format("{0} {1}-pass filter {2} (hrs)", m_series.Title, rdLowPass.Checked ? "low" : "high", txtHoursFilter.Text);
                        emSerie.ShowLine = true;
                        for (int k = 0; k < numArray2.Length; k += 1)

                        {
                            // Output points with an infinite or NaN X, or a NaN Y, are skipped.
                            // The rest are narrowed to float.
                            if (!double.IsInfinity(numArray1[k]) && !double.IsNaN(numArray1[k]) && !double.IsNaN(numArray2[k]))
                            {
                                emSerie.Add((float)numArray1[k], (float)numArray2[k]);
                            }
                        }
                        // Appended to the working list. It reaches the caller only through OK.
                        this.m_listseries.Add(emSerie);
                        hasAdded = true;
                    }
                }
            }
            // Rebinds through a new BindingSource only when at least one series was added.
            if(hasAdded)
            {
                this.lbxSeries.DataSource = null;
                this.lbxSeries.DataSource = new BindingSource(m_listseries, null);
                
            }

        }

        private void Process(EVRALIX.EE.EFDCSeries series, int count, out double[] T, out double[] Pyy)
        {
            T = null;
            Pyy = null;

            if (series == null || series.Points == null || series.Points.Count == 0) return;

            byte err = 0;
            double[] Yin = null;
            int i = 2 * count;
            if (i > series.Points.Count) i = series.Points.Count;
            double[] Cin = null;

            Yin = new double[i];
            double last = 0;
            double sum = 0;
            for (int j = 0; j < i; j++)
            {
                Yin[j] = series.Points[j].Y;
                if (j > 0) sum += series.Points[j].X - last;
                last = series.Points[j].X;
            }

            double dt = sum / (i - 1);
            double fmax = 1.0 / dt;
            double df = 1.0 / i;

            EVRALIX.Common.Numerical.AnalysisFFT fft = new EVRALIX.Common.Numerical.AnalysisFFT();
            fft.RealFFT2(i, false, ref Yin, ref Cin, ref err);
            if (err == 0)
            {
                count = Yin.Length;
                T = new double[count];
                Pyy = new double[count];

                double f, temp;
                for (int j = 0; j < count; j++)
                {
                    f = j * fmax * df;
                    T[j] = 1.0 / f;
                    temp = (Yin[j] * Yin[j] + Cin[j] * Cin[j]);
                    Pyy[j] = Math.Sqrt(temp);
                }
            }

            DialogService.Show(string.Format("dt={0:F3}, fr={1}, error={2}", dt, fmax, err));
        }

        private void frmEFDCSeries_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Opens the form's help topic from the title-bar help button.
            Common.CommonLib.ShowHelp(this);
        }

        private void frmEFDCSeries_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            // F1 shows the same help, and Handled stops the event from going further.
            Common.CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void cbxLineColor_Load(object sender, EventArgs e)
        {

        }

        private void chkBoxWhisker_CheckedChanged(object sender, EventArgs e)
        {
            // Box-and-whisker display for each selected series. InitForm enables the checkbox only
            // for ranked points.
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.isBoxW2 = this.chkBoxWhisker.Checked;
            }
        }

        private void label10_Click(object sender, EventArgs e)
        {

        }

        private void label5_Click(object sender, EventArgs e)
        {

        }

        private void label16_Click(object sender, EventArgs e)
        {

        }

        private void label12_Click(object sender, EventArgs e)
        {

        }

        private void label9_Click(object sender, EventArgs e)
        {

        }

        private void label8_Click(object sender, EventArgs e)
        {

        }

        private void label6_Click(object sender, EventArgs e)
        {

        }

        private void label15_Click(object sender, EventArgs e)
        {

        }

        private void label13_Click(object sender, EventArgs e)
        {

        }

        private void label3_Click(object sender, EventArgs e)
        {

        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void label14_Click(object sender, EventArgs e)
        {

        }

        private void label7_Click(object sender, EventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void findAndReplaceStringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bloading) return;

            // frmReplace receives the list box itself. After it closes, the selection is captured
            // and the list is rebound, so changed titles show and the selection is kept.
            frmReplace frm = new frmReplace(lbxSeries);
            frm.ShowDialog();
            int[] idx = new int[this.lbxSeries.SelectedIndices.Count];


            for (int i = 0; i < idx.Length; i++)
            {
                idx[i] = this.lbxSeries.SelectedIndices[i];
            }
            this.lbxSeries.DataSource = null;
            this.lbxSeries.DataSource = m_listseries;
            this.lbxSeries.ClearSelected();
            this.lbxSeries.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < idx.Length; i++)
            {
                this.lbxSeries.SelectedIndices.Add(idx[i]);
            }

        }

        private void assignPrefixForSelectedLinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The prefix is prepended to each selected title, so "Run1 " and "Salinity" give "Run1
            // Salinity". Cancel leaves the titles unchanged.
            InputBoxResult ibr = InputBox.Show("Enter Prefix to apply to selected lines:", "Line Editing", "");
            if (ibr.ReturnCode == DialogResult.OK)
            {
                int[] idx = new int[this.lbxSeries.SelectedIndices.Count];
                for (int i = 0; i < idx.Length; i++)
                {
                    idx[i] = this.lbxSeries.SelectedIndices[i];
                }
                for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
                {
                    this.m_listseries[idx[i]].Title = ibr.Text + this.m_listseries[idx[i]].Title;
                }
                this.lbxSeries.DataSource = null;
                this.lbxSeries.DataSource = m_listseries;
                this.lbxSeries.ClearSelected();
                this.lbxSeries.SelectionMode = SelectionMode.MultiExtended;
                for (int i = 0; i < idx.Length; i++)
                {
                    this.lbxSeries.SelectedIndices.Add(idx[i]);
                }

            }
        }

        /// <summary>
        /// Combines two series point by point, along the first source's X values, into a result
        /// series.
        /// </summary>
        private void btnAddSubSeries_Click(object sender, EventArgs e)
        {
            // At least two series are needed.
            if (m_listseries == null || m_listseries.Count < 2) return;
            InputBoxResult ibr = InputBox.Show("Enter the Operation (+ to Add, - to Subtract):", "Series Editing",
                "+");
            string opt = ibr.Text;
            if (ibr.ReturnCode == DialogResult.OK)
            {
                // Only an exact "+" or "-" is accepted; anything else silently cancels.
                if (opt != "+" && opt != "-") return;
                ibr = InputBox.Show("Enter the series # of the 2 SOURCE series and the RESULT series:", "Series Editing",
                    "1, 2, 3");
                if (String.IsNullOrEmpty(ibr.Text)) return;
                // Splits on any run of spaces or commas, so "1, 2, 3" and "1 2 3" both give three
                // numbers. Any other count cancels.
                string[] idx = Regex.Split(ibr.Text.Trim(), @"[\s,]+");
                if (idx.Length != 3) return;
                int i1 = SysUtil.ParseInt(idx[0]);
                int i2 = SysUtil.ParseInt(idx[1]);
                int i3 = SysUtil.ParseInt(idx[2]);
                // Source numbers must name existing series (1-based). The result number may be one
                // past the end, which appends instead of replacing.
                if (!SysUtil.IsBetween(i1, 1, this.m_listseries.Count) || !SysUtil.IsBetween(i2, 1, this.m_listseries.Count))
                {
                    DialogService.Show("Bad Source Series number!");
                    return;
                }
                if (!SysUtil.IsBetween(i3, 1, this.m_listseries.Count+1))
                {
                    DialogService.Show("Bad Result Series number!");
                    return;
                }
                EVRALIX.EE.EFDCSeries serie = new EVRALIX.EE.EFDCSeries(m_listseries[i1 - 1].Parent);
                EVRALIX.EE.EFDCSeries serie1 = m_listseries[i1 - 1];
                EVRALIX.EE.EFDCSeries serie2 = m_listseries[i2 - 1];
                // The result starts as a clone of the first source, so it keeps that series'
                // style. Its points are then rebuilt on the first source's X values.
                serie = EVRALIX.EE.EFDCSeries.CloneSeries(serie1);
                double[] xval = new double[serie2.Points.Count];
                double[] yval = new double[serie2.Points.Count];
                for (int j = 0; j < serie2.Points.Count; j++)
                {
                    xval[j] = serie2.Points[j].X;
                    yval[j] = serie2.Points[j].Y;
                }
                float rr = 0;
                serie.Points.Clear();
                double x1 = 0, y1 = 0;
                for (int i = 0; i < serie1.Points.Count; i++)
                {
                    x1 = serie1.Points[i].X;
                    if (serie1.Points[i].Y != serie1.InvalidFlag)
                    {
                        // The second source is interpolated at each X of the first. For a point
                        // (5, 10) with an interpolated value of 3, "+" gives 13 and "-" gives 7.
                        rr = (float)Common.Numerics.Interpolation1D.Interpolate_Array_DS(serie1.Points[i].X, xval, yval, serie2.Points.Count - 1,
                            0, false, (float)serie2.InvalidFlag);
                        // If the interpolation returns the first series' invalid flag, the first
                        // series' Y is kept unchanged. Flagged points in the first series stay
                        // flagged.
                        if (rr != serie1.InvalidFlag)
                        {

                            if (opt == "+")
                            {
                                y1 = serie1.Points[i].Y + rr;
                            }
                            else if (opt == "-")
                            {
                                y1 = serie1.Points[i].Y - rr;
                            }
                        }
                        else y1 = serie1.Points[i].Y;
                    }
                    else y1 = (float)serie1.InvalidFlag;
                    serie.Points.Add(new DataPoint(x1, y1));
                
                }
                // The new title joins both source titles around the operator, for example "A - B".
                string msg = "";
                string title = "";
                if (opt == "-")
                {
                    title = serie1.Title + " - " + serie2.Title;
                    msg ="Subtracted Series '" + serie2.Title + "' from '" + serie1.Title + "' and stored in '" + title + "'";
                }
                else if (opt == "+")
                {
                    title = serie1.Title + " + " + serie2.Title;
                    msg = "Added Series '" + serie2.Title + "' from '" + serie1.Title + "' and stored in '" + title + "'";
                }
                DialogService.Show(msg);
       
                serie.Title = title;
                // Recomputes the stored ranges from the rebuilt points.
                serie.UpdateMinMax();
                // The combined series replaces the result series, or is appended when the result
                // number is one past the end.
                if (i3 <= m_listseries.Count) m_listseries[i3 - 1] = serie;
                else m_listseries.Add(serie);

                // Rebinds so the replaced or appended series shows in the list.
                this.lbxSeries.DataSource = null;
                this.lbxSeries.DataSource = m_listseries;
            }
        }

        private void assignSurfixForSelectedLinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Indices are captured before the dialog opens, and the same ones are restored
            // afterwards.
            int[] idx = new int[this.lbxSeries.SelectedIndices.Count];
            for (int i = 0; i < idx.Length; i++)
            {
                idx[i] = this.lbxSeries.SelectedIndices[i];
            }
            // The suffix is appended to each selected title. Cancel leaves the titles unchanged.
            InputBoxResult ibr = InputBox.Show("Enter Suffix to apply to selected lines:", "Line Editing", "");
            if (ibr.ReturnCode == DialogResult.OK)
            {
                for (int i = 0; i < idx.Length; i++)
                {
                    this.m_listseries[idx[i]].Title = this.m_listseries[idx[i]].Title + ibr.Text;
                }
                this.lbxSeries.DataSource = null;
                this.lbxSeries.DataSource = m_listseries;
                this.lbxSeries.ClearSelected();
                this.lbxSeries.SelectionMode = SelectionMode.MultiExtended;
                for (int i = 0; i < idx.Length; i++)
                {
                    this.lbxSeries.SelectedIndices.Add(idx[i]);
                }
            }

        }

        /// <summary>
        /// Alternates between clearing the selection and selecting every item, following
        /// isSelectAll.
        /// </summary>
        private void selectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (isSelectAll)
            {
                for (int i = 0; i < lbxSeries.Items.Count; i++)
                {
                    this.lbxSeries.SelectedIndices.Add(i);
                }
            }
            else this.lbxSeries.ClearSelected();

            isSelectAll = !isSelectAll;
        }

        private void lbxSeries_KeyDown(object sender, KeyEventArgs e)
        {
            string msg;
            switch (e.KeyCode)
            {
                case Keys.A:
                    // Modifiers must be exactly Control, so Ctrl+Shift+A does not match.
                    if (e.Modifiers == Keys.Control) { selectToolStripMenuItem_Click(sender, e); }
                    break;
                case Keys.H:
                case Keys.R:
                    // Both Ctrl-H and Ctrl-R open find-and-replace.
                    if (e.Modifiers == Keys.Control) { findAndReplaceStringToolStripMenuItem_Click(sender, e); }
                    break;
                case Keys.S:
                    if (e.Modifiers == Keys.Control) { assignSurfixForSelectedLinesToolStripMenuItem_Click(sender, e); }
                    break;
                case Keys.P:
                    if (e.Modifiers == Keys.Control) { assignPrefixForSelectedLinesToolStripMenuItem_Click(sender, e); }
                    break;
                case Keys.F2:
                    // F2 shows the shortcut summary. Calibration use adds the title-mask codes.
                    msg = "EFDC+ Explorer Line Controls\n\n";
                    msg += "Select one or more lines for formatting\n";
                    msg += "Ctrl-A selects ALL or NONE\n\n";
                    msg += "Ctrl-P to assign Prefix for selected lines\n";
                    msg += "Ctrl-S to assign Suffix for selected lines\n";
                    msg += "Ctrl-H to Find and Replace a string for selected lines\n";

                    if (isCalibrationTool)
                    {
                        msg += "\nLine's title mask\n\n";
                        msg += "[N]: Station Name\n";
                        msg += "[L]: Station Layer\n";
                    }
                    EVRALIX.Common.SystemHelpers.DialogService.Show(msg, "Data Series");
                    break;
                
            }
        }

        private void txtTitle_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handler for "Show in Axis Title". It sets IsUpdatetoAxis on each selected series.
        /// </summary>
        private void chkShowTitle_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bloading) return;
            for (int i = 0; i < this.lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                    m_series.IsUpdatetoAxis = this.chkShowinAxis.Checked;
            }
        }

        private void txtTitle_Enter(object sender, EventArgs e) {
            // An empty title box leaves oldTitle at its previous value.
            if (!string.IsNullOrEmpty(this.txtTitle.Text)) {
                oldTitle = this.txtTitle.Text.Trim();
            }
        }

        /// <summary>
        /// Loads the time series interval details in the grid
        /// </summary>
        private void LoadTimeserieInterval()
        {
            // Uses the first selected series, or the first series when nothing is selected.
            // m_series is shared, so this also changes which series btnApplyInterval_Click edits.
            if (this.lbxSeries.SelectedIndices.Count > 0)
            {
                m_series = this.m_listseries[this.lbxSeries.SelectedIndices[0]];
            }
            else if (this.lbxSeries.Items.Count > 0)
            {
                m_series = this.m_listseries[0];
            }
            if (m_series == null) return;
            
            var data = new Dictionary<double, int>();
            // Gaps are consecutive X differences times 24, rounded to three decimals. X is
            // therefore taken as days and the gaps are in hours: 0.0 to 0.0416667 gives 1.0. Equal
            // gaps are counted together, and fewer than two points give an empty grid.
            for (int i = 0, j = i + 1; i < m_series.Points.Count - 1; i++, j++)
            {
                double difference = Math.Round((m_series.Points[j].X - m_series.Points[i].X) * 24, 3);
                if (data.ContainsKey(difference))
                {
                    data[difference]++;
                }
                else
                {
                    data.Add(difference, 1);
                }
            }
            // Gaps are unique keys, so the final OrderBy on Key fixes the order: rows come out in
            // ascending gap length.
            var sortedDictionary =
                          data.OrderByDescending(x => x.Value).OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
            var valuesByRows = from row in sortedDictionary
                               select new { Interval = row.Key, Count = row.Value };
            // The anonymous Interval and Count properties match the grid columns' DataPropertyName
            // values.
            grdInterval.DataSource = valuesByRows.ToArray();
            // The checkbox reflects whether the series already has an interval above 0.
            chkUsedInterval.Checked = m_series.Interval > 0;
            txtInterval.Text = string.Format("{0}", m_series.Interval);
            // Called directly so the enabled state and the reset run even when Checked did not
            // change.
            chkUsedInterval_CheckedChanged(null, null);
        }
        /// <summary>
        /// Apply the time interval
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApplyInterval_Click(object sender, EventArgs e)
        {
            // Applies to m_series. Each per-selection loop leaves it on the last series it
            // touched, and LoadTimeserieInterval sets it to the first selected one.
            if (m_series == null)
            {
                DialogService.Show("Please select a serie to process.", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            double number;
            if (Double.TryParse(txtInterval.Text, out number))
            {
                // Stored in hours, the same unit as the gap grid.
                m_series.Interval = (number);
                DialogService.Show("Applied interval successfuly", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            DialogService.Show("Invalid interval. Please try again.", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void chkUsedInterval_CheckedChanged(object sender, EventArgs e)
        {
            // The box and the Apply button are usable only while the option is checked.
            txtInterval.Enabled = chkUsedInterval.Checked;
            btnApplyInterval.Enabled = chkUsedInterval.Checked;
            // Unchecking zeroes the interval on m_series at once; no Apply is needed.
            if (!chkUsedInterval.Checked)
            {
                if (m_series != null)
                    m_series.Interval = 0;
                txtInterval.Text = "0";
            }
        }

        private void renameMultipleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bloading) return;
            string msg = "[N] - Model, [P], [L]";
        }

        private void grdInterval_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the header row (index -1) is ignored.
            if (e.RowIndex < 0) return;
            // Copies the clicked row's gap length into the box. Apply still has to be pressed.
            // Clicking the 6.0 row puts "6" in the box.
            if (grdInterval.Rows[e.RowIndex].Cells[0].Value != null)
                txtInterval.Text = grdInterval.Rows[e.RowIndex].Cells[0].Value.ToString();
        }

        private void rdbRight_Click(object sender, EventArgs e)
        {
            // Clicking an already checked radio raises no CheckedChanged, so Click re-runs the
            // dock handler to apply the side to the current selection.
            rdbRight_CheckedChanged(sender, e);
        }

        private void rdbLeft_Click(object sender, EventArgs e)
        {
            // Same Click re-run for the left Y side.
            rdbLeft_CheckedChanged(sender, e);
        }

        private void rdbBottom_Click(object sender, EventArgs e)
        {
            // Same Click re-run for the bottom X side.
            rdbBottom_CheckedChanged(sender, e);
        }

        private void rdbTop_Click(object sender, EventArgs e)
        {
            // Same Click re-run for the top X side.
            rdbTop_CheckedChanged(sender, e);
        }
    }
    
}
