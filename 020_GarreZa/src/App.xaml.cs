using System.Windows;
using Bridelor.Core.Product;
using Calsavex.AppFactory;
using GarreZa.Pages.Shell;

namespace GarreZa;

/// <summary>
/// The studio's start: registers the services of the studio's assemblies, reads the project file named
/// on the command line and shows the main window, whose shell opens that project.
/// </summary>
public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        Global.MainApp = this;
        Global.ArgumentProjectFile = e.Args.FirstOrDefault(File.Exists);

        AppServices.RegisterServices(new ServiceRegistrationArgs(), "Bridelor.", "GarreZa");

        CheckLicense();
        var mainWindow = new AppMainWindow();
        MainWindow = mainWindow;
        mainWindow.Show();
    }

    /// <summary>
    /// Reads the installed product licence into <see cref="Global.ProductLevel"/>.
    /// </summary>
    internal void CheckLicense(Window? owner = null)
    {
        Global.ProductLevel = LicensingHelper.CheckLicense();
    }
}
