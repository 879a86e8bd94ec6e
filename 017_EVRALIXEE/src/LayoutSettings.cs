/*
 * Holds shared static layout state and routes calibration layout files and layout dialogs. Each
 * calibration type's layout file lives in the model's Calibration.LayoutFile array, where a
 * ComparisonType of value n uses slot n-1. Reads return null and writes do nothing when the model,
 * array or slot is missing. A write stores the path, saves the model's layout settings through
 * EE_Calibration, then raises CalibrationLayoutFileUsed. ShowDialog builds a load or save dialog
 * for a file filter and centers it on the parent.
 */
using System;
using System.Windows.Forms;
using EVRALIX.EFDC;
using System.IO;

namespace EVRALIX.EE
{
    class LayoutSettings
    {
        // The load options of the calibration layout dialog (LoadLayoutDialog.GetCalibControls), in its order:
        // load settings/data, load titles, ignore Y axes.
        public enum LayoutOptsEnum { LoadData = 0, LoadTitle = 1, LoadYAxes = 2 }
        /// <summary>
        /// One flag per LayoutOptsEnum value, indexed by its integer.
        /// </summary>
        public static bool[] LayoutOpts = new bool[3];
        public static string LayoutSettingsFile;
        public static Model ActiveModel;

        public static bool FileExists
        {
            // False when no path is set, so File.Exists is not reached with an empty name.
            get { return !String.IsNullOrEmpty(LayoutSettingsFile) && File.Exists(LayoutSettingsFile); }
        }
        public static string GetExtension(string filter)
        {
            // find string in filter between "(*." and ")|*":
            int indexStart = filter.IndexOf("(" + "*.");
            int indexEnd = filter.IndexOf(")" + "|*");
            if (indexStart != -1 && indexEnd != -1)
            {
                // The +3 skips "(*."; for "CalTS_Layout (*.cts)|*.cts" the text between the
                // markers is "cts". Filters lacking either marker yield "ini".
                return filter.Substring(indexStart + 3, indexEnd - indexStart - 3).ToLower();
            }
            return "ini";
        }

        public static bool IsCalibrationFilter(string filter)
        {
            return (filter == "CalTS_Layout (*.cts)|*.cts" ||
                filter == "CalCP_Layout (*.ccp)|*.ccp" ||
                filter == "CalHF_Layout (*.chf)|*.chf" ||
                filter == "CalVP_Layout (*.cvp)|*.cvp" ||
                filter == "CalFX_Layout (*.cfx)|*.cfx" ||
                filter == "CalCRP_Layout (*.crp)|*.crp");
        }

        public static string GetCalibrationLayoutFile(Model model, ComparisonType type)
        {
            var fileNames = model?.Calibration?.LayoutFile;
            // For example, a type with value 1 maps to slot 0, while value 0 gives -1 and is
            // rejected below.
            var index = (int)type - 1;

            if (fileNames == null || index < 0 || index >= fileNames.Length)
            {
                return null;
            }

            return fileNames[index];
        }

        public static void UseCalibrationLayoutFile(Model model, ComparisonType type, string file)
        {
            var fileNames = model?.Calibration?.LayoutFile;
            var index = (int)type - 1;

            if (fileNames == null || index < 0 || index >= fileNames.Length)
            {
                return;
            }

            fileNames[index] = file;
            EE_Calibration.WriteLayoutSettings(model);
            // Raised only after WriteLayoutSettings has been called with the new path in place.
            CalibrationLayoutFileUsed?.Invoke(model, type, file);
        }

        public static event Action<Model, ComparisonType, string> CalibrationLayoutFileUsed;

        public static DialogResult ShowDialog(Form frmParent, Model model, string filter, bool load)
        {
            Form frm;
            if (load)
            {
                frm = new LoadLayoutDialog(frmParent, model, filter, true);
            }
            else
            {
                frm = new SaveLayoutDialog(frmParent, model, filter);
            }
            Common.Utilities.SetControlCenter(frmParent, frm);
            // Closing plot forms show the dialog at once; other parents post it with BeginInvoke,
            // so it opens after the current message is handled.
            if(frmParent is frmPlotTS ts && ts.isClosing || frmParent is frmPlotCalibVP vp && vp.isClosing)
            {
                frm.ShowDialog(frmParent);
            }
            else
            {
                frmParent.BeginInvoke(new Action(() => { frm.ShowDialog(frmParent); }));
            }
            return frm.DialogResult;
        }
    }
}
