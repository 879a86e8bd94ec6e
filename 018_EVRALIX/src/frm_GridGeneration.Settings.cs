/*
 * Saves and loads the grid generator's settings as an INI-style .gridsettings file and maps its
 * sections onto the form's controls. Loading reads the General section to choose one of three
 * grid-type radio buttons and to rebuild the coordinate system. It then converts the uniform
 * grid's stored projected corners and cell sizes into display values and copies the radial and
 * telescoping entries into text boxes unchanged. The button handlers run the file dialogs and show
 * any exception as an error message box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.Mapping;
using EVRALIX.Common;

namespace EVRALIX
{
    /// <summary>
    /// Summary description for frmGridGeneration.
    /// </summary>
    public partial class frm_GridGeneration : System.Windows.Forms.Form
    {
        #region Save/Load Grid Settings

        /// <summary>
        /// Runs only when the user confirms the dialog, so cancelling writes nothing; any exception
        /// from the dialog or the save is shown in a message box rather than leaving the click
        /// handler.
        /// </summary>
        private void btnSaveParam_Click(object sender, System.EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Grid Settings|*.gridsettings|All Files (*.*)|*.*";
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    SaveGridSettings(dlg.FileName);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads grid generator settings from an INI file (.gridsettings format).
        /// </summary>
        /// <param name="filePath">Path to .gridsettings file.</param>
        public void LoadGridSettings(string filePath)
        {
            // The using block disposes the INI reader even when a read throws; exceptions are not
            // caught here and go to the caller, which for the load button is the message box in
            // btnLoadParam_Click.
            using (EVRALIX.Common.SystemHelpers.IniFile iniFile = new EVRALIX.Common.SystemHelpers.IniFile(filePath))
            {
                string section = "General";
                // A missing Type key reads as 0, and any value that is neither Expanding nor Polar
                // selects Uniform; each branch clears the other two buttons first so exactly one
                // stays checked.
                int type = iniFile.ReadInteger(section, "Type", 0);
                if (type == (int)GridType.Expanding)
                {
                    rdbPolar.Checked = false;
                    rdbUniform.Checked = false;
                    rdbExpanding.Checked = true;
                }
                else if (type == (int)GridType.Polar)
                {
                    rdbUniform.Checked = false;
                    rdbExpanding.Checked = false;
                    rdbPolar.Checked = true;
                }
                else
                {
                    rdbPolar.Checked = false;
                    rdbExpanding.Checked = false;
                    rdbUniform.Checked = true;
                }

                int utmZone = iniFile.ReadInteger(section, "UTMZone", 0);
                int coordType = iniFile.ReadInteger(section, "CoordSysType", -1);
                // An explicit CoordSysType of 0 or more wins; without it, a nonzero UTMZone
                // implies UTM and zero means None. For example, no CoordSysType with UTMZone=17
                // gives UTM.
                CoordSysOpt coordSysType = coordType >= 0 ? (CoordSysOpt)coordType : (utmZone != 0 ? CoordSysOpt.UTM : CoordSysOpt.None);
                string projectionDescription = iniFile.ReadString(section, "Projection", "");
                // A non-empty Projection string takes precedence; otherwise the system is built
                // from the zone and whether the chosen type is StatePlane.
                var cs = !string.IsNullOrEmpty(projectionDescription) ? Cartography.GetCoordSys(projectionDescription) : Cartography.GetCoordSys(utmZone, coordSysType == EVRALIX.Common.Mapping.CoordSysOpt.StatePlane);
                SetProjection(cs, utmZone, coordSysType);

                section = "UniformGrid";
                // These corners are in projected coordinates; they are converted for display below
                // rather than shown directly.
                double x1_proj = iniFile.ReadDouble(section, "LL.X", 0);
                double y1_proj = iniFile.ReadDouble(section, "LL.Y", 0);
                double x2_proj = iniFile.ReadDouble(section, "UR.X", 0);
                double y2_proj = iniFile.ReadDouble(section, "UR.Y", 0);
                double cellX_meter = iniFile.ReadDouble(section, "DX", 0);
                double cellY_meter = iniFile.ReadDouble(section, "DY", 0);
                // The origin is the midpoint of the stored corners with z set to 0; for LL (1000,
                // 2000) and UR (3000, 6000) it is (2000, 4000).
                Common.Geometry.Point3D origin = new Common.Geometry.Point3D(0.5 * (x1_proj + x2_proj), 0.5 * (y1_proj + y2_proj), 0);
                // Both corners are converted relative to the same origin, so the shown extent
                // stays consistent.
                var (x1, y1) = ToUniformDisplay(x1_proj, y1_proj, origin);
                var (x2, y2) = ToUniformDisplay(x2_proj, y2_proj, origin);
                var (sx, sy) = UniformDisplayScale(origin);
                // Corners are shown with three decimal places, so finer precision in the file does
                // not appear in the boxes.
                txtUX1.Text = x1.ToString("F3");
                txtUY1.Text = y1.ToString("F3");
                txtUX2.Text = x2.ToString("F3");
                txtUY2.Text = y2.ToString("F3");
                // Cell counts are copied as raw strings with no parsing, so invalid text in the
                // file reaches the box unchanged.
                txtUNX.Text = iniFile.ReadString(section, "NX", "0");
                txtUNY.Text = iniFile.ReadString(section, "NY", "0");
                // DX and DY are multiplied by the scale factors taken at the origin; for example,
                // DX=100 with sx=0.5 shows as the FormatCellSize text for 50.
                txtUDX.Text = FormatCellSize(cellX_meter * sx);
                txtUDY.Text = FormatCellSize(cellY_meter * sy);
                txtURA.Text = iniFile.ReadString(section, "Rotation", "0");

                section = "RadialGrid";
                // The radial grid values are copied verbatim from the file, with "0" for any
                // missing key and no unit conversion.
                txtPX0.Text = iniFile.ReadString(section, "FP.X", "0");
                txtPY0.Text = iniFile.ReadString(section, "FP.Y", "0");
                txtPMinR.Text = iniFile.ReadString(section, "RMin", "0");
                txtPMaxR.Text = iniFile.ReadString(section, "RMax", "0");
                txtPSA.Text = iniFile.ReadString(section, "AMin", "0");
                txtPEA.Text = iniFile.ReadString(section, "AMax", "0");
                txtPDA.Text = iniFile.ReadString(section, "AInc", "0");
                txtPAR.Text = iniFile.ReadString(section, "Aspect", "0");
                txtPNA.Text = iniFile.ReadString(section, "PNA", "0");
                txtPNR.Text = iniFile.ReadString(section, "PNR", "0");

                section = "TelescopingGrid";
                // The telescoping grid corners, focus point and spacings are also copied as text,
                // unlike the uniform grid's converted corners.
                txtEX1.Text = iniFile.ReadString(section, "LL.X", "0");
                txtEY1.Text = iniFile.ReadString(section, "LL.Y", "0");
                txtEX2.Text = iniFile.ReadString(section, "UR.X", "0");
                txtEY2.Text = iniFile.ReadString(section, "UR.Y", "0");
                txtEX0.Text = iniFile.ReadString(section, "FP.X", "0");
                txtEY0.Text = iniFile.ReadString(section, "FP.Y", "0");
                txtENX.Text = iniFile.ReadString(section, "NX", "0");
                txtENY.Text = iniFile.ReadString(section, "NY", "0");
                txtEMinDX.Text = iniFile.ReadString(section, "DxMin", "0");
                txtEMaxDX.Text = iniFile.ReadString(section, "DxMax", "0");
                txtEXG.Text = iniFile.ReadString(section, "DxFac", "0");
                txtEMinDY.Text = iniFile.ReadString(section, "DyMin", "0");
                txtEMaxDY.Text = iniFile.ReadString(section, "DyMax", "0");
                txtEYG.Text = iniFile.ReadString(section, "DyFac", "0");
                txtERA.Text = iniFile.ReadString(section, "Rotation", "0");
            }
        }

        /// <summary>
        /// Mirrors the save handler: a cancelled dialog leaves the form untouched, and errors while
        /// reading or applying settings appear as a message box.
        /// </summary>
        private void btnLoadParam_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "Grid Settings|*.gridsettings|All Files (*.*)|*.*";
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    LoadGridSettings(dlg.FileName);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Container components are released only on an explicit dispose; the base call runs in
        /// both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
