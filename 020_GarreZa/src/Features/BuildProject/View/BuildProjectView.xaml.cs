/*
 * Offers a Build and a Cancel button in a container window. Build fetches the default UI theme,
 * builds each loaded project of the standard type through BuildProjectHelper and gathers all
 * issues in one list. The list box then shows each issue as its severity and message. Cancel sets
 * a negative dialog result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.ApplicationData;
using GarreZa.Features.BuildProject.Model;
using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Project.Model.Services;
using GarreZa.Project.Service;
using GarreZa.Windows;

namespace GarreZa.Features.BuildProject.View;

/// <summary>
/// Builds every loaded PLC project with the default HMI theme and lists the issues. The window
/// closes with a positive result once a build reports no error; with errors it stays open to show
/// them.
/// </summary>
public partial class BuildProjectView : ContainerWindowUserControl
{
    /// <summary>
    /// Fixed identifier that links the Build button declared in GetButtons to the check in
    /// OnButtonClicked, so both must use this same value.
    /// </summary>
    private static readonly UiActionId ButtonBuildClicked = new(Guid.Parse("c3d81f27-6e4b-4a92-9f05-8b1e7d2c4a39"));

    public BuildProjectView()
    {
        InitializeComponent();
    }

    public override IEnumerable<WindowButtonConfig> GetButtons() =>
        [WindowButtonConfig.Create(ButtonBuildClicked, "Build", "Build", true, true), WindowButtonConfig.Cancel()];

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

        var theme = await ServiceAdapter.GetUiController<IUIThemeController>().GetDefault();
        var issues = new List<ProjectValidationIssue>();
        foreach (var project in ServiceAdapter.GetSharedService<ISolutionService>().LoadedProjects.Values
                     .Where(project => project.ProjectConfiguration.ProjectType == ProjectType.BridelorStandard))
        {
            // Each build is awaited, so projects are built one after another, and each project's
            // issues are appended to the shared list before the next build starts.
            issues.AddRange(await BuildProjectHelper.Build(project,
                ServiceAdapter.GetSharedService<IProjectDataProvider>(),
                ServiceAdapter.GetSharedService<IApplicationService>(),
                ServiceAdapter.GetSharedService<IHmiBuildService>(),
                theme!));
        }

        ListBoxIssues.ItemsSource = issues.Select(issue => $"{issue.Issue.Severity}: {issue.Issue.Message}").ToList();
        // All returns true on an empty list, so with no project of the standard type the window
        // also closes with a positive result.
        if (issues.All(issue => issue.Issue.Severity != Severity.Error))
        {
            WindowBehavior.DialogResult = true;
        }
    }
}
