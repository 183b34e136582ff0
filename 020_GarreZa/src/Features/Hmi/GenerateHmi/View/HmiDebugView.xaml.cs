/*
 * The Generate button finds the first standard PLC project and builds it with the default UI theme
 * through the HMI build service. It then shows the reported issues and the output folder and
 * stores a target for the generated folder. The Start button runs that stored target, so Start
 * does nothing until a generation has produced a folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bridelor.Project.Model.Types;
using GarreZa.Features.ApplicationSettings.Model;
using GarreZa.Features.Hmi.GenerateHmi.Model;
using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Hmi.Model;
using GarreZa.Project.Model.Services;
using GarreZa.Project.Service;
using GarreZa.Windows;

namespace GarreZa.Features.Hmi.GenerateHmi.View;

/// <summary>
/// Generates the web HMI of the loaded PLC project with the default theme into the project's bin
/// folder, lists what the generation reports, and starts the generated HMI (also right after the
/// generation when the settings ask for it).
/// </summary>
public partial class HmiDebugView : ContainerWindowUserControl
{
    private static readonly UiActionId ButtonGenerateClicked = new(Guid.Parse("0f6a3c52-9d1e-4b7f-8a24-5e3c1d9b7a60"));
    private static readonly UiActionId ButtonStartClicked = new(Guid.Parse("7b2e9d14-3c8a-4f51-b6e0-2a9d4c7f1e83"));

    /// <summary>
    /// Generate sets this field; it stays null until a build produces an output folder, and while
    /// it is null the Start button has no effect.
    /// </summary>
    private HmiTargetInfo? _target;

    public HmiDebugView()
    {
        InitializeComponent();
        LabelOutputFolder.Content = GenerateHmiResource.HmiDebugView_OutputFolder;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons() =>
    [
        WindowButtonConfig.Create(ButtonGenerateClicked, GenerateHmiResource.HmiDebugView_Generate, GenerateHmiResource.HmiDebugView_Generate, true, true),
        WindowButtonConfig.Create(ButtonStartClicked, GenerateHmiResource.HmiDebugView_Start, GenerateHmiResource.HmiDebugView_Start)
    ];

    public override async void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(ButtonGenerateClicked))
        {
            await Generate();
        }
        else if (args.UiAction.Equals(ButtonStartClicked) && _target != null)
        {
            HmiExecutorFactory.GetHmiExecutor(_target).Run();
        }
    }

    private async Task Generate()
    {
        var project = ServiceAdapter.GetSharedService<ISolutionService>().GetFirstProject(ProjectType.BridelorStandard);
        // Without a project only the message is shown. The output folder and the earlier target
        // stay as they were, so Start still runs a previous build.
        if (project.HasNoValue)
        {
            ListBoxIssues.ItemsSource = new[] { GenerateHmiResource.HmiDebugView_NoProject };
            return;
        }

        var theme = await ServiceAdapter.GetUiController<IUIThemeController>().GetDefault();
        var result = await ServiceAdapter.GetSharedService<IHmiBuildService>().Build(project.Value, theme!);
        ListBoxIssues.ItemsSource = result.Issues.Select(issue => issue.Issue.Message).ToList();
        TextBoxOutputFolder.Text = result.FolderPathHmi;
        // A build that produces no output folder clears the target, so Start no longer runs an
        // older build.
        _target = result.FolderPathHmi == null
            ? null
            : new HmiTargetInfo { Type = HmiTargetType.Blazor, Path = result.FolderPathHmi, ProjectName = WebHmiGenerator.HmiProjectName };

        var settings = await ServiceAdapter.GetSharedService<IApplicationSettingsService>().Get(ApplicationSettingsDefaults.DefaultApplicationSettings);
        // The HMI starts automatically only when there is a target and the settings are present
        // and ask for it; null settings count as a no.
        if (_target != null && settings?.RunHmiAfterGeneration == true)
        {
            HmiExecutorFactory.GetHmiExecutor(_target).Run();
        }
    }
}
