/*
 * Holds the settings of one zone as a Json.NET-serialisable entity, with its values kept in the
 * key-value store inherited from PropertyBasedEntity. The entity's identity and its storage id are
 * both the ZoneId, and its ZoneType decides which property keys the checked Set<T> accepts.
 * GetAllowedTypes builds six static lookup tables, one per zone type, and IsKeyAllowed consults
 * the table for this entity's ZoneType before Set<T> forwards a write to the base store. The typed
 * properties at the end are thin wrappers that read and write fixed keys through the inherited Get
 * and Set, and they are hidden from Json.NET.
 */
using System;
using System.Collections.Generic;
using Amarok.Events;
using Newtonsoft.Json;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Shared;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// Only ZoneId and ZoneType are opted in directly with JsonProperty; every zone setting is a
/// JsonIgnore wrapper over the inherited property store.
/// </summary>
[JsonObject]
public class ZoneSpecificInfoEntity : PropertyBasedEntity
{
    /// <summary>
    /// Json.NET builds instances through this constructor and then assigns ZoneId and ZoneType
    /// through their setters, so ZoneType holds its enum default until the setter runs.
    /// </summary>
    [JsonConstructor]
    public ZoneSpecificInfoEntity()
    {
        Version = "1.0.0";
    }

    /// <summary>
    /// Fixes identity and zone type at creation, which IsKeyAllowed relies on; the Version
    /// assignment appears only in the parameterless constructor.
    /// </summary>
    public ZoneSpecificInfoEntity(ZoneId zoneId, ZoneType zoneType)
    {
        ZoneId   = zoneId;
        ZoneType = zoneType;
    }

    /// <summary>
    /// The storage id is the zone id itself, so two entities with the same ZoneId share one storage
    /// identity.
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => ZoneId;

    /// <summary>
    /// Serialized identity of the zone, also returned as InternalStorageId.
    /// </summary>
    [JsonProperty]
    public ZoneId ZoneId { get; set; }

    /// <summary>
    /// Selects which allowed-key table IsKeyAllowed reads, so changing it after values have been
    /// stored changes which keys later Set&lt;T&gt; calls accept.
    /// </summary>
    [JsonProperty]
    public ZoneType ZoneType { get; set; }

