/*
 * Record for one zone. The constructor fills every string with empty text and sets no system zone
 * type. It also builds SpecificInfo from the new Id as an In zone. ZoneType is read through
 * SpecificInfo rather than stored.
 */
using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// One zone of a sequence (see <see cref="Storage.File.ZoneEntity"/>). Its kind lives in
/// <see cref="SpecificInfo"/>, which is built with the zone's Id.
/// </summary>
public sealed record ZoneDto : IStorageDto
{
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;

    /// <summary>
    /// Reads through SpecificInfo, so a with-expression that replaces SpecificInfo also changes the
    /// reported zone type.
    /// </summary>
    public ZoneType ZoneType => SpecificInfo.ZoneType;

    public ZoneDto(string name)
    {
        Name = name;
        Id = new ZoneId(Guid.NewGuid());
        Description = string.Empty;
        HmiDisplayText = string.Empty;
        HmiDisplayTextInverted = string.Empty;
        HmiButtonText = string.Empty;
        SystemZoneType = SystemZoneType.None;
        // Uses the Id assigned just above, so this line must come after it. An object initializer
        // that later sets Id leaves SpecificInfo holding the constructor's Id, because init
        // setters run after the constructor.
        SpecificInfo = new ZoneSpecificInfoDto(Id, ZoneType.In);
    }

    public ZoneId Id { get; init; }

    public string Name { get; init; }

    public string Description { get; init; }

    public GroupInfoId Group { get; init; }

    public string HmiDisplayText { get; init; }

    public string HmiDisplayTextInverted { get; init; }

    public bool HmiButton { get; init; }

    public string HmiButtonText { get; init; }

    public bool PairCheck { get; init; }

    public int PairCheckGroup { get; init; }

    public int Lamp { get; init; }

    public int LampPair { get; init; }

    public bool IsSystemZone { get; init; }

    public int ZoneMatrixIndex { get; init; }

    public SystemZoneType SystemZoneType { get; init; }

    public bool Visible { get; init; }

    public ZoneSpecificInfoDto SpecificInfo { get; init; }
}
