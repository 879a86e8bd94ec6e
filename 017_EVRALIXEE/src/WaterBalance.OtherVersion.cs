/*
 * Runs the water balance for a list of regions, starting with one covering the whole model, and
 * can write an HTML summary of the model's flow series. Interval and Tolerance are held in minutes
 * and converted to days before each region's Compute. SetModel copies the model's time window and
 * resolves each region's saved boundary IDs into groups; UpdateRegions does the reverse before
 * saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public class WaterBalance
    {
        protected Model m_model;
        /// <summary>
        /// Step length in minutes.
        /// </summary>
        public double Interval = 60.0; //Default interval = 1 hour
        /// <summary>
        /// Inward shift in minutes applied to each step's end points.
        /// </summary>
        public double Tolerance = 1.0; //Default tolerance = 1 minute

        public double TimeBegin;
        public double TimeEnd;
        public List<BalanceRegion> Regions;
        public string FileFlow = string.Empty;

        /// <summary>
        /// AddModelRegion runs before SetModel so the whole-model region's IDs are resolved into
        /// boundary groups by SetModel.
        /// </summary>
        public WaterBalance(Model model)
        {
            Regions = new List<BalanceRegion>();
            m_model = model;
            AddModelRegion();
            SetModel(model);
        }

        /// <summary>
        /// Clears every region and adds one that covers the whole grid area and lists every flow
        /// boundary group; it has no update series, so its Compute returns -2 until UpdateIndex is
        /// set.
        /// </summary>
        public void AddModelRegion()
        {
            Regions.Clear();
            if (m_model == null) return;
            BalanceRegion region = new BalanceRegion();
            region.Name = "Whole Model";
            region.Area = m_model.Grid.Area;
            foreach (BoundaryGroup group in m_model.BcGroupFlow)
            {
                region.Boundaries.Add(group.ID);
            }

            Regions.Add(region);
        }

        public void SetModel(Model model)
        {
            m_model = model;
            if (m_model != null)
            {
                TimeBegin = m_model.Timing.TBEGIN;
                TimeEnd = m_model.Timing.TEND;
                foreach (BalanceRegion region in Regions) region.GetBoundaryGroups(m_model);
            }
        }

        public void UpdateRegions()
        {
            foreach (BalanceRegion region in Regions) region.GetBoundaryIds();
        }

        /// <summary>
        /// Stops at the first region returning a negative code and returns that code; otherwise
        /// returns the last region's result.
        /// </summary>
        public int Compute(double time1, double time2, string fileName, System.ComponentModel.BackgroundWorker bw = null)
        {
            int result = 0;
            double interval = this.Interval / 1440.0;
            double tolerance = this.Tolerance / 1440.0;
            foreach (BalanceRegion region in this.Regions)
            {
                result = region.Compute(m_model, time1, time2, interval, tolerance, bw);
                if (result < 0)
                {
                    return result; // We have a problem here.
                }
            }


            if (!string.IsNullOrEmpty(fileName))
            {
                // Scale applied to each series' Inflow in the Loading Input column, so a volume of
                // 1,000,000 is shown as 1.000000.
                double QMax = 1.0e-6;
                StringWriter writer = new StringWriter();
                Report.WriteReportHeader(writer, "Water Balance Summary Report", true);
                DateTime date0 = m_model.Timing.DateBase;
                writer.WriteLine("<h2>Time from {0:yyyy-MM-dd HH:mm:ss} to {1:yyyy-MM-dd HH:mm:ss}</h2>",
                    date0.AddDays(time1), date0.AddDays(time2));
                writer.WriteLine("<hr>");
                writer.WriteLine("<h2>Flow Boundary Data Series</h2>");
                int k = 0;
                writer.WriteLine(
                    "<table>\r\n<tr><th>#</th><th>Data Series</th><th>Loading Factor</th><th>Loading Input</th></tr>");
                // Lists every model series, including those outside all regions, whose Factor and
                // Inflow Compute left at zero.
                foreach (FlowDataSeries series in m_model.QSER)
                {
                    writer.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2:F3}</td><td>{3:F6}</td></tr>", ++k, series.Name,
                        series.Factor, QMax * series.Inflow);
                }

                writer.WriteLine("</table>");
                writer.WriteLine("<hr>");
                Report.WriteReportFooter(writer);
                File.WriteAllText(fileName, writer.ToString());
            }

            return result;
        }

        public void ReadFlowData(string fileName)
        {
        }
    }
}
