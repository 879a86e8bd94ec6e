/*
 * Provides wind at grid cells from one or more wind time series. A single series applies to every
 * cell. With several series, each cell's value is a weight-averaged blend using weights from the
 * wind map for each series. Speed and the two velocity components are computed this way, and
 * direction is derived from the components. Reading goes through the module files and then builds
 * or refreshes the weight map. A separate gridded wind field is loaded when the JSON input asks
 * for time-varying wind fields. Per-cell sheltering factors are kept at 1 for each cell when set
 * up.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.Components;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.Wind;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

using static EVRALIX.EFDC.Constants.Enums;
using static EVRALIX.Common.IODiagnostic;
using EVRALIX.EFDC.Fields;
using System.Text.Json.Serialization;

namespace EVRALIX.EFDC
{
    public class WindModule : ControlDataContainer<TwoDBoundariesSeries>
    {
        private Model m_model;

        public List<WindDataSeries> WSER;
        public float[] Sheltering;
        public EFDC_Weight WindMap;
        public bool isDataRead;

		#region Module Files

		private List<IModuleFile> _files;
		/// <summary>
		/// Built lazily on first access and then reused.
		/// </summary>
		public IReadOnlyList<IModuleFile> Files => _files ??= CreateFiles();

		private List<IModuleFile> CreateFiles() => new()
		{
			new WSerFile(this, m_model),
			new WndMapFile(this, m_model)
		};

		#endregion

		public bool Enabled { get => ControlData.Enabled; set => ControlData.Enabled = value; }

        public int NWSER => WSER.Count;
        public bool ReadsSeries(string folder)
        {
            // When disabled, the presence of wser.inp in the folder decides whether series are
            // read. When enabled, the configured series count decides.
            if (!Enabled) return File.Exists(Path.Combine(folder, "wser.inp"));
            return ControlData.NumberOfSeries > 0;
        }

        public WindModule(Model model) : base()
        {
            m_model = model;
            WSER = new List<WindDataSeries>();
            // Sheltering stays null if the grid has no cells yet.
            InitWindSheltering();
        }

        public virtual void UpdateCellIndices()
        {
            // Passes 1, the same neutral factor InitWindSheltering starts from.
            m_model.Grid.UpdateCellArray(ref Sheltering, 1f);
            WindMap?.UpdateCellIndices();
        }

        public void InitWindSheltering()
        {
            if (m_model != null && m_model.Grid != null && m_model.Grid.LC > 0)
            {
                Sheltering = new float[m_model.Grid.LC];
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    Sheltering[i] = 1f;
                }
            }
        }

        public float[] GetSpeed(double timeValue, int[] cellIdx = null)
        {
            if (m_model == null)  return null;
            if (WSER.Count == 0) return null;

            // The result is indexed by position, either over all cells or over cellIdx, while map
            // weights are looked up by the grid cell index.
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            var s = new float[lc];
            System.Array.Clear(s, 0, lc);

            // One series gives the same speed at every cell, and the wind map is not consulted.
            if (WSER.Count == 1)
            {
                var series = WSER[0];
                var v = series.GetSpeed(timeValue);
                for (int i = 0; i < lc; i++) s[i] = v;

                return s;
            }

            var weights = new float[lc];
            System.Array.Clear(weights, 0, lc);

            // Series numbers passed to Weights are 1-based. For example, with speeds 4 and 8 and
            // weights 0.25 and 0.75 at a cell: (4×0.25 + 8×0.75) / (0.25 + 0.75) = 7. A series
            // with no weights is skipped.
            for (int i = 0; i < WSER.Count; i++)
            {
                var series = WSER[i];
                var v = series.GetSpeed(timeValue);
                var wts = WindMap.Weights(timeValue, i + 1);
                if (wts == null) continue;

                for (int j = 0; j < lc; j++)
                {
                    int idx = cellIdx == null ? j : cellIdx[j];

                    s[j] += v * wts[idx];
                    weights[j] += wts[idx];
                }
            }

            for (int i = 0; i < lc; i++)
                s[i] /= weights[i];

            return s;
        }

        public float[][] GetComponents(double timeValue, int[] cellIdx = null)
        {
            if (m_model == null)  return null;
            if (WSER.Count == 0) return null;

            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            // w[0] and w[1] hold the two components returned by a series, in that order.
            var w = new float[][] { new float[lc], new float[lc] };

            try
            {
                if (WSER.Count == 1)
                {
                    var series = WSER[0];
                    var v = series.GetComponents(timeValue);
                    if (v == null)
                    {
                        LimitedLogger.Log("Could not get data for series: {0}", series.Name);
                        return null;
                    }
                    for (short i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < lc; j++) w[i][j] = v[i];
                    }
                    return w;
                }

                var weights = new float[lc];
                System.Array.Clear(weights, 0, lc);
                for (int n = 0; n < WSER.Count; n++)
                {
                    //work out for all the wind series
                    var series = WSER[n];
                    var v = series.GetComponents(timeValue);
                    // Missing data from any one series logs the series name and makes the whole
                    // result null.
                    if (v == null)
                    {
                        LimitedLogger.Log("Could not get data for series: {0}", series.Name);
                        return null;
                    }
                    var wts = WindMap.Weights(timeValue, n + 1);
                    if (wts == null) continue;

                    for (int j = 0; j < lc; j++)
                    {
                        int idx = cellIdx == null ? j : cellIdx[j];
                        for (int i = 0; i < 2; i++)
                        {
                            w[i][j] += v[i] * wts[idx];
                        }
                        weights[j] += wts[idx];
                    }
                }

                for (int j = 0; j < lc; j++)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        w[i][j] /= weights[j];
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception is shown to the user in a dialog and gives null.
                DialogService.Show(string.Format("Failed to get data: {0}", ex.Message), "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            return w;
        }

        public float[] GetDirection(double timeValue, int[] cellIdx = null)
        {
            int lc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            var dir = GetComponents(timeValue, cellIdx);
            if (dir == null) return null;
            double radd = 180.0 / Math.PI;
            var wd = new float[lc];
            for (int i = 0; i < lc; i++)
            {
                // Components are turned into an angle as 90° minus the atan2 angle. For example,
                // (0, 1) gives 0° and (1, 0) gives 90°. The loops then wrap the result into the
                // range 0 to 360.
                wd[i] = (float) (90 - Math.Atan2(dir[1][i], dir[0][i]) * radd);

                while (wd[i] < 0) wd[i] += 360;
                while (wd[i] > 360) wd[i] -= 360;
            }

            return wd;
        }

        public bool ReadFromFiles(Model model, string strPath)
        {
            try
            {
                // Read all module files
                foreach (var f in Files)
                    if (f.ShouldRead)
                        f.Read(strPath);

                // Handle wind map post-processing
                if (WSER.Count > 0)
                {
                    // The weight map is created only once. It is re-read from the folder on each
                    // call, using the "WSER_" prefix to match series.
                    WindMap ??= new EFDC_Weight(model.Grid, model.Timing, model.WindModule.NWSER, WSER);
                    WindMap.ReadFromEFDC_EE(strPath, model, WSER, "WSER_");
                }
                // Returns the isDataRead flag; an exception is logged and gives false.
                return isDataRead;
            }
            catch(Exception e)
            {
                LimitedLogger.Log(e);
            }

            return false;
        }

        public void WriteToFiles(Model model, string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            try
            {
				foreach (var f in Files)
					if (f.ShouldWrite) f.Write(strPath, fileFormat);
            }
            catch (Exception e)
            {
                // Unlike reading, a write failure is logged and then rethrown to the caller.
                LimitedLogger.Log(e);
                throw;
            }
        }

        public void ReadInputWinds(string folder, string msg, Model model)
        {
            try
            {
                if (ReadsSeries(folder))
                {

                    // The status text is set before reading, and after the read the model is told
                    // that wser.inp and wndmap.inp are done.
                    Instance.SetText($"{msg}wser.inp", true);
                    ReadFromFiles(model, folder);
                    model.MoveForward(["wser.inp", "wndmap.inp"]);
                }

                // A positive count of time-varying wind fields loads the gridded "windfld" data
                // from the work path. The field object is created once and reused.
                if (model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind > 0)
                {
                    var fileName = Path.Combine(model.WorkPath, "windfld");
                    model.Wind ??= new EfdcField(model, FieldDataType.Wind, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind, fileName);
                    model.Wind.ReadFromFile();
                }
            }
            catch(Exception e)
            {
                LimitedLogger.Log(e);
            }
        }
    }
}
