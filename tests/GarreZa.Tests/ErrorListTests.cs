/*
 * Adds one error and one warning, hides errors by turning their toggle off and refreshing, then
 * resets the severity filters. Both entries must be listed again, and the error toggle's text must
 * start with the count of one error.
 */
using GarreZa.Controls.ErrorList.Model;
using GarreZa.Controls.ErrorList.ViewModel;

namespace GarreZa.Tests;

/// <summary>
/// The error list's entries as its severity toggles and reset button filter them.
/// </summary>
public class ErrorListTests
{
    [Fact]
    public void ResetFilters_ShowsTheEntriesAToggleHid()
    {
        var viewModel = new ErrorListViewModel();
        viewModel.AddEntries([
            new ErrorListEntry { Id = new ErrorEntryId(Guid.NewGuid()), Severity = ErrorListSeverity.Error, Description = "E", ErrorSource = "S" },
            new ErrorListEntry { Id = new ErrorEntryId(Guid.NewGuid()), Severity = ErrorListSeverity.Warning, Description = "W", ErrorSource = "S" }], false);
        viewModel.FilterErrors = false;
        viewModel.RefreshEntries();

        viewModel.ResetSeverityFilters();

        Assert.Equal(2, viewModel.Items.Count);
        Assert.StartsWith("1 ", viewModel.FilterErrorsText);
    }
}
