/*
 * Implements ICurrentProjectService by passing each member straight to the
 * ICurrentProjectServiceOld instance it is built with, and holds no state of its own. Properties
 * are read on each access, so values such as IsProjectLoaded and ProjectHasUnsavedChanges show the
 * wrapped service at that moment.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Nothing;
using Bridelor.Core;

namespace GarreZa.Project.Service;

/// <summary>
/// The current project under its newer interface: every call goes to the one service registered as
/// <see cref="ICurrentProjectServiceOld"/>, so both names share one loaded project.
/// </summary>
internal class CurrentProjectServiceForwarder(ICurrentProjectServiceOld service) : ICurrentProjectService, ISharedService
{
    /// <summary>
    /// These are the wrapped service's own Event objects. A subscriber here gets the same
    /// invocations as one subscribing through the old interface.
    /// </summary>
    public Event<BridelorCreatorProjectSettings> ProjectSettingsChanged => service.ProjectSettingsChanged;
    public Event<BridelorCreatorProjectSettings> ProjectLoaded => service.ProjectLoaded;
    public Event<BridelorCreatorProjectSettings> ProjectSaved => service.ProjectSaved;
    public Event<BridelorCreatorProjectSettings> ProjectCreated => service.ProjectCreated;
    public Event<Nothing> ProjectClosed => service.ProjectClosed;
    public BridelorCreatorProjectSettings CurrentProjectSettings => service.CurrentProjectSettings;
    public bool IsProjectLoaded => service.IsProjectLoaded;
    public bool ProjectHasUnsavedChanges => service.ProjectHasUnsavedChanges;
    /// <summary>
    /// Setters, saves, loads and closes all run in the wrapped service. Results such as the bool of
    /// LoadProject and BackupProject pass through unchanged.
    /// </summary>
    public void SetProjectSettings(BridelorCreatorProjectSettings settings) => service.SetProjectSettings(settings);
    public void SaveProject() => service.SaveProject();
    public void SaveAsProject(string fileName) => service.SaveAsProject(fileName);
    public void SaveAsSampleProject(string fileName) => service.SaveAsSampleProject(fileName);
    public bool BackupProject(string fileName) => service.BackupProject(fileName);
    public bool LoadProject(string filePath) => service.LoadProject(filePath);
    public void CreateNewProject(string fileName) => service.CreateNewProject(fileName);
    public void CloseProject() => service.CloseProject();
}
