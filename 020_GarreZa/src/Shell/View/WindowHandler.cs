/*
 * Routes menu and control requests to the matching window or external action. A ControlInformation
 * whose TypeId is OpenEditableWindow is resolved by its ContextId through the _dialogWindowCalls
 * table, and the handler found there is called with the owner window given to the constructor.
 * Handlers either show a modal container window and return its ShowDialog result, open a web page
 * or the mail client and return true, run an update check, or close the owner. Failures while
 * opening a browser or mail client, or while reading the version for feedback, are logged rather
 * than thrown.
 */
using GarreZa.Diagnostic.Service;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Aspects;
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf;
using GarreZa.Features.Settings.AppSettings;
using GarreZa.Features.Settings.AppSettings.View;
using GarreZa.Features.StudioUpdate;
using GarreZa.Features.StudioUpdate.Model;
using GarreZa.Features.StudioUpdate.View;
using GarreZa.Helper;
using GarreZa.Project;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using GarreZa.Diagnostic;
using GarreZa.Diagnostic.View;
using GarreZa.Pages.Licenses;
using GarreZa.Pages.Licenses.View;
using GarreZa.Pages.Settings;
using GarreZa.Pages.Settings.View;

namespace GarreZa.Shell.View;

public class WindowHandler
{
    private static readonly ILog _log = Log.Create<WindowHandler>();

    /// <summary>
    /// Becomes the Owner of each dialog and is the window CloseGarreZa closes; it may be null, in
    /// which case dialogs get no owner.
    /// </summary>
    private readonly Window? _owner;

    /// <summary>
    /// Maps each supported context id to a static handler taking the owner window. A new window
    /// needs an entry here; an id not in the table makes OpenWindow return false and nothing opens.
    /// </summary>
    private Dictionary<ControlContextTypeId, Func<Window?, bool?>> _dialogWindowCalls = new()
    {
        { WellKnownControlContextTypes.OpenDiagnosticView, owner => OpenDiagnosticView(owner) },
        { WellKnownControlContextTypes.OpenGarreZaSettings, owner => OpenGarreZaSettings(owner) },
        { WellKnownControlContextTypes.OpenOnlineForum, owner => OpenOnlineForum(owner) },
        { WellKnownControlContextTypes.OpenOnlineHelp, owner => OpenOnlineHelp(owner) },
        { WellKnownControlContextTypes.OpenBridelorUTubeChannel, owner => OpenBridelorUTubeChannel(owner) },
        { WellKnownControlContextTypes.OpenBridelorShop, owner => OpenBridelorShop(owner) },
        { WellKnownControlContextTypes.OpenFeedbackEmail, owner => OpenFeedbackEmail(owner) },
        { WellKnownControlContextTypes.OpenAboutStudio, owner => OpenAboutStudio(owner) },
        { WellKnownControlContextTypes.OpenThirdPartyLicenses, owner => OpenThirdPartyLicensesView(owner) },
        { WellKnownControlContextTypes.OpenProductLicenseView, owner => OpenProductLicenseView(owner) },
        { WellKnownControlContextTypes.CloseGarreZa, owner => CloseGarreZa(owner) },
        { WellKnownControlContextTypes.CheckForUpdates, owner => CheckForUpdates(owner) }
    };

