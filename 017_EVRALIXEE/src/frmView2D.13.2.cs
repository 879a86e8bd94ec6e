using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using Microsoft.VisualBasic;
using EVRALIX.EFDC;
using OpenTK.Mathematics;
using EVRALIX.Common.OpenGL;
using Matrix4 = OpenTK.Mathematics.Matrix4;
using EVRALIX.Interfaces;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;
namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        // delete a polyline at pt
        private void DeletePolylineAt(Point3D pt)
        {

            // Only the first editable overlay layer is searched. The loop stops there whether or
            // not anything was removed, so later editable overlays are never touched.
            foreach (Layer layer in m_layers.Layers)
            {
                if (layer is OverlayLayer)
                {
                    OverlayLayer overlay = layer as OverlayLayer;
                    if (overlay.IsEditable)
                    {
                        if (overlay.RemoveNear(pt, m_viewer.Distance(m_sel_tol, _fromViewer)))
                        {
                            glControl1.Invalidate();
                        }
                        break;
                    }
                }
            }
        }

        # region measurement
        /// <summary>
        /// Gets bitmap.
        /// </summary>
        /// <param name="size">size</param>
        /// <param name="border">flag for overlay border</param>
        public System.Drawing.Bitmap GetBitmap(Size? size, bool border = false)
        {
            var capture = new ControlsCapture(glControl1);
            var capImage = capture.Capture(size);
            if (!border) return capImage;
            
            // add a border on the background and place the graph to the lower middle area.
            System.Drawing.Bitmap image = WinCapture.PrintWindow(this.Handle);
            using (var g = System.Drawing.Graphics.FromImage(image))
            {
                // The capture is centred across the window and placed three-quarters of the way
                // down the free vertical space. For example, with a 1000-pixel-high window and an
                // 800-pixel capture, the top edge sits at y=150.
                g.DrawImage(capImage, (image.Width - capImage.Width) / 2f, (image.Height - capImage.Height) * 3 / 4f);
            }
            return image;
        }
        #endregion
        public void WriteIniFile(StreamWriter fo, string Section, int type = (int)INI_TYPES.ALL)
        {
            // The projection is written first so ReadIniFile can check it before applying any
            // viewer bounds.
            fo.WriteLine("[{0}]", Section);

            //save the projection
            if (_viewCoordSys != null)
            {
                fo.WriteLine("Projection={0}", _viewCoordSys.WKT);
            }

            // INI_TYPES.ALL writes every group. SETTING and LAYERS each write only their own
            // blocks.
            if (type == (int)INI_TYPES.ALL || type == (int)INI_TYPES.SETTING)
            {
                IniWriter.WriteControl(fo, "Form", this);
                fo.WriteLine("Form.WindowState={0}", (int)this.WindowState);
                IniWriter.WriteControl(fo, "LayerControl", layerControl1);
            }

            if (type == (int)INI_TYPES.ALL || type == (int)INI_TYPES.LAYERS)
            {
                IniWriter.WriteControl(fo, "Layers", layerControl1);
                fo.WriteLine("Layers.Count={0}", m_layers.Count);
            }

            if (type == (int)INI_TYPES.ALL || type == (int)INI_TYPES.SETTING)
            {
                IniWriter.WriteControl(fo, "Legend", m_legend);
                m_legend.WriteIniFile(fo, "Legend");

                IniWriter.WriteControl(fo, "Compass", m_compass);
                IniWriter.WriteControl(fo, "ScaleBar", m_scalebar);
                IniWriter.WriteControl(fo, "EditCell", objEditCell);
                IniWriter.WriteControl(fo, "CopyCell", plCopyCell);
                fo.WriteLine("TimeFrameCount={0}", m_frames.Count);
                fo.WriteLine("RoseCount={0}", m_roseHost.Frames.Count);
                IniWriter.WriteControl(fo, "CellInfo", lblCellInfo);

                if (m_viewer != null)
                {
                    m_viewer.WriteIniFile(fo, Section);
                }

                if (m_selection != null)
                {
                    var cell = m_selection.AsGridCell();
                    // -1 is written when the selection is not a single grid cell. ReadIniFile
                    // treats -1 as no saved cell.
                    var id_cell = (cell == null) ? -1 : cell.ID;
                    fo.WriteLine("SelectCell.ID={0}", id_cell);
                }

                if (m_compass != null)
                {
                    m_compass.WriteIniFile(fo, Section + ".Compass");
                }
                if (m_scalebar != null)
                {
                    m_scalebar.WriteIniFile(fo, Section + ".ScaleBar");
                }
            }

            if (type == (int)INI_TYPES.ALL || type == (int)INI_TYPES.LAYERS)
            {
                this.layerControl1.Layers.WriteIniFile(fo, Section);
            }

            if (type == (int)INI_TYPES.ALL || type == (int)INI_TYPES.SETTING)
            {
                for (int i = 0; i < m_frames.Count; i++)
                {
                    // Frame and rose sections are numbered from 1 and written in list order.
                    m_frames[i].WriteIniFile(fo, Section + $".TimeFrame_{i + 1}");
                    IniWriter.WriteControl(fo, "", m_frames[i]);
                }

                for (int i = 0; i < m_roseHost.Frames.Count; i++)
                {
                    m_roseHost.Frames[i].WriteIniFile(fo, Section + $".Rose_{i + 1}");
                    IniWriter.WriteControl(fo, "", m_roseHost.Frames[i]);
                }
            }

            this.timeControl1.TimeArray.WriteIniFile(fo, $"{Section}.TimeFormat");
        }

        public void ReadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true, bool loadTitle = false)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                this.m_viewer.LoadTitle = loadTitle;

                string cat = "";
                //check if projection string match with the setting file.
                _spatialRef = _viewCoordSys != null;
                var s1 = fi.ReadString(section, "Projection", "");
                var s2 = _viewCoordSys?.WKT ?? string.Empty;
                // Saved viewer bounds are restored only if the stored projection matches the
                // current one. Trimming and case are ignored when comparing. If no projection is
                // stored and the view has none, the two empty strings match.
                var isSame = string.Equals(s1.Trim(), s2.Trim(), StringComparison.OrdinalIgnoreCase);

                //read main form settings
                cat = "Form";
                fi.ReadControl(this, section, cat + ".CTL", isLocation, isShow);
                this.WindowState = (FormWindowState)fi.ReadInteger(section, cat + ".WindowState", (int)FormWindowState.Normal);
                this.Invalidate();

                cat = "LayerControl";
                fi.ReadControl(this.layerControl1, section, cat + ".CTL", true, true);

                if (isSame)
                {
                    m_viewer.ReadIniFile(fi, section);
                }

                //convert to viewer projection
                if (!_spatialRef)
                {
                    // The transform runs even when the viewer settings were not read. In that case
                    // it is applied to the current bounds.
                    m_viewer.Bounds = m_viewer.Bounds.Transform(_toViewer);
                }

                // This must come after the bounds are set, so the view is fitted to the control
                // with the restored extent.
                m_viewer.SetView(this.glControl1.ClientRectangle, false);

                cat = "Legend";
                fi.ReadControl(m_legend, section, cat + ".CTL", true, true);
                m_legend.ReadIniFile(fi, section, cat, false);
                if (m_legend.Visible)
                {
                    m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer);
                    m_legend.Invalidate();
                }

                cat = "Compass";
                fi.ReadControl(m_compass, section, cat + ".CTL", true, true);
                m_compass.ReadIniFile(fi, section + "." + cat);
                if (m_compass.Visible)
                {
                    m_compass.Invalidate();
                }
                m_compass.BringToFront();

                cat = "ScaleBar";
                fi.ReadControl(m_scalebar, section, cat + ".CTL", true, true);
                m_scalebar.ReadIniFile(fi, section + "." + cat);
                if (m_scalebar.Visible)
                {
                    m_scalebar.Invalidate();
                }
                m_scalebar.BringToFront();

                //read time frame
                this.LoadIniTimeFrame(fi, section);

                //read edit cell
                cat = "EditCell";
                fi.ReadControl(this.objEditCell, section, cat + ".CTL", true, true);
                if (this.objEditCell.Visible)
                {
                    objEditCell.Invalidate();
                }

                cat = "CopyCell";
                fi.ReadControl(plCopyCell, section, cat + ".CTL", true, true);
                if (plCopyCell.Visible)
                {
                    plCopyCell.Invalidate();
                }

                //read cell info
                cat = "CellInfo";
                fi.ReadControl(this.lblCellInfo, section, cat + ".CTL", true, true);
                // The saved selected cell is restored only if the cell info label is visible. An
                // ID of -1 means no cell was saved, and the label is then hidden.
                if (this.lblCellInfo.Visible)
                {
                    var id_cell = fi.ReadInteger(section, "SelectCell.ID", -1);
                    if (id_cell != -1)
                    {
                        m_selection.Clear(false);
                        // Grid cell IDs are 1-based and the Cells list is 0-based, so ID n sits at
                        // index n-1. An ID of 0 or one past the grid size throws, and the catch
                        // below reports it as a failed settings read.
                        var cell = m_model.Grid.Cells[id_cell - 1];
                        m_selection.Add(cell);
                        GetCellInfo(true);
                        lblCellInfo.Invalidate();
                    }
                    else
                    {
                        lblCellInfo.Visible = false;
                    }
                }

                this.timeControl1.TimeArray.ReadIniFile(fi, $"{section}.TimeFormat", "");

                ReDraw();
                Cursor = Cursors.Default;
            }
            catch (Exception e)
            {
                // Any failure while reading resets the cursor and shows a message. Settings
                // applied before the failure stay in effect.
                Cursor = Cursors.Default;
                DialogService.Show("Failed to read setting file. " + e.Message);
            }
        }

        private void UpdateFormTitle()
        {
            // The base date must be set before the time array is read. The IsJulian branch below
            // uses it.
            timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);
            var times = m_model.Results.Times;
            var run_id = m_model.RunID;
            var tDate = m_model.Timing.DateBase;
            var hasTimes = times != null && times.Length > 0;
            // Output times are day offsets from the base date. Julian output shows them as raw
            // numbers. Otherwise the first and last offsets are added to the base date and shown
            // as dates.
            this.Text = !hasTimes ? "2DH View (" + run_id + ") - no Output result"
                : timeControl1.TimeArray.IsJulian ? $"2DH View ({run_id}, {times[0]} to {times[^1]})"
                : $"2DH View ({run_id}, {tDate.AddDays(times[0]):yyyy-MM-dd HH:mm:ss} to {tDate.AddDays(times[^1]):yyyy-MM-dd HH:mm:ss})";
        }
    }
}
