/*
 * Holds a fixed catalogue of target-system descriptions, built once through
 * TargetSystemInfoBuilder when the class is first used, and exposes it for listing. Each entry
 * pairs a display name with a hard-coded GUID identifier, a model, a communication type and OPC UA
 * addressing settings (namespace index, base path and divider). The identifier fields feed the
 * list's initialiser, and both accessors read that single shared list.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.TargetSystem.Model;

static class AvailableGarreZaTargetSystems {
    /// <summary>
    /// The identifiers are fixed GUIDs, so each target gets the same id on every run. Static field
    /// initialisers run in declaration order, and these fields come before AvailableTargets; if the
    /// list were declared above them, it would be built from ids still holding their default
    /// values.
    /// </summary>
    private static TargetSystemInfoId BeckhoffTwinCAT3 =
        new TargetSystemInfoId(Guid.Parse("b5a31de1-3f89-448f-b0fb-04febfc1cf49"));

    private static TargetSystemInfoId BeckhoffTwinCAT3OpcUa =
        new TargetSystemInfoId(Guid.Parse("7c773644-2f4e-4072-838c-45087eb549fd"));

    private static TargetSystemInfoId Lenzec520 =
        new TargetSystemInfoId(Guid.Parse("093c6be9-5c68-4d55-ace6-f6f88f03b4e6"));

    private static TargetSystemInfoId BoschctrlXCORE =
        new TargetSystemInfoId(Guid.Parse("e27ad44b-d2e0-45a9-a844-c2fcaae75df3"));

    private static TargetSystemInfoId BoschctrlXCOREvirtual =
        new TargetSystemInfoId(Guid.Parse("6fe86d87-0877-4f75-8dde-e39de53ea0c8"));

    private static TargetSystemInfoId RaspberryPiCoDeSysRTE =
        new TargetSystemInfoId(Guid.Parse("591cf3f5-4213-4597-9433-ff66273f5b28"));

    private static TargetSystemInfoId CoDeSysControlWin =
        new TargetSystemInfoId(Guid.Parse("87d70d1d-db6f-4b01-a2b1-226e663b17c6"));

    private static TargetSystemInfoId CoDeSysControlWin64 =
        new TargetSystemInfoId(Guid.Parse("fdf385ed-67d0-4973-aec4-bb0e15be42cf"));

    private static TargetSystemInfoId KunbusRevPiCore3Plus =
        new TargetSystemInfoId(Guid.Parse("db5fc30c-4523-4079-84a7-9b2f0a339370"));

    private static TargetSystemInfoId KunbusRevPiCore3 =
        new TargetSystemInfoId(Guid.Parse("cba7894d-9ccf-4dc5-a43c-b33f1d50460b"));

    private static TargetSystemInfoId KunbusRevPiCore =
        new TargetSystemInfoId(Guid.Parse("064ddb54-f5e5-4ac4-85ac-d014dd375c2a"));

    private static TargetSystemInfoId
        PLCnextSlAXC = new TargetSystemInfoId(Guid.Parse("d99fc672-a89b-4e8a-b035-103884b97954"));

    private static TargetSystemInfoId
        KebaDU3x0 = new TargetSystemInfoId(Guid.Parse("a1bb6866-3432-401c-8b43-3f876d2218fb"));

    private static TargetSystemInfoId
        Simulated = new TargetSystemInfoId(Guid.Parse("b64b86e9-6861-4ad4-a519-0b4bf7241149"));

    private static TargetSystemInfoId
        Empty = new TargetSystemInfoId(Guid.Parse("8d94a55c-8ee4-4708-8162-b8bbfbc967f3"));

    private static TargetSystemInfoId CustomOpcUa =
        new TargetSystemInfoId(Guid.Parse("90365912-b4da-4bde-a74a-e334b4e14aae"));

    /// <summary>
    /// Entry order here is the order GetAll and GetAllNames report. Entries set only what differs
    /// from the builder defaults: base path plc/app/Application/sym/, divider / and namespace index
    /// 0. Empty clears both path and divider. The ADS Beckhoff entry and Custom OPC UA keep the
    /// default base path. Custom OPC UA also keeps the default divider and index 0. The CODESYS
    /// entries use namespace index 4 and a base path that already ends in a dot, so the prefix and
    /// symbol join without an extra divider.
    /// </summary>
    private static List<TargetSystemInfoDto> AvailableTargets = new List<TargetSystemInfoDto>() {
        // Empty Target
        TargetSystemInfoBuilder.CreateOpcUa("Empty", Empty)
            .SetTargetSystemModel(TargetSystemModel.Empty)
            .SetOpcUaBaseNamespaceIndex(0)
            .SetOpcUaBasePath(string.Empty)
            .SetBaseDivider(string.Empty)
            .Build(),
        // Simulated
        TargetSystemInfoBuilder.CreateOpcUa("Simulated", Simulated)
            .SetTargetSystemModel(TargetSystemModel.Simulated)
            .SetOpcUaBaseNamespaceIndex(0)
            .SetOpcUaBasePath(string.Empty)
            .SetBaseDivider(".")
            .Build(),
        // Beckhoff TwinCAT
        TargetSystemInfoBuilder.CreateAds("Beckhoff TwinCAT 3", BeckhoffTwinCAT3)
            .SetTargetSystemModel(TargetSystemModel.BeckhoffTwinCAT3)
            .SetBaseDivider(".")
            .Build(),
        // Beckhoff TwinCAT OPC UA
        TargetSystemInfoBuilder.CreateOpcUa("Beckhoff TwinCAT 3 OPC UA", BeckhoffTwinCAT3OpcUa)
            .SetTargetSystemModel(TargetSystemModel.BeckhoffTwinCAT3OpcUa)
            .SetOpcUaBaseNamespaceIndex(4)
            .SetOpcUaBasePath(string.Empty)
            .SetBaseDivider(".")
            .Build(),
        // Codesys Win
        TargetSystemInfoBuilder.CreateOpcUa("CODESYS Control Win V3", CoDeSysControlWin)
            .SetTargetSystemModel(TargetSystemModel.CoDeSysControlWin)
            .SetOpcUaBaseNamespaceIndex(4)
            .SetOpcUaBasePath("|var|CODESYS Control Win V3.Application.")
            .SetBaseDivider(".")
            .Build(),
        // Codesys Win 64
        TargetSystemInfoBuilder.CreateOpcUa("CODESYS Control Win V3 x64", CoDeSysControlWin64)
            .SetTargetSystemModel(TargetSystemModel.CoDeSysControlWin64)
            .SetOpcUaBaseNamespaceIndex(4)
            .SetOpcUaBasePath("|var|CODESYS Control Win V3 x64.Application.")
            .SetBaseDivider(".")
            .Build(),
        // Custom OPC UA
        TargetSystemInfoBuilder.CreateOpcUa("Custom Opc Ua", CustomOpcUa)
            .SetTargetSystemModel(TargetSystemModel.Custom)
            .Build(),
    };

    /// <summary>
    /// Returns the shared list itself, not a copy, so a caller that adds, removes or edits entries
    /// changes what every later caller sees.
    /// </summary>
    public static List<TargetSystemInfoDto> GetAll() => AvailableTargets;

    /// <summary>
    /// Copies names into a new list in catalogue order, so the first two are Empty and Simulated.
    /// Names are not deduplicated, so two entries with the same name would both appear.
    /// </summary>
    public static IEnumerable<string> GetAllNames() {
        List<string> result = new List<string>();
        foreach (var t in AvailableTargets) {
            result.Add(t.Name);
        }

        return result;
    }
}
