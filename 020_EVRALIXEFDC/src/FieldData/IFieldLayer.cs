using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Enums;
using System.Drawing;
using EVRALIX.EFDC.Parameter;
namespace EVRALIX.EFDC.FieldData
{
    #region interfaces
    /// <summary>
    /// Contract for a map layer showing one model parameter. Most selections (layer, class, time)
    /// are plain ints, so the meaning of each number lives in the implementing layer.
    /// </summary>
    public interface IFieldLayer
    {
        /// <summary>
        /// Settable, so the request behind a layer can be replaced after creation.
        /// </summary>
        FieldRequest Request { get; set; }

        /// <summary>
        /// Gets or set the parameter type of this field layer.
        /// </summary>
        EVRALIX.EFDC.Parameter.Parameter Parameter { get; set; }

        /// <summary>
        /// Model instance
        /// </summary>
        Model Model { get; set; }

        /// <summary>
        /// Group type (typ. WC or flux assertion.. flux in default)
        /// </summary>
        Group Group { get; set; }

        /// <summary>
        /// Units the layer is numerically represented with.
        /// </summary>
        Units Units { get; set; }

        /// <summary>
        /// Name of the parameter for display
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Name automaticly created
        /// </summary>
        string AutoName { get; set; }

        LabelList Labels { get; set; }

        /// <summary>
        /// Format string parameter.Format
        /// </summary>
        string Format { get; set; }

        /// <summary>
        /// Unit string parameter.Units.Abbreviation
        /// </summary>
        string LayerUnits { get; set; }

        /// <summary>
        /// Get or sets the Level for this field layer.
        /// </summary>
        object Level { get; set; }


        /// <summary>
        /// Check if three dimensional.
        /// </summary>
        int LayerOption { get; set; }

        /// <summary>
        /// Check if cohesive
        /// </summary>
        int ClassOption { get; set; }

        int ToxicOption { get; set; }

        int WQOption { get; set; }

        float DOCutoff { get; set; }

        /// <summary>
        /// Info -1=None 0=avg others seq
        /// </summary>
        int StationId { get; set; }

        int BlockTimeId { get; set; }

        /// <summary>
        ///Get or sets the time type 
        /// </summary>
        int TimeOption { get; set; }

        /// <summary>
        /// Gets or sets the time data delta value.
        /// </summary>
        float TimeLen { get; set; }

        /// <summary>
        /// Add the ice to the results:
        /// </summary>
        bool UseIce { get; set; }

        /// <summary>
        /// Orthogonal option for viewing results .
        /// </summary>
        bool OrthorPositive { get; set; }
        /// <summary>
        /// Fix the layer
        /// </summary>
        bool FixedLayer { get; set; }

        /// <summary>
        /// Fix the time to do a time animation inbetween fixed layer information.
        /// </summary>
        bool FixedTime { get; set; }

        /// <summary>
        /// Gets or sets the times.
        /// </summary>
        double[] Times { get; set; }

        #region Methods

        /// <summary>
        /// Set the layer to solid fill
        /// </summary>
        void SetSolidFill();

        /// <summary>
        /// Pushes the field product to a field layer.
        /// </summary>
        /// <param name="product"></param>
        void Push(FieldProduct product);
        #endregion
    }


    /// <summary>
    /// SkipI and SkipJ are set independently, one for each grid direction. ShowEast and ShowSouth
    /// are independent flags.
    /// </summary>
    public interface ICellIndexFieldLayer : IFieldLayer
    {
        CellIndices DisplayMode { get; set; }
        int SkipI { get; set; }
        int SkipJ { get; set; }
        bool ShowEast { get; set; }
        bool ShowSouth { get; set; }
    }


    /// <summary>
    /// Does not derive from IFieldLayer, so a layer takes these settings by implementing this
    /// interface as well.
    /// </summary>
    public interface IVectorLegendSettings
    {
        int LegendType { get; set; }
        string LabelFormat { get; set; }
    }

    /// <summary>
    /// Extends IFieldLayer, so Push stays available alongside GetData.
    /// </summary>
    public interface ISelfLoadingFieldLayer : IFieldLayer
    {
        /// <summary>
        /// Changes the request to the appropriate type.
        /// </summary>
        void GetData();
    }

    /// <summary>
    /// ActiveMSSI is a long. ShowAnyTime has no setter, so it can only be read through this
    /// interface.
    /// </summary>
    public interface IShipTrackFieldLayer : IFieldLayer
    {
        long ActiveMSSI { get; set; }
        float Gap { get; set; }
        bool ShowAnyTime { get; }
    }

    /// <summary>
    /// Interface for field layers that have streamlets applied to them.
    /// </summary>
    public interface IStreamletSettings
    {
        /// <summary>
        /// Gets or sets whether the streamlets are going to be streamed.
        /// </summary>
        bool StreamingOn { get; set; }

        /// <summary>
        /// Gets or sets whether the static arrows show.
        /// </summary>
        bool ShowStaticArrows { get; set; }

        /// <summary>
        /// Gets whether the streaming flag can be turned on.
        /// </summary>
        bool CanStream { get; }

        /// <summary>
        /// Shows a preset dialog box for setting the streamlet.
        /// </summary>
        /// <param name="owner">Form owner.</param>
        void EditStreamlets(object owner);
    }

