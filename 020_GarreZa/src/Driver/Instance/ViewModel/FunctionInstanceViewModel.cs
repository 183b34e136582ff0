/*
 * Loads one function instance for display. InitializeAsync first reads the instance from the
 * collection given in the init data, which yields its name, description and template id. It then
 * fetches that template to fill Connections and Relations. Only InstanceName raises a change
 * notification, so a view sees the other values as they stand when it reads them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Driver.Instance.Model;
using GarreZa.Driver.Services;

namespace GarreZa.Driver.Instance.ViewModel;

/// <summary>
/// ViewModel for the FunctionInstanceView: the instance's name and description, and the connection
/// points and relations of its template.
/// </summary>
internal class FunctionInstanceViewModel : ViewModelInitDataBase<(FunctionInstanceId, FunctionCollectionProjectInfo)>
{
    private readonly IFunctionInstanceService _functionInstanceService;
    private readonly IFunctionReferenceProjectService _functionReferenceService;
    private string _instanceName;

    public FunctionInstanceViewModel(IFunctionInstanceService functionInstanceService, IFunctionReferenceProjectService functionReferenceService)
    {
        _functionInstanceService = functionInstanceService;
        _functionReferenceService = functionReferenceService;
    }

    /// <summary>
    /// A change is raised only when the value differs, and the comparison is ordinal.
    /// </summary>
    public string InstanceName
    {
        get => _instanceName;
        set
        {
            if (value == _instanceName)
                return;
            _instanceName = value;
            OnPropertyChanged(nameof(InstanceName));
        }
    }

    public string InstanceDescription { get; set; }

    public FunctionTemplateId TemplateId { get; private set; }

    /// <summary>
    /// Starts out empty, so a view that binds before InitializeAsync finishes, or an instance
    /// without a template, shows no points.
    /// </summary>
    public List<FunctionConnectionPointDefinitionDto> Connections { get; private set; } = new();

    public List<FunctionConnectionRelationDto> Relations { get; private set; } = new();

    public override async Task InitializeAsync()
    {
        var (instanceId, collectionInfo) = InitData;
        // The instance is looked up inside the collection named by the project info, not by its id
        // alone.
        var instance = await _functionInstanceService.Get(collectionInfo.CollectionId, instanceId);
        InstanceName = instance.Name;
        InstanceDescription = instance.Description;
        TemplateId = instance.TemplateId;

        // An instance whose template no referenced library holds has no points to show.
        var template = await _functionReferenceService.Get(instance.TemplateId);
        if (template != null)
        {
            // ToList copies the template's points and relations into lists this view model owns.
            // The point objects inside them are shared with the template.
            Connections = template.ConnectionPoints.ToList();
            Relations = template.Relations.ToList();
        }
    }
}
