/*
 * Keeps static layout state (option flags, a settings file path and the active model) and opens
 * dialogs to load or save a layout file. GetExtension reads an extension from a dialog filter, and
 * ShowDialog builds the dialog, centers it and shows it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;

namespace EVRALIX.EE
{
    class LayoutSettings
    {
        #region Static Variables / Properties
    
        public static bool[] LayoutOpts = new bool[3];
        public static string LayoutSettingsFile; 
        public static Model ActiveModel;

        public static bool FileExists
        {
            get
            {
                // A null or empty path gives false without querying the file system.
                return (!string.IsNullOrEmpty(LayoutSettingsFile) && File.Exists(LayoutSettingsFile));
            }
        }

        public static string GetExtension(string filter)
        {
            // The text between "(*." and ")|*" is lowercased, so "Layouts (*.LYT)|*.lyt" yields
            // "lyt"; a filter lacking either marker yields "ini".
            int start = filter.IndexOf("(*.");
            int end = filter.IndexOf(")|*");
            if (start != -1 && end != -1)
            {
                return filter.Substring(start + 3, end - start - 3).ToLower();
            }
            else
            {
                return "ini";
            }
        }

        // ------------------------------------------------------------------
        // Static Method to show a dialog to Select a Layout File to either  
        // load or save
        // ------------------------------------------------------------------
        public static DialogResult ShowDialog(Form frmParent, Model model, string filter, bool load)
        {
            Form frm;
            if (load)
            {
                frm = new LoadLayoutDialog(frmParent, model, filter, true, null);
            }
            else
            {
                frm = new SaveLayoutDialog(frmParent, model, filter);
            }
            Utilities.SetControlCenter(frmParent, frm);
            // A closing parent gets the dialog shown modally at once, so it has ended before the
            // result is read.
            if (frmParent is frmPlotTS && (frmParent as frmPlotTS).isClosing)
            {
                frm.ShowDialog(frmParent);
            }
            else if (frmParent is frmPlotCalibVP && (frmParent as frmPlotCalibVP).isClosing)
            {
                frm.ShowDialog(frmParent);
            }
            else
            {
                // Otherwise the dialog is queued on the parent's UI thread and this method returns
                // before the user answers it.
                frmParent.BeginInvoke(new Action(() => { frm.ShowDialog(frmParent); }));
            }
            return frm.DialogResult;
        }
        #endregion
    }

}
