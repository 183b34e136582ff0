using Calsavex.Wpf.ViewModel;

namespace GarreZa.Shell.ViewModel.User;

/// <summary>
/// The message a user dialog shows.
/// </summary>
internal abstract class MessageViewModel : ViewModelBase
{
    private string _message = string.Empty;

    public string Message
    {
        get => _message;
        set
        {
            // Raises the change notification on every assignment, even when the text is unchanged.
            _message = value;
            OnPropertyChanged();
        }
    }
}

/// <summary>
/// These add no members and differ only by type.
/// </summary>
internal class ErrorViewModel : MessageViewModel;

internal class InformationViewModel : MessageViewModel;

internal class WarningViewModel : MessageViewModel;

internal class OkCancelConfirmationViewModel : MessageViewModel;

internal class YesNoConfirmationViewModel : MessageViewModel;

internal class YesNoWarningViewModel : MessageViewModel;
