using Calsavex.Shared;
using Calsavex.Shared.Id;
using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto
{
    /// <summary>
    /// Function struct object that contains information about a type of struct.
    /// </summary>
    public sealed record FunctionStructDto : IStorageDto, IDto
    {
        #region Fields

        /// <inheritdoc cref="IDto.Id"/>
        public FunctionStructId Id { get; init; }

        /// <inheritdoc cref="IDto.Id"/>
        IGuidBasedId IDto.Id => Id;

        /// <summary>
        /// Gets or sets the corresponding name.
        /// </summary>
        public string Name { get; init; }

        /// <summary>
        /// Gets or sets the corresponding description.
        /// </summary>
        public string Description { get; init; }

        /// <summary>
        /// Gets or sets the variable declaration organization collection.
        /// </summary>
        public IReadOnlyList<VariableDeclarationDto> Variables { get; init; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The corresponding name.</param>
        public FunctionStructDto(string name)
        {
            // Name is stored as given, with no null or empty check.
            Name = name;
            Description = string.Empty;
            // Each construction draws a new Guid, so the same name yields distinct ids and unequal
            // records.
            Id = new FunctionStructId(Guid.NewGuid());
            // Starts empty, never null. Equality and with copies treat it by reference.
            Variables = new List<VariableDeclarationDto>();
        }
        #endregion
    }
}
