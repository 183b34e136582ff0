/*
 * Converts function composition instances and their collections between Dto and entity form in
 * both directions. Each instance Map copies its own fields and hands its receivers to
 * FunctionCompositionReceiverInstanceMapper. It hands its connection point links to
 * FunctionConnectionLinkMapper and converts its connection point mappings with the private
 * overloads further down. Lists are rebuilt element by element in source order, so a round trip
 * keeps order and duplicates. Connection point mappings store no name: the entity side keeps only
 * four id and type fields, and the Dto side is given a fixed name on the way back.
 */
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class FunctionCompositionInstanceMapper
    {
        internal static FunctionCompositionInstanceCollectionEntity Map(FunctionCompositionInstanceCollectionDto from)
        {
            return new FunctionCompositionInstanceCollectionEntity
            {
                Id = from.Id,
                Name = from.Name,
                Instances = Map(from.Instances)
            };
        }
        
        /// <summary>
        /// Entry point for a bare instance list. An empty list maps to an empty list, and a null
        /// one throws when the foreach starts.
        /// </summary>
        internal static List<FunctionCompositionInstanceEntity> Map(IEnumerable<FunctionCompositionInstanceDto> listFrom)
        {
            var itemList = new List<FunctionCompositionInstanceEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// TemplateId is copied as is, so the instance keeps the same template reference; no lookup
        /// of the template happens here.
        /// </summary>
        private static FunctionCompositionInstanceEntity Map(FunctionCompositionInstanceDto from)
        {
            return new FunctionCompositionInstanceEntity
            {
                Id = from.Id,
                TemplateId = from.TemplateId,
                Name = from.Name,
                Description = from.Description,
                Receivers = FunctionCompositionReceiverInstanceMapper.Map(from.Receivers),
                Mappings = Map(from.Mappings),
                ConnectionPointLinks = FunctionConnectionLinkMapper.Map(from.ConnectionPointLinks)
            };
        }
        
        internal static FunctionCompositionInstanceCollectionDto Map(FunctionCompositionInstanceCollectionEntity from)
        {
            return new FunctionCompositionInstanceCollectionDto(from.Name)
            {
                Id = from.Id,
                Instances = Map(from.Instances)
            };
        }

        internal static List<FunctionCompositionInstanceDto> Map(IEnumerable<FunctionCompositionInstanceEntity> listFrom)
        {
            var itemList = new List<FunctionCompositionInstanceDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        private static FunctionCompositionInstanceDto Map(FunctionCompositionInstanceEntity from)
        {
            // The instance name travels only through the constructor argument; the initializer
            // does not set Name.
            return new FunctionCompositionInstanceDto(from.Name)
            {
                Id = from.Id,
                TemplateId = from.TemplateId,
                Description = from.Description,
                Receivers = FunctionCompositionReceiverInstanceMapper.Map(from.Receivers),
                Mappings = Map(from.Mappings),
                ConnectionPointLinks = FunctionConnectionLinkMapper.Map(from.ConnectionPointLinks)
            };
        }

        /// <summary>
        /// Handles the entity-to-Dto direction for mappings. The IEnumerable overload further down
        /// handles Dto-to-entity, and the compiler tells the two apart by their element types.
        /// </summary>
        private static List<FunctionCompositionConnectionPointMappingDto> Map(List<FunctionCompositionConnectionPointMappingEntity> listFrom)
        {
            var itemList = new List<FunctionCompositionConnectionPointMappingDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// The mapping entity has no Name, so whatever name a mapping Dto carries is dropped here.
        /// </summary>
        private static FunctionCompositionConnectionPointMappingEntity Map(FunctionCompositionConnectionPointMappingDto from)
        {
            return new FunctionCompositionConnectionPointMappingEntity
            {
                ConnectionPointId = from.ConnectionPointId,
                MappingItemType = from.MappingItemType,
                MappingItemId = from.MappingItemId,
                InstanceId = from.InstanceId
            };
        }

        private static List<FunctionCompositionConnectionPointMappingEntity> Map(IEnumerable<FunctionCompositionConnectionPointMappingDto> listFrom)
        {
            var itemList = new List<FunctionCompositionConnectionPointMappingEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// Because the entity carries no name, every mapping read back gets this same constant,
        /// passed to the constructor and set again in the initializer. For example, two mappings
        /// saved with different names both return named Connection Point Mapping.
        /// </summary>
        private static FunctionCompositionConnectionPointMappingDto Map(FunctionCompositionConnectionPointMappingEntity from)
        {
            const string name = "Connection Point Mapping";
            return new FunctionCompositionConnectionPointMappingDto(name)
            {
                Name = name,
                ConnectionPointId = from.ConnectionPointId,
                MappingItemType = from.MappingItemType,
                MappingItemId = from.MappingItemId,
                InstanceId = from.InstanceId
            };
        }
    }
}
