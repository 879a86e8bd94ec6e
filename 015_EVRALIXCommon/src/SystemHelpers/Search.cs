namespace EVRALIX.Common.SystemHelpers
{
    //Holds the shared search and replace strings.
    public class Search
    {
        /// <summary>
        /// Process-wide mutable statics: every caller reads and writes the same pair.
        /// </summary>
        public static string strSearch = "";
        public static string strReplace = "";
    }
}