    /// <summary>
    /// Static and shared by every instance: maps each zone type to a table from property id to that
    /// same zone type, and GetAllowedTypes replaces it wholesale each time it builds the tables.
    /// </summary>
    private static Dictionary<ZoneType, Dictionary<PropertyId, ZoneType>> CollectionAllowedTypes = new();
    /// <summary>
    /// GetAllowedTypes reads this flag to choose between the cached tables and a full rebuild; it
    /// starts false.
    /// </summary>
    private static bool _isInitialized = false; 
    // custom zone specific keys
    private static PropertyKey DecisionVariableSourceKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("a6f62a87-6d8d-45f9-aed5-3809550010ea")), VariableSource.None);
    /// <summary>
    /// Default value Guid.Empty is what DecisionVariableId returns through the base Get when
    /// nothing has been stored, as far as the base uses the key's default.
    /// </summary>
    private static PropertyKey DecisionVariableIdKey =
        PropertyKey.Create(new PropertyId(Guid.Parse("65632b97-1979-4670-a634-72c64d981ee3")), Guid.Empty);
    /// <summary>
    /// The default list is a single instance created once in a static field, together with the key.
    /// </summary>
    private static PropertyKey FunctionsLiteKey = PropertyKey.Create(new PropertyId(Guid.Parse("09e0ff2e-750c-4583-9086-d35ba8a8e533")), new List<FunctionInstanceEntity>());

    
    /// <summary>
    /// Returns the allowed-key table for one zone type, either from the cache when _isInitialized
    /// is set or by rebuilding all six tables and storing them in CollectionAllowedTypes. Any zone
    /// type not among the six keys makes the final indexer throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<PropertyId, ZoneType> GetAllowedTypes(ZoneType zoneType)
    {
        // Cached path: skips rebuilding and indexes the existing static map directly.
        if (_isInitialized)
        {
            return CollectionAllowedTypes[zoneType];
        }
        // In zones accept the fourteen input keys from GhostMode to InputDescription, plus
        // ZoneMapped and the four decision keys; the decision keys appear in no other table.
        var inDict = new Dictionary<PropertyId, ZoneType>
        {
            #region ZoneInfo

            { ZoneSpecificProperties.GhostMode.Id, ZoneType.In },
            { ZoneSpecificProperties.GhostModeDelay.Id, ZoneType.In },
            { ZoneSpecificProperties.VirtualInputDelay.Id, ZoneType.In },
            { ZoneSpecificProperties.VirtualInput.Id, ZoneType.In },
            { ZoneSpecificProperties.VirtualInputInverted.Id, ZoneType.In },
            { ZoneSpecificProperties.InputMode.Id, ZoneType.In },
            { ZoneSpecificProperties.InputAnalogFunction.Id, ZoneType.In },
            { ZoneSpecificProperties.InputAnalogSetpoint.Id, ZoneType.In },
            { ZoneSpecificProperties.InputExpression.Id, ZoneType.In },
            { ZoneSpecificProperties.InputAnalogSetpointParameter.Id, ZoneType.In },
            { ZoneSpecificProperties.InputParameter.Id, ZoneType.In },
            { ZoneSpecificProperties.InputParameterList.Id, ZoneType.In },
            { ZoneSpecificProperties.DeclarationAsHardwareInput.Id, ZoneType.In },
            { ZoneSpecificProperties.InputDescription.Id, ZoneType.In },
            { ZoneSpecificProperties.ZoneMapped.Id, ZoneType.In },
            { ZoneSpecificProperties.DecisionCriteria.Id, ZoneType.In },
            { ZoneSpecificProperties.DecisionPathZone.Id, ZoneType.In },
            { ZoneSpecificProperties.DecisionPathParameter.Id, ZoneType.In },
            { ZoneSpecificProperties.DecisionPathZoneInverted.Id, ZoneType.In }

            #endregion
        };
        // InOut zones accept the same fourteen input keys and the ten output keys, plus ZoneMapped
        // and ZoneOutExtends, which only this table lists.
        var inOutDict = new Dictionary<PropertyId, ZoneType>
        {
            #region ZoneInfo

            { ZoneSpecificProperties.GhostMode.Id, ZoneType.InOut },
            { ZoneSpecificProperties.GhostModeDelay.Id, ZoneType.InOut },
            { ZoneSpecificProperties.VirtualInputDelay.Id, ZoneType.InOut },
            { ZoneSpecificProperties.VirtualInput.Id, ZoneType.InOut },
            { ZoneSpecificProperties.VirtualInputInverted.Id, ZoneType.InOut },
            { ZoneSpecificProperties.InputMode.Id, ZoneType.InOut },
            { ZoneSpecificProperties.InputAnalogFunction.Id, ZoneType.InOut },
            { ZoneSpecificProperties.InputAnalogSetpoint.Id, ZoneType.InOut },
            { ZoneSpecificProperties.InputExpression.Id, ZoneType.InOut },
            { ZoneSpecificProperties.InputAnalogSetpointParameter.Id, ZoneType.InOut },
            { ZoneSpecificProperties.InputParameter.Id, ZoneType.InOut },
            { ZoneSpecificProperties.InputParameterList.Id, ZoneType.InOut },
            { ZoneSpecificProperties.DeclarationAsHardwareInput.Id, ZoneType.InOut },
            { ZoneSpecificProperties.InputDescription.Id, ZoneType.InOut },
            { ZoneSpecificProperties.VirtualOutput.Id, ZoneType.InOut },
            { ZoneSpecificProperties.OutputGroup.Id, ZoneType.InOut },
            { ZoneSpecificProperties.OutputMode.Id, ZoneType.InOut },
            { ZoneSpecificProperties.OutputDistribution.Id, ZoneType.InOut },
            { ZoneSpecificProperties.OutputDistributionStored.Id, ZoneType.InOut },
            { ZoneSpecificProperties.OutputAnalogValue.Id, ZoneType.InOut },
            { ZoneSpecificProperties.OutputAnalogSetpointParameter.Id, ZoneType.InOut },
            { ZoneSpecificProperties.DeclarationAsHardwareOutput.Id, ZoneType.InOut },
            { ZoneSpecificProperties.OutputDescription.Id, ZoneType.InOut },
            { ZoneSpecificProperties.OutputParameterList.Id, ZoneType.InOut },
            { ZoneSpecificProperties.ZoneMapped.Id, ZoneType.InOut },
            { ZoneSpecificProperties.ZoneOutExtends.Id, ZoneType.InOut },

            #endregion
        };
        // Out zones accept only the ten output keys from VirtualOutput to OutputParameterList;
        // ZoneMapped is absent, so setting it on an Out zone is rejected.
        var outDict = new Dictionary<PropertyId, ZoneType>
        {
            #region ZoneInfo
            { ZoneSpecificProperties.VirtualOutput.Id, ZoneType.Out },
            { ZoneSpecificProperties.OutputGroup.Id, ZoneType.Out },
            { ZoneSpecificProperties.OutputMode.Id, ZoneType.Out },
            { ZoneSpecificProperties.OutputDistribution.Id, ZoneType.Out },
            { ZoneSpecificProperties.OutputDistributionStored.Id, ZoneType.Out },
            { ZoneSpecificProperties.OutputAnalogValue.Id, ZoneType.Out },
            { ZoneSpecificProperties.OutputAnalogSetpointParameter.Id, ZoneType.Out },
            { ZoneSpecificProperties.DeclarationAsHardwareOutput.Id, ZoneType.Out },
            { ZoneSpecificProperties.OutputDescription.Id, ZoneType.Out },
            { ZoneSpecificProperties.OutputParameterList.Id, ZoneType.Out },
            #endregion
        };
        // MemorySet zones accept the fourteen input keys, the ten output keys and ZoneMapped, but
        // not ZoneOutExtends or the decision keys.
        var memorySetDict = new Dictionary<PropertyId, ZoneType>
        {
            #region ZoneInfo
            { ZoneSpecificProperties.GhostMode.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.GhostModeDelay.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.VirtualInputDelay.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.VirtualInput.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.VirtualInputInverted.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.InputMode.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.InputAnalogFunction.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.InputAnalogSetpoint.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.InputExpression.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.InputAnalogSetpointParameter.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.InputParameter.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.InputParameterList.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.DeclarationAsHardwareInput.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.InputDescription.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.VirtualOutput.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.OutputGroup.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.OutputMode.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.OutputDistribution.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.OutputDistributionStored.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.OutputAnalogValue.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.OutputAnalogSetpointParameter.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.DeclarationAsHardwareOutput.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.OutputDescription.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.OutputParameterList.Id, ZoneType.MemorySet },
            { ZoneSpecificProperties.ZoneMapped.Id, ZoneType.MemorySet },
            #endregion
        };
        // MemoryReset has the same key set as MemorySet, with MemoryReset as each value.
        var memoryResetDict = new Dictionary<PropertyId, ZoneType>
        {
            #region ZoneInfo
            { ZoneSpecificProperties.GhostMode.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.GhostModeDelay.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.VirtualInputDelay.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.VirtualInput.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.VirtualInputInverted.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.InputMode.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.InputAnalogFunction.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.InputAnalogSetpoint.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.InputExpression.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.InputAnalogSetpointParameter.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.InputParameter.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.InputParameterList.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.DeclarationAsHardwareInput.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.InputDescription.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.VirtualOutput.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.OutputGroup.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.OutputMode.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.OutputDistribution.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.OutputDistributionStored.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.OutputAnalogValue.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.OutputAnalogSetpointParameter.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.DeclarationAsHardwareOutput.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.OutputDescription.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.OutputParameterList.Id, ZoneType.MemoryReset },
            { ZoneSpecificProperties.ZoneMapped.Id, ZoneType.MemoryReset },
            #endregion
        };
        // InputInverted zones accept the fourteen input keys plus ZoneMapped, which is the In
        // table without the four decision keys.
        var inputInvertedDict = new Dictionary<PropertyId, ZoneType>
        {
            #region ZoneInfo

            { ZoneSpecificProperties.GhostMode.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.GhostModeDelay.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.VirtualInputDelay.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.VirtualInput.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.VirtualInputInverted.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.InputMode.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.InputAnalogFunction.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.InputAnalogSetpoint.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.InputExpression.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.InputAnalogSetpointParameter.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.InputParameter.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.InputParameterList.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.DeclarationAsHardwareInput.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.InputDescription.Id, ZoneType.InputInverted },
            { ZoneSpecificProperties.ZoneMapped.Id, ZoneType.InputInverted }

            #endregion
        };
        // In every inner table each value equals the outer key it is filed under, which is what
        // lets IsKeyAllowed's Equals check pass whenever the id is present. A duplicate id inside
        // one initializer would throw ArgumentException from Dictionary.Add.
        CollectionAllowedTypes = new Dictionary<ZoneType, Dictionary<PropertyId, ZoneType>>
        {
            { ZoneType.In,            inDict },
            { ZoneType.InOut,         inOutDict },
            { ZoneType.Out,           outDict },
            { ZoneType.MemorySet,     memorySetDict },
            { ZoneType.MemoryReset,   memoryResetDict },
            { ZoneType.InputInverted, inputInvertedDict }
        };
        // Same lookup as the cached path, so an unknown zone type fails the same way on either
        // path.
        return CollectionAllowedTypes[zoneType];
    }

    /// <summary>
    /// Returns true only when the key's id is listed in the table for this entity's ZoneType.
    /// Example: with ZoneType.Out and the GhostMode key, outDict has no GhostMode id, so
    /// ContainsKey fails and the result is false.
    /// </summary>
    private bool IsKeyAllowed(PropertyKey key)
    {
        // Read on each call, so the check follows the current ZoneType rather than the one at
        // construction.
        var allowedTypes = GetAllowedTypes(ZoneType);
        // ContainsKey guards the indexer below, which would otherwise throw KeyNotFoundException
        // for an unlisted id.
        if (allowedTypes.ContainsKey(key.Id))
        {
            // Because the table was selected by ZoneType and each of its values is that same type,
            // this comparison only fails if the tables are built with mismatched values.
            return allowedTypes[key.Id].Equals(ZoneType);
        }
        // Keys missing from the table, including ids defined outside ZoneSpecificProperties, are
        // treated as not allowed.
        return false;
    }

    /// <summary>
    /// Takes the value before the key, the reverse of the base Set(key, value), and adds the
    /// zone-type check in front of the store.
    /// </summary>
    public void Set<T>(T value, PropertyKey key)
    {
        // The check runs before the write, so a rejected key leaves the stored values unchanged.
        if (!IsKeyAllowed(key))
        {
            // The message names the zone type, not the key, so the caller has to know which key it
            // passed.
            throw new ArgumentException($"Property is not allowed for type {ZoneType}");
        }
        // Only allowed keys reach the inherited store.
        base.Set(key, value);
    }

    #region Zone Properties

    /// <summary>
    /// Each wrapper from here on reads through the base Get with its fixed key and writes through
    /// Set with the key first; JsonIgnore keeps Json.NET from emitting the wrapper as its own
    /// field.
    /// </summary>
    [JsonIgnore]
    public int VirtualInputDelay { get => Get<int>(ZoneSpecificProperties.VirtualInputDelay); set => Set(ZoneSpecificProperties.VirtualInputDelay, value); }

    [JsonIgnore]
    public double InputAnalogSetpoint { get => Get<Double>(ZoneSpecificProperties.InputAnalogSetpoint); set => Set(ZoneSpecificProperties.InputAnalogSetpoint, value); }

    [JsonIgnore]
    public string InputExpression { get => Get<string>(ZoneSpecificProperties.InputExpression); set => Set(ZoneSpecificProperties.InputExpression, value); }

    [JsonIgnore]
    public ParameterId InputAnalogSetpointParameter { get => Get<ParameterId>(ZoneSpecificProperties.InputAnalogSetpointParameter); set => Set(ZoneSpecificProperties.InputAnalogSetpointParameter, value); }

    [JsonIgnore]
    public ParameterId InputParameter { get => Get<ParameterId>(ZoneSpecificProperties.InputParameter); set => Set(ZoneSpecificProperties.InputParameter, value); }

    /// <summary>
    /// The upper limit is stored under the WindowParameterPositive key, a name that differs from
    /// the property's.
    /// </summary>
    [JsonIgnore]
    public ParameterId WindowParameterUpperLimit { get => Get<ParameterId>(ZoneSpecificProperties.WindowParameterPositive); set => Set(ZoneSpecificProperties.WindowParameterPositive, value); }

    /// <summary>
    /// The lower limit is stored under the WindowParameterNegative key.
    /// </summary>
    [JsonIgnore]
    public ParameterId WindowParameterLowerLimit { get => Get<ParameterId>(ZoneSpecificProperties.WindowParameterNegative); set => Set(ZoneSpecificProperties.WindowParameterNegative, value); }

    [JsonIgnore]
    public ParameterListId InputParameterList { get => Get<ParameterListId>(ZoneSpecificProperties.InputParameterList); set => Set(ZoneSpecificProperties.InputParameterList, value); }

    [JsonIgnore]
    public ParameterId OutputDistribution { get => Get<ParameterId>(ZoneSpecificProperties.OutputDistribution); set => Set(ZoneSpecificProperties.OutputDistribution, value); }

    [JsonIgnore]
    public bool OutputDistributionStored { get => Get<bool>(ZoneSpecificProperties.OutputDistributionStored); set => Set(ZoneSpecificProperties.OutputDistributionStored, value); }

    [JsonIgnore]
    public bool DeclarationAsHardwareInput { get => Get<bool>(ZoneSpecificProperties.DeclarationAsHardwareInput); set => Set(ZoneSpecificProperties.DeclarationAsHardwareInput, value); }

    [JsonIgnore]
    public string InputDescription { get => Get<string>(ZoneSpecificProperties.InputDescription); set => Set(ZoneSpecificProperties.InputDescription, value); }

    [JsonIgnore]
    public string VirtualOutput { get => Get<string>(ZoneSpecificProperties.VirtualOutput); set => Set(ZoneSpecificProperties.VirtualOutput, value); }

    [JsonIgnore]
    public string OutputGroup { get => Get<string>(ZoneSpecificProperties.OutputGroup); set => Set(ZoneSpecificProperties.OutputGroup, value); }

    [JsonIgnore]
    public ZoneSignalMode OutputMode { get => Get<ZoneSignalMode>(ZoneSpecificProperties.OutputMode); set => Set(ZoneSpecificProperties.OutputMode, value); }

    [JsonIgnore]
    public double OutputAnalogValue { get => Get<double>(ZoneSpecificProperties.OutputAnalogValue); set => Set(ZoneSpecificProperties.OutputAnalogValue, value); }

    [JsonIgnore]
    public ParameterId OutputAnalogSetpointParameter { get => Get<ParameterId>(ZoneSpecificProperties.OutputAnalogSetpointParameter); set => Set(ZoneSpecificProperties.OutputAnalogSetpointParameter, value); }

    /// <summary>
    /// Uses the OutputParameter key, which none of the six allowed-key tables lists, unlike
    /// OutputParameterList.
    /// </summary>
    [JsonIgnore]
    public ParameterId OutputParameter { get => Get<ParameterId>(ZoneSpecificProperties.OutputParameter); set => Set(ZoneSpecificProperties.OutputParameter, value); }

    [JsonIgnore]
    public bool DeclarationAsHardwareOutput { get => Get<bool>(ZoneSpecificProperties.DeclarationAsHardwareOutput); set => Set(ZoneSpecificProperties.DeclarationAsHardwareOutput, value); }

    [JsonIgnore]
    public string OutputDescription { get => Get<string>(ZoneSpecificProperties.OutputDescription); set => Set(ZoneSpecificProperties.OutputDescription, value); }

    [JsonIgnore]
    public ParameterListId OutputParameterList { get => Get<ParameterListId>(ZoneSpecificProperties.OutputParameterList); set => Set(ZoneSpecificProperties.OutputParameterList, value); }

    /// <summary>
    /// ZoneMapped is the one key listed in every table except Out's.
    /// </summary>
    [JsonIgnore]
    public ZoneId ZoneMapped { get => Get<ZoneId>(ZoneSpecificProperties.ZoneMapped); set => Set(ZoneSpecificProperties.ZoneMapped, value); }

    /// <summary>
    /// Backed by the ZoneOutExtends key, which only the InOut table lists.
    /// </summary>
    [JsonIgnore]
    public ZoneId ZoneExtends { get => Get<ZoneId>(ZoneSpecificProperties.ZoneOutExtends); set => Set(ZoneSpecificProperties.ZoneOutExtends, value); }

    /// <summary>
    /// DecisionCriteria and the three DecisionPath keys below are listed only in the In table.
    /// </summary>
    [JsonIgnore]
    public DecisionCriteria DecisionCriteria { get => Get<DecisionCriteria>(ZoneSpecificProperties.DecisionCriteria); set => Set(ZoneSpecificProperties.DecisionCriteria, value); }

    [JsonIgnore]
    public ParameterId DecisionPathParameter { get => Get<ParameterId>(ZoneSpecificProperties.DecisionPathParameter); set => Set(ZoneSpecificProperties.DecisionPathParameter, value); }

    [JsonIgnore]
    public ZoneId DecisionPathZone { get => Get<ZoneId>(ZoneSpecificProperties.DecisionPathZone); set => Set(ZoneSpecificProperties.DecisionPathZone, value); }  
    
    [JsonIgnore]
    public bool DecisionPathZoneInverted { get => Get<bool>(ZoneSpecificProperties.DecisionPathZoneInverted); set => Set(ZoneSpecificProperties.DecisionPathZoneInverted, value); }

    /// <summary>
    /// Backed by the class's own DecisionVariableSourceKey rather than a shared
    /// ZoneSpecificProperties key, and defaulting to VariableSource.None.
    /// </summary>
    [JsonIgnore]
    public VariableSource DecisionVariableSource
    {
        get => Get<VariableSource>(DecisionVariableSourceKey); 
        set => Set(DecisionVariableSourceKey, value);
    }
    /// <summary>
    /// Backed by DecisionVariableIdKey, a raw Guid with Guid.Empty as its key default rather than a
    /// typed id.
    /// </summary>
    [JsonIgnore]
    public Guid DecisionVariableId
    {
        get => Get<Guid>(DecisionVariableIdKey); 
        set => Set(DecisionVariableIdKey, value);
    }
   
    
    [JsonIgnore]
    public bool GhostMode { get => Get<bool>(ZoneSpecificProperties.GhostMode); set => Set(ZoneSpecificProperties.GhostMode, value); }

    [JsonIgnore]
    public int GhostModeDelay { get => Get<int>(ZoneSpecificProperties.GhostModeDelay); set => Set(ZoneSpecificProperties.GhostModeDelay, value); }

    [JsonIgnore]
    public string VirtualInput { get => Get<string>(ZoneSpecificProperties.VirtualInput); set => Set(ZoneSpecificProperties.VirtualInput, value); }

    [JsonIgnore]
    public bool VirtualInputInverted { get => Get<bool>(ZoneSpecificProperties.VirtualInputInverted); set => Set(ZoneSpecificProperties.VirtualInputInverted, value); }

    [JsonIgnore]
    public ZoneSignalMode InputMode { get => Get<ZoneSignalMode>(ZoneSpecificProperties.InputMode); set => Set(ZoneSpecificProperties.InputMode, value); }

    [JsonIgnore]
    public AnalogFunction InputAnalogFunction { get => Get<AnalogFunction>(ZoneSpecificProperties.InputAnalogFunction); set => Set(ZoneSpecificProperties.InputAnalogFunction, value); }    
    
    /// <summary>
    /// Stores the whole list object under FunctionsLiteKey, so the caller decides whether to pass a
    /// new list or change the one returned by the getter.
    /// </summary>
    [JsonIgnore]
    public List<FunctionInstanceEntity> FunctionsLite { get => Get<List<FunctionInstanceEntity>>(FunctionsLiteKey); set => Set(FunctionsLiteKey, value); }

    #endregion
}
