/*
 * Lets the user edit copies of a chart's data series and legend, then hands those copies back when
 * OK is pressed. The constructor clones each series into m_listseries, binds that list to
 * lbxSeries, and counts visible series per chart axis. Selecting a series runs InitForm, which
 * fills the controls from it, and each control's handler writes its value straight into every
 * selected series. The bloading flag must be set while the form fills its own controls, so those
 * assignments are not treated as user edits. ApplyChanges, run from OK, copies all control state
 * into the selection again, widens autoscaled axes and publishes the working list through the
 * static m_series_org.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using Sentry;

#endregion

namespace EVRALIX
{
    public partial class frmEVRALIXSeries : frmBase
    {
        #region Declarations

        /// <summary>
        /// The numeric values are load-bearing: the X and Y toolbar buttons carry them as Tag
        /// strings "1" to "5", and the click handlers convert the tag straight to this enum.
        /// </summary>
        public enum MathOperator
        {
            Assignment = 1,
            Addition = 2,
            Subtraction = 3,
            Multiply = 4,
            Division = 5
        }

        /// <summary>
        /// Working copies of the caller's series, built in the constructor. lbxSeries is bound to
        /// this list, so list indices and listbox indices must stay in step, which is why every
        /// reorder or delete rebinds the DataSource.
        /// </summary>
        private List<ChartSeries> m_listseries;
        /// <summary>
        /// The series handled most recently. Almost every handler reassigns it while looping over
        /// the selection, so its value between events is whatever the last loop left behind.
        /// </summary>
        private ChartSeries m_series = null;

        /// <summary>
        /// Working copy of the legend that frmChartLegend edits. The caller's legend is kept in
        /// m_legend_org and is only touched on OK.
        /// </summary>
        private ChartLegend m_legend = null;
        private ChartLegend m_legend_org = null;

        /// <summary>
        /// Gates the axis docking and autoscale block in ApplyChanges.
        /// </summary>
        bool updateaxis = true;
        /// <summary>
        /// Symbol and pen currently loaded into the symbol and line controls by the Symbol and
        /// Style setters.
        /// </summary>
        private SymbolObject m_symbol = null;
        private Pen m_pen = null;

        /// <summary>
        /// Static, so the list it refers to stays reachable from outside the form after the dialog
        /// closes. It starts as the caller's list and after OK refers to the edited working list.
        /// </summary>
        public static List<ChartSeries> m_series_org = null;

        /// <summary>
        /// Re-entrancy guard: while true, handlers return before writing control values into
        /// series, so programmatic control updates are not mistaken for user edits.
        /// </summary>
        bool bloading = false;

        #endregion

        #region Constructors

        public frmEVRALIXSeries() { InitializeComponent(); }

        /// <summary>
        /// The caller's list is passed by ref and its reference is kept in m_series_org. Edits
        /// happen on clones, so Cancel leaves the caller's series properties as they were.
        /// </summary>
        public frmEVRALIXSeries(ref List<ChartSeries> m_series, ChartLegend legend) : this()
        {
            m_listseries = new List<ChartSeries>();
            m_legend_org = legend;
            // Builds a separate legend on the same parent, location and dock, then copies the
            // original's properties into it.
            m_legend = new ChartLegend(legend.Parent, legend.Location, legend.Dock);
            m_legend.SetProperties(legend, true, false);

            // Setting the DataSource below raises SelectedIndexChanged, and this flag makes that
            // handler return before the form is ready.
            bloading = true;
            m_series_org = m_series;
            foreach (var item in m_series)
            {
                ChartSeries newseri = new ChartSeries();

                // Each clone gets its own axis objects built from the source's parent, type and
                // visibility before properties are copied, so later axis edits don't land on the
                // original series' axes.
                newseri.XAxis = new ChartAxis(item.Parent, item.XAxis.Type, item.XAxis.Visible);
                newseri.YAxis = new ChartAxis(item.Parent, item.YAxis.Type, item.YAxis.Visible);
                newseri.Parent = item.Parent;
                newseri.Set_Properties(item, true);

                newseri.XAxis.SetValues(item.XAxis);
                newseri.YAxis.SetValues(item.YAxis);

                newseri.Set_Properties(item, true);

                // Min and max are recomputed from the assigned points so the range boxes in
                // InitForm show this series' own extent.
                newseri.Points = item.Points;  
                newseri.UpdateMinMax();
                newseri.Title = item.Title;

                m_listseries.Add(newseri);
            }

            lbxSeries.DataSource = m_listseries;

            // Counts visible series per parent axis side. ApplyChanges reads these counts: an axis
            // with nSeries 0 takes a series' range outright, while a counted axis is only widened.
            foreach (var item in m_listseries)
            {
                if (item.Visible && item.YDockType == DockStyle.Right)
                    item.Parent.RightAxis.nSeries++;
                if (item.Visible && item.YDockType == DockStyle.Left)
                    item.Parent.LeftAxis.nSeries++;
                if (item.Visible && item.YDockType == DockStyle.Top)
                    item.Parent.TopAxis.nSeries++;
                if (item.Visible && item.YDockType == DockStyle.Bottom)
                    item.Parent.BottomAxis.nSeries++;
            }

            // Fills the line-style and symbol-style lists before InitForm selects entries in them
            // by index.
            Init_SeriesStyle();

            bloading = false;
            // With no series there is nothing to select, so the method returns before the
            // selection and tooltip setup.
            if (lbxSeries.Items.Count < 1) return;

            // The handler is called directly because bloading was true when binding may already
            // have raised the event, and this call is what loads the first series into the
            // controls.
            lbxSeries.SelectedIndex = 0;
            lbxSeries_SelectedIndexChanged(null, null);

            SetToolTips();
        }

        private void SetToolTips()
        {
            // A fresh ToolTip is used here instead of the designer's toolTip1. It supplies hover
            // help for the main series controls.
            ToolTip tp = new ToolTip();
            tp.SetToolTip(txtTitle, "m_series Title");
            tp.SetToolTip(btnUp, "Move selected m_series to up");
            tp.SetToolTip(btnDown, "Move selected m_series to down");
            tp.SetToolTip(chkVisible, "Show/Hide selected m_series");
            tp.SetToolTip(chkBoxWhisker, "Show Box-Whisker selected m_series");
            tp.SetToolTip(btnLegendSetting, "Change the legend options");
            tp.SetToolTip(chkShowBars, "Show m_series as bars");
            tp.SetToolTip(tbxInvalid, "The values invalid");
            tp.SetToolTip(rdbBottom, "Define the position of X Axis");
            tp.SetToolTip(rdbLeft, "Define the position of X Axis");
            tp.SetToolTip(rdbRight, "Define the position of Y Axis");
            tp.SetToolTip(rdbTop, "Define the position of Y Axis");
            tp.SetToolTip(chkSkipSymb, "Skip display points of m_series data");
            tp.SetToolTip(nudSkipSymb, "Number of points to skip");
        }

        /// <summary>
        /// Copies one series into the controls. The caller sets bloading first, so the assignments
        /// below do not trigger writes back into the selection.
        /// </summary>
        private void InitForm(ChartSeries series)
        {
            // The skip count may not exceed the number of points minus one. For example, 10 points
            // with SkipPoints 15 gives a Maximum of 9, and the value is clamped to 9.
            nudSkipSymb.Maximum = (series.Points.Count - 1);
            nudSkipSymb.Value = series.SkipPoints > nudSkipSymb.Maximum ? nudSkipSymb.Maximum : series.SkipPoints;
            chkSkipSymb.Checked = series.IsSkipSymb;
            rbnLineTranform.Checked = series.bTranform;
            chkShowBars.Checked = series.ShowBar;

            tbxInvalid.Text = series.InvalidFlag.ToString();
           
            txtTitle.Text = series.Title;

            // Ranges are stored in the axis model units and shown in its display units. If the
            // chart has no primary axis of that kind, the boxes keep their previous text.
            if (series.Parent.PrimaryXAxis() != null)
            {
                txtXmin.Text = series.Parent.PrimaryXAxis().ModelUnits.ConvertTo(series.Xmin, series.Parent.PrimaryXAxis().DisplayUnits).ToString();
                txtXmax.Text = series.Parent.PrimaryXAxis().ModelUnits.ConvertTo(series.Xmax, series.Parent.PrimaryXAxis().DisplayUnits).ToString();
            }
            if (series.Parent.PrimaryYAxis() != null)
            {
                txtYmin.Text = series.Parent.PrimaryYAxis().ModelUnits.ConvertTo(series.Ymin, series.Parent.PrimaryYAxis().DisplayUnits).ToString();
                txtYmax.Text = series.Parent.PrimaryYAxis().ModelUnits.ConvertTo(series.Ymax, series.Parent.PrimaryYAxis().DisplayUnits).ToString();
            }

            chkVisible.Checked = series.Visible;

            chkBoxWhisker.Checked = series.isBoxW2;

            bloading = true;

            // Left is checked unless the series docks right, and Bottom is checked unless it docks
            // top, so any other dock value shows as Left and Bottom.
            rdbLeft.Checked = series.YDockType == DockStyle.Right ? false : true;
            rdbRight.Checked = series.YDockType == DockStyle.Right ? true : false;
            rdbTop.Checked = series.XDockType == DockStyle.Top ? true : false;
            rdbBottom.Checked = series.XDockType == DockStyle.Top ? false : true;

            chkShowLine.Checked = series.ShowLine;
            chkShowSymbols.Checked = series.ShowSymbol;

            txtnPoints.Text = series.Points.Count.ToString();

            // The index shown is one-based: the first item in the list shows 1.
            tbxIdx.Text = (lbxSeries.SelectedIndex + 1).ToString();

            bloading = false;

            // Loads the series' symbol and pen into the symbol and line controls through the
            // Symbol and Style setters.
            SymSetting(m_series);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the series at the first selected index into the controls. It is also called
        /// directly after math operations, to refresh the shown ranges and point count.
        /// </summary>
        private void lbxSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }
            m_series = m_listseries[lbxSeries.SelectedIndex];
            if (m_series != null)
            {
                bloading = true;
                InitForm(m_series);
                bloading = false;
            }
        }

        #endregion

        #region Events

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (bloading) { return; }
            // Runs before publishing, so the current control state reaches every selected series
            // and its axes first.
            ApplyChanges(sender, e);

            // From here the static field refers to the working list, so its reorderings, deletions
            // and edits are what callers read after the dialog closes.
            m_series_org = m_listseries;
            m_legend_org = m_legend;

            for (int i = 0; i < m_listseries.Count; i++)
            {
                if (i < m_series_org.Count)
                {
                    m_series_org[i].Title = m_listseries[i].Title;
                    m_series_org[i].Set_Properties(m_listseries[i], true);
                }
                else
                    m_series_org.Add(m_listseries[i]);
            }
            m_legend_org.SetProperties(m_legend, true, false);
        }

        private void ApplyLine()
        {
            if (m_pen != null)
            {
            }
        }

        private void ApplySymbol()
        {
            if (m_symbol != null)
            {
            }
        }

        /// <summary>
        /// Writes the current control state into every selected series, then, for visible series,
        /// docks them to the chosen axes and extends autoscaled axes to cover their data.
        /// </summary>
        private void ApplyChanges(object sender, EventArgs e)
        {
            int nselected = 0;
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                
                nselected++;

                if (m_series != null)
                {
                    if (nselected == 0) { m_series.Title = txtTitle.Text; }

                    m_series.Visible = chkVisible.Checked;
                    m_series.bTranform = rbnLineTranform.Checked;
                    m_series.ShowBar = chkShowBars.Checked;
                    // Parses the invalid-data flag typed in tbxInvalid and stores it on the
                    // series.
                    float invaliflg = -999; float.TryParse(tbxInvalid.Text, out invaliflg); m_series.InvalidFlag = invaliflg;
                    
                    // Loads the series' own pen and symbol into m_pen and m_symbol before the
                    // apply steps.
                    m_pen = m_series.LineStyle;
                    ApplyLine();

                    m_symbol = m_series.Symbol;
                    ApplySymbol();


                    m_series.isBoxW2 = chkBoxWhisker.Checked;
                    m_series.ShowLine = chkShowLine.Checked;
                    m_series.ShowSymbol = chkShowSymbols.Checked;

                    // Hidden series leave docking and axis ranges untouched.
                    if (updateaxis && m_series.Visible)
                    {
                        if (rdbRight.Checked)
                        {
                            m_series.YDockType = DockStyle.Right;
                            // For an autoscaled axis with nSeries 0, the range is replaced: MinVal
                            // 5, Ymin 2 and Ymax 8 give MinVal 2 and MaxVal 8, and nSeries becomes
                            // 1. With nSeries 1, MinVal 0 and MaxVal 10, the same series changes
                            // nothing, because the range only grows.
                            if (m_series.Parent.RightAxis.AutoScale)
                            {
                                if ((m_series.Parent.RightAxis.nSeries == 0) || (m_series.Parent.RightAxis.MinVal > m_series.Ymin))
                                {
                                    m_series.Parent.RightAxis.MinVal = m_series.Ymin;
                                }

                                if ((m_series.Parent.RightAxis.nSeries == 0) || (m_series.Parent.RightAxis.MaxVal < m_series.Ymax))
                                {
                                    m_series.Parent.RightAxis.MaxVal = m_series.Ymax;
                                }

                                // Marks the axis as used, so the next series in this loop widens
                                // the range instead of replacing it.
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
                                if ((m_series.Parent.LeftAxis.nSeries == 0) || (m_series.Parent.LeftAxis.MinVal > m_series.Ymin))
                                {
                                    m_series.Parent.LeftAxis.MinVal = m_series.Ymin;
                                }

                                if ((m_series.Parent.LeftAxis.nSeries == 0) || (m_series.Parent.LeftAxis.MaxVal < m_series.Ymax))
                                {
                                    m_series.Parent.LeftAxis.MaxVal = m_series.Ymax;
                                }

                                if (m_series.Parent.LeftAxis.nSeries == 0)
                                    m_series.Parent.LeftAxis.nSeries = 1;

                                if (!m_series.Parent.LeftAxis.Title.Visible)
                                    m_series.Parent.LeftAxis.Title.Visible = true;
                            }
                            
                        }

                        // The X side follows the same replace-or-widen rule using Xmin and Xmax.
                        // Bottom is the default when Top isn't checked.
                        if (rdbTop.Checked)
                        {
                            m_series.XDockType = DockStyle.Top;
                            if (m_series.Parent.TopAxis.AutoScale)
                            {
                                if ((m_series.Parent.TopAxis.nSeries == 0) || (m_series.Parent.TopAxis.MinVal > m_series.Xmin))
                                {
                                    m_series.Parent.TopAxis.MinVal = m_series.Xmin;
                                }

                                if ((m_series.Parent.TopAxis.nSeries == 0) || (m_series.Parent.TopAxis.MaxVal < m_series.Xmax))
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
                                if ((m_series.Parent.BottomAxis.nSeries == 0) || (m_series.Parent.BottomAxis.MinVal > m_series.Xmin))
                                {
                                    m_series.Parent.BottomAxis.MinVal = m_series.Xmin;
                                }

                                if ((m_series.Parent.BottomAxis.nSeries == 0) || (m_series.Parent.BottomAxis.MaxVal < m_series.Xmax))
                                {
                                    m_series.Parent.BottomAxis.MaxVal = m_series.Xmax;
                                }

                                if (m_series.Parent.BottomAxis.nSeries == 0)
                                    m_series.Parent.BottomAxis.nSeries = 1;
                                

                                if (!m_series.Parent.BottomAxis.Title.Visible)
                                    m_series.Parent.BottomAxis.Title.Visible = true;
                            }
                            
                        }

                        // Whichever side the series now docks to is made visible, and it takes its
                        // title from the series' own axis when one exists.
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
            // Clearing and rebinding the DataSource makes the listbox re-read item text, so
            // renamed series show their new titles.
            lbxSeries.DataSource = null;
            lbxSeries.DataSource = m_listseries;


        }

        private void btnOK_Click_1(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            UpClick();
        }

        /// <summary>
        /// Moves each selected series up one place. An item already at the top wraps to the bottom.
        /// Example with A,B,C,D and C selected: C is removed, leaving A,B,D, then reinserted at 1,
        /// giving A,C,B,D. With A,B,C and A selected, removal leaves B,C, the index becomes 3, A is
        /// inserted at 2, giving B,C,A.
        /// </summary>
        private void UpClick()
        {
            if (bloading) { return; }
            // Indices are copied out first because rebinding and reselecting below would change
            // SelectedIndices.
            int[] idx = new int[lbxSeries.SelectedIndices.Count];

            for (int i = 0; i < idx.Length; i++)
                idx[i] = lbxSeries.SelectedIndices[i];

            for (int i = 0; i < idx.Length; i++)
            {
                m_series = m_listseries[idx[i]];
                m_listseries.Remove(m_series);
                if (idx[i] < 1) { idx[i] = m_listseries.Count + 1; }
                m_listseries.Insert(idx[i] - 1, m_series);
                idx[i] = idx[i] - 1;
            }
            lbxSeries.DataSource = null;
            lbxSeries.DataSource = m_listseries;

            // Rebinding drops the selection, so the moved items are reselected at their new
            // indices to keep repeated clicks acting on the same series.
            lbxSeries.ClearSelected();
            lbxSeries.SelectionMode = SelectionMode.MultiExtended;

            for (int i = 0; i < idx.Length; i++) { lbxSeries.SelectedIndices.Add(idx[i]); }
        }

        /// <summary>
        /// Mirror of UpClick. Selected items are walked from last to first, and an item at the
        /// bottom wraps to the top. Example with A,B,C and C selected: removal leaves A,B, the
        /// index 2 is at least the new count 2 so it becomes -1, and C is inserted at 0, giving
        /// C,A,B.
        /// </summary>
        private void DownClick()
        {
            if (bloading) { return; }
            int[] idx = new int[lbxSeries.SelectedIndices.Count];

            for (int i = 0; i < idx.Length; i++) idx[i] = lbxSeries.SelectedIndices[i];

            for (int i = idx.Length - 1; i >= 0; i--)
            {
                m_series = m_listseries[idx[i]];
                m_listseries.Remove(m_series);
                if (idx[i] >= m_listseries.Count) { idx[i] = -1; }
                m_listseries.Insert(idx[i] + 1, m_series);
                idx[i] = idx[i] + 1;
            }

            lbxSeries.DataSource = null;
            lbxSeries.DataSource = m_listseries;

            lbxSeries.ClearSelected();
            lbxSeries.SelectionMode = SelectionMode.MultiExtended;

            for (int i = 0; i < idx.Length; i++) { lbxSeries.SelectedIndices.Add(idx[i]); }
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            if (bloading) { return; }
            DownClick();
        }

        /// <summary>
        /// Applies one arithmetic operation with a constant to every point's X or Y, replacing each
        /// point with a new DataPoint, then recomputes min and max. Example: Multiply with value
        /// 2.5 on Y turns a point (3, 4) into (3, 10). An empty series returns at once, before the
        /// wait cursor is set.
        /// </summary>
        public static void MathManipulation(ChartSeries series, MathOperator opt, double value, bool bYVal)
        {
            if (series.Points.Count == 0) { return; }
            Cursor.Current = Cursors.WaitCursor;
            double ss = 0.0;
            for (int i = 0; i < series.Points.Count; ++i)
            {
                // The coordinate is round-tripped through text, and a value that fails to parse
                // counts as 0.0 before the operation is applied.
                if (bYVal) { ss = Utilities.ParseDblSafe(series.Points[i].Y.ToString(), 0.0, ""); }
                else { ss = Utilities.ParseDblSafe(series.Points[i].X.ToString(), 0.0, ""); }

                switch (opt)
                {
                    case MathOperator.Assignment:
                        ss = value;
                        break;
                    case MathOperator.Addition:
                        ss += value;
                        break;
                    case MathOperator.Subtraction:
                        ss -= value;
                        break;
                    case MathOperator.Multiply:
                        ss *= value;
                        break;
                    case MathOperator.Division:
                        // A zero divisor gives infinity or NaN under double arithmetic rather than
                        // throwing.
                        ss /= value;
                        break;

                }
                if (bYVal) { series.Points[i] = new DataPoint(series.Points[i].X, ss); }
                else { series.Points[i] = new DataPoint(ss, series.Points[i].Y); }
            }
            series.UpdateMinMax();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shared by every Y toolbar button. The button's Tag picks the operation, for example Tag
        /// "4" is Multiply. Only lbxSeries.SelectedItem is changed, which is the first selected
        /// series.
        /// </summary>
        private void btnAssignYValue_Click(object sender, EventArgs e)
        {
            if (bloading) { return; }

            MathOperator opt = (MathOperator)Convert.ToInt32((sender as ToolStripButton).Tag);
            try
            {
                // Text that doesn't parse is used as 0.0. Combined with Multiply, that sets every
                // Y to zero.
                double value = Utilities.ParseDblSafe(txbYValue.Text, 0.0, "");

                m_series = (ChartSeries)lbxSeries.SelectedItem;
                
                if (m_series != null)
                {
                    MathManipulation(m_series, opt, value, true);
                    // Refreshes the range boxes and point count from the changed series.
                    lbxSeries_SelectedIndexChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported to Sentry and not shown to the user.
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// X counterpart of btnAssignYValue_Click, wired to the five X toolbar buttons, reading the
        /// operand from txbXValue.
        /// </summary>
        private void btnAssignXValue_Click(object sender, EventArgs e)
        {
            if (bloading) { return; }

            MathOperator opt = (MathOperator)Convert.ToInt32((sender as ToolStripButton).Tag);
            try
            {
                double value = Utilities.ParseDblSafe(txbXValue.Text, 0.0, "");

                m_series = (ChartSeries)lbxSeries.SelectedItem;
                if (m_series != null)
                {
                    MathManipulation(m_series, opt, value, false);
                    lbxSeries_SelectedIndexChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// These radio buttons are created hidden. When checked, this one shows the X toolbar and
        /// rbnSerieEdit hides it.
        /// </summary>
        private void rbnLineTranform_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            if (rbnLineTranform.Checked)
            {
                tlsXVal.Visible = true;
            }
        }

        private void rbnSerieEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            if (rbnSerieEdit.Checked)
            {
                tlsXVal.Visible = false;
            }
        }

        /// <summary>
        /// Reads style settings for each working series from an INI file, series i from the section
        /// "ChartLayout" plus (i + 1), so the first series reads "ChartLayout1". Series are matched
        /// by position only.
        /// </summary>
        private void mnuLoad_Click(object sender, EventArgs e)
        {
            if (bloading) { return; }

            try
            {
                OpenFileDialog open = new OpenFileDialog();
                open.Filter = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";
                open.Title = "Open an Layout File";

                open.InitialDirectory = FolderSettings.GetWorkingFolder("");

                open.ShowDialog(this);

                // A cancelled dialog leaves FileName empty, so nothing is read.
                if (open.FileName != "")
                {
                    using (IniFile filereader = new IniFile(open.FileName))
                    {
                        string keyname = "ChartLayout";
                        for (int i = 0; i < m_listseries.Count; i++)
                        {
                            m_listseries[i].ReadIniFile(filereader, keyname + (i + 1), string.Empty, false);
                        }
                    } // read file
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a "[ChartLayout]" header, then each series' settings under the key "Series_" plus
        /// its one-based position. The chosen folder becomes the new working folder.
        /// </summary>
        private void mnuSave_Click(object sender, EventArgs e)
        {
            if (bloading) { return; }

            try
            {
                SaveFileDialog save = new SaveFileDialog();
                save.Filter = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";
                save.Title = "Save an Layout File";

                save.InitialDirectory = System.IO.Path.Combine(FolderSettings.ModelFolder, "#analysis\\");

                save.ShowDialog(this);

                string keyname = "ChartLayout";

                if (save.FileName != "")
                {
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(save.FileName));
                    try
                    {
                        using (System.IO.StreamWriter m_filewriter = new System.IO.StreamWriter(save.FileName))
                        {
                            m_filewriter.WriteLine("[" + keyname + "]");
                            for (int i = 0; i < m_listseries.Count; i++)
                            {
                                m_listseries[i].WriteIniFile(m_filewriter, "Series_" + (i + 1));
                            }
                        } // writer
                    }
                    catch (Exception fex)
                    {
                        // File write errors go to the shared file-error report. Other errors fall
                        // to the outer catch and are shown in a message box.
                        CommonLib.ShowReadWriteFileError(save.FileName, fex, true);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Selected series are collected as objects first and then removed by reference. Removing
        /// by index inside the loop would shift the indices that are still to be removed.
        /// </summary>
        private void mnuDelete_Click(object sender, EventArgs e)
        {
            if (bloading) { return; }

            List<ChartSeries> slst = new List<ChartSeries>();
            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                slst.Add(m_listseries[lbxSeries.SelectedIndices[i]]);
            }

            foreach (ChartSeries s in slst)
            {
                m_listseries.Remove(s);
            }
            // Rebinding refreshes the list after the removal.
            lbxSeries.DataSource = null;
            lbxSeries.DataSource = m_listseries;
        }


        private void lbxSeries_MouseDown(object sender, MouseEventArgs e)
        {   
        }

        /// <summary>
        /// A right click opens the Load, Save and Delete menu at the pointer, in listbox
        /// coordinates.
        /// </summary>
        private void lbxSeries_MouseUp(object sender, MouseEventArgs e)
        {
            if (bloading) { return; }

            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(lbxSeries, new System.Drawing.Point(e.X, e.Y));
            }
        }

        private void btnLegendSetting_Click(object sender, EventArgs e)
        {
            if (bloading) { return; }
            // The legend dialog edits the working copy m_legend. Its changes reach the caller's
            // legend only through btnOK_Click.
            frmChartLegend frm = new frmChartLegend(m_legend, 0);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Visibility applies at once to every selected series, so several series can be shown or
        /// hidden together. Axis counts and ranges are not touched until ApplyChanges.
        /// </summary>
        private void chkVisible_CheckedChanged_1(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.Visible = chkVisible.Checked;
                }
            }
        }

        /// <summary>
        /// Bound to chkShowBars: sets bar display on every selected series.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.ShowBar = chkShowBars.Checked;
                }
            }
        }

        private void rdbTop_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.XDockType = DockStyle.Top;
                    if (m_series.Parent.TopAxis.AutoScale)
                    {
                        if ((m_series.Parent.TopAxis.nSeries == 0) || (m_series.Parent.TopAxis.MinVal > m_series.Ymin))
                        {
                            m_series.Parent.TopAxis.MinVal = m_series.Ymin;
                        }

                        if ((m_series.Parent.TopAxis.nSeries == 0) || (m_series.Parent.TopAxis.MaxVal < m_series.Ymax))
                        {
                            m_series.Parent.TopAxis.MaxVal = m_series.Ymax;
                        }

                        if (m_series.Parent.TopAxis.nSeries == 0)
                            m_series.Parent.TopAxis.nSeries = 1;

                        if (!m_series.Parent.TopAxis.Title.Visible)
                            m_series.Parent.TopAxis.Title.Visible = true;
                    }

                }
            }
        }

        /// <summary>
        /// Docks each selected series' X side to the bottom axis. If that axis autoscales and has
        /// no counted series, it takes the series' X range, for example Xmin 0 and Xmax 50.
        /// Otherwise it only grows to include that range.
        /// </summary>
        private void rdbBottom_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.XDockType = DockStyle.Bottom;
                    if (m_series.Parent.BottomAxis.AutoScale)
                    {
                        if ((m_series.Parent.BottomAxis.nSeries == 0) || (m_series.Parent.BottomAxis.MinVal > m_series.Xmin))
                        {
                            m_series.Parent.BottomAxis.MinVal = m_series.Xmin;
                        }

                        if ((m_series.Parent.BottomAxis.nSeries == 0) || (m_series.Parent.BottomAxis.MaxVal < m_series.Xmax))
                        {
                            m_series.Parent.BottomAxis.MaxVal = m_series.Xmax;
                        }

                        if (m_series.Parent.BottomAxis.nSeries == 0)
                            m_series.Parent.BottomAxis.nSeries = 1;

                        if (!m_series.Parent.BottomAxis.Title.Visible)
                            m_series.Parent.BottomAxis.Title.Visible = true;
                    }

                }
            }
        }

        private void rdbLeft_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.XDockType = DockStyle.Left;
                    if (m_series.Parent.LeftAxis.AutoScale)
                    {
                        if ((m_series.Parent.LeftAxis.nSeries == 0) || (m_series.Parent.LeftAxis.MinVal > m_series.Xmin))
                        {
                            m_series.Parent.LeftAxis.MinVal = m_series.Xmin;
                        }

                        if ((m_series.Parent.LeftAxis.nSeries == 0) || (m_series.Parent.LeftAxis.MaxVal < m_series.Xmax))
                        {
                            m_series.Parent.LeftAxis.MaxVal = m_series.Xmax;
                        }

                        if (m_series.Parent.LeftAxis.nSeries == 0)
                            m_series.Parent.LeftAxis.nSeries = 1;

                        if (!m_series.Parent.LeftAxis.Title.Visible)
                            m_series.Parent.LeftAxis.Title.Visible = true;
                    }
                }
            }
        }

        private void rdbRight_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.XDockType = DockStyle.Right;
                    if (m_series.Parent.RightAxis.AutoScale)
                    {
                        if ((m_series.Parent.RightAxis.nSeries == 0) || (m_series.Parent.RightAxis.MinVal > m_series.Ymin))
                        {
                            m_series.Parent.RightAxis.MinVal = m_series.Ymin;
                        }

                        if ((m_series.Parent.RightAxis.nSeries == 0) || (m_series.Parent.RightAxis.MaxVal < m_series.Ymax))
                        {
                            m_series.Parent.RightAxis.MaxVal = m_series.Ymax;
                        }

                        // An axis with no counted series is given a count of 1, so later series
                        // widen its range instead of replacing it.
                        if (m_series.Parent.RightAxis.nSeries == 0)
                            m_series.Parent.RightAxis.nSeries = 1;

                        if (!m_series.Parent.RightAxis.Title.Visible)
                            m_series.Parent.RightAxis.Title.Visible = true;
                    }

                } // if
            } // for
        } // func

        // -999
        private void tbxInvalid_TextChanged(object sender, EventArgs e)
        {
            // Writes the flag only when the text parses, so intermediate typing such as "-" keeps
            // the previous value until "-9" is complete.
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    float flag = -999;
                    bool result = float.TryParse(tbxInvalid.Text, out flag);
                    if (result) { m_series.InvalidFlag = flag; }
                }
            }
        }

        #endregion

        /// <summary>
        /// Renames every selected series to the same text as the user types, then rebinds so the
        /// list shows the new titles.
        /// </summary>
        private void txtTitle_TextChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.Title = txtTitle.Text;
                }
            }

            // Selection is saved before rebinding and restored after it, because rebinding clears
            // it.
            int[] _nindex = new int[lbxSeries.SelectedIndices.Count];
            for (int i = 0; i < _nindex.Length; i++) { _nindex[i] = lbxSeries.SelectedIndices[i]; }
            lbxSeries.DataSource = null;
            lbxSeries.DataSource = m_listseries;

            lbxSeries.ClearSelected();
            lbxSeries.SelectionMode = SelectionMode.MultiExtended;
            // Reselecting raises SelectedIndexChanged, which sets bloading while InitForm rewrites
            // txtTitle. That stops this handler from running again from inside itself.
            for (int i = 0; i < _nindex.Length; i++) { lbxSeries.SelectedIndices.Add(_nindex[i]); }
        }

        #region Symbol Setting

        /// <summary>
        /// Entry positions matter: index 0 is "None" and index i stands for DashStyle value i - 1,
        /// so "Dot" at index 3 maps to DashStyle.Dot, value 2.
        /// </summary>
        void Init_SeriesStyle()
        {
            cbxLineStyle.Items.Clear();
            cbxLineStyle.Items.Add("None");
            cbxLineStyle.Items.Add("Solid");
            cbxLineStyle.Items.Add("Dash");
            cbxLineStyle.Items.Add("Dot");
            cbxLineStyle.Items.Add("Dash Dot");
            cbxLineStyle.Items.Add("Dash Dot Dot");
            cbxLineColor.ColorChanged += cbxLineColor_ColorChanged;

            // Symbol entries come from the SymbolStyle type, and handlers cast the selected index
            // straight back to SymbolStyle, so list order must follow the enum values.
            cboType.DataSource = Utilities.GetDescriptionOfType(typeof(SymbolStyle));
            cbxFill.ColorChanged += cbxFill_ColorChanged;
            cbxOutline.ColorChanged += cbxFill_ColorChanged;
        }

        /// <summary>
        /// The parameter hides the m_series field. Null symbols or pens leave the matching controls
        /// unchanged.
        /// </summary>
        void SymSetting(ChartSeries m_series)
        {
            if (m_series.Symbol != null)
            {
                Symbol = m_series.Symbol;
            }
            if (m_series.LineStyle != null) { Style = m_series.LineStyle; }
        }

        /// <summary>
        /// Enabling the count box and its label runs even during loading, so the controls always
        /// match the checkbox. Only the series update is skipped.
        /// </summary>
        private void chkSkipSymb_CheckedChanged(object sender, EventArgs e)
        {
            nudSkipSymb.Enabled = chkSkipSymb.Checked;
            label5.Enabled = chkSkipSymb.Checked;

            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.IsSkipSymb = chkSkipSymb.Checked;
                }
            }
        }

        private void nudSkipSymb_ValueChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    // The count is written as a whole number of points to skip between drawn
                    // symbols.
                    m_series.SkipPoints = (int)nudSkipSymb.Value;
                }
            }
        }

        private void cbxFill_ColorChanged(object sender, EventArgs e)
        {
            // The symbol list previews are drawn with the current fill colour, so it is redrawn.
            cboType.Invalidate();

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];

                if (m_series != null)
                {
                    m_series.Symbol.FillColor = cbxFill.Color;
                }
            }
        }

        private void cbxOutline_ColorChanged(object sender, EventArgs e)
        {
            // Invalidated so the symbol previews redraw with the new outline colour.
            cboType.Invalidate();

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];

                if (m_series != null)
                {
                    m_series.Symbol.Outline.Color = cbxOutline.Color;
                }
            }
        }

        private void cbxLineColor_ColorChanged(object sender, EventArgs e)
        {
            // Invalidated so the line-style previews redraw in the new colour.
            cbxLineStyle.Invalidate();

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];

                if (m_series != null)
                {
                    m_series.LineStyle.Color = cbxLineColor.Color;
                }
            }
        }

        private void nudLineWidth_ValueChanged(object sender, EventArgs e)
        {
            cbxLineStyle.Invalidate();

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];

                if (m_series != null)
                {
                    m_series.LineStyle.Width = (float)nudLineWidth.Value;
                }
            }
        }

        private void cbxLineStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbxLineStyle.Invalidate();

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];

                if (m_series != null)
                {
                    // The listbox index is shifted by one for the leading "None" entry: "Dash" at
                    // index 2 becomes DashStyle value 1.
                    m_series.LineStyle.DashStyle = (DashStyle)(cbxLineStyle.SelectedIndex-1);
                }
            }
        }

        /// <summary>
        /// The setter loads a symbol's size, outline, fill and style into the symbol controls. The
        /// getter writes the controls back into m_symbol.
        /// </summary>
        public SymbolObject Symbol
        {
            set
            {
                if (value != null)
                {
                    m_symbol = value;

                    nudSize.Value = (decimal)m_symbol.Size;
                    nudOutline.Value = (decimal)m_symbol.Outline.Width;

                    cbxFill.Color = m_symbol.FillColor;
                    cbxOutline.Color = m_symbol.Outline.Color;

                    // Relies on the SymbolStyle list order matching the enum values.
                    cboType.SelectedIndex = (int)m_symbol.Style;
                    cboType.Invalidate();
                }
            }
            get
            {
                m_symbol.Style = (SymbolStyle)cboType.SelectedIndex;
                m_symbol.Size = (float)nudSize.Value;

                m_symbol.Outline.Color = cbxOutline.Color;
                m_symbol.Outline.Width = (float)nudOutline.Value;
                m_symbol.FillColor = cbxFill.Color;

                // A symbol counts as shown only when its size is non-zero and its style is not
                // None.
                m_series.ShowSymbol = !((m_series.Symbol.Size == 0) || (m_series.Symbol.Style == SymbolStyle.None));

                return m_symbol;
            }
        }

        public Pen Style
        {
            get
            {
                m_pen.Color = cbxLineColor.Color;
                m_pen.DashStyle = (DashStyle)cbxLineStyle.SelectedIndex;
                m_pen.Width = (float)nudLineWidth.Value;

                m_series.ShowLine = !((m_series.Width == 0) || (cbxLineStyle.SelectedIndex == 0));

                return m_pen;
            }
            set
            {
                if (value != null)
                {
                    m_pen = value;
                    cbxLineColor.Color = m_pen.Color;
                    // Adds one to skip the "None" entry, so DashStyle.Solid, value 0, selects
                    // "Solid" at index 1.
                    cbxLineStyle.SelectedIndex = (int)m_pen.DashStyle + 1;
                    // NumericUpDown throws if the width exceeds its Maximum of 10 set in the
                    // designer.
                    nudLineWidth.Value = (decimal)m_pen.Width;

                }
            }
        }

        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];

                if (m_series != null)
                {
                    m_series.Symbol.Style = (SymbolStyle)cboType.SelectedIndex;

                    // Keeps ShowSymbol in step: choosing None, or a size of 0, switches symbols
                    // off for each selected series.
                    m_series.ShowSymbol = !((m_series.Symbol.Size == 0) || (m_series.Symbol.Style == SymbolStyle.None));
                }
            }
        }

        private void cbxFill_Load(object sender, EventArgs e)
        {
        }

        private void nudSize_ValueChanged(object sender, EventArgs e)
        {
            cboType.Invalidate();

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];

                if (m_series != null)
                {
                    // Size 0 also turns ShowSymbol off, as in the style handler.
                    m_series.Symbol.Size = (float)nudSize.Value;

                    m_series.ShowSymbol = !((m_series.Symbol.Size == 0) || (m_series.Symbol.Style == SymbolStyle.None));
                }
            }
        }

        private void nudOutline_ValueChanged(object sender, EventArgs e)
        {
            cboType.Invalidate();

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];

                if (m_series != null)
                {
                    m_series.Symbol.Outline.Width = (float)nudOutline.Value;
                }
            }
        }

        private void cbxOutline_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Owner-draws each symbol entry: a preview shape in the current fill and outline, then the
        /// entry text.
        /// </summary>
        private void cboType_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
            if (e.Index < 0) { return; }
            e.DrawBackground();

            Rectangle rc = e.Bounds;

            float wid = (float)nudSize.Value;
            SolidBrush br = new SolidBrush(cbxFill.Color);
            // Caps the preview at 20 pixels and the outline at 5, so large settings still fit in a
            // list row.
            wid = wid > 20 ? 20 : wid;
            float owid = nudOutline.Value > 5 ? 5 : (float)nudOutline.Value;
            SymbolShape.DrawShape(e.Graphics, new Pen(cbxOutline.Color, owid), br, index, rc.Left + wid / 2, rc.Top + wid / 2, wid);

            ComboBox combobox1 = (ComboBox)sender;
            // Text starts past the preview. With size 9, it is drawn at Left + 2 * (9 + 1) = Left
            // + 20.
            e.Graphics.DrawString(combobox1.Items[e.Index].ToString(), e.Font,
                new SolidBrush(e.ForeColor), e.Bounds.Left + 2 * ((int)wid + 1), e.Bounds.Top + 2);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Owner-draws each line-style entry: a sample line in the left half of the row and the
        /// entry name in the right half.
        /// </summary>
        private void cbxLineStyle_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
            if (index < 0) { return; }

            Rectangle rc = e.Bounds;

            // With a row 235 pixels wide, mid is 117: the sample runs from Left + 2 to 117 and the
            // text is drawn from 117.
            int mid = e.Bounds.Width / 2;

            int mmid = rc.Top + rc.Height / 2;

            rc.Width = mid;
            ComboBox combobox1 = (ComboBox)sender;
            e.DrawBackground();
            // Entry 0 is "None" and draws no sample. Other entries use DashStyle index - 1 with
            // the current colour and width.
            if (index > 0)
            {
                Pen pen = new Pen(cbxLineColor.Color, 1f);
                pen.Width = (float)nudLineWidth.Value;
                pen.DashStyle = (DashStyle)(index - 1);

                e.Graphics.DrawLine(pen, rc.Left + 2, mmid, mid, mmid);
            }
            rc.Offset(mid, 0);

            e.Graphics.DrawString(combobox1.Items[index].ToString(), combobox1.Font, Brushes.Black, rc);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// The line checkbox writes straight to ShowLine on every selected series.
        /// </summary>
        private void chkShowLine_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.ShowLine = chkShowLine.Checked;
                }
            }
        }

        private void chkShowSymbols_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.ShowSymbol = chkShowSymbols.Checked;
                }
            }
        }

        private void cbxLineColor_Load(object sender, EventArgs e)
        {
        }

        #endregion

        private void btnFilter_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sets the box-whisker option on every selected series.
        /// </summary>
        private void chkBoxWhisker_CheckedChanged(object sender, EventArgs e)
        {
            if (bloading) { return; }

            for (int i = 0; i < lbxSeries.SelectedIndices.Count; i++)
            {
                m_series = m_listseries[lbxSeries.SelectedIndices[i]];
                if (m_series != null)
                {
                    m_series.isBoxW2 = chkBoxWhisker.Checked;
                }
            }
        }
    } // Class 
} // Namespace
