using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    // Keeps a model's calibration settings consistent with the calibration
    // editor for one visit to that editor.
    //
    // When the editor is closed without applying, the model's original
    // calibration object is put back. A layout file chosen meanwhile is
    // recorded on that original object, in the section of its comparison
    // type.
    internal sealed class CalibrationDialogSession
    {
        private readonly EFDC.Model m_model;

        private readonly EFDC.Calibration m_saved;

        public bool Applied { get; set; }

        public CalibrationDialogSession(Form dialog, EFDC.Model model)
        {
            m_model = model;
            // The object itself is kept rather than a copy, so a restore puts back this exact
            // instance.
            m_saved = model.Calibration;

            LayoutSettings.CalibrationLayoutFileUsed += OnLayoutFileUsed;
            dialog.FormClosed += OnDialogClosed;
        }

        private void OnLayoutFileUsed(EFDC.Model model, ComparisonType type,
            string file)
        {
            // Only acts while the editor has swapped another object into this model. Events for
            // other models, or while the original is still current, are ignored.
            if (!ReferenceEquals(model, m_model)
                || ReferenceEquals(model.Calibration, m_saved))
            {
                return;
            }

            // Comparison types count from 1, so type value 1 writes LayoutFile[0]. A missing array
            // or an out-of-range section is ignored.
            int section = (int)type - 1;
            if (m_saved.LayoutFile == null || section < 0
                || section >= m_saved.LayoutFile.Length)
            {
                return;
            }

            m_saved.LayoutFile[section] = file;
        }

        private void OnDialogClosed(object sender, FormClosedEventArgs e)
        {
            // The event is static, so it would keep this session reachable until it is unhooked
            // here.
            LayoutSettings.CalibrationLayoutFileUsed -= OnLayoutFileUsed;

            if (!Applied)
            {
                // Restore the original object.
                m_model.Calibration = m_saved;
            }
        }
    }
}
