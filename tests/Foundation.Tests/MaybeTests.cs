/*
 * Checks that a default Maybe<string>, as a new array holds it, never runs OnHasValue.
 */
using Calsavex.Shared.Types.Maybe;

namespace Foundation.Tests;

public class MaybeTests
{
    [Fact]
    public void UnsetMaybeIsEmpty()
    {
        var unset = new Maybe<string>[1];
        var ran = false;

        unset[0].OnHasValue(_ => ran = true);

        Assert.False(ran);
    }
}
