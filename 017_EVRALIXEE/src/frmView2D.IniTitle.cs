/*
 * Lets the 2DH view delete a polyline from an editable overlay layer near a point, capture its
 * OpenGL control as a bitmap, and read or write its layout in an ini file through
 * LayoutSerializer. It also builds the window title from the model's run ID and the span of its
 * output times. The deletion redraws the control only when something was actually removed.
 */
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

            // Only the first editable overlay layer found is searched. The loop stops there
            // whether or not anything was removed.
            foreach (Layer layer in m_layers.Layers)
            {
                if (layer is OverlayLayer)
                {
                    OverlayLayer overlay = layer as OverlayLayer;
                    if (overlay.IsEditable)
                    {
                        // The selection tolerance is converted through m_viewer.Distance before
                        // RemoveNear uses it. The control is repainted only when RemoveNear
                        // returns true.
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
            // Without a border, the plain capture at the requested size is returned. Otherwise it
            // is drawn onto a print of the whole window.
            if (!border) return capImage;
            
            // add a border on the background and place the graph to the lower middle area.
            System.Drawing.Bitmap image = WinCapture.PrintWindow(this.Handle);
            using (var g = System.Drawing.Graphics.FromImage(image))
            {
                // The capture is centred horizontally and placed three quarters of the way down
                // the free vertical space. For example, an 800x600 window with a 400x300 capture
                // gives x=200, y=225.
                g.DrawImage(capImage, (image.Width - capImage.Width) / 2f, (image.Height - capImage.Height) * 3 / 4f);
            }
            return image;
        }
        #endregion
        public void WriteIniFile(StreamWriter fo, string Section, int type = (int)INI_TYPES.ALL)
        {
            // The layout is written by the serializer that LoadIniFile reads it back with.
            LayoutSerializer.WriteIniFile(fo, Section, type);
        }

        public void ReadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true, bool loadTitle = false)
        {
            // Read with the serializer that wrote the layout.
            LayoutSerializer.ReadIniFile(fi, section, isLocation, isShow, loadTitle);
        }

        private void UpdateFormTitle()
        {
            timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);
            var times = m_model.Results.Times;
            var run_id = m_model.RunID;
            var tDate = m_model.Timing.DateBase;
            var hasTimes = times != null && times.Length > 0;
            // With no output times, the title says so. A Julian time array shows the raw first and
            // last values. Otherwise the values are added as days to DateBase, so a base of
            // 2000-01-01 00:00 and a first time of 1.5 gives 2000-01-02 12:00:00.
            this.Text = !hasTimes ? "2DH View (" + run_id + ") - no Output result"
                : timeControl1.TimeArray.IsJulian ? $"2DH View ({run_id}, {times[0]} to {times[^1]})"
                : $"2DH View ({run_id}, {tDate.AddDays(times[0]):yyyy-MM-dd HH:mm:ss} to {tDate.AddDays(times[^1]):yyyy-MM-dd HH:mm:ss})";
        }
    }
}
