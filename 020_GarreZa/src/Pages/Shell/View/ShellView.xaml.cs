using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Calsavex.AppFactory;
using GarreZa.Pages.EditorDocument;
using GarreZa.Pages.Main;
using GarreZa.Pages.Main.View;
using GarreZa.Pages.Main.ViewModel;
using GarreZa.Pages.Properties;
using GarreZa.Pages.Properties.View;
using GarreZa.Pages.Properties.ViewModel;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Project.Service;

namespace GarreZa.Pages.Shell.View;
    ///<summary>
    ///Interaction logic for ShellView.xaml
    ///</summary>
public partial class ShellView
{
    private IEditorElementContainer _elementContainer;
    private ICurrentProjectService _projectService;

    ///<summary>
    /// Initializes a new instance of the <see cref="ShellView" /> class.
    /// </summary>
    public ShellView()
    {
        InitializeComponent();

        // The same MainView instance serves as both the displayed content and the element
        // container, so the cast cannot fail.
        _elementContainer = new MainView();
        UserControlContent.Content = (MainView)_elementContainer;

        // Every OpenProject call relies on this service, so it must be resolvable before the shell
        // is built.
        _projectService = AppServices.GetService<ICurrentProjectService>();
        }

    /// <summary>
    /// Will show a dialog to pick the project to open
    /// </summary>
    public void OpenProject()
    {
        var openFileDialog = WindowHelper.ShowOpenProjectDialog(this);
        // ShowDialog returns a nullable bool. Cancel or closing the dialog gives false or null,
        // and nothing is opened.
        if (openFileDialog.ShowDialog() == true)
        {
            OpenProject(openFileDialog.FileName);
        }
    }

    /// <summary>
    /// Opens a project by the path
    /// </summary>
    public void OpenProject(string projectFilePath)
    {
        // The project must load first, because BuildSolutionExplorer reads CurrentProjectSettings.
        _projectService.LoadProject(projectFilePath);


        var solutionExplorerView = new SolutionExplorerView();
        // If no project settings are available, the view is returned without a tree.
        var treeView = BuildSolutionExplorer(solutionExplorerView);


        // We wants only a single editor of this type
        if (_elementContainer.IsTypeRegistered(WellKnownEditorTypes.SolutionExplorer))
        {
            // Keeps a single explorer pane by swapping its content rather than adding a second
            // pane.
            var existingSolutionExplorerEditor = GetExistingSolutionExplorerEditor();
            existingSolutionExplorerEditor.ChangeContent(treeView);
        }
        else // Add the new element
        {
            var editorElement = new EditorViewElement(WellKnownEditorTypes.SolutionExplorer, treeView, SolutionExplorer.SolutionExplorerResources.SolutionExplorer_HeaderTitle);
            SetContent(editorElement, EditorElementPosition.Left);
        }

    }

    /// <summary>
    /// Gets the existing solutions explorer. Requires <see cref="_elementContainer"/> to have at least one existing element with type WellKnownEditorTypes.SolutionExplorer
    /// </summary>
    /// <returns>The existing solution explorer editor</returns>
    private IEditorElement GetExistingSolutionExplorerEditor()
    {
        // First throws InvalidOperationException when no element of this type exists, so callers
        // must check IsTypeRegistered first.
        var result = _elementContainer.GetElementsByType(WellKnownEditorTypes.SolutionExplorer).First();
        return result;
    }

    /// <summary>
    /// Builds the solution explorer content if there exist a project,
    /// otherwise it will returns an empty content
    /// </summary>
    /// <returns>The solution explorer content</returns>
    private SolutionExplorerView BuildSolutionExplorer(SolutionExplorerView solutionExplorer)
    {
        var solutionExplorerToReturn = solutionExplorer;

        // A null value leaves the explorer empty instead of failing.
        if (_projectService.CurrentProjectSettings != null)
        {
            solutionExplorerToReturn.InitializeTreeView(_projectService.CurrentProjectSettings);
        }

        return solutionExplorerToReturn;
    }

    public void ShowMessageInStatusBar(string message)
    {
    }

    internal void CleanupContent()
    {
        _elementContainer.RemoveAllElement();
    }

    internal void SetContent(IEditorElement document, EditorElementPosition position)
    {
        _elementContainer.SetElement(document, position);
    }

    internal void SetDefaultLayout()
    {
        // Clearing first lets repeated calls rebuild the same three panes instead of stacking
        // duplicates. The inner blocks only scope each editorElement variable.
        CleanupContent();

        {
            var editorElement = new EditorViewElement(WellKnownEditorTypes.SolutionExplorer, new SolutionExplorerView(), SolutionExplorer.SolutionExplorerResources.SolutionExplorer_HeaderTitle);
            SetContent(editorElement, EditorElementPosition.Left);
        }

        {
            var editorElement = new EditorViewElement(WellKnownEditorTypes.PropertiesView, new PropertiesView(), PropertiesResources.Properties_HeaderTitle);
            SetContent(editorElement, EditorElementPosition.Right);
        }

        {
            var editorElement = new EditorViewElement(WellKnownEditorTypes.OutputView, new OutputView(), MainResource.MainWindow_Output);
            SetContent(editorElement, EditorElementPosition.Bottom);
        }
    }
}
