using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.FileDialogs;

namespace GarreZa.Pages.Shell.View;

/// <summary>
/// Helper class for common dialog windows.
/// </summary>
internal class WindowHelper
{
    /// <summary>
    /// Creates the dialog for selecting the project to open.
    /// </summary>
    /// <param name="parent">The owner of the dialog.</param>
    public static RadOpenFileDialog ShowOpenProjectDialog(ContentControl parent)
    {
        // The dialog is only configured here and the caller shows it. Multiselect is off, so
        // FileName holds the single chosen path.
        RadOpenFileDialog dlg = new RadOpenFileDialog();
        dlg.Owner = parent;
        dlg.DefaultExt = "seo";
        // The third filter pattern, *.seo*, matches both .seo and .seoarchive files.
        dlg.Filter = "Bridelor project (*.seo)|*.seo|Bridelor project archive (*.seoarchive)|*.seoarchive|All Bridelor project types |*.seo*";
        dlg.Multiselect = false;
        dlg.Header = "Open Bridelor project";
        dlg.InitialSelectedLayout = LayoutType.Details;
        return dlg;
    }
}
