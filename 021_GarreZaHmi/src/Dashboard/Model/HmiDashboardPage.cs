/*
 * A named dashboard page whose constructor gives it a fresh random id, with an optional settable
 * Code.
 */
using System;

namespace GarreZa.Hmi.Dashboard.Model;
public record HmiDashboardPage
{
    public HmiDashboardPage(string name)
    {
        Id = new HmiDashboardPageId(Guid.NewGuid());
        Name = name;
    }
    public HmiDashboardPageId Id { get; init; }
    public string Name { get; init; }
    public string? Code { get; set; }
}
