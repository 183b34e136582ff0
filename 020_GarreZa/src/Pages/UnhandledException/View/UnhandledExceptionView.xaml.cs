/*
 * Window shown for an unhandled exception, whose message and stack trace callers fill in through
 * two properties. The user can resume, which gives a true dialog result, close, which gives false,
 * or send an error report. The report path reads the assembly's file version, stores it in
 * Global.CurrentAppVersion and formats it. It then passes the version, the OS version, the message
 * and the stack trace to ProcessExecutor.OpenEmailClientToBridelorDev. Failures at each step are
 * logged rather than rethrown, so the window stays usable.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using Calsavex.Logging;
using Calsavex.Wpf.View;
using GarreZa.Helper;

namespace GarreZa.Pages.UnhandledException.View;

public partial class UnhandledExceptionView : WindowBase
{
    private readonly ILog _log = Log.Create<UnhandledExceptionView>();

    public UnhandledExceptionView()
    {
        InitializeComponent();
    }

    public string ErrorMessage
    {
        get => TextBlockErrorMessage.Text;
        set => TextBlockErrorMessage.Text = value;
    }

    public string ErrorStackTrace
    {
        get => TextBoxStacktrace.Text;
        set => TextBoxStacktrace.Text = value;
    }

    private void ButtonClose_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private void ButtonSendEmail_Click(object sender, RoutedEventArgs e)
    {
        // This fallback text is sent if the version cannot be read.
        var bridelorVersion = "error while getting GarreZa version!";
        try
        {
            Assembly assembly = GetType().Assembly;
            var version = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true) as AssemblyFileVersionAttribute[];
            // If the attribute is absent, indexing the empty array throws and the catch keeps the
            // fallback text. Parsing also stores the version globally as a side effect.
            Global.CurrentAppVersion = Version.Parse(version![0].Version);
            // Example: file version "4.2.0.1234" is shown as "4.2 (build 1234)", and the build
            // component is left out.
            bridelorVersion =
                $"{Global.CurrentAppVersion.Major}.{Global.CurrentAppVersion.Minor} (build {Global.CurrentAppVersion.Revision})";
        }
        catch (Exception exception)
        {
            _log.Error("Cannot execute ButtonSendEmail_Click", exception);
        }

        // Only the stack trace has its line breaks replaced by %0D%0A, the percent-encoded CR LF
        // pair. The lines added later with AppendLine keep plain line breaks.
        OpenDefaultEmailClientWithExceptionMessage(bridelorVersion, TextBlockErrorMessage.Text,
                                                   TextBoxStacktrace.Text.Replace(Environment.NewLine, "%0D%0A"));
    }

    private void OpenDefaultEmailClientWithExceptionMessage(string version, string errormessage, string stacktrace)
    {
        try
        {
            var content = new StringBuilder();
            content.AppendLine($"GarreZa version: {version}");
            content.AppendLine();
            content.AppendLine($"OS Version: {Environment.OSVersion.VersionString}");
            content.AppendLine();
            content.AppendLine($"Exception error message: {errormessage}");
            content.AppendLine();
            content.AppendLine();
            content.AppendLine("Stacktrace: ");
            content.AppendLine(stacktrace);

            // Any exception raised while building or opening the message is logged and swallowed.
            ProcessExecutor.OpenEmailClientToBridelorDev("GarreZa Exception", content.ToString());

        }
        catch (Exception exception)
        {
            _log.Error("Cannot execute OpenDefaultEmailClientWithExceptionMessage", exception);
        }
    }

    private void ButtonResume_Click(object sender, RoutedEventArgs e)
    {
        // Resume reports true and the close button reports false, which lets the caller tell the
        // two apart.
        DialogResult = true;
        Close();
    }
}
