namespace EVRALIX.EFDC
{
    /// <summary>
    /// Positions in PhytoplanktonModule.Classes. WQ-102 builds the four classes in this order
    /// (group_index 1 to 4): cyanobacteria, diatoms, green algae and macrophytes.
    /// </summary>
    public enum PhytoType
    {
        Cyanobacteria = 0,
        Diatom = 1,
        GreenMacroAlgae = 2,
        NitrogenFixingAlgae = 3,
    }

    /// <summary>
    /// Slots of the C51 file names in WaterQualityModule.WQC51 (see InputWQ3DWC's card writer):
    /// slot 2 is the algal growth file (wqalgg.inp by default), slot 3 the settling file
    /// (wqsetl.inp).
    /// </summary>
    public enum WQC51Index
    {
        WQALGGR = 2,
        WQSETLR = 3,
    }

    /// <summary>
    /// Rows of WaterQualityModule.WQALGMP, in the column order of macalgmp.inp: the two
    /// velocity-limitation values, the plant density, then the other five velocity-limitation
    /// values (velocity_limitation_zone takes rows 0, 1, 3, 4, 5, 6 and 7).
    /// </summary>
    public enum WQALGMPIndex
    {
        KD = 0,
        FI = 1,
        PDENS = 2,
        VLIMITNW = 3,
        KHR = 4,
        VMINNW = 5,
        VELMU2 = 6,
        VELTHRS = 7,
    }

    /// <summary>
    /// Positions of the eutrophication state variables (0 to NWQV - 1) in a boundary group's
    /// concentrations: the slow (refractory) organic carbon comes first, so SeriesKey.Eutrophication
    /// plus it plus one is series type 8, the fixed first number of EE_Config's Conc_8_m_n keys.
    /// </summary>
    public enum WQVariable
    {
        BOD_C_Slow = 0,
    }

    /// <summary>
    /// Positions in WaterQualityModule.Classes that frmWQOptions names: the silica class
    /// (13), whose activity has IWQSI recomputed, and class 20, whose loadings are counts (MPN).
    /// </summary>
    public enum WaterQualityVarsEnum
    {
        WQ_HSI = 13,
        WQ_BST = 20,
    }
}
