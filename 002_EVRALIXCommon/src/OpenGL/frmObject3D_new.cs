/*
 * Presents a list of Object3D items beside a panel of text boxes and check boxes, and copies
 * values between the selected object and those controls. SetValues fills the controls from m_obj,
 * and GetValues parses the controls back into m_obj. When the list selection changes, the previous
 * object is written back before the new one is shown. The first object's transform, name,
 * visibility and legend flag are captured when the form opens and written back on Cancel. Save and
 * Load move position, scale, rotation, name and visibility through a sectioned key=value file, and
 * UpdateObject lets a listener react after an object has been updated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;


namespace EVRALIX.Common.OpenGL
{
    public partial class frmObject3D_new : Form
    {

        /// <summary>
        /// Index of the object whose values the controls currently show; it starts at 0, which
        /// matches the object selected in the constructor.
        /// </summary>
        int prevSelectedIndex;
        /// <summary>
        /// True only while the constructor runs, so that selection changes made during setup do not
        /// trigger an edit commit.
        /// </summary>
        bool m_IsLoaded;
        SymbolObject m_symbol;
        System.Drawing.Font prevSampleFont;
        System.Drawing.Font SampleFont;
        /// <summary>
        /// Object currently edited by the controls; it stays null when the form is given no
        /// objects, and every value method then returns at once.
        /// </summary>
        Object3D m_obj = null;
        List<Object3D> m_list;

        /// <summary>
        /// Snapshot taken once by BackupValues in the constructor, so it covers only the first
        /// object and only the fields copied there.
        /// </summary>
        Point3D m_bakPos;
        OpenTK.Mathematics.Vector3 m_bakScale;
        OpenTK.Mathematics.Vector3 m_bakRot;
        bool m_bakShow;
        bool m_bakLegend;
        String m_bakName;
        Object3D m_bakObj;

        /// <summary>
        /// Raised with the edited Object3D as sender.
        /// </summary>
        public event EventHandler<EventArgs> UpdateObject;

        public frmObject3D_new(List<Object3D> objs)
        {
            InitializeComponent();
            m_IsLoaded = true;
            // Kept disabled when there are no objects, so the list cannot be used with a null
            // m_obj.
            lstObjects.Enabled = false;
            if (objs != null && objs.Count > 0)
            {
                m_list = objs;
                // The list shows the caller's own List instance, so edits made here change the
                // caller's objects directly.
                lstObjects.DataSource = new BindingSource(m_list, null);
                // Clears any automatic selection made by data binding before index 0 is selected
                // explicitly; m_IsLoaded stops the handler from reacting to either change.
                lstObjects.ClearSelected();
                m_obj = m_list[0];
                lstObjects.SelectedIndex = 0;
                lstObjects.Enabled = true;
            }
            BackupValues();
            SetValues();
            m_IsLoaded = false;
        }

        private void lstLabels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reacts only to user-driven changes, because the list must have focus; changes made
            // in code are ignored.
            if (m_IsLoaded || !lstObjects.Focused) return;

            // The controls still hold the previous object's values, so they are committed to it
            // before m_obj is switched and the controls are refilled.
            if (lstObjects.SelectedIndex != prevSelectedIndex)
            {
                ApplySettings();
            }
            prevSelectedIndex = lstObjects.SelectedIndex;
            // With MultiExtended selection, SelectedItem is the first selected item, so only that
            // object is edited.
            m_obj = (Object3D) lstObjects.SelectedItem;
            SetValues();
        }

        private void ApplySettings()
        {
            // Clamps the stored index into the list range, for example 5 becomes 2 when there are
            // three items, and -1 (no selection) becomes 0.
            if (prevSelectedIndex == -1) prevSelectedIndex = 0;
            if (prevSelectedIndex > lstObjects.Items.Count - 1) prevSelectedIndex = lstObjects.Items.Count - 1;
            m_obj = (Object3D)lstObjects.Items[prevSelectedIndex];

            GetValues();
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {

        }  

        private void btnAdd_Click(object sender, EventArgs e)
        {

        }

        private void btnPath_Click(object sender, EventArgs e)
        {

        }

        private void BackupValues()
        {
            if (m_obj == null)
            {
                return;
            }
            // Copies are built here so that later edits to m_obj do not change the backup.
            m_bakPos = new Point3D(m_obj.Position.X, m_obj.Position.Y, m_obj.Position.Z);
            m_bakScale = new OpenTK.Mathematics.Vector3(m_obj.ScaleFactor);
            m_bakRot = new OpenTK.Mathematics.Vector3(m_obj.Rotation);
            m_bakShow = m_obj.Visible;
            m_bakName = m_obj.Name;
            m_bakLegend = m_obj.IsLegendOn;
            // Keeps a reference, so RestoreValues writes the saved values back into this same
            // instance even if another object has since been selected.
            m_bakObj = m_obj;
        }

        private void RestoreValues()
        {
            if (m_obj == null)
            {
                return;
            }
            // Points m_obj back at the backed-up object before restoring. Colour, time and file
            // path are not part of the backup and are left as edited.
            m_obj = m_bakObj;
            m_obj.Position = m_bakPos;
            m_obj.ScaleFactor = m_bakScale;
            m_obj.Rotation = m_bakRot;
            m_obj.Visible = m_bakShow;
            m_obj.Name = m_bakName;
            m_obj.IsLegendOn = m_bakLegend;
        }

        private void SetValues()
        {
            if (m_obj == null)
            {
                return;
            }
            txtName.Text = m_obj.Name;
            // ToString uses the current culture, which matches the culture that TryParse uses in
            // GetValues.
            txtPosX.Text = m_obj.Position.X.ToString();
            txtPosY.Text = m_obj.Position.Y.ToString();
            txtPosZ.Text = m_obj.Position.Z.ToString();
            txtScaleX.Text = m_obj.ScaleFactor.X.ToString();
            txtScaleY.Text = m_obj.ScaleFactor.Y.ToString();
            txtScaleZ.Text = m_obj.ScaleFactor.Z.ToString();
            txtRotX.Text = m_obj.Rotation.X.ToString();
            txtRotY.Text = m_obj.Rotation.Y.ToString();
            txtRotZ.Text = m_obj.Rotation.Z.ToString();

            chkColor.Checked = m_obj.useColor;
            // The colour picker is enabled only when the object uses its own colour.
            colorBox1.Enabled = m_obj.useColor;
            colorBox1.Color = m_obj.ObjectColor;

            chkLegend.Checked = m_obj.IsLegendOn;
            txtPath.Text = m_obj.FilePath;

            chkUseTime.Checked = m_obj.useTime;
            txtTime.Enabled = m_obj.useTime;
            txtTime.Text = m_obj.TimeControl.ToString();
        }

        private void GetValues()
        {
            if(m_obj == null)
            {
                return;
            }
            double x = 0;
            double y = 0;
            double z = 0;
            float sx = 0;
            float sy = 0;
            float sz = 0;
            float time = 0;

            // Name, legend and time flag are always written. The numeric groups below are written
            // only when every field in the group parses, so a bad entry leaves that property
            // unchanged.
            m_obj.Name = txtName.Text;
            m_obj.IsLegendOn = chkLegend.Checked;
            m_obj.useTime = chkUseTime.Checked;
            // If the time text does not parse, the previous TimeControl is kept.
            if (float.TryParse(txtTime.Text, out time))
            {
                m_obj.TimeControl = time;
            }
            if(Double.TryParse(txtPosX.Text, out x) &&
                Double.TryParse(txtPosY.Text, out y) &&
                Double.TryParse(txtPosZ.Text, out z))
            {
                m_obj.Position = new Point3D(x, y, z);
            }
            if(Single.TryParse(txtScaleX.Text,  out sx) &&
                Single.TryParse(txtScaleY.Text,  out sy) &&
                Single.TryParse(txtScaleZ.Text,  out sz))
            {
                m_obj.ScaleFactor = new OpenTK.Mathematics.Vector3(sx, sy, sz);
            }
            // The sx, sy and sz variables are reused here for the rotation angles.
            if (Single.TryParse(txtRotX.Text, out sx) &&
                Single.TryParse(txtRotY.Text, out sy) &&
                Single.TryParse(txtRotZ.Text, out sz))
            {
                m_obj.Rotation = new OpenTK.Mathematics.Vector3(sx, sy, sz);
            }

            if(chkColor.Checked)
            {
                m_obj.useColor = true;
                m_obj.ObjectColor = colorBox1.Color;
            }
            else
            {
                // Clearing the flag leaves ObjectColor as it was, so checking the box again shows
                // the earlier colour.
                m_obj.useColor = false;
            }

        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            GetValues();
            // Raises the event only when a handler is attached.
            UpdateObject?.Invoke(m_obj, e);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (m_obj == null)
            {
                return;
            }
            try
            {
                var sfd = new SaveFileDialog();
                sfd.Filter = "3D Object Settings|*.3d|All files|*.*";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // Commits the controls first so the file holds what is on screen.
                    GetValues();
                    using (StreamWriter writer = new StreamWriter(sfd.FileName))
                    {
                        writer.WriteLine("[3D]");
                        writer.WriteLine("Name={0}", m_obj.Name);
                        // The File key is always written empty.
                        writer.WriteLine("File={0}", "");
                        writer.WriteLine("Visible={0}", m_obj.Visible == true ? 1 : 0);
                        // Uses the invariant culture so the comma separators never clash with a
                        // culture whose decimal mark is a comma.
                        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "Position={0},{1},{2}", m_obj.Position.X, m_obj.Position.Y, m_obj.Position.Z));
                        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "Scale={0},{1},{2}", m_obj.ScaleFactor.X, m_obj.ScaleFactor.Y, m_obj.ScaleFactor.Z));
                        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "Rotation={0},{1},{2}", m_obj.Rotation.X, m_obj.Rotation.Y, m_obj.Rotation.Z));
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (m_obj == null)
            {
                return;
            }

            try
            {
                var ofd = new OpenFileDialog();
                ofd.Filter = "3D Object Settings|*.3d|All files|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    string section = "3D";
                    string posdefault = "0,0,0";
                    string scaledefault = "1,1,1";

                    using (var f = new IniFile(ofd.FileName))
                    {
                        // Missing keys fall back to defaults: the current name, visible, position
                        // at 0,0,0, scale 1,1,1 and rotation 0,0,0. Any Visible value other than 0
                        // makes the object visible.
                        m_obj.Name = f.ReadString(section, "Name", m_obj.Name);
                        int show = f.ReadInteger(section, "Visible", 1);
                        m_obj.Visible = show == 0 ? false : true;
                        m_obj.Position = f.ReadPoint3D(section, "Position", posdefault);
                        m_obj.ScaleFactor = f.ReadVector3(section, "Scale", scaledefault);
                        m_obj.Rotation = f.ReadVector3(section, "Rotation", posdefault);
                    }
                    // Refreshes the controls from the loaded values and then notifies listeners,
                    // the same way btnUpdate_Click does.
                    SetValues();
                    if (UpdateObject != null)
                    {
                        UpdateObject(m_obj, e);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            
        }

        private void label3_Click(object sender, EventArgs e)
        {

        }

        private void label10_Click(object sender, EventArgs e)
        {

        }

        private void lblAmbient_Click(object sender, EventArgs e)
        {

        }

        private void lblDiffuse_Click(object sender, EventArgs e)
        {

        }

        private void lblSpecular_Click(object sender, EventArgs e)
        {

        }

        private void label8_Click(object sender, EventArgs e)
        {

        }

        private void label9_Click(object sender, EventArgs e)
        {

        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void label5_Click(object sender, EventArgs e)
        {

        }

        private void lblColor_Click(object sender, EventArgs e)
        {

        }

        private void btnCancel_Click_1(object sender, EventArgs e)
        {
            // Restores only the backed-up first object; objects committed by switching the
            // selection keep their edits.
            RestoreValues();
            Close();
            // Sends an F5 keystroke to whichever window receives focus after the dialog closes.
            System.Windows.Forms.SendKeys.Send("{F5}");
        }

        private void chkColor_CheckedChanged(object sender, EventArgs e)
        {
            colorBox1.Enabled = chkColor.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits only the object currently shown; the button's DialogResult of OK is what the
            // caller of ShowDialog receives.
            GetValues();
            Close();
            System.Windows.Forms.SendKeys.Send("{F5}");
        }
    }
}
