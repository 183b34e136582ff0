/*
 * Describes an HMI as a whole: its name, description, page collections, plugin pages, users and
 * general settings. The constructor assigns a fresh Id, an empty description, empty lists and a
 * settings object, so none of these start out null.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Dto
{
    public sealed record HmiInfoDto : IDto, IStorageDto
    {
        public HmiInfoDto(string name)
        {
            Name = name;
            Id = new HmiInfoId(Guid.NewGuid());
            Description = string.Empty;
            PageCollections = new List<HmiPageCollectionDto>();
            PluginPages = new List<HmiPluginPageDto>();
            Users = new List<HmiUserDto>();
            Settings = new HmiSettingsDto("General HMI Settings");
        }

        /// <summary>
        /// Exposes the typed Id through the shared IDto interface, which sees it only as an
        /// IGuidBasedId.
        /// </summary>
        IGuidBasedId IDto.Id => Id;

        public HmiInfoId Id { get; init; }

        public string Name { get; init; }

        public string Description { get; init; }

        public IReadOnlyList<HmiPageCollectionDto> PageCollections { get; init; }

        public IReadOnlyList<HmiPluginPageDto> PluginPages { get; init; }

        public IReadOnlyList<HmiUserDto> Users { get; init; }

        public HmiSettingsDto Settings { get; init; }
    }
}
