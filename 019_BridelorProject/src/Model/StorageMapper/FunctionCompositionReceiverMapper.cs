/*
 * Converts receiver definitions of function compositions between Dto and entity form;
 * FunctionCompositionMapper calls the list overloads for a composition's Receivers. Each receiver
 * copies Id, Name, Description, Type and FunctionInterface field by field, and lists keep their
 * order and length.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class FunctionCompositionReceiverMapper
    {
        internal static List<FunctionCompositionReceiverEntity> 
            Map(IReadOnlyList<FunctionCompositionReceiverDto> listFrom)
        {
            var itemList = new List<FunctionCompositionReceiverEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }
        
        internal static FunctionCompositionReceiverEntity Map(FunctionCompositionReceiverDto from)
        {
            return new FunctionCompositionReceiverEntity()
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                Type = from.Type,
                FunctionInterface = from.FunctionInterface
            };
        }

        /// <summary>
        /// The overloads differ only by parameter type: a List of entities gives Dtos, and an
        /// IReadOnlyList of Dtos gives entities.
        /// </summary>
        internal static IReadOnlyList<FunctionCompositionReceiverDto> 
            Map(List<FunctionCompositionReceiverEntity> listFrom)
        {
            var itemList = new List<FunctionCompositionReceiverDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// Name is set both through the constructor and in the initializer, which runs later and so
        /// decides the final value.
        /// </summary>
        internal static FunctionCompositionReceiverDto Map(FunctionCompositionReceiverEntity from)
        {
            return new FunctionCompositionReceiverDto(from.Name)
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                Type = from.Type,
                FunctionInterface = from.FunctionInterface
            };
        }
    }
}
