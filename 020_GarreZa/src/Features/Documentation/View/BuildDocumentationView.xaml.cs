/*
 * For each loaded project of the standard type, loads the project from storage, generates its PLC
 * code with the studio version and hands project and code to a document factory, which writes the
 * output into the project's bin folder using the two check boxes as options. Each project adds one
 * line to the result list: the bin folder on success, the first error message when loading
 * reported errors, or an exception message. The window stays open after a build so that the
 * results can be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.Documentation;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.ApplicationData;
using GarreZa.Project.Service;
using GarreZa.Windows;

namespace GarreZa.Features.Documentation.View;

/// <summary>
/// Writes the documentation of every loaded PLC project into its bin folder, as Markdown and as
/// PDF, from the project and its generated PLC code.
/// </summary>
public partial class BuildDocumentationView : ContainerWindowUserControl
{
    /// <summary>
    /// Identifier that ties the Build button to the check in OnButtonClicked.
    /// </summary>
    private static readonly UiActionId ButtonBuildClicked = new(Guid.Parse("4e9b1a73-2d6c-4f80-9b35-7c1e0a8d2f46"));

    public BuildDocumentationView()
    {
        InitializeComponent();
        CheckBoxGenerateDynamicPlcCode.Content = DocumentationResource.BuildDocumentationView_GenerateDynamicPlcCode;
        CheckBoxGenerateBridelorStandard.Content = DocumentationResource.BuildDocumentationView_GenerateBridelorStandard;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons() =>
    [
        WindowButtonConfig.Create(ButtonBuildClicked, DocumentationResource.BuildDocumentationView_Build, DocumentationResource.BuildDocumentationView_Build, true, true),
        WindowButtonConfig.Cancel()
    ];

    public override async void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            return;
        }

        if (!args.UiAction.Equals(ButtonBuildClicked))
        {
            return;
        }

        // IsChecked is a nullable bool, so comparing it with true treats an undetermined box as
        // unchecked.
        var config = new DocumentationPdfConfig
        {
            GenerateDynamicPlcCode = CheckBoxGenerateDynamicPlcCode.IsChecked == true,
            GenerateBridelorStandard = CheckBoxGenerateBridelorStandard.IsChecked == true
        };
        var dataProvider = ServiceAdapter.GetSharedService<IProjectDataProvider>();
        var version = ServiceAdapter.GetSharedService<IApplicationService>().StudioVersion;
        var results = new List<string>();
        foreach (var projectInfo in ServiceAdapter.GetSharedService<ISolutionService>().LoadedProjects.Values
                     .Where(project => project.ProjectConfiguration.ProjectType == ProjectType.BridelorStandard))
        {
            // The try covers a single project, so an exception ends only that project's work and
            // the loop goes on with the next one.
            try
            {
                var project = await dataProvider.GetProjectFromStorage(projectInfo);
                // A project with any error issue is skipped before its folder is created. Only its
                // first error message is reported, and warnings are not shown.
                if (project.Issues.Any(issue => issue.Severity == Severity.Error))
                {
                    results.Add(project.Issues.First(issue => issue.Severity == Severity.Error).Message);
                    continue;
                }

                // Creates the bin folder if it is missing; an existing folder is left as it is.
                Directory.CreateDirectory(projectInfo.FilePathBinFolder);
                var documents = new DocumentFactory().SetProject(project.Value);
                documents.SetCode(PlcCodeGenerator.Generate(project.Value, version));
                await documents.ToPdf(projectInfo.FilePathBinFolder, config);
                results.Add(projectInfo.FilePathBinFolder);
            }
            catch (Exception ex)
            {
                results.Add(ex.Message);
            }
        }

        ListBoxResults.ItemsSource = results;
    }
}
