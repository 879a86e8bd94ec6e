using EVRALIX.Common.Geometry;

namespace EVRALIX.EE
{
    /// <summary>
    /// River miles along a polyline: the label interval, the factor from model length to label
    /// units (0.001: metres to kilometres) and the offset of the first label.
    /// </summary>
    public class frmPolyline3D : frmFieldEditor
    {
        public double Interval = 1.0;
        public double Factor = 0.001;
        public double Offset = 0.0;
        private readonly Polyline3D m_polyline;

        public frmPolyline3D(Polyline3D polyline, int mode)
            : base("River Miles: " + polyline?.Name, null, null)
        {
            m_polyline = polyline;
            AddFields("River Miles", this, false, "Interval", "Factor", "Offset");
        }

        /// <summary>OK shows the river-mile marks of the line.</summary>
        protected override void OnApplied()
        {
            if (m_polyline != null) m_polyline.ShowRiverMiles = true;
        }
    }
}
