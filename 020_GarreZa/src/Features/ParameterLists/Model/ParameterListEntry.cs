using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.ParameterLists.Model;

/// <summary>
/// A parameter list as a grid row: its name and type are edited in the list grid, its values (one
/// for each step) in the details grid.
/// </summary>
public class ParameterListEntry
{
    [Browsable(false)]
    public ParameterListId Id { get; set; }

    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListEntry_Name))]
    public string Name { get; set; } = string.Empty;

    [Display(ResourceType = typeof(ParameterListResource), Name = nameof(ParameterListResource.ParameterListEntry_Type))]
    public ParameterListType Type { get; set; }

    [Browsable(false)]
    public ObservableCollection<ParameterListValueEntry> Values { get; set; } = [];
}
