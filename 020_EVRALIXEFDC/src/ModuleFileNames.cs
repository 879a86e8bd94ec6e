namespace EVRALIX.EFDC
{
    /// <summary>
    /// The input file names the modules list their files under, the same names as FileInp's.
    /// </summary>
    public static class ModuleFileNames
    {
        public const string ASerInp = FileInp.ASER;
        public const string AtmMapInp = FileInp.ATMMAP;
        public const string PShadeInp = FileInp.PSHADE;
        public const string TembInp = FileInp.TEMB;
        public const string TempbInp = FileInp.TEMPB;
    }
}
