using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.EE;
using EVRALIX.EFDC;

namespace EVRALIX
{
    /// <summary>
    /// Calibration window of the vertical profiles and cruise profiles: one page per station, each
    /// page a MultiChart (MTChart, nRows x nCols profile charts) in place of the single chart of the
    /// time-series window. CalVP holds one stored layout per station, indexed by GroupIdx. The
    /// calibration code plots a page on OnPlotNextPage, OnPlotPrevPage, OncurPage and OncurStation
    /// (raised after GroupIdx changed), and the main window follows the page on OnshowcurPage.
    /// </summary>
    public class frmPlotCalibVP : frmPlotEEChart
    {
        /// <summary>The kinds of line of a cruise plot (Cruise.TypePlot).</summary>
        public enum LineType
        {
            CROSS_SECTION = 1,
            VERTICAL_PROFILE = 2
        }

        public event EventHandler OnPlotPrev;
        public event EventHandler OnPlotNext;
        public event EventHandler OnPlotPrevPage;
        public event EventHandler OnPlotNextPage;
        public event EventHandler OncurPage;
        public event EventHandler OnshowcurPage;
        public event EventHandler OnPlotLoad;
        public event EventHandler OnPlotSave;
        public event EventHandler OnApply;
        public new event EventHandler OnLayout;
        public event EventHandler OnReset;

        public ComparisonType Calitype = ComparisonType.VP;
        public List<MultiChart> CalVP = new List<MultiChart>();
        /// <summary>The layout read for all stations at once, when the layout file holds one.</summary>
        public MultiChart SharedLayout;
        /// <summary>Load options of a layout: by series, the series, the legend.</summary>
        public bool[] LayoutOpts = new bool[3];
        public bool ShowCruise;
        /// <summary>Set by the calibration plots when the window pages through stations (as frmPlotCalibTS's).</summary>
        public bool ShowPage;
        public bool ShowSeries = true;
        public string FileName = "";
        public int SeriesIdx;
        public int nSeries;
        public int SettingOpt;
        public bool isClosing;

        public frmPlotCalibVP(Form parent, Model model)
            : base(parent, model)
        {
            // The multi-chart takes the place of the single chart, so what the base window does
            // to its chart (drawing, legend, export) acts on the profile pages.
            MultiChart mt = new MultiChart { Dock = EEChart1.Dock, Location = EEChart1.Location, Size = EEChart1.Size, Anchor = EEChart1.Anchor };
            if (model != null)
                mt.DateBase = model.Timing.DateBase;
            Control host = EEChart1.Parent;
            if (host != null)
            {
                int z = host.Controls.GetChildIndex(EEChart1);
                host.Controls.Remove(EEChart1);
                host.Controls.Add(mt);
                host.Controls.SetChildIndex(mt, z);
            }
            EFDC_Chart = mt;
            m_type = ChartType.VerticalProfile;
            btnPreviousSeries.Visible = true;
            btnNextSeries.Visible = true;
            btnAnimation.Visible = false;
            Text = ToString();
        }

        public MultiChart MTChart => EEChart1 as MultiChart;

        /// <summary>The page shown, one-based: the station GroupIdx.</summary>
        public int curPage() => GroupIdx + 1;

        /// <summary>The number of pages: one per station.</summary>
        public int nPages() => Groups == null ? 0 : Groups.Count;

        /// <summary>The main window's data item: the data series settings (the window's Data button).</summary>
        public void btnData_Click(object sender, EventArgs e) => dataSeriesToolStripMenuItem_Click(sender, e);

        /// <summary>The main window's layout item: the calibration applies the stations' layout (OnLayout).</summary>
        public void btnLayout_Click(object sender, EventArgs e) => OnLayout?.Invoke(this, e);

        // The main window's move items slide every profile chart of the page.
        public void MoveLeft() { foreach (EFDCChart chart in MTChart.ListCharts) MoveLeft(chart); }
        public void MoveRight() { foreach (EFDCChart chart in MTChart.ListCharts) MoveRight(chart); }
        public void MoveUp() { foreach (EFDCChart chart in MTChart.ListCharts) MoveUp(chart); }
        public void MoveDown() { foreach (EFDCChart chart in MTChart.ListCharts) MoveDown(chart); }

        private void PageChanged(EventHandler plot, EventArgs e)
        {
            plot?.Invoke(this, e);
            UpdateCurStation(GroupIdx);
            UpdateCurPage(curPage());
            OnshowcurPage?.Invoke(this, e);
        }

        private void StoreLayout()
        {
            if (GroupIdx >= 0 && GroupIdx < CalVP.Count && MTChart.ListCharts.Count > 0)
            {
                CalVP[GroupIdx].SetSetting(MTChart, MTChart.ListCharts.Count, true, true, false, true);
                CalVP[GroupIdx].IsSettingLoaded = true;
            }
        }

        public override void btnNextSeries_Click(object sender, EventArgs e)
        {
            if (Groups == null || Groups.Count == 0) return;
            StoreLayout();
            // Past the last station the plot wraps to the first.
            GroupIdx = GroupIdx + 1 > Groups.Count - 1 ? 0 : GroupIdx + 1;
            PageChanged(OnPlotNextPage, e);
        }

