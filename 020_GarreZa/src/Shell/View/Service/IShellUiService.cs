using System.Threading.Tasks;
using Calsavex.AppFactory;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Status;

namespace GarreZa.Shell.View.Service
{
    internal interface IShellUiService : IUIController
    {
        /// <summary>
        /// Must be called with the main window before the shell is used, since dialogs need an
        /// owner.
        /// </summary>
        internal void Init(System.Windows.Window owner);

        /// <summary>
        /// Method to get access to the shell view.
        /// </summary>
        ShellView GetShellView();

        /// <summary>
        /// Clears the editor area and restores the default layout.
        /// </summary>
        void SetEmptyContentWithDefaultLayout();

        /// <summary>
        /// Method to save all opened editor elements.
        /// </summary>
        Task SaveAllDocuments();

        /// <summary>
        /// Method to save current selected editor element.
        /// </summary>
        void SaveActiveDocument();

        /// <summary>
        /// Forwards undo to the active document.
        /// </summary>
        void SendUndoActiveDocument();

        void SendRedoActiveDocument();
        /// <summary>
        /// Forwards delete to the active document.
        /// </summary>
        void SendDeleteActiveDocument();

        /// <summary>
        /// Closes every open document.
        /// </summary>
        void CloseAllActiveDocuments();

        /// <summary>
        /// Method to close active document and remove registration from services.
        /// </summary>
        void CloseDocument(EditorElementId editorElementId);

        /// <summary>
        /// Changes the shown name of an open document.
        /// </summary>
        void RenameDocument(EditorElementId editorElementId, string newName);

        /// <summary>
        /// Method to create a new project.
        /// </summary>
        void CreateNewSolution();

        /// <summary>
        /// Method to open a project.
        /// </summary>
        void OpenSolution();

        /// <summary>
        /// Method to open up the start page and get the project.
        /// </summary>
        Task OpenSolution(string filePath);

        /// <summary>
        /// Open on project item editor.
        /// </summary>
        void OpenProjectItem(TreeViewItemInfo treeViewItemInfo);

        /// <summary>
        /// Method to close a project, and write the solution configuration file.
        /// </summary>
        void CloseSolution();

        /// <summary>
        /// Method to start a dialog / popup execution by passing the element information.
        /// Types should work within a page.
        /// </summary>
        void Execute(ControlInformation elementInformation);

        /// <summary>
        /// Method to open up an editor.
        /// Control information registered for editor element in service.
        /// </summary>
        void OpenElement(IEditorElement editorElement);

        /// <summary>
        /// Method to open up a dialog.
        /// </summary>
        bool? OpenDialog(ControlInformation elementInformation);

        /// <summary>
        /// Method for getting an answer to a yes/no question.
        /// </summary>
        Answer AskUserYesNoQuestion(string title, string question);

        /// <summary>
        /// Method for getting an answer to a yes/no question with a warning sign.
        /// </summary>
        Answer AskUserYesNoWarning(string title, string question);

        /// <summary>
        /// Method for getting an answer to a ok/cancel question.
        /// </summary>
        Answer AskUserOkCancelQuestion(string title, string question);

        /// <summary>
        /// Asks whether to close although changes are unsaved.
        /// </summary>
        Answer AskUserConfirmCloseUnsavedChanges();

        /// <summary>
        /// These three methods only inform the user and expect no answer.
        /// </summary>
        void InformUserForError(string message);
        void InformUserForInformation(string message);
        void InformUserForWarning(string message);

        #region PropertyGrid

        /// <summary>
        /// Replaces the content shown in the property grid.
        /// </summary>
        void SetPropertyGrid(IPropertyGridContent content);

        IPropertyGridContent GetPropertyGrid();


        void OpenStartWindow();

        #region StatusBar

        /// <summary>
        /// Shows the given status in the status bar.
        /// </summary>
        void SetInStatusBar(StatusInformation statusInformation);

        #endregion


        #endregion
    }
}
