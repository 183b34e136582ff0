/*
 * Orders steps by ascending NewID and moves a step with a negative NewID after the other step; for
 * example, NewID 2 against 5 gives -1.
 */
using Bridelor.Core;

namespace GarreZa;

class StepBaseIdNewComparer : IComparer<BridelorCreatorStepBase>
{
    public StepBaseIdNewComparer() { }

    public int Compare(BridelorCreatorStepBase? x, BridelorCreatorStepBase? y)
    {
        // The x check comes first, so a negative x returns 1 before y is looked at.
        if (x!.NewID < 0)
        {
            return 1;
        }

        if (y!.NewID < 0)
        {
            return -1;
        }

        if (x.NewID > y!.NewID)
        {
            return 1;
        }

        if (x.NewID < y.NewID)
        {
            return -1;
        }

        return 0;
    }
}
