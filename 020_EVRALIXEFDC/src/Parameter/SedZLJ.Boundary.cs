/*
 * Supplies SEDZLJ bed results to views as per-cell arrays, read from the bed output held by the
 * model results. SedZLJParameter sets shared sizing and view options and provides three read
 * paths: one aggregated value per cell, a time series built by running that aggregation once per
 * time index, and a per-layer profile padded to the model's layer count. Subclasses mostly relabel
 * and set units. The overrides other than the core-zone one read one or two output items directly,
 * only for time indices above zero, often summing over classes and marking cells at or below HOFF
 * depth as NaN.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter {
  public class SedZLJParameter : Parameter {
    #region Constructors
    public SedZLJParameter(Model model, Parameters parId)
      : base(model, parId) {
      Group= Group.SEDZLJ;
      // These defaults of one class and one layer stay in effect when the bed output is missing or
      // has no item for this ID.
      m_NC = 1;
      m_NK = 1;
      m_ValidMin = 0f;

      m_out        = m_model.Results.OutputBedZLJ;
      m_3D         = View3DType.BottomGradient;
      ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;

      // Sizes come from the output file's item, so an item with, say, 3 classes and 5 layers gives
      // m_NC 3 and m_NK 5.
      if (m_out != null && m_out.Items.ContainsKey(ID)) {
        OutputItem item = m_out.Items[ID];
        m_NC    = item.Classes;
        m_NK    = item.Layers;
      }
    }
    /// <summary>
    /// Passes identifier 0 to the main constructor, then marks the instance inactive and sets
    /// ViewOpt to 0, clearing every view flag the main constructor set.
    /// </summary>
    public SedZLJParameter(Model model)
      : this(model, 0) {
      this.Active = false;
      this.ViewOpt = 0;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Aggregates bed layers into one value per cell. It reads layered values, the bed-top layer
    /// index per cell and, for some layer options, the bed thickness, then hands them to
    /// VerticalAggregation.AggregationBed and picks the requested class.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      var CL  = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[][] agg = ArrayResize.New<float>(1,CL);
      float[][][] uLyr    = GetValues    (time, timeIdx, cellIdx);
      // A failed read returns null before any bed-top or thickness lookup is made.
      if (uLyr == null) {
        return null;
      }
      BedSedimentTop topP      = (BedSedimentTop)m_model.GetParameter(Parameters.SEDBDTOP);
      int[] bedTop      = topP.GetBedTop(time, timeIdx, cellIdx);
      BedSedimentThickness thickP = (BedSedimentThickness)m_model.GetParameter(Parameters.SEDBD);
      float[][] bedThickness = null;
      if (thickP != null) {
        // Thickness is fetched only for legacy layer options -8, -7, -6 and 0; for any other
        // option, e.g. 1, bedThickness reaches the aggregation as null.
        switch (lyrOpts.LegacyLayerOption()) {
          case -8: case -7:  case -6: // 2Ds_
          case 0:             // 3D
            bedThickness= thickP.GetVerticallyAggregatedValues(time, timeIdx, new FieldRequest{ ParameterId = thickP.ID }, cellIdx);
            break;
        }
      }
      // At time index 0 or below the aggregation is skipped and the freshly allocated 1-by-CL
      // array is returned unchanged, even though layered values were read.
      if (timeIdx > 0) {
        float[] wd = m_model.Results.GetWaterDepth(time,  timeIdx, cellIdx);
        agg        = VerticalAggregation.AggregationBed(m_model, lyrOpts.LegacyLayerOption(), lyrOpts.LegacyLevel(), bedTop, bedThickness, uLyr, cellIdx);
        return GetClassValues(agg, lyrOpts.ClassOption, cellIdx);
      }
      return agg;
    }
    
    /// <summary>
    /// Builds a CL × time × 1 series by running the aggregation once per time index. timeIdxEnd is
    /// passed by ref, so the caller learns the last index actually filled.
    /// </summary>
    public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx) {
      float[][][] result = null;
      int CL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

      int c;
      float[][] agg = null;
      // Remembers whether the output was already open, so that it is closed at the end only if
      // this method opened it.
      bool alreadyOpen = (m_out != null && m_out.IsOpened);
      if (m_out != null && !alreadyOpen)
        m_out.Open();

      double[] times = m_model.GetTimes(ID,false);
      // The end index is clamped to the last stored time: with 10 times and a requested range
      // 3..15, timeIdxEnd becomes 9 and 7 steps are read.
      timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
      int timeIdxLen = (timeIdxEnd - timeIdxBegin) + 1;
      ArrayResize.Resize3D(ref result, CL, timeIdxLen, 1);

      // Without a time list, timing falls back to the run control start and end, and t stays at
      // the start time for every step; t and endtime only feed the progress display.
      double t = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
      double endtime = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];

      IODiagnostic.Instance.Reset(timeIdxLen);
      Utilities.isEscape = false;
      for (int j = 0; j < timeIdxLen; j++) {
        c = timeIdxBegin + j;
        // An escape request or a failed read stops the loop, cutting timeIdxLen and timeIdxEnd
        // back to the steps already done; result keeps its full allocated length.
        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) {
          timeIdxLen = j;
          timeIdxEnd = c-1;
          break;
        }
        t = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[c];
        // Time -1 is passed, so the step is selected by the index c alone.
        agg = GetVerticallyAggregatedValues(-1, c, lyrOpts, cellIdx);
        if (agg== null) {
          timeIdxLen = j;
          timeIdxEnd = c - 1;
          break;
        }
        for (int i = 0; i < CL; i++) {
          // Only the first row of the aggregate is kept; for the bedload vector type that row
          // holds just the x component.
          result[i][j][0] = agg[0][i];
        }
        IODiagnostic.Instance.UpdateProgress(timeIdxLen, j, t, endtime);
      }

      if (m_out != null && !alreadyOpen)
        m_out.Close();

      return result;
    }

    /// <summary>
    /// Returns a profile of exactly KB layers per cell for the requested class. A class option
    /// above m_NC returns null, and this check uses m_NC before it is refreshed from the output
    /// item.
    /// </summary>
    public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      if(lyrOpts.ClassOption > m_NC)
        return null;
      var            CL = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
      float[][]     lyr = new float[CL][];
      FieldRequest frOpt = new FieldRequest() { ParameterId = ID };

      if (m_out != null && m_out.Items.ContainsKey(ID)) {
        OutputItem item = m_out.Items[ID];
        m_NC = item.Classes;
      }

      float[][][] uLyr = GetValues(time, timeIdx, cellIdx);
      if (uLyr == null) 
        return null;

      // Past the first time index, layer values come straight from the output file for this ID;
      // the earlier GetValues result then serves only as a null check and as the per-cell stored
      // layer count.
      if (timeIdx > 0) {
        float[][][] ja = m_out.ReadData(ID, timeIdx, cellIdx);
        if (ja == null) {
          return null;
        }

        float[][] vCV = GetClassValues(ja, lyrOpts.ClassOption, cellIdx)[0];

        for (int c = 0; c < CL; c++) {
          lyr[c] = new float[m_model.KB];
          for (int k = 0; k < m_model.KB; k++) {
            // Layers beyond the cell's stored count repeat the last stored value: with KB 5 and 3
            // stored layers, k 3 and 4 copy layer 2.
            if (k < uLyr[0][c].Length) {
              lyr[c][k] = vCV[c][k];
            }
            else {
              lyr[c][k] = vCV[c][vCV[c].Length - 1];
            }
          }
        }
      }
      else {
        // At the start, values come from the requested class of GetValues, padded the same way.
        float[][][] cv = GetClassValues(uLyr, lyrOpts.ClassOption, cellIdx);
        for (int c = 0; c < CL; c++) {
          lyr[c] = new float[m_model.KB];
          for (int k = 0; k < m_model.KB; k++) {
            if (k < uLyr[0][c].Length) {
              lyr[c][k] = cv[0][c][k];
            }
            else {
              lyr[c][k] = cv[0][c][cv[0][c].Length - 1];
            }
          }
        }
      }
      return lyr;
    }    
    #endregion
  }
  /// <summary>
  /// Editable core-zone map; its view options leave out the time-series and vertical-profile views
  /// the base enables.
  /// </summary>
  public class SedZLJCoreZone : SedZLJParameter {

    public SedZLJCoreZone(Model model)
      : base(model, Common.Enums.Parameters.SedZLJCoreZone) {
      Abbr     = "";
      Name     = "SEDZLJ Core ID";
      Desc     = "SEDZLJ Core Zone";
      m_editable  = true;
      ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }

    /// <summary>
    /// Core numbers come from LCORENO at each requested cell, or every cell when none are given,
    /// at every time index.
    /// The output file is not read.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      // lyrOpts is never read, so class and layer choices have no effect on the result.
      float[][] agg = ArrayResize.New<float>(1, LC);
      for (int L = 0; L < LC; L++) {
        agg[0][L] = m_model.SedimentModule.SedZLJ.LCORENO[cellIdx == null ? L : cellIdx[L]];
      }

      return agg;
    }
  }
  /// <summary>
  /// Erosion and deposition rates keep the base aggregation and differ only in ID, labels and
  /// areal-density units.
  /// </summary>
  public class SedZLJErosionRate : SedZLJParameter {
    public SedZLJErosionRate(Model model)
      : base(model, Common.Enums.Parameters.SedZLJErosionRate) {
      Abbr = "ETOTO";
      Name = "SEDZLJ Erosion Rate";
      Desc = "SEDZLJ Erosion Rate";
      m_units = new Units[]{
                                              new ArealDensityGramPerSqCentimeter(),
                                              new ArealDensityGramPerSqCentimeter(),
                                            
                                            };


    }
  }
  public class SedZLJDepositionRate : SedZLJParameter {
    public SedZLJDepositionRate(Model model)
      : base(model, Common.Enums.Parameters.SedZLJDepositionRate) {
      Abbr = "DEPO";
      Name = "SEDZLJ Deposition Rate";
      Desc = "SEDZLJ Deposition Rate";
      m_units = new Units[]{
                                              new ArealDensityGramPerSqCentimeter(),
                                              new ArealDensityGramPerSqCentimeter(),
                                            
                                            };
    }
  }
  public class SedZLJNetRate : SedZLJParameter {
    public SedZLJNetRate(Model model)
      : base(model, Common.Enums.Parameters.SedZLJNetRate) {
      Abbr = "Dep/Ero";
      Name = "SEDZLJ Net Deposition/Erosion Rate";
      Desc = "SEDZLJ Net Deposition/Erosion Rate";
      m_units = new Units[]{
                                              new UnitFluxGramPerSqCentimeterPerSec(),
                                              new UnitFluxGramPerSqCentimeterPerSec(),
                                            
                                            };

      ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }
    /// <summary>
    /// Net rate is deposition minus erosion for the first class and layer, multiplied by 86400
    /// (seconds per day), so positive values mean net deposition.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      var CL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[][] agg = ArrayResize.New<float>(1, CL);
      if (timeIdx > 0) {
        float[] wd = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
        float[][][] erodeRate = m_out.ReadData(Parameters.SedZLJErosionRate, timeIdx, cellIdx);
        float[][][] depRate = m_out.ReadData(Parameters.SedZLJDepositionRate, timeIdx, cellIdx);
        // Both rates are needed; if either item cannot be read, the whole result is null.
        if (erodeRate == null || depRate == null) {
          return null;
        }
        for (int L = 0; L < CL; L++) {
          // Cells with water depth at or below HOFF become NaN, and with no depth data every cell
          // is computed. For example, deposition 0.002 and erosion 0.0005 give 0.0015 × 86400 =
          // 129.6.
          agg[0][L] = (wd != null && wd[L] <= m_model.HOFF) ? float.NaN : (depRate[0][L][0] - erodeRate[0][L][0]) * 86400f;
        }
      }
      return agg;
    }
  }
  public class SedZLJBedLoadMass : SedZLJParameter {
    public SedZLJBedLoadMass(Model model)
      : base(model, Common.Enums.Parameters.SedZLJBedLoadMass) {
      Abbr = "CBL";
      Name = "SEDZLJ Bedload Mass";
      Desc = "SEDZLJ Bedload Mass";
      m_units = new Units[]{
                                              new ArealDensityGramPerSqMeter(),
                                              new ArealDensityGramPerSqMeter(),
                                            
                                            };
      ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }
    /// <summary>
    /// Sums the first-layer bedload concentration item over all NSED sediment classes for each wet
    /// cell, adding onto the freshly allocated entry.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      var CL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[][] agg = ArrayResize.New<float>(1, CL);
      if (timeIdx > 0) {
        float[] wd = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
        float[][][] val = m_out.ReadData(Parameters.SedZLJBedLoadConc, timeIdx, cellIdx);
        if (val == null) {
          return null;
        }
        for (int L = 0; L < CL; L++) {
          if (wd != null && wd[L] <= m_model.HOFF) {
            agg[0][L] = float.NaN;
          }
          else {
            for (int l = 0; l < m_model.NSED; l++) {
              agg[0][L] += val[l][L][0];
            }
          }

        }
      }

      return agg;
    }
  }
  public class SedZLJBedloadFlux : SedZLJParameter {
    public SedZLJBedloadFlux(Model model)
      : base(model, Common.Enums.Parameters.SedZLJBedloadFlux) {
      Abbr = "QSBDLD";
      Name = "SEDZLJ Bedload Flux";
      Desc = "SEDZLJ Bedload Flux";
      m_units = new Units[]{
                                              new UnitMassFluxGramPerSec(),
                                              new UnitMassFluxGramPerSec(),
                                            
                                            };

      ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      var CL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[][] agg = ArrayResize.New<float>(1, CL);
      if (timeIdx > 0) {
        float[] wd = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
        float[][][] xFlux = m_out.ReadData(Parameters.SedZLJBedLoadFluxX, timeIdx, cellIdx);
        float[][][] yFlux = m_out.ReadData(Parameters.SedZLJBedLoadFluxY, timeIdx, cellIdx);
        if (xFlux == null || yFlux == null) {
          return null;
        }
        for (int L = 0; L < CL; L++) {
          if (wd != null && wd[L] <= m_model.HOFF) {
            agg[0][L] = float.NaN;
          }
          else {
            for (int l = 0; l < m_model.NSED; l++) {
              // Each class adds its own flux magnitude, so the result is a sum of magnitudes
              // rather than the magnitude of a summed vector: x 3 and y 4 give 5 per class, or 10
              // for two such classes.
              agg[0][L] += (float)Math.Sqrt(Math.Pow(xFlux[l][L][0], 2) + Math.Pow(yFlux[l][L][0], 2));
            }
          }
        }
      }
      return agg;
    }
  }
  public class SedZLJBedLoadVector : SedZLJParameter {
    public SedZLJBedLoadVector(Model model)
      : base(model, Common.Enums.Parameters.SedZLJBedLoadFluxV) {
      Abbr = "QSBDLD";
      Name = "SEDZLJ Bedload Vector";
      Desc = "SEDZLJ Bedload Vector";
      m_units = new Units[]{
                                              new UnitMassFluxGramPerSec(),
                                              new UnitMassFluxKgPerSec(),
                                            
                                            };
      m_3D = View3DType.VectorBed;
      ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }

    /// <summary>
    /// Reports a 2D vector layer for plan views, matching the VectorBed 3D type set in the
    /// constructor.
    /// </summary>
    public override ViewLayerKind LayerKind2DH { get { return ViewLayerKind.Vector2D; } }

    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      var CL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      // Three rows are allocated; rows 0 and 1 hold the summed x and y components, and row 2 is
      // not written here.
      float[][] agg = ArrayResize.New<float>(3, CL);
      if (timeIdx > 0) {
        float[] wd = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
        float[][][] xFlux = m_out.ReadData(Parameters.SedZLJBedLoadFluxX, timeIdx, cellIdx);
        float[][][] yFlux = m_out.ReadData(Parameters.SedZLJBedLoadFluxY, timeIdx, cellIdx);
        if (xFlux == null || yFlux == null) {
          return null;
        }
        for (int L = 0; L < CL; L++) {
          if (wd != null && wd[L] <= m_model.HOFF) {
            agg[0][L] = float.NaN;
            agg[1][L] = float.NaN;
          }
          else {
            for (int l = 0; l < m_model.NSED; l++) {
              
              // Components are summed over classes with no magnitude taken, unlike
              // SedZLJBedloadFlux.
              agg[0][L] += xFlux[l][L][0];
              agg[1][L] += yFlux[l][L][0];
            }
          }
        }
      }
      return agg;
    }
  }
  public class SEDZLJD50Active : SedZLJParameter {
    public SEDZLJD50Active(Model model)
      : base(model, Common.Enums.Parameters.SedZLJD50Active) {
      Abbr = "D50AVG";
      Name = "SEDZLJ D50 (Active Layer)";
      Desc = "SEDZLJ D50 (Active Layer)";
      m_units = new Units[]{
                                              new UnitLengthMicrometer(),
                                              new UnitLengthMicrometer(),
                                            
                                            };

      ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }

    /// <summary>
    /// Reads the active-layer D50 for the first class and layer; unlike its neighbours, it does not
    /// set dry cells to NaN.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      var CL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[][] agg = ArrayResize.New<float>(1, CL);
      if (timeIdx > 0) {
        float[] wd = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
        float[][][] val = m_out.ReadData(Parameters.SEDD50AL, timeIdx, cellIdx);
        if (val == null) {
          return null;
        }
        for (int L = 0; L < CL; L++) {
          agg[0][L] = val[0][L][0];
        }
      }

      return agg;
    }
  }
  /// <summary>
  /// Skin friction keeps the base aggregation and only sets labels, units and view options.
  /// </summary>
  public class SEDZLJShearStress : SedZLJParameter {
    public SEDZLJShearStress(Model model)
      : base(model, Common.Enums.Parameters.SedZLJShearStress) {
      Abbr = "TAU";
      Name = "SEDZLJ Skin Friction";
      Desc = "SEDZLJ Skin Friction";
      m_units = new Units[]{
                                              new UnitPressureDynPerSqCm(),
                                              new UnitPressureDynPerSqCm(),
                                            
                                            };

      ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }

  }
  public class SEDZLJToxConc : SedZLJParameter {

    public SEDZLJToxConc(Model model)
      : base(model, Common.Enums.Parameters.SEDZLJToxConc) {
      Abbr = "TOXB";
      Name = "SEDZLJ Bed Chemical Fate and Transport";
      Desc = "SEDZLJ Bed Chemical Fate and Transport Concentration";
      m_units = new Units[]{
                                              new ArealDensityMilligramPerSqMeter(),
                                              new ArealDensityMilligramPerSqMeter(),
                               
                                            };
    }
    /// <summary>
    /// Sums the bed chemical item at the first layer over ChemFate.ClassCount classes, with dry
    /// cells set to NaN.
    /// </summary>
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      var CL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[][] agg = ArrayResize.New<float>(1, CL);
      if (timeIdx > 0) {

        float[] wd = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
        float[][][] val = m_out.ReadData(Parameters.SEDZLJToxConc, timeIdx, cellIdx);
        if (val == null) {
          return null;
        }
        for (int L = 0; L < CL; L++) {
          if (wd != null && wd[L] <= m_model.HOFF)
            agg[0][L] = float.NaN;
          else
            for (int l = 0; l < m_model.ChemFate.ClassCount; l++) {
              agg[0][L] += val[l][L][0];
            }
        }
      }

      return agg;
    }
  }
  public class SedZLJToxicLoad : SedZLJParameter {

    public SedZLJToxicLoad(Model model)
      : base(model, Common.Enums.Parameters.SedZLJBedLoadToxConc) {
      Abbr = "CBLTOX";
      Name = "SEDZLJ Bedload Chemical Fate and Transport";
      Desc = "SEDZLJ Bedload Chemical Fate and Transport Concentration";
      m_units = new Units[]{
                                              new ArealDensityMilligramPerSqMeter(),
                                              new ArealDensityMilligramPerSqMeter(),
                               
                                            };
    }
    public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null) {
      var CL = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
      float[][] agg = ArrayResize.New<float>(1, CL);
      if (timeIdx > 0) {

        float[] wd = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
        float[][][] val = m_out.ReadData(Parameters.SedZLJBedLoadToxConc, timeIdx, cellIdx);
        // The read must hold exactly NSED classes, because the loop below indexes that many; any
        // other count returns null.
        if (val == null || val.Length != m_model.NSED) {
          return null;
        }
        for (int L = 0; L < CL; L++) {
          if (wd != null && wd[L] <= m_model.HOFF)
            agg[0][L] = float.NaN;
          else
            for (int l = 0; l < m_model.NSED; l++) {
              agg[0][L] += val[l][L][0];
            }
        }
      }

      return agg;
    }
  }

}
