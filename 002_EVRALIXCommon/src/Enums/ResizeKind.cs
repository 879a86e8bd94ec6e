namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Which set of arrays an IResizableWithKind.Resize call resizes.
    /// </summary>
    public enum ResizeKind
    {
        Members,
        Copy,
        COPY,
        all,
        Cell,
        CellNBlock,
        Fixed,
        ModelOption,
        SmallScale,
        CsdArrays,
        Z,
        V,
        VSZ,
        Zones,
        NWQZ,
        NWQZM,
        NALGAE,
        NWQVSMZWQZ,
        WQGZ,
        Grazing,
        Zooplankton,
        AlgaeLinkedZooplankton,
        WQVariablesAlgaeZooplankton,
        NumberOfWQVariables,
        NumberOfAlgae,
        UpdateWqv,
        UpdateIWQZones,
        WaterQualityMasterZonalValues,
        WqNutirentModule,
        ResizeKind_L,
        ResizeKind_B,
    }
}
