/*
 * Shared service that holds the open project's settings and exposes whether a project is loaded
 * and has unsaved changes. It raises events when the settings change or when a project is loaded,
 * saved, created or closed. Loading and backup report success as a bool, while the other
 * operations return nothing.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Nothing;
using Bridelor.Core;

namespace GarreZa.Project.Service;

internal interface ICurrentProjectService : ISharedService
{
    Event<BridelorCreatorProjectSettings> ProjectSettingsChanged { get; }

    Event<BridelorCreatorProjectSettings> ProjectLoaded { get; }

    Event<BridelorCreatorProjectSettings> ProjectSaved { get; }

    Event<BridelorCreatorProjectSettings> ProjectCreated { get; }

    /// <summary>
    /// Closing carries no settings, so this event's payload is Nothing.
    /// </summary>
    Event<Nothing> ProjectClosed { get; }

    BridelorCreatorProjectSettings CurrentProjectSettings { get; }

    bool IsProjectLoaded { get; }

    bool ProjectHasUnsavedChanges { get; }

    void SetProjectSettings(BridelorCreatorProjectSettings settings);

    void SaveProject();

    void SaveAsProject(string fileName);
    
    void SaveAsSampleProject(string fileName);
		
    bool BackupProject(string fileName);

    bool LoadProject(string filePath);

    void CreateNewProject(string fileName);

    void CloseProject();
}

/// <summary>
/// A second shared service that exposes only a project-closed event with no payload.
/// </summary>
internal interface ITestServiceToDelete : ISharedService
{
    public Event<Nothing> ProjectClosed { get; }
}
