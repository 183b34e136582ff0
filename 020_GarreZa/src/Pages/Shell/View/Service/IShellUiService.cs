/*
 * UI controller for the shell: it exposes the shell view, resets to an empty default layout, and
 * opens projects or elements.
 */
using Calsavex.AppFactory;

namespace GarreZa.Pages.Shell.View.Service
{
    interface IShellUiService : IUIController
    {
        ShellView GetShellView();

        void SetEmptyContentWithDefaultLayout();

        void OpenProject();

        void OpenProject(string projectFilePath);

        void OpenElement(ControlInformation elementInformation);
    }
}
