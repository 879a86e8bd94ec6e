/*
 * Lets the user edit a list of XY points in a grid and shows them as a line plot beside it. The
 * constructor parses a string of "x,y" pairs separated by ';' into the grid and into m_data, the
 * list every handler reads or rebuilds. Grid edits and key presses rebuild m_data from the cells
 * and repaint panelDraw. Each repaint maps the points onto a fixed grid of five divisions per axis
 * through Update, XCoord and YCoord. On OK the points are written back in the same "x,y;x,y" form
 * to Result, and ExportImage saves the panel as a PNG.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmXYEdit : Form
    {
        private string m_input;
        /// <summary>
        /// Points currently plotted; stays null when the form opens with empty input until a cell
        /// edit or key press rebuilds it.
        /// </summary>
        private List<Point3D> m_data;
        /// <summary>
        /// Number of grid divisions per axis, not data spans; PlotData resets m_xrange to 5 on
        /// every paint.
        /// </summary>
        private float m_xrange = 5, m_yrange = 5;
        /// <summary>
        /// Holds the size of the last label measured by Update; the five-argument PlotData reuses
        /// its height to place the X title.
        /// </summary>
        private SizeF m_size;
        /// <summary>
        /// Plot margins and inner size in pixels, recomputed by Update from the panel rectangle on
        /// each paint.
        /// </summary>
        private float m_left;
        private float m_top;
        private float m_right;
        private float m_bottom;
        private float m_width;
        private float m_height;
        private float m_xoffset;
        private float m_yoffset;
        /// <summary>
        /// Pixels per grid division; m_yscale is negative so that larger values are drawn higher on
        /// the panel.
        /// </summary>
        private float m_xscale = 1;
        private float m_yscale = 1;
        /// <summary>
        /// Number of blank rows offered when the form opens with no input.
        /// </summary>
        private const int m_max_rows = 30;
        private EFDC.Model m_model;

        /// <summary>
        /// Built by btnOK_Click by appending to it, so it holds "" until OK is pressed with data.
        /// </summary>
        private string m_result = "";
        /// <summary>
        /// Only used to extend the window title.
        /// </summary>
        private string m_param = "";

        public string Result
        {
            get
            {
                return m_result;
            }
            set
            {
                m_result = value;
            }
        }

        /// <summary>
        /// Setting this list does not rebind the grid or repaint the plot.
        /// </summary>
        public List<Point3D> Data
        {
            get
            {
                return m_data;
            }
            set
            {
                m_data = value;

            }
        }

        /// <summary>
        /// Each ';'-separated entry of input is expected as "x,y"; for "1,2;3,4" the grid gets two
        /// rows and m_data gets the points (1,2) and (3,4).
        /// </summary>
        public frmXYEdit(EFDC.Model model, string input, string param)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            
            m_model = model;
            m_input = input;
            m_param = param;
            dgvData.Rows.Clear();
            if (!string.IsNullOrEmpty(m_input))
            {
                // Rows are created first so that the loop below can index Rows[i] directly.
                string[] str = m_input.Split(';');
                for (int z = 0; z < str.Length; z++)
                {
                    dgvData.Rows.Add();
                }

                m_data = new List<Point3D>();
                for (int i = 0; i < str.Length; i++)
                {
                    Point3D p = new Point3D();
                    string[] xy = str[i].Split(',');
                    // ParseDblSafe is given the point's current value as the fallback, so a
                    // coordinate that does not parse keeps Point3D's default.
                    p.X = Utilities.ParseDblSafe(xy[0], p.X);
                    p.Y = Utilities.ParseDblSafe(xy[1], p.Y);
                    // The grid shows the raw text as typed in the input, not the parsed numbers.
                    dgvData.Rows[i].Cells[0].Value = xy[0];
                    dgvData.Rows[i].Cells[1].Value = xy[1];
                    m_data.Add(p);
                }
                panelDraw.Invalidate();
            }
            else
            {
                // Empty input leaves m_data null, so nothing is plotted until a later edit or key
                // press builds it.
                for (int z = 0; z < m_max_rows; z++)
                {
                    dgvData.Rows.Add();
                }
            }
            if (!string.IsNullOrEmpty(param))
            {
                this.Text = string.Format("XY Data Editing Tool: {0}", param);
            }

        }
        /// <summary>
        /// Rewrites the grid from m_data; the cells then hold the numbers themselves rather than
        /// the text they came from.
        /// </summary>
        private void BindGridData()
        {
            if(m_data.Count ==0)
            {
                dgvData.Rows.Clear();
                return;
            }
            // Setting RowCount trims or extends the grid so that row i always matches m_data[i].
            dgvData.RowCount = m_data.Count;
            for (int i = 0; i < m_data.Count; i++)
            {
                dgvData.Rows[i].Cells[0].Value = m_data[i].X;
                dgvData.Rows[i].Cells[1].Value = m_data[i].Y;

            }
        }

        /// <summary>
        /// Rebuilds m_data from every grid row after an edit and repaints only when at least two
        /// distinct points were read and no cell failed to parse.
        /// </summary>
        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            float x = 0, y = 0;
            int rowError = 0;
            string error;
            string errors = "";
            int validPoints = 0;
            // m_data is replaced before validation, so after an error it still holds the points
            // from the rows that did parse.
            m_data = new List<Point3D>();

            foreach (DataGridViewRow row in dgvData.Rows)
            {
                int errorsInRow = 0;
                error = string.Format("Data point {0}:", row.Index + 1);
                // A null cell skips parsing, so x or y keeps the value read from the previous row
                // (0 for the first); a blank row thus yields a copy of the preceding point, which
                // the Contains test below then checks.
                if (row.Cells[0].Value != null && !float.TryParse(row.Cells[0].Value.ToString(), out x))
                {
                    error += " X is invalid";
                    errorsInRow++;
                }
                if (row.Cells[1].Value != null && !float.TryParse(row.Cells[1].Value.ToString(), out y))
                {
                    error += " Y is invalid";
                    errorsInRow++;
                }
                if (errorsInRow == 0)
                {
                    Point3D p = new Point3D(x, y, 0);
                    // Whether a repeated point is skipped depends on how Point3D compares for
                    // equality.
                    if(!m_data.Contains(p))
                    {
                        m_data.Add(p);
                        validPoints++;
                    }
                }
                else
                {
                    errors = errors + error + "!\n";
                    rowError++;
                }
            }

            // On any invalid cell all row messages are shown in one dialog and the plot is left as
            // it was.
            if (errors != string.Empty)
            {
                Common.SystemHelpers.DialogService.Show(errors);
                return;
            }
            if(validPoints>1)
            {
                panelDraw.Invalidate();
            }

        }


        /// <summary>
        /// Only m_data is plotted; if it is null or has fewer than two points PlotData draws
        /// nothing.
        /// </summary>
        private void panelDraw_Paint(object sender, PaintEventArgs e)
        {
            PlotData(e.Graphics, e.ClipRectangle, m_data);
        }

        /// <summary>
        /// Derives margins from the width and height of the largest Y and X values formatted to two
        /// decimals, reading m_data rather than a passed list, then sets the scales so that grid
        /// indexes 0 to m_xrange and 0 to m_yrange fill the inner area.
        /// </summary>
        private void Update(Rectangle rect)
        {
            float ymax = m_data.Max(item => (float)item.Y);
            float xmax = m_data.Max(item => (float)item.X);
   
            // Example: a Y label 30 px wide and 15 px high on a 437 by 338 panel gives m_left 34,
            // m_right 30 and m_top 9.5.
            m_size = TextRenderer.MeasureText(ymax.ToString("F2"), Font);
            m_left = m_size.Width + 4;
            m_top = (m_size.Height / 2) + 2;
            m_right = m_size.Width;
            m_size = TextRenderer.MeasureText(xmax.ToString("F2"), Font);
            m_bottom = m_size.Height + 4;
            m_width = rect.Width - m_left - m_right;
            m_height = rect.Height - m_top - m_bottom;

            // Continuing the example with m_xrange 5, m_width 373 gives 74.6 px per division, and
            // XCoord(2) returns 74.6 * 2 + 34 = 183.2.
            m_xscale = m_width / m_xrange;
            m_yscale = -m_height / m_yrange;
            m_xoffset = m_left;
            m_yoffset = rect.Height - m_bottom;
        }

        /// <summary>
        /// Takes a position in grid divisions, not a data value; callers normalise data by the
        /// per-division span first.
        /// </summary>
        private float XCoord(float x)
        {
            return (float)(m_xscale * x + m_xoffset);
        }

        private float YCoord(float y)
        {
            return (float)(m_yscale * y + m_yoffset);

        }

        /// <summary>
        /// Same drawing as the three-argument overload, plus an X title centred under the plot and
        /// a Y title rotated to read bottom to top along the left edge.
        /// </summary>
        private void PlotData(Graphics g, Rectangle rect, List<Point3D> data, string xTitle, string yTitle)
        {

            if (data == null || data.Count < 2)
                return;

            m_xrange = 5;
            float x, y, x1, y1, x2, y2, XLabel, YLabel;

            float xminValue = data.Min(item => (float)item.X);
            float xmaxValue = data.Max(item => (float)item.X);
            float xinc;
            float yminValue = data.Min(item => (float)item.Y);
            float ymaxValue = data.Max(item => (float)item.Y);
            string label;
            SizeF size;

            // Value covered by one division; labels run from the minimum to the maximum in five
            // equal steps.
            xinc = (float)((xmaxValue - xminValue) / m_xrange);
            float yinc = (float)((ymaxValue - yminValue) / m_yrange);

            // Must run before any XCoord or YCoord call, because the margins and scales it sets
            // drive every position below.
            Update(rect);

            Pen dotpen;
            Pen penRed = new Pen(Color.Silver, 1);
            x1 = m_left;
            x2 = (float)(m_left + m_width);
            y1 = m_top;
            y2 = (float)(m_top + m_height);


            //draw interior
            dotpen = new Pen(Color.Gray, 1);
            for (int i = 0; i <= m_xrange; i++)
            {
                XLabel = (float)xminValue + (i * xinc);
                x = XCoord(i);
                // The 8 px shift is applied to grid lines and to the data polyline alike, so the
                // two stay aligned.
                g.DrawLine(dotpen, x + 8, y1, x + 8, y2);
                label = string.Format("{0:F2}", XLabel);
                size = g.MeasureString(label, Font);
                g.DrawString(label, Font, Brushes.Black, x - 14, m_top + m_height + 2);
            }
            for (int i = 0; i <= m_yrange; i++)
            {
                YLabel = (float)yminValue + (i * yinc);
                y = YCoord(i);
                g.DrawLine(dotpen, x1 + 8, y, x2 + 8, y);
                label = string.Format("{0:F2}", YLabel);
                size = g.MeasureString(label, Font);
                g.DrawString(label, Font, Brushes.Black, x1 - size.Width + 8, y - size.Height / 2);
            }

            penRed = new Pen(Color.Blue, 2);
            float xrange = (xmaxValue - xminValue) / (m_xrange);
            float yrange = (ymaxValue - yminValue)/ (m_yrange);
            // A flat series would divide by zero, so its span per division is forced to 1 and
            // every point lands on the bottom grid line.
            if (yrange == 0) yrange = 1;

            // All X values equal would make every normalised X infinite, so drawing stops after
            // the grid and a warning is shown, once for every repaint.
            if (xrange == 0)
            {
                Common.SystemHelpers.DialogService.Show("Bad Scale", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            // Converts a data value to grid divisions: with xmin 0, xmax 10 the span per division
            // is 2, so X = 4 maps to division 2.
            XLabel = (float)(m_data[0].X - xminValue)/xrange;
            YLabel = (float)(m_data[0].Y - yminValue)/yrange;
            x1 = XCoord(XLabel);
            y1 = YCoord(YLabel);
            for (int i = 1; i < data.Count; i++)
            {
                XLabel = (float)(m_data[i].X - xminValue) / xrange;
                YLabel = (float)(m_data[i].Y - yminValue) / yrange;


                x2 = XCoord(XLabel);
                y2 = YCoord(YLabel);
                g.DrawLine(penRed, x1 + 8, y1, x2 + 8, y2);
                x1 = x2;
                y1 = y2;
            }

            // The vertical position uses m_size, which Update last set from the X value label.
            size = g.MeasureString(xTitle, Font);
            g.DrawString(xTitle, Font, Brushes.Black, rect.Left + ((rect.Width - size.Width) / 2), (rect.Top + rect.Height + size.Height - (m_size.Height * 2)) - 8);

            size = g.MeasureString(yTitle, Font);
            RectangleF r = new RectangleF(0, 0, size.Width, size.Height);

            // Moves the origin to 8 px from the left at the panel's vertical middle and rotates it
            // so that the Y title, centred on that origin, reads upward.
            g.TranslateTransform(8, (float)(rect.Y + rect.Height / 2));
            g.RotateTransform(270);
            g.DrawString(yTitle, Font, Brushes.Black, -size.Width / 2, -size.Height / 2);
        }

        /// <summary>
        /// Paint-time plot without axis titles; it is the overload the Paint handler calls.
        /// </summary>
        private void PlotData(Graphics g, Rectangle rect, List<Point3D> data)
        {

            if (data == null || data.Count < 2)
                return;

            m_xrange = 5;
            float x, y, x1, y1, x2, y2, XLabel, YLabel;

            float xminValue = data.Min(item => (float)item.X);
            float xmaxValue = data.Max(item => (float)item.X);
            float xinc;
            float yminValue = data.Min(item => (float)item.Y);
            float ymaxValue = data.Max(item => (float)item.Y);
            string label;
            SizeF size;

            xinc = (float)((xmaxValue - xminValue) / m_xrange);
            float yinc = (float)((ymaxValue - yminValue) / m_yrange);

            Update(rect);

            Pen dotpen;
            Pen penRed = new Pen(Color.Silver, 1);
            x1 = m_left;
            x2 = (float)(m_left + m_width);
            y1 = m_top;
            y2 = (float)(m_top + m_height);


            //draw interior
            dotpen = new Pen(Color.Gray, 1);
            for (int i = 0; i <= m_xrange; i++)
            {
                XLabel = (float)xminValue + (i * xinc);
                x = XCoord(i);
                g.DrawLine(dotpen, x + 8, y1, x + 8, y2);
                label = string.Format("{0:F2}", XLabel);
                size = g.MeasureString(label, Font);
                g.DrawString(label, Font, Brushes.Black, x - 12, m_top + m_height + 2);
            }
            for (int i = 0; i <= m_yrange; i++)
            {
                YLabel = (float)yminValue + (i * yinc);
                y = YCoord(i);
                g.DrawLine(dotpen, x1 + 8, y, x2 + 8, y);
                label = string.Format("{0:F2}", YLabel);
                size = g.MeasureString(label, Font);
                g.DrawString(label, Font, Brushes.Black, x1 - size.Width + 8, y - size.Height / 2);
            }

            penRed = new Pen(Color.Blue, 2);
            // Recomputes the same span per division as yinc and xinc above; these are the divisors
            // for the data points.
            float xrange = (xmaxValue - xminValue) / (m_xrange);
            float yrange = (ymaxValue - yminValue) / (m_yrange);

            if (yrange == 0) yrange = 1;
            if (xrange == 0)
            {
                Common.SystemHelpers.DialogService.Show("Bad Scale", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The polyline reads m_data by index while the loop bound comes from data; the Paint
            // handler passes m_data as data.
            XLabel = (float)(m_data[0].X - xminValue) / xrange;
            YLabel = (float)(m_data[0].Y - yminValue) / yrange;
            x1 = XCoord(XLabel);
            y1 = YCoord(YLabel);
            for (int i = 1; i < data.Count; i++)
            {
                XLabel = (float)(m_data[i].X - xminValue) / xrange;
                YLabel = (float)(m_data[i].Y - yminValue) / yrange;


                x2 = XCoord(XLabel);
                y2 = YCoord(YLabel);
                g.DrawLine(penRed, x1 + 8, y1, x2 + 8, y2);
                x1 = x2;
                y1 = y2;
            }

        }

        /// <summary>
        /// Removes the point whose index matches the row of the first selected cell, ignoring rows
        /// past the end of m_data, then rewrites the grid from m_data.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if(dgvData.SelectedCells.Count >0 && m_data!= null)
            {
                if (dgvData.SelectedCells[0].RowIndex < m_data.Count)
                { 
                    m_data.RemoveAt(dgvData.SelectedCells[0].RowIndex);
                    BindGridData();
                }
            }
        }

        private void btnAddNew_Click(object sender, EventArgs e)
        {
            dgvData.Rows.Add();
        }
        /// <summary>
        /// Reads every row whose two cells are both filled into a new m_data; blank or half-filled
        /// rows are skipped and no duplicates are removed.
        /// </summary>
        private void GetData()
        {
            m_data = new List<Point3D>();
            double parsed;
            for (int i = 0; i < dgvData.RowCount; i++)
            {
                if (dgvData.Rows[i].Cells[0].Value != null && dgvData.Rows[i].Cells[1].Value != null)
                {
                    Point3D p = new Point3D();
                    // A value that fails TryParse leaves that coordinate at Point3D's default
                    // rather than dropping the row.
                    if (double.TryParse(dgvData.Rows[i].Cells[0].Value.ToString(), out parsed))
                    {
                        p.X = Utilities.ParseDblSafe(dgvData.Rows[i].Cells[0].Value.ToString(), p.X);
                    }
                    if (double.TryParse(dgvData.Rows[i].Cells[1].Value.ToString(), out parsed))
                    {
                        p.Y = Utilities.ParseDblSafe(dgvData.Rows[i].Cells[1].Value.ToString(), p.Y);
                    }
                    m_data.Add(p);

                }
            }
        }

        /// <summary>
        /// The button's DialogResult closes the form as OK even when this returns early with no
        /// data, leaving Result empty.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_data == null || m_data.Count == 0)
                return;

            double parsed;
            // Every point except the last is refreshed from grid row i and appended as "x,y;", and
            // a row with an empty cell is left out of the result.
            for (int i = 0; i < m_data.Count-1; i++)
            {
                if (dgvData.Rows[i].Cells[0].Value != null && dgvData.Rows[i].Cells[1].Value != null)
                {
                    if (double.TryParse(dgvData.Rows[i].Cells[0].Value.ToString(), out parsed))
                    {
                        m_data[i].X = Utilities.ParseDblSafe(dgvData.Rows[i].Cells[0].Value.ToString(), m_data[i].X);
                    }
                    if (double.TryParse(dgvData.Rows[i].Cells[1].Value.ToString(), out parsed))
                    {
                        m_data[i].Y = Utilities.ParseDblSafe(dgvData.Rows[i].Cells[1].Value.ToString(), m_data[i].Y);
                    }

                    string temp = string.Format("{0},{1}", m_data[i].X, m_data[i].Y);
                    m_result += string.Format("{0};", temp);
                }
            }


            // The last point is taken from m_data as it stands and written without a trailing ';',
            // so (1,2),(3,4) gives "1,2;3,4", the format the constructor reads.
            m_result+= string.Format("{0},{1}", m_data[m_data.Count - 1].X, m_data[m_data.Count - 1].Y);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes the key to the shared grid helper first, then rebuilds the points from the grid
        /// and repaints on every key press.
        /// </summary>
        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvData);

            GetData();
            panelDraw.Invalidate();
        }
        /// <summary>
        /// Saves the plot panel as a PNG under the model's WorkPath in a "#reports" folder, which
        /// is created first.
        /// </summary>
        public void ExportImage(string filename)
        {
        

            try
            {
                // The caller's name is embedded in a fixed prefix and then made safe for use as a
                // file name.
                string imageFilename = string.Format("HabitatSuitability_curve_{0}.png", filename);
                imageFilename = CommonLib.ToSafeFileName(imageFilename);

                // create output folder for the unique PNG files
                CommonLib.CreateDirectory(Path.Combine(m_model.WorkPath, "#reports\\"));

                // location on disk
                string imageLocation = System.IO.Path.Combine(m_model.WorkPath, "#reports", imageFilename);
                // DrawToBitmap renders the panel's current size, so the image matches what is on
                // screen.
                Bitmap bmp = new Bitmap(panelDraw.Width, panelDraw.Height);
                panelDraw.DrawToBitmap(bmp, new Rectangle(0, 0, panelDraw.Width, panelDraw.Height));
                bmp.Save(imageLocation, ImageFormat.Png);

            }
            catch (Exception ex)
            {
                // Any failure while creating the folder, rendering or saving is passed to the
                // shared error handler instead of being thrown to the caller.
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }

        }
        private void cmdExportImage_Click(object sender, EventArgs e)
        {

        }
    }
}
