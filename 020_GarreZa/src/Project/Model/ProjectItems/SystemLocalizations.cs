/*
 * Supplies the built-in interface, status and sequence texts, each under an id that stays the same
 * on every run. Every text appears in three places: a get-only LocalizationId property parsed from
 * a literal GUID, a LocalizationDto in _systemLocalizations that carries that id with a string key
 * and an English default, and a key-to-id pair in _idsPerKey. C# runs static initializers in
 * textual order, so the id properties are set before the list and the dictionary below them read
 * those ids. GetDefaults hands out the shared list itself, so every caller sees, and can change,
 * the same entry objects. Adding a text means editing all three places, because nothing in the
 * code derives one from another.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Project.Model.ProjectItems;

/// <summary>
/// Holds the built-in system texts. Each entry pairs a fixed LocalizationId with a string key and
/// an English default text. Every entry is marked LocalizationType.Internal and starts with no
/// translations. All state lives in static fields that are built once, during type initialization.
/// </summary>
internal static class SystemLocalizations
{
    /// <summary>
    /// Returns the reference held in _systemLocalizations, not a copy, so all callers share one
    /// list and one set of LocalizationDto objects. Adding, removing or editing entries through the
    /// result changes what every later caller of GetDefaults receives. A caller that needs private
    /// changes has to copy the list and its entries first. Type initialization is finished before
    /// this method's first read of the field completes, and any exception raised there, such as a
    /// malformed GUID literal or a duplicate dictionary key, reaches the caller as a
    /// TypeInitializationException.
    /// </summary>
    public static List<LocalizationDto> GetDefaults()
    {
        // Only the reference is copied into the local; result and the field point at the same list
        // object.
        var result = _systemLocalizations;
        // The value is never null here: the field is readonly and its initializer always assigns a
        // new list before any static member can run.
        return result;
    }

    /// <summary>
    /// The GUID is parsed from a fixed literal rather than created with Guid.NewGuid. That gives
    /// the same id on every run, so anything that stores or compares these ids keeps matching
    /// across restarts. Guid.Parse throws FormatException on a malformed literal, which would stop
    /// the whole type from initializing. This id pairs with key m_btExit, whose default text is
    /// Close HMI.
    /// </summary>
    internal static LocalizationId SysbtExit { get; } = new LocalizationId(Guid.Parse("bdbebd27-d6b1-4636-9d16-dce5a9a12c93"));
    /// <summary>
    /// Property names follow the key with a leading m_ dropped and Sys put in front. For example,
    /// key m_vbGlobalReset gives SysvbGlobalReset. Its default text is Reset HMI.
    /// </summary>
    internal static LocalizationId SysvbGlobalReset { get; } = new LocalizationId(Guid.Parse("b4220e08-de8e-4f69-b7ad-6c28a53929db"));
    /// <summary>
    /// Pairs with key m_vbGlobalAutoRelease in both _systemLocalizations and _idsPerKey. The two
    /// places must name this same property, or a lookup by key and a lookup by id will disagree.
    /// </summary>
    internal static LocalizationId SysvbGlobalAutoRelease { get; } = new LocalizationId(Guid.Parse("61637a17-7b2e-4fae-9131-b5e13117fffb"));
    /// <summary>
    /// Pairs with key m_vbGlobalSeqReset. The \n escape in its default text is a real line break,
    /// so the text renders on two lines: Global sequence, then step reset.
    /// </summary>
    internal static LocalizationId SysvbGlobalSeqReset { get; } = new LocalizationId(Guid.Parse("16daaf14-97fe-445c-8c76-17137927ccbf"));
    /// <summary>
    /// The key labelFeatures has no m_ prefix, so the name is simply Sys plus the key. The default
    /// text is Features.
    /// </summary>
    internal static LocalizationId SyslabelFeatures { get; } = new LocalizationId(Guid.Parse("4f4d185f-68c6-48c2-9eb1-3e7b3d20b0f2"));
    /// <summary>
    /// Pairs with key m_btSetValueSnapshots. Its default text holds a line break after Manage
    /// process set, so the text spans two lines.
    /// </summary>
    internal static LocalizationId SysbtSetValueSnapshots { get; } = new LocalizationId(Guid.Parse("67599c3d-40c4-4702-a2d6-79d463b59cf9"));
    /// <summary>
    /// Pairs with key m_btTakeScreenshot, default text Take a screenshot, which is a single line.
    /// </summary>
    internal static LocalizationId SysbtTakeScreenshot { get; } = new LocalizationId(Guid.Parse("24b65472-a89a-4125-a32c-0a7cbf173ac8"));
    /// <summary>
    /// Key labelSettings, without an m_ prefix, default text Settings. Keys are matched exactly, so
    /// labelSettings and any m_-prefixed form would be different keys.
    /// </summary>
    internal static LocalizationId SyslabelSettings { get; } = new LocalizationId(Guid.Parse("2b810d6a-c81a-42ad-9d7b-56f554903b59"));
    /// <summary>
    /// Pairs with key m_btSwitchFullScreen. Its default text breaks after Switch, leaving
    /// Fullscreen Window on the second line.
    /// </summary>
    internal static LocalizationId SysbtSwitchFullScreen { get; } = new LocalizationId(Guid.Parse("402491f0-907e-4485-8ac9-c885d162cad9"));
    /// <summary>
    /// Pairs with key m_btMinimizeApp, default text Minimize HMI.
    /// </summary>
    internal static LocalizationId SysbtMinimizeApp { get; } = new LocalizationId(Guid.Parse("45fc182b-8c91-4fb9-a0f7-541f1adae39f"));
    /// <summary>
    /// Key labelHWZones has no m_ prefix. Its default text is split into Hardware and Zones by a
    /// line break.
    /// </summary>
    internal static LocalizationId SyslabelHWZones { get; } = new LocalizationId(Guid.Parse("ec10347c-7a99-46c6-aa4d-5146ac8df115"));
    /// <summary>
    /// Pairs with key m_lblLoadingStatus, default text Getting ready HMI... with three literal
    /// dots.
    /// </summary>
    internal static LocalizationId SyslblLoadingStatus { get; } = new LocalizationId(Guid.Parse("533de3ab-1ea5-4742-810c-cd7cde81ba4f"));
    /// <summary>
    /// Key VarButtonLampTest has no m_ prefix and starts with a capital letter, and the property
    /// name keeps that casing after Sys. Default text is Lamp test.
    /// </summary>
    internal static LocalizationId SysVarButtonLampTest { get; } = new LocalizationId(Guid.Parse("33b9831a-dbee-4ad9-90ba-36af8876e673"));
    /// <summary>
    /// Pairs with key m_SeqAutoRelease. Its default text starts with a space character, which is
    /// part of the stored value, so an exact comparison against the text has to include it.
    /// </summary>
    internal static LocalizationId SysSeqAutoRelease { get; } = new LocalizationId(Guid.Parse("ec6ba625-8bd6-4d29-915f-1afe275cb0d3"));
    /// <summary>
    /// Pairs with key m_vbStepSingleStepOn. Its default text also begins with a space and has a
    /// line break, giving Single on the first line and Step On on the second.
    /// </summary>
    internal static LocalizationId SysvbStepSingleStepOn { get; } = new LocalizationId(Guid.Parse("2745d781-0e74-4a3b-b397-c96faf8eb30e"));
    /// <summary>
    /// Pairs with key m_vbStepSingle. Like the other step button texts below, its default puts Step
    /// on the first line and the action, here Single, on the second.
    /// </summary>
    internal static LocalizationId SysvbStepSingle { get; } = new LocalizationId(Guid.Parse("fd4ebdba-10b9-4d08-b273-15548f9ea12d"));
    /// <summary>
    /// Pairs with key m_vbStepReset, default text Step and Reset on two lines.
    /// </summary>
    internal static LocalizationId SysvbStepReset { get; } = new LocalizationId(Guid.Parse("5039f4a2-fa0a-4de5-8657-dcdd20eb8462"));
    /// <summary>
    /// Pairs with key m_vbStepIncrement, default text Step and Increment on two lines.
    /// </summary>
    internal static LocalizationId SysvbStepIncrement { get; } = new LocalizationId(Guid.Parse("e2a8ea93-dd1a-4d1b-9304-df95196b8bfe"));
    /// <summary>
    /// Pairs with key m_vbStepDecrement, default text Step and Decrement on two lines.
    /// </summary>
    internal static LocalizationId SysvbStepDecrement { get; } = new LocalizationId(Guid.Parse("070b84f6-610f-4527-a8ce-f862d0ac7c4c"));
    /// <summary>
    /// Pairs with key m_vbStepNextValid. Its default text puts Step on the first line and Next
    /// Valid on the second.
    /// </summary>
    internal static LocalizationId SysvbStepNextValid { get; } = new LocalizationId(Guid.Parse("1ff13705-78d2-431c-91dd-6c3cae6a6cf1"));
    /// <summary>
    /// Pairs with key m_lblSeqPreviousStep, default Previous step. SyslblSeqPreviousStepText is a
    /// separate entry with a different key and text, so the two ids must not be swapped.
    /// </summary>
    internal static LocalizationId SyslblSeqPreviousStep { get; } = new LocalizationId(Guid.Parse("faf1a9d5-32cf-417f-8948-7338d438d8d8"));
    /// <summary>
    /// Pairs with key m_lblSeqActualStep, default Actual step. SyslblActStep has almost the same
    /// text, Actual Step, differing only in case, under a different key and id.
    /// </summary>
    internal static LocalizationId SyslblSeqActualStep { get; } = new LocalizationId(Guid.Parse("57679777-0f60-46a2-8f1b-02f77795b5f8"));
    /// <summary>
    /// Pairs with key m_lblSeqNextStep, default text Next step.
    /// </summary>
    internal static LocalizationId SyslblSeqNextStep { get; } = new LocalizationId(Guid.Parse("f72a96f8-a4b3-48c7-a3e0-0cfdd2702bd1"));
    /// <summary>
    /// Pairs with key m_lblSeqWaitingFor, default text Waiting for.
    /// </summary>
    internal static LocalizationId SyslblSeqWaitingFor { get; } = new LocalizationId(Guid.Parse("36d77f54-a957-4ce3-9cb1-f556432153dc"));
    /// <summary>
    /// Pairs with key m_lblSeqPreviousStepText. Its default is the underscore-wrapped _previous
    /// step_, which differs from the plain Previous step of SyslblSeqPreviousStep.
    /// </summary>
    internal static LocalizationId SyslblSeqPreviousStepText { get; } = new LocalizationId(Guid.Parse("22f4564e-5d33-4a4a-acf5-751131c01498"));
    /// <summary>
    /// Pairs with key m_lblSeqActualStepText, default _actual step_ wrapped in underscores.
    /// </summary>
    internal static LocalizationId SyslblSeqActualStepText { get; } = new LocalizationId(Guid.Parse("cb5b0881-45d5-4d53-936b-fb875f66cca6"));
    /// <summary>
    /// Pairs with key m_lblSeqNextStepText, default _next step_ wrapped in underscores.
    /// </summary>
    internal static LocalizationId SyslblSeqNextStepText { get; } = new LocalizationId(Guid.Parse("d8b38722-41d0-4146-b2b4-437a1fce0795"));
    /// <summary>
    /// Pairs with key m_lblSeqWaitingForText, default _waiting for_ wrapped in underscores.
    /// </summary>
    internal static LocalizationId SyslblSeqWaitingForText { get; } = new LocalizationId(Guid.Parse("5435d47c-5cbf-4202-868c-5aa5f1fcceac"));
    /// <summary>
    /// Pairs with key m_lblManualAutoMode, default manual/automatic mode. This property is declared
    /// before SyslblHwZoneControls, but in the list and the dictionary its entry comes after that
    /// one. GetDefaults yields entries in list order, not in property order.
    /// </summary>
    internal static LocalizationId SyslblManualAutoMode { get; } = new LocalizationId(Guid.Parse("9f7dff5c-c856-480a-84a1-23f1990090aa"));
    /// <summary>
    /// Pairs with key m_lblHwZoneControls, default HwZone Controls. Declaration order among these
    /// properties does not matter, because all of them are initialized before the list and
    /// dictionary initializers run.
    /// </summary>
    internal static LocalizationId SyslblHwZoneControls { get; } = new LocalizationId(Guid.Parse("c4188e88-8c8c-4aeb-a555-441c270a1c12"));
    /// <summary>
    /// Pairs with key m_lblEOCMode. Its default text puts Enable/Disable and EOC mode on separate
    /// lines.
    /// </summary>
    internal static LocalizationId SyslblEOCMode { get; } = new LocalizationId(Guid.Parse("22423228-fdd6-4e4b-ace1-1e5f1dee73e4"));
    /// <summary>
    /// Key m_vbEocMode differs from m_lblEOCMode both in its prefix and in the casing of Eoc. The
    /// dictionary compares keys ordinally and case-sensitively, so the two never collide. Default
    /// text is EOC mode.
    /// </summary>
    internal static LocalizationId SysvbEocMode { get; } = new LocalizationId(Guid.Parse("b33c6823-bbf1-44d7-8211-ab9ac6c30499"));
    /// <summary>
    /// Pairs with key m_lblSafetyFunctionMode, default text Safety Function mode.
    /// </summary>
    internal static LocalizationId SyslblSafetyFunctionMode { get; } = new LocalizationId(Guid.Parse("995893e2-b898-411b-81f6-ad6e8c0699ba"));
    /// <summary>
    /// Pairs with key m_lblAutomaticLamp, default text Automatic Lamp.
    /// </summary>
    internal static LocalizationId SyslblAutomaticLamp { get; } = new LocalizationId(Guid.Parse("9a252b3c-91fa-47b7-9d2a-3433a6d69840"));
    /// <summary>
    /// Pairs with key m_lblSafetyGateLamp, default text Safety Gate Lamp.
    /// </summary>
    internal static LocalizationId SyslblSafetyGateLamp { get; } = new LocalizationId(Guid.Parse("e0738b8d-6cf2-40ca-adca-8d9d8f0f4bd6"));
    /// <summary>
    /// Pairs with key m_lblEmergencyStopLamp, default text Emergency Stop Lamp.
    /// </summary>
    internal static LocalizationId SyslblEmergencyStopLamp { get; } = new LocalizationId(Guid.Parse("a5a62977-cd96-4396-bb77-17fdbcab1c98"));
    /// <summary>
    /// Pairs with key m_lblEOCReachedLamp, default text EOC reached Lamp.
    /// </summary>
    internal static LocalizationId SyslblEOCReachedLamp { get; } = new LocalizationId(Guid.Parse("202dfc44-e961-45c4-8f23-d629fbd28c72"));
    /// <summary>
    /// Pairs with key m_lblHwZoneParameters, default Parameters. SyslblSeqParameters,
    /// SyslblGlobalParameters and SyslblSubPanelParameters carry the same default text, so an entry
    /// can only be told apart by its id or key, never by its text.
    /// </summary>
    internal static LocalizationId SyslblHwZoneParameters { get; } = new LocalizationId(Guid.Parse("a3984cfd-9174-4da0-92af-a4d0c8eeb792"));
    /// <summary>
    /// Pairs with key m_btOverview, default text Overview.
    /// </summary>
    internal static LocalizationId SysbtOverview { get; } = new LocalizationId(Guid.Parse("9c6dda96-bf51-4f35-b639-f20dd03f0fb2"));
    /// <summary>
    /// Pairs with key m_lblAllSeqReadyToStart, default All sequences ready to start. The next entry
    /// differs only in its first word.
    /// </summary>
    internal static LocalizationId SyslblAllSeqReadyToStart { get; } = new LocalizationId(Guid.Parse("5cd7d04d-6026-45ae-be59-dfdaed1006e9"));
    /// <summary>
    /// Pairs with key m_lblAnySeqReadyToStart, default text Any sequences ready to start.
    /// </summary>
    internal static LocalizationId SyslblAnySeqReadyToStart { get; } = new LocalizationId(Guid.Parse("97d90377-9418-407e-8892-314ffb9f6ec3"));
    /// <summary>
    /// Pairs with key m_lblSeqParameters. Its default Parameters is one of four identical texts, so
    /// changing one of those defaults leaves the other three unchanged.
    /// </summary>
    internal static LocalizationId SyslblSeqParameters { get; } = new LocalizationId(Guid.Parse("a8d432b3-5bd6-42d0-b99a-7a6622bc3385"));
    /// <summary>
    /// Pairs with key m_lblSeqManualControls, default Manual Controls. SyslblBackToManualConrols
    /// has a longer text built around the same words.
    /// </summary>
    internal static LocalizationId SyslblSeqManualControls { get; } = new LocalizationId(Guid.Parse("35857c9c-bed2-47be-a7ad-8fd957f457ec"));
    /// <summary>
    /// Pairs with key m_lblSeqStepTimeMonitoring, default text Step Time Monitoring.
    /// </summary>
    internal static LocalizationId SyslblSeqStepTimeMonitoring { get; } = new LocalizationId(Guid.Parse("9eb3729a-3f98-415b-92df-67adf9d444df"));
    /// <summary>
    /// Pairs with key m_lblSeqDiagnose, default text Diagnose.
    /// </summary>
    internal static LocalizationId SyslblSeqDiagnose { get; } = new LocalizationId(Guid.Parse("fa8d79fc-b532-4699-b440-0038371413cb"));
    /// <summary>
    /// Pairs with key m_lblSeqDriver, default text Driver.
    /// </summary>
    internal static LocalizationId SyslblSeqDriver { get; } = new LocalizationId(Guid.Parse("3c7ad8b0-00a7-476e-a140-a5d3b77339d5"));
    /// <summary>
    /// Pairs with key m_lblGlobalParameters, default Parameters, the same text as the other
    /// Parameters entries.
    /// </summary>
    internal static LocalizationId SyslblGlobalParameters { get; } = new LocalizationId(Guid.Parse("bac4666b-2be0-460f-8189-17ef6e48cda8"));
    /// <summary>
    /// The key is spelled m_lblBackToManualConrols, the same way as this property, and key lookups
    /// must use that exact spelling. Default text is Back to Manual Controls.
    /// </summary>
    internal static LocalizationId SyslblBackToManualConrols { get; } = new LocalizationId(Guid.Parse("8c2e7862-da96-4eb9-a5f4-3b108f6c789d"));
    /// <summary>
    /// Pairs with key m_lblSubPanelParameters, default Parameters, the fourth entry with that text.
    /// </summary>
    internal static LocalizationId SyslblSubPanelParameters { get; } = new LocalizationId(Guid.Parse("07e53466-9c13-4c2b-af0f-a46949d8b40b"));
    /// <summary>
    /// Pairs with key m_lblActStep, default Actual Step with a capital S, which differs from the
    /// Actual step of m_lblSeqActualStep.
    /// </summary>
    internal static LocalizationId SyslblActStep { get; } = new LocalizationId(Guid.Parse("13677544-6244-4d64-80c0-09af4bae5fa3"));
    /// <summary>
    /// Pairs with key m_lblHeaderActual, default Actual. It is the first of the header entries that
    /// follow: Actual, Last, Min, Avg, Max and the timeout headers.
    /// </summary>
    internal static LocalizationId SyslblHeaderActual { get; } = new LocalizationId(Guid.Parse("90b12395-9267-4eb2-8487-8d39f4d77f30"));
    /// <summary>
    /// Pairs with key m_lblHeaderLast, default text Last.
    /// </summary>
    internal static LocalizationId SyslblHeaderLast { get; } = new LocalizationId(Guid.Parse("983a56ea-e6ae-4194-97ab-c4425f893c29"));
    /// <summary>
    /// Pairs with key m_lblHeaderMin, default text Min.
    /// </summary>
    internal static LocalizationId SyslblHeaderMin { get; } = new LocalizationId(Guid.Parse("87482186-fca6-42ce-9df3-d6f08cc0ad5c"));
    /// <summary>
    /// Pairs with key m_lblHeaderAvg, default text Avg.
    /// </summary>
    internal static LocalizationId SyslblHeaderAvg { get; } = new LocalizationId(Guid.Parse("ffefad37-645b-43d0-aa04-2bb4003ce60e"));
    /// <summary>
    /// Pairs with key m_lblHeaderMax, default text Max.
    /// </summary>
    internal static LocalizationId SyslblHeaderMax { get; } = new LocalizationId(Guid.Parse("4e562705-0098-47bf-992c-8648e85cab9d"));
    /// <summary>
    /// Pairs with key m_lblHeaderTimeoutCount. Its default splits Timeout and Count over two lines.
    /// </summary>
    internal static LocalizationId SyslblHeaderTimeoutCount { get; } = new LocalizationId(Guid.Parse("4f63f904-8282-4b3c-8b96-1e48f5619e90"));
    /// <summary>
    /// Pairs with key m_lblHeaderTimeout, default Timeout on a single line, unlike the two-line
    /// timeout entries around it.
    /// </summary>
    internal static LocalizationId SyslblHeaderTimeout { get; } = new LocalizationId(Guid.Parse("7aa0496d-6134-4f8d-8a2c-ef3c5edede2e"));
    /// <summary>
    /// Key m_lblTimeoutAdd has no Header part, unlike its neighbours. Its default text is Timeout
    /// and Add on two lines.
    /// </summary>
    internal static LocalizationId SyslblTimeoutAdd { get; } = new LocalizationId(Guid.Parse("70502dc9-287a-4d96-ab7c-8e4f8467c83a"));
    /// <summary>
    /// Pairs with key m_lblHeaderDisableTimeout, default Disable and Timeout on two lines.
    /// </summary>
    internal static LocalizationId SyslblHeaderDisableTimeout { get; } = new LocalizationId(Guid.Parse("04416694-2a0f-4631-9f98-8bd35c0e189a"));
    /// <summary>
    /// Pairs with key SeqInternal001, an error text that names the sequence function block through
    /// a {0} format item. If that text is passed to string.Format with no argument, it throws
    /// FormatException. SeqInternal003 has exactly the same default text.
    /// </summary>
    internal static LocalizationId SysSeqInternal001 { get; } = new LocalizationId(Guid.Parse("02be8d01-8e34-455e-ad9d-ea41f45eb56f"));
    /// <summary>
    /// Pairs with key SeqInternal002, another error text with one {0} format item for the block
    /// name. SeqInternal004 repeats it word for word.
    /// </summary>
    internal static LocalizationId SysSeqInternal002 { get; } = new LocalizationId(Guid.Parse("b7b06a86-aab5-447f-a450-5bda09c49e79"));
    /// <summary>
    /// Key SeqInternal003 has the same default text as SeqInternal001 but its own id. Editing one
    /// default does not change the other.
    /// </summary>
    internal static LocalizationId SysSeqInternal003 { get; } = new LocalizationId(Guid.Parse("8dc18b9e-03b6-439f-8fe0-e17bf463b7c9"));
    /// <summary>
    /// Key SeqInternal004 duplicates the default text of SeqInternal002, including the {0} format
    /// item, under a separate id.
    /// </summary>
    internal static LocalizationId SysSeqInternal004 { get; } = new LocalizationId(Guid.Parse("3d54237c-c5a3-4149-9589-6afa21d3c3a5"));
    /// <summary>
    /// Pairs with key SeqInternal005, whose default has one {0} format item placed before the word
    /// minutes. For example, formatting it with 5 gives a text ending in 5 minutes!.
    /// </summary>
    internal static LocalizationId SysSeqInternal005 { get; } = new LocalizationId(Guid.Parse("cc378158-9699-4b7b-8fa2-0c9b63327eb6"));
    /// <summary>
    /// Pairs with key SeqInternal006, one of several Internal: reserved bit texts. The others are
    /// SeqInternal015 to SeqInternal017.
    /// </summary>
    internal static LocalizationId SysSeqInternal006 { get; } = new LocalizationId(Guid.Parse("bbd2cb6d-9d35-4c44-b32e-a40431e59dcc"));
    /// <summary>
    /// Pairs with key SeqInternal007, default Internal: Manual Operation Complete.
    /// </summary>
    internal static LocalizationId SysSeqInternal007 { get; } = new LocalizationId(Guid.Parse("3ca1f1fd-5dbb-496d-b84a-90ae7f8a967c"));
    /// <summary>
    /// Pairs with key SeqInternal008. Its default ends with the word for followed by a space, so
    /// text appended directly to it stays separated. SeqInternal009 is the same sentence without
    /// that ending.
    /// </summary>
    internal static LocalizationId SysSeqInternal008 { get; } = new LocalizationId(Guid.Parse("2b0855f3-e520-4de0-a080-af7703f083ca"));
    /// <summary>
    /// Pairs with key SeqInternal009, the complete-sentence form of SeqInternal008 with no trailing
    /// for.
    /// </summary>
    internal static LocalizationId SysSeqInternal009 { get; } = new LocalizationId(Guid.Parse("b5039ce8-b394-4185-ace0-a0b958c9c1b3"));
    /// <summary>
    /// Pairs with key SeqInternal010. The single quotes in its default are ordinary characters in
    /// the stored text.
    /// </summary>
    internal static LocalizationId SysSeqInternal010 { get; } = new LocalizationId(Guid.Parse("7dddfec7-2665-4e4b-86c7-fec7e43b4941"));
    /// <summary>
    /// Pairs with key SeqInternal011, whose default mentions the Step Single button in single
    /// quotes and adds a parenthetical about Single Step Mode.
    /// </summary>
    internal static LocalizationId SysSeqInternal011 { get; } = new LocalizationId(Guid.Parse("0337b3ef-e9f1-4f6b-9c62-39ebda54f50d"));
    /// <summary>
    /// Pairs with key SeqInternal012, default Internal: End of Cycle reached.
    /// </summary>
    internal static LocalizationId SysSeqInternal012 { get; } = new LocalizationId(Guid.Parse("3ec5bbde-d6e9-4d95-a585-faa79a16ba22"));
    /// <summary>
    /// Pairs with key SeqInternal013, default Internal: Waiting for Automatic select.
    /// </summary>
    internal static LocalizationId SysSeqInternal013 { get; } = new LocalizationId(Guid.Parse("6ce1737e-d4c2-4458-8dd4-676a8ea3d424"));
    /// <summary>
    /// Pairs with key SeqInternal014, default Internal: Manual Free still selected.
    /// </summary>
    internal static LocalizationId SysSeqInternal014 { get; } = new LocalizationId(Guid.Parse("0f970c36-c80b-4cfb-a807-60b15563dee4"));
    /// <summary>
    /// Pairs with key SeqInternal015, another reserved-bit text. Its number is written with a
    /// leading zero, unlike the one in SeqInternal006.
    /// </summary>
    internal static LocalizationId SysSeqInternal015 { get; } = new LocalizationId(Guid.Parse("5b6a78eb-8e97-4991-8b76-2313fd7a60c4"));
    /// <summary>
    /// Pairs with key SeqInternal016, a reserved-bit text in the same two-digit form.
    /// </summary>
    internal static LocalizationId SysSeqInternal016 { get; } = new LocalizationId(Guid.Parse("f524bf51-49e4-4f3e-97df-34c70bb71d35"));
    /// <summary>
    /// Pairs with key SeqInternal017, the last of the reserved-bit texts.
    /// </summary>
    internal static LocalizationId SysSeqInternal017 { get; } = new LocalizationId(Guid.Parse("6e46393e-8a0f-44a1-a62a-6810c19f12a2"));
    /// <summary>
    /// Pairs with key SeqInternal018, default Internal: Safety Function still selected.
    /// </summary>
    internal static LocalizationId SysSeqInternal018 { get; } = new LocalizationId(Guid.Parse("0a7cf803-3996-403e-a0e0-deb8756f8661"));
    /// <summary>
    /// Pairs with key SeqInternal019. Its default, Bit followed by a colon and a space, ends in
    /// that space so that anything appended to it reads as a separate word.
    /// </summary>
    internal static LocalizationId SysSeqInternal019 { get; } = new LocalizationId(Guid.Parse("75f42ef5-ed9c-4c70-9575-4fec8b9e9c64"));
    /// <summary>
    /// Pairs with key SeqInternal020, default Bit Pair-check followed by a colon and a trailing
    /// space.
    /// </summary>
    internal static LocalizationId SysSeqInternal020 { get; } = new LocalizationId(Guid.Parse("1ce450cf-2672-4d13-b867-8586c69420d1"));
    /// <summary>
    /// Pairs with key SeqInternal021, default Bit stored followed by a colon and a trailing space.
    /// </summary>
    internal static LocalizationId SysSeqInternal021 { get; } = new LocalizationId(Guid.Parse("f061ce67-9430-460c-88dc-e5d0d8a6541c"));
    /// <summary>
    /// Pairs with key SeqInternal022, default Bit Pair-check stored followed by a colon and a
    /// trailing space.
    /// </summary>
    internal static LocalizationId SysSeqInternal022 { get; } = new LocalizationId(Guid.Parse("e5e32f49-f470-4af6-89e5-68094be29e10"));
    /// <summary>
    /// Pairs with key SeqInternal023, the first of the texts that begin with CMZ and a colon.
    /// </summary>
    internal static LocalizationId SysSeqInternal023 { get; } = new LocalizationId(Guid.Parse("e5c38b99-2a64-4b4d-ac18-4fa0e76e082c"));
    /// <summary>
    /// Pairs with key SeqInternal024, another CMZ-prefixed hardware zone fault text.
    /// </summary>
    internal static LocalizationId SysSeqInternal024 { get; } = new LocalizationId(Guid.Parse("8fe06420-26eb-4c2e-acaa-567047443027"));
    /// <summary>
    /// Pairs with key SeqInternal025. Its default is a CMZ-prefixed exception text that names the
    /// aCmz array as it stands.
    /// </summary>
    internal static LocalizationId SysSeqInternal025 { get; } = new LocalizationId(Guid.Parse("fddaac20-1ecf-42fa-af2f-359581c02cf7"));
    /// <summary>
    /// Pairs with key SeqInternal026, whose default is only CMZ and a colon, with no trailing
    /// space, unlike the prefix texts such as SeqInternal019.
    /// </summary>
    internal static LocalizationId SysSeqInternal026 { get; } = new LocalizationId(Guid.Parse("49701a51-8be2-490d-ae75-9675b87aadee"));
    /// <summary>
    /// Pairs with key SeqInternal027, default Time left followed by a colon and a trailing space.
    /// </summary>
    internal static LocalizationId SysSeqInternal027 { get; } = new LocalizationId(Guid.Parse("cd7e618b-c710-4e3b-947e-d97669883778"));
    /// <summary>
    /// Pairs with key SeqInternal028. Its default starts with the same words as SeqInternal027 and
    /// ends with Message, a colon and a space, so appended text follows after the space.
    /// </summary>
    internal static LocalizationId SysSeqInternal028 { get; } = new LocalizationId(Guid.Parse("d6011ca1-8087-4c92-a620-647ee4323055"));
    /// <summary>
    /// Pairs with key SeqInternal029, default [decision] preceded by a colon and a space.
    /// SeqButtonInternal002 holds the bracketed word without that prefix.
    /// </summary>
    internal static LocalizationId SysSeqInternal029 { get; } = new LocalizationId(Guid.Parse("096373e8-8b5e-45e3-9b09-e90a520a8bf1"));
    /// <summary>
    /// Pairs with key SeqInternal030, default [no text] preceded by a colon and a space.
    /// SeqButtonInternal003 is the same without the prefix.
    /// </summary>
    internal static LocalizationId SysSeqInternal030 { get; } = new LocalizationId(Guid.Parse("ac1d64a0-9bb2-497c-9ddb-928d7be85bd0"));
    /// <summary>
    /// Pairs with key SeqInternal031. Its default ends with an equals sign and a space, and
    /// SeqButtonInternal004 has exactly the same text under another id.
    /// </summary>
    internal static LocalizationId SysSeqInternal031 { get; } = new LocalizationId(Guid.Parse("0c98dfc3-871e-4ff2-91f0-d5e1bcc0fefa"));
    /// <summary>
    /// Pairs with key SeqInternal032, default no steps in this sequence, entirely in lower case.
    /// </summary>
    internal static LocalizationId SysSeqInternal032 { get; } = new LocalizationId(Guid.Parse("845047e4-e755-425d-be61-b8aed2d09b46"));
    /// <summary>
    /// Pairs with key SeqInternal033, the last numbered SeqInternal key. The entries after it use
    /// the HWZoneBase, SeqBase and SeqButton key families.
    /// </summary>
    internal static LocalizationId SysSeqInternal033 { get; } = new LocalizationId(Guid.Parse("d16931e1-2219-4743-b847-64d348cb5194"));
    /// <summary>
    /// Pairs with key HWZoneBaseInternal001. Its default ends with a trailing space after the word
    /// sequence, so a value appended to it is separated from that word.
    /// </summary>
    internal static LocalizationId SysHWZoneBaseInternal001 { get; } = new LocalizationId(Guid.Parse("d7246e67-2ab5-47e5-ad6c-7f1123fedaf8"));
    /// <summary>
    /// Pairs with key SeqBaseInternal001, default Enable time monitoring teach mode.
    /// </summary>
    internal static LocalizationId SysSeqBaseInternal001 { get; } = new LocalizationId(Guid.Parse("f676c873-cea5-495f-a0de-4440b434314d"));
    /// <summary>
    /// Pairs with key SeqBaseInternal002, default Teach Mode.
    /// </summary>
    internal static LocalizationId SysSeqBaseInternal002 { get; } = new LocalizationId(Guid.Parse("5b2e7ea9-dc5e-4ef2-b751-62634773da9e"));
    /// <summary>
    /// Pairs with key SeqButtonInternal001. Its default is Actual step followed by a colon and a
    /// trailing space, which sets it apart from the plain Actual step label of m_lblSeqActualStep.
    /// </summary>
    internal static LocalizationId SysSeqButtonInternal001 { get; } = new LocalizationId(Guid.Parse("d812c164-bde3-44d5-893a-63f5184b9849"));
    /// <summary>
    /// Pairs with key SeqButtonInternal002, default [decision] without the colon prefix carried by
    /// SeqInternal029.
    /// </summary>
    internal static LocalizationId SysSeqButtonInternal002 { get; } = new LocalizationId(Guid.Parse("5f05b5d4-0064-43cc-96cb-24cc856a6f09"));
    /// <summary>
    /// Pairs with key SeqButtonInternal003, default [no text] without the colon prefix carried by
    /// SeqInternal030.
    /// </summary>
    internal static LocalizationId SysSeqButtonInternal003 { get; } = new LocalizationId(Guid.Parse("b642b8f6-5111-4837-a309-1ed010c38c31"));
    /// <summary>
    /// Pairs with key SeqButtonInternal004. This is the last id property, and it must stay above
    /// _systemLocalizations and _idsPerKey: static initializers run top to bottom, so moving the
    /// list above any id property would make that entry read the id before its initializer ran.
    /// </summary>
    internal static LocalizationId SysSeqButtonInternal004 { get; } = new LocalizationId(Guid.Parse("a0da87e2-d143-495e-a6c0-91479ed17f1f"));

    /// <summary>
    /// readonly only stops the field from being reassigned; the list and its entries can still be
    /// changed. Because the field is internal, code in the same assembly can reach it directly as
    /// well as through GetDefaults, and both routes return the same object. Entry order here sets
    /// the order callers see. Each Key must match a key in _idsPerKey, and each Id must be the
    /// property that _idsPerKey maps that key to.
    /// </summary>
    internal static readonly List<LocalizationDto> _systemLocalizations = new()
    {
        new LocalizationDto("")
        {
            // Each entry gets its own new, empty dictionary, so a translation added to one entry
            // never shows up in another. Until something fills these dictionaries,
            // DefaultLocalization holds the only text. In the defaults, \n is a C# escape that
            // becomes a real line break. {0} is a composite format item that needs an argument
            // when passed to string.Format. Several defaults are identical, so entries must be
            // told apart by Key or Id.
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_btExit",
            Id = SysbtExit,
            DefaultLocalization = "Close HMI",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbGlobalReset",
            Id = SysvbGlobalReset,
            DefaultLocalization = "Reset HMI",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbGlobalAutoRelease",
            Id = SysvbGlobalAutoRelease,
            DefaultLocalization = "Global automatic\\nrelease\"",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbGlobalSeqReset",
            Id = SysvbGlobalSeqReset,
            DefaultLocalization = "Global sequence\nstep reset",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "labelFeatures",
            Id = SyslabelFeatures,
            DefaultLocalization = "Features",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_btSetValueSnapshots",
            Id = SysbtSetValueSnapshots,
            DefaultLocalization = "Manage process set\nvalue snapshots",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_btTakeScreenshot",
            Id = SysbtTakeScreenshot,
            DefaultLocalization = "Take a screenshot",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "labelSettings",
            Id = SyslabelSettings,
            DefaultLocalization = "Settings",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_btSwitchFullScreen",
            Id = SysbtSwitchFullScreen,
            DefaultLocalization = "Switch\nFullscreen Window",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_btMinimizeApp",
            Id = SysbtMinimizeApp,
            DefaultLocalization = "Minimize HMI",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "labelHWZones",
            Id = SyslabelHWZones,
            DefaultLocalization = "Hardware\nZones",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblLoadingStatus",
            Id = SyslblLoadingStatus,
            DefaultLocalization = "Getting ready HMI...",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "VarButtonLampTest",
            Id = SysVarButtonLampTest,
            DefaultLocalization = "Lamp test",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_SeqAutoRelease",
            Id = SysSeqAutoRelease,
            DefaultLocalization = " Sequence Automatic Release",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbStepSingleStepOn",
            Id = SysvbStepSingleStepOn,
            DefaultLocalization = " Single\nStep On",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbStepSingle",
            Id = SysvbStepSingle,
            DefaultLocalization = "Step\nSingle",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbStepReset",
            Id = SysvbStepReset,
            DefaultLocalization = "Step\nReset",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbStepIncrement",
            Id = SysvbStepIncrement,
            DefaultLocalization = "Step\nIncrement",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbStepDecrement",
            Id = SysvbStepDecrement,
            DefaultLocalization = "Step\nDecrement",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbStepNextValid",
            Id = SysvbStepNextValid,
            DefaultLocalization = "Step\nNext Valid",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqPreviousStep",
            Id = SyslblSeqPreviousStep,
            DefaultLocalization = "Previous step",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqActualStep",
            Id = SyslblSeqActualStep,
            DefaultLocalization = "Actual step",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqNextStep",
            Id = SyslblSeqNextStep,
            DefaultLocalization = "Next step",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqWaitingFor",
            Id = SyslblSeqWaitingFor,
            DefaultLocalization = "Waiting for",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqPreviousStepText",
            Id = SyslblSeqPreviousStepText,
            DefaultLocalization = "_previous step_",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqActualStepText",
            Id = SyslblSeqActualStepText,
            DefaultLocalization = "_actual step_",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqNextStepText",
            Id = SyslblSeqNextStepText,
            DefaultLocalization = "_next step_",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqWaitingForText",
            Id = SyslblSeqWaitingForText,
            DefaultLocalization = "_waiting for_",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHwZoneControls",
            Id = SyslblHwZoneControls,
            DefaultLocalization = "HwZone Controls",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblManualAutoMode",
            Id = SyslblManualAutoMode,
            DefaultLocalization = "manual/automatic mode",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblEOCMode",
            Id = SyslblEOCMode,
            DefaultLocalization = "Enable/Disable\nEOC mode",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_vbEocMode",
            Id = SysvbEocMode,
            DefaultLocalization = "EOC mode",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSafetyFunctionMode",
            Id = SyslblSafetyFunctionMode,
            DefaultLocalization = "Safety Function mode",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblAutomaticLamp",
            Id = SyslblAutomaticLamp,
            DefaultLocalization = "Automatic Lamp",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSafetyGateLamp",
            Id = SyslblSafetyGateLamp,
            DefaultLocalization = "Safety Gate Lamp",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblEmergencyStopLamp",
            Id = SyslblEmergencyStopLamp,
            DefaultLocalization = "Emergency Stop Lamp",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblEOCReachedLamp",
            Id = SyslblEOCReachedLamp,
            DefaultLocalization = "EOC reached Lamp",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHwZoneParameters",
            Id = SyslblHwZoneParameters,
            DefaultLocalization = "Parameters",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_btOverview",
            Id = SysbtOverview,
            DefaultLocalization = "Overview",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblAllSeqReadyToStart",
            Id = SyslblAllSeqReadyToStart,
            DefaultLocalization = "All sequences ready to start",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblAnySeqReadyToStart",
            Id = SyslblAnySeqReadyToStart,
            DefaultLocalization = "Any sequences ready to start",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqParameters",
            Id = SyslblSeqParameters,
            DefaultLocalization = "Parameters",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqManualControls",
            Id = SyslblSeqManualControls,
            DefaultLocalization = "Manual Controls",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqStepTimeMonitoring",
            Id = SyslblSeqStepTimeMonitoring,
            DefaultLocalization = "Step Time Monitoring",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqDiagnose",
            Id = SyslblSeqDiagnose,
            DefaultLocalization = "Diagnose",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSeqDriver",
            Id = SyslblSeqDriver,
            DefaultLocalization = "Driver",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblGlobalParameters",
            Id = SyslblGlobalParameters,
            DefaultLocalization = "Parameters",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblBackToManualConrols",
            Id = SyslblBackToManualConrols,
            DefaultLocalization = "Back to Manual Controls",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblSubPanelParameters",
            Id = SyslblSubPanelParameters,
            DefaultLocalization = "Parameters",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblActStep",
            Id = SyslblActStep,
            DefaultLocalization = "Actual Step",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHeaderActual",
            Id = SyslblHeaderActual,
            DefaultLocalization = "Actual",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHeaderLast",
            Id = SyslblHeaderLast,
            DefaultLocalization = "Last",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHeaderMin",
            Id = SyslblHeaderMin,
            DefaultLocalization = "Min",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHeaderAvg",
            Id = SyslblHeaderAvg,
            DefaultLocalization = "Avg",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHeaderMax",
            Id = SyslblHeaderMax,
            DefaultLocalization = "Max",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHeaderTimeoutCount",
            Id = SyslblHeaderTimeoutCount,
            DefaultLocalization = "Timeout\nCount",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHeaderTimeout",
            Id = SyslblHeaderTimeout,
            DefaultLocalization = "Timeout",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblTimeoutAdd",
            Id = SyslblTimeoutAdd,
            DefaultLocalization = "Timeout\nAdd",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "m_lblHeaderDisableTimeout",
            Id = SyslblHeaderDisableTimeout,
            DefaultLocalization = "Disable\nTimeout",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal001",
            Id = SysSeqInternal001,
            DefaultLocalization = "Error while getting local project SEO-file to initialize the sequence control (SequenceFunctionBlockName: {0})!",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal002",
            Id = SysSeqInternal002,
            DefaultLocalization = "Error while getting type BridelorMineSequence from SEO-file to initialize the sequence control (SequenceFunctionBlockName: {0})!",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal003",
            Id = SysSeqInternal003,
            DefaultLocalization = "Error while getting local project SEO-file to initialize the sequence control (SequenceFunctionBlockName: {0})!",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal004",
            Id = SysSeqInternal004,
            DefaultLocalization = "Error while getting type BridelorMineSequence from SEO-file to initialize the sequence control (SequenceFunctionBlockName: {0})!",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal005",
            Id = SysSeqInternal005,
            DefaultLocalization = "DEMO MODE --> Reset Automatic mode in {0} minutes!",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal006",
            Id = SysSeqInternal006,
            DefaultLocalization = "Internal: reserved bit 0",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal007",
            Id = SysSeqInternal007,
            DefaultLocalization = "Internal: Manual Operation Complete",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal008",
            Id = SysSeqInternal008,
            DefaultLocalization = "Internal: Press sequence automatic release or global automatic release for ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal009",
            Id = SysSeqInternal009,
            DefaultLocalization = "Internal: Press sequence automatic release or global automatic release",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal010",
            Id = SysSeqInternal010,
            DefaultLocalization = "Internal: Waiting for 'Automatic Release' pressed",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal011",
            Id = SysSeqInternal011,
            DefaultLocalization = "Internal: Waiting 'Step Single' button pressed (only in Single Step Mode)",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal012",
            Id = SysSeqInternal012,
            DefaultLocalization = "Internal: End of Cycle reached",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal013",
            Id = SysSeqInternal013,
            DefaultLocalization = "Internal: Waiting for Automatic select",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal014",
            Id = SysSeqInternal014,
            DefaultLocalization = "Internal: Manual Free still selected",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal015",
            Id = SysSeqInternal015,
            DefaultLocalization = "Internal: reserved bit 07",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal016",
            Id = SysSeqInternal016,
            DefaultLocalization = "Internal: reserved bit 08",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal017",
            Id = SysSeqInternal017,
            DefaultLocalization = "Internal: reserved bit 09",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal018",
            Id = SysSeqInternal018,
            DefaultLocalization = "Internal: Safety Function still selected",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal019",
            Id = SysSeqInternal019,
            DefaultLocalization = "Bit: ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal020",
            Id = SysSeqInternal020,
            DefaultLocalization = "Bit Pair-check: ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal021",
            Id = SysSeqInternal021,
            DefaultLocalization = "Bit stored: ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal022",
            Id = SysSeqInternal022,
            DefaultLocalization = "Bit Pair-check stored: ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal023",
            Id = SysSeqInternal023,
            DefaultLocalization = "CMZ: Hardware Zone Fatal Fault",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal024",
            Id = SysSeqInternal024,
            DefaultLocalization = "CMZ: Hardware Zone Gate Fortress Fault",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal025",
            Id = SysSeqInternal025,
            DefaultLocalization = "CMZ: Exception while evaluate HwZone Fault Bits in aCmz array!",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal026",
            Id = SysSeqInternal026,
            DefaultLocalization = "CMZ:",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal027",
            Id = SysSeqInternal027,
            DefaultLocalization = "Time left: ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal028",
            Id = SysSeqInternal028,
            DefaultLocalization = "Time left: Error while getting time value! Message: ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal029",
            Id = SysSeqInternal029,
            DefaultLocalization = ": [decision]",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal030",
            Id = SysSeqInternal030,
            DefaultLocalization = ": [no text]",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal031",
            Id = SysSeqInternal031,
            DefaultLocalization = "IndexEx: index value = ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal032",
            Id = SysSeqInternal032,
            DefaultLocalization = "no steps in this sequence",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqInternal033",
            Id = SysSeqInternal033,
            DefaultLocalization = "\"Pair-check",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "HWZoneBaseInternal001",
            Id = SysHWZoneBaseInternal001,
            DefaultLocalization = "Getting ready sequence ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqBaseInternal001",
            Id = SysSeqBaseInternal001,
            DefaultLocalization = "Enable time monitoring teach mode",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqBaseInternal002",
            Id = SysSeqBaseInternal002,
            DefaultLocalization = "Teach Mode",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqButtonInternal001",
            Id = SysSeqButtonInternal001,
            DefaultLocalization = "Actual step: ",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqButtonInternal002",
            Id = SysSeqButtonInternal002,
            DefaultLocalization = "[decision]",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqButtonInternal003",
            Id = SysSeqButtonInternal003,
            DefaultLocalization = "[no text]",
            Type = LocalizationType.Internal,
        },
        new LocalizationDto("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SeqButtonInternal004",
            Id = SysSeqButtonInternal004,
            DefaultLocalization = "IndexEx: index value = ",
            Type = LocalizationType.Internal,
        },
    };

    /// <summary>
    /// Maps each key of _systemLocalizations to the same id property its entry carries, listed in
    /// the same order. Dictionary&lt;string, ...&gt; uses the default ordinal, case-sensitive
    /// string comparer, so a lookup has to match a key's exact casing and spelling. The collection
    /// initializer calls Add, which throws ArgumentException on a duplicate key. That would fail
    /// type initialization and make every member of the class unusable. The field is private and
    /// readonly: the reference is fixed, but the dictionary contents are not frozen.
    /// </summary>
    private static readonly Dictionary<string, LocalizationId> _idsPerKey = new()
    {
        { "m_btExit", SysbtExit },
        { "m_vbGlobalReset", SysvbGlobalReset },
        { "m_vbGlobalAutoRelease", SysvbGlobalAutoRelease },
        { "m_vbGlobalSeqReset", SysvbGlobalSeqReset },
        { "labelFeatures", SyslabelFeatures },
        { "m_btSetValueSnapshots", SysbtSetValueSnapshots },
        { "m_btTakeScreenshot", SysbtTakeScreenshot },
        { "labelSettings", SyslabelSettings },
        { "m_btSwitchFullScreen", SysbtSwitchFullScreen },
        { "m_btMinimizeApp", SysbtMinimizeApp },
        { "labelHWZones", SyslabelHWZones },
        { "m_lblLoadingStatus", SyslblLoadingStatus },
        { "VarButtonLampTest", SysVarButtonLampTest },
        { "m_SeqAutoRelease", SysSeqAutoRelease },
        { "m_vbStepSingleStepOn", SysvbStepSingleStepOn },
        { "m_vbStepSingle", SysvbStepSingle },
        { "m_vbStepReset", SysvbStepReset },
        { "m_vbStepIncrement", SysvbStepIncrement },
        { "m_vbStepDecrement", SysvbStepDecrement },
        { "m_vbStepNextValid", SysvbStepNextValid },
        { "m_lblSeqPreviousStep", SyslblSeqPreviousStep },
        { "m_lblSeqActualStep", SyslblSeqActualStep },
        { "m_lblSeqNextStep", SyslblSeqNextStep },
        { "m_lblSeqWaitingFor", SyslblSeqWaitingFor },
        { "m_lblSeqPreviousStepText", SyslblSeqPreviousStepText },
        { "m_lblSeqActualStepText", SyslblSeqActualStepText },
        { "m_lblSeqNextStepText", SyslblSeqNextStepText },
        { "m_lblSeqWaitingForText", SyslblSeqWaitingForText },
        { "m_lblHwZoneControls", SyslblHwZoneControls },
        { "m_lblManualAutoMode", SyslblManualAutoMode },
        { "m_lblEOCMode", SyslblEOCMode },
        { "m_vbEocMode", SysvbEocMode },
        { "m_lblSafetyFunctionMode", SyslblSafetyFunctionMode },
        { "m_lblAutomaticLamp", SyslblAutomaticLamp },
        { "m_lblSafetyGateLamp", SyslblSafetyGateLamp },
        { "m_lblEmergencyStopLamp", SyslblEmergencyStopLamp },
        { "m_lblEOCReachedLamp", SyslblEOCReachedLamp },
        { "m_lblHwZoneParameters", SyslblHwZoneParameters },
        { "m_btOverview", SysbtOverview },
        { "m_lblAllSeqReadyToStart", SyslblAllSeqReadyToStart },
        { "m_lblAnySeqReadyToStart", SyslblAnySeqReadyToStart },
        { "m_lblSeqParameters", SyslblSeqParameters },
        { "m_lblSeqManualControls", SyslblSeqManualControls },
        { "m_lblSeqStepTimeMonitoring", SyslblSeqStepTimeMonitoring },
        { "m_lblSeqDiagnose", SyslblSeqDiagnose },
        { "m_lblSeqDriver", SyslblSeqDriver },
        { "m_lblGlobalParameters", SyslblGlobalParameters },
        { "m_lblBackToManualConrols", SyslblBackToManualConrols },
        { "m_lblSubPanelParameters", SyslblSubPanelParameters },
        { "m_lblActStep", SyslblActStep },
        { "m_lblHeaderActual", SyslblHeaderActual },
        { "m_lblHeaderLast", SyslblHeaderLast },
        { "m_lblHeaderMin", SyslblHeaderMin },
        { "m_lblHeaderAvg", SyslblHeaderAvg },
        { "m_lblHeaderMax", SyslblHeaderMax },
        { "m_lblHeaderTimeoutCount", SyslblHeaderTimeoutCount },
        { "m_lblHeaderTimeout", SyslblHeaderTimeout },
        { "m_lblTimeoutAdd", SyslblTimeoutAdd },
        { "m_lblHeaderDisableTimeout", SyslblHeaderDisableTimeout },
        { "SeqInternal001", SysSeqInternal001 },
        { "SeqInternal002", SysSeqInternal002 },
        { "SeqInternal003", SysSeqInternal003 },
        { "SeqInternal004", SysSeqInternal004 },
        { "SeqInternal005", SysSeqInternal005 },
        { "SeqInternal006", SysSeqInternal006 },
        { "SeqInternal007", SysSeqInternal007 },
        { "SeqInternal008", SysSeqInternal008 },
        { "SeqInternal009", SysSeqInternal009 },
        { "SeqInternal010", SysSeqInternal010 },
        { "SeqInternal011", SysSeqInternal011 },
        { "SeqInternal012", SysSeqInternal012 },
        { "SeqInternal013", SysSeqInternal013 },
        { "SeqInternal014", SysSeqInternal014 },
        { "SeqInternal015", SysSeqInternal015 },
        { "SeqInternal016", SysSeqInternal016 },
        { "SeqInternal017", SysSeqInternal017 },
        { "SeqInternal018", SysSeqInternal018 },
        { "SeqInternal019", SysSeqInternal019 },
        { "SeqInternal020", SysSeqInternal020 },
        { "SeqInternal021", SysSeqInternal021 },
        { "SeqInternal022", SysSeqInternal022 },
        { "SeqInternal023", SysSeqInternal023 },
        { "SeqInternal024", SysSeqInternal024 },
        { "SeqInternal025", SysSeqInternal025 },
        { "SeqInternal026", SysSeqInternal026 },
        { "SeqInternal027", SysSeqInternal027 },
        { "SeqInternal028", SysSeqInternal028 },
        { "SeqInternal029", SysSeqInternal029 },
        { "SeqInternal030", SysSeqInternal030 },
        { "SeqInternal031", SysSeqInternal031 },
        { "SeqInternal032", SysSeqInternal032 },
        { "SeqInternal033", SysSeqInternal033 },
        { "HWZoneBaseInternal001", SysHWZoneBaseInternal001 },
        { "SeqBaseInternal001", SysSeqBaseInternal001 },
        { "SeqBaseInternal002", SysSeqBaseInternal002 },
        { "SeqButtonInternal001", SysSeqButtonInternal001 },
        { "SeqButtonInternal002", SysSeqButtonInternal002 },
        { "SeqButtonInternal003", SysSeqButtonInternal003 },
        { "SeqButtonInternal004", SysSeqButtonInternal004 },
    };
}
