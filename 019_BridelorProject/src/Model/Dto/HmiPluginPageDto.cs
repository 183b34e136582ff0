/*
 * Holds a named HMI plugin page whose Code text starts empty. Each construction draws a fresh GUID
 * for its id.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto
{
    public sealed record HmiPluginPageDto : IStorageDto
    {
        IGuidBasedId IDto.Id => Id;

        public HmiPluginPageDto(string name)
        {
            Id   = new HmiPluginPageId(Guid.NewGuid());
            Name = name;

            Code = string.Empty;
        }

        public HmiPluginPageId Id { get; init; }

        public string Name { get; init; }

        public string Code { get; init; }
    }
}
