/*
 * Hosts the main window: it resolves the current-project and shell UI services, hands itself to
 * the shell service, shows the shell view with the default layout and, if a project file was
 * passed as an argument, asks the shell to open it. Project created, loaded, saved and closed
 * notifications rebuild the title text from the app version, the product level and, for a project
 * that has plants, its name and file name. The title-bar buttons and drag area are handled here as
 * well, and the close button disposes the project subscriptions before the window closes.
 */
using GarreZa.Shell.View.Service;
using GarreZa.Project.Service;
using Calsavex.AppFactory;
using Bridelor.Core;
using System;
using System.Windows;
using GarreZa.Properties;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using Calsavex.Shared.Types.Nothing;

namespace GarreZa.Pages.Shell
{
    /// <summary>
    /// Interaction logic for AppMainWindow.xaml
    /// </summary>
    public partial class AppMainWindow : Window
    {
        #region Fields
        /// <summary>
        /// Both services are resolved once in the constructor and used without null checks
        /// afterwards.
        /// </summary>
        private ICurrentProjectService _projectService;
        private IShellUiService _shellService;

        /// <summary>
        /// Handles returned by the Subscribe calls; disposing them in UnsubscribeFromProjectService
        /// ends the title updates.
        /// </summary>
        private IDisposable _projectCreatedDispose;
        private IDisposable _projectLoadedDispose;
        private IDisposable _projectSavedDispose;
        private IDisposable _projectCloseDispose;
        private IDisposable _projectSettingsChangedDispose;

