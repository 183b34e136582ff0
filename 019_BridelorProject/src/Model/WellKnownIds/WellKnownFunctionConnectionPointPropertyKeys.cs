/*
 * Defines the property keys a function connection point can carry. Each field pairs a PropertyId
 * built from a fixed GUID with the value type named by the generic argument of PropertyKey.Create
 * and a default value. A first general set is followed by input, parameter, external IO, driver
 * and local sets marked by comments. Text keys default to string.Empty, flags to false, numbers to
 * zero apart from LimitMax, and enum keys to a named member. As static readonly fields, the keys
 * are created once at type initialization and shared by all users.
 */
using Calsavex.Shared.Property;

using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace Bridelor.Project.Model.WellKnownIds;

public static class WellKnownFunctionConnectionPointPropertyKeys
{
    /// <summary>
    /// Every text key in this class, starting here, uses string.Empty rather than null as its
    /// default value.
    /// </summary>
    public static readonly PropertyKey VariableName =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("1d308ea7-2783-484f-845b-12c0df2caaa6")), string.Empty);
    
    public static readonly PropertyKey Description =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("6745b9e8-97c3-459e-a7a7-a90d6cd04e5d")), string.Empty);
    
    public static readonly PropertyKey ZoneGroupName =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("ca553954-de17-4fe1-b865-d4a446e3350b")), string.Empty);

    /// <summary>
    /// Flag keys such as this one are created with Create&lt;bool&gt; and a false default, which
    /// holds for every bool key in the class.
    /// </summary>
    public static readonly PropertyKey CloneToInverted =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("6ef99b49-16cf-49cf-a412-5c7653afdfc1")), false);

    public static readonly PropertyKey HmiButton =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("761cad9f-9b47-4a98-b326-d97144322a0e")), false);

    public static readonly PropertyKey HmiButtonText =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("e9dac10d-e0c9-47ce-8308-cadbc082e4ad")), string.Empty);

    public static readonly PropertyKey CmzTitle =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("e34f74a0-b8c3-4362-931a-bc44da0b94c6")), string.Empty);

    public static readonly PropertyKey HmiDisplayText =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("105a4358-6b77-45cc-8d4a-1d3af61ab697")), string.Empty);

    // Input

    public static readonly PropertyKey HardwareInput =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("e1cea475-82c1-4e4f-9217-3281636c9b22")), string.Empty);

    public static readonly PropertyKey InputDescription =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("5c62cd28-01cd-4408-b1da-a8a20a7165f2")), string.Empty);

    public static readonly PropertyKey InputInverted =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("46a229a4-3d1e-461a-adf6-b1a6e4db793a")), false);

    /// <summary>
    /// Integer keys, here and for PairCheckGroup, DecimalDigits, ErrorDelay and GhostModeDelay, use
    /// Create&lt;int&gt; with 0 as the default; the code attaches no unit to them.
    /// </summary>
    public static readonly PropertyKey InputDelay =
        PropertyKey.Create<int>(new PropertyId(Guid.Parse("e75b1c71-ab63-4ce8-9c9a-8d10bace8cbd")), 0);

    /// <summary>
    /// Enum keys pass the enum type as the generic argument, so the stored value is typed. The
    /// default member here is DriverConnectionInputMode.AnalogValue, which is distinct from the
    /// string-typed AnalogValue key below.
    /// </summary>
    public static readonly PropertyKey InputMode =
        PropertyKey.Create<DriverConnectionInputMode>(
            new PropertyId(Guid.Parse("3ce91c9c-cdfe-4b9d-9f8c-f10c3887675d")),
            DriverConnectionInputMode.AnalogValue);

    public static readonly PropertyKey AnalogParameter =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("3df54214-09d3-4c64-afeb-e8acda066361")), string.Empty);

    /// <summary>
    /// Equals in the default is a member of DriverConnectionAnalogFunction, not the inherited
    /// Equals method. The argument must convert to the enum type fixed by the generic argument,
    /// which a method group cannot do.
    /// </summary>
    public static readonly PropertyKey AnalogFunction =
        PropertyKey.Create<DriverConnectionAnalogFunction>(
            new PropertyId(Guid.Parse("70a4987c-12ed-4c0d-893c-69d14e3a9d95")),
            DriverConnectionAnalogFunction.Equals);

    public static readonly PropertyKey AnalogValue =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("50160ad9-f3f6-46e6-8294-aaaf13a16af3")), string.Empty);

    public static readonly PropertyKey RelatedParameter =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("19b919fc-26d2-429f-8a03-aafdf84e9b49")), string.Empty);

    public static readonly PropertyKey PairCheck =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("b8f01b45-e49f-43e4-adbb-a7a91e152a24")), false);

    public static readonly PropertyKey PairCheckGroup =
        PropertyKey.Create<int>(new PropertyId(Guid.Parse("33841ef4-cb64-4010-b374-7be33dc06dfa")), 0);

    /// <summary>
    /// Enum key storing a FunctionHardwareDirection, defaulting to its None member.
    /// </summary>
    public static readonly PropertyKey Hardware =
        PropertyKey.Create<FunctionHardwareDirection>(new PropertyId(Guid.Parse("865e56a5-6154-4bd2-85f2-34563966c520")), FunctionHardwareDirection.None);

    public static readonly PropertyKey Persistent =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("893ed6a8-7cf7-4ccd-bcd3-59495b28f2ec")), false);
    
    /// <summary>
    /// Inside this class, the bare name ButtonMode in an expression binds to this field, so the
    /// default is written Types.ButtonMode.PushButton. The generic argument is a type context,
    /// where lookup skips fields, so there ButtonMode still names the enum.
    /// </summary>
    public static readonly PropertyKey ButtonMode =
        PropertyKey.Create<ButtonMode>(new PropertyId(Guid.Parse("893ed6a8-7cf7-4ccd-bcd3-59495b28f2ec")), Types.ButtonMode.PushButton);
    
    public static readonly PropertyKey DecimalDigits =
        PropertyKey.Create<int>(new PropertyId(Guid.Parse("f098cebb-7c38-4877-8738-5188e8313f61")), 0);
    
    /// <summary>
    /// The int literal 100 converts implicitly to double because the generic argument fixes the
    /// type. Together with LimitMin's default of 0, the two defaults span 0 to 100.
    /// </summary>
    public static readonly PropertyKey LimitMax =
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("2aaf05d4-91ac-4792-b07b-501386e7d5f4")), 100);
    
    public static readonly PropertyKey LimitMin =
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("047a651d-a186-4760-84c5-6ebbb5ebb013")), 0);
    
    // Parameter

    public static readonly PropertyKey Parameter =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("b7d4caa1-74bc-4336-9a98-7fe94826eaf0")), false);

    /// <summary>
    /// Qualified as Types.ParameterType for the same reason as ButtonMode: in this expression the
    /// bare name would bind to this field, not to the enum.
    /// </summary>
    public static readonly PropertyKey ParameterType =
        PropertyKey.Create<ParameterType>(new PropertyId(Guid.Parse("8a49a77e-d813-412c-a5c8-c07e8730b598")), Types.ParameterType.Input);

    public static readonly PropertyKey Section =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("9445b846-feb1-4d29-8a1a-af426f9e8e2d")), string.Empty);
    
    // External IO

    public static readonly PropertyKey Type =
        PropertyKey.Create<FunctionConnectionType>(
            new PropertyId(Guid.Parse("95ddd3c0-1aaa-4280-b202-427c85469f86")),
            FunctionConnectionType.None);

    public static readonly PropertyKey ZoneName =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("a52f58a7-2da8-4196-9e80-6f6887f29ad1")), string.Empty);

    /// <summary>
    /// Enum key defaulting to FunctionConnectionZoneType.None, sitting beside the ZoneName text key
    /// above.
    /// </summary>
    public static readonly PropertyKey ZoneType =
        PropertyKey.Create<FunctionConnectionZoneType>(
            new PropertyId(Guid.Parse("7227d56d-ebad-4a49-b667-e593b7e3620b")),
            FunctionConnectionZoneType.None);

    public static readonly PropertyKey HardwareOutput =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("36bedf66-3b6c-4511-bc10-09b598d076a8")), string.Empty);

    public static readonly PropertyKey OutputDescription =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("09b7d900-c6af-499b-b987-b55b629ba9d3")), string.Empty);

    public static readonly PropertyKey OutputGroupName =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("2ed57063-a0c3-4866-af4f-e165ac54d4a5")), string.Empty);

    /// <summary>
    /// Unlike InputMode, whose default is an analog member, this enum key defaults to
    /// DriverConnectionOutputMode.Digital.
    /// </summary>
    public static readonly PropertyKey OutputMode =
        PropertyKey.Create<DriverConnectionOutputMode>(
            new PropertyId(Guid.Parse("09538ddd-5e50-4bb2-821f-46eae2919970")),
            DriverConnectionOutputMode.Digital);

    // Driver

    public static readonly PropertyKey KeepAlive =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("24b56620-1bef-4910-a73f-a6ed01ee1a31")), false);

    public static readonly PropertyKey AutoReset =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("17491776-0d0d-4906-b3d3-205bc9e309e0")), false);

    public static readonly PropertyKey Cmz =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("9be37609-fd63-494e-8765-ff33fa6f6199")), false);

    public static readonly PropertyKey DeclarationAsInput =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("2b300bac-32e5-48e3-97a9-3957d68c39a9")), false);

    public static readonly PropertyKey DisableAuto =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("58d8f1e9-d3a9-4ed2-8144-e8b4c80bf52a")), false);

    public static readonly PropertyKey ErrorDelay =
        PropertyKey.Create<int>(new PropertyId(Guid.Parse("d695ca17-4545-4ca5-bc31-f9032ea78bfa")), 0);

    public static readonly PropertyKey Inverted =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("c9f7eb59-e0ab-4dd9-9041-093379440e15")), false);

    /// <summary>
    /// Enum key typed with DriverConnectionInputInterface; like the other None-defaulted enum keys
    /// in this class, its default is the None member.
    /// </summary>
    public static readonly PropertyKey Interface =
        PropertyKey.Create<DriverConnectionInputInterface>(
            new PropertyId(Guid.Parse("4470c9ce-3cd1-4e49-90a2-e4c5ee47118d")),
            DriverConnectionInputInterface.None);

    /// <summary>
    /// VariableNameIn and VariableNameOut are distinct keys with their own PropertyIds, separate
    /// from VariableName at the top of the class.
    /// </summary>
    public static readonly PropertyKey VariableNameIn =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("208b87e0-2b0a-472b-aa25-7e9ea5c86560")), string.Empty);

    public static readonly PropertyKey VariableNameOut =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("4a62a32f-a70b-48ab-8d2e-e33d27ce79f8")), string.Empty);

    // Local

    public static readonly PropertyKey HardwareIo =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("a94267af-81c8-4262-9780-5a82522c4738")), false);

    public static readonly PropertyKey GhostMode =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("02e5f7d8-7194-420f-a6dc-c8d0221c0980")), false);

    public static readonly PropertyKey GhostModeDelay =
        PropertyKey.Create<int>(new PropertyId(Guid.Parse("556dd36d-5954-4adc-8012-587e85202c04")), 0);

    public static readonly PropertyKey InitialValue =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("e9b48367-f3a1-4258-991f-1f98ac9f7438")), string.Empty);

    public static readonly PropertyKey ParameterDisable =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("ac7e9d3a-7cd2-4c7d-b50a-e78a0916c7ed")), false);

    public static readonly PropertyKey ParameterHide =
        PropertyKey.Create<bool>(new PropertyId(Guid.Parse("33f564fe-f6dd-4581-a606-780ec6386ac0")), false);

    public static readonly PropertyKey ParameterUnit =
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("395c9128-caed-4755-aa78-f22b74cd2cd1")), string.Empty);

    /// <summary>
    /// Create is called without a type argument here, so the value type is inferred from the
    /// default, a GroupInfoId. This makes it the only key whose value is a model id rather than a
    /// string, bool, number or enum.
    /// </summary>
    public static readonly PropertyKey Group =
        PropertyKey.Create(new PropertyId(Guid.Parse("6df81abf-179a-42a6-a218-de536c228ef6")), new GroupInfoId(Guid.Empty));
}
