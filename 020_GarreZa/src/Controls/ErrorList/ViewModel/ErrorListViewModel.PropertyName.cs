/*
 * Holds the view model's change-notifying property names as constants built with nameof. Renaming
 * a property therefore renames its constant too, and notifications and listeners keep matching.
 */
namespace GarreZa.Controls.ErrorList.ViewModel;

internal partial class ErrorListViewModel
{
    /// <summary>
    /// The names of the properties that notify changes.
    /// </summary>
    internal static class PropertyName
    {
        internal const string Items = nameof(ErrorListViewModel.Items);
        internal const string SelectedItem = nameof(ErrorListViewModel.SelectedItem);
        internal const string FilterErrors = nameof(ErrorListViewModel.FilterErrors);
        internal const string FilterWarnings = nameof(ErrorListViewModel.FilterWarnings);
        internal const string FilterInfos = nameof(ErrorListViewModel.FilterInfos);
        /// <summary>
        /// The filter texts have their own names apart from the filter flags, so each can be
        /// notified on its own.
        /// </summary>
        internal const string FilterErrorsText = nameof(ErrorListViewModel.FilterErrorsText);
        internal const string FilterWarningsText = nameof(ErrorListViewModel.FilterWarningsText);
        internal const string FilterInfosText = nameof(ErrorListViewModel.FilterInfosText);
        internal const string IsEnabledResetFilters = nameof(ErrorListViewModel.IsEnabledResetFilters);
    }
}
