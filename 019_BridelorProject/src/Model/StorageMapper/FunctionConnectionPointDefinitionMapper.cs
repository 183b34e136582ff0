/*
 * Converts connection point definitions between entity and Dto form for FunctionCompositionMapper
 * and FunctionInterfaceMapper. Only the list overloads are visible outside the class; single items
 * go through private Maps.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class FunctionConnectionPointDefinitionMapper
    {
        internal static List<FunctionConnectionPointDefinitionDto> Map(IEnumerable<FunctionConnectionPointDefinitionEntity> listFrom)
        {
            var itemList = new List<FunctionConnectionPointDefinitionDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// The source entity itself is passed to the Dto constructor together with its name. The
        /// initializer runs after the constructor, so Id, Type, Description, DataType and
        /// DataTypeNameDerived end up with the copied values whatever the constructor set.
        /// </summary>
        private static FunctionConnectionPointDefinitionDto Map(FunctionConnectionPointDefinitionEntity from)
        {
            return new FunctionConnectionPointDefinitionDto(from.Name, from)
            {
                Id = from.Id,
                Type = from.Type,
                Description = from.Description,
                DataType = from.DataType,
                DataTypeNameDerived = from.DataTypeNameDerived
            };
        }

        
        internal static List<FunctionConnectionPointDefinitionEntity> Map(IEnumerable<FunctionConnectionPointDefinitionDto> listFrom)
        {
            var itemList = new List<FunctionConnectionPointDefinitionEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// Uses the same pattern in reverse: the entity constructor receives the Dto, and the
        /// initializer values then take precedence.
        /// </summary>
        private static FunctionConnectionPointDefinitionEntity Map(FunctionConnectionPointDefinitionDto from)
        {
            return new FunctionConnectionPointDefinitionEntity(from.Name, from)
            {
                Id = from.Id,
                Type = from.Type,
                Description = from.Description,
                DataType = from.DataType,
                DataTypeNameDerived = from.DataTypeNameDerived
            };
        }
    }
}
