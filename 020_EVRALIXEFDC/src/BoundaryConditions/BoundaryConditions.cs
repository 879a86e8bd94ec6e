using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.BoundaryConditions;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// BoundaryFlowMultiplier
    /// Defines the different multiplier options that are possible.
    /// </summary>
    public enum BoundaryFlowMultiplier
    {
        /// <summary>
        /// Type 1 flux
        /// </summary>
        [Description("Normal Inflow/Outflow (L^3/T)")]
        BoundaryFlowMultiplier1 = 0, 
        /// <summary>
        /// Type 2 flux
        /// </summary>
        [Description("Lateral In/Outflow, Q = q(h)*DY (L^2/T)")]
        BoundaryFlowMultiplier2 = 1,
        /// <summary>
        /// Type 3 flux
        /// </summary>
        [Description("Lateral In/Outflow, Q = q(h)*DX (L^2/T)")]
        BoundaryFlowMultiplier3 = 2,
        /// <summary>
        /// Type 4 flux
        /// </summary>
        [Description("Lateral In/Outflow, Q = q(h)*(DY+DX) (L^2/T)")]
        BoundaryFlowMultiplier4 = 3,
        /// <summary>
        /// Type 5 flux
        /// </summary>
        [Description("Area In/Outflow, Q = q(h)*(DY*DX) (L/T)")]
        BoundaryFlowMultiplier5 = 4,
        /// <summary>
        /// Type 6 flux
        /// </summary>
        [Description("Normal Inflow/Outflow (L^3/T) with dry cell redistribution")]
        BoundaryFlowMultiplier6 = 5,
        /// <summary>
        /// Type 7 flux
        /// </summary>
        [Description("Normal Inflow/Outflow (L^3/T) with volume redistribution")]
        BoundaryFlowMultiplier7 = 6,
    }
    /// <summary>
    /// BoundararyType
    /// Defines the different types of boundaries 
    /// </summary>
    public enum OpenBCType
    {
        /// <summary>
        /// Elevation Specified-Zero Tangential
        /// </summary>
        [Description("Elevation Specified-Zero Tangential")]
        ElevationSpecified = 0,
        /// <summary>
        ///  Radiation Separation-ZeroTangential
        /// </summary>
        [Description("Incoming Wave Radiation Separation-Zero Tangential")]
        RadiationSeparationZeroTangential = 1,
        /// <summary>
        /// Radiation Separation-Free Tangential
        /// </summary>
        [Description("Incoming Wave Radiation Separation-Free Tangential")]
        RadiationSeparationFreeTangential = 2,
        /// <summary>
        /// Elevation Specified-Free Tangential
        /// </summary>
        [Description("Elevation Specified-Free Tangential")]
        ElevationSpecifiedFreeTangential = 3,
        /// <summary>
        /// Outgoing Wave(Anti-Reflection)-Zero Tangential
        /// </summary>
        [Description("Outgoing Wave (Anti-Reflection)-Zero Tangential")]
        OutgoingWaveZeroTangential = 4,
        /// <summary>
        /// Outgoing Wave (Anti-Reflection)-Free Tangential
        /// </summary>
        [Description("Outgoing Wave (Anti-Reflection)-Free Tangential")]
        OutgoingWaveFreeTangential = 5,
    }

    ///<summary>
    /// The contituent type for the time series data.
    /// </summary>
    public enum ConstituentType
    {
        /// <summary>
        /// Salinity, Temperature, Dye and Toxic carry the same numbers (1, 2, 3, 5) as the matching
        /// Parameter_Codes members. WaterSurface shares -1 with WELe. Renumbering either enum
        /// breaks that match.
        /// </summary>
        [Description("Water Surface")]
        WaterSurface = -1,
        [Description("Turbulence")]
        Turbulence = 0,
        [Description("Salinity")]
        Salinity = 1,
        [Description("Temperature")]
        Temperature = 2,
        [Description("Tracer")]
        Dye = 3,
        [Description("Shellfish Larvae")]
        SFL = 4,
        [Description("Chemical Fate and Transport")]
        Toxic = 5,
        /// <summary>
        /// Cohesive is 6, the same number as Parameter_Codes.Solid. The values 7 to 10 have no
        /// counterpart there.
        /// </summary>
        [Description("Cohesive Sediment")]
        Cohesive = 6,
        [Description("Non-cohesive Sediment")]
        NonCohesive = 7,
        [Description("Eutrophication")]
        WQ = 8,
        [Description("Sediment Transport")]
        Sediment = 9,
        [Description("Zooplankton")]
        Zooplankton = 10
    }

    ///<summary>
    /// The actions that can be applied to a data series.
    /// </summary>
    public enum DataSeriesAction
    {
        /// <summary>
        /// No explicit values: Import 0, Merge 1, Smooth 2, Delete 3. Import is the default value.
        /// </summary>
        Import,
        Merge,
        Smooth,
        Delete,
        // Other names the callers give the actions above.
        MergeSeries = Merge,
    }

    /// <summary>
    /// The available options for a jet plume
    /// </summary>
    public enum JetPlumeType
    {
        /// <summary>
        /// Values run from 0 to 2. The default value 0 bypasses the jet/plume calculation.
        /// </summary>
        [Description("Bypass J/P Calculations")]
        BypassJPCalculation = 0,
        [Description("Use J/P with QSER Flows")]
        UseJPWithQSERFlows = 1,
        [Description("Use J/P with W/R Flows")]
        UseJPWithWRFlows = 2
    };
  
    /// <summary>
    /// Selects how shear and forced entrainment combine: 0 takes the larger, 1 adds them. The
    /// default is 0.
    /// </summary>
    public enum EntrainmentOption
    {
        [Description("Use Max of Shear or Forced")]
        UseMaxOfShearOrForced = 0,
        [Description("Use Sum of Shear & Forced")]
        UseSumOfShearOrForced = 1
    };
   

    /// <summary>
    /// Condition that ends entrainment: a set element count (0, the default), or penetration by the
    /// plume centreline (1) or edge (2).
    /// </summary>
    public enum EntrainmentStop
    {
        [Description("At specified number of elements")]
        AtSpecifiedNumberOfElements = 0,
        [Description("Plume Centerline Penetrates")]
        CenterlinePenetrates = 1,
        [Description("Plume Edge Penetrates")]
        BoundaryPenetrates = 2
    };



    /// <summary>
    /// Different types of cross sections 
    /// </summary>
    public enum CrossSectionType
    {
        /// <summary>
        /// Numbering starts at 1, so default(CrossSectionType), which is 0, is not a named shape.
        /// </summary>
        [Description("Circle")]
        Circle = 1,
        [Description("Semi-Circle")]
        SemiCircle = 2,
        [Description("Ellipse")]
        Ellipse = 3,
        [Description("Semi-Ellipse")]
        SemiEllipse = 4,
        [Description("Rectangle")]
        Rectangle = 5,
        [Description("V-Notch")]
        VNotch = 6,
        [Description("Trapezoid")]
        Trapezoid = 7,
        [Description("Parabola")]
        Parabola = 8
    }


    /// <summary>
    /// The possible flow control options.
    /// </summary>
    public enum FlowControlType
    {
        /// <summary>
        /// Values run from -2 to 12. None is 12 rather than 0, so an unset field of this type reads
        /// as FlowderivedfromElevationDifference.
        /// </summary>
        [Description("Flow derived from Upstream Elevation Whole Channel Rating Curve")]
        FlowderivedfromUSEleWholeChannelRC = -2,
        [Description("Flow derived from Upstream Depth")]
        FlowderivedfromUpstreamDepth = -1,
        [Description("Flow derived from  Upstream and Downstream Elevation Difference")]
        FlowderivedfromElevationDifference = 0,
        [Description("Flow derived from Elevation Difference with Flow Accelerations")]
        FlowderivedfromElevDifferencewithFlowAcceleration = 1,
        [Description("Flow derived from Upstream and Downstream Elevation Rating Curves")]
        FlowderivedfromUSandDSElevations = 2,
        [Description("Flow derived from Upstream Depth with Low Chord")]
        FlowderivedfromUpstreamDepthwithLowChord = 3,
        [Description("Flow derived from Elevation Difference with Low Chord")]
        FlowderivedfromElevationDifferencewithLowChord = 4,
        /// <summary>
        /// The equation-based types, Culvert through Orifice, are 5 to 8. These numbers differ from
        /// HydStrStructureType, where Culvert is 0.
        /// </summary>
        [Description("Flow derived from Equation: Culvert")]
        Culvert = 5,
        [Description("Flow derived from Equation: Sluice Gate")]
        SluiceGate = 6,
        [Description("Flow derived from Equation: Weir")]
        Weir = 7,
        [Description("Flow derived from Equation: Orifice")]
        Orifice = 8,
        [Description("Navigation Lock")]
        Lock = 9,
        [Description("Floating Skimmer Wall")]
        Floating = 10,
        [Description("Submerged Weir")]
        Sill = 11,
        [Description("None")]
        None = 12
    }


    /// <summary>
    /// WithdrawalCellMomentumOptions
    /// Defines the different momentum options that are possible for flow cells.
    /// </summary>
    public enum WithdrawalCellMomentumOptions
    {
        /// <summary>
        /// Momentum flux is disabled
        /// </summary>
        [Description("Withdrawal Momentum Flux Ignored")]
        WithdrawalMomentumFluxIgnored = 0,
        /// <summary>
        /// Momentum flux is on the west face.
        /// </summary>
        [Description("Momentum Flux On West U Face")]
        MomentumFluxOnWestUFace = 1,
        /// <summary>
        /// Momentum flux is on the south face.
        /// </summary>
        [Description("Momentum Flux On South V Face")]
        MomentumFluxOnSouthVFace = 2,
        /// <summary>
        /// Momentum flux is on the east face.
        /// </summary>
        [Description("Momentum Flux On East U Face")]
        MomentumFluxEastUFace = 3,
        /// <summary>
        /// Momentum flux is on the north face.
        /// </summary>
        [Description("Momentum Flux On North V Face")]        
        MomentumFluxOnNorthVFace = 4,
        /// <summary>
        /// Momentum flux in the withdrawal is in the minus direction? on the west face
        /// </summary>
        [Description("Momentum Flux On West U Face")]
        MomentumFluxOnWestUFace2 = -1,
        /// <summary>
        /// Momentum flux in the withdrawal is in the minus direction? on the south face
        /// </summary>
        [Description("Momentum Flux On South V Face")]
        MomentumFluxOnSouthVFace2 = -2,
        /// <summary>
        /// Momentum flux in the withdrawal is in the minus direction? on the east face
        /// </summary>
        [Description("Momentum Flux On East U Face")]
        MomentumFluxEastUFace2 = -3,
        /// <summary>
        /// Momentum flux in the withdrawal is in the minus direction? on the north face
        /// </summary>
        [Description("Momentum Flux On North V Face")]
        MomentumFluxOnNorthVFace2 = -4,
    }

    /// <summary>
    /// ReturnCellMomentumOptions
    /// Defines the different momentum options that are possible for flow cells.
    /// </summary>
    public enum ReturnCellMomentumOptions
    {
        /// <summary>
        /// Momentum flux is disabled
        /// </summary>
        [Description("Return Momentum Flux Ignored")]
        ReturnMomentumFluxIgnored = 0,
        /// <summary>
        /// Momentum flux is on the west face.
        /// </summary>
        [Description("Momentum Flux On West U Face")]
        MomentumFluxOnWestUFace = 1,
        /// <summary>
        /// Momentum flux is on the south face.
        /// </summary>
        [Description("Momentum Flux On South V Face")]
        MomentumFluxOnSouthVFace = 2,
        /// <summary>
        /// Momentum flux is on the east face.
        /// </summary>
        [Description("Momentum Flux On East U Face")]
        MomentumFluxOnEastUFace = 3,
        /// <summary>
        /// Momentum flux is on the north face.
        /// </summary>
        [Description("Momentum Flux On North V Face")]
        MomentumFluxOnNorthVFace = 4,
        /// <summary>
        /// Reverse the momentum direction to be moving away.
        /// </summary>
        [Description("Momentum Flux On West U Face")]
        MomentumFluxOnWestUFace2 = -1,
        /// <summary>
        /// Reverse the momentum direction to be moving away.
        /// </summary>
        [Description("Momentum Flux On South V Face")]
        MomentumFluxOnSouthVFace2 = -2,
        /// <summary>
        /// Reverse the momentum direction to be moving away.
        /// </summary>
        [Description("Momentum Flux On East U Face")]
        MomentumFluxOnEastUFace2 = -3,
        /// <summary>
        /// Reverse the momentum direction to be moving away.
        /// </summary>
        [Description("Momentum Flux On North V Face")]
        MomentumFluxOnNorthVFace2 = -4,
    }
    /// <summary>
    /// FlowCellMomentumOptions
    /// Defines the different momentum options that are possible for flow cells.
    /// </summary>
    public enum FlowCellMomentumOptions
    {
        /// <summary>
        /// Momentum flux is disabled
        /// </summary>
        [Description("Inflow/Outflow Momentum Flux Ignored")]
        FlowMomentumFluxIgnored = 0,
        /// <summary>
        /// Momentum flux is on the west face.
        /// </summary>
        [Description("Momentum Flux On West  U Face")]        
        FlowMomentumFluxOnWestUFace = 1,
        /// <summary>
        /// Momentum flux is on the south face.
        /// </summary>
        [Description("Momentum Flux On South V Face")]
        FlowMomentumFluxOnSouthVFace = 2,
        /// <summary>
        /// Momentum flux is on the east face.
        /// </summary>
        [Description("Momentum Flux On East  U Face")]
        FlowMomentumFluxOnEastUFace = 3,
        /// <summary>
        /// Momentum flux is on the north face.
        /// </summary>
        [Description("Momentum Flux On North V Face")]        
        FlowMomentumFluxOnNorthVFace = 4,
        /// <summary>
        /// Disable momentum
        /// </summary>
        [Description("Disable Momentum on all Faces")]
        FlowMomentumDisable = 5
    }

    /// <summary>
    /// The different hydraulic structure types.
    /// </summary>
    public enum HydStrStructureType
    {
        /// <summary>
        /// Culvert is 0 through BroadCrestedWeir at 4. An integer cast between this enum and
        /// FlowControlType gives an unrelated member.
        /// </summary>
        [Description("Culvert")]
        Culvert = 0,
        [Description("Orifice")]
        Orifice = 1,
        [Description("Sluice Gate")]
        SluiceGate = 2,
        [Description("Sharp Crested Weir")]
        SharpCrestedWeir = 3,
        [Description("Broad Crested Weir")]
        BroadCrestedWeir = 4
    }

    /// <summary>
    /// Different structure flow control.
    /// </summary>
    public enum WRControlType
    {
        /// <summary>
        /// Controlled via time series
        /// </summary>
        [Description("Controlled using Time-Series")]
        TimeSeries,
        /// <summary>
        /// Controlled via upstream elevation gage
        /// </summary>
        [Description("Controlled based on Upstream Elevation")]
        Upstream,
        /// <summary>
        /// Controlled based on upstream and downstream gages
        /// </summary>
        [Description("Controlled based on Elevation Difference")]
        Difference,
        /// <summary>
        /// Controlled based on time and navigation gedaged 
        /// </summary>
        [Description("Controlled based on Navigation Lock Opening/Closing")]
        NavGates
    }

    /// <summary>
    /// Different structure flow control.
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        /// No explicit values: Uncontrolled 0, TimeSeriesLinear 1, Upstream 2, Difference 3,
        /// TimeSeriesBlock 4. In WRControlType, Upstream is 1 and Difference is 2, so members with
        /// the same name differ in number.
        /// </summary>
        [Description("Uncontrolled Structure")]
        Uncontrolled,
        [Description("Controlled using Time-Series: Linear Interpolated")]
        TimeSeriesLinear,
        [Description("Controlled based on Upstream Elevation")]
        Upstream,
        [Description("Controlled based on Elevation Difference")]
        Difference,
        [Description("Controlled using Time-Series: Block Interpolated")]
        TimeSeriesBlock,
    }


    /// <summary>
    /// Sum is 0, Average 1 and Separate 2. Sum is the default value.
    /// </summary>
    public enum AggregationMode { Sum, Average, Separate }

    /// <summary>
    /// ExtractResult is 0 and therefore the default value.
    /// </summary>
    public enum TimeSeriesPlotType
    {
        ExtractResult,
        BCTimeseriesData,
        BlankTSPlot,

        // Other names the callers give the plot of boundary series (only ExtractResult plots model output).
        BoundaryConditions = BCTimeseriesData,
        Bc = BCTimeseriesData,
        ClassSeries = BCTimeseriesData,
        Lateral = BCTimeseriesData,
        Timeseries = BCTimeseriesData,
        XY_Section = BCTimeseriesData,
        VALUES = BCTimeseriesData,
    }
    
    /// <summary>
    /// Contract shared by boundary condition groups. Cells are located by column then row, or i
    /// then j, in that order.
    /// </summary>
    public interface IBoundaryGroup
    {
        /// <summary>
        /// Primary id of the group
        /// </summary>
        int PrimaryId { get; }

        /// <summary>
        /// Name of the BC Collection Group
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Index and PrimaryId are separate members and need not hold the same value.
        /// </summary>
        int Index { get; }

        BoundaryType Type { get; }

        void DeleteBCSandSeries(Model model);

        /// <summary>
        /// Returns object, so callers cast the copy back to the concrete group type.
        /// </summary>
        object Clone();

        void UpdateICSERGroup(int sertype, int idx);

        /// <summary>
        /// The list is non-generic, so elements come back as object and need a cast.
        /// </summary>
        IList GetBoundaryCells();



        /// <summary>
        /// iParam selects the parameter as a plain int, not as a Parameter_Codes value.
        /// </summary>
        double LoadPlt_Const(Model model, int iParam);

        /// <summary>
        /// Qk is an out parameter and is assigned on every normal return. Omitting startIdx passes
        /// 0 and omitting HDP passes -999.
        /// </summary>
        double GetBC_Flow(Model model, double time, out double[][] Qk, int startIdx = 0, double HDP = -999);

        void CloneOption(IBaseBoundaryGroup options);

        void Clear();

        /// <summary>
        /// Takes the model as input, whereas UpdateCellIndices below takes no arguments.
        /// </summary>
        void GetCellIndices(Model model);

        void UpdateCellIndices();

        /// <summary>
        /// Arguments are column then row; swapping them looks up a different cell.
        /// </summary>
        BoundaryCell FindBcCell(int col, int row);

        /// <summary>
        /// Uses the same column-then-row order as FindBcCell, returning an int instead of the cell.
        /// </summary>
        int FindBcCellIndex(int col, int row);

        Cell GetGridCell(int i, int j);

        List<Polyline3D> Location(Grid grid);

        /// <summary>
        /// bcCell is optional; leaving it out passes null.
        /// </summary>
        void UpdateConstant(System.Windows.Forms.DataGridView dgvConst, EVRALIX.Data.InputDataModels.BoundaryConditions.TimeConstantConcentrations cons, BoundaryCell bcCell = null);
    }

    /// <summary>
    /// Provides a simple interface for cleaning a boundary conditions group
    /// so that it can be safely added to another collection.
    /// </summary>
    /// <typeparam name="T">Type of boundary conditions group</typeparam>
    public interface ICleanable<T> where T : class
    {
        /// <summary>
        /// Cleans up boundary conditions group in preperation to be added to some other 
        /// collection of boundary conditions.
        /// </summary>
        /// <param name="other">The target collection/group that the current group is about to be added to.</param>
        void CleanUpBC(T other);
    }
}
