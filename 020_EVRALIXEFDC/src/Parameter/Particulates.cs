/*
 * Computes derived particulate organic carbon, nitrogen and phosphorus profiles for water quality
 * output by adding up stored component parameters layer by layer in each cell, and declares the
 * two stored carbon components as plain parameters. Each derived class sends GetValues and
 * GetValuesHF through IsVer103() to one of two layouts. One layout adds the refractory and labile
 * parts (and P4D for phosphorus) to per-class WQ_Bio values for PhytoModule classes whose
 * mobility_flag is 1. The other adds the CHC, CHD and CHG series to the refractory and labile
 * parts. Values come from saved output when a time index is available and from GetWQIC initial
 * conditions otherwise.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
  /// <summary>
  /// Derived carbon total: the WQ_Bio class terms and the CHC/CHD/CHG terms are added unscaled,
  /// unlike the nitrogen and phosphorus classes, which multiply them by a stoichiometric factor.
  /// </summary>
  public class ParticulateOrganicCarbon : WaterQuality
    {
        /// <summary>
        /// Two units entries are registered, both mg/L, so the derived total reports in the same
        /// unit as its components. Unlike RefractoryPOC and LabilePOC below, m_editable is not set
        /// here.
        /// </summary>
        public ParticulateOrganicCarbon(Model model) : base(model, Parameters.WQ_POC)
        {
            Name = "Particulate Organic Carbon";
            Desc = "Particulate Organic Carbon (POC) (Derived)";
            Abbr = "POC";
            m_NC = 1;
            m_units = new Units[2] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Picks the summing layout by IsVer103(); both branches take the same arguments and return
        /// the same [1][cell][layer] shape, so callers need not know which layout was used.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (IsVer103() == false)
                return GetValues102(time, timeIdx, cellList);
            return GetValues103(time, timeIdx, cellList);
        }

        /// <summary>
        /// Sums WQ_ROC, WQ_LOC and the mobile WQ_Bio classes for each requested cell and layer. The
        /// two carbon parts go into data[0] and data[1], and Bio keeps its full class dimension in
        /// vals2, so the summing loop can treat the two differently.
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            // With no cellList every active cell is processed (Grid.LC of them); otherwise the
            // output row s follows the position in cellList, not the cell number.
            var cellCount = cellList == null ? m_model.Grid.LC : cellList.Length;
            var modelWq = m_model.WQModule;

            float[][][] vals1 = null;
            var data = new float[2][][];
            float[][][] vals2 = null;

            // GetTimeIdx resolves the index for the requested time. Only an index above zero reads
            // saved output; zero or below falls back to initial conditions, so a request at the
            // first snapshot shows the IC values.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                vals1 = m_out.ReadData(Parameters.WQ_ROC, timeIdx, cellList);
                // ReadData returns [component][cell][layer]; only component 0 is kept, giving a
                // [cell][layer] array. A null read leaves the slot null and that term is skipped
                // later instead of failing.
                if (vals1 != null) data[0] = vals1[0];
                vals1 = m_out.ReadData(Parameters.WQ_LOC, timeIdx, cellList);
                if (vals1 != null) data[1] = vals1[0];
                // Bio is kept whole because its first index is the class number, which the loop
                // below pairs with PhytoModule.Classes[i].
                vals2 = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            }
            else
            {
                vals1 = GetWQIC(Parameters.WQ_ROC, cellList);
                if (vals1 != null) data[0] = vals1[0];
                vals1 = GetWQIC(Parameters.WQ_LOC, cellList);
                if (vals1 != null) data[1] = vals1[0];
                vals2 = GetWQIC(Parameters.WQ_Bio, cellList);
            }

            // The result is built fresh with one component, so the values read above are never
            // modified in place.
            vals1 = ArrayResize.New<float>(1, cellCount, m_NK);
            for (int s = 0; s < cellCount; s++)
            {
                // s indexes the output and the read arrays, while c is the grid cell used only to
                // look up the bottom layer KL. For example, cellList {7, 3} gives s = 0 for cell 7
                // and s = 1 for cell 3.
                int c = cellList == null ? s : cellList[s];
                // Layers start at KL - 1, the cell's lowest active layer in zero-based form, and
                // run to m_NK - 1; layers below are never written.
                for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        // Each missing component is skipped on its own, so a file lacking WQ_LOC
                        // still gives a total from WQ_ROC and Bio.
                        if (data[i] != null)
                            vals1[0][s][k] += data[i][s][k];
                    }

                    if (vals2 != null)
                    {
                        for (int i = 0; i < m_model.NALGAE; i++)
                        {
                            // Only classes flagged mobile are counted. With three classes flagged
                            // 1, 0, 1 and Bio values 2.0, 5.0, 1.5 mg/L, the layer gains 3.5 mg/L.
                            if (m_model.PhytoModule.Classes[i].mobility_flag == 1)
                                vals1[0][s][k] += vals2[i][s][k];
                        }
                    }
                }
            }

            return vals1;
        }

        /// <summary>
        /// Older layout: sums five stored series, CHC, CHD, CHG, WQ_ROC and WQ_LOC, all without
        /// scaling, in the slots 0 to 4 of data. There is no WQ_Bio read or mobility filter in this
        /// path.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            var cellCount = cellList == null ? m_model.Grid.LC : cellList.Length;
            var modelWq = m_model.WQModule;

            float[][][] vals1 = null;
            var data = new float[5][][];

            // Same rule as the newer layout: an index above zero reads the output file, otherwise
            // each series comes from GetWQIC.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                vals1 = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
                if (vals1 != null) data[0] = vals1[0];
                vals1 = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
                if (vals1 != null) data[1] = vals1[0];
                vals1 = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
                if (vals1 != null) data[2] = vals1[0];
                vals1 = m_out.ReadData(Parameters.WQ_ROC, timeIdx, cellList);
                if (vals1 != null) data[3] = vals1[0];
                vals1 = m_out.ReadData(Parameters.WQ_LOC, timeIdx, cellList);
                if (vals1 != null) data[4] = vals1[0];
            }
            else
            {
                vals1 = GetWQIC(Parameters.WQ_CHC, cellList);
                if (vals1 != null) data[0] = vals1[0];
                vals1 = GetWQIC(Parameters.WQ_CHD, cellList);
                if (vals1 != null) data[1] = vals1[0];
                vals1 = GetWQIC(Parameters.WQ_CHG, cellList);
                if (vals1 != null) data[2] = vals1[0];
                vals1 = GetWQIC(Parameters.WQ_ROC, cellList);
                if (vals1 != null) data[3] = vals1[0];
                vals1 = GetWQIC(Parameters.WQ_LOC, cellList);
                if (vals1 != null) data[4] = vals1[0];
            }

            // Result shape matches GetValues103, [1][cellCount][m_NK], so both layouts can be
            // swapped freely by the dispatcher.
            vals1 = ArrayResize.New<float>(1, cellCount, m_NK);
            for (int s = 0; s < cellCount; s++)
            {
                int c = cellList == null ? s : cellList[s];
                for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
                {
                    // Every non-null series is added as is; for example CHC 0.4, CHD 0.2, CHG 0.1,
                    // ROC 1.0 and LOC 0.8 give 2.5 in that layer.
                    for (int i = 0; i < 5; i++)
                    {
                        if (data[i] != null)
                            vals1[0][s][k] += data[i][s][k];
                    }
                }
            }

            return vals1;
        }

        /// <summary>
        /// Single-location time series for sub-file isub. It returns null when that file does not
        /// exist on disk, so callers must handle a missing series.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            var filename = GetFileNameHF(isub);
            if (System.IO.File.Exists(filename) == false) return null;
            // A reader is created here only when none was passed and the prefix is "HFRE_WQ_"; any
            // other prefix with a null reader reaches the IsOpened check unchanged.
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_") outputHF = new OutputHF_WQ(m_model, filename);

            // The open state is captured first so the file is closed afterwards only if this call
            // opened it; a reader the caller opened stays open for further reads.
            var open = outputHF.IsOpened;
            if (open == false) outputHF.Open(filename, true);
            var data = IsVer103() ? GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell) : GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);
            if (open == false) outputHF.Close();
            return data;
        }

        /// <summary>
        /// Single-point version of GetValues103: one layer array per component instead of a
        /// cell-by-layer grid. The same ROC plus LOC plus mobile Bio sum is built for the given
        /// cell.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            var modelWq = m_model.WQModule;

            float[][] vals1 = null;
            var data = new float[2][];
            float[][] vals2 = null;

            int[] cellList = null;

            // Saved data is read when the index is above zero, or when it is zero and the time is
            // past TBEGIN. For example timeIdx 0 at time TBEGIN + 0.5 reads the first saved point,
            // but timeIdx 0 at exactly TBEGIN uses initial conditions.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                vals1 = outputHF.ReadDataHF(Parameters.WQ_ROC, timeIdx, nPts, iPt, cell);
                if (vals1 != null) data[0] = vals1[0];
                vals1 = outputHF.ReadDataHF(Parameters.WQ_LOC, timeIdx, nPts, iPt, cell);
                if (vals1 != null) data[1] = vals1[0];
                vals2 = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
            }
            else
            {
                if (cell != null)
                {
                    cellList = new int[1];
                    // GetWQIC takes cell positions, so the cell's ID minus one is passed as the
                    // only entry.
                    cellList[0] = cell.ID - 1;
                }
                float[][][] vals3 = null;
                vals3 = GetWQIC(Parameters.WQ_ROC, cellList);
                // Indexing [0][0] takes the first component and the one requested cell, leaving
                // that cell's layer array.
                if (vals3 != null) data[0] = vals3[0][0];
                vals3 = GetWQIC(Parameters.WQ_LOC, cellList);
                if (vals3 != null) data[1] = vals3[0][0];
                vals3 = GetWQIC(Parameters.WQ_Bio, cellList);
                // The Bio initial conditions keep their class dimension, [class][cell], so the
                // single requested cell is taken from each class to give per-class layer arrays.
                if (vals3 != null)
                {
                    vals2 = new float[vals3.Length][];
                    for (int i = 0; i < vals3.Length; i++) vals2[i] = vals3[i][0];
                }
            }

            vals1 = ArrayResize.New<float>(1, m_NK);
            // The layer range comes from the passed cell's KL, so the layers summed are those of
            // this cell from its bottom layer to m_NK - 1.
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (data[i] != null)
                        vals1[0][k] += data[i][k];
                }

                if (vals2 != null)
                {
                    for (int i = 0; i < m_model.NALGAE; i++)
                    {
                        if (m_model.PhytoModule.Classes[i].mobility_flag == 1)
                            vals1[0][k] += vals2[i][k];
                    }
                }
            }

            return vals1;
        }

        /// <summary>
        /// Single-point version of GetValues102: CHC, CHD, CHG, WQ_ROC and WQ_LOC are read for one
        /// location and added unscaled, layer by layer.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            var modelWq = m_model.WQModule;

            float[][] vals1 = null;
            var data = new float[5][];

            int[] cellList = null;

            // Same time test as GetValuesHF10300, so both layouts switch from initial conditions
            // to saved data at the same moment.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                vals1 = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
                if (vals1 != null) data[0] = vals1[0];
                vals1 = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
                if (vals1 != null) data[1] = vals1[0];
                vals1 = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
                if (vals1 != null) data[2] = vals1[0];
                vals1 = outputHF.ReadDataHF(Parameters.WQ_ROC, timeIdx, nPts, iPt, cell);
                if (vals1 != null) data[3] = vals1[0];
                vals1 = outputHF.ReadDataHF(Parameters.WQ_LOC, timeIdx, nPts, iPt, cell);
                if (vals1 != null) data[4] = vals1[0];
            }
            else
            {
                if (cell != null)
                {
                    cellList = new int[1];
                    cellList[0] = cell.ID - 1;
                }
                float[][][] vals2 = null;
                vals2 = GetWQIC(Parameters.WQ_CHC, cellList);
                if (vals2 != null) data[0] = vals2[0][0];
                vals2 = GetWQIC(Parameters.WQ_CHD, cellList);
                if (vals2 != null) data[1] = vals2[0][0];
                vals2 = GetWQIC(Parameters.WQ_CHG, cellList);
                if (vals2 != null) data[2] = vals2[0][0];
                vals2 = GetWQIC(Parameters.WQ_ROC, cellList);
                if (vals2 != null) data[3] = vals2[0][0];
                vals2 = GetWQIC(Parameters.WQ_LOC, cellList);
                if (vals2 != null) data[4] = vals2[0][0];
            }

            // One component with m_NK layers; each series contributes from the cell's bottom layer
            // upward.
            vals1 = ArrayResize.New<float>(1, m_NK);
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (data[i] != null)
                        vals1[0][k] += data[i][k];
                }
            }

            return vals1;
        }
    }

  /// <summary>
  /// Derived nitrogen total: refractory and labile nitrogen are added as stored, while carbon-based
  /// terms are converted with nitrogen ratios.
  /// </summary>
  public class ParticulateOrganicNitrogen : WaterQuality
  {
      /// <summary>
      /// Registered under WQ_PON with two mg/L unit entries, matching the other derived totals.
      /// </summary>
      public ParticulateOrganicNitrogen(Model model) : base(model, Parameters.WQ_PON)
      {
          Name = "Particulate Organic Nitrogen";
          Desc = "Particulate Organic Nitrogen (PON) (Derived)";
          Abbr = "PON";
          m_NC = 1;
          m_units = new Units[2] {new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter()};
      }

      public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
      {
          if (IsVer103() == false)
              return GetValues102(time, timeIdx, cellList);
          return GetValues103(time, timeIdx, cellList);
      }

      /// <summary>
      /// Sums WQ_RON and WQ_LON with the mobile WQ_Bio classes, each class scaled by its own
      /// nitrogen_to_carbon_ratio. The Bio values are therefore turned into nitrogen per class
      /// rather than with one shared factor.
      /// </summary>
      public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
      {
          var cellCount = cellList == null ? m_model.Grid.LC : cellList.Length;
          var modelWq = m_model.WQModule;

          float[][][] vals1 = null;
          var data = new float[2][][];
          float[][][] vals2 = null;

          // An index above zero reads saved output; zero or below uses GetWQIC, as in the carbon
          // class.
          timeIdx = GetTimeIdx(time, timeIdx);
          if (timeIdx > 0)
          {
              vals1 = m_out.ReadData(Parameters.WQ_RON, timeIdx, cellList);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_LON, timeIdx, cellList);
              if (vals1 != null) data[1] = vals1[0];
              vals2 = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
          }
          else
          {
              vals1 = GetWQIC(Parameters.WQ_RON, cellList);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_LON, cellList);
              if (vals1 != null) data[1] = vals1[0];
              vals2 = GetWQIC(Parameters.WQ_Bio, cellList);
          }

          vals1 = ArrayResize.New<float>(1, cellCount, m_NK);
          for (int s = 0; s < cellCount; s++)
          {
              int c = cellList == null ? s : cellList[s];
              for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
              {
                  for (int i = 0; i < 2; i++)
                  {
                      if (data[i] != null)
                          vals1[0][s][k] += data[i][s][k];
                  }

                  if (vals2 != null)
                  {
                      for (int i = 0; i < m_model.NALGAE; i++)
                      {
                          if (m_model.PhytoModule.Classes[i].mobility_flag == 1)
                              vals1[0][s][k] += vals2[i][s][k] * m_model.PhytoModule.Classes[i].stoichiometry.nitrogen_to_carbon_ratio;
                      }
                  }
              }
          }

          return vals1;
      }

      /// <summary>
      /// Older layout: CHC, CHD and CHG are converted with the module constants ANCc, ANCd and
      /// ANCg, while WQ_RON and WQ_LON in slots 3 and 4 are added unchanged.
      /// </summary>
      public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
      {
          var cellCount = cellList == null ? m_model.Grid.LC : cellList.Length;
          var modelWq = m_model.WQModule;

          float[][][] vals1 = null;
          var data = new float[5][][];

          timeIdx = GetTimeIdx(time, timeIdx);
          if (timeIdx > 0)
          {
              vals1 = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
              if (vals1 != null) data[2] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_RON, timeIdx, cellList);
              if (vals1 != null) data[3] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_LON, timeIdx, cellList);
              if (vals1 != null) data[4] = vals1[0];
          }
          else
          {
              vals1 = GetWQIC(Parameters.WQ_CHC, cellList);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_CHD, cellList);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_CHG, cellList);
              if (vals1 != null) data[2] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_RON, cellList);
              if (vals1 != null) data[3] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_LON, cellList);
              if (vals1 != null) data[4] = vals1[0];
          }

          vals1 = ArrayResize.New<float>(1, cellCount, m_NK);
          for (int s = 0; s < cellCount; s++)
          {
              int c = cellList == null ? s : cellList[s];
              for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
              {
                  // Each series has its own factor, so their order in data must match: slot 0 with
                  // ANCc, slot 1 with ANCd, slot 2 with ANCg. For example CHC 1.0 with ANCc 0.167
                  // adds 0.167.
                  if (data[0] != null)
                      vals1[0][s][k] += data[0][s][k] * (float)modelWq.ANCc;
                  if (data[1] != null)
                      vals1[0][s][k] += data[1][s][k] * (float)modelWq.ANCd;
                  if (data[2] != null)
                      vals1[0][s][k] += data[2][s][k] * (float)modelWq.ANCg;
                  // Slots 3 and 4 already hold nitrogen and are summed without conversion.
                  for (int i = 3; i < 5; i++)
                  {
                      if (data[i] != null)
                          vals1[0][s][k] += data[i][s][k];
                  }
              }
          }

          return vals1;
      }

      /// <summary>
      /// Unlike the carbon class, no file check or open and close happens here; outputHF is passed
      /// to the chosen layout as given and isub is not used.
      /// </summary>
      public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
      {
          if (IsVer103() == false)
              return GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);
          return GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell);
      }

      /// <summary>
      /// Single-point form of GetValues103 for nitrogen: RON plus LON plus each mobile Bio class
      /// scaled by its nitrogen_to_carbon_ratio.
      /// </summary>
      public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
      {
          var modelWq = m_model.WQModule;

          float[][] vals1 = null;
          var data = new float[2][];
          float[][] vals2 = null;

          int[] cellList = null;

          // Saved data is used for an index above zero, or index zero past TBEGIN; only index zero
          // at or before TBEGIN, or a negative index, falls back to initial conditions.
          if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
          {
              vals1 = outputHF.ReadDataHF(Parameters.WQ_RON, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_LON, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[1] = vals1[0];
              vals2 = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
          }
          else
          {
              // The initial-condition lookup is built from cell.ID - 1 with no null check on cell,
              // so this branch needs a cell to be passed.
              cellList = new int[1];
              cellList[0] = cell.ID - 1;
              float[][][] vals3=null;
              vals3 = GetWQIC(Parameters.WQ_RON, cellList);
              if (vals3 != null) data[0] = vals3[0][0];
              vals3 = GetWQIC(Parameters.WQ_LON, cellList);
              if (vals3 != null) data[1] = vals3[0][0];
              vals3 = GetWQIC(Parameters.WQ_Bio, cellList);
              if (vals3 != null)
              {
                  vals2 = new float[vals3.Length][];
                  // Each Bio class is reduced to the one requested cell so that vals2[i][k]
                  // matches the live-data layout.
                  for (int i = 0; i < vals3.Length; i++) vals2[i] = vals3[i][0];
              }
          }

          vals1 = ArrayResize.New<float>(1, m_NK);
          for (int k = cell.KL - 1; k < m_NK; k++)
          {
              for (int i = 0; i < 2; i++)
              {
                  if (data[i] != null)
                      vals1[0][k] += data[i][k];
              }

              if (vals2 != null)
              {
                  for (int i = 0; i < m_model.NALGAE; i++)
                  {
                      if (m_model.PhytoModule.Classes[i].mobility_flag == 1)
                          vals1[0][k] += vals2[i][k] * m_model.PhytoModule.Classes[i].stoichiometry.nitrogen_to_carbon_ratio;
                  }
              }
          }

          return vals1;
      }

      /// <summary>
      /// Single-point form of GetValues102 for nitrogen: CHC, CHD and CHG scaled by ANCc, ANCd and
      /// ANCg, plus unscaled RON and LON.
      /// </summary>
      public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
      {
          var modelWq = m_model.WQModule;

          float[][] vals1 = null;
          var data = new float[5][];

          if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
          {
              vals1 = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[2] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_RON, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[3] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_LON, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[4] = vals1[0];
          }
          else
          {
              int[] cellList = new int[1];
              cellList[0] = cell.ID - 1;
              float[][][] vals2=null;
              vals2 = GetWQIC(Parameters.WQ_CHC, cellList);
              if (vals2 != null) data[0] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_CHD, cellList);
              if (vals2 != null) data[1] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_CHG, cellList);
              if (vals2 != null) data[2] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_RON, cellList);
              if (vals2 != null) data[3] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_LON, cellList);
              if (vals2 != null) data[4] = vals2[0][0];
          }

          vals1 = ArrayResize.New<float>(1, m_NK);
          for (int k = cell.KL - 1; k < m_NK; k++)
          {
              // The factors are double module values cast to float per use, keeping the sum in
              // single precision like the stored data.
              if (data[0] != null)
                  vals1[0][k] += data[0][k] * (float)modelWq.ANCc;
              if (data[1] != null)
                  vals1[0][k] += data[1][k] * (float)modelWq.ANCd;
              if (data[2] != null)
                  vals1[0][k] += data[2][k] * (float)modelWq.ANCg;
              // Slots 3 and 4 (RON, LON) go in unscaled, as in the grid version.
              for (int i = 3; i < 5; i++)
              {
                  if (data[i] != null)
                      vals1[0][k] += data[i][k];
              }
          }

          return vals1;
      }
  }

  /// <summary>
  /// Derived phosphorus total: the carbon-based terms are converted with a factor that depends on
  /// the local P4D value instead of a fixed ratio.
  /// </summary>
  public class ParticulateOrganicPhosphorus : WaterQuality
  {
      /// <summary>
      /// Registered under WQ_POP with two mg/L unit entries, like the carbon and nitrogen totals.
      /// </summary>
      public ParticulateOrganicPhosphorus(Model model) : base(model, Parameters.WQ_POP)
      {
          Name = "Particulate Organic Phosphorus";
          Desc = "Particulate Organic Phosphorus (POP) (Derived)";
          Abbr = "POP";
          m_NC = 1;
          m_units = new Units[2] {new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter()};
      }

      public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
      {
          if (IsVer103() == false)
              return GetValues102(time, timeIdx, cellList);
          return GetValues103(time, timeIdx, cellList);
      }

      /// <summary>
      /// Sums WQ_ROP, WQ_LOP and WQ_P4D, then adds the mobile Bio classes multiplied by cp, a
      /// factor computed in each layer from that layer's P4D value.
      /// </summary>
      public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
      {
          var cellCount = cellList == null ? m_model.Grid.LC : cellList.Length;
          var modelWq = m_model.WQModule;

          float[][][] vals1 = null;
          var data = new float[3][][];
          float[][][] vals2 = null;
          // cp starts at 0 and is only set when P4D was read. Without P4D the mobile Bio classes
          // add nothing, while ROP and LOP still count.
          float cp = 0;

          timeIdx = GetTimeIdx(time, timeIdx);
          if (timeIdx > 0)
          {
              vals1 = m_out.ReadData(Parameters.WQ_ROP, timeIdx, cellList);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_LOP, timeIdx, cellList);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_P4D, timeIdx, cellList);
              if (vals1 != null) data[2] = vals1[0];
              vals2 = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
          }
          else
          {
              vals1 = GetWQIC(Parameters.WQ_ROP, cellList);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_LOP, cellList);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_P4D, cellList);
              if (vals1 != null) data[2] = vals1[0];
              vals2 = GetWQIC(Parameters.WQ_Bio, cellList);
          }

          vals1 = ArrayResize.New<float>(1, cellCount, m_NK);
          for (int s = 0; s < cellCount; s++)
          {
              int c = cellList == null ? s : cellList[s];
              for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
              {
                  // All three slots go in unscaled, so the P4D value itself is part of the total
                  // as well as driving cp.
                  for (int i = 0; i < 3; i++)
                  {
                      if (data[i] != null)
                          vals1[0][s][k] += data[i][s][k];
                  }

                  // cp = 1 / (CPprm1 + CPprm2 * exp(-CPprm3 * P4D)). For example with CPprm1 42,
                  // CPprm2 85, CPprm3 200 and P4D 0.01: exp(-2) is about 0.135, the denominator is
                  // about 53.5 and cp about 0.0187.
                  if (data[2] != null)
                      cp = 1f / (float)(modelWq.CPprm1 + modelWq.CPprm2 * Math.Exp(-modelWq.CPprm3 * data[2][s][k]));

                  if (vals2 != null)
                  {
                      for (int i = 0; i < m_model.NALGAE; i++)
                      {
                          if (m_model.PhytoModule.Classes[i].mobility_flag == 1)
                              vals1[0][s][k] += vals2[i][s][k] * cp;
                      }
                  }
              }
          }

          return vals1;
      }

      /// <summary>
      /// Older layout: CHC, CHD and CHG are scaled by cp from P4D in slot 5, ROP and LOP in slots 3
      /// and 4 are added unchanged, and the P4D series in slot 5 is used only to compute cp, not
      /// added.
      /// </summary>
      public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
      {
          var cellCount = cellList == null ? m_model.Grid.LC : cellList.Length;
          var modelWq = m_model.WQModule;

          float[][][] vals1 = null;
          var data = new float[6][][];
          float cp = 0;

          timeIdx = GetTimeIdx(time, timeIdx);
          if (timeIdx > 0)
          {
              vals1 = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
              if (vals1 != null) data[2] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_ROP, timeIdx, cellList);
              if (vals1 != null) data[3] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_LOP, timeIdx, cellList);
              if (vals1 != null) data[4] = vals1[0];
              vals1 = m_out.ReadData(Parameters.WQ_P4D, timeIdx, cellList);
              if (vals1 != null) data[5] = vals1[0];
          }
          else
          {
              vals1 = GetWQIC(Parameters.WQ_CHC, cellList);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_CHD, cellList);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_CHG, cellList);
              if (vals1 != null) data[2] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_ROP, cellList);
              if (vals1 != null) data[3] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_LOP, cellList);
              if (vals1 != null) data[4] = vals1[0];
              vals1 = GetWQIC(Parameters.WQ_P4D, cellList);
              if (vals1 != null) data[5] = vals1[0];
          }

          vals1 = ArrayResize.New<float>(1, cellCount, m_NK);
          for (int s = 0; s < cellCount; s++)
          {
              int c = cellList == null ? s : cellList[s];
              for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
              {
                  // cp is set before the scaled sum so each layer uses its own P4D value; with no
                  // P4D it stays 0 and the three scaled series add nothing.
                  if (data[5] != null)
                      cp = 1f / (float)(modelWq.CPprm1 + modelWq.CPprm2 * Math.Exp(-modelWq.CPprm3 * data[5][s][k]));

                  // For example CHC 1.0, CHD 0.5 and CHG 0.5 with cp 0.0187 add about 0.0374 to
                  // the layer.
                  for (int i = 0; i < 3; i++)
                  {
                      if (data[i] != null)
                          vals1[0][s][k] += data[i][s][k] * cp;
                  }

                  // Only slots 3 and 4 are added directly; slot 5 is left out of the total.
                  for (int i = 3; i < 5; i++)
                  {
                      if (data[i] != null)
                          vals1[0][s][k] += data[i][s][k];
                  }
              }
          }

          return vals1;
      }

      /// <summary>
      /// As in the nitrogen class, outputHF is used as passed, with no file check, open or close,
      /// and isub is not used.
      /// </summary>
      public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
      {
          if (IsVer103() == false)
              return GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);
          return GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell);
      }

      /// <summary>
      /// Single-point form of GetValues103 for phosphorus: ROP, LOP and P4D unscaled, plus mobile
      /// Bio classes scaled by a cp from this cell's P4D in each layer.
      /// </summary>
      public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
      {
          var modelWq = m_model.WQModule;

          float[][] vals1 = null;
          var data = new float[3][];
          float[][] vals2 = null;
          float cp = 0;

          // Same switch between saved data and initial conditions as the other point methods,
          // keyed on timeIdx and TBEGIN.
          if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
          {
              vals1 = outputHF.ReadDataHF(Parameters.WQ_ROP, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_LOP, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_P4D, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[2] = vals1[0];
              vals2 = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
          }
          else
          {
              // The initial-condition lookup uses the cell's ID minus one as its only position,
              // and dereferences cell without a null check.
              int[] cellList = new int[1];
              cellList[0] = cell.ID - 1;
              float[][][] vals3 = null;
              vals3 = GetWQIC(Parameters.WQ_ROP, cellList);
              if (vals3 != null) data[0] = vals3[0][0];
              vals3 = GetWQIC(Parameters.WQ_LOP, cellList);
              if (vals3 != null) data[1] = vals3[0][0];
              vals3 = GetWQIC(Parameters.WQ_P4D, cellList);
              if (vals3 != null) data[2] = vals3[0][0];
              vals3 = GetWQIC(Parameters.WQ_Bio, cellList);
              if (vals3 != null)
              {
                  vals2 = new float[vals3.Length][];
                  for (int i = 0; i < vals3.Length; i++) vals2[i] = vals3[i][0];
              }
          }

          vals1 = ArrayResize.New<float>(1, m_NK);
          for (int k = cell.KL - 1; k < m_NK; k++)
          {
              for (int i = 0; i < 3; i++)
              {
                  if (data[i] != null)
                      vals1[0][k] += data[i][k];
              }

              // cp is recomputed per layer from that layer's P4D, so layers with different P4D get
              // different factors.
              if (data[2] != null)
                  cp = 1f / (float)(modelWq.CPprm1 + modelWq.CPprm2 * Math.Exp(-modelWq.CPprm3 * data[2][k]));

              if (vals2 != null)
              {
                  for (int i = 0; i < m_model.NALGAE; i++)
                  {
                      if (m_model.PhytoModule.Classes[i].mobility_flag == 1)
                          vals1[0][k] += vals2[i][k] * cp;
                  }
              }
          }

          return vals1;
      }

      /// <summary>
      /// Single-point form of GetValues102 for phosphorus: CHC, CHD and CHG scaled by cp from P4D
      /// in slot 5, plus unscaled ROP and LOP.
      /// </summary>
      public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
      {
          var modelWq = m_model.WQModule;

          float[][] vals1 = null;
          var data = new float[6][];
          float cp = 0;

          if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
          {
              vals1 = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[0] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[1] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[2] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_ROP, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[3] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_LOP, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[4] = vals1[0];
              vals1 = outputHF.ReadDataHF(Parameters.WQ_P4D, timeIdx, nPts, iPt, cell);
              if (vals1 != null) data[5] = vals1[0];
          }
          else
          {
              int[] cellList = new int[1];
              cellList[0] = cell.ID - 1;
              float[][][] vals2 = null;
              vals2 = GetWQIC(Parameters.WQ_CHC, cellList);
              if (vals2 != null) data[0] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_CHD, cellList);
              if (vals2 != null) data[1] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_CHG, cellList);
              if (vals2 != null) data[2] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_ROP, cellList);
              if (vals2 != null) data[3] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_LOP, cellList);
              if (vals2 != null) data[4] = vals2[0][0];
              vals2 = GetWQIC(Parameters.WQ_P4D, cellList);
              if (vals2 != null) data[5] = vals2[0][0];
          }

          vals1 = ArrayResize.New<float>(1, m_NK);
          for (int k = cell.KL - 1; k < m_NK; k++)
          {
              // The P4D slot is read first so cp is ready before the three scaled series are added
              // in the same layer.
              if (data[5] != null)
                  cp = 1f / (float)(modelWq.CPprm1 + modelWq.CPprm2 * Math.Exp(-modelWq.CPprm3 * data[5][k]));

              for (int i = 0; i < 3; i++)
              {
                  if (data[i] != null)
                      vals1[0][k] += data[i][k] * cp;
              }

              // Slots 3 and 4 are added directly; P4D in slot 5 only feeds cp.
              for (int i = 3; i < 5; i++)
              {
                  if (data[i] != null)
                      vals1[0][k] += data[i][k];
              }
          }

          return vals1;
      }
  }

  /// <summary>
  /// Stored refractory carbon component read by the carbon total. It sets m_editable to true and
  /// keeps the base class's value reading.
  /// </summary>
  public class RefractoryPOC : WaterQuality
    {
        public RefractoryPOC(Model model) : base(model, Parameters.WQ_ROC)
        {
            Name = "Refractory Particulate Organic Carbon";
            Desc = "Refractory Particulate Organic Carbon (RPOC)";
            Abbr = "RPOC";
            // Marks this stored parameter as editable, which the three derived totals above do not
            // do.
            m_editable = true;
            m_NC = 1;
        }
    }

    /// <summary>
    /// Stored labile carbon component read by the carbon total through WQ_LOC, set up the same way
    /// as RefractoryPOC.
    /// </summary>
    public class LabilePOC : WaterQuality
    {
        public LabilePOC(Model model) : base(model, Parameters.WQ_LOC)
        {
            Name = "Labile Particulate Organic Carbon";
            Desc = "Labile Particulate Organic Carbon (LPOC)";
            Abbr = "LPOC";
            m_editable = true;
            m_NC = 1;
        }
    }
}
