using Calsavex.Aspects.Metalama.Synchronize;

namespace Foundation.Tests;

/// <summary>
/// The per-object lock that the [Synchronize] classes take around their members.
/// </summary>
public class SynchronizeControllerTests
{
    [Fact]
    public void SecondCallOfTheSameThreadStillKeepsOtherThreadsOut()
    {
        var controller = new SynchronizeAsyncController();
        controller.EnterLock();
        controller.ExitLock();
        controller.EnterLock();

        var other = Task.Run(() =>
        {
            controller.EnterLock();
            controller.ExitLock();
        });

        Assert.False(other.Wait(200));
        controller.ExitLock();
        Assert.True(other.Wait(5000));
    }
}
