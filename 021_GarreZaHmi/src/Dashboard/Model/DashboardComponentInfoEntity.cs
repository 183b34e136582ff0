/*
 * Describes one dashboard component as a record: a Type, an optional parameter dictionary, and
 * row, column and column span placement, identified through the shared IDto contract.
 */
using System;
using System.Collections.Generic;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Dashboard.Model;
public record DashboardComponentInfoEntity : IDashboardComponentInfoEntity, IDto
{
    /// <summary>
    /// Explicit implementation lets IDto callers read the strongly typed Id as the common
    /// interface.
    /// </summary>
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    public DashboardComponentInfoId Id { get; init; }
    public string? Name { get; init; }
    public Type? Type { get; set; }
    public Dictionary<string, object>? Parameters { get; set; }
    public int Row { get; set; }
    public int Column { get; set; }
    public int ColumnSpan { get; set; }
}
