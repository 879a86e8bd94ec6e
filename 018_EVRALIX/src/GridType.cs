namespace EVRALIX
{
    /// <summary>
    /// Values must equal the combo item texts in frm_GridImport, which its switches compare as
    /// literals.
    /// </summary>
    public class GridType
    {
        // Grid type names shared as string constants
        public const string CVLGrid = "Grid+";
        public const string RGFGrid = "RGFGrid";
        public const string Grid95 = "Grid95";
        public const string DXDYLXLY = "DXDY/LXLY";
        public const string ECOMSED = "ECOMSED";
        public const string SEAGRID = "SEAGRID";
        public const string CH3D = "CH3D";
        public const string Corners4 = "Corners(4)";

        // The generator's grid kinds, as a .gridsettings file stores them ("Type")
        public const int Uniform = 0;
        public const int Polar = 1;
        public const int Expanding = 2;
    }
}