    /// <summary>
    /// Interface for scalar field layers.
    /// </summary>
    public interface IScalarFieldLayer : IFieldLayer
    {
        /// <summary>
        /// Gets the minimum value of this experiment.
        /// </summary>
        float MinVal { get; }

        /// <summary>
        /// Gets the maximum value of this experiment.
        /// </summary>
        float MaxVal { get; }

        /// <summary>
        /// Gets or sets the active layer numbers if in 2D mode.
        /// </summary>
        int[] InLayers { get; set; }

        /// <summary>
        /// Gets the data collection for this data type.
        /// </summary>
        float[] Data { get; }

        /// <summary>
        /// Updates the data collection from 2DH mode.
        /// </summary>
        /// <param name="data">Data to update with.</param>
        void Update2DH(float[] data);

        /// <summary>
        /// Updates the data collection from 2DV mode.
        /// </summary>
        /// <param name="data">Data to update with.</param>
        void Update2DV(float[] data, int[] cellIdx = null);

        /// <summary>
        /// Updates the data collection in 3D mode.
        /// </summary>
        /// <param name="data">Data to update with.</param>
        void UpdateData3D(float[] data, Common.Graphics.ColorRamp colorRamp, int[] cellIdx = null);
    }

    /// <summary>
    /// Interface for drifter field layers.
    /// </summary>
    public interface IDrifterFieldLayer : IFieldLayer
    {
        /// <summary>
        /// Settable List: the whole list can be replaced, or its contents changed in place.
        /// </summary>
        List<DrifterPosition> Drifters { get; set; }

        /// <summary>
        /// Settable here, whereas IScalarFieldLayer.Data has only a getter.
        /// </summary>
        float[] Data { get; set; }

        /// <summary>
        /// CellVolumes is read-only here, while Data, Depth and BotElv are settable.
        /// </summary>
        float[] CellVolumes { get; }

        float[][] Depth { get; set; }

        float[][] BotElv { get; set; }

        bool ShowIP { get; set; }

        bool UseTimeRelease { get; set; }
    }
    #endregion

    #region Vectors
    /// <summary>
    /// Interface to handle the vector mapping
    /// </summary>
    public interface IVectorArrowStyle
    {
        /// <summary>
        /// Gets or sets the postion of the arrow head
        /// </summary>
        float Position { get; set; }
        /// <summary>
        /// Gets or sets the head length
        /// </summary>
        float HeadLength { get; set; }
        /// <summary>
        /// Gets or sets the head width.
        /// </summary>
        float HeadWidth { get; set; }
        /// <summary>
        /// Gets or sets whether the head is filled.
        /// </summary>
        bool FilledHead { get; set; }
        /// <summary>
        /// Gets or sets whether the pen style.
        /// </summary>
        Pen LineStyle { get; set; }
    }

    /// <summary>
    /// Interface to handle velocity mapping.
    /// </summary>
    public interface IVectorFieldLayer : IFieldLayer
    {
        /// <summary>
        /// Scale, isFixedLegth and IsLabeled are settable; VelMapOpt is read-only on this
        /// interface.
        /// </summary>
        float Scale { get; set; }

        bool isFixedLegth { get; set; }

        bool IsLabeled { get; set; }

        /// <summary>
        /// Read-only here but settable on IVectorLocationSource, so it can only be changed through
        /// that interface.
        /// </summary>
        int VelMapOpt { get; }

        /// <summary>
        /// Values is jagged, matching the float[][] that Update2DH takes.
        /// </summary>
        float[][] Values { get; }

        /// <summary>
        /// Updates the data collection from 2DH mode.
        /// </summary>
        /// <param name="values">Values to update with.</param>
        void Update2DH(float[][] values);

        void GenerateLables();

    }

    /// <summary>
    /// Interface to handle the velocity locations.
    /// </summary>
    public interface IVectorLocationSource
    {
        int VelMapOpt { get; set; }

        string VelMapFile { get; set; }

        /// <summary>
        /// VelDeltaX and VelDeltaY have no setters. In this interface only BuildVelMap and
        /// ExportVelMap accept deltas.
        /// </summary>
        double VelDeltaX { get; }

        double VelDeltaY { get; }

        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        void BuildVelMap(double deltaX, double deltaY);

        /// <param name="file"></param>
        void BuildVelMap(string file);

        /// <param name="file"></param>
        void ExportCentroids(string file);

        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        /// <param name="file"></param>
        void ExportVelMap(double deltaX, double deltaY, string file);
    }
    #endregion

    #region WC class layers
    /// <summary>
    /// Interface for field layers that use tolerance widths.
    /// </summary>
    public interface IToleranceFieldLayer
    {
        /// <summary>
        /// Gets whether the tolerance value is being used.
        /// </summary>
        bool UseTolerance { get; }

        /// <summary>
        /// Gets the tolerance width range
        /// </summary>
        float ToleranceWidth { get; }

    }

    /// <summary>
    /// Interface for prop wash mesh field layers.
    /// </summary>
    public interface IPropWashMeshFieldLayer : IFieldLayer
    {
        bool IsInterp { get; set; }

    }

    #endregion
}
