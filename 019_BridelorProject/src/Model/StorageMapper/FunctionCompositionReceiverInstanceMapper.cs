/*
 * Converts the receiver instances of function composition instances between entity and Dto form,
 * for calls from FunctionCompositionInstanceMapper. Each list overload creates a new list and maps
 * each element in order, so length and order are kept.
 */
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class FunctionCompositionReceiverInstanceMapper
    {
        /// <summary>
        /// The return type is IReadOnlyList for the Dto side, while the reverse overload returns a
        /// mutable List for the entity.
        /// </summary>
        internal static IReadOnlyList<FunctionCompositionReceiverInstanceDto> Map(List<FunctionCompositionReceiverInstanceEntity> listFrom)
        {
            var itemList = new List<FunctionCompositionReceiverInstanceDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        private static FunctionCompositionReceiverInstanceDto Map(FunctionCompositionReceiverInstanceEntity from)
        {
            // Name goes in through the constructor only, and UsedFunctions is assigned as the
            // entity holds it.
            return new FunctionCompositionReceiverInstanceDto(from.Name)
            {
                Id = from.Id,
                Description = from.Description,
                Type = from.Type,
                FunctionInterface = from.FunctionInterface,
                UsedFunctions = from.UsedFunctions
            };
        }
        
        internal static List<FunctionCompositionReceiverInstanceEntity> Map(IReadOnlyList<FunctionCompositionReceiverInstanceDto> listFrom)
        {
            var itemList = new List<FunctionCompositionReceiverInstanceEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// ToList builds a new list from the sequence the Dto exposes; a null UsedFunctions makes
        /// ToList throw ArgumentNullException.
        /// </summary>
        private static FunctionCompositionReceiverInstanceEntity Map(FunctionCompositionReceiverInstanceDto from)
        {
            return new FunctionCompositionReceiverInstanceEntity
            {
                Name = from.Name,
                Id = from.Id,
                Description = from.Description,
                Type = from.Type,
                FunctionInterface = from.FunctionInterface,
                UsedFunctions = from.UsedFunctions.ToList()
            };
        }
    }
}
