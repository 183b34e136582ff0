/*
 * Lists the seven fixed function connection point type ids, each built once from a GUID, and
 * exposes them together through GetAll. GetAll returns the same HashSet instance on every call, so
 * any caller that adds or removes ids changes the set for every later caller.
 */
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.WellKnownIds;

public static class WellKnownFunctionConnectionPointTypeId
{
    public static HashSet<FunctionConnectionPointTypeId> GetAll()
    {
        return AllIds;
    }

    public static FunctionConnectionPointTypeId In { get; } =
        new(Guid.Parse("4d47d4ba-5583-4007-801e-fa1cb71f4f36"));

    public static FunctionConnectionPointTypeId Out { get; } =
        new(Guid.Parse("d7797606-18b8-447f-af54-a13df750ebbe"));

    public static FunctionConnectionPointTypeId InOut { get; } =
        new(Guid.Parse("e25f6e72-c6fa-4e71-b81f-f25eec72ac5d"));

    public static FunctionConnectionPointTypeId Cmz { get; } =
        new(Guid.Parse("25e068a2-3bba-471e-bbf1-c18487a57329"));

    public static FunctionConnectionPointTypeId Parameter { get; } =
        new(Guid.Parse("192d025e-db07-4493-a3f4-5611942b7732"));

    public static FunctionConnectionPointTypeId ExternalIo { get; } =
        new(Guid.Parse("d71b0980-fa32-4af0-8775-eb51d8e1edb1"));

    public static FunctionConnectionPointTypeId Local { get; } =
        new(Guid.Parse("2e933012-7999-4f19-a14c-48f6cdc889f0"));

    /// <summary>
    /// This field must stay below the properties. Static initializers run in textual order, so if
    /// it were moved above them it would collect their values before they are assigned.
    /// </summary>
    private static readonly HashSet<FunctionConnectionPointTypeId> AllIds =
    [
        In,
        Out,
        InOut,
        Cmz,
        Parameter,
        ExternalIo,
        Local
    ];
}