    public WindowHandler(Window? owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// Rejects any non-null element whose TypeId is not OpenEditableWindow with ArgumentException,
    /// then dispatches by ContextId and drops the result.
    /// </summary>
    internal void OpenWindow(ControlInformation? elementInformation)
    {
        if (elementInformation != null && !elementInformation.TypeId.Equals(WellKnownExecutionTypes.OpenEditableWindow))
        {
            throw new ArgumentException("Only window types can be opened from WindowHandler");
        }

        OpenWindow(elementInformation!.ContextId);
    }

    /// <summary>
    /// Unlike OpenWindow, a null element or any other TypeId is not an error here: the method just
    /// returns false. Otherwise it returns the handler's result, which is the ShowDialog value for
    /// the container-window handlers and true for all others.
    /// </summary>
    internal bool? OpenDialog(ControlInformation? elementInformation)
    {
        if (elementInformation != null && elementInformation.TypeId.Equals(WellKnownExecutionTypes.OpenEditableWindow))
        {
            return OpenWindow(elementInformation.ContextId);
        }

        return false;
    }

    private bool? OpenWindow(ControlContextTypeId controlContextTypeId)
    {
        if (_dialogWindowCalls.ContainsKey(controlContextTypeId))
        {
            return _dialogWindowCalls[controlContextTypeId](_owner);
        }

        return false;
    }

    private static bool? OpenFeedbackEmail(Window? owner)
    {
        var currentAppVersionStr = "error while getting GarreZa version!";

        try
        {
            var assembly = owner!.GetType().Assembly;
            var fileVersionAttribute = (AssemblyFileVersionAttribute[])Attribute.GetCustomAttributes(assembly, typeof(AssemblyFileVersionAttribute), inherit: true);
            Global.CurrentAppVersion = Version.Parse(fileVersionAttribute[0].Version);
            currentAppVersionStr = $"{Global.CurrentAppVersion.Major}.{Global.CurrentAppVersion.Minor} (build {Global.CurrentAppVersion.Revision})";
        }
        catch (Exception e)
        {
            _log.Error("Error during MenuItemSendFeedback_Click", e);
        }

        OpenDefaultEmailClientWithFeedbackMessage(currentAppVersionStr);
        _log.Info("Feedback clicked");
        return true;
    }

    /// <summary>
    /// Like the other link handlers, returns true even when opening fails, because OpenBrowser only
    /// logs the error.
    /// </summary>
    private static bool? OpenBridelorUTubeChannel(Window? owner)
    {
        OpenBrowser("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");

        return true;
    }

    private static bool? OpenBridelorShop(Window? owner)
    {
        OpenBrowser("https://shop.vendor.example/");

        return true;
    }

    private static bool? OpenOnlineForum(Window? owner)
    {
        OpenBrowser("https://community.vendor.example/");

        return true;
    }
      
    private static bool? OpenOnlineHelp(Window? owner)
    {
        OpenBrowser("https://helpcenter.vendor.example/");

        return true;
    }
      
    /// <summary>
    /// Shows the diagnostic view in an OK/Cancel container window centred on the owner and passes
    /// ShowDialog's result back unchanged.
    /// </summary>
    private static bool? OpenDiagnosticView(Window? owner)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(DiagnosticResource.UserControlDiagnostic_WindowTitle, DiagnosticResource.UserControlDiagnostic_WindowDescription);
        var view = new DiagnosticView();
        var containerWindow = CreateContainerWindow(owner, containerWindowConfig, view);
        return containerWindow.ShowDialog();
    }

    private static bool? OpenGarreZaSettings(Window? owner)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(SettingsResource.SettingsView_Title, "");
        var view = new SettingsView();

