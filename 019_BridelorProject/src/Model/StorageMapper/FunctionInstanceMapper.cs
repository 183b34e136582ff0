/*
 * Converts function instances and their collections between entity and Dto form in both
 * directions. An instance copies its Id, Name, Description and TemplateId, converts its connection
 * point mappings with the private overloads here, and hands its connection point links to
 * FunctionConnectionLinkMapper. Collections pass their Instances to list overloads that map each
 * element in source order. Mapping entities hold no name, so all mappings read back share one
 * fixed Dto name.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class FunctionInstanceMapper
    {
        internal static FunctionInstanceDto Map(FunctionInstanceEntity from)
        {
            return new FunctionInstanceDto(from.Name)
            {
                Id = from.Id,
                Description = from.Description,
                TemplateId = from.TemplateId,
                Mappings = Map(from.Mappings),
                ConnectionPointLinks = FunctionConnectionLinkMapper.Map(from.ConnectionPointLinks)
            };
        }
        
        /// <summary>
        /// Handles entity-to-Dto mapping lists; the IEnumerable overload further down goes the
        /// other way and is chosen by element type.
        /// </summary>
        private static List<FunctionConnectionPointMappingDto> Map(List<FunctionConnectionPointMappingEntity> listFrom)
        {
            var itemList = new List<FunctionConnectionPointMappingDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        private static FunctionConnectionPointMappingDto Map(FunctionConnectionPointMappingEntity from)
        {
            // The fixed name goes to the constructor only. Two mappings saved under different
            // names both come back named Connection Point Mapping.
            return new FunctionConnectionPointMappingDto("Connection Point Mapping")
            {
                ConnectionPointId = from.ConnectionPointId,
                MappingItemType = from.MappingItemType,
                MappingItemId = from.MappingItemId,
                InstanceId = from.InstanceId
            };
        }
        
        /// <summary>
        /// Name is taken from the Dto and stored on the instance entity, but not on its mappings.
        /// </summary>
        internal static FunctionInstanceEntity Map(FunctionInstanceDto from)
        {
            return new FunctionInstanceEntity
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                TemplateId = from.TemplateId,
                Mappings = Map(from.Mappings),
                ConnectionPointLinks = FunctionConnectionLinkMapper.Map(from.ConnectionPointLinks)
            };
        }
        
        private static List<FunctionConnectionPointMappingEntity> Map(IEnumerable<FunctionConnectionPointMappingDto> listFrom)
        {
            var itemList = new List<FunctionConnectionPointMappingEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// The Dto mapping name is not copied, because the entity has no field for it here.
        /// </summary>
        private static FunctionConnectionPointMappingEntity Map(FunctionConnectionPointMappingDto from)
        {
            return new FunctionConnectionPointMappingEntity
            {
                ConnectionPointId = from.ConnectionPointId,
                MappingItemType = from.MappingItemType,
                MappingItemId = from.MappingItemId,
                InstanceId = from.InstanceId
            };
        }

        /// <summary>
        /// The collection entity stores Id, Name and Instances; in the reverse collection Map the
        /// name goes to the Dto constructor instead.
        /// </summary>
        internal static FunctionInstanceCollectionEntity Map(FunctionInstanceCollectionDto from)
        {
            return new FunctionInstanceCollectionEntity
            {
                Id = from.Id,
                Name = from.Name,
                Instances = Map(from.Instances)
            };
        }
        
        internal static List<FunctionInstanceEntity> Map(IEnumerable<FunctionInstanceDto> listFrom)
        {
            var itemList = new List<FunctionInstanceEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        internal static FunctionInstanceCollectionDto Map(FunctionInstanceCollectionEntity from)
        {
            return new FunctionInstanceCollectionDto(from.Name)
            {
                Id = from.Id,
                Instances = Map(from.Instances)
            };
        }
        
        /// <summary>
        /// Its List parameter keeps it apart from the IEnumerable overload of FunctionInstanceDto
        /// above, since the element types differ.
        /// </summary>
        internal static List<FunctionInstanceDto> Map(List<FunctionInstanceEntity> listFrom)
        {
            var itemList = new List<FunctionInstanceDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }
    }
}
