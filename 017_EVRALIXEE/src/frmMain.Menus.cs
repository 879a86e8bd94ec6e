using System;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        #region Model folder

        // A folder holds a model when it has EFDC.INP or the JSON input deck.
        private static bool HasValidInput(string folder)
        {
            return !string.IsNullOrEmpty(folder) &&
                (File.Exists(Path.Combine(folder, "efdc.inp")) || File.Exists(Path.Combine(folder, DeckSet.MainDeck)));
        }

        // ModelManager.FindModel compares paths as strings, so a recent folder is made absolute first.
        private static string ResolveFolderPath(string folder)
        {
            return string.IsNullOrEmpty(folder) ? folder : Path.GetFullPath(folder);
        }

        #endregion

        #region Menu events the designer wires

        private void mnu2DPlanView_Click(object sender, EventArgs e)
        {
            if (m_manager == null || ActiveModel == null)
                return;

            frmView2D frm2D = new frmView2D(this, m_manager);
            // Syncs the new view with the global time control before it is shown.
            frm2D.timeControl1_GlobalCheck(sender, e);

            frm2D.GotoTimeClicked += OnGotoTime_Click;
            frm2D.SettingTimeFrameClicked += OnSettingTimeFrame_Click;

            SetChildForm(frm2D);
            frm2D.Show();
        }

        private void unitConversionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var frm = new EVRALIX.Common.UnitConversion.frmUnitConvert();
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        private void coordinateConversionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The UTM zone for the conversion form comes from the active model's grid.
            var frm = ActiveModel == null ? new frmHorizontal_Coordinate_Converter() : new frmHorizontal_Coordinate_Converter(ActiveModel.Grid.UtmZone);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        private void mnuCoordFileConvert_Click(object sender, EventArgs e)
        {
            var frm = ActiveModel == null ? new frmCoordConvertFile() : new frmCoordConvertFile(ActiveModel.Grid.UtmZone);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        // timer1 is created by the designer but nothing starts it (frm_Main_Load leaves it disabled).
        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        #endregion

        #region Project layout (*.eep)

        /// <summary>
        /// Writes the open models ("Model_&lt;n&gt;Path", read back by LoadLayoutDialog's path
        /// update) and the 2D and 3D views, each under its own "Window_&lt;n&gt;" section.
        /// </summary>
        public void WriteIniFile(StreamWriter fo)
        {
            fo.WriteLine("[Project]");
            fo.WriteLine("ModelCount={0}", m_manager.Models.Count);
            for (int i = 0; i < m_manager.Models.Count; i++)
                fo.WriteLine("Model_{0}Path={1}", i + 1, ((Model)m_manager.Models[i]).WorkPath);
            fo.WriteLine("ActiveModel={0}", m_manager.Models.IndexOf(m_manager.ActiveModel) + 1);

            var views = new System.Collections.Generic.List<Form>();
            foreach (Form child in MdiChildren)
            {
                Model model = (child as frmView2D)?.Model ?? (child as frmView3D)?.Model;
                if (model == null) continue;
                views.Add(child);
                fo.WriteLine("Window_{0}.Type={1}", views.Count, child is frmView2D ? "View2D" : "3DView");
                fo.WriteLine("Window_{0}.Model={1}", views.Count, m_manager.Models.IndexOf(model) + 1);
            }
            fo.WriteLine("WindowCount={0}", views.Count);

            for (int n = 1; n <= views.Count; n++)
            {
                if (views[n - 1] is frmView2D v2d)
                    v2d.WriteIniFile(fo, $"Window_{n}");
                else
                    ((frmView3D)views[n - 1]).WriteIniFile(fo, $"Window_{n}");
            }
        }

        /// <summary>
        /// Opens the models of a project layout that are not open yet (only when loadSettings is
        /// set), then rebuilds its 2D and 3D views on their models, with their layers when loadSettings is set.
        /// </summary>
        public void ReadIniFile(IniFile fi, bool loadSettings = true, bool loadTitles = true)
        {
            int count = fi.ReadInteger("Project", "ModelCount", 0);
            var models = new Model[count + 1];
            for (int i = 1; i <= count; i++)
            {
                string path = fi.ReadString("Project", $"Model_{i}Path", "");
                models[i] = m_manager.FindModel(path);
                if (models[i] == null && loadSettings && HasValidInput(path))
                {
                    LoadModel(new Model(Act_Program.ProdName + Act_Program.ProdVersion, m_lic.ReleaseDate), path, false);
                    models[i] = m_manager.FindModel(path);
                }
            }

            int windows = fi.ReadInteger("Project", "WindowCount", 0);
            for (int n = 1; n <= windows; n++)
            {
                int id = fi.ReadInteger("Project", $"Window_{n}.Model", 0);
                if (id < 1 || id > count || models[id] == null) continue;
                ActiveModel = models[id];

                if (fi.ReadString("Project", $"Window_{n}.Type", "") == "View2D")
                {
                    frmView2D frm2D = new frmView2D(this, m_manager);
                    frm2D.GotoTimeClicked += OnGotoTime_Click;
                    frm2D.SettingTimeFrameClicked += OnSettingTimeFrame_Click;
                    frm2D.StartPosition = FormStartPosition.Manual;
                    frm2D.Show();
                    if (loadSettings) frm2D.LoadIniFile(fi, $"Window_{n}", true, true, loadTitles);
                    else frm2D.ReadIniFile(fi, $"Window_{n}", true, true, loadTitles);
                }
                else
                {
                    frmView3D frm3D = new frmView3D(this, m_manager);
                    frm3D.GotoTimeClicked += OnGotoTime_Click;
                    frm3D.SettingTimeFrameClicked += OnSettingTimeFrame_Click;
                    frm3D.StartPosition = FormStartPosition.Manual;
                    frm3D.Show();
                    if (loadSettings) frm3D.LoadIniFile(fi, $"Window_{n}", true, true);
                    else frm3D.ReadIniFile(fi, $"Window_{n}", true, true);
                }
            }

            int active = fi.ReadInteger("Project", "ActiveModel", 0);
            if (active >= 1 && active <= count && models[active] != null)
                ActiveModel = models[active];
        }

        #endregion
    }
}
