namespace EVRALIX.EFDC
{
    /// <summary>
    /// Texts the parameter readers show: the caption of their message boxes (the program's name,
    /// as the other EFDC dialogs title them) and the task named when asking to stop a long read.
    /// </summary>
    public static class TextStatusMessage
    {
        public const string ProgramName = "EEMS";
        public const string LoadingData = "Loading Data";
    }
}
