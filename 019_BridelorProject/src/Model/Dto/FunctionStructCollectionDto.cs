using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Id;
using Calsavex.Shared.Dto;

namespace Bridelor.Project.Model.Dto
{
    /// <summary>
    /// Function struct collection transfer object that contains information about a defined function struct collection.
    /// </summary>
    public sealed record FunctionStructCollectionDto : IStorageDto, IDto
    {
        #region Fields

        /// <inheritdoc cref="IDto.Id"/>
        public FunctionStructCollectionId Id { get; init; }

        /// <inheritdoc cref="IDto.Id"/>
        IGuidBasedId IDto.Id => Id;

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
        public IReadOnlyList<FunctionStructDto> Items { get; init; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The corresponding name.</param>
        public FunctionStructCollectionDto(string name)
        {
            Id = new FunctionStructCollectionId(Guid.NewGuid());
            Name = name;
            // Description starts as a copy of the name, unlike FunctionStructDto, where it starts
            // empty. A null name leaves both Name and Description null.
            Description = name;
            // Exposed as read-only, but the record holds this List. A with copy shares it, and
            // equality compares it by reference.
            Items = new List<FunctionStructDto>();
        }

        #endregion
    }
}
