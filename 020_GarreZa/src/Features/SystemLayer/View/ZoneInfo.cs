using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Features.SystemLayer.View;

/// <summary>
/// A zone as a column of the operand table. OperandMatrixIndex is the column's position, and the
/// index of its value in each row.
/// </summary>
internal class ZoneInfo
{
    public ZoneId ZoneId { get; set; }

    public ZoneType Type { get; set; }

    public SystemZoneType SystemType { get; set; }

    public string HeaderText { get; set; } = string.Empty;

    public bool IsVisible { get; set; } = true;

    public int OperandMatrixIndex { get; set; }

    /// <summary>
    /// The inverted partner of an input, or the input of an inverted zone.
    /// </summary>
    public Maybe<ZoneId> Mapped { get; set; } = Maybe.Nothing<ZoneId>();

    /// <summary>
    /// The output zone an in/out zone extends.
    /// </summary>
    public Maybe<ZoneId> Extension { get; set; } = Maybe.Nothing<ZoneId>();

    public static ZoneInfo Decouple(ZoneInfo zoneInfo) => (ZoneInfo)zoneInfo.MemberwiseClone();
}

/// <summary>
/// One cell of the operand table: the operand of a zone in a step (0 when the zone is not used).
/// </summary>
internal class ZoneValue
{
    public ZoneInfo ZoneInfo { get; set; } = new();

    public int Value { get; set; }

    public string HeaderText { get; set; } = string.Empty;
}
