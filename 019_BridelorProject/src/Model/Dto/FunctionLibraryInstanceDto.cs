using Calsavex.Shared.Id;
using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto
{
    /// <summary>
    /// Reusable function instance data transfer object.
    /// </summary>
    public sealed record FunctionLibraryInstanceDto : IStorageDto, IDto
    {
        #region Fields

        /// <inheritdoc cref="IDto.Id"/>
        public FunctionLibraryInstanceId Id { get; init; }

        /// <inheritdoc cref="IDto.Id"/>
        IGuidBasedId IDto.Id => Id;

        /// <summary>
        /// The parent template unique identifier.
        /// </summary>
        public FunctionLibraryId TemplateId { get; init; }

        /// <summary>
        /// The instance name.
        /// </summary>
        public string Name { get; init; }

        /// <summary>
        /// The instance description.
        /// </summary>
        public string Description { get; init; }

        /// <summary>
        /// The function version number.
        /// </summary>
        public string LibraryVersion { get; init; } = "1.0.0";

        /// <summary>
        /// Author contact information.
        /// </summary>
        public string Author { get; init; }

        /// <summary>
        /// The unique hash of this version.
        /// </summary>
        public string Hash { get; init; }

        /// <summary>
        /// List of grouped function collection information.
        /// </summary>
        public List<GroupInfoCollectionDto> GroupInfos { get; init; }

        /// <summary>
        /// List of function templates.
        /// </summary>
        public List<FunctionTemplateDto> Templates { get; init; }

        /// <summary>
        /// List of lite function templates.
        /// </summary>
        public List<FunctionTemplateDto> TemplatesLite { get; init; }

        /// <summary>
        /// List of function interfaces.
        /// </summary>
        public List<FunctionInterfaceDto> Interfaces { get; init; }

        /// <summary>
        /// List of function composition.
        /// </summary>
        public List<FunctionCompositionDto> Compositions { get; init; }

        /// <summary>
        /// List of associated structs.
        /// </summary>
        public List<FunctionStructDto> Structs { get; init; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The instance name.</param>
        public FunctionLibraryInstanceDto(string name)
        {
            // Name is stored as given, with no null or empty check.
            Name = name;
            // A new Guid on every call, so two instances built from the same name never compare
            // equal as records.
            Id = new FunctionLibraryInstanceId(Guid.NewGuid());
            // Also a fresh Guid, so it matches no existing library until replaced through an
            // object initializer or a with expression.
            TemplateId = new FunctionLibraryId(Guid.NewGuid());
            // generated
            Description = string.Empty;
            // This overrides the "1.0.0" property initializer, which runs before the constructor
            // body, so LibraryVersion is empty unless an initializer sets it.
            LibraryVersion = string.Empty;
            Author = string.Empty;
            Hash = string.Empty;
            // configured
            GroupInfos = new List<GroupInfoCollectionDto>();
            // Every list starts empty and never null. Record equality compares these lists by
            // reference, and a with copy shares them with its source.
            Interfaces = new List<FunctionInterfaceDto>();
            Compositions = new List<FunctionCompositionDto>();
            Structs = new List<FunctionStructDto>();
            Templates = new List<FunctionTemplateDto>();
            TemplatesLite = new List<FunctionTemplateDto>();
        }
        #endregion
    }
}
