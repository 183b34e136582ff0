/*
 * Builds Windows Forms open and save file dialogs preset with a title and filter strings for the
 * application's file types. Each filter constant is one description|pattern pair in the Filter
 * format, and CreateFilter joins several pairs into one string. The open-dialog overloads all
 * funnel into the array version, which sets filter, default extension and single selection; no
 * dialog is shown here, so callers show the returned one themselves.
 */
using System.Text;
using Microsoft.Win32;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf;
using GarreZa.Helper;
using GarreZa.Project;
using System.Windows.Controls;
using WindowsFormsOpenFileDialog = System.Windows.Forms.OpenFileDialog;
using WindowsFormsSaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace GarreZa.Shell.View;

internal static class WindowHelper
{
    /// <summary>
    /// Private, unlike the other filters, so solution filters are only built inside this class.
    /// </summary>
    private const string FilterSeoSolution = "Bridelor solution (*.seosol)|*.seosol";
    public const string FilterSeoProject = "Bridelor project (*.seoproj)|*.seoproj";
    public const string FilterBridelorLibrary = "Bridelor Library (*.seolib)|*.seolib";
    public const string FilterSeoArchive = "Bridelor project archive (*.seoarchive) |*.seoarchive";
    public const string FilterSeoTypes = "All Bridelor project types |*.seo";
    public const string FilterAllFiles = "All Files|*.*";
    public const string FilterPLCopen = "PLC Open XML (*.xml)|*.xml";
    public const string FilterBinary = "Binary file (*.bin)|*.bin";
    public const string FilterImage = "Image files (.jpg;*.png)|*.jpg;*.png";
    public const string FilterDll = "DLL (*.dll)|*.dll";

    /// <summary>
    /// Passes one filter string, which the string overload wraps in a one-element array before it
    /// reaches the array overload.
    /// </summary>
    public static WindowsFormsOpenFileDialog CreateOpenSolutionDialog(ContentControl parent)
    {
        return CreateOpenFileDialog(
            ShellResource.WindowHelper_OpenBridelorSolutionHeader,
            FilterSeoSolution,
            parent,
            "seo");
    }

    /// <summary>
    /// Lists project, archive, all project types and all files in that order; Windows Forms selects
    /// the first entry initially.
    /// </summary>
    public static WindowsFormsOpenFileDialog CreateOpenProjectDialog(ContentControl parent)
    {
        return CreateOpenFileDialog(
            ShellResource.WindowHelper_OpenBridelorProjectHeader,
            [FilterSeoProject, FilterSeoArchive, FilterSeoTypes, FilterAllFiles],
            parent,
            "seo");
    }

    public static WindowsFormsSaveFileDialog CreateNewProjectDialog(ContentControl parent)
    {
        // Save dialogs take an already joined filter, so CreateFilter is called here rather than
        // inside CreateSaveFileDialog.
        return CreateSaveFileDialog("Create Bridelor project", CreateFilter(FilterSeoProject, FilterAllFiles), parent);
    }

    public static WindowsFormsSaveFileDialog CreateSaveAsDialog(ContentControl parent)
    {
        return CreateSaveFileDialog(ShellResource.WindowHelper_SaveAs,
            CreateFilter(FilterSeoSolution, FilterAllFiles),
            parent);
    }

    /// <summary>
    /// Joins the pairs with '|'. For example, FilterSeoProject and FilterAllFiles give "Bridelor
    /// project (*.seoproj)|*.seoproj|All Files|*.*". An empty array throws ArgumentException, so
    /// Filter is never set to an empty string.
    /// </summary>
    private static string CreateFilter(params string[] filterItems)
    {
        if (!filterItems.Any())
        {
            throw new ArgumentException("array must have at least one element");
        }

        StringBuilder sb = new StringBuilder();

        sb.Append(filterItems[0]);
        for (var i = 1; i < filterItems.Length; i++)
        {
            sb.Append("|");
            sb.Append(filterItems[i]);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Both string overloads wrap the filter in a one-element array and forward to the array
    /// overloads, so a single pair reaches CreateFilter unchanged.
    /// </summary>
    public static WindowsFormsOpenFileDialog CreateOpenFileDialog(string title, string filter, ContentControl parent, string defaultExtension = "seo")
    {
        return CreateOpenFileDialog(title, new[] { filter }, parent, defaultExtension);
    }

    public static WindowsFormsOpenFileDialog CreateOpenFileDialog(string title, string filter, string defaultExtension = "seo")
    {
        return CreateOpenFileDialog(title, new[] { filter }, defaultExtension);
    }

    public static WindowsFormsOpenFileDialog CreateOpenFileDialog(string title, string[] filter, ContentControl parent,
        string defaultExtension = "seo")
    {
        return CreateOpenFileDialog(title, filter, defaultExtension);
    }

    /// <summary>
    /// With Multiselect false only FileName matters; DereferenceLinks makes a chosen shortcut
    /// return its target path, and RestoreDirectory restores the process's current directory after
    /// the dialog closes. An empty filter array throws from CreateFilter.
    /// </summary>
    public static WindowsFormsOpenFileDialog CreateOpenFileDialog(string title, string[] filter,
        string defaultExtension = "seo")
    {
        WindowsFormsOpenFileDialog dlg = new WindowsFormsOpenFileDialog
        {
            DefaultExt = defaultExtension,
            Filter = CreateFilter(filter),
            DereferenceLinks = true,
            Multiselect = false,
            Title = title,
            RestoreDirectory = true,
        };
        return dlg;
    }

    /// <summary>
    /// Unlike the open dialogs, the filter is used as given and must already be joined; DefaultExt
    /// "seosol" is appended when the user types a name without an extension.
    /// </summary>
    public static WindowsFormsSaveFileDialog CreateSaveFileDialog(string title, string filter, ContentControl parent)
    {
        WindowsFormsSaveFileDialog saveFileDialog = new WindowsFormsSaveFileDialog
        {
            DefaultExt = "seosol",
            Filter = filter,
            Title = title,
            RestoreDirectory = true,
        };
        return saveFileDialog;
    }
}