        public override void btnPreviousSeries_Click(object sender, EventArgs e)
        {
            if (Groups == null || Groups.Count == 0) return;
            StoreLayout();
            GroupIdx = GroupIdx - 1 < 0 ? Groups.Count - 1 : GroupIdx - 1;
            PageChanged(OnPlotPrevPage, e);
        }

        public override void btnNextStation_Click(object sender, EventArgs e)
        {
            if (Groups == null || Groups.Count == 0) return;
            StoreLayout();
            GroupIdx = Math.Min(GroupIdx + 1, Groups.Count - 1);
            PageChanged(OnPlotNextPage, e);
        }

        public override void btnPreviousStation_Click(object sender, EventArgs e)
        {
            if (Groups == null || Groups.Count == 0) return;
            StoreLayout();
            GroupIdx = Math.Max(GroupIdx - 1, 0);
            PageChanged(OnPlotPrevPage, e);
        }

        public override void btnNextInterval_Click(object sender, EventArgs e)
        {
            if (SeriesIdx < nSeries - 1) SeriesIdx++;
            OnPlotNext?.Invoke(this, e);
            MTChart.Invalidate();
        }

        public override void btnPreviousInterval_Click(object sender, EventArgs e)
        {
            if (SeriesIdx > 0) SeriesIdx--;
            OnPlotPrev?.Invoke(this, e);
            MTChart.Invalidate();
        }

        /// <summary>The page box is one-based; text that is no page number keeps the page in range.</summary>
        public override void txtCurPage_Leave(object sender, EventArgs e)
        {
            if (Groups == null || Groups.Count == 0) return;
            int.TryParse(txtCurPage.Text, out int page);
            StoreLayout();
            GroupIdx = Math.Max(0, Math.Min(Groups.Count - 1, page - 1));
            PageChanged(OncurPage, e);
        }

        public override void btnApplyStyle_Click(object sender, EventArgs e)
        {
            StoreLayout();
            MTChart.IsChanged = true;
            OnApply?.Invoke(this, e);
            OnLayout?.Invoke(this, e);
        }

        public override void saveLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StoreLayout();
            OnPlotSave?.Invoke(this, e);
        }

        public override void loadLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnPlotLoad?.Invoke(this, e);
            RemovePicComments();
            MTChart.Invalidate();
            picLegend.Invalidate();
            InitPicComments();
        }

        protected override void frmPlotEEChart_FormClosed(object sender, FormClosedEventArgs e)
        {
            StoreLayout();
            isClosing = true;
            if (m_model != null && m_model.Calibration.isUseLayout && MTChart.IsChanged
                && EVRALIX.Common.SystemHelpers.DialogService.Show("The Plot settings will be lost before closing window. Do you want to save these settings to file?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                OnPlotSave?.Invoke(this, e);
            if (SettingOpt < 0) OnReset?.Invoke(this, e);
        }

        /// <summary>Takes the date base of the model into every profile chart.</summary>
        public void ChangeBaseDate(Model model)
        {
            if (model == null) return;
            m_model = model;
            MTChart.DateBase = model.Timing.DateBase;
            foreach (EFDCChart chart in MTChart.ListCharts)
                chart.DateBase = model.Timing.DateBase;
            UpdateTicks();
        }

        public void UpdateTicks()
        {
            foreach (EFDCChart chart in MTChart.ListCharts)
            {
                chart.LeftAxis.UpdateTicks();
                chart.RightAxis.UpdateTicks();
                chart.BottomAxis.UpdateTicks();
                chart.TopAxis.UpdateTicks();
            }
            MTChart.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>Writes the page as a picture; the file's extension gives the format (png when it names none known).</summary>
        public void ExportImage(string fileName, bool showError, bool isTransparent = false)
        {
            try
            {
                Size size = new Size(Math.Max(1, MTChart.Width), Math.Max(1, MTChart.Height));
                using (Bitmap bmp = new Bitmap(size.Width, size.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(isTransparent ? Color.Transparent : Color.White);
                        MTChart.Draw(g, new RectangleF(0, 0, size.Width, size.Height), true);
                    }
                    bmp.Save(fileName, ImageFormatOf(fileName));
                }
            }
            catch (Exception ex)
            {
                if (showError) EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message);
            }
        }

        /// <summary>Writes the page as a vector graphic (metafile).</summary>
        public void ExportGraphic(string fileName, bool showError)
        {
            CreateMetafile(fileName, false, showError)?.Dispose();
        }

        private static ImageFormat ImageFormatOf(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg": return ImageFormat.Jpeg;
                case ".bmp": return ImageFormat.Bmp;
                case ".gif": return ImageFormat.Gif;
                case ".tif":
                case ".tiff": return ImageFormat.Tiff;
                default: return ImageFormat.Png;
            }
        }

        public override string ToString()
        {
            // For example "Vertical Profiles (R1). Station: 2/5".
            string title = "Vertical Profiles" + (m_model != null ? " (" + m_model.RunID + ")" : "");
            if (Groups != null && Groups.Count > 1)
                title += string.Format(". Station: {0}/{1}", GroupIdx + 1, Groups.Count);
            return title;
        }
    }
}
