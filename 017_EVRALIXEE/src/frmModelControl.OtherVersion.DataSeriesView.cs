/*
 * Builds the right-click menu for boundary-condition and forcing-data tree nodes and handles the
 * clicks on it. The integer value of the node's MainMenuItems tag decides which items appear. Each
 * click handler reads the tag back from the clicked ToolStripMenuItem and passes it to the model's
 * edit, view, convert or add routines. The view handlers first set the shared TSType field, then
 * call ViewBCForcingData. A helper also exports a rating-curve plot image into the model's
 * #reports folder.
 */
using System;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Controls;
using EVRALIX.EFDC.BoundaryConditions;
using System.Drawing;

namespace EVRALIX.EE
{
    /// <summary>
    /// Summary description for frmModelControl.
    /// </summary>
    public partial class frmModelControl : System.Windows.Forms.Form
    {
        public void MenuEditBCForcingData(MainMenuItems tag, Point pos)
        {
            // The shared m_menu is reused: it is cleared on every call, so items from the previous
            // node never remain.
            ContextMenuStrip menu = m_menu;
            menu.Items.Clear();
            // Splits the tag into a group part and a series part, e.g. 6141005 gives meta_tag 1005
            // and parentTag 6140000.
            int meta_tag = (int)tag % 10000; //Meta tag build from triple 0s is usually for field data type
            int parentTag = (int)tag - meta_tag;
            // Group 6140000 holds two subgroups. For 6141005, meta_tag 1005 moves parentTag to
            // 6141000 (dye) and trims meta_tag to 5. For 6142003, it becomes 6142000 (SS) with
            // meta_tag 3. The dye or SS group node itself, e.g. 6141000, ends with meta_tag 0 and
            // takes the group branch below.
            if (parentTag == 6140000)
            {
                if (Utilities.IsBetween(meta_tag, 1000, 1999))
                {
                    parentTag = 6141000; //dye tags
                }
                else if (Utilities.IsBetween(meta_tag, 2000, 3000))
                {
                    parentTag = 6142000; //ss tags
                }
                meta_tag %= 1000; //trim to series of 0-999
            }

            // The ExternalForcings root node offers only the delete-all action.
            if (tag == MainMenuItems.ExternalForcings)
            {
                AddContextMenuItem
                    (
                    "Delete Data Series",
                    tag,
                    DeleteAllDataSeriesClick
                    );
            }                
            else if ((int)tag >= 6240000 && (int)tag < 6250000)
            {
                // Tags 6240000 to 6249999 are cyclone-track nodes, which get a single track-editor
                // item.
                AddContextMenuItem
                   (
                   "Edit Tropical Cyclone Tracks",
                   tag,
                   EditCycloneTracksClick
                   );
            }
            else if (meta_tag != 0 && parentTag != 6140000)//Cont of field
            {                
                // Field nodes 6200001 to 6201000 open the field form and report directly. The
                // method returns before menu.Show, so no menu appears for them.
                if ((int)tag > 6200000 && (int)tag <= 6201000)//All field tags utilize the same menu
                {
                    fieldLoader.LoadForm(tag, trvMenu.SelectedNode, m_culture_info);
                    ShowReport(m_model, tag);
                    return;
                }
                // Tags 6180001 to 6189999 are individual control rules and use control-rule labels
                // for the same edit and delete handlers.
                if ((int)tag > 6180000 && (int)tag < 6190000)
                {
                    AddContextMenuItem
                        (
                        "Edit Control Rule",
                        tag,
                        EditDataSeriesClick
                        );
                    AddContextMenuItem
                        (
                        "Delete Control Rule",
                        tag,
                        DeleteDataSeriesClick
                        );
                }
                else
                {
                    AddContextMenuItem
                        (
                        "Edit Data Series",
                        tag,
                        EditDataSeriesClick
                        );
                    GetMenuItem(tag);
                    AddContextMenuItem
                        (
                        "Delete Data Series",
                        tag,
                        DeleteDataSeriesClick
                        );
                }
               
            }
            else
            {             
                // Group nodes: StructureData and HarmonicData get no import item, and ControlRules
                // gets its own import label.
                if (tag != MainMenuItems.StructureData && tag!= MainMenuItems.HarmonicData && tag != MainMenuItems.ControlRules)
                {
                    AddContextMenuItem
                        (
                        "Import existing EFDC+ formatted series",
                        tag,
                        OverrideDataSeriesClick
                        );
                }
                else if (tag == MainMenuItems.ControlRules)
                {
                    AddContextMenuItem
                        (
                        "Import existing control rules",
                        tag,
                        OverrideDataSeriesClick
                        );
                }
                                
                // View and edit items are added only when the group already holds at least one
                // series. View goes through ViewOptionDataSeriesClick, which sets TSType to 3.
                if (GetNumberofSeries(m_model, tag) > 0)
                {
                    AddContextMenuItem
                        (
                        "View Data Series",
                        tag,
                        ViewOptionDataSeriesClick
                        );
                    AddContextMenuItem
                        (
                        "Edit Data Series",
                        tag,
                        EditDataSeriesClick
                        );

                    // Only the dye group (6141000) and the SS group (6142000) get a conversion
                    // item. Both labels call ConvertML2ConcDataSeriesClick with the node's tag.
                    if(parentTag == 6141000){
                        AddContextMenuItem
                        (
                        "Convert to Concentration Data Series", //ML DYES
                        tag,
                        ConvertML2ConcDataSeriesClick
                        );
                    }
                    else if (parentTag == 6142000)
                    {
                        AddContextMenuItem
                        (
                        "Convert to Mass Loading Data Series", //ML SS
                        tag,
                        ConvertML2ConcDataSeriesClick
                        );
                    }
                }
                if (tag == MainMenuItems.ControlRules)
                {
                    AddContextMenuItem
                        (
                        "Add New Control Rule",
                        tag,
                        AddNewDataSeriesClick
                        );
                }
                else if (((int)tag % 100000 != 0) || (tag == MainMenuItems.DyeData)) //Dynamically add data series that follow a range. Example Cross Section 1,2, 3
                {
                    // Reached for any group tag that is not a multiple of 100000, or for DyeData.
                    // For example, 6140000 % 100000 = 40000, so that node gets an add item.
                    AddContextMenuItem(
                        "Add New Data Series",
                        tag,
                        AddNewDataSeriesClick
                        );
                }
                    
            }
            // Shown at pos, which is taken in trvMenu's client coordinates.
            menu.Show(trvMenu, pos);
        }      

