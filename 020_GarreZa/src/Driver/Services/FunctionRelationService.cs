/*
 * Keeps a sequence's parameter, Cmz and zone collections in step with the function and
 * function-composition instances that map onto them. Each public overload loads both instance
 * collections for the sequence and sorts their connection-point mappings into dictionaries keyed
 * by mapping item id. It then hands those dictionaries to the private Refresh methods, which
 * rewrite each stored collection. The Refresh methods keep ordinary items, drop function-typed
 * items that have no entry in the dictionaries, and rename the items that belong to a chosen
 * instance to "{instanceName}_{connectionPointName}". Every refresh reads a whole collection and
 * writes the rebuilt collection back through its service's Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Common.Service;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Helper;
using Calsavex.AppFactory;
using Calsavex.Logging;

namespace GarreZa.Driver.Services
{
    /// <summary>
    /// Stateless apart from the injected services, so each call rebuilds its dictionaries from
    /// storage and nothing carries over between calls.
    /// </summary>
    internal class FunctionRelationService : IFunctionRelationService, ISharedService
    {
        /// <summary>
        /// Each field is a service whose Get and Update are called on collection ids taken from the
        /// sequence info. The reference-project service is the only one used to look up templates,
        /// and only for building connection names.
        /// </summary>
        private readonly IFunctionReferenceProjectService _functionReferenceProjectService;
        private readonly ICmzService _cmzService;
        private readonly IZoneService _zoneService;
        private readonly IParameterService _parameterService;
        private IFunctionInstanceService _functionInstanceService;
        private readonly IFunctionCompositionInstanceService _functionCompositionInstanceService;
        private IRelatedSequenceItemsService _relatedSequenceItemsService;
        
        
        /// <summary>
        /// Stores the injected services unchanged. Nothing is called here, so the constructor never
        /// touches storage.
        /// </summary>
        public FunctionRelationService(IFunctionReferenceProjectService functionReferenceProjectService,
            ICmzService cmzService, IZoneService zoneService, IParameterService parameterService,
            IFunctionInstanceService functionInstanceService,
            IFunctionCompositionInstanceService functionCompositionInstanceService,
            IRelatedSequenceItemsService relatedSequenceItemsService)
        {
            _functionReferenceProjectService = functionReferenceProjectService;
            _cmzService = cmzService;
            _zoneService = zoneService;
            _parameterService = parameterService;

            _functionInstanceService = functionInstanceService;
            _functionCompositionInstanceService = functionCompositionInstanceService;
            _relatedSequenceItemsService = relatedSequenceItemsService;
        }

        /// <summary>
        /// Cleans up after a change that is not tied to one instance. connectionNames stays empty
        /// and the Refresh calls get no instance id, so no item is renamed. The net effect is that
        /// function-typed parameters, Cmzs and zones whose mapping is gone, or whose connection
        /// point is now linked, are removed.
        /// </summary>
        public async Task CleanupReferencedCollections(SequenceInfoDto sequenceInfo)
        {
            Dictionary<FunctionConnectionPointId, string> connectionNames = new Dictionary<FunctionConnectionPointId, string>();
            // Both collections are fetched before any filtering because parameter mappings can
            // come from either kind of instance.
            FunctionInstanceCollectionDto instancesPerCollection = await _functionInstanceService.Get(sequenceInfo.FunctionInstanceCollectionId);
            FunctionCompositionInstanceCollectionDto functionCompositionCollection = await _functionCompositionInstanceService.Get(sequenceInfo.FunctionCompositionInstanceCollectionId);

            // The function and composition parameter mappings are held apart because their DTO
            // types differ. RefreshParameterInStorage looks a parameter up in both.
            Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappingsParameter = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();
            Dictionary<FunctionConnectionPointMappingItemId, FunctionCompositionConnectionPointMappingDto> mappingsCompositionParameter = new Dictionary<FunctionConnectionPointMappingItemId, FunctionCompositionConnectionPointMappingDto>();

            // Only function instances feed the Cmz and zone dictionaries. Composition mappings of
            // those kinds are never collected here.
            Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappingsCmz = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();
            Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappingsZones = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();


            // Dictionary.Add throws if two mappings anywhere in the collection share a
            // MappingItemId, so each stored item is expected to be mapped at most once.
            foreach (FunctionInstanceDto instance in instancesPerCollection.Instances)
            {
                // ToDictionary throws if one instance has two links on the same connection point.
                // The dictionary is only used as a set of the linked connection points.
                Dictionary<FunctionConnectionPointId, FunctionConnectionLinkDto> dictionary = instance.ConnectionPointLinks.ToDictionary(item => item.ConnectionPointId);
               
                foreach (FunctionConnectionPointMappingDto mapping in instance.Mappings)
                {
                    // A mapping is collected only while its connection point has no link. The item
                    // behind a linked connection point is therefore missing from every dictionary,
                    // and the Refresh step removes it.
                    if (!dictionary.ContainsKey(mapping.ConnectionPointId))
                    {
                        // Each mapping lands in exactly one dictionary, chosen by MappingItemType.
                        if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Parameter))
                        {
                            mappingsParameter.Add(mapping.MappingItemId, mapping);
                        }
                        else if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Cmz))
                        {
                            mappingsCmz.Add(mapping.MappingItemId, mapping);
                        }
                        else
                        {
                            // Any type other than Parameter or Cmz is treated as a zone mapping.
                            mappingsZones.Add(mapping.MappingItemId, mapping);
                        }
                    }
                }
            }

            // Composition instances get the same link test, but only their Parameter mappings are
            // kept.
            foreach (FunctionCompositionInstanceDto instance in functionCompositionCollection.Instances)
            {
                Dictionary<FunctionConnectionPointId, FunctionConnectionLinkDto> dictionary = instance.ConnectionPointLinks.ToDictionary(item => item.ConnectionPointId);
                foreach (FunctionCompositionConnectionPointMappingDto mapping in instance.Mappings)
                {
                    if (!dictionary.ContainsKey(mapping.ConnectionPointId))
                    {
                        if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Parameter))
                        {
                            mappingsCompositionParameter.Add(mapping.MappingItemId, mapping);
                        }
                    }
                }

            }

            // All three refreshes run one after another with the same empty connectionNames. Each
            // one reads and writes its own collection, so a failure in a later call leaves the
            // earlier updates in place.
            await RefreshParameterInStorage(sequenceInfo, mappingsParameter, mappingsCompositionParameter, connectionNames);
            await RefreshCmzInStorage(sequenceInfo, mappingsCmz, connectionNames);
            await RefreshZonesInStorage(sequenceInfo, mappingsZones, connectionNames);
        }

        /// <summary>
        /// Same collection and filtering as the sequence-wide overload, but it also builds display
        /// names for one function instance. The Refresh methods then rename only that instance's
        /// items, and drop items behind linked or vanished mappings for all instances.
        /// </summary>
        public async Task CleanupReferencedCollections(SequenceInfoDto sequenceInfo, FunctionInstanceId instanceId)
        {
            // Stays empty if no function or composition instance has an Id equal to instanceId. In
            // that case nothing is renamed, and the call behaves like the sequence-wide cleanup.
            Dictionary<FunctionConnectionPointId, string> connectionNames = new Dictionary<FunctionConnectionPointId, string>();
            FunctionInstanceCollectionDto instancesPerCollection = await _functionInstanceService.Get(sequenceInfo.FunctionInstanceCollectionId);
            FunctionCompositionInstanceCollectionDto functionCompositionCollection = await _functionCompositionInstanceService.Get(sequenceInfo.FunctionCompositionInstanceCollectionId);

            Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappingsParameter = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();
            Dictionary<FunctionConnectionPointMappingItemId, FunctionCompositionConnectionPointMappingDto> mappingsCompositionParameter = new Dictionary<FunctionConnectionPointMappingItemId, FunctionCompositionConnectionPointMappingDto>();

            Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappingsCmz = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();
            Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappingsZones = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();

            foreach (FunctionInstanceDto instance in instancesPerCollection.Instances)
            {
                Dictionary<FunctionConnectionPointId, FunctionConnectionLinkDto> dictionary = instance.ConnectionPointLinks.ToDictionary(item => item.ConnectionPointId);

                // The template lookup happens inside the loop for the matching instance only.
                // Mappings of every instance are still collected below, because the Refresh
                // methods must see them all to decide what to keep.
                if (instance.Id.Equals(instanceId))
                {
                    FunctionTemplateDto functionTemplate = await _functionReferenceProjectService.Find(instance.TemplateId);
                    // Replaces the map rather than merging into it. If several instances matched,
                    // the last one wins.
                    connectionNames = GetConnectionNames(instance.Name, functionTemplate.ConnectionPoints.ToList());
                }

                foreach (FunctionConnectionPointMappingDto mapping in instance.Mappings)
                {
                    if (!dictionary.ContainsKey(mapping.ConnectionPointId))
                    {
                        if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Parameter))
                        {
                            mappingsParameter.Add(mapping.MappingItemId, mapping);
                        }
                        else if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Cmz))
                        {
                            mappingsCmz.Add(mapping.MappingItemId, mapping);
                        }
                        else
                        {
                            mappingsZones.Add(mapping.MappingItemId, mapping);
                        }
                    }
                }
            }

            foreach (FunctionCompositionInstanceDto instance in functionCompositionCollection.Instances)
            {
                Dictionary<FunctionConnectionPointId, FunctionConnectionLinkDto> dictionary = instance.ConnectionPointLinks.ToDictionary(item => item.ConnectionPointId);

                // Composition instances are compared by Equals against the same function instance
                // id. If one matches, its composition template's connection points supply the
                // names and overwrite any names built above.
                if (instance.Id.Equals(instanceId))
                {
                    FunctionCompositionDto functionComposition = await _functionReferenceProjectService.Find(instance.TemplateId);
                    connectionNames = GetConnectionNames(instance.Name, functionComposition.ConnectionPoints.ToList());
                }

                foreach (FunctionCompositionConnectionPointMappingDto mapping in instance.Mappings)
                {
                    if (!dictionary.ContainsKey(mapping.ConnectionPointId))
                    {
                        if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Parameter))
                        {
                            mappingsCompositionParameter.Add(mapping.MappingItemId, mapping);
                        }
                    }
                }
            }

            // instanceId is passed on so that only mappings whose InstanceId equals it are
            // eligible for renaming.
            await RefreshParameterInStorage(sequenceInfo, mappingsParameter, mappingsCompositionParameter, connectionNames, instanceId);
            await RefreshCmzInStorage(sequenceInfo, mappingsCmz, connectionNames, instanceId);
            await RefreshZonesInStorage(sequenceInfo, mappingsZones, connectionNames, instanceId);
        }

        /// <summary>
        /// Parameter-only variant for one composition instance. Unlike the other overloads it
        /// applies no link filter, so every Parameter mapping of every instance is collected. A
        /// function parameter is dropped only when no mapping with its id exists at all. Cmz and
        /// zone collections are not touched.
        /// </summary>
        public async Task CleanupReferencedCollections(SequenceInfoDto sequenceInfo, FunctionCompositionInstanceId instanceId)
        {
            FunctionInstanceCollectionDto instancesPerCollection = await _functionInstanceService.Get(sequenceInfo.FunctionInstanceCollectionId);
            FunctionCompositionInstanceCollectionDto functionCompositionCollection = await _functionCompositionInstanceService.Get(sequenceInfo.FunctionCompositionInstanceCollectionId);

            Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappingsParameter = new Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto>();
            Dictionary<FunctionConnectionPointMappingItemId, FunctionCompositionConnectionPointMappingDto> mappingsCompositionParameter = new Dictionary<FunctionConnectionPointMappingItemId, FunctionCompositionConnectionPointMappingDto>();

            foreach (FunctionInstanceDto instance in instancesPerCollection.Instances)
            {
                foreach (FunctionConnectionPointMappingDto mapping in instance.Mappings)
                {
                    // Non-parameter mappings are skipped, and Add still throws on a repeated
                    // MappingItemId.
                    if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Parameter))
                    {
                        mappingsParameter.Add(mapping.MappingItemId, mapping);
                    }
                }

            }
            // Declared after the function-instance loop because only the composition loop can fill
            // it.
            Dictionary<FunctionConnectionPointId, string> connectionNames = new Dictionary<FunctionConnectionPointId, string>();
            foreach (FunctionCompositionInstanceDto instance in functionCompositionCollection.Instances)
            {
               // Only the composition instance with this id contributes names. If none matches,
               // the parameters are rewritten without any rename.
               if (instance.Id.Equals(instanceId))
                {
                   FunctionCompositionDto functionComposition =await _functionReferenceProjectService.Find(instance.TemplateId);
                    connectionNames = GetConnectionNames(instance.Name, functionComposition.ConnectionPoints.ToList());
                }

                foreach (FunctionCompositionConnectionPointMappingDto mapping in instance.Mappings)
                {
                    if (mapping.MappingItemType.Equals(FunctionConnectionPointMappingItemType.Parameter))
                    {
                        mappingsCompositionParameter.Add(mapping.MappingItemId, mapping);
                    }
                }

               
            }
           
            // Resolves to the overload taking FunctionCompositionInstanceId, which compares
            // mapping instance ids against the composition instance id.
            await RefreshParameterInStorage(sequenceInfo, mappingsParameter, mappingsCompositionParameter, connectionNames,instanceId);
        }

        /// <summary>
        /// Builds the rename map from connection point id to display name, one entry per template
        /// connection point. Add throws if the template lists the same connection point id twice.
        /// </summary>
        private Dictionary<FunctionConnectionPointId, string> GetConnectionNames(string instanceName, List<FunctionConnectionPointDefinitionDto> connections)
        {
            Dictionary<FunctionConnectionPointId, string> result = new Dictionary<FunctionConnectionPointId, string>();
            foreach (FunctionConnectionPointDefinitionDto connection in connections)
            {
                string connectionName = GetConnectionName(instanceName, connection);
                result.Add(connection.Id, connectionName);
            }

            return result;
        }


        /// <summary>
        /// Joins the instance name and the connection point name with an underscore. For example,
        /// an instance named "Pump1" and a connection point named "Start" give "Pump1_Start".
        /// </summary>
        private static string GetConnectionName(string instanceName, FunctionConnectionPointDefinitionDto connection)
        {
            return $"{instanceName}_{connection.Name}";
        }

        /// <summary>
        /// Rebuilds the parameter list in its original order. Parameters that are not
        /// function-typed pass through unchanged. A function-typed parameter is looked up by its
        /// own Guid as a mapping item id. It is kept as is when its mapping belongs to another
        /// instance. It is renamed when its mapping belongs to instanceId and its connection point
        /// has a name in connectionNames. Worked through: a parameter with Guid G, a mapping G
        /// whose ConnectionPointId is C and whose InstanceId equals instanceId, and
        /// connectionNames[C] = "Pump1_Start" together give a copy named "Pump1_Start".
        /// </summary>
        private async Task RefreshParameterInStorage(SequenceInfoDto sequenceInfo, Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappings, Dictionary<FunctionConnectionPointMappingItemId, FunctionCompositionConnectionPointMappingDto> mappingsComposition, Dictionary<FunctionConnectionPointId, string> connectionNames, FunctionInstanceId instanceId = default)
        {
            ParameterCollectionId parameterCollectionId = sequenceInfo.ParameterCollectionId;
            ParameterCollectionDto parameterCollection = await _parameterService.Get(parameterCollectionId);
            List<ParameterDto> remainingItems = new List<ParameterDto>();
            foreach (ParameterDto parameter in parameterCollection.Parameters)
            {
                // Only function-typed parameters are managed here. All others survive every
                // cleanup untouched.
                if (parameter.SpecialType != SpecialParameterType.Function)
                {
                    remainingItems.Add(parameter);
                }
                else
                {
                    var id = parameter.Id;
                    // The parameter id and the mapping item id share one Guid. This shared Guid is
                    // what links a stored parameter to the instance mapping that created it.
                    FunctionConnectionPointMappingItemId mappingId = new FunctionConnectionPointMappingItemId(id.Guid);
                    if (mappings.ContainsKey(mappingId))
                    {
                        FunctionConnectionPointMappingDto mapping = mappings[mappingId];
                        // With the default instanceId used by the sequence-wide cleanup, a mapping
                        // is kept unchanged here unless its InstanceId equals that default.
                        if (!mapping.InstanceId.Equals(instanceId))
                        {
                            remainingItems.Add(parameter);
                            // Skips the composition lookup below, so a parameter owned by another
                            // function instance is added exactly once.
                            continue;
                        }

                        // A matching mapping whose connection point has no entry in
                        // connectionNames keeps its current name. This is the case whenever
                        // connectionNames is empty.
                        if (connectionNames.ContainsKey(mapping.ConnectionPointId))
                        {
                            string connectionName = connectionNames[mapping.ConnectionPointId];
                            ParameterDto newParameter = parameter with { Name = connectionName };
                            remainingItems.Add(newParameter);
                        }
                        else
                        {
                            remainingItems.Add(parameter);
                        }
                    }

                    // Checked independently of the function-mapping branch, so a parameter whose
                    // id appears only among composition mappings is still kept or renamed.
                    if (mappingsComposition.ContainsKey(mappingId))
                    {
                        FunctionCompositionConnectionPointMappingDto mapping = mappingsComposition[mappingId];
                        // The same rule as for function mappings: a parameter owned by another
                        // instance is kept as is, and one owned by this instance is renamed when a
                        // name is known.
                        if (!mapping.InstanceId.Equals(instanceId))
                        {
                            remainingItems.Add(parameter);
                        }
                        else
                        {
                            if (connectionNames.ContainsKey(mapping.ConnectionPointId))
                            {
                                string connectionName = connectionNames[mapping.ConnectionPointId];
                                ParameterDto newParameter = parameter with { Name = connectionName };
                                remainingItems.Add(newParameter);
                            }
                            else
                            {
                                remainingItems.Add(parameter);
                            }
                        }
                    }
                }
            }
            // A special-decoration parameter found in neither dictionary is absent from
            // remainingItems, so this update deletes it.
            ParameterCollectionDto updateCollection = parameterCollection with { Parameters = remainingItems };
            // Writes the whole rebuilt collection back. Parameters left out of remainingItems no
            // longer exist after this call.
            await _parameterService.Update(updateCollection);
        }

        /// <summary>
        /// Same keep, rename and drop rules as the FunctionInstanceId overload. The only difference
        /// is that mapping instance ids are compared against a composition instance id, and there
        /// is no default, so the caller must always supply one.
        /// </summary>
        private async Task RefreshParameterInStorage(SequenceInfoDto sequenceInfo, Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappings, Dictionary<FunctionConnectionPointMappingItemId, FunctionCompositionConnectionPointMappingDto> mappingsComposition, Dictionary<FunctionConnectionPointId, string> connectionNames, FunctionCompositionInstanceId instanceId)
        {
            ParameterCollectionId parameterCollectionId = sequenceInfo.ParameterCollectionId;
            ParameterCollectionDto parameterCollection = await _parameterService.Get(parameterCollectionId);
            List<ParameterDto> remainingItems = new List<ParameterDto>();
            foreach (ParameterDto parameter in parameterCollection.Parameters)
            {
                if (parameter.SpecialType != SpecialParameterType.Function)
                {
                    remainingItems.Add(parameter);
                }
                else
                {
                    var id = parameter.Id;
                    FunctionConnectionPointMappingItemId mappingId = new FunctionConnectionPointMappingItemId(id.Guid);
                    if (mappings.ContainsKey(mappingId))
                    {
                        FunctionConnectionPointMappingDto mapping = mappings[mappingId];
                        if (!mapping.InstanceId.Equals(instanceId))
                        {
                            remainingItems.Add(parameter);
                            continue;
                        }

                        if (connectionNames.ContainsKey(mapping.ConnectionPointId))
                        {
                            string connectionName = connectionNames[mapping.ConnectionPointId];
                            ParameterDto newParameter = parameter with { Name = connectionName };
                            remainingItems.Add(newParameter);
                        }
                        else
                        {
                            remainingItems.Add(parameter);
                        }
                    }

                    if (mappingsComposition.ContainsKey(mappingId))
                    {
                        FunctionCompositionConnectionPointMappingDto mapping = mappingsComposition[mappingId];
                        if (!mapping.InstanceId.Equals(instanceId))
                        {
                            remainingItems.Add(parameter);
                        }
                        else
                        {
                            if (connectionNames.ContainsKey(mapping.ConnectionPointId))
                            {
                                string connectionName = connectionNames[mapping.ConnectionPointId];
                                ParameterDto newParameter = parameter with { Name = connectionName };
                                remainingItems.Add(newParameter);
                            }
                            else
                            {
                                remainingItems.Add(parameter);
                            }
                        }
                    }
                }
            }
            // As in the other overload, function parameters found in neither dictionary are
            // omitted here and are therefore deleted by the update.
            ParameterCollectionDto updateCollection = parameterCollection with { Parameters = remainingItems };
            await _parameterService.Update(updateCollection);
        }

        /// <summary>
        /// Applies the parameter rules to Cmzs, using only function-instance mappings. A
        /// function-typed Cmz absent from mappings is dropped. One owned by instanceId is renamed
        /// when connectionNames names its connection point. Any other function-typed Cmz is kept
        /// unchanged.
        /// </summary>
        private async Task RefreshCmzInStorage(SequenceInfoDto sequenceInfo, Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappings, Dictionary<FunctionConnectionPointId, string> connectionNames, FunctionInstanceId instanceId = default)
        {
            CmzCollectionId operandsCollectionId = sequenceInfo.CmzCollectionId;
            CmzCollectionDto operands = await _cmzService.Get(operandsCollectionId);
            List<CmzDto> remainingItems = new List<CmzDto>();
            foreach (CmzDto operand in operands.Cmzs)
            {
                // Cmzs that are not function-typed are copied through untouched, whatever the
                // mappings contain.
                if (operand.SpecialCmzType != SpecialCmzType.Function)
                {
                    remainingItems.Add(operand);
                }
                else
                {
                    // The Cmz's own Guid is reused as the mapping item id, the same convention as
                    // for parameters.
                    FunctionConnectionPointMappingItemId mappingId = new FunctionConnectionPointMappingItemId(operand.Id.Guid);
                    if (mappings.ContainsKey(mappingId))
                    {
                        FunctionConnectionPointMappingDto mapping = mappings[mappingId];
                        // Unlike the parameter version there is no second dictionary to consult,
                        // so an if/else is enough here.
                        if (!mapping.InstanceId.Equals(instanceId))
                        {
                            remainingItems.Add(operand);
                        }
                        else
                        {
                            if (connectionNames.ContainsKey(mapping.ConnectionPointId))
                            {
                                string connectionName = connectionNames[mapping.ConnectionPointId];
                                CmzDto newOperand = operand with { Name = connectionName };
                                remainingItems.Add(newOperand);
                            }
                            else
                            {
                                remainingItems.Add(operand);
                            }
                        }
                    }
                }
            }
            CmzCollectionDto updateCollection = operands with { Cmzs = remainingItems };
            // Replaces the stored Cmz list with the rebuilt one, which deletes the function Cmzs
            // that were left out.
            await _cmzService.Update(updateCollection);
        }

        

        /// <summary>
        /// Applies the same keep, rename and drop rules to zones, using function-instance mappings.
        /// It then stores the surviving zones and passes their ids on so that the related
        /// zone-operand collection is handled as well.
        /// </summary>
        private async Task RefreshZonesInStorage(SequenceInfoDto sequenceInfo, Dictionary<FunctionConnectionPointMappingItemId, FunctionConnectionPointMappingDto> mappings, Dictionary<FunctionConnectionPointId, string> connectionNames, FunctionInstanceId instanceId = default)
        {
            ZoneCollectionId zoneCollectionId = sequenceInfo.ZoneCollectionId;
            ZoneCollectionDto zoneCollection = await _zoneService.Get(zoneCollectionId);
            List<ZoneDto> remainingItems = new List<ZoneDto>();
            foreach (ZoneDto zone in zoneCollection.Zones)
            {
                // Zones whose SystemZoneType is not Function are always kept.
                if (zone.SystemZoneType != SystemZoneType.Function)
                {
                    remainingItems.Add(zone);
                }
                else
                {
                    FunctionConnectionPointMappingItemId mappingId = new FunctionConnectionPointMappingItemId(zone.Id.Guid);
                    if (mappings.ContainsKey(mappingId))
                    {
                        FunctionConnectionPointMappingDto mapping = mappings[mappingId];
                        if(!mapping.InstanceId.Equals(instanceId))
                        {
                            remainingItems.Add(zone);
                        }
                        else
                        {
                            if (connectionNames.ContainsKey(mapping.ConnectionPointId))
                            { 
                                string connectionName = connectionNames[mapping.ConnectionPointId];
                                ZoneDto newZone = zone with { Name = connectionName };
                                remainingItems.Add(newZone);
                            }
                            else
                            {
                                remainingItems.Add(zone);
                            }
                        }
                    }
                }
            }
            // The rebuilt list goes through ZoneHelper.ReOrderZones before it is stored, so the
            // stored order is whatever that helper returns rather than the loop order.
            ZoneCollectionDto updateCollection = zoneCollection with { Zones = ZoneHelper.ReOrderZones(remainingItems) };
            await _zoneService.Update(updateCollection);

            // Taken from remainingItems, not from the reordered list. Only the set of ids matters
            // for the call that follows, and it includes renamed zones, since renaming keeps the
            // Id.
            List<ZoneId> remainingIds = remainingItems.Select(item => item.Id).ToList();
            ZoneOperandCollectionId zoneOperandCollectionId = sequenceInfo.ZoneOperandCollectionId;
            // Runs only after the zone update has completed, and receives the ids of every zone
            // that survived, so it works against the same set that was just stored.
            await _relatedSequenceItemsService.HandleDeleteOperandsFromRemaining(zoneOperandCollectionId, remainingIds);
        }
    }
}
