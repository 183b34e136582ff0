/*
 * Immutable storage record describing an image. The name-only constructor assigns a fresh random
 * Guid-based id and empty description and filename, while size and image type stay at their
 * defaults unless set with init.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record ImageDescriptionDto : IStorageDto
{
    public ImageDescriptionDto(string name)
    {
        Name = name;
        Id = new(Guid.NewGuid());
        Description = string.Empty;
        Filename = string.Empty;
    }

    /// <summary>
    /// Explicitly implemented so the typed id satisfies the general IDto contract.
    /// </summary>
    IGuidBasedId IDto.Id => Id;

    public ImageDescriptionId Id { get; init; }
    public string Name { get; init; }
    public string Description { get; init; }
    public string Filename { get; init; }
    public int SizeInByte { get; init; }
    public ImageType ImageType { get; init; }
}
