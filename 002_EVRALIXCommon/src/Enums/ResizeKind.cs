namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Which set of arrays an IResizableWithKind.Resize call resizes. Names that mean one kind share
    /// its value: Z the water-quality zones (NWQZ), V the variables (NWQV, algae, zooplankton),
    /// VSZ variables, diagenesis zones and zones (NWQV, NSMZ, NWQZ), Grazing the algae count.
    /// </summary>
    public enum ResizeKind
    {
        Members,
        Copy,
        COPY,
        all,
        Cell,
        CellNBlock,
        Fixed = V,
        ModelOption = Z,
        SmallScale = VSZ,
        CsdArrays = 9,
        Z = 10,
        V,
        VSZ,
        Zones = Z,
        NWQZ = Z,
        NWQZM = Z,
        NALGAE = Grazing,
        NWQVSMZWQZ = VSZ,
        WQGZ = Z,
        Grazing = 19,
        Zooplankton = Z,
        AlgaeLinkedZooplankton = Grazing,
        WQVariablesAlgaeZooplankton = V,
        NumberOfWQVariables = Z,
        NumberOfAlgae = Grazing,
        UpdateWqv = V,
        UpdateIWQZones = VSZ,
        WaterQualityMasterZonalValues = Z,
        WqNutirentModule = VSZ,
        ResizeKind_L = VSZ,
        ResizeKind_B = VSZ,
    }
}
