using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Interfaces;
using EVRALIX.EFDC;
using OpenTK.WinForms;
using Point = System.Drawing.Point;
#if _POSTHOG_
using PostHogOptions = PostHog.PostHogOptions;
#endif

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        
        #region Events
        private void legend_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                EditSetting();
            }
        }

        private void legend_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                RefreshLegend();
            }
        }

        #endregion
        #region Actions
        #endregion


        #region Layer Operations
        private void importLayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Import a Layer File";
                dlg.Filter = "Layer Files (*.lay)|*.lay|All Files (*.*)|*.*";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (System.Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void AddNewLayer_Click(object sender, EventArgs e)
        {
            int idx = Convert.ToInt16(((ToolStripMenuItem)sender).Tag);

            switch (idx)
            {
                case 1: //Cell Boundaries
                    ViewCellMasks(m_model, false);
                    break;
                case 2: //Cells
                    ViewCellConnections(m_model, false);
                    break;
                case 3: //Graticule
                    AddGraticuleLayer();
                    break;
                case 4: //XYZ Data
                    AddScatterLayer();
                    break;
                case 5: //Scale Vector
                    AddVectorLayer();
                    break;
                case 6: //Text Labels
                    AddLabelLayer();
                    break;
                case 7: //Bed Core Cross-section
                    AddBedCoreLayer();
                    break;
                case 8: // Channel Modifier
                    AddChannelModifierLayer(false);
                    break;
                case 9: //Base map data
                    ViewBackgroundImage(m_model, true);
                    break;
                case 10: // Ship Tracks
                    ImportShipTracks();
                    break;
                case 11: // Photos
                    AddPhotoLayer();
                    break;
                default:
                    break;
            }
        }
        #endregion


    }
}
