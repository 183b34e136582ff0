using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Driver.Instance.Model;

/// <summary>
/// An item (CMZ or parameter) that a connection point of a function instance can be mapped to.
/// </summary>
internal class AvailableDriverConnectionPoint
{
    public string DisplayName { get; set; }

    public FunctionConnectionPointMappingItemType MappingItemType { get; set; }

    public FunctionConnectionPointMappingItemId MappingItemId { get; set; }
}
