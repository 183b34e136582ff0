/*
 * Converts connection point links between entity and Dto form for both function instances and
 * function composition instances. All overloads here are public, and the list overloads map
 * element by element in source order.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class FunctionConnectionLinkMapper
    {
        public static List<FunctionConnectionLinkDto> 
            Map(List<FunctionConnectionLinkEntity> listFrom)
        {
            var itemList = new List<FunctionConnectionLinkDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// Name reaches the Dto only through the constructor; Id, ConnectionPointId, Description,
        /// LinkType and LinkTarget are copied in the initializer.
        /// </summary>
        public static FunctionConnectionLinkDto Map(FunctionConnectionLinkEntity from)
        {
            return new FunctionConnectionLinkDto(from.Name)
            {
                Id = from.Id,
                ConnectionPointId = from.ConnectionPointId,
                Description = from.Description,
                LinkType = from.LinkType,
                LinkTarget = from.LinkTarget
            };
        }
        
        public static List<FunctionConnectionLinkEntity> 
            Map(IReadOnlyList<FunctionConnectionLinkDto> listFrom)
        {
            var itemList = new List<FunctionConnectionLinkEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// LinkType and LinkTarget are copied unchanged, and no lookup of the target happens here.
        /// </summary>
        public static FunctionConnectionLinkEntity Map(FunctionConnectionLinkDto from)
        {
            return new FunctionConnectionLinkEntity
            {
                Id = from.Id,
                Name = from.Name,
                ConnectionPointId = from.ConnectionPointId,
                Description = from.Description,
                LinkType = from.LinkType,
                LinkTarget = from.LinkTarget
            };
        }
    }
}
