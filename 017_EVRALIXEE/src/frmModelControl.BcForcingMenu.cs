/*
 * Builds the right-click menus for boundary-condition and forcing-data nodes in the tree, and
 * holds two plotting helpers. Each menu tag packs a category and a group number: the category is a
 * multiple of 10000 and the remainder (tag % 10000) is the group, where zero means the category
 * node itself. Both menu builders clear the shared m_menu, add items that carry the tag and a
 * click handler, then show it at the given point over trvMenu. The helpers draw a wind rose for
 * one wind series and write a rating-curve image into the model's "#reports" folder.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;

namespace EVRALIX.EE
{
    public partial class frmModelControl : Form
    {
        public void MenuEditBC(MainMenuItems tag, Point pos)
        {
            m_menu.Items.Clear();

            // A nonzero remainder means a single group was clicked, for example 120003 gives group
            // 3 in category 120000; a category node instead opens the boundary editor directly.
            if ((int)tag % 10000 != 0)
            {
                AddContextMenuItem("Edit Boundary Group", tag, new EventHandler(EditBoundaryClick));
                AddContextMenuItem("Duplicate Boundary Group", tag, new EventHandler(DuplicateBoundaryClick));
                AddContextMenuItem("Delete Boundary Group", tag, new EventHandler(DeleteBoundaryClick));

                int groupNo = (int)tag % 10000;
                int mainTag = (int)tag - groupNo;

                // Only point-source groups offer uniform layer flows.
                if (mainTag == (int)MainMenuItems.PointSourceBC)
                {
                    AddContextMenuItem("Set Uniform Layer Flows", tag, new EventHandler(SetUniformLayerFlowClick));
                }
                AddContextMenuItem("Delete BC Groups and their flows/pressure/WR series", tag, new EventHandler(DeleleFlowWRPressureClick));
                AddContextMenuItem("Delete BC Groups and ALL their associated series", tag, new EventHandler(DeleteAllSeriesClick));
                AddContextMenuItem("Plot Group Series", tag, new EventHandler(ViewGroupClick));

                // Withdrawal/return and structure groups get no TSS plot item; all other
                // categories do.
                switch (mainTag)
                {
                    case (int)MainMenuItems.WithdrawalReturnBC:
                    case (int)MainMenuItems.StructureBC:
                        break;
                    default:
                        AddContextMenuItem("Plot Group TSS", tag, new EventHandler(ViewGroupTSSClick));
                        break;
                }
            }
            else
            {
                // The menu is still shown after the editor call, though it was cleared and nothing
                // was added on this path.
                EditBoundary(m_model, tag);
            }

            m_menu.Show(trvMenu, pos);
        }

        public void MenuEditBCForcingData(MainMenuItems tag, Point pos)
        {
            m_menu.Items.Clear();

            int groupNo = (int)tag % 10000;
            int mainTag = (int)tag - groupNo;
            // Reformulate dynamic groups to singles
            if (mainTag == (int)MainMenuItems.WaterQualityData) groupNo %= 1000;


            // The branches are checked in order: the whole external-forcings node, then any tag
            // within 10000 above the cyclone base, then group nodes, and finally category nodes.
            if (tag == MainMenuItems.ExternalForcings)
            {
                AddContextMenuItem("Delete Data Series", tag, new EventHandler(DeleteAllDataSeriesClick));
            }
            else if (tag >= MainMenuItems.TropicalCycloneData && tag < MainMenuItems.TropicalCycloneData + 10000)
            {
                AddContextMenuItem("Edit Tropical Cyclone Tracks", tag, new EventHandler(EditCycloneTracksClick));
            }
            else if (groupNo != 0)
            {
                // Field override tags open their form and report and return early, so no menu is
                // shown for them.
                if (tag > MainMenuItems.Overrides && tag <= MainMenuItems.WindShelterField)
                {
                    fieldLoader.LoadForm(tag, trvMenu.SelectedNode, m_culture_info);
                    ShowReport(m_model, tag);
                    return;
                }
                else if (tag > MainMenuItems.ControlRules && tag < MainMenuItems.GroundWaterData)
                {
                    AddContextMenuItem("Edit Control Rule", tag, new EventHandler(EditDataSeriesClick));
                    AddContextMenuItem("Delete Control Rule", tag, new EventHandler(DeleteDataSeriesClick));
                }
                else
                {
                    AddContextMenuItem("Edit Data Series", tag, new EventHandler(EditDataSeriesClick));
                    // Plot choices for one series depend on both the category and the group
                    // number, which for water quality has already been reduced.
                    AddPlotItems(m_menu.Items, tag, BcSeriesPlotMenu.ForSeries(PlotTraits((MainMenuItems)mainTag, groupNo)));
                    AddContextMenuItem("Delete Data Series", tag, new EventHandler(DeleteDataSeriesClick));
                }
            }
            else
            {
                // Category nodes offer import of existing series except for structure, harmonic
                // and control-rule categories.
                switch (mainTag)
                {
                    case (int)MainMenuItems.StructureData:
                    case (int)MainMenuItems.HarmonicData:
                    case (int)MainMenuItems.ControlRules:
                        break;
                    default:
                        AddContextMenuItem("Import existing EFDC+ formatted series", tag, new EventHandler(OverrideDataSeriesClick));
                        break;
                }

                if (tag == MainMenuItems.ControlRules)
                {
                    AddContextMenuItem("Import existing control rules", tag, new EventHandler(OverrideDataSeriesClick));
                }

                // Plot and edit items appear only when the category already holds at least one
                // series.
                if (GetNumberofSeries(m_model, tag) > 0)
                {
                    AddPlotItems(m_menu.Items, tag, BcSeriesPlotMenu.ForCategory(BcSeriesPlotTraits.ShapeOf(ForcingType(tag))));
                    AddContextMenuItem("Edit Data Series", tag, new EventHandler(EditDataSeriesClick));
                }

                if (tag == MainMenuItems.ControlRules)
                {
                    AddContextMenuItem("Add New Control Rule", tag, new EventHandler(AddNewDataSeriesClick));
                }
                else if ((int)tag % 100000 != 0 || tag == MainMenuItems.DyeData)
                {
                    AddContextMenuItem("Add New Data Series", tag, new EventHandler(AddNewDataSeriesClick));
                }
            }

            m_menu.Show(trvMenu, pos);
        }

        private void EditDataSeriesClick(object sender, EventArgs e)
        {
            // The tag was stored on the menu item by AddContextMenuItem and is read back here to
            // pick the series to edit.
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            EditBCForcingData(m_model, tag);
        }

        private void PlotWindRose(int id)
        {
            // The id is 1-based while WSER is indexed from zero.
            WindDataSeries sws = m_model.WindModule.WSER[id - 1];

            int rows = sws.RowCnt;
            var or = new float[rows];
            var os = new float[rows];

            // Columns 0 and 1 of each row are copied as floats into the two arrays the rose form
            // takes.
            for (int i = 0; i < rows; i++)
            {
                or[i] = (float)sws.Values[i, 0];
                os[i] = (float)sws.Values[i, 1];
            }


            var frmRose = new frmRose();
            frmRose.BindData(sws.Name, sws.Times, m_model.JsonInputData.RunControl.Timing.BaseDate, or, os, sws.ISWDINT,
                RoseType.Categorical);
            // The rose opens centred on the parent as a non-modal window owned by it.
            Common.Utilities.SetControlCenter(m_parent, frmRose);
            frmRose.Show(m_parent);
        }

        ///<summary>Plots state variable vs. flow and writes the image to the report path</summary>
        ///<param name="id">DataSeries Index</param>
        ///<param name="forced"></param>
        private string GetGraphic_RatingCurveDataSeries(int id, bool forced = true)
        {
            // An empty string is returned when there are no flow tables or no work path.
            if (m_model.FLOWTABLE.Count == 0 || m_model.WorkPath == null)
            {
                return string.Empty;
            }

            // A negative id is clamped to the first table.
            if (id < 0)
                id = 0;

            var _form = new frmRatingTable(this, m_model, id);

            // The combo box is bound only for ids of 1 or more; id 0 leaves the form's own
            // selection.
            if (m_model.FLOWTABLE != null && id >= 1)
            {
                _form.BindToDataSeriesComboBox(m_model.FLOWTABLE, m_model.FLOWTABLE[id]);
            }

            // Only the table name fills the name, since the format string uses index {1} and
            // ignores the first argument.
            string filename = string.Format("Ratingcurve_stats_{1}.png", m_menu.Name, m_model.FLOWTABLE[id].Name);

            // The reports folder is created first so that the export has a directory to write
            // into.
            CommonLib.CreateDirectory(Path.Combine(m_model.WorkPath, "#reports\\"));
            string grfx_path = Path.Combine(m_model.WorkPath, "#reports", filename);

            // With the default forced = true the image is always redrawn; otherwise an existing
            // file is kept.
            if (!File.Exists(grfx_path) || forced)
            {
                _form.Series = m_model.FLOWTABLE[id];
                Size sz = new Size(500, 400);
                _form.YTitle = "Water Level";
                _form.XTitle = "Flow";
                _form.ExportGraphic(grfx_path, sz);
                // The confirmation appears only if the file exists after export.
                if (File.Exists(grfx_path))
                {
                    Common.SystemHelpers.DialogService.Show("Rating curve image written to\n" + grfx_path);
                }
            }

            // The path is returned whether or not the image was written on this call.
            return grfx_path;

        }

    }
}
