using Bridelor.Project.Model;
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Property;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The element-specific settings of an element entry, kept in a property bag under the same keys
/// as HmiElementSpecificDto, so the two convert by sharing the bag.
/// </summary>
public class HmiElementSpecificEntry : PropertyBagBase
{
    public HmiElementSpecificEntry(HmiElementId id) => Id = id;

    public HmiElementSpecificEntry(HmiElementId id, IPropertyBag otherBag) : base(otherBag) => Id = id;

    public HmiElementId Id { get; init; }

    public ImageDescriptionId ImageDescriptionId => Get<ImageDescriptionId>(HmiElementSpecificProperties.ImageDescriptionIdKey);
}
