using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using HarmonicConstituent = EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.HarmonicConstituent;

namespace EVRALIX.EE
{
    /// <summary>
    /// A harmonic series of the open boundaries (model.HARSER): its name (efdcplus.jnp keeps no
    /// location) and the settings of each constituent. An index outside the list makes a new series, added on OK.
    /// ActiveSeries is the series edited. PlotTS and PlotOpt plot the tide of the series over the run.
    /// </summary>
    public class frmHarmonics : frmFieldEditor
    {
        private readonly bool m_isNew;
        private readonly Form m_parent;

        public HarmonicDataSeries ActiveSeries { get; }
        /// <summary>The numbers of the HARSER series this dialog deleted (it deletes none).</summary>
        public List<int> DeletedSeries { get; } = new List<int>();

        public frmHarmonics(Form parent, Model model, int index) : base("Harmonic Series", model, null)
        {
            m_parent = parent;
            m_isNew = index < 0 || index >= model.HARSER.Count;
            ActiveSeries = m_isNew ? new HarmonicDataSeries(model.HARSER.Count + 1, model.BoundaryConditionRepository.Tides) : model.HARSER[index];
            AddFields("Series", ActiveSeries, false, "Name");
            foreach (var tide in ActiveSeries.Tides)
                AddFields(tide.ToString(), tide, false);
        }

        protected override void OnApplied()
        {
            if (m_isNew && !m_model.HARSER.Contains(ActiveSeries))
                m_model.HARSER.Add(ActiveSeries);
        }

        /// <summary>Plots the tide of the series at iser (0-based).</summary>
        public void PlotTS(Form parent, int iser)
        {
            var series = new bool[m_model.HARSER.Count];
            if (iser >= 0 && iser < series.Length) series[iser] = true;
            Plot(parent, series);
        }

        /// <summary>Asks which series to plot (the one edited checked), then plots them.</summary>
        public void PlotOpt()
        {
            var frm = new frmViewSeriesOptions(m_model, true, DataSeriesType.Harmonic)
            {
                m_series = ActiveSeries,
                m_lstseries = m_model.HARSER,
            };
            frm.ShowClassTab(false);
            frm.ShowPlotOpts(false);
            frm.ShowSeries("Series");
            if (frm.ShowDialog(m_parent) == DialogResult.OK)
                Plot(m_parent, frm.isSeries);
        }

        // The boundary forcing plot (BCTSData) makes each chosen tide from its constituents over
        // the run; the window keeps the choice, so a saved layout plots them again.
        private void Plot(Form parent, bool[] series)
        {
            var chartFrm = new frmPlotTS(parent, m_model)
            {
                TSPlotType = EFDC.BoundaryConditions.TimeSeriesPlotType.BCTimeseriesData,
                bcSeriesGrpType = DataSeriesType.Harmonic,
                isSeries = series,
            };
            new BCTSData(chartFrm, m_model).LoadTS(chartFrm, m_model, m_model.HARSER);
            if (chartFrm.EFDC_Chart.Series.Count == 0)
            {
                chartFrm.Dispose();
                return;
            }
            chartFrm.EFDC_Chart.MainTitle.Text = m_model.Title;
            chartFrm.EFDC_Chart.Legend.Visible = true;
            chartFrm.UpdateAxis(true, false, false);
            chartFrm.Show();
        }
    }
}
