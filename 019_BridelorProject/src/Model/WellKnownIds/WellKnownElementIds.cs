/*
 * Holds the fixed identifiers of five HMI element types, each built once from a constant GUID
 * string into an HmiElementTypeId, so other code compares element types against these shared
 * values instead of parsing GUIDs itself.
 */
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.WellKnownIds;

public static class WellKnownElementIds
{
    public static HmiElementTypeId Button { get; } =
        new(Guid.Parse("8f49c8b5-02f5-4e98-94f8-d3fe754633c8"));

    public static HmiElementTypeId Label { get; } =
        new(Guid.Parse("b375329b-9782-4cb0-85d9-52f14ff0a292"));

    public static HmiElementTypeId Checkbox { get; } =
        new(Guid.Parse("422c51f9-ab8c-4778-8a79-3abf3ada797e"));

    public static HmiElementTypeId Switch { get; } =
        new(Guid.Parse("ec4199e9-f6a3-4e61-a935-aa922f7178e1"));
    
    public static HmiElementTypeId Gauge { get; } =
        new(Guid.Parse("65383a5c-9f1f-465d-b6d4-ee6ddaf6e0c3"));
}
