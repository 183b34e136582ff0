using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

using Calsavex.Shared;
using Calsavex.Shared.Id;
using Calsavex.Shared.Dto;

namespace Bridelor.Project.Model.Dto
{
    /// <summary>
    /// Function template collection transfer object that contains information about a defined function templates.
    /// </summary>
    public sealed record FunctionTemplateCollectionDto : IStorageDto, IDto
    {
        #region Fields

        /// <inheritdoc cref="IDto.Id"/>
        public FunctionTemplateCollectionId Id { get; init; }

        /// <inheritdoc cref="IDto.Id"/>
        IGuidBasedId IDto.Id => Id;

        /// <summary>
        /// Gets or sets the corresponding function type.
        /// </summary>
        public FunctionType Type { get; init; }

        /// <summary>
        /// Gets or sets the corresponding file name or project name.
        /// </summary>
        public string Name { get; init; }

        /// <summary>
        /// Gets or sets the corresponding description.
        /// </summary>
        public string Description { get; init; }

        /// <summary>
        /// Gets or sets the corresponding function files.
        /// </summary>
        public IReadOnlyList<FunctionTemplateDto> Templates { get; init; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The corresponding name.</param>
        public FunctionTemplateCollectionDto(string name)
        {
            // Type is never assigned here, so it stays default(FunctionType) unless an object
            // initializer sets it.
            Id = new FunctionTemplateCollectionId(Guid.NewGuid());
            Name = name;
            // Description starts as a copy of the name, and a null name leaves both null.
            Description = name;
            // Starts empty, never null. It is read-only through the interface but backed by a List
            // that with copies share and equality compares by reference.
            Templates = new List<FunctionTemplateDto>();
        }
        #endregion
    }
}
