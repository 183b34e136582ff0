/*
 * Declares the property keys that steps can carry. Each static field is made once by
 * PropertyKey.Create from a fixed Guid and a default value; where a generic argument is written,
 * it matches that default. The keys are grouped by step kind: timer, zone, jump, loop, decision,
 * cross-sequence and system step type. They hold either plain values or the ids of steps, zones
 * and parameters. As static readonly fields, they are built once, in declaration order, when the
 * class is first used.
 */
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model;
public static class StepSpecificProperties
{
    /*
     * Timer
     */
    public static readonly PropertyKey TimerName = PropertyKey.Create<string>(new(Guid.Parse("d516fc3e-aae3-4bca-a41d-bb393fbafb98")), string.Empty);
    public static readonly PropertyKey TimerValue = PropertyKey.Create<double>(new(Guid.Parse("3c0a205a-e2c0-4b31-bc91-d416daa30dae")), 0);
    /// <summary>
    /// TimerParameter and TimerZone hold the id of a parameter and of a zone, not values. Like
    /// every id-typed key in this class, their default is an id built from Guid.Empty.
    /// </summary>
    public static readonly PropertyKey TimerParameter = PropertyKey.Create<ParameterId>(new(Guid.Parse("568265f3-2c9b-4d5c-bc43-925128f45412")), new(Guid.Empty));
    public static readonly PropertyKey TimerZone = PropertyKey.Create<ZoneId>(new(Guid.Parse("b52b3ce5-73b7-4a5b-8183-0d6a3b97a1e3")), new(Guid.Empty));

    /*
     * Zones
     */
    public static readonly PropertyKey ZoneDecisionPath1 = PropertyKey.Create<ZoneId>(new(Guid.Parse("4a71344b-8112-441d-9af0-f3e410ffd8fe")), new(Guid.Empty));
    /// <summary>
    /// Each of the two decision paths has a ZoneId key and an Inv partner. ZoneDecisionXor is a
    /// fifth ZoneId key alongside these four.
    /// </summary>
    public static readonly PropertyKey ZoneDecisionPath1Inv = PropertyKey.Create<ZoneId>(new(Guid.Parse("8fb8f6e3-2b6c-4cc8-b536-cfc7a162e54d")), new(Guid.Empty));
    public static readonly PropertyKey ZoneDecisionPath2 = PropertyKey.Create<ZoneId>(new(Guid.Parse("b2881fca-6d99-409a-89ea-552fbe61dba6")), new(Guid.Empty));
    public static readonly PropertyKey ZoneDecisionPath2Inv = PropertyKey.Create<ZoneId>(new(Guid.Parse("d230f5fc-9a21-4add-93af-bb2e27664aa2")), new(Guid.Empty));
    public static readonly PropertyKey ZoneDecisionXor = PropertyKey.Create<ZoneId>(new(Guid.Parse("467559f0-95b9-4f7e-9428-29c969b5c829")), new(Guid.Empty));

    /*
     * Jump Properties
     */
    /// <summary>
    /// In which steps to jump?
    /// </summary>
    public static readonly PropertyKey JumpDestinationAbsolute = PropertyKey.Create<StepId>(new(Guid.Parse("6d633dfe-dbbb-4274-88e5-1c9cf5f6411f")), new(Guid.Empty));
    /// <summary>
    /// JumpDestination and JumpConditionalMainStep are StepId-typed like JumpDestinationAbsolute,
    /// and IsConditionalJumpGroup is a bool that defaults to false. StepConnectionOrder leaves
    /// Jump, JumpAbsolute and Loop connections out of its step numbering.
    /// </summary>
    public static readonly PropertyKey JumpDestination = PropertyKey.Create<StepId>(new(Guid.Parse("b51829e2-b6f1-430e-9581-05dd3d536e05")), new(Guid.Empty));
    public static readonly PropertyKey JumpConditionalMainStep = PropertyKey.Create<StepId>(new(Guid.Parse("b4aeed0a-e388-46f6-a201-ab9b0f82bc84")), new(Guid.Empty));
    public static readonly PropertyKey IsConditionalJumpGroup = PropertyKey.Create<bool>(new(Guid.Parse("59e7ad3c-5c54-43f7-a968-83b16752573a")), default(bool));

    /*
     * Loop Properties
     */
    public static readonly PropertyKey LoopingStep = PropertyKey.Create<StepId>(new(Guid.Parse("53bc8325-95f5-474c-985f-4d0860350b7b")), new(Guid.Empty));
    /// <summary>
    /// Paired with LoopingStep; default(int) makes the default 0.
    /// </summary>
    public static readonly PropertyKey LoopingIterations = PropertyKey.Create<int>(new(Guid.Parse("dfd9412b-9378-42b5-9c3f-67986e5e11e9")), default(int));

