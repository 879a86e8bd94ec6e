using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using HarmonicConstituent = EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.HarmonicConstituent;

namespace EVRALIX.EE
{
    /// <summary>
    /// A harmonic series of the open boundaries (model.HARSER): its name, location and the
    /// settings of each constituent. An index outside the list makes a new series, added on OK.
    /// ActiveSeries is the series edited.
    /// </summary>
    public class frmHarmonics : frmFieldEditor
    {
        private readonly bool m_isNew;

        public HarmonicDataSeries ActiveSeries { get; }
        /// <summary>The numbers of the HARSER series this dialog deleted (it deletes none).</summary>
        public List<int> DeletedSeries { get; } = new List<int>();

        public frmHarmonics(Form parent, Model model, int index) : base("Harmonic Series", model, null)
        {
            m_isNew = index < 0 || index >= model.HARSER.Count;
            ActiveSeries = m_isNew ? new HarmonicDataSeries(model.HARSER.Count + 1, new List<HarmonicConstituent>()) : model.HARSER[index];
            AddFields("Series", ActiveSeries, false, "Name", "XCoord", "YCoord");
            foreach (var tide in ActiveSeries.Tides)
                AddFields(tide.ToString(), tide, false);
        }

        protected override void OnApplied()
        {
            if (m_isNew && !m_model.HARSER.Contains(ActiveSeries))
                m_model.HARSER.Add(ActiveSeries);
        }
    }
}