        var containerWindow = CreateContainerWindow(owner, containerWindowConfig, view);
        return containerWindow.ShowDialog();
    }

    /// <summary>
    /// Uses OnlyCloseResizeByContent rather than the OK/Cancel config of the settings and
    /// diagnostic windows.
    /// </summary>
    private static bool? OpenAboutStudio(Window? owner)
    {
        var containerWindowConfig = ContainerWindowConfig.OnlyCloseResizeByContent(SettingsResource.AboutView_Title, "");
        var view = new AboutView();

        var containerWindow = CreateContainerWindow(owner, containerWindowConfig, view);
        return containerWindow.ShowDialog();
    }

    private static bool? OpenThirdPartyLicensesView(Window? owner)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultNoButtonResizeByContent(LicensesResource.ThirdPartyLicensesView_PageHeader, "");
        var view = new ThirdPartyLicensesView();

        var containerWindow = CreateContainerWindow(owner, containerWindowConfig, view);
        return containerWindow.ShowDialog();
    }

    private static bool? OpenProductLicenseView(Window? owner)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultNoButtonResizeByContent(LicensesResource.ProductLicenseView_PageHeader, "");
        var view = new ProductLicenseView();

        var containerWindow = CreateContainerWindow(owner, containerWindowConfig, view);
        return containerWindow.ShowDialog();
    }

    /// <summary>
    /// Reads the file version from the executing assembly, the one containing this class, not from
    /// the owner's assembly as the feedback handler does. Exceptions from the attribute lookup,
    /// parsing or FindLatest are not caught here and reach the caller. Returns true once the update
    /// view has closed, whatever it returned.
    /// </summary>
    private static bool? CheckForUpdates(Window? owner)
    {
        // read version from assembly.
        Assembly assembly = Assembly.GetExecutingAssembly();
        var fileVersionAttribute = (AssemblyFileVersionAttribute[])Attribute.GetCustomAttributes(assembly, typeof(AssemblyFileVersionAttribute), inherit: true);

        var assemblyVersion = Version.Parse(fileVersionAttribute[0].Version);

        var updateItem = StudioUpdater.FindLatest(assemblyVersion);

        // show view for update
        ShowUpdateView(owner, updateItem);

        return true;
    }

    /// <summary>
    /// The view receives the Maybe as is, so it handles both the found and not-found cases. Only a
    /// ShowDialog result of true shuts the application down; false or null leave it running.
    /// </summary>
    private static void ShowUpdateView(Window? owner, Maybe<UpdateInfo> updateItem)
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultNoButtonResizeByContent(UpdateResource.Title, UpdateResource.Title);
        var view = new UpdateView(updateItem);

        var containerWindow = new ContainerWindow(containerWindowConfig, view)
        {
            Owner = owner,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };

        var showDialog = containerWindow.ShowDialog();
        if (showDialog.HasValue && showDialog.Value)
        {
            Application.Current.Shutdown();
        }
    }

    private static bool? CloseGarreZa(Window? owner)
    {
        owner!.Close();

        return true;
    }

    /// <summary>
    /// Shared by the dialog handlers so those windows are owned by and centred on the given owner.
    /// </summary>
    private static ContainerWindow CreateContainerWindow(Window? owner,
        ContainerWindowConfig containerWindowConfig,
        ContainerWindowUserControl view)
    {
        return new ContainerWindow(containerWindowConfig, view)
        {
            Owner = owner,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };
    }

    /// <summary>
    /// Exceptions from ProcessExecutor are logged and swallowed, so callers cannot tell whether a
    /// browser opened.
    /// </summary>
    private static void OpenBrowser(string link)
    {
        try
        {
            ProcessExecutor.OpenBrowserLink(link);
        }
        catch (Exception e)
        {
            _log.Error("Cannot OpenBrowser", e);
        }
    }

    /// <summary>
    /// Same version lookup and mail flow as OpenFeedbackEmail, but the version comes from the
    /// assembly containing WindowHandler rather than the owner's, and nothing is returned.
    /// </summary>
    private void MenuItemSendFeedback_Click(object sender, RoutedEventArgs e)
    {
        var currentAppVersionStr = "error while getting GarreZa version!";

        try
        {
            var assembly = GetType().Assembly;
            var fileVersionAttribute = (AssemblyFileVersionAttribute[])assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
            Global.CurrentAppVersion = Version.Parse(fileVersionAttribute[0].Version);
            currentAppVersionStr = $"{Global.CurrentAppVersion.Major}.{Global.CurrentAppVersion.Minor} (build {Global.CurrentAppVersion.Revision})";
        }
        catch (Exception ex)
        {
            _log.Error("Error during MenuItemSendFeedback_Click", ex);
        }

        OpenDefaultEmailClientWithFeedbackMessage(currentAppVersionStr);
        _log.Info("Feedback clicked");
    }

    /// <summary>
    /// The body is the version line, a blank line, the OS version string from
    /// Environment.OSVersion, two blank lines and a request for suggestions; subject and body go to
    /// ProcessExecutor, and any failure is logged, not rethrown.
    /// </summary>
    private static void OpenDefaultEmailClientWithFeedbackMessage(string version)
    {
        try
        {
            var message = new StringBuilder();
            message.AppendLine($"GarreZa version: {version}");
            message.AppendLine();
            message.AppendLine($"OS Version: {Environment.OSVersion.VersionString}");
            message.AppendLine();
            message.AppendLine();
            message.AppendLine("Please tell us what we can do better");

            ProcessExecutor.OpenEmailClientToBridelorDev("Bridelor Studio Feedback", message.ToString());
        }
        catch (Exception e)
        {
            _log.Error("Cannot execute OpenDefaultEmailClientWithFeedbackMessage", e);
        }
    }
}
