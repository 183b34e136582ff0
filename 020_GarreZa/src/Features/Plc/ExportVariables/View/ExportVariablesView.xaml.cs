/*
 * The constructor sets the localized texts and starts loading the default folder without awaiting
 * it, so the path can appear after the window shows. On Export, each loaded standard project is
 * read from storage and its PLC code is generated, then one file is written per project. Each such
 * project adds one line to the result list: the written path or an error message. A failing
 * project does not stop the others, but any failure keeps the window open so the list can be read.
 */
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.ApplicationData;
using GarreZa.Features.ApplicationSettings.Model;
using GarreZa.Generation;
using GarreZa.Project.Service;
using GarreZa.Windows;
using Newtonsoft.Json;

namespace GarreZa.Features.Plc.ExportVariables.View;

/// <summary>
/// Exports the variables of every loaded PLC project into the chosen folder: all PLC variables as
/// the Markdown variable list of the generated code (&lt;Project&gt;_VariableList.md), or the HMI
/// variables as the process value definitions the HMI reads (&lt;Project&gt;_HmiVariables.json).
/// The folder starts as the path for generated code; the window closes with a positive result
/// once every project was exported.
/// </summary>
public partial class ExportVariablesView : ContainerWindowUserControl
{
    /// <summary>
    /// Shared by GetButtons and OnButtonClicked to recognize the Export button.
    /// </summary>
    private static readonly UiActionId ButtonExportClicked = new(Guid.Parse("84f3f387-ef2f-41ed-825d-ac6e66da5490"));

    public ExportVariablesView()
    {
        InitializeComponent();
        TextBlockWhatToExport.Text = PlcResource.ExportVariablesView_WhatToExport;
        RadioButtonAllPlcVariables.Content = PlcResource.ExportVariablesView_AllPlcVariables;
        RadioButtonHmiVariables.Content = PlcResource.ExportVariablesView_HmiVariables;
        TextBlockExportPath.Text = PlcResource.ExportVariablesView_ExportPath;
        // The task is discarded, so an exception thrown in LoadAsync is not observed here.
        _ = LoadAsync();
    }

    private async Task LoadAsync()
    {
        var settings = await ServiceAdapter.GetSharedService<IApplicationSettingsService>().GetAll();
        // Only the first application settings record supplies the default folder.
        TextBoxExportPath.Text = settings.First().GenerationPathCodeGeneration;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons() =>
    [
        WindowButtonConfig.Create(ButtonExportClicked, PlcResource.ExportVariablesView_Export, PlcResource.ExportVariablesView_Export, true, true),
        WindowButtonConfig.Cancel()
    ];

    /// <summary>
    /// async void because the overridden method returns void. DialogResult is decided only after
    /// every project has been handled.
    /// </summary>
    public override async void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            return;
        }

        if (!args.UiAction.Equals(ButtonExportClicked))
        {
            return;
        }

        var folder = TextBoxExportPath.Text;
        // Both the folder and the export kind are read once before the loop, so every project in
        // this run uses the same choice even across the awaits.
        var hmiVariables = RadioButtonHmiVariables.IsChecked == true;
        var dataProvider = ServiceAdapter.GetSharedService<IProjectDataProvider>();
        // The studio version is passed to the code generator for every project.
        var version = ServiceAdapter.GetSharedService<IApplicationService>().StudioVersion;
        var results = new List<string>();
        var failed = false;
        // Only projects whose configuration type is BridelorStandard are exported. Other projects
        // add no line to the result list.
        foreach (var projectInfo in ServiceAdapter.GetSharedService<ISolutionService>().LoadedProjects.Values
                     .Where(project => project.ProjectConfiguration.ProjectType == ProjectType.BridelorStandard))
        {
            try
            {
                var project = await dataProvider.GetProjectFromStorage(projectInfo);
                // A project loaded with error issues reports its first error and is skipped.
                // Issues of other severities do not block it.
                if (project.Issues.Any(issue => issue.Severity == Severity.Error))
                {
                    results.Add(project.Issues.First(issue => issue.Severity == Severity.Error).Message);
                    failed = true;
                    continue;
                }

                // The variables are those of the generated code, so a project that does not
                // generate exports nothing.
                var code = PlcCodeGenerator.Generate(project.Value, version);
                // A generation with errors reports the first validation issue of severity Error
                // and writes no file.
                if (code.HasErrors)
                {
                    results.Add(code.ValidationIssues.First(issue => issue.Issue.Severity == Severity.Error).Issue.Message);
                    failed = true;
                    continue;
                }

                // Does nothing if the folder exists. An invalid path throws here and is reported
                // through the catch block.
                Directory.CreateDirectory(folder);
                // Example: a project named Line1 gives Line1_HmiVariables.json or
                // Line1_VariableList.md in the chosen folder.
                var file = hmiVariables
                    ? Path.Combine(folder, $"{project.Value.Name}_HmiVariables.json")
                    : Path.Combine(folder, $"{project.Value.Name}_VariableList.md");
                await File.WriteAllTextAsync(file, hmiVariables
                    ? JsonConvert.SerializeObject(HmiProcessValueHelper.GenerateProcessValueDefinitions(code.Result, project.Value.TargetSystemInfo), Formatting.Indented)
                    : code.Result.CreateVariableList());
                results.Add(file);
            }
            catch (Exception ex)
            {
                results.Add(ex.Message);
                failed = true;
            }
        }

        // Set once after the loop, so the list shows the outcome of all projects together.
        ListBoxResults.ItemsSource = results;
        // When no project matches, the list stays empty and failed stays false, so the window
        // closes with a positive result.
        if (!failed)
        {
            WindowBehavior.DialogResult = true;
        }
    }
}
