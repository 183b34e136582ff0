/*
 * Converts function compositions and their collection between Dto and entity form in both
 * directions. A collection Map copies its header fields and passes Items to a list overload, which
 * calls the single-item Map for each element in order. Each item copies SourceCode unchanged. It
 * delegates ConnectionPoints to FunctionConnectionPointDefinitionMapper and Receivers to
 * FunctionCompositionReceiverMapper, so those mappers decide how the nested data is rebuilt.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class FunctionCompositionMapper
    {
        internal static FunctionCompositionCollectionEntity Map(FunctionCompositionCollectionDto from)
        {
            return new FunctionCompositionCollectionEntity
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                Items = Map(from.Items)
            };
        }
        
        /// <summary>
        /// The public list overloads take an IReadOnlyList of the source type, so a caller holding
        /// only an IEnumerable must materialise it before calling.
        /// </summary>
        public static List<FunctionCompositionEntity> 
            Map(IReadOnlyList<FunctionCompositionDto> listFrom)
        {
            var itemList = new List<FunctionCompositionEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// SourceCode is stored verbatim; it is not parsed or validated on either path.
        /// </summary>
        internal static FunctionCompositionEntity Map(FunctionCompositionDto from)
        {
            return new FunctionCompositionEntity
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                SourceCode = from.SourceCode,
                ConnectionPoints = FunctionConnectionPointDefinitionMapper.Map(from.ConnectionPoints),
                Receivers = FunctionCompositionReceiverMapper.Map(from.Receivers)
            };
        }
        
        internal static FunctionCompositionCollectionDto Map(FunctionCompositionCollectionEntity from)
        {
            // Name is given to the constructor and also set in the initializer, which runs second
            // and so decides the final value.
            return new FunctionCompositionCollectionDto(from.Name)
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                Items = Map(from.Items)
            };
        }
        
        public static List<FunctionCompositionDto>
            Map(IReadOnlyList<FunctionCompositionEntity> listFrom)
        {
            var itemList = new List<FunctionCompositionDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        internal static FunctionCompositionDto Map(FunctionCompositionEntity from)
        {
            return new FunctionCompositionDto(from.Name)
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                SourceCode = from.SourceCode,
                ConnectionPoints = FunctionConnectionPointDefinitionMapper.Map(from.ConnectionPoints),
                Receivers = FunctionCompositionReceiverMapper.Map(from.Receivers)
            };
        }
    }
}
