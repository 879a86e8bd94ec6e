/*
 * Saves and restores the layout of a 3D view window as INI text, using the shared steps from the
 * generic layout serializer. Writing emits one section whose contents depend on a type flag, then
 * always appends the time format and lighting. Reading restores form placement, viewer settings
 * and bounds, camera, legend, comments, time frames, cell info, time format and lighting in a
 * fixed order, then refreshes the scene and controls.
 */
using System;
using System.IO;
using System.Windows.Forms;

using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    /// <summary>
    /// Serializes and restores the on-disk layout block for one <see cref="IView3DLayoutHost"/> host.
    /// </summary>
    public sealed class View3DLayoutSerializer : ViewLayoutSerializer<IView3DLayoutHost>
    {
        private readonly IView3DLayerFactory _layers;

        public View3DLayoutSerializer(IView3DLayoutHost host, IView3DLayerFactory layers)
            : base(host)
        {
            _layers = layers ?? throw new ArgumentNullException(nameof(layers));
        }

        /// <summary>
        /// Replaces the base prefix that is put in front of the exception message when time frames
        /// fail to load.
        /// </summary>
        protected override string TimeFrameLoadErrorPrefix
        {
            get { return "Loading Timing Frame... "; }
        }

        /// <summary>
        /// False makes withdrawal/return binding skip any group whose PrimaryId has no valid
        /// series, and keep scanning for another group with the same Index.
        /// </summary>
        protected override bool BindWrGroupWithoutSeries
        {
            get { return false; }
        }

        /// <summary>
        /// Both bounds methods hand the stream and section straight to the viewer's own INI
        /// routines.
        /// </summary>
        protected override void WriteViewerBounds(StreamWriter fo, string section)
        {
            Host.Viewer.WriteIniFile(fo, section);
        }

        protected override void ReadViewerBounds(IniFile fi, string section)
        {
            Host.Viewer.ReadIniFile(fi, section);
        }

        /// <summary>
        /// Type 3 writes everything, 1 writes the form, legend, view, time-frame and comment
        /// blocks, and 2 writes only the layer panel and layer list. Any other value writes just
        /// the header, time format and light.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section, int type = 3)
        {
            fo.WriteLine("[{0}]", Section);

            if (type == 3 || type == 1)
            {
                WriteFormCtl(fo);
            }

            if (type == 3 || type == 2)
            {
                WriteLayerPanelState(fo);
            }

            if (type == 3 || type == 1)
            {
                Host.WriteLegendCtl(fo);
                this.Host.Legend.WriteIniFile(fo, "Legend");

                // LoadIniTimeFrame reads this count. A type-2 write omits it, so reading that
                // output leaves the existing frames in place.
                fo.WriteLine("TimeFrameCount={0}", Host.TimeFrames.Count);
                IniWriter.WriteControl(fo, "CellInfo", Host.CellInfoLabel);
                // Line breaks become '#' so the label text fits on one INI line; ReadCellInfo
                // turns them back.
                fo.WriteLine("CellInfo.Text={0}", this.Host.CellInfoLabel.Text.Replace("\n", "#"));

                WriteViewBlock(fo, Section);
                this.Host.WriteLayoutCamera(fo, Section);
            }

            if (type == 3 || type == 2)
            {
                WriteLayerList(fo, Section);
            }

            if (type == 3 || type == 1)
            {
                WriteTimeFrames(fo, Section);
                Host.Comments.WriteIniFile(fo, Section);
            }

            WriteTimeFormat(fo, Section);

            fo.WriteLine("[{0}.Light]", Section);
            EVRALIX.Common.OpenGL.Light.WriteIniFile(fo, Section, "Light");
        }

        /// <summary>
        /// Steps run in a fixed order, and the viewer bounds are read before SetView. Redraw and
        /// control reset come last, once every setting is in place.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true)
        {
            ReadFormCtl(fi, section, isLocation, isShow);
            Host.Window.Invalidate();
            ReadLayerControlCtl(fi, section);

            Host.ViewSettings.ReadIni(fi, section, Host.Viewer);
            ReadViewerBounds(fi, section);
            // Re-fits the viewer to the surface's current client rectangle, because the restored
            // bounds may come from a window of a different size.
            Host.Viewer.SetView(Host.ViewSurface.ClientRectangle, false);

            this.Host.ReadLayoutCamera(fi, section);

            this.Host.ReadLegendIni(fi, section, "Legend");
            Host.Comments.ReadIniFile(fi, section, false);
            LoadIniTimeFrame(fi, section);

            ReadCellInfo(fi, section);
            ReadTimeFormat(fi, section);

            EVRALIX.Common.OpenGL.Light.ReadIniFile(fi, section + ".Light", "");
            Host.RefreshSceneLight();
            Host.ReDraw();
            Host.ResetControls();
        }

        private void ReadCellInfo(IniFile fi, string section)
        {
            fi.ReadControl(Host.CellInfoLabel, section, "CellInfo.CTL", true, true);
            string txt = fi.ReadString(section, "CellInfo.Text", "").ToString();
            this.Host.CellInfoLabel.Text = txt.Replace("#", "\n");
            // A visible label with no restored text is hidden; one with text is only repainted.
            if (this.Host.CellInfoLabel.Visible)
            {
                if (!string.IsNullOrEmpty(this.Host.CellInfoLabel.Text))
                {
                    this.Host.CellInfoLabel.Invalidate();
                }
                else
                {
                    this.Host.CellInfoLabel.Visible = false;
                }
            }
        }
    }
}
