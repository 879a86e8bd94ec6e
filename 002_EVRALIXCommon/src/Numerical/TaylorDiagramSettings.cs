using System;
using System.Drawing;
using System.Linq;

namespace EVRALIX.Common.Numerical
{
    /// <summary>
    /// Taylor Diagram configuration parameters
    /// </summary>
    public class TaylorDiagramSettings
    {
        /// <summary>
        /// Interval of standard deviation axis
        /// </summary>
        public double StdInterval { set; get; }

        /// <summary>
        /// Interval of central RMSD grid lines
        /// </summary>
        public double CRMSDInterval { set; get; }

        /// <summary>
        /// Axis line color and width
        /// </summary>
        public Pen AxisLine { set; get; }

        /// <summary>
        /// Standard Grid line pen
        /// </summary>
        public Pen StdGridLine { set; get; }

        /// <summary>
        /// Correlation Grid line pen
        /// </summary>
        public Pen CorrelGridLine { set; get; }

        /// <summary>
        /// central RMSD Grid line pen
        /// </summary>
        public Pen CRMSDGridLine { set; get; }

        /// <summary>
        /// Digital font pen
        /// </summary>
        public Font NumberFont { set; get; }

        /// <summary>
        /// Title font
        /// </summary>
        public Font TitleFont { set; get; }

        /// <summary>
        /// Correlation title font
        /// </summary>
        public Font CorrelFont { set; get; }

        /// <summary>
        /// The title pen of the legend
        /// </summary>
        public Font LegendFont { set; get; }

        /// <summary>
        /// The font of the model name at the dot
        /// </summary>
        public Font LabelFont { set; get; }

        /// <summary>
        /// Standard deviation title
        /// </summary>
        public string StdTitle { set; get; }

        /// <summary>
        /// Correlation title
        /// </summary>
        public string CorrelTitle { set; get; }

        /// <summary>
        /// Point symbol size
        /// </summary>
        public float SymbolSize { set; get; }

        /// <summary>
        /// Clearance between the legend and the left and right borders of the chart
        /// </summary>
        public float LegendMargin { set; get; }


        /// <summary>
        /// Clearance between the legend and the upper and lower borders of the chart
        /// </summary>
        public float LegendGap { set; get; }

        /// <summary>
        /// Is the model name displayed next to the dot
        /// </summary>
        public bool ShowLabels { set; get; }


        /// <summary>
        /// Show legend
        /// </summary>
        public bool ShowLegend { set; get; }


        /// <summary>
        /// Construction method
        /// </summary>
        public TaylorDiagramSettings()
        {
            this.StdInterval = 10.0;
            this.CRMSDInterval = 10.0;
            this.SymbolSize = 10f;
            this.LegendMargin = 30f;
            this.LegendGap = 2f;
            this.AxisLine = new Pen(Color.Black, 1.5f);
            this.CorrelGridLine = new Pen(Color.Silver);
            this.StdGridLine = new Pen(Color.Silver);
            this.CRMSDGridLine = new Pen(Color.Green);
            this.NumberFont = new Font("Arial", 10.0f);
            this.TitleFont = new Font("Arial", 10.0f, FontStyle.Bold);
            this.CorrelFont = new Font("Arial", 14.0f, FontStyle.Bold);
            this.LegendFont = new Font("Arial", 10.0f);
            this.LabelFont = new Font("Arial", 10.0f);
            this.StdTitle = "Standard Deviation";
            this.CorrelTitle = "Correlation Coefficient";
            this.ShowLabels = true;
            this.ShowLegend = true;
        }

        /// <summary>
        /// Construction method
        /// </summary>
        public TaylorDiagramSettings(TaylorStats stats)
            : this()
        {
            // With no stats or fewer than two entries, the defaults from the parameterless
            // constructor stay in place.
            if (stats == null || stats.Count < 2)
                return;
            double maxStd = 0;
            for (int i = 0; i < stats.Count; i++)
            {
                if (maxStd < stats.Stdev[i])
                    maxStd = stats.Stdev[i];
            }
            if (maxStd <= 0)
                return;
            // The CRMSD grid reuses the standard deviation interval so both sets of circles share
            // one scale.
            this.StdInterval = GetInterval(maxStd);
            this.CRMSDInterval = this.StdInterval;
        }

        /// <summary>
        /// Extract an interval that has large deviations from the digital Nice
        /// </summary>
        /// <returns>interval</returns>
        public static double GetInterval(double range)
        {
            // The mantissa is normalised into [1, 10]: values above 10 are divided down,
            // then values below 1 are multiplied up. A range of 0 or less never reaches 1, so
            // the second loop does not end.
            double interval = 1;
            while (range > 10)
            {
                interval *= 10;
                range *= 0.1;
            }
            while (range < 1)
            {
                interval *= 0.1;
                range *= 10;
            }
            // Example: range 350 becomes 3.5 with interval 100; 3.5 is below 5, so this returns
            // 100.
            if (range < 2)
                return 0.5 * interval;
            if (range < 5)
                return 1.0 * interval;
            // A mantissa of 5 or more gives twice the decade. For example, 4.2 stays 4.2 with
            // interval 1 and returns 1.
            return 2.0 * interval;
        }

    }
}
