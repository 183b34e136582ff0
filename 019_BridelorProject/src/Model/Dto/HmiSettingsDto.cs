/*
 * Holds named HMI settings, created with a new GUID-based id and an empty description.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto
{
    public sealed record HmiSettingsDto : IStorageDto
    {
        IGuidBasedId IDto.Id => Id;

        public HmiSettingsDto(string name)
        {
            Id   = new HmiSettingsId(Guid.NewGuid());
            Name = name;

            Description               = string.Empty;
            // Newly constructed settings start with this option enabled rather than the bool
            // default of false.
            ShowGlobalSequenceStepReset = true;
        }

        public HmiSettingsId Id { get; init; }

        public string Name { get; init; }

        public string Description { get; init; }

        public bool ShowGlobalSequenceStepReset { get; init; }
    }
}
