namespace EVRALIX.EE
{
    public partial class frmExtractTS
    {
        /// <summary> An extraction time window (days from the model's base date) the main window keeps per model (frmMain.m_tsTimeWindows). </summary>
        public class SavedTimeWindow
        {
            public double TimeStart;
            public double TimeEnd;
        }
    }
}