        #endregion
        #region Constructor
        public AppMainWindow()
        {
            InitializeComponent();

            this._projectService = AppServices.GetService<ICurrentProjectService>();
            this._shellService = AppServices.GetService<IShellUiService>();

            // Subscribing before the argument project is opened lets any created or loaded
            // notification raised by that open reach the title handlers.
            SubscribeToProjectServiceEvents();

            // set window title
            this.TextBlockTitle.Text = GetVersionTitle(Global.CurrentAppVersion, Global.ProductLevel);

            // Set the user control initially to the standard Shell View, then show the
            // standard layout.
            _shellService.Init(this);
            this.UserControlContent.Content = _shellService.GetShellView();
            _shellService.SetEmptyContentWithDefaultLayout();
            if (!string.IsNullOrEmpty(Global.ArgumentProjectFile))
            {
                // The return value is discarded, so the constructor continues without awaiting
                // anything.
                _ = _shellService.OpenSolution(Global.ArgumentProjectFile);
            }
        }
        #endregion
        #region Methods
        #region Project service events
        private void SubscribeToProjectServiceEvents()
        {
            // Created and loaded projects both need the same title text, so both route to
            // ProjectHandler_ProjectLoaded.
            _projectCreatedDispose = _projectService.ProjectCreated.Subscribe(settings => ProjectHandler_ProjectLoaded());
            _projectLoadedDispose = _projectService.ProjectLoaded.Subscribe(settings => ProjectHandler_ProjectLoaded());
            _projectSavedDispose = _projectService.ProjectSaved.Subscribe(settings => ProjectHandler_ProjectSaved());
            _projectCloseDispose = _projectService.ProjectClosed.Subscribe(settings => ProjectHandler_ProjectClosed());
            // The settings-changed notification is subscribed with an empty action and does not
            // touch the title.
            _projectSettingsChangedDispose = _projectService.ProjectSettingsChanged.Subscribe(settings => { });
        }
        /// <summary>
        /// Called from ButtonClose_Click; every handle is assigned in the constructor, so none is
        /// null here.
        /// </summary>
        private void UnsubscribeFromProjectService()
        {
            _projectCreatedDispose.Dispose();
            _projectLoadedDispose.Dispose();
            _projectSavedDispose.Dispose();
            _projectCloseDispose.Dispose();
            _projectSettingsChangedDispose.Dispose();
        }
        private void ProjectHandler_ProjectLoaded()
        {
            ReloadWindowTitle(FormatProjectInfo(_projectService.CurrentProjectSettings), Global.CurrentAppVersion, Global.ProductLevel);
        }
        private void ProjectHandler_ProjectSaved()
        {
            ReloadWindowTitle(FormatProjectInfo(_projectService.CurrentProjectSettings), Global.CurrentAppVersion, Global.ProductLevel);
        }
        private void ProjectHandler_ProjectClosed()
        {
            ReloadWindowTitle(string.Empty, Global.CurrentAppVersion, Global.ProductLevel);
        }
        #endregion
        #region Home page - Window title
        /// <summary>
        /// Dispatcher.Invoke runs the update on the window's own thread, because the TextBlock may
        /// only be changed there and the project handlers may be called from another thread.
        /// </summary>
        private void ReloadWindowTitle(string projectInformation, Version version, BridelorCreatorProductKeyLevel productType)
        {
            Dispatcher.Invoke(() => {
                TextBlockTitle.Text = GetVersionTitle(projectInformation, version, productType);
            });
        }
        /// <summary>
        /// With at least one plant, ProjectName "Bridge" and file path "plans/site.xml" give
        /// "Bridge (site.seo)"; with no plants the result is empty. A null project throws on the
        /// Count access.
        /// </summary>
        public string FormatProjectInfo(BridelorCreatorProjectSettings project)
        {
            string workingPath = string.Empty;
            if (project.BridelorCreatorPlants.Count > 0)
            {
                workingPath = project.ProjectName + " (" + Path.GetFileNameWithoutExtension(project.ProjectFilePath) + ".seo)";
            }
            return workingPath;
        }
        /// <summary>
        /// The lookup in GetVersionTitle throws KeyNotFoundException for any level missing from
        /// this table.
        /// </summary>
        private static Dictionary<BridelorCreatorProductKeyLevel, string> ProductLevelDisplayText { get; } = new Dictionary<BridelorCreatorProductKeyLevel, string>()
        {
            { BridelorCreatorProductKeyLevel.NoLicense, "NoLicense" },
            { BridelorCreatorProductKeyLevel.Express, "Express" },
            { BridelorCreatorProductKeyLevel.Standard, "Standard" },
            { BridelorCreatorProductKeyLevel.Professional, "Professional" },
        };
        /// <summary>
        /// For version 3.1.5 at Standard level the string.Format yields "3 SP5" and the result is
        /// "GarreZa 3 SP5 Standard " with a trailing space left by the empty extra part.
        /// </summary>
        private string GetVersionTitle(Version version, BridelorCreatorProductKeyLevel productType)
        {
            string appName = "GarreZa";
            string productLevelInformation = ProductLevelDisplayText[productType];
            string versionNr = string.Format("{0} SP{2}", version.Major, version.Minor, version.Build);
            string additionalInformation = GetAdditionalTitleInformation(version);
            return $"{appName} {versionNr} {productLevelInformation} {additionalInformation}";
        }
        /// <summary>
        /// Always appends brackets, so a closed project or one without plants shows "[]" after the
        /// version title.
        /// </summary>
        private string GetVersionTitle(string projectInformation, Version version, BridelorCreatorProductKeyLevel productType)
        {
            return GetVersionTitle(version, productType) + " [" + projectInformation + "]";
        }
        private string GetAdditionalTitleInformation(Version version)
        {
            // Always returns an empty string, leaving only the separating space in the title.
            return string.Empty;
        }
        #region Template button handling
        /// <summary>
        /// Maximize and restore swap visibility so that only one of the two buttons shows at a
        /// time.
        /// </summary>
        private void ButtonMaximize_Click(object sender, RoutedEventArgs e)
        {
            ButtonRestore.Visibility = Visibility.Visible;
            ButtonMaximize.Visibility = Visibility.Collapsed;
            SystemCommands.MaximizeWindow(this);
        }
        private void ButtonMinimize_Click(object sender, RoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }
        private void ButtonRestore_Click(object sender, RoutedEventArgs e)
        {
            ButtonRestore.Visibility = Visibility.Collapsed;
            ButtonMaximize.Visibility = Visibility.Visible;
            SystemCommands.RestoreWindow(this);
        }
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // Disposing first stops project notifications from updating a window that is closing.
            UnsubscribeFromProjectService();
            SystemCommands.CloseWindow(this);
        }
        private void GridTitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the left button starts DragMove, which throws unless the left mouse button is
            // pressed.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }
        #endregion


        #endregion
        #endregion
    }
}
