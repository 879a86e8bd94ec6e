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

        private void PlotWindRose(int id)
        {
            // The id is 1-based, while WSER is indexed from 0.
            WindDataSeries sws = m_model.WindModule.WSER[id - 1];

            int rows = sws.RowCnt;
            var or = new float[rows];
            var os = new float[rows];

            for (int i = 0; i < rows; i++)
            {
                // Columns 0 and 1 of each row are narrowed to float for the rose.
                or[i] = (float)sws.Values[i, 0];
                os[i] = (float)sws.Values[i, 1];
            }


            var frmRose = new frmRose();
            frmRose.BindData(sws.Name, sws.Times, m_model.JsonInputData.RunControl.Timing.BaseDate, or, os, sws.ISWDINT,
                RoseType.Categorical);
            Common.Utilities.SetControlCenter(m_parent, frmRose);
            frmRose.Show(m_parent);
        }

        ///<summary>Plots state variable vs. flow and writes the image to the report path</summary>
        ///<param name="id">DataSeries Index</param>
        ///<param name="forced"></param>
        private string GetGraphic_RatingCurveDataSeries(int id, bool forced = true)
        {
            // With no rating tables or no work path, an empty string is returned and nothing is
            // written.
            if (m_model.FLOWTABLE.Count == 0 || m_model.WorkPath == null)
            {
                return string.Empty;
            }

            if (id < 0)
                id = 0;

            var _form = new frmRatingTable(this, m_model, id);

            // Id 0 is exported but not bound to the combo box.
            if (m_model.FLOWTABLE != null && id >= 1)
            {
                _form.BindToDataSeriesComboBox(m_model.FLOWTABLE, m_model.FLOWTABLE[id]);
            }

            string filename = string.Format("Ratingcurve_stats_{1}.png", m_menu.Name, m_model.FLOWTABLE[id].Name);

            CommonLib.CreateDirectory(Path.Combine(m_model.WorkPath, "#reports\\"));
            string grfx_path = Path.Combine(m_model.WorkPath, "#reports\\", filename);

            // Because forced defaults to true, an existing image is overwritten unless the caller
            // passes false.
            if (!File.Exists(grfx_path) || forced)
            {
                _form.Series = m_model.FLOWTABLE[id];
                Size sz = new Size(500, 400);
                _form.YTitle = "Water Level";
                _form.XTitle = "Flow";
                _form.ExportGraphic(grfx_path, sz);
                if (File.Exists(grfx_path))
                {
                    Common.SystemHelpers.DialogService.Show("Rating curve image written to\n" + grfx_path);
                }
            }

            // The path is returned even if no image was written.
            return grfx_path;

        }

    }
}
