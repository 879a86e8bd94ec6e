/*
 * Derives a Trophic State Index per cell and layer from modelled chlorophyll and exposes it as one
 * dimensionless water-quality constituent. Each entry point picks one of two branches by IsVer103:
 * one sums algae classes read from the combined biology output, the other sums three fixed
 * chlorophyll groups divided by module-level ratios. Both branches read stored output for positive
 * time indices and initial conditions otherwise, then map chlorophyll through 9.81·ln(chl) + 30.6
 * clamped at zero. The 3D methods serve whole grids or cell lists, while the HF methods serve one
 * cell's vertical profile.
 */
using EVRALIX.Common.UnitConversion;
using System;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter {
  /// <summary>
  /// Trophic State Index Class, inherits from Parameter class
  /// </summary>
  public class TrophicStateIndex : WaterQuality {

    #region Constructor

    /// <summary>
    /// Registers the parameter under WQ_TSI with its display names.
    /// </summary>
    public TrophicStateIndex ( Model model ) : base ( model, Parameters.WQ_TSI ) 
    {
      Name = "Trophic State Index";
      Desc = "Trophic State Index (TSI) (Derived)";
      Abbr = "TSI";

      // Every result array below is sized with m_NC, so all outputs carry a single constituent at
      // index 0.
      m_NC = 1;     //One Constituent

      m_units = new Units[]
      {
        new UnitDimensionless(),
        new UnitDimensionless()
      };
    }

    #endregion Constructor

    #region Override Methods

    public override float[][][] GetValues ( double time, int timeIdx, int[] cellList = null ) {

      if ( !IsVer103()) {
        return GetValues102 ( time, timeIdx, cellList );
      }

      return GetValues103 ( time, timeIdx, cellList );
    }

    /// <summary>
    /// Per algae class, the stored value is divided by that class's carbon_to_chla_ratio, and only
    /// mobile classes contribute.
    /// </summary>
    public float[][][] GetValues103 ( double time, int timeIdx, int[] cellList = null ) {

      // With no list, the first LC cells of the grid are used in order, so position i is also the
      // cell index.
      int numCells = ( cellList == null ) ? m_model.Grid.LC : cellList.Length;

      var WQ = m_model.WQModule;
      float[][][] WQValues = null;
      float[][][] tempVal  = null;

      //get expanded index
      timeIdx = GetTimeIdx ( time, timeIdx );
      // Index zero and below fall back to initial conditions from GetWQIC rather than reading
      // output.
      if ( timeIdx > 0 ) {
        tempVal = m_out.ReadData ( Parameters.WQ_Bio, timeIdx, cellList );
      }

      else {
        tempVal = GetWQIC ( Parameters.WQ_Bio, cellList );
      }

      WQValues = EVRALIX.Common.SystemHelpers.ArrayResize.New<float> ( m_NC, numCells, m_NK );

      for ( int i = 0; i < numCells; i++ ) {

        // Result and read data are indexed by list position i, while the grid lookup uses the real
        // cell id.
        int cellId = ( cellList == null ) ? i : cellList[i];

        var cell   = m_model.Grid.Cells[cellId];

        // Layers start at the cell's KL (one-based, hence the minus one); entries below it are not
        // written here.
        for ( var k = cell.KL - 1; k < m_NK; k++ ) {

          float sum = 0.0f;

          // When the read fails, sum stays zero and the floor below gives that layer a TSI of
          // zero.
          if ( tempVal != null ) {
            for ( int ss = 0; ss < m_model.NALGAE; ss++ ) {
              if ( m_model.PhytoModule.Classes[ss].mobility_flag == 1 ) {
                sum += tempVal[ss][i][k] / m_model.PhytoModule.Classes[ss].carbon_to_chla_ratio;
              }
            }
          }
          // The floor keeps Math.Log finite on zero or negative chlorophyll. For example, 1e-5
          // gives 9.81·(−11.51) + 30.6 ≈ −82.3, which then clamps to 0.
          if ( sum <= 1e-5 ) sum = 1e-5f;
          // A chlorophyll sum of 1 gives ln 1 = 0 and a TSI of 30.6, and a sum of 10 gives about
          // 53.2.
          sum = (float) ( ( 9.81 * Math.Log ( sum ) ) + 30.6 );
          WQValues[0][i][k] = sum < 0 ? 0 : sum;
        }
      }

      return WQValues;
    }

    public float[][][] GetValues102 ( double time, int timeIdx, int[] cellList = null ) {

      int numCells = ( cellList == null ) ? m_model.Grid.LC : cellList.Length;

      var WQ = m_model.WQModule;
      float[][][] WQValues = null;
      float[][][] tempVal  = null;
      // Slots 0, 1 and 2 hold the CHC, CHD and CHG groups, matched below to CChlc, CChld and
      // CChlg. Each keeps only component 0 of its read.
      float[][][] chlaArr  = new float[3][][];

      //get expanded index
      timeIdx = GetTimeIdx ( time, timeIdx );
      if ( timeIdx > 0 ) {
        tempVal = m_out.ReadData ( Parameters.WQ_CHC, timeIdx, cellList );
        if ( tempVal != null )
          chlaArr[0] = tempVal[0];

        tempVal = m_out.ReadData ( Parameters.WQ_CHD, timeIdx, cellList );
        if ( tempVal != null )
          chlaArr[1] = tempVal[0];

        tempVal = m_out.ReadData ( Parameters.WQ_CHG, timeIdx, cellList );
        if ( tempVal != null )
          chlaArr[2] = tempVal[0];
      }

      else {
        tempVal = GetWQIC ( Parameters.WQ_CHC, cellList );
        if ( tempVal != null )
          chlaArr[0] = tempVal[0];

        tempVal = GetWQIC ( Parameters.WQ_CHD, cellList );
        if ( tempVal != null )
          chlaArr[1] = tempVal[0];

        tempVal = GetWQIC ( Parameters.WQ_CHG, cellList );
        if ( tempVal != null ) chlaArr[2] = tempVal[0];
      }

      WQValues = EVRALIX.Common.SystemHelpers.ArrayResize.New<float> ( m_NC, numCells, m_NK );

      for ( int i = 0; i < numCells; i++ ) {

        float sum  = 0.0f;
        int cellId = ( cellList == null ) ? i : cellList[i];

        var cell = m_model.Grid.Cells[cellId];

        for ( var k = cell.KL - 1; k < m_NK; k++ ) {
        
          // Any of the three group arrays left null because its read failed counts as zero
          // chlorophyll, as in the HF path.
          sum = 0.0f;
          // Plain assignment on the first group resets the layer sum, so the earlier reset only
          // matters when this group is missing.
          if ( chlaArr[0] != null ) sum = chlaArr[0][i][k] / (float) WQ.CChlc;
          if ( chlaArr[1] != null ) sum += chlaArr[1][i][k] / (float) WQ.CChld;
          if ( chlaArr[2] != null ) sum += chlaArr[2][i][k] / (float) WQ.CChlg;
          
          if ( sum <= 1e-5 ) sum = 1e-5f;
          
          sum = (float) ( ( 9.81 * Math.Log ( sum ) ) + 30.6 );
          WQValues[0][i][k] = sum < 0 ? 0 : sum;
        }
      }

      return WQValues;
    }

    /// <summary>
    /// The isub argument is not passed on to either branch.
    /// </summary>
    public override float[][] GetValuesHF ( double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null ) {

      if ( !IsVer103 () ) {
        return GetValuesHF102 ( time, timeIdx, nPts, iPt, outputHF, cell );
      }

      return GetValuesHF10300 ( time, timeIdx, nPts, iPt, outputHF, cell );
    }

    public float[][] GetValuesHF10300 ( double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null ) {

      var WQ = m_model.WQModule;
      float[][] WQValues = null;
      float[][] tempVal = null;

      // Output is read from index zero onward once time is past TBEGIN, which is broader than the
      // 3D methods' timeIdx > 0 test.
      if ( timeIdx > 0 || ( time > m_model.Timing.TBEGIN && timeIdx >= 0 ) ) {
        tempVal = outputHF.ReadDataHF ( Parameters.WQ_Bio, timeIdx, nPts, iPt, cell );
      } else {
        // The cell ID is shifted down by one to form the zero-based list GetWQIC expects.
        int[] cellList = { cell.ID - 1 };
        float[][][] tempVal3d = GetWQIC ( Parameters.WQ_Bio, cellList );
        if ( tempVal3d != null ) {
          // Each class keeps the profile of the single listed cell, giving the [class][layer]
          // shape that ReadDataHF returns.
          tempVal = new float[tempVal3d.Length][];
          for ( int ss = 0; ss < tempVal3d.Length; ss++ ) tempVal[ss] = tempVal3d[ss][0];
        }
      }

      // Two-dimensional result of [constituent][layer] for the one cell.
      WQValues = EVRALIX.Common.SystemHelpers.ArrayResize.New<float> ( m_NC, m_NK );
      for ( var k = cell.KL - 1; k < m_NK; k++ ) {
        float sum = 0.0f;

        if ( tempVal != null ) {
          for ( int ss = 0; ss < m_model.NALGAE; ss++ ) {
            if ( m_model.PhytoModule.Classes[ss].mobility_flag == 1 ) {

              sum += tempVal[ss][k] / m_model.PhytoModule.Classes[ss].carbon_to_chla_ratio;
            }
          }
        }
        if ( sum <= 1e-5 ) sum = 1e-5f;
        sum = (float) ( ( 9.81 * Math.Log ( sum ) ) + 30.6 );
        WQValues[0][k] = sum < 0 ? 0 : sum;
      }

      return WQValues;
    }

    /// <summary>
    /// Single-cell counterpart of GetValues102, summing the three chlorophyll groups layer by
    /// layer.
    /// </summary>
    public float[][] GetValuesHF102 ( double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null ) {

      float sum = 0;
      var WQ = m_model.WQModule;
      float[][] WQValues = null;
      float[][] tempVal2 = null;
      float[][] chlaArr = new float[3][];

      if ( timeIdx > 0 || ( time > m_model.Timing.TBEGIN && timeIdx >= 0 ) ) {

        tempVal2 = outputHF.ReadDataHF ( Parameters.WQ_CHC, timeIdx, nPts, iPt, cell );
        chlaArr[0] = tempVal2 == null ? null : tempVal2[0];

        tempVal2 = outputHF.ReadDataHF ( Parameters.WQ_CHD, timeIdx, nPts, iPt, cell );
        chlaArr[1] = tempVal2 == null ? null : tempVal2[0];

        tempVal2 = outputHF.ReadDataHF ( Parameters.WQ_CHG, timeIdx, nPts, iPt, cell );
        chlaArr[2] = tempVal2 == null ? null : tempVal2[0];

      } else {

        // Initial conditions hold one cell, so [0][0] picks component 0 of that cell's layer
        // profile.
        int[] cellList    = { cell.ID - 1 };
        float[][][] tempVal3 = null;

        tempVal3 = GetWQIC ( Parameters.WQ_CHC, cellList );
        if ( tempVal3 != null ) chlaArr[0] = tempVal3[0][0];

        tempVal3 = GetWQIC ( Parameters.WQ_CHD, cellList );
        if ( tempVal3 != null ) chlaArr[1] = tempVal3[0][0];

        tempVal3 = GetWQIC ( Parameters.WQ_CHG, cellList );
        if ( tempVal3 != null ) chlaArr[2] = tempVal3[0][0];
      }

      WQValues = EVRALIX.Common.SystemHelpers.ArrayResize.New<float> ( m_NC, m_NK );

      for ( var k = cell.KL - 1; k < m_NK; k++ ) {

        sum = 0.0f;

        if ( chlaArr[0] != null ) {
          // As in the 3D branch, assignment here starts the layer's sum afresh.
          sum = chlaArr[0][k] / (float) WQ.CChlc;
        }


        if ( chlaArr[1] != null ) {
          sum += chlaArr[1][k] / (float) WQ.CChld;
        }
        
        if ( chlaArr[2] != null ) {
          sum += chlaArr[2][k] / (float) WQ.CChlg;
        }

        if ( sum <= 1e-5 ) sum = 1e-5f;
        sum = (float) ( ( 9.81 * Math.Log ( sum ) ) + 30.6 );
        WQValues[0][k] = sum < 0 ? 0 : sum;
      }

      return WQValues;
    }

    #endregion Override Methods
  }
}
