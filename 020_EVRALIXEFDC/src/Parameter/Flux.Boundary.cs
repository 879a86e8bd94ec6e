/*
 * Defines seven sediment-flux parameter types, each derived from SedimentFlux. Each one only
 * passes its own parameter identifier to the base constructor and sets its display name,
 * description and abbreviation. Reading, sizing and aggregation all come from SedimentFlux. Only
 * SF_PercentMud replaces the unit pair, with dimensionless units for both entries; the other six
 * keep whatever units the base sets.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter {
  public class SF_PercentMud : SedimentFlux {
    public SF_PercentMud(Model model)
      : base(model, Common.Enums.Parameters.SF_PercentMud) {
      Name             = "SF Percent Mud";
      Desc             = "Sediment Flux Percent Mud";
      Abbr             = "Percent Mud";
      m_units = new Units[]{
                                              new UnitDimensionless(),
                                              new UnitDimensionless(),
                                            };
    }
  }
  public class SF_SOD : SedimentFlux {
    public SF_SOD(Model model)
      : base(model, Common.Enums.Parameters.SF_SOD) {
      Name = "SF O₂";
      Desc = "Sediment Flux Oxygen";
      Abbr = "SOD";
    }
  }
  public class SF_COD : SedimentFlux {
    public SF_COD(Model model)
      : base(model, Common.Enums.Parameters.SF_COD) {
      Name = "SF COD";
      Desc = "Sediment Flux COD";
      Abbr = "COD";
    }
  }
  public class SF_SAD : SedimentFlux {
    public SF_SAD(Model model)
      : base(model, Common.Enums.Parameters.SF_SAD) {
      Name = "SF SAD";
      Desc = "Sediment Flux SAD";
      Abbr = "SAD";
    }
  }
  public class SF_NO3 : SedimentFlux {
    public SF_NO3(Model model)
      : base(model, Common.Enums.Parameters.SF_NO3) {
      // Name and Desc use Unicode subscript digits, while Abbr keeps plain ASCII letters and
      // digits; the same split applies to the NH₄ and PO₄ types below.
      Name = "SF NO₃";
      Desc = "Sediment Flux NO₃";
      Abbr = "NO3";
    }
  }
  public class SF_NH4 : SedimentFlux {
    public SF_NH4(Model model)
      : base(model, Common.Enums.Parameters.SF_NH4) {
      Name = "SF NH₄";
      Desc = "Sediment Flux NH₄";
      Abbr = "NH4";
    }
  }
  public class SF_PO4 : SedimentFlux {
    public SF_PO4(Model model)
      : base(model, Common.Enums.Parameters.SF_PO4) {
      Name = "SF PO₄";
      Desc = "Sediment Flux PO₄";
      Abbr = "PO4";
    }
  }
}
