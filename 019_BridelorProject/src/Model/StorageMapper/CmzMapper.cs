/*
 * Converts CMZ collections and their CMZ items between the Dto model and the Storage.File entity
 * model, in both directions. A collection-level Map copies its own fields and passes its item list
 * to a list overload. The list overload walks the source in order and calls the per-item Map for
 * each element, so item order and duplicates carry over unchanged. Every call builds a new output
 * list. A null source object or null item list ends in a NullReferenceException, while an empty
 * list gives an empty list.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class CmzMapper
    {
        internal static CmzCollectionEntity Map(CmzCollectionDto from)
        {
            return new CmzCollectionEntity
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                CmzType = from.CmzType,
                Cmzs = Map(from.Cmzs)
            };
        }
        
        /// <summary>
        /// Lets callers convert a bare CMZ list without a collection around it; for example, three
        /// Dtos in give three entities out, in the same order.
        /// </summary>
        internal static List<CmzEntity> Map(IEnumerable<CmzDto> listFrom)
        {
            var itemList = new List<CmzEntity>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        /// <summary>
        /// Copies each listed field one to one. A field added to both CmzDto and CmzEntity is lost
        /// on save and load unless it is added here and in the reverse Map below.
        /// </summary>
        private static CmzEntity Map(CmzDto from)
        {
            return new CmzEntity
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                CmzType = from.CmzType,
                SpecialCmzType = from.SpecialCmzType,
                VariableName = from.VariableName,
                PlcOpenType = from.PlcOpenType,
                Title = from.Title,
                DisplayText = from.DisplayText,
                Inverted = from.Inverted,
                DeclareAsInput = from.DeclareAsInput,
                AutoReset = from.AutoReset,
                ErrorDelay = from.ErrorDelay,
                ParameterMode = from.ParameterMode,
                ConnectedParameter = from.ConnectedParameter,
                ParameterWindowLower = from.ParameterWindowLower,
                ParameterWindowUpper = from.ParameterWindowUpper,
                Group = from.Group
            };
        }
        
        internal static CmzCollectionDto Map(CmzCollectionEntity from)
        {
            // The collection name reaches the Dto only through its constructor argument; the
            // initializer sets Id, Description, CmzType and the item list.
            return new CmzCollectionDto(from.Name)
            {
                Id = from.Id,
                Description = from.Description,
                CmzType = from.CmzType,
                Cmzs = Map(from.Cmzs)
            };
        }
        
        private static List<CmzDto> Map(List<CmzEntity> listFrom)
        {
            var itemList = new List<CmzDto>();
            foreach (var item in listFrom)
            {
                itemList.Add(Map(item));
            }
            return itemList;
        }

        private static CmzDto Map(CmzEntity from)
        {
            // Name is passed to the constructor and then assigned again in the initializer. The
            // initializer runs after the constructor, so the stored name is the value the Dto ends
            // up with.
            return new CmzDto(from.Name)
            {
                Name = from.Name,
                Id = from.Id,
                Description = from.Description,
                CmzType = from.CmzType,
                SpecialCmzType = from.SpecialCmzType,
                VariableName = from.VariableName,
                PlcOpenType = from.PlcOpenType,
                Title = from.Title,
                DisplayText = from.DisplayText,
                Inverted = from.Inverted,
                DeclareAsInput = from.DeclareAsInput,
                AutoReset = from.AutoReset,
                ErrorDelay = from.ErrorDelay,
                ParameterMode = from.ParameterMode,
                ConnectedParameter = from.ConnectedParameter,
                ParameterWindowLower = from.ParameterWindowLower,
                ParameterWindowUpper = from.ParameterWindowUpper,
                Group = from.Group
            };
        }
    }
}
