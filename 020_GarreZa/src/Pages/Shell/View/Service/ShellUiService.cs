using Calsavex.AppFactory;
using Calsavex.Aspects;
using Calsavex.Logging;
using Calsavex.Streams;
using Calsavex.Translation;
using Calsavex.Wpf;
using GarreZa.Assets;
using GarreZa.Pages.EditorDocument;
using GarreZa.Pages.Main;
using GarreZa.Pages.Main.View;
using GarreZa.Pages.Main.ViewModel;
using GarreZa.Pages.Properties.View;
using GarreZa.Pages.SolutionExplorer;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Support.License.App;
using GarreZa.Support.License.App.Service;
using GarreZa.Support.License.OfflineKey;

namespace GarreZa.Pages.Shell.View.Service;

/// <summary>
/// Provides an interface for managing UI interactions in a shell view.
/// </summary>
internal class ShellUiService : IShellUiService, IUIController
{
    /// <summary>
    /// Created lazily by GetShellView and reused afterwards, so there is one shell per service
    /// instance.
    /// </summary>
    private ShellView? _shell;

    /// <inheritdoc />
    public ShellView GetShellView()
    {
        if (_shell == null)
        {
            _shell = new ShellView();
        }
        return _shell;
    }

    /// <summary>
    /// Opens an element with the specified information.
    /// </summary>
    /// <param name="elementInformation">The information of the element to be opened.</param>
    public void OpenElement(ControlInformation elementInformation)
    {
    }
    /// <summary>
    /// Opens a project with the given project file path.
    /// </summary>
    /// <param name="projectFilePath">The file path of the project to be opened.</param>
    public void OpenProject(string projectFilePath)
    {
        // GetShellView must have been called first. Otherwise _shell is null and this throws
        // NullReferenceException.
        _shell!.OpenProject(projectFilePath);
    }
    /// <summary>
    /// Opens a project.
    /// </summary>
    public void OpenProject()
    {
        // Same precondition as above: this needs a shell created by GetShellView.
        _shell!.OpenProject();
    }

    /// <summary>
    /// Clears the content of the shell and sets the default layout.
    /// </summary>
    public void SetEmptyContentWithDefaultLayout()
    {
        // Same precondition as above. This replaces all panes with the default explorer,
        // properties and output layout.
        _shell!.SetDefaultLayout();
    }
    /// <summary>
    /// Sets the content of the shell with the specified document and position.
    /// </summary>
    /// <param name="document">The document to be displayed as the content.</param>
    /// <param name="position">The position of the document within the editor.</param>
    private void SetContent(IEditorElement document, EditorElementPosition position)
    {
        _shell!.SetContent(document, position);
    }
}
