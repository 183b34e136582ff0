/*
 * Supplies the update dialog's bound state: installed and available versions, header and info
 * texts, and download progress. InitializeAsync reads the installed file version from the
 * assembly. When an update was passed in, it also keeps the blob name and version to show.
 * DownloadAsync then downloads that blob through StudioUpdater with a cancellable token, reports
 * progress, runs the installer and raises DownloadFinished. Cancel signals the token of the
 * running download, and Dispose releases it. Each property setter raises PropertyChanged only when
 * its value actually changes.
 */
using System.Reflection;
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.ViewModel;
using GarreZa.Features.StudioUpdate.Model;

namespace GarreZa.Features.StudioUpdate.ViewModel;

internal class UpdateViewModel : ViewModelInitDataBase<Maybe<UpdateInfo>>
{
    private static readonly ILog _log = Log.Create<UpdateViewModel>();

    /// <summary>
    /// Raised only after both the download and Install return without throwing; UpdateView closes
    /// its window when it fires.
    /// </summary>
    public EventHandler? DownloadFinished;
    public EventHandler<bool>? UpdateFound;

    private double _progressValue;
    public double ProgressValue
    {
        get => _progressValue;
        set
        {
            if (_progressValue == value) return;

            _progressValue = value;
            OnPropertyChanged(nameof(ProgressValue));
        }
    }

    private bool _gridProgressIsVisible;
    public bool GridProgressIsVisible
    {
        get => _gridProgressIsVisible;
        set
        {
            if (_gridProgressIsVisible == value) return;

            _gridProgressIsVisible = value;
            OnPropertyChanged(nameof(GridProgressIsVisible));
        }
    }

    /// <summary>
    /// Starts as up-to-date; InitializeAsync sets it again depending on whether an update was
    /// passed in.
    /// </summary>
    private string _headerInfo = UpdateResource.InstallationUpToDate;
    public string HeaderInfo
    {
        get => _headerInfo;
        set
        {
            if (string.Equals(_headerInfo, value, StringComparison.Ordinal)) return;

            _headerInfo = value;
            OnPropertyChanged(nameof(HeaderInfo));
        }
    }

    private string? _availableVersionLabelText;
    public string? AvailableVersionLabelText
    {
        get => _availableVersionLabelText;
        set
        {
            if (string.Equals(_availableVersionLabelText, value, StringComparison.Ordinal)) return;

            _availableVersionLabelText = value;
            OnPropertyChanged(nameof(AvailableVersionLabelText));
        }
    }

    private string _infoText = UpdateResource.Info_DownloadStarting;
    public string InfoText
    {
        get => _infoText;
        set
        {
            if (string.Equals(_infoText, value, StringComparison.Ordinal)) return;

            _infoText = value;
            OnPropertyChanged(nameof(InfoText));
        }
    }

    private string? _installedVersion;
    public string? InstalledVersion
    {
        get => _installedVersion;
        set
        {
            if (string.Equals(_installedVersion, value, StringComparison.Ordinal)) return;

            _installedVersion = value;
            OnPropertyChanged(nameof(InstalledVersion));
        }
    }

    private string? _availableVersion;
    public string? AvailableVersion
    {
        get => _availableVersion;
        set
        {
            if (string.Equals(_availableVersion, value, StringComparison.Ordinal)) return;

            _availableVersion = value;
            OnPropertyChanged(nameof(AvailableVersion));
        }
    }

    /// <summary>
    /// A new source is created by each DownloadAsync call, and Cancel and Dispose act on the latest
    /// one. Before any download, both do nothing.
    /// </summary>
    private CancellationTokenSource? _ctsDownload;

    /// <summary>
    /// Stays empty until InitializeAsync receives an update; it names the blob that is downloaded
    /// and then installed.
    /// </summary>
    private string _blobName = string.Empty;

    public override async Task InitializeAsync()
    {
        var currentAssembly = Assembly.GetExecutingAssembly();
        // The first AssemblyFileVersionAttribute of the executing assembly supplies the displayed
        // installed version.
        var attributes = (AssemblyFileVersionAttribute[])currentAssembly
            .GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
        InstalledVersion = attributes[0].Version;
        
        if (InitData.HasNoValue)
        {
            HeaderInfo = UpdateResource.InstallationUpToDate;
            AvailableVersionLabelText = string.Empty;
        }
        else
        {
            HeaderInfo = UpdateResource.UpdateAvailable;
            AvailableVersionLabelText = UpdateResource.AvailableVersion;
            // Only a parsable version is shown. Otherwise AvailableVersion stays null while the
            // header still announces an update.
            if (Version.TryParse(InitData.Value.Version, out var av))
            {
                AvailableVersion = av.ToString();
            }
            _blobName = InitData.Value.Name;
        }
    }

    public async Task DownloadAsync()
    {
        GridProgressIsVisible = true;
        InfoText = UpdateResource.Info_DownloadStarting;

        _ctsDownload = new CancellationTokenSource();
        // Progress<T> posts the callback to the context where it was created, so updates from the
        // download reach the bound properties on the thread that started DownloadAsync. The
        // percent comes from StudioUpdater; for example, 3 MB of 12 MB gives 25.
        var progress = new Progress<(int percent, string message)>(p =>
        {
            ProgressValue = p.percent;
            InfoText = p.message;
            OnPropertyChanged(nameof(ProgressValue));
            OnPropertyChanged(nameof(InfoText));
        });
        try
        {
            await StudioUpdater.DownloadAsync(_blobName, progress, _ctsDownload.Token);
            InfoText = UpdateResource.Info_DownloadFinished;
            _log.Info(InfoText);
            // Runs the installer from the file just written to the temp directory under the blob
            // name, only after the download completed.
            StudioUpdater.Install(_blobName);
            DownloadFinished?.Invoke(this, EventArgs.Empty);
        }
        catch (OperationCanceledException)
        {
            // Cancellation requested through Cancel lands here, kept apart from real failures.
            InfoText = UpdateResource.Info_DownloadCanceled;
            _log.Info("Download canceled.");
        }
        catch (Exception ex)
        {
            // Any other failure, including one thrown by Install, shows a generic error text and
            // is logged at debug level with its message.
            InfoText = UpdateResource.Info_DownloadError;
            _log.Debug($"Download failed: {ex.Message}");
        }
        finally
        {
            OnPropertyChanged(nameof(InfoText));
        }
    }

    public async Task Cancel()
    {
        // Only signals the token. The running download checks it on each read and ends in the
        // cancellation branch.
        _ctsDownload?.Cancel();
    }

    public override void Dispose()
    {
        _ctsDownload?.Dispose();
    }

    public override void Initialize()
    {
    }
    
}
