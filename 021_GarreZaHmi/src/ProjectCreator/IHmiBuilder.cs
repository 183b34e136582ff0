/*
 * Collects the HMI configuration, theme, project, publish destination and localization sets
 * through setters. BuildHmi then produces the HMI and returns an operation result carrying the
 * target info.
 */
using GarreZa.Hmi.Common.BridelorProject.Resource;
using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Hmi.Model;
using Calsavex.Shared.Types.Result;
using GarreZa.Hmi.Model.VelreNiaProject.ProjectItems;


namespace GarreZa.Hmi.ProjectCreator;

public interface IHmiBuilder
{
    void SetHmiConfig(HmiConfiguration hmiConfiguration);
    void SetTheme(ITheme theme);

    void SetProject(VelreNiaProject project);

    void SetPublishDestination(IPublishDestination destination);

    void SetResourceContent(List<HmiLocalizationSet> resourceContent);

    OperationResult<HmiTargetInfo> BuildHmi();
}
