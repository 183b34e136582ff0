/*
 * Converts function interfaces and their collections between Dto and entity form in both
 * directions. Collection Maps copy Id, Name and Description and pass Items to list overloads. Each
 * interface then hands its ConnectionPoints to FunctionConnectionPointDefinitionMapper. Lists keep
 * their order and length, and each call creates new lists.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class FunctionInterfaceMapper
    {
        internal static FunctionInterfaceCollectionEntity Map(FunctionInterfaceCollectionDto from)
        {
            return new FunctionInterfaceCollectionEntity
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                Items = Map(from.Items)
            };
        }
        
        /// <summary>
        /// Takes an IReadOnlyList; an empty list returns an empty List, and a null one throws when
        /// the loop starts.
        /// </summary>
        public static List<FunctionInterfaceEntity> 
            Map(IReadOnlyList<FunctionInterfaceDto> listFrom)
        {
            var itemList = new List<FunctionInterfaceEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }
        
        /// <summary>
        /// Name is given to the constructor and then set again by the initializer, which runs
        /// afterwards.
        /// </summary>
        internal static FunctionInterfaceCollectionDto Map(FunctionInterfaceCollectionEntity from)
        {
            return new FunctionInterfaceCollectionDto(from.Name)
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                Items = Map(from.Items)
            };
        }
        
        internal static List<FunctionInterfaceDto>
            Map(List<FunctionInterfaceEntity> listFrom)
        {
            var itemList = new List<FunctionInterfaceDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }
        
        /// <summary>
        /// Copies only four fields; ConnectionPoints become new entity objects built by the
        /// definition mapper.
        /// </summary>
        public static FunctionInterfaceEntity
            Map(FunctionInterfaceDto from)
        {
            return new FunctionInterfaceEntity
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                ConnectionPoints = FunctionConnectionPointDefinitionMapper.Map(from.ConnectionPoints)
            };
        }
        
        public static FunctionInterfaceDto
            Map(FunctionInterfaceEntity from)
        {
            return new FunctionInterfaceDto(from.Name)
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                ConnectionPoints = FunctionConnectionPointDefinitionMapper.Map(from.ConnectionPoints)
            };
        }
    }
}
