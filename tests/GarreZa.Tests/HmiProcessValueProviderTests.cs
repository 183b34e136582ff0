using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage;
using GarreZa.Generation;

namespace GarreZa.Tests;

/// <summary>
/// The process values that the web HMI generation asks for, one call at a time.
/// </summary>
public class HmiProcessValueProviderTests
{
    [Fact]
    public async Task GetVariables_AfterACallThatFailed_AnswersTheNextCall()
    {
        var repositories = (IProjectRepositoryService)SolutionTests.CreateInternal("Bridelor.Project.Storage.Repository.ProjectRepositoryService");
        var provider = new HmiProcessValueProvider(new ProcessValueConnectionService(repositories));
        var unknown = new ProcessValueConnectionCollectionId(Guid.NewGuid());

        var first = await Record.ExceptionAsync(() => provider.GetVariables(unknown, null!, null!));
        // The next call comes from another thread, as the generation's calls do.
        var next = Task.Factory.StartNew(() => provider.GetVariables(unknown, null!, null!), TaskCreationOptions.LongRunning).Unwrap();
        var second = await Record.ExceptionAsync(() => next.WaitAsync(TimeSpan.FromSeconds(10)));

        Assert.NotNull(first);
        Assert.Equal(first.GetType(), second?.GetType());
    }
}
