/*
 * Holds the data a driver connection view works with: the connection point definition and id, the
 * owning collection and driver instance, selectable items and add-on items as id/name pairs, and
 * optional primary and additional mappings.
 */
using System.Collections.Generic;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Driver.Instance.View;

internal class DriverConnectionViewConfiguration
{
    /// <summary>
    /// The null! initializer only silences nullable warnings, so this stays null until assigned.
    /// </summary>
    public FunctionConnectionPointDefinitionDto ConnectionPointDefinition { get; set; } = null!;
    public FunctionInstanceCollectionId CollectionId { get; set; }
    /// <summary>
    /// This setter and the one on ConnectionMappingType are internal, so only this assembly can set
    /// them.
    /// </summary>
    public Maybe<SequenceInfoDto> SequenceInfo { get; internal set; }
    public FunctionInstanceDto DriverInstance { get; set; } = null!;
    public FunctionConnectionPointId ConnectionPointId { get; set; }
    public List<KeyValuePair<Guid, string>> AvailableItems { get; set; } = [];
    public List<KeyValuePair<Guid, string>> AvailableAddOnItems { get; set; } = [];
    /// <summary>
    /// Both mappings start as an empty Maybe rather than null.
    /// </summary>
    public Maybe<FunctionConnectionPointMappingDto> PrimaryMapping { get; set; } = Maybe.Nothing<FunctionConnectionPointMappingDto>();
    public Maybe<FunctionConnectionPointMappingDto> AdditionalMapping { get; set; } = Maybe.Nothing<FunctionConnectionPointMappingDto>();
    public string AdditionalConnectionText { get; set; } = string.Empty;
    public FunctionConnectionPointMappingItemType ConnectionMappingType { get; internal set; }
}