    /*
     * Decisions
     * An asking step, if by a condition this or that step should run.
     * Using this some more steps are needed. To hold all steps together and for other reasons,
     * there is also a decsion id, using by all those steps
     */
    public static readonly PropertyKey DecisionId = PropertyKey.Create<Guid>(new(Guid.Parse("184dc266-bb89-4000-8c56-653bcf4086ea")), Guid.Empty);
    /// <summary>
    /// Ctor-Command for a left path between steps, if condition is met.
    /// </summary>
    public static readonly PropertyKey DecisionPath1 = PropertyKey.Create<StepId>(new(Guid.Parse("52961e1e-d3fd-426d-8ebb-da6632f4ce61")), new(Guid.Empty));
    /// <summary>
    /// Ctor-Command for a right path between steps, if condition is met.
    /// </summary>
    public static readonly PropertyKey DecisionPath2 = PropertyKey.Create<StepId>(new(Guid.Parse("9e07a7a5-ba91-4490-ae11-681eabce2470")), new(Guid.Empty));

    /*
     * Other
     */
    public static readonly PropertyKey StepMapped = PropertyKey.Create<StepId>(new(Guid.Parse("61c20e07-ee07-4dae-84bf-b6e9ad067e53")), new(Guid.Empty));

    /*
     * CrossSequence
     * Helps to send a message from one sequence to another sequence.
     */
    public static readonly PropertyKey CrossSequenceConnectedReceiver = PropertyKey.Create<StepId>(new(Guid.Parse("1f704328-86d6-4040-a4ca-78541be9ba7c")), new(Guid.Empty));
    /// <summary>
    /// CrossSequenceName is the only string key in this group; the others hold StepId or ZoneId
    /// values.
    /// </summary>
    public static readonly PropertyKey CrossSequenceName = PropertyKey.Create<string>(new(Guid.Parse("96033318-30b6-499b-b2fe-e6f4c44d5869")), string.Empty);
    /// <summary>
    /// There are two sender step keys, a plain one and a major one, and both are StepId-typed like
    /// the receiver key above.
    /// </summary>
    public static readonly PropertyKey CrossSequenceSenderStepSetter = PropertyKey.Create<StepId>(new(Guid.Parse("58799037-88c4-4b25-86a0-1091b71fdfb1")), new(Guid.Empty));
    public static readonly PropertyKey CrossSequenceMajorSenderStepSetter = PropertyKey.Create<StepId>(new(Guid.Parse("8f63a788-eb62-40fc-a343-772e23d3a83d")), new(Guid.Empty));
    /// <summary>
    /// Four ZoneId keys follow: a getter and a setter each for the sender and the receiver side.
    /// </summary>
    public static readonly PropertyKey ZoneCrossSequenceSenderGetter = PropertyKey.Create<ZoneId>(new(Guid.Parse("0f89294a-5ec2-4459-9b3f-8076b54a7c02")), new(Guid.Empty));
    public static readonly PropertyKey ZoneCrossSequenceSenderSetter = PropertyKey.Create<ZoneId>(new(Guid.Parse("0d737106-8d85-47f2-9b10-ab3d708410d6")), new(Guid.Empty));
    public static readonly PropertyKey ZoneCrossSequenceReceiverGetter = PropertyKey.Create<ZoneId>(new(Guid.Parse("6138b05c-ec47-489a-8358-664286fce268")), new(Guid.Empty));
    public static readonly PropertyKey ZoneCrossSequenceReceiverSetter = PropertyKey.Create<ZoneId>(new(Guid.Parse("63d42bc6-e183-4e28-a4f8-3601c9d6e885")), new(Guid.Empty));

    /*
     * SystemStepType
     */
    public static readonly PropertyKey SystemStepType = PropertyKey.Create(new(Guid.Parse("b776ab97-a3c0-41eb-ac18-b7ed42f1eda3")), Types.SystemStepType.None);

    /// <summary>
    /// Eight int keys follow, xxx1 to xxx8, each with default(int) as its default and no written
    /// type argument, made the same way as SystemStepType. Above, Types.SystemStepType needs its
    /// prefix, because inside this class the bare name refers to the field and not the enum.
    /// </summary>
    public static readonly PropertyKey xxx1 = PropertyKey.Create(new(Guid.Parse("86904b3b-14df-479f-8c34-757938ab0c52")), default(int));
    public static readonly PropertyKey xxx2 = PropertyKey.Create(new(Guid.Parse("8011fcb2-f6b8-4ccb-93a7-14a67b17160c")), default(int));
    public static readonly PropertyKey xxx3 = PropertyKey.Create(new(Guid.Parse("8ffb0f3f-51f7-4aec-97f1-e3bd1fd2c0bf")), default(int));
    public static readonly PropertyKey xxx4 = PropertyKey.Create(new(Guid.Parse("f4f2ae7e-bee2-4c8f-97e8-59230c42dc90")), default(int));
    public static readonly PropertyKey xxx5 = PropertyKey.Create(new(Guid.Parse("79c7b9c8-eaf5-4595-af0f-2fdb44e57b29")), default(int));
    public static readonly PropertyKey xxx6 = PropertyKey.Create(new(Guid.Parse("abd5a850-f120-4f58-a31e-dbb5683787f1")), default(int));
    public static readonly PropertyKey xxx7 = PropertyKey.Create(new(Guid.Parse("dbe198f9-fd43-4532-9094-2120479ccaa7")), default(int));
    public static readonly PropertyKey xxx8 = PropertyKey.Create(new(Guid.Parse("fa46286c-aadf-4084-b6f4-fb33ca0d88b7")), default(int));
}
