/*
 * Defines a function connection point as a storable data object. Description and hardware
 * direction live in the inherited property bag under well-known keys, while name, ids, data type
 * and derived type name are plain properties. Both constructors assign fresh random ids, the BOOL
 * data type and an empty derived name.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

namespace Bridelor.Project.Model.Dto
{
    public sealed class FunctionConnectionPointDefinitionDto : PropertyBagBase,  IStorageDto
    {
        /// <summary>
        /// Hands otherBag to the base property bag, while the plain properties are still set fresh
        /// here.
        /// </summary>
        public FunctionConnectionPointDefinitionDto(string name, IPropertyBag otherBag) : base(otherBag)
        {
			Name = name;
            // New Guids are drawn on each construction, so two objects built with the same name
            // never share Id or Type.
            Id = new FunctionConnectionPointId(Guid.NewGuid());
            Type = new FunctionConnectionPointTypeId(Guid.NewGuid());
            DataType = FunctionConnectionDataTypes.BOOL;
            DataTypeNameDerived = string.Empty;
        }

        public FunctionConnectionPointDefinitionDto(string name) 
        {
            Name = name;
            Id = new FunctionConnectionPointId(Guid.NewGuid());
            Type = new FunctionConnectionPointTypeId(Guid.NewGuid());
            DataType = FunctionConnectionDataTypes.BOOL;
            DataTypeNameDerived = string.Empty;
        }

        /// <summary>
        /// Exposes the typed Id through IDto as IGuidBasedId.
        /// </summary>
        IGuidBasedId IDto.Id => Id;

        public string Name { get; set; }

        public FunctionConnectionPointId Id { get; init; }

        public FunctionConnectionPointTypeId Type { get; init; }

        public string Description 
        {
            get => Get<string>(DescriptionKey);
            set => Set(DescriptionKey, value);
        }

        public FunctionConnectionTypes.FunctionHardwareDirection HardwareDirection
        {
            get => Get<FunctionConnectionTypes.FunctionHardwareDirection>(HardwareDirectionKey);
            set => Set<FunctionConnectionTypes.FunctionHardwareDirection>(HardwareDirectionKey, value);
        }

        public FunctionConnectionDataTypes DataType { get; set; }        

        //This is a summary of what is in the DataType and will help the UI
        public string DataTypeNameDerived { get; set; }
        /// <summary>
        /// These static keys tie Description and HardwareDirection to fixed entries in the shared
        /// bag.
        /// </summary>
        private static PropertyKey DescriptionKey = WellKnownFunctionConnectionPointPropertyKeys.Description;
        private static PropertyKey HardwareDirectionKey = WellKnownFunctionConnectionPointPropertyKeys.Hardware;

    }
}
