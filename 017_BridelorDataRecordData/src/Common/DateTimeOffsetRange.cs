/*
 * Immutable time range offering an inclusive containment test and a duration.
 */
using System;

namespace Bridelor.DataRecord.Data.Common;

public record DateTimeOffsetRange(DateTimeOffset Start, DateTimeOffset End)
{
    /// <summary>
    /// Both endpoints count as inside the range.
    /// </summary>
    public bool Contains(DateTimeOffset value) => value >= Start && value <= End;

    public TimeSpan Duration => End - Start;
}
