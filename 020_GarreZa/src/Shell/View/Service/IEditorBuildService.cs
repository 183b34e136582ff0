using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Ids;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Shell.View.Editor;

namespace GarreZa.Shell.View.Service
{
    /// <summary>
    /// Builds editor elements for project items and controls.
    /// </summary>
    internal interface IEditorBuildService : IUIController
    {
        /// <summary>
        /// Method to check whether the selected type has an editor.
        /// </summary>
        bool CanCreateEditor(ProjectItemTypeId itemType);

        /// <summary>
        /// Method to get the correct editor. Throws exception if not found.
        /// </summary>
        Task<IEditorElement> GetEditor(TreeViewItemInfo treeViewItemInfo);


        /// <summary>
        /// Method to get the correct editor depending on the control information.
        /// </summary>
        Task<IEditorElement> GetEditor(ControlInformation controlInfo);
    }
}
