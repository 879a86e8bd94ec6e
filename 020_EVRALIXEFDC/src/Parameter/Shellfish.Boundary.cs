/*
 * Shellfish parameters read shellfish output by class, cell and layer, and at the first time index
 * build initial values from the shellfish module instead. The abstract Shellfish base sizes arrays
 * as NSF classes by KC layers, attaches the shellfish output and fills the initial state with NaN.
 * Subclasses change labels, units and layer count, and three of them supply their own values. The
 * farm-group and dry-meat-weight types take initial values from shellfish cells reached through
 * CellMap, leaving NaN where the map entry is negative. The dry-weight type reads carbon weight at
 * every time index and divides by each class's dry_meat_carbon.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.IOEvralix;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Utility;

using EVRALIX.Data.InputDataModels.WaterColumn;

namespace EVRALIX.EFDC.Parameter {
  public abstract class Shellfish : Parameter {
    public Shellfish(Model model, Parameters parId)
      : base(model, parId) {
      Name = "Shellfish";
      Desc = "Shellfish";
      Abbr = "SHF";

      Group = Group.SHELLFISH;

      // Classes follow the module's NSF count and layers the grid's KC; several subclasses reset
      // m_NK to 1.
      m_NC         = model.SFLModule.NSF;
      m_NK         = model.Grid.KC;
      m_units      = new Units[]{
                                   new UnitWeightGram(),
                                   new UnitWeightGram()
                                 };

      m_out = model.Results.OutputSHF;

      m_prefixNameHF = "";

      m_ValidMin = 0;

      m_3D = View3DType.VolumeWC;
      this.ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }

    // Default to empty values
    public virtual float[] GetCellIC(ShellfishModule SHF, int L) {
      // Looks up CellMap[L] first, so L must be a valid index into the map; every returned layer
      // is NaN.
      int LE = SHF.CellMap[L];

      float[] IC = new float[m_NK];
      for (int k = 0; k < m_NK; k++) {
        IC[k] = float.NaN;
      }
      return IC;
    }

    public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx=null) {
      float[][][] result  = null;
      // Past the first time index, values come from the shellfish output through the base read; at
      // index 0 or below, an all-NaN [class][cell][layer] array is built.
      if(timeIdx > 0) {
        result = base.GetValues(time, timeIdx, cellIdx);
        return result;
      }
      ShellfishModule SHF  = m_model.SFLModule;
      
      int     CL  = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
      result     = new float[m_NC][][];

      for (int NS = 0; NS < m_NC; NS++) {
        result[NS] = new float[CL][];

        for (int L = 0; L < CL; L++) {
          // LL is the grid cell: the requested cell when cellIdx is given, otherwise the position
          // itself.
          int LL = cellIdx != null ? cellIdx[L] : L;
          int LA = SHF.CellMap[LL];

          result[NS][L] = new float[m_NK];
          for (int K = 0; K < m_NK; K++) {
            result[NS][L][K] = float.NaN;
          }
        }
      }
      return result;
    }
  }
  public class ShellfishFarmGroup : Shellfish {
    public ShellfishFarmGroup(Model model)
      : base(model, Common.Enums.Parameters.ShellfishFarmGroup) {
      Name         = "Shellfish Farm Group";
      Desc         = "Shellfish Farm Group";
      Abbr         = "Zone";
      m_units      = new Units[]{
                                   new UnitDimensionless(),
                                   new UnitDimensionless()
                                 };
      // One class and one layer, since the value is a single zone number per cell.
      m_NC         = 1;
      m_NK         = 1;
      this.ViewOpt = VIEW_TS | VIEW_LP |VIEW_2DH | VIEW_3D;
    }

    public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx=null) {
      if (timeIdx > 0) {
        return base.GetValues(time, timeIdx, cellIdx);
      }


      ShellfishModule SHF = m_model.SFLModule;
      int CL = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
      float[][][] result = new float[m_NC][][];

      for (int NS = 0; NS < m_NC; NS++) {
        result[NS] = new float[CL][];

        for (int L = 0; L < CL; L++) {
          int LL = cellIdx != null ? cellIdx[L] : L;
          result[NS][L] = new float[m_NK];
          result[NS][L][0] = float.NaN;

          // A negative map entry marks a grid cell with no shellfish cell, so it stays NaN.
          int LA = SHF.CellMap[LL];
          if (LA >= 0) {
            result[NS][L][0] = SHF.Cells[LA].zone;
          }
        }
      }
      return result;
    }
  }

  public class ShellfishCellDryMeatWeight : Shellfish {
    // Constructors
    public ShellfishCellDryMeatWeight(Model model)
      : base(model, Common.Enums.Parameters.SFCellWQWeight) {
      Name         = "Dry Meat Weight per Grid Cell";
      Desc         = "Dry Meat Weight per Grid Cell"; ;
      Abbr         = "WQAQ";
      m_units      = new Units[]{
                                   new UnitWeightGramCarbon(),
                                   new UnitWeightGramCarbon()
                                 };
      // Only one layer, but m_NC keeps the base NSF, so each class gets its own value.
      m_NK         = 1;
      this.ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
    }

    // Methods
    public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx=null) {
      if (timeIdx > 0) {
        return base.GetValues(time, timeIdx, cellIdx);
      }

      ShellfishModule SHF    = m_model.SFLModule;
      int L;
      int LE;
      int NS;
      int CL                 = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
      float[][][] result     = new float[m_NC][][];

      for (NS = 0; NS < m_NC; NS++) {
        result[NS] = new float[CL][];

        for (L = 0; L < CL; L++) {
          int LL = cellIdx != null ? cellIdx[L] : L;

          LE = SHF.CellMap[LL];

          result[NS][L]    = new float[m_NK];
          result[NS][L][0] = float.NaN;

          if (LE >= 0) {
            // The initial value is the cell's initial individual count for class NS times that
            // class's constant initial condition; for example, 200 individuals at 0.5 give 100.
            float testDetritalN  = SHF.Cells[LE].initial_conditions.individuals[NS];
            result[NS][L][0] = testDetritalN * ((WaterColumnClass)SHF.Classes[NS]).InitialConditions.IcConstant;
          }
        }
      }
      return result;
    }
  }

  public class ShellfishCellWeight :  Shellfish {
    // Constructors
    public ShellfishCellWeight(Model model)
      : base(model, Common.Enums.Parameters.ShellfishCellWeight) {
      Name         = "Carbon Weight per Grid Cell Layer";
      Desc         = "Carbon Weight per Grid Cell Layer"; ;
      Abbr         = "CELL_C";
      m_units      = new Units[]{
                                   new UnitWeightGramCarbon(),
                                   new UnitWeightGramCarbon()
                                 };
      m_NK         = model.Grid.KC;
    }
  }
  public class ShellfishIndividualCarbonWeight : Shellfish {
  // Constructors
    public ShellfishIndividualCarbonWeight(Model model)
      : base(model, Common.Enums.Parameters.ShellfishIndividualCarbonWeight) {
      Name         = "Carbon Weight per Individual";
      Desc         = "Carbon Weight per Individual"; ;
      Abbr         = "INDI_C";
      m_units      = new Units[]{
                                   new UnitWeightGramCarbon(),
                                   new UnitWeightGramCarbon()
                                 };
      m_NK         = model.Grid.KC;
    }
  }
  public class ShellfishIndividualDryWeight : Shellfish {
  // Constructors
    public ShellfishIndividualDryWeight(Model model)
      : base(model, Common.Enums.Parameters.ShellfishIndividualDryWeight) {
      Name         = "Dry Weight per Individual";
      Desc         = "Dry Weight per Individual"; ;
      Abbr         = "DW";
      m_units      = new Units[]{
                                   new UnitWeightGramCarbon(),
                                   new UnitWeightGramCarbon()
                                 };
      m_NK         = model.Grid.KC;
    }

    /// <summary>
    /// Values are derived rather than read under this type's own ID: the carbon weight item is read
    /// and then scaled per class.
    /// </summary>
    public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx=null) {
      if(m_out == null)
        return null;
      // The requested time is mapped to an output index, and a negative index yields null; unlike
      // its siblings, this type has no separate initial-value path at index 0.
      timeIdx       = m_out.TimeIndex(time,timeIdx);
      float[][][] j = timeIdx < 0 ? null : m_out.ReadData(Common.Enums.Parameters.ShellfishIndividualCarbonWeight, timeIdx, cellIdx);
      if (j==null) {
        return null;
      }
      ShellfishModule SHF = m_model.SFLModule;
      for (int L = 0; L < j.Length; L++) {
        // The outer index of the read is the class, so each class uses its own divisor: carbon 0.4
        // with dry_meat_carbon 0.5 gives 0.8, and a zero divisor makes the factor infinite.
        float denom = 1f/SHF.Classes[L].dry_meat_carbon;
        for (int K = 0; K < j[L].Length; K++) {
            for(int LE = 0 ;LE < j[L][K].Length; LE ++)
              j[L][K][LE] *= denom;
        }
      }

      return j;
    }
  }
  public class ShellfishLength : Shellfish {
    // Constructors
    public ShellfishLength(Model model)
      : base(model, Common.Enums.Parameters.ShellfishShellLength) {
      Name         = "Shell Length";
      Desc         = "Shell Length"; ;
      Abbr         = "SHLEN";
      // The two unit entries differ here, millimetres and inches, while the other types in this
      // file use matching pairs.
      m_units      = new Units[]{
                                   new UnitLengthMillimeter(),
                                   new UnitLengthInch()
                                 };
      m_NK         = model.Grid.KC;
    }
  }
  public class ShellfishIndividuals : Shellfish {
    // Constructors
    public ShellfishIndividuals(Model model)
      : base(model, Common.Enums.Parameters.ShellfishIndividuals) {
      Name         = "Shellfish Individuals per Layer per Grid Cell";
      Desc         = "Shellfish Individuals per Layer per Grid Cell"; ;
      Abbr         = "INDI";
      m_units      = new Units[]{
                                   new UnitCountIndividuals(),
                                   new UnitCountIndividuals(),
                                 };
      m_NK         = model.Grid.KC;
    }
  }
}
