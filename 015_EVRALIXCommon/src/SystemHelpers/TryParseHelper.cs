/*
 * Calls the static TryParse(string, out T) of a struct type by reflection, binding it to a
 * delegate once per T.
 */
namespace EVRALIX.Common.SystemHelpers
{
    public static class TryParseHelper<T> where T : struct
    {
        private delegate bool TryParseFunc(string str, out T result);

        private static TryParseFunc tryParseFuncCached;

        /// <summary>
        /// Binding throws an exception if T lacks that public static method.
        /// </summary>
        private static TryParseFunc tryParseCached => tryParseFuncCached ?? (tryParseFuncCached = System.Delegate.CreateDelegate(typeof(TryParseFunc), typeof(T), "TryParse") as TryParseFunc);

        public static bool TryParse(string value, out T result)
        {
            return tryParseCached(value, out result);
        }
    }
}