        private void EditDataSeriesClick(object sender, EventArgs e)
        {
            // The cast assumes sender is a ToolStripMenuItem whose Tag holds a MainMenuItems; any
            // other sender throws.
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            MainMenuItems tag = (MainMenuItems)item.Tag;
            EditBCForcingData(m_model, tag);
        }

        private void ViewDataSeriesClick(object sender, EventArgs e)
        {
            // TSType is a shared field, set before the call so it is already in place when
            // ViewBCForcingData runs. The value 0 is the plain view.
            TSType = 0;

            ToolStripMenuItem item = sender as ToolStripMenuItem;
            MainMenuItems tag = (MainMenuItems)item.Tag;
            ViewBCForcingData(m_model, tag);

        }

        private void ViewRosePlotClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            MainMenuItems tag = (MainMenuItems)item.Tag;
            // The last four digits of the tag are a 1-based wind series number, e.g. ...0003 reads
            // WSER[2].
            int id = (int)tag % 10000;
            WindDataSeries series = m_model.WindModule.WSER[id - 1];
            // Pull data from WSER for Wind Speed and Wind Direction.
            int len = series.RowCnt;
            float[] WindSpeed = new float[len];
            float[] WindDirection = new float[len];
            for (int i = 0; i < len; i++)
            {
                // Column 0 of Values is taken as speed and column 1 as direction, converted from
                // their stored type to float for the rose plot.
                WindSpeed[i] = (float)series.Values[i, 0];
                WindDirection[i] = (float)series.Values[i, 1];
            }

            // The rose form is modeless, owned by m_parent and centred on it.
            EVRALIX.Controls.frmRose rose = new EVRALIX.Controls.frmRose();

            rose.BindData(series.Name, series.Times, m_model.Timing.DateBase, WindSpeed, WindDirection, series.ISWDINT, RoseType.Wind);
            Utilities.SetControlCenter(m_parent, rose);
            rose.Show(m_parent);
        }

        private string GetGraphic_RatingCurveDataSeries(int id, bool forced= true)
        {
            // Returns an empty path when there are no rating tables or no work folder, so callers
            // must handle an empty string.
            if (m_model.FLOWTABLE.Count == 0 || m_model.WorkPath == null) { return string.Empty; }
            // A negative id is clamped to 0. The editor's combo box is bound only when id is 1 or
            // more.
            if(id < 0){ id = 0; }
            TSType = 0;

            var editor = new frmRatingTable(this, m_model, id);
            //pull in default values
            if ((m_model.FLOWTABLE != null) && (id >=1))
            {    
                editor.BindToDataSeriesComboBox<LookupTableDataSeries>(m_model.FLOWTABLE, m_model.FLOWTABLE[id]);
            }
            // The file name is built from the selected table's name, e.g. a table named Weir gives
            // Ratingcurve_stats_Weir.png.
            string filename = string.Format("Ratingcurve_stats_{1}.png", m_menu.Name, m_model.FLOWTABLE[id].Name);
            CommonLib.CreateDirectory(Path.Combine(m_model.WorkPath,"#reports\\"));
            string reportFilename = Path.Combine(m_model.WorkPath, "#reports\\", filename);
            // The non-short-circuit | still redraws whenever forced is true, which is the default,
            // or when the file is missing. With forced false, an existing file is reused.
            if (!File.Exists(reportFilename) | forced)
            {
                editor.Series = m_model.FLOWTABLE[id];
                Size plotSize = new Size(500, 400);
                editor.YTitle = "Water Level";
                editor.XTitle = "Flow";      
                editor.ExportGraphic(reportFilename, plotSize);
            }
            // The path is returned whether or not the image was redrawn on this call.
            return reportFilename;
        }

        private void ViewAllDataSeriesClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            MainMenuItems tag = (MainMenuItems)item.Tag;
            int meta_tag = (int)tag % 10000;
            int parentTag = (int)tag - meta_tag;        
        }

        private void ViewAVGDataSeriesClick(object sender, EventArgs e)
        {
            // TSType 1 selects the average view before the shared view routine runs.
            TSType = 1;

            ToolStripMenuItem item = sender as ToolStripMenuItem;
            MainMenuItems tag = (MainMenuItems)item.Tag;
            ViewBCForcingData(m_model, tag);

        }

        private void ViewTotalDataSeriesClick(object sender, EventArgs e)
        {
            // TSType 2 selects the total view.
            TSType = 2;
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            MainMenuItems tag = (MainMenuItems)item.Tag;
            ViewBCForcingData(m_model, tag);
        }
        private void ViewOptionDataSeriesClick(object sender, EventArgs e)
        {
            // TSType 3 is the option view that the View Data Series menu item uses.
            TSType = 3;
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            MainMenuItems tag = (MainMenuItems)item.Tag;
            ViewBCForcingData(m_model, tag);
        }
    }
}
