using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Attributes;
using Calsavex.Shared.Dto;

using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto
{
    /// <summary>
    /// CmzDto
    /// </summary>
    [Validate]
    public sealed record CmzDto : IStorageDto
    {
        /// <summary>
        /// CmzDto constructor
        /// </summary>
        /// <param name="name"></param>
        public CmzDto(string name)
        {
            // Every property is required and this constructor does not carry SetsRequiredMembers,
            // so a caller must still list each one in an object initializer, and those values
            // replace the defaults assigned below.
            Name = name;
            // A new Guid on each construction gives every signal its own id, while a copy made
            // with a with expression keeps the source's Id.
            Id = new CmzId(Guid.NewGuid());
            Description = string.Empty;
            VariableName = string.Empty;
            Title = string.Empty;
            DisplayText = string.Empty;
            // A new signal defaults to a PLCopen BOOL of Standard type with no special type.
            PlcOpenType = PlcOpenSimpleDataTypes.BOOL;
            CmzType = CmzType.Standard;
            SpecialCmzType = SpecialCmzType.None;
            // Unlike Id, Group gets no new Guid here and is built from Guid.Empty.
            Group = new GroupInfoId(Guid.Empty);
        }

        /// <summary>
        /// Id
        /// </summary>
        Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;

        /// <summary>
        /// Id
        /// </summary>
        public required CmzId Id { get; init; }

        /// <summary>
        /// Name
        /// </summary>
        public required string Name { get; init; }

        /// <summary>
        /// Description
        /// </summary>
        public required string Description { get; init; }

        /// <summary>
        /// CmzType
        /// </summary>
        public required CmzType CmzType { get; init; }

        /// <summary>
        /// SpecialCmzType
        /// </summary>
        public required SpecialCmzType SpecialCmzType { get; init; }

        /// <summary>
        /// VariableName
        /// </summary>
        public required string VariableName { get; init; }

        /// <summary>
        /// PlcOpenType
        /// </summary>
        public required PlcOpenSimpleDataTypes PlcOpenType { get; init; }

        /// <summary>
        /// Title
        /// </summary>
        public required string Title { get; init; }

        /// <summary>
        /// DisplayText
        /// </summary>
        public required string DisplayText { get; init; }

        /// <summary>
        /// Inverted
        /// </summary>
        public required bool Inverted { get; init; }

        /// <summary>
        /// DeclareAsInput
        /// </summary>
        public required bool DeclareAsInput { get; init; }

        /// <summary>
        /// AutoReset
        /// </summary>
        public required bool AutoReset { get; init; }

        /// <summary>
        /// ErrorDelay
        /// </summary>
        public required int ErrorDelay { get; init; }

        /// <summary>
        /// ParameterMode
        /// </summary>
        public required ParameterMode ParameterMode { get; init; }

        /// <summary>
        /// ConnectedParameter
        /// </summary>
        public required ParameterId ConnectedParameter { get; init; }

        /// <summary>
        /// ParameterWindowLower
        /// </summary>
        public required ParameterId ParameterWindowLower { get; init; }

        /// <summary>
        /// ParameterWindowUpper
        /// </summary>
        public required ParameterId ParameterWindowUpper { get; init; }

        /// <summary>
        /// GroupInfo
        /// </summary>
        public required GroupInfoId Group { get; init; }
    }
}
