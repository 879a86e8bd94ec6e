/*
 * Computes, for one region of an EFDC model grid, the extra flow that a chosen flow data series
 * must carry so that inflows match the change in stored water that a measured water level shows.
 * DefineByPolygon or GetBoundaryGroups first fills the region's area, its boundary groups and
 * their flow series, and LoadWaterLevelControlSeries supplies the level record. Compute then walks
 * the time window step by step and subtracts the known boundary volumes from area times level
 * change. It writes the remainder as a stepped flow into the update series. GetBoundaryIds and
 * GetBoundaryGroups convert between live object references and the saved group IDs and series
 * index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Misc;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Newtonsoft.Json;

namespace EVRALIX.EE
{
    public class BalanceRegion
    {
        /// <summary>
        /// Set to false here and never read or changed in this class.
        /// </summary>
        protected bool m_ready = false;

        public string Name;
        public double Area;
        public string FilePolygon = string.Empty;
        public string FileLevel = string.Empty;

        /// <summary>
        /// Fields marked JsonIgnore hold live model objects; only names, IDs, file paths,
        /// AveragingDuration and UpdateIndex are serialized, and GetBoundaryGroups rebuilds the
        /// references from them.
        /// </summary>
        [JsonIgnore] private TimeSeriesData LevelSeries;
        /// <summary>
        /// Length in minutes of the window that each level reading is averaged over; Compute
        /// converts it to days.
        /// </summary>
        public double AveragingDuration = 10.0;
        [JsonIgnore] public FlowDataSeries UpdateSeries;
        public int UpdateIndex = -1;

        [JsonIgnore] public List<FlowDataSeries> DataSeries;
        [JsonIgnore] public List<BoundaryGroup> BoundaryGroups;

        public List<int> Boundaries;

        public BalanceRegion()
        {
            DataSeries = new List<FlowDataSeries>();
            BoundaryGroups = new List<BoundaryGroup>();
            Boundaries = new List<int>();
        }

        /// <summary>
        /// Returns UpdateIndex on success or a negative code: -2 no update series chosen, -3 no
        /// boundary groups, -4 non-positive area, -5 a level record with fewer than two points or
        /// no step giving a number. Times are in days; interval and tolerance must already be in
        /// days.
        /// </summary>
        public int Compute(EVRALIX.EFDC.Model model, double timeBegin, double timeEnd, double interval, double tolerance,
            System.ComponentModel.BackgroundWorker bw = null)
        {
            if (UpdateIndex < 0) return -2;
            if (BoundaryGroups.Count < 1) return -3;
            if (Area <= 0) return -4;
            if (LevelSeries == null || LevelSeries.Data == null || LevelSeries.Data.Count <= 1) return -5;
            double volume;
            // Clears the per-series totals on every model series, not only this region's, because
            // the `first` pass below adds to Factor and each step adds to Inflow.
            for (int i = 0; i < model.QSER.Count; i++)
            {
                FlowDataSeries series = model.QSER[i];
                series.Factor = 0;
                series.Inflow = 0;
                series.Volume = 0;
            }

            foreach (EVRALIX.EFDC.BoundaryConditions.BoundaryGroup group in BoundaryGroups)
            {
                group.Volume = 0;
            }

            double level1, level2, areaInOut, q;
            double[] times;
            float[] qvalues;
            FlowDataSeries updateSeries;

            List<double> t = new List<double>();
            List<float> q_values = new List<float>();
            int iLay = 1;
            int iLayM = model.Grid.KC;
            double meanDur = this.AveragingDuration / 1440.0; // Convert from minutes to days.

              double time = timeBegin;
              int ib = 0;
              // Step count used only for progress percentages, rounded to nearest; for example, a
              // 1-day window with 1-hour steps gives 24, and it is floored at 1 to avoid dividing
              // by zero.
              int ibmax = (int)((timeEnd - timeBegin) / interval + 0.5);
              if (ibmax < 1) ibmax = 1;
              bool first = true;
              while (time < timeEnd)
              {
                // update progress report
                if (bw != null && bw.WorkerReportsProgress)
                {
                  bw.ReportProgress(100 * ib / ibmax);
                  if (bw.CancellationPending)
                    break;
                }

                double time1 = time;
                double time2 = time + interval;
                // Uses the first element of the averaged level at each end of the step.
                level1 = LevelSeries.Average(time1, meanDur)[0];
                level2 = LevelSeries.Average(time2, meanDur)[0];
                // Change in stored volume over the step; for example, an area of 1000 and a rise
                // of 0.1 give 100.
                areaInOut = Area * (level2 - level1); //Units: length * length
                volume = 0.0;

                foreach (EVRALIX.EFDC.BoundaryConditions.BoundaryGroup group in BoundaryGroups)
                {
                  foreach (BcFlowCell cell in group.Cells)
                  {
                    float sscale = cell.QSFACTOR;

                    if (cell.IQSERQ == 0)
                    {
                      // Constant-flow cell: rate times seconds in the step, scaled by the cell's
                      // factor.
                      q = (float)(sscale * 86400.0f * (time2 - time1) * cell.QSSE);
                      volume += q;
                      group.Volume += (float)q;
                    }
                    else if (cell.IQSERQ > 0 && cell.IQSERQ <= model.QSER.Count)
                    {
                      updateSeries = model.QSER[cell.IQSERQ - 1];
                      // Cells fed by the update series itself are left out of the known volume,
                      // because their flow is the unknown being solved for.
                      if (cell.IQSERQ != UpdateIndex + 1)
                      {
                        EVRALIX.EFDC.Cell ce = model.Grid.Cell(cell.IPS, cell.JPS); //Identify location
                        // Get all the time associated with this flow data series.
                        times = new[] { time1, time2 };
                        // Adds every sample time of the series that falls strictly inside the
                        // step, and Union drops duplicates, so the integral follows the series'
                        // own breakpoints rather than only the step ends.
                        times = times.Union(updateSeries.Times.Where(t => t > time1 && t < time2).Select(t => t))
                          .ToArray();
                        // Sorted because Interpolate needs times in ascending order.
                        Array.Sort(times);
                        // Populate the qvalues by iterating through each available time.

                        qvalues = new float[times.Length];
                        MassBalance.Interpolate(
                          model, updateSeries, null, 0, 0,
                          times, //Must be in order from lowest to highest
                          ref qvalues, //Must be same size as times
                          time1, time2, sscale, 1f, 1f,
                          iLay, iLayM,
                          true
                        );

                        q = MassBalance.Integrate(times, qvalues, time1, time2);
                        volume += (float)q;
                        group.Volume += (float)q;
                        updateSeries.Inflow += (float)q;
                      }

                      // Factors are summed only on the first step, so each cell's QSFACTOR is
                      // counted once; the update series' total is used later to scale the result
                      // back to a per-unit series value.
                      if (first)
                      {
                        updateSeries.Factor += sscale;
                      }
                    }
                  }
                }

                // Missing volume spread over the step's seconds gives a rate; with 100 from level
                // change, 40 from known inflow and a 1-hour step, (100 - 40) / 3600 is about
                // 0.0167.
                float result = (float)((areaInOut - volume) / (86400.0 * interval)); //Final flow rate at this step
                if (!float.IsNaN(result))
                {
                  // Each step adds two points with the same value, pulled inward by the tolerance
                  // except at the window ends, so the series holds a near-flat value per step. For
                  // example, with 60-minute steps and 1-minute tolerance, a middle step gives
                  // points at 1:01 and 1:59.
                  t.Add(Math.Abs(time1 - timeBegin) < 1e-9 ? time1 : time1 + tolerance);
                  t.Add(Math.Abs(time2 - timeEnd) < 1e-9 ? time2 : time2 - tolerance);
                  q_values.Add(result);
                  q_values.Add(result);
                }

                time = time2;
                first = false;
                ++ib;
              }

            // Now we have computed the net flow change at each interval for this BalanceRegion object and we are ready to store the results in the model's QSER objects.
            // Only the updateSeries will be updated.
            volume = 0;
            // No step produced a result, e.g. the level record does not cover the window.
            if (t.Count == 0) return -5;
            // Starting from the first point makes the first trapezoid below add zero volume.
            double tprev = t[0];
            double qprev = q_values[0];

            // UpdateIndex is a zero-based index into QSER here, as in GetBoundaryGroups.
            UpdateSeries = UpdateSeries ?? model.QSER[UpdateIndex];
            if (UpdateSeries != null)
            {
                float factor = UpdateSeries.Factor;
                // The update series is overwritten with the new points; its Times and Values are
                // written by index up to t.Count.
                UpdateSeries.RowCnt = t.Count;
                int cc = UpdateSeries.ColCnt;

                for (int i = 0; i < t.Count; i++)
                {
                  UpdateSeries.Times[i] = t[i];

                  // Dividing by the summed cell factors turns the total rate into the series value
                  // that the cells will later scale back up.
                  q = q_values[i] / factor; //Must remove the update series factor from the final flow rate
                  // Spreads the rate over the series' columns by weight when one weight exists per
                  // column, otherwise in equal shares.
                  if (UpdateSeries.Weights != null && UpdateSeries.Weights.Length == cc)
                  {
                    for (int j = 0; j < cc; j++)
                      UpdateSeries.Values[i, j] = (float)(q * UpdateSeries.Weights[j]);
                  }
                  else
                  {
                    for (int j = 0; j < cc; j++)
                      UpdateSeries.Values[i, j] = (float)(q / cc);
                  }

                  // Uses the unscaled total rates, so Inflow is the region's total volume; for two
                  // points 0.01 day apart both at 2, this adds 86400 × 0.01 × 2 = 1728.
                  volume += 86400.0 * (t[i] - tprev) * (q_values[i] + qprev) / 2.0; //Volume (trapezoidal rule)
                  tprev = t[i];
                  qprev = q_values[i];
                }

                UpdateSeries.Inflow = (float)volume;
            }

            return UpdateIndex;
        }

        /// <summary>
        /// Replaces the region's groups, series and area with those found inside every polyline in
        /// the overlay file; a missing file returns false and changes nothing.
        /// </summary>
        public bool DefineByPolygon(EVRALIX.EFDC.Model model, string fileName)
        {
            if (!System.IO.File.Exists(fileName)) return false;
            BoundaryGroups.Clear();
            DataSeries.Clear();
            double area = 0.0;
            OverlayLayer layer = new OverlayLayer();
            layer.ReadFromFile(fileName, true);
            foreach (object obj in layer.Objects)
            {
                if (obj is Polyline3D)
                {
                    Polyline3D polyline = (Polyline3D)obj;

                    //Find all the active cell areas
                    foreach (EVRALIX.EFDC.Cell cell in model.Grid.Cells)
                    {
                        // Only active cells inside this polygon add to the region area.
                        if (cell.IsActive && polyline.Contains(cell.Centroid, false))
                            area += cell.DX * cell.DY;
                    }

                    //Find all the boundary cells within the polygon.
                    bool listedOutside = false;
                    foreach (BoundaryGroup group in model.BcGroupFlow)
                    {
                        foreach (BcFlowCell bcell in group.Cells)
                        {
                            EVRALIX.EFDC.Cell cell = model.Grid.Cell(bcell.IPS, bcell.JPS);
                            if (cell != null)
                            {
                                if (polyline.Contains(cell.Centroid, false))
                                {
                                    // A group joins the region when any of its cells has its
                                    // centroid inside the polygon.
                                    if (!this.BoundaryGroups.Contains(group))
                                        this.BoundaryGroups.Add(group);

                                    if (
                                        bcell.IQSERQ > 0
                                        && bcell.IQSERQ <= model.NQSER
                                    )
                                    {
                                        FlowDataSeries series = model.QSER[bcell.IQSERQ - 1];
                                        if (!DataSeries.Contains(series)) DataSeries.Add(series);
                                    }

                                    listedOutside = true;
                                }
                                else if (listedOutside)
                                {
                                  Console.WriteLine($"Warning: Boundary group {group.Name}" +
                                                    $" has cell ({bcell.IPS}, {bcell.JPS})" +
                                                    $" outside a polygon!");
                                }
                            }
                            else
                            {
                              Console.WriteLine($"Warning: Invalid boundary cell ({bcell.IPS}, {bcell.JPS})" + $" in group {group.Name}!");
                            }
                        }
                    }
                }
            }

            this.Area = area;
            this.FilePolygon = fileName;
            return true;
        }

        /// <summary>
        /// Returns true only when more than one record was read, which is the minimum Compute
        /// accepts.
        /// </summary>
        public bool LoadWaterLevelControlSeries(EVRALIX.EFDC.Model model, string fileName)
        {
            if (!System.IO.File.Exists(fileName)) return false;
            LevelSeries = new TimeSeriesData(model.Timing.DateBase);
            LevelSeries.ReadFromFile(fileName, null, -1.0, -1.0);
            FileLevel = fileName;
            return LevelSeries.Data.Count > 1;
        }

        /// <summary>
        /// Prepares the saved form: group IDs from the current groups and UpdateIndex from the
        /// update series' ID, or -1 when none is set.
        /// </summary>
        public void GetBoundaryIds()
        {
            Boundaries.Clear();
            foreach (BoundaryGroup group in BoundaryGroups)
            {
                Boundaries.Add(group.ID);
            }
            UpdateIndex = UpdateSeries == null ? -1 : UpdateSeries.ID;
        }

        /// <summary>
        /// Rebuilds the live references from saved data; group IDs are 1-based positions in
        /// BcGroupFlow, and IDs out of range are skipped without notice.
        /// </summary>
        public void GetBoundaryGroups(EVRALIX.EFDC.Model model)
        {
            // UpdateIndex is read here as a zero-based index into QSER.
            if (UpdateIndex >= 0 && UpdateIndex < model.QSER.Count)
            {
                UpdateSeries = model.QSER[UpdateIndex];
            }

            int nb = model.BcGroupFlow.Count;
            BoundaryGroups.Clear();
            DataSeries.Clear();
            foreach (int id in Boundaries)
            {
                if (id > 0 && id <= nb)
                {
              BoundaryGroup group = model.BcGroupFlow[id - 1];
              BoundaryGroups.Add(group);
              foreach (BcFlowCell cell in group.Cells)
              {
                if (
                    cell.IQSERQ > 0
                    && cell.IQSERQ <= model.NQSER
                )
                {
                  FlowDataSeries series = model.QSER[cell.IQSERQ - 1];
                  // A cell naming the update series replaces the reference taken above, so the
                  // series found through the region's cells wins.
                  if (UpdateIndex + 1 == cell.IQSERQ) //Track the update series
                  {
                    UpdateSeries = series;
                  }

                  if (!DataSeries.Contains(series)) DataSeries.Add(series);
                }
              }
            }
          }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
