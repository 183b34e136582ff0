using Calsavex.Wpf.ViewModel;
using GarreZa.RemoteControl;

namespace GarreZa.Shell.ViewModel;

/// <summary>
/// The shell's services: the remote control with which the shell registers its commands.
/// </summary>
internal class ShellViewModel : ViewModelBase
{
    public ShellViewModel(IRemoteService remoteService)
    {
        RemoteService = remoteService;
    }

    internal IRemoteService RemoteService { get; }
}
