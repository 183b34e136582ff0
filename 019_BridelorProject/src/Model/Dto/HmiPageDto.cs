/*
 * Holds one HMI page, created with a new id, an empty description, the default layout type and a
 * content record of the same name.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;

namespace Bridelor.Project.Model.Dto
{
    public sealed record HmiPageDto : IStorageDto
    {
        IGuidBasedId IDto.Id => Id;

        public HmiPageDto(string name)
        {
            Name = name;

            Id          = new HmiPageId(Guid.NewGuid());
            Description = string.Empty;
            EditorType  = LayoutType.Default;
            // Content is named after the page only at construction, so a later with-change of Name
            // leaves the content name as it was.
            Content     = new HmiContentDto(name);
        }

        public string Name { get; init; }

        public HmiPageId Id { get; init; }

        public string Description { get; init; }

        public HmiContentDto Content { get; init; }

        public LayoutType EditorType { get; init; }
    }
}
