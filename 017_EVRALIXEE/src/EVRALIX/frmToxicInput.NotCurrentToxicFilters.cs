/*
 * Four predicates, each true for every index except the one held in iTox; all four read that
 * shared field and return the same result.
 */
namespace EVRALIX;

public partial class frmToxicInput : frmBase
{
    private bool IsNotCurrentToxic1(float[][] source, int index)
    {
        // An index equal to iTox gives false, so a filter using this drops only that position.
        return index != iTox;
    }

    private bool IsNotCurrentToxic2(float[][] source, int index)
    {
        return index != iTox;
    }

    private bool IsNotCurrentToxic3(float[][] source, int index)
    {
        return index != iTox;
    }

    private bool IsNotCurrentToxic4(float[][] source, int index)
    {
        return index != iTox;
    }
}
