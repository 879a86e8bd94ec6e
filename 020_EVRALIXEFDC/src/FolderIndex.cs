/*
 * Gives five folder kinds fixed indices from 0 to 4.
 */
namespace EVRALIX.EFDC
{
    public enum FolderIndex
    {
        PLOTS = 0,
        EXPORT = 1,
        STATS = 2,
        DataImport = 3,
        Layout = 4
    }
}
