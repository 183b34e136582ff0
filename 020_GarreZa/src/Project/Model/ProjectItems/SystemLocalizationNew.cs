/*
 * Builds a fixed catalog of built-in interface texts. Each entry pairs a constant GUID-based
 * LocalizationId with a string key, an English default text, an empty per-language translation map
 * and the Internal localization type. The ids are static get-only properties, so other code can
 * name a text by a stable identifier, and the list initializer reads those same properties to fill
 * each entry's Id. Static initializers run in declaration order, so every id is assigned before
 * the list is built. GetDefaults hands callers the list stored in the static field.
 */
using System;
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Project.Model.ProjectItems;

/// <summary>
/// A static class, so it is never instantiated. All of its state comes from static initializers
/// that run once, the first time any member is touched. If any Guid.Parse literal below were
/// malformed, the parse would throw during that initialization. The throw would surface as a
/// TypeInitializationException, and every later access to any member of the class would fail the
/// same way for the life of the process.
/// </summary>
internal static class SystemLocalizationNew
{
    /// <summary>
    /// Each id below is a get-only auto-property whose initializer parses its literal once, so
    /// every read returns the same stored value and never parses again. The property name doubles
    /// as the Key string of its list entry; for example, this id sits in the entry keyed
    /// "ActiveOutZones". The list keeps that name-to-key match for every entry, so a renamed
    /// property needs its Key string changed too. A new id also needs its own literal, or two
    /// entries would share one Id.
    /// </summary>
    internal static LocalizationId ActiveOutZones { get; } = new(Guid.Parse("0f3ed7cc-453f-49b9-9f8c-bb100e4b516a"));
    /// <summary>
    /// Actual and ActualStep are separate ids with separate entries. Their default texts are
    /// "Actual" and "Actual Step", so code that wants the shorter label must use this id and not
    /// the step one.
    /// </summary>
    internal static LocalizationId Actual { get; } = new(Guid.Parse("c416578b-e674-4156-af9b-fab3a03c9422"));
    internal static LocalizationId ActualStep { get; } = new(Guid.Parse("9d949186-3b60-40aa-9459-9d57820da201"));
    /// <summary>
    /// AdsPort and AmsNetId keep the casing of their keys in their default texts ("Ads port", "Ams
    /// Net id") rather than writing the abbreviations in capitals. A caller that needs a different
    /// spelling gets it only through a translation added to the entry's map.
    /// </summary>
    internal static LocalizationId AdsPort { get; } = new(Guid.Parse("594ef2ea-b862-4213-9559-8efbb9fdfe20"));
    /// <summary>
    /// AlarmHistory and the two AlarmList ids each have their own entry. History and list texts
    /// therefore stay separately translatable even though all three concern alarms.
    /// </summary>
    internal static LocalizationId AlarmHistory { get; } = new(Guid.Parse("24bfc9fc-cb08-45b0-91f4-76cdca4ef989"));
    /// <summary>
    /// AlarmList and the AlarmList1 id below have the same default text, "Alarm List", but
    /// different GUIDs. A lookup by default text would find two entries, so lookups must go by Id
    /// or Key to get a single match.
    /// </summary>
    internal static LocalizationId AlarmList { get; } = new(Guid.Parse("06224a14-f0e7-4a30-9d97-4e49fc203bc9"));
    internal static LocalizationId AlarmList1 { get; } = new(Guid.Parse("15a94b02-28d6-45b5-b28b-c1792d74d0da"));
    /// <summary>
    /// AllSequencesReadyToStart and AnySequencesReadyToStart are distinct ids whose default texts
    /// differ in the first word ("All" versus "Any"). Swapping the two ids in calling code would
    /// show the wrong condition without any error.
    /// </summary>
    internal static LocalizationId AllSequencesReadyToStart { get; } = new(Guid.Parse("3d8c2c62-93cf-4cea-bd71-345b9c3c661f"));
    internal static LocalizationId AmsNetId { get; } = new(Guid.Parse("af86ab1f-01ba-4d3e-8798-b77339cf1bbe"));
    internal static LocalizationId Analytics { get; } = new(Guid.Parse("fd1cf6dd-12dc-478c-bfe5-990c89415ae1"));
    internal static LocalizationId AnySequencesReadyToStart { get; } = new(Guid.Parse("4143a88a-0fe6-4820-b366-85abcb0f6064"));
    /// <summary>
    /// AuditTrail and AuditTrail1 are two ids with different default texts, so choosing between
    /// them changes the visible wording. They do not share a translation.
    /// </summary>
    internal static LocalizationId AuditTrail { get; } = new(Guid.Parse("7e85ba4a-e197-41ac-918c-4a087bfb4fcc"));
    internal static LocalizationId AuditTrail1 { get; } = new(Guid.Parse("a33eb632-c2d9-418d-bc9c-ca0fc9727079"));
    /// <summary>
    /// This id and the next one select texts that contain a {0} composite-format placeholder.
    /// Filling it with 3 gives "Are you sure you want to delete 3 entries?". The plural and
    /// singular wordings live in separate entries, and the choice between them by count is left to
    /// the caller.
    /// </summary>
    internal static LocalizationId AuditTrailEntriesRemovalConfirmationText { get; } = new(Guid.Parse("f46f9aea-f2a3-4e4d-92ec-b1e3079dbc1d"));
    /// <summary>
    /// The singular counterpart of the entry above, with the same {0} slot. Formatting it with 1
    /// yields "Are you sure you want to delete 1 entry?". A format call that supplies no argument
    /// for {0} throws FormatException.
    /// </summary>
    internal static LocalizationId AuditTrailEntryRemovalConfirmationText { get; } = new(Guid.Parse("274b7e05-0ed4-4af3-8176-188e11290271"));
    /// <summary>
    /// Its entry holds a full sentence, ending with a period, meant for an empty audit-trail grid.
    /// Unlike the short label ids around it, it is not a one- or two-word caption.
    /// </summary>
    internal static LocalizationId AuditTrailGridNoRecordsToDisplay { get; } = new(Guid.Parse("e15e766c-d6a5-46b4-bb54-8fa258a0c985"));
    /// <summary>
    /// Pairs with the two {0} confirmation texts above as the title of the same confirmation. The
    /// title has no placeholder, so it needs no format arguments.
    /// </summary>
    internal static LocalizationId AuditTrailRemovalConfirmationTitle { get; } = new(Guid.Parse("cb00a743-8016-445a-91c5-446d9d9f4974"));
    /// <summary>
    /// AuthenticationInProgress and AuthenticationNotSuccessful give a progress text and a failure
    /// text for the same step. The failure entry's default text ends with an exclamation mark.
    /// </summary>
    internal static LocalizationId AuthenticationInProgress { get; } = new(Guid.Parse("213465f8-86a2-4918-a9ab-97c8b26ea2b8"));
    internal static LocalizationId AuthenticationNotSuccessful { get; } = new(Guid.Parse("c702f4d1-57aa-425e-9767-9c0bdc7fe150"));
    /// <summary>
    /// One of several lamp ids (AutomaticLamp, EmergencyStopLamp, EOCReachedLamp, SafetyGateLamp)
    /// plus LampTest. Each has its own entry, so every lamp caption can be translated
    /// independently.
    /// </summary>
    internal static LocalizationId AutomaticLamp { get; } = new(Guid.Parse("26dc5cf3-c57b-47a7-9354-4acf0bf6a9d4"));
    /// <summary>
    /// AutomaticMode sits apart from the lamp ids, so the mode caption and the lamp caption can be
    /// worded differently in each language.
    /// </summary>
    internal static LocalizationId AutomaticMode { get; } = new(Guid.Parse("df1ccd92-155e-4c49-b3ac-679861fef2c4"));
    /// <summary>
    /// Avg, Max and Min are short statistic labels whose default texts equal their keys exactly. An
    /// untranslated display will show the abbreviation as written here.
    /// </summary>
    internal static LocalizationId Avg { get; } = new(Guid.Parse("2e1d1431-2dba-492e-b5fb-1d3d4a251b74"));
    /// <summary>
    /// BaseDivider, BaseNamespaceIndex and BasePath are three field labels with sentence-case
    /// default texts: only the first word is capitalised, as in "Base namespace index".
    /// </summary>
    internal static LocalizationId BaseDivider { get; } = new(Guid.Parse("774580d7-732b-4bc5-aa0f-ba4537ae042c"));
    internal static LocalizationId BaseNamespaceIndex { get; } = new(Guid.Parse("a58e0c7a-1502-44b8-8f1a-634ce918905e"));
    internal static LocalizationId BasePath { get; } = new(Guid.Parse("ae83ea62-34dd-400c-b181-a93684eedd26"));
    internal static LocalizationId Clear { get; } = new(Guid.Parse("9447c8e5-ebb5-4d64-92fa-77f8fd1c1162"));
    /// <summary>
    /// CloseHmi and MinimizeHmi (further down) follow the same naming. Their default texts keep
    /// "Hmi" in mixed case.
    /// </summary>
    internal static LocalizationId CloseHmi { get; } = new(Guid.Parse("11b1225f-a77e-489f-babd-bc2d14c01738"));
    /// <summary>
    /// Connect, Connected and Disconnected give an action text and two state texts. A status
    /// display needs both state ids to cover either outcome.
    /// </summary>
    internal static LocalizationId Connect { get; } = new(Guid.Parse("e4c49ab3-6e75-4b48-beb9-919d78d63834"));
    internal static LocalizationId Connected { get; } = new(Guid.Parse("3d95d00a-542e-494f-9e2b-7bd6401a649f"));
    /// <summary>
    /// ConnectionType labels a setting rather than a state. It is kept separate from the
    /// Connected/Disconnected texts above.
    /// </summary>
    internal static LocalizationId ConnectionType { get; } = new(Guid.Parse("d0ba8152-ec8d-4db0-8162-ee5e6f5d65f6"));
    internal static LocalizationId Continue { get; } = new(Guid.Parse("5df7de26-def0-4db3-97aa-6ebeca8bccfd"));
    /// <summary>
    /// CurrentStep's default text is "Current step" in sentence case, while NextStep and PrevStep
    /// below use title case ("Next Step", "Prev Step"). The defaults are not uniform in
    /// capitalisation.
    /// </summary>
    internal static LocalizationId CurrentStep { get; } = new(Guid.Parse("f95f1992-0bf6-4999-86de-fdac08092ca2"));
    internal static LocalizationId Dashboard { get; } = new(Guid.Parse("a24a4e25-e58f-4d54-ac9a-16b52977160b"));
    /// <summary>
    /// DataRecords and ProcessValueRecords (further down) are separate entries with title-case
    /// default texts.
    /// </summary>
    internal static LocalizationId DataRecords { get; } = new(Guid.Parse("f84b2725-3be4-4a78-b5e4-c9185f5e6d8d"));
    internal static LocalizationId Date { get; } = new(Guid.Parse("49f691b5-5b40-4aea-997f-9168d2ab0111"));
    internal static LocalizationId Delete { get; } = new(Guid.Parse("d77bf2a1-f34f-447b-b8f9-3ec9883dbce6"));
    internal static LocalizationId DemoMode { get; } = new(Guid.Parse("a5ca5b61-8f1c-4cce-ae7e-df6ae553111b"));
    internal static LocalizationId Description { get; } = new(Guid.Parse("26c37b84-4f7e-4221-a5b8-3f9ccfdf3b38"));
    internal static LocalizationId DeviceId { get; } = new(Guid.Parse("881eb196-562a-4acb-9ee8-d2a599887638"));
    /// <summary>
    /// Diagnose and Diagnose1 both default to "Diagnose" but carry different GUIDs. As with the
    /// AlarmList pair, only the Id or Key tells their entries apart.
    /// </summary>
    internal static LocalizationId Diagnose { get; } = new(Guid.Parse("f3c1be7c-e9b5-4455-bf99-c6abbb02c9e7"));
    internal static LocalizationId Diagnose1 { get; } = new(Guid.Parse("efcf5c3b-ad6e-419a-a32a-47b082dabd60"));
    /// <summary>
    /// DisableTimeout belongs with the Timeout, TimeoutAdd and TimeoutCount ids below. Each is a
    /// separate entry, so each wording is translated on its own.
    /// </summary>
    internal static LocalizationId DisableTimeout { get; } = new(Guid.Parse("877bc88c-7399-4dd6-8dbb-39c6ed43786d"));
    /// <summary>
    /// The Disconnected state text counterpart to Connected above.
    /// </summary>
    internal static LocalizationId Disconnected { get; } = new(Guid.Parse("954e1f87-b2dc-4d1a-94fe-719d6e02944a"));
    /// <summary>
    /// EnableTimeMonitoringTeachMode is declared before Email, so the declarations, and the list
    /// that mirrors them, are not in strict alphabetical order. An entry's position in the list is
    /// not a reliable alphabetical index.
    /// </summary>
    internal static LocalizationId EnableTimeMonitoringTeachMode { get; } = new(Guid.Parse("cc9eabc4-0e90-4f05-b07d-51829d76bca4"));
    internal static LocalizationId Email { get; } = new(Guid.Parse("0cd4d169-7baa-43c9-9ea3-1e63db49312b"));
    internal static LocalizationId EmailPlaceholder { get; } = new(Guid.Parse("548c5ce6-2453-45df-9481-16681a2df1c7"));
    internal static LocalizationId EmergencyStopLamp { get; } = new(Guid.Parse("4065f841-1265-4a17-85c0-3591bd932242"));
    /// <summary>
    /// EOCMode and EOCReachedLamp keep the abbreviation in capitals in their default texts ("EOC
    /// mode", "EOC reached Lamp").
    /// </summary>
    internal static LocalizationId EOCMode { get; } = new(Guid.Parse("7963b091-58c2-4bea-87c4-d05194f3ed15"));
    internal static LocalizationId EOCReachedLamp { get; } = new(Guid.Parse("d44f3d3b-70e3-40f2-aca8-f0ad16ac4cfa"));
    /// <summary>
    /// ErrorDuringOperation gives a general failure sentence, which is separate from the two
    /// ErrorMessage ids that follow.
    /// </summary>
    internal static LocalizationId ErrorDuringOperation { get; } = new(Guid.Parse("f70b602d-4698-42c2-accf-f011b3f82b2d"));
    /// <summary>
    /// ErrorMessageDevelopment and ErrorMessageProduction hold two full sentences for the same
    /// unhandled-error situation. The development wording refers to browser dev tools, and the
    /// production wording says the application may stop responding until reloaded. Picking between
    /// them is up to the caller.
    /// </summary>
    internal static LocalizationId ErrorMessageDevelopment { get; } = new(Guid.Parse("377e536f-5d0e-4a62-be08-3f005a1ccbf7"));
    internal static LocalizationId ErrorMessageProduction { get; } = new(Guid.Parse("86ff831a-4c7e-46e0-b17a-e14d84e4af19"));
    /// <summary>
    /// Export and Features are single-word labels whose default texts equal their keys.
    /// </summary>
    internal static LocalizationId Export { get; } = new(Guid.Parse("08fd74b5-f086-40e7-990a-c2baeda07fb1"));
    internal static LocalizationId Features { get; } = new(Guid.Parse("9f5f96ac-3e63-4220-bc59-9556dc4719c1"));
    /// <summary>
    /// GhostMode, like TeachMode and AutomaticMode, names a mode in title case ("Ghost Mode").
    /// </summary>
    internal static LocalizationId GhostMode { get; } = new(Guid.Parse("95f0e45d-c0bf-407d-a646-22f58e1caf6b"));
    /// <summary>
    /// The three Global ids (automatic release, reset, sequence step reset) are sentence case in
    /// their defaults. The HardwareZone and Sequence release ids below use title case instead.
    /// </summary>
    internal static LocalizationId GlobalAutomaticRelease { get; } = new(Guid.Parse("7437c3ce-ca9e-4941-99fb-6aeecbe1fbc8"));
    internal static LocalizationId GlobalReset { get; } = new(Guid.Parse("39b401ad-de39-410e-b4eb-037c69399324"));
    internal static LocalizationId GlobalSequenceStepReset { get; } = new(Guid.Parse("22a66e99-8bc5-43ad-a301-d7d29939d970"));
    /// <summary>
    /// Groups pairs with Permissions and User further down as separate labels, each with a default
    /// text equal to its key.
    /// </summary>
    internal static LocalizationId Groups { get; } = new(Guid.Parse("3d5bdafd-b4cf-406d-a778-60db8ef126d8"));
    /// <summary>
    /// Four HardwareZone ids follow. HardwareZoneParameter and HardwareZoneParameters are singular
    /// and plural forms with separate entries, so picking the wrong one changes only the visible
    /// wording.
    /// </summary>
    internal static LocalizationId HardwareZoneAutomaticRelease { get; } = new(Guid.Parse("1cbcebeb-6076-4840-8333-0784077cd83b"));
    internal static LocalizationId HardwareZoneParameter { get; } = new(Guid.Parse("a1a69a11-3526-4f3e-8a73-03c3edd2458f"));
    internal static LocalizationId HardwareZoneParameters { get; } = new(Guid.Parse("cfd79b48-b96e-43a0-a0f9-be8c6316cde8"));
    internal static LocalizationId HardwareZones { get; } = new(Guid.Parse("677baa5c-460b-41f3-99a5-a1d144056527"));
    /// <summary>
    /// HistoryData and HistoryDataView differ by the trailing word in both key and default text
    /// ("History Data" versus "History Data View").
    /// </summary>
    internal static LocalizationId HistoryData { get; } = new(Guid.Parse("b23d9be1-cd3a-4823-b192-8b8aad36cfbb"));
    internal static LocalizationId HistoryDataView { get; } = new(Guid.Parse("a7af4ff1-799a-4c15-9015-b7a233df4b50"));
    /// <summary>
    /// HmiConfiguration keeps "Hmi" in mixed case, matching CloseHmi and MinimizeHmi.
    /// </summary>
    internal static LocalizationId HmiConfiguration { get; } = new(Guid.Parse("4066f3ae-a942-45c3-b144-8cfda6bc6e19"));
    internal static LocalizationId Home { get; } = new(Guid.Parse("6910a95f-5ff9-4941-bee6-1164ef9c395d"));
    /// <summary>
    /// Issues and IssuesReport are separate entries; the report one is sentence case ("Issues
    /// report").
    /// </summary>
    internal static LocalizationId Issues { get; } = new(Guid.Parse("e551a33b-6b0f-4ae1-87af-647bb152a087"));
    internal static LocalizationId IssuesReport { get; } = new(Guid.Parse("d4773761-9a33-42ad-98ab-54656492345d"));
    /// <summary>
    /// Item4 and Item5 have default texts equal to their keys. Until a translation is added, the
    /// displayed text is exactly "Item4" or "Item5".
    /// </summary>
    internal static LocalizationId Item4 { get; } = new(Guid.Parse("e8fcfb64-e031-4f54-84c4-07bb21b163f4"));
    internal static LocalizationId Item5 { get; } = new(Guid.Parse("ee64fbf7-6777-4c63-b2b2-ece96d821782"));
    /// <summary>
    /// LampTest sits with the lamp ids above but names an action rather than a single lamp.
    /// </summary>
    internal static LocalizationId LampTest { get; } = new(Guid.Parse("b2161f9c-4cc4-45e4-897f-dff7a427fbb5"));
    /// <summary>
    /// Language and Last are plain one-word labels whose defaults equal their keys.
    /// </summary>
    internal static LocalizationId Language { get; } = new(Guid.Parse("76afc259-e8c0-4106-a6a8-bb4c268d618f"));
    internal static LocalizationId Last { get; } = new(Guid.Parse("f8aaf98c-1dad-4f85-bf22-3c9821e29fd9"));
    /// <summary>
    /// LoadData's default is sentence case ("Load data"), unlike Reload further down, which is a
    /// single word.
    /// </summary>
    internal static LocalizationId LoadData { get; } = new(Guid.Parse("d840ce55-412c-45c2-a7d7-d124baf08651"));
    /// <summary>
    /// The key speaks of a logic diagram, but the default text says "The Logic layer is not defined
    /// for this Sequence". Keys and texts are not always the same wording, so search by key rather
    /// than by displayed text.
    /// </summary>
    internal static LocalizationId LogicDiagramDoesNotExist { get; } = new(Guid.Parse("8d3eb6de-f1a9-4db1-b221-93a7ee9634e9"));
    /// <summary>
    /// Login and Logout are paired action labels, each with its own entry.
    /// </summary>
    internal static LocalizationId Login { get; } = new(Guid.Parse("a5a8ffe7-f14b-4ba7-a639-abea582b391e"));
    internal static LocalizationId Logout { get; } = new(Guid.Parse("28c82a6c-cc5d-49b8-8964-0eb54366b011"));
    /// <summary>
    /// ManageProcessSetValueSnapshots holds the longest plain label in this group, in sentence
    /// case.
    /// </summary>
    internal static LocalizationId ManageProcessSetValueSnapshots { get; } = new(Guid.Parse("9567b28c-e1a4-40ba-82c6-a8f6bce5191e"));
    internal static LocalizationId ManualControls { get; } = new(Guid.Parse("7702c16c-e427-4576-9aff-7d7cca5be0df"));
    /// <summary>
    /// The two MarkdownViewer ids give error sentences ending in a period. One covers a file path
    /// that was not provided and the other a load failure, so a viewer needs both to report either
    /// case.
    /// </summary>
    internal static LocalizationId MarkdownViewerErrorFilePathNotProvided { get; } = new(Guid.Parse("0ab41855-d6c5-46e2-9066-485926a65d78"));
    internal static LocalizationId MarkdownViewerErrorLoadingFile { get; } = new(Guid.Parse("c6f557b8-b84e-46c8-a8b1-5e640d030c23"));
    /// <summary>
    /// Max, along with Avg and Min, has a default text equal to its key.
    /// </summary>
    internal static LocalizationId Max { get; } = new(Guid.Parse("b30aa116-1d2d-49f7-8fa7-86c449b33994"));
    /// <summary>
    /// Message, Name, New and Description are single-word labels with defaults equal to their keys.
    /// </summary>
    internal static LocalizationId Message { get; } = new(Guid.Parse("fb93daf1-a2e3-4136-8e63-524d6873a409"));
    internal static LocalizationId Min { get; } = new(Guid.Parse("52336dc9-602a-4a2a-9c65-01acdfafdb22"));
    /// <summary>
    /// MinimizeHmi is the companion of CloseHmi, with the same mixed-case "Hmi".
    /// </summary>
    internal static LocalizationId MinimizeHmi { get; } = new(Guid.Parse("ba5ae72b-e32f-4ac9-bcc6-cefcdb59be95"));
    internal static LocalizationId Name { get; } = new(Guid.Parse("6972539f-cfcb-46dd-88b0-1198070e1ba1"));
    internal static LocalizationId New { get; } = new(Guid.Parse("4db573b1-2528-4bdf-b8fc-10e06453e8e6"));
    /// <summary>
    /// NewPassword, NewPasswordConfirmation and NewPasswordPlaceholder label the two fields of a
    /// password change plus hint text. The placeholder default ends with an ellipsis ("Please enter
    /// the new password...").
    /// </summary>
    internal static LocalizationId NewPassword { get; } = new(Guid.Parse("65d292bc-a47a-4588-9046-c03546239f4d"));
    internal static LocalizationId NewPasswordConfirmation { get; } = new(Guid.Parse("14114517-436c-422c-bfee-e541ebb0b448"));
    internal static LocalizationId NewPasswordPlaceholder { get; } = new(Guid.Parse("51d5977f-c569-48ad-900b-3d83572cfb13"));
    /// <summary>
    /// NextStep, PrevStep and CurrentStep name step positions. The NoCurrentStep, NoNextStep and
    /// NoPreviousStep ids below give full sentences for when that position is absent.
    /// </summary>
    internal static LocalizationId NextStep { get; } = new(Guid.Parse("79fbb765-29c0-4620-a35f-2423c1ee7d0f"));
    /// <summary>
    /// No and Yes (the last id) are single-word answer labels with defaults equal to their keys.
    /// </summary>
    internal static LocalizationId No { get; } = new(Guid.Parse("8016d59f-ca61-4ea2-a3e0-68ae06f5e8ab"));
    /// <summary>
    /// The three No...Step ids each default to a sentence of the form "There is no ... step".
    /// NoPreviousStep spells out "previous" even though its positive counterpart is keyed PrevStep.
    /// </summary>
    internal static LocalizationId NoCurrentStep { get; } = new(Guid.Parse("b5d70d07-2d0d-485c-97c5-61e1f1bbed24"));
    internal static LocalizationId NoNextStep { get; } = new(Guid.Parse("da571f8c-05c3-4ca5-82cf-f238844d461d"));
    internal static LocalizationId NoPreviousStep { get; } = new(Guid.Parse("5381167a-ac6c-493a-bda5-add9a896b1c7"));
    /// <summary>
    /// NotAuthorized holds the body sentence and NotAuthorizedTitle the heading, whose default is
    /// "Sorry!". Together they form one message, but each is looked up on its own.
    /// </summary>
    internal static LocalizationId NotAuthorized { get; } = new(Guid.Parse("5bead909-9a7f-4883-bbb8-f70c345c66de"));
    internal static LocalizationId NotAuthorizedTitle { get; } = new(Guid.Parse("436f9004-c471-419f-8a2a-151d23a09b48"));
    /// <summary>
    /// NotFound is a short label ("Not found"), while PageNotFound further down holds the full
    /// sentence "The page was not found".
    /// </summary>
    internal static LocalizationId NotFound { get; } = new(Guid.Parse("3e006469-092c-4780-9378-723f6f520545"));
    /// <summary>
    /// NotStarted pairs with Started and Start further down: two state texts and one action text.
    /// </summary>
    internal static LocalizationId NotStarted { get; } = new(Guid.Parse("0388c505-2dae-452a-bc26-c0462269cece"));
    /// <summary>
    /// The five OpcUa ids label connection settings. Their default texts begin with "OPC UA" in
    /// capitals even though the keys use "OpcUa".
    /// </summary>
    internal static LocalizationId OpcUaPassword { get; } = new(Guid.Parse("34298eff-811b-40c3-b95a-6bd2368373d6"));
    internal static LocalizationId OpcUaSecurityMode { get; } = new(Guid.Parse("452d8c4f-8b7e-4f13-90d6-d6e0bcf5324d"));
    internal static LocalizationId OpcUaSecurityPolicy { get; } = new(Guid.Parse("fe7f72b8-eb43-4258-9a5c-404974a0e6e9"));
    internal static LocalizationId OpcUaServerAddress { get; } = new(Guid.Parse("a8bf0930-622d-41b2-b831-59ae44d6a22a"));
    internal static LocalizationId OpcUaUsername { get; } = new(Guid.Parse("2e1b7fb7-adb8-4b74-9d3d-19f691a9d0ce"));
    /// <summary>
    /// OperationInProgress's default text ends with an ellipsis, like the placeholder texts.
    /// </summary>
    internal static LocalizationId OperationInProgress { get; } = new(Guid.Parse("31f23ced-70aa-4eee-a385-b10bd9c6bac9"));
    /// <summary>
    /// Overview and Parameters are single-word labels whose defaults equal their keys.
    /// </summary>
    internal static LocalizationId Overview { get; } = new(Guid.Parse("0956a76c-e695-4971-8cd3-079cf15597e6"));
    internal static LocalizationId PageNotFound { get; } = new(Guid.Parse("48f590b6-79dc-42a0-bfb6-85fbb4039a0c"));
    internal static LocalizationId Parameters { get; } = new(Guid.Parse("d3863aa4-c98b-40af-8a1d-842015a96fe8"));
    /// <summary>
    /// Password, PasswordIsNotValid and PasswordPlaceholder label a password field, its error and
    /// its hint. ValidationPasswordNotValid below is a different id with different wording
    /// ("Validation error: password is not valid").
    /// </summary>
    internal static LocalizationId Password { get; } = new(Guid.Parse("25c4883e-764f-4700-912c-dd865d6a93c4"));
    internal static LocalizationId PasswordIsNotValid { get; } = new(Guid.Parse("1b3ce4c5-f7d6-452a-aa35-5eb0e85c83d8"));
    internal static LocalizationId PasswordPlaceholder { get; } = new(Guid.Parse("0791d9a5-e23d-4bce-bc02-da6e1ce0e8dd"));
    /// <summary>
    /// Permissions is a one-word label with a default equal to its key.
    /// </summary>
    internal static LocalizationId Permissions { get; } = new(Guid.Parse("8afaff19-2408-4984-959c-3ddc8a0fd818"));
    /// <summary>
    /// PlantControlPanel and SequenceControlPanel (further down) share a pattern in key and
    /// title-case default text.
    /// </summary>
    internal static LocalizationId PlantControlPanel { get; } = new(Guid.Parse("00272ab9-ba0c-4b6a-bd6d-fa41d9a80c47"));
    /// <summary>
    /// PlantParameter and PlantParameters are singular and plural forms with separate entries,
    /// mirroring the HardwareZoneParameter pair.
    /// </summary>
    internal static LocalizationId PlantParameter { get; } = new(Guid.Parse("6fbfd290-9555-4b23-af8f-d643a44f00b7"));
    internal static LocalizationId PlantParameters { get; } = new(Guid.Parse("7263730f-b3e6-45b2-8966-92b82f224381"));
    /// <summary>
    /// PlcCycleTime and PlcIpAddress write the abbreviations in capitals in their defaults ("PLC
    /// Cycle Time", "PLC IP Address").
    /// </summary>
    internal static LocalizationId PlcCycleTime { get; } = new(Guid.Parse("efe195e7-799d-49eb-9334-494d1eb66e26"));
    internal static LocalizationId PlcIpAddress { get; } = new(Guid.Parse("6219012b-8fb8-44e3-bc64-17ed24cbc0d5"));
    /// <summary>
    /// PrevStep's default text is "Prev Step", abbreviated like its key, unlike NoPreviousStep
    /// above.
    /// </summary>
    internal static LocalizationId PrevStep { get; } = new(Guid.Parse("cb9ea760-ef8e-45e4-8a14-43572a56f8a6"));
    internal static LocalizationId ProcessValueRecords { get; } = new(Guid.Parse("7ed96557-b08e-4827-9dd2-52009ebc1a26"));
    /// <summary>
    /// ReadWrite's default text is "Read / Write", with spaces around the slash, so it does not
    /// match the key's spelling.
    /// </summary>
    internal static LocalizationId ReadWrite { get; } = new(Guid.Parse("32fbe049-4301-4e6b-84a1-8b227919c5b8"));
    /// <summary>
    /// RecordDataForProcessInfo and ShowDataForProcessInfo (further down) are action labels with
    /// parallel title-case defaults.
    /// </summary>
    internal static LocalizationId RecordDataForProcessInfo { get; } = new(Guid.Parse("a3c1a19d-25c7-4f66-9763-9f2a17ec3ebc"));
    internal static LocalizationId Reload { get; } = new(Guid.Parse("1135c552-3409-46b7-9198-967cf3245c98"));
    /// <summary>
    /// SafetyGateLamp is the last of the lamp caption ids.
    /// </summary>
    internal static LocalizationId SafetyGateLamp { get; } = new(Guid.Parse("a0e356fd-54a2-4428-a6d8-50ca81806a01"));
    internal static LocalizationId Save { get; } = new(Guid.Parse("46e01321-3e23-452d-963e-894c16f7a46a"));
    /// <summary>
    /// SelectedUser is sentence case ("Selected user"), unlike UserManagement1 below.
    /// </summary>
    internal static LocalizationId SelectedUser { get; } = new(Guid.Parse("abb146f3-ae2c-4c34-a53c-77787bb8e261"));
    /// <summary>
    /// GarreZaHmi is declared between SelectedUser and SequenceAutomaticRelease, and its list entry
    /// sits in the same place. The list therefore follows declaration order here too rather than
    /// sorting keys.
    /// </summary>
    internal static LocalizationId GarreZaHmi { get; } = new(Guid.Parse("cb33d365-7119-4360-a27a-c3f296ee1eeb"));
    /// <summary>
    /// SequenceAutomaticRelease pairs with GlobalAutomaticRelease and HardwareZoneAutomaticRelease
    /// above, each its own entry.
    /// </summary>
    internal static LocalizationId SequenceAutomaticRelease { get; } = new(Guid.Parse("477b2e06-d36e-4b26-b0b6-319889cdd996"));
    internal static LocalizationId SequenceControlPanel { get; } = new(Guid.Parse("189dbaa3-935c-44ff-854d-ec7a2cbdbf68"));
    internal static LocalizationId SequenceParameters { get; } = new(Guid.Parse("9499c627-96f6-4e3d-9d2d-c43a2bdf778a"));
    /// <summary>
    /// ServerConnection is sentence case ("Server connection").
    /// </summary>
    internal static LocalizationId ServerConnection { get; } = new(Guid.Parse("ebc576d9-e7f9-4452-8d3a-67579a79289c"));
    /// <summary>
    /// Setting and Settings are singular and plural forms with separate entries, so code must
    /// choose the one matching its context.
    /// </summary>
    internal static LocalizationId Setting { get; } = new(Guid.Parse("12530f66-d713-4546-bc1c-57f4f84a2a09"));
    internal static LocalizationId Settings { get; } = new(Guid.Parse("27df9988-b4b3-42e6-872b-693067b3cc63"));
    /// <summary>
    /// Severity, Status and Title are one-word labels whose default texts equal their keys.
    /// </summary>
    internal static LocalizationId Severity { get; } = new(Guid.Parse("997dad37-0bb0-467a-b87b-76890a1245ff"));
    /// <summary>
    /// ShowControls is sentence case ("Show controls").
    /// </summary>
    internal static LocalizationId ShowControls { get; } = new(Guid.Parse("218cef23-3eba-41b5-903e-d5d1f88a532f"));
    internal static LocalizationId ShowDataForProcessInfo { get; } = new(Guid.Parse("0e8fc0a3-9a2f-4425-a99f-fc5b2e380d2f"));
    /// <summary>
    /// SingleStepOn and StepSingle (further down) are separate ids with different default texts,
    /// "Single Step On" and "Step Single".
    /// </summary>
    internal static LocalizationId SingleStepOn { get; } = new(Guid.Parse("8a32c0eb-6fea-4538-91db-041ed3d3de1b"));
    /// <summary>
    /// SoftwareVersions uses title case, "Software Versions".
    /// </summary>
    internal static LocalizationId SoftwareVersions { get; } = new(Guid.Parse("19a0a84f-9f7b-4a10-94c7-b6b38082e58f"));
    /// <summary>
    /// Start and Started separate the action from the state. NotStarted above is the opposite
    /// state.
    /// </summary>
    internal static LocalizationId Start { get; } = new(Guid.Parse("7c37c4dc-6532-426b-88e4-3646d7b0fc6b"));
    internal static LocalizationId Started { get; } = new(Guid.Parse("784bdf77-e683-43a3-98c6-7e9d7d8f8a38"));
    internal static LocalizationId Status { get; } = new(Guid.Parse("e109446a-21ac-4963-9cca-c04a52f2eb8f"));
    /// <summary>
    /// StepDecrement, StepIncrement, StepNextValid, StepReset, Steps and StepSingle follow, each
    /// with its own entry. StepReset and StepSingle use title case while the others are sentence
    /// case.
    /// </summary>
    internal static LocalizationId StepDecrement { get; } = new(Guid.Parse("9a836a34-2f07-48c4-813a-eb468b622494"));
    internal static LocalizationId StepIncrement { get; } = new(Guid.Parse("1eb87222-2bb4-4728-a0c8-ca511ea82428"));
    internal static LocalizationId StepNextValid { get; } = new(Guid.Parse("9d6e5be7-1f9a-4246-a1c4-28a78017d1ee"));
    internal static LocalizationId StepReset { get; } = new(Guid.Parse("ffcac5e1-bf69-4f47-ae57-65a61c7ae853"));
    internal static LocalizationId Steps { get; } = new(Guid.Parse("410815af-b7a3-4f02-9147-ef9aaf2ef0c1"));
    internal static LocalizationId StepSingle { get; } = new(Guid.Parse("9277a322-10a3-4a39-bdee-b3cf73b3fdbe"));
    /// <summary>
    /// SwitchFullscreenWindow's default text is "Switch Fullscreen / Window", with a spaced slash
    /// like ReadWrite.
    /// </summary>
    internal static LocalizationId SwitchFullscreenWindow { get; } = new(Guid.Parse("5544858c-e6d5-424f-96ad-d313f9c42128"));
    /// <summary>
    /// TakeAScreenshot's default text is sentence case, "Take a screenshot".
    /// </summary>
    internal static LocalizationId TakeAScreenshot { get; } = new(Guid.Parse("070e19d7-750c-49b1-a4ad-c41cc80a8bcd"));
    /// <summary>
    /// TeachMode also appears inside the longer EnableTimeMonitoringTeachMode entry. They are
    /// separate ids, so translating one does not change the other.
    /// </summary>
    internal static LocalizationId TeachMode { get; } = new(Guid.Parse("0335d9cc-dae9-4657-a81e-cea916f5891a"));
    /// <summary>
    /// TestDataSetup is a title-case label with a default close to its key.
    /// </summary>
    internal static LocalizationId TestDataSetup { get; } = new(Guid.Parse("efab6dc7-8d27-4ed7-b7a8-e2bf166b38cc"));
    /// <summary>
    /// TimeMonitoring is the short label; TimeMonitoringNotAvailable holds a full sentence ending
    /// in "for this sequence".
    /// </summary>
    internal static LocalizationId TimeMonitoring { get; } = new(Guid.Parse("70f2c537-6100-4a53-9fdb-6414a520d368"));
    internal static LocalizationId TimeMonitoringNotAvailable { get; } = new(Guid.Parse("b41b2167-77da-4bc1-8d87-04e87d4592cb"));
    /// <summary>
    /// Timeout, TimeoutAdd and TimeoutCount share the prefix with DisableTimeout above, but each
    /// resolves to its own entry.
    /// </summary>
    internal static LocalizationId Timeout { get; } = new(Guid.Parse("8af23316-37f4-4910-99b9-e085b8105b68"));
    internal static LocalizationId TimeoutAdd { get; } = new(Guid.Parse("671de833-e0c9-4bf3-8d6d-b923b208ed45"));
    internal static LocalizationId TimeoutCount { get; } = new(Guid.Parse("c6d09469-2a88-41f7-a90f-b3c45a05e165"));
    /// <summary>
    /// The key is TimeStamp with a capital S, while its default text is "Timestamp" as a single
    /// word.
    /// </summary>
    internal static LocalizationId TimeStamp { get; } = new(Guid.Parse("4c106968-4da6-4ca1-8009-a9e8d4974acd"));
    internal static LocalizationId Title { get; } = new(Guid.Parse("e6697094-a208-4c0a-94b9-5120fac183a4"));
    /// <summary>
    /// The default text tells the user to go to the Diagnose page. No code here links this entry to
    /// the Diagnose entries, so changing one text does not update the other.
    /// </summary>
    internal static LocalizationId UnknownErrorsOccured { get; } = new(Guid.Parse("f4eaa1bf-a75e-4265-b10c-6c1e6160aa45"));
    /// <summary>
    /// UpdateRate is sentence case ("Update rate").
    /// </summary>
    internal static LocalizationId UpdateRate { get; } = new(Guid.Parse("101642d9-cfbb-4628-bd1b-e0a46d985d3f"));
    /// <summary>
    /// User is a one-word label; Username and UsernamePlaceholder below cover the field and its
    /// hint.
    /// </summary>
    internal static LocalizationId User { get; } = new(Guid.Parse("4ed623ad-dd02-4580-9232-5167b3e12f64"));
    /// <summary>
    /// UserManagement and UserManagement1 differ in their default texts only by the case of
    /// "management" ("User management" versus "User Management"). A case-insensitive text search
    /// would not tell them apart, but their Ids do.
    /// </summary>
    internal static LocalizationId UserManagement { get; } = new(Guid.Parse("743cd87c-348f-4d64-9068-06dac3657138"));
    internal static LocalizationId UserManagement1 { get; } = new(Guid.Parse("8527202d-95f7-4dbc-8a2f-19cd059b0682"));
    /// <summary>
    /// Username and UsernamePlaceholder pair a field label with hint text. The placeholder ends
    /// with an ellipsis like the other placeholders.
    /// </summary>
    internal static LocalizationId Username { get; } = new(Guid.Parse("75aa9de9-011b-4863-97a9-fa845ae860a7"));
    internal static LocalizationId UsernamePlaceholder { get; } = new(Guid.Parse("43651753-5890-42d7-b506-07310b339364"));
    /// <summary>
    /// UserRemovalConfirmationText contains a {0} placeholder; formatting it with a user name gives
    /// "Are you sure you want to remove the user " followed by that name and "?".
    /// UserRemovalConfirmationTitle has no placeholder.
    /// </summary>
    internal static LocalizationId UserRemovalConfirmationText { get; } = new(Guid.Parse("a99984ac-8590-4816-835d-1714afa4669c"));
    internal static LocalizationId UserRemovalConfirmationTitle { get; } = new(Guid.Parse("fb9c26ea-486b-45dd-90dd-ce53737deda9"));
    /// <summary>
    /// The five Validation ids give messages for failed user operations. Most of their defaults
    /// start with "Validation error:", but ValidationNewPasswordDoesNotMatch does not.
    /// </summary>
    internal static LocalizationId ValidationDeleteNotSuccessful { get; } = new(Guid.Parse("19d63c59-c326-4593-bf44-e152c31388e8"));
    internal static LocalizationId ValidationNewPasswordDoesNotMatch { get; } = new(Guid.Parse("7c3bb099-9068-4d74-b79f-036d8248d884"));
    internal static LocalizationId ValidationPasswordNotValid { get; } = new(Guid.Parse("8a807e66-f032-44e5-a4a7-c5edf0f1640f"));
    internal static LocalizationId ValidationUpdateNotSuccessful { get; } = new(Guid.Parse("1ca541ae-2460-44b2-a09b-8d84626d3bc7"));
    internal static LocalizationId ValidationUsernameExists { get; } = new(Guid.Parse("81a02c04-adfb-4450-bcd0-144fb2084801"));
    /// <summary>
    /// WaitingFor's default text is "Waiting For" with no placeholder, so any subject must be
    /// appended by the caller.
    /// </summary>
    internal static LocalizationId WaitingFor { get; } = new(Guid.Parse("2070ec4a-2833-427c-8e09-f38cad8ac94b"));
    /// <summary>
    /// Yes is the last id and the last list entry, so any new id added at the end also needs its
    /// entry after this one to keep the two orders aligned.
    /// </summary>
    internal static LocalizationId Yes { get; } = new(Guid.Parse("bdc8d397-a767-4ccf-89f8-eb0f984a4507"));

    /// <summary>
    /// Built once during static initialization, after every id property above has been assigned. If
    /// this field were moved above them, each Id would read the properties' unassigned default
    /// value. Each entry applies an object initializer after its one-argument constructor, so the
    /// listed properties are set after the constructor runs. Every entry's Key equals the name of
    /// the property it takes its Id from. readonly only stops the field from being reassigned; the
    /// List and its DTOs remain mutable.
    /// </summary>
    internal static readonly List<LocalizationDto> _systemLocalizations =
    [
        new("")
        {
            // A fresh empty Dictionary is created for each entry, so translations added to one
            // entry's map never appear in another's. Until something fills it, DefaultLocalization
            // is the only text the entry carries.
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ActiveOutZones",
            Id = ActiveOutZones,
            DefaultLocalization = "Active output zones",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Actual",
            Id = Actual,
            DefaultLocalization = "Actual",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ActualStep",
            Id = ActualStep,
            DefaultLocalization = "Actual Step",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AdsPort",
            Id = AdsPort,
            DefaultLocalization = "Ads port",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AlarmHistory",
            Id = AlarmHistory,
            DefaultLocalization = "Alarm History",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AlarmList",
            Id = AlarmList,
            DefaultLocalization = "Alarm List",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AlarmList1",
            Id = AlarmList1,
            DefaultLocalization = "Alarm List",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AllSequencesReadyToStart",
            Id = AllSequencesReadyToStart,
            DefaultLocalization = "All sequences ready ",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AmsNetId",
            Id = AmsNetId,
            DefaultLocalization = "Ams Net id",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Analytics",
            Id = Analytics,
            DefaultLocalization = "Analytics",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AnySequencesReadyToStart",
            Id = AnySequencesReadyToStart,
            DefaultLocalization = "Any sequences ready",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AuditTrail",
            Id = AuditTrail,
            DefaultLocalization = "Bridelor Audit-Trail",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AuditTrail1",
            Id = AuditTrail1,
            DefaultLocalization = "Audit Trail",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AuditTrailEntriesRemovalConfirmationText",
            Id = AuditTrailEntriesRemovalConfirmationText,
            DefaultLocalization = "Are you sure you want to delete {0} entries?",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AuditTrailEntryRemovalConfirmationText",
            Id = AuditTrailEntryRemovalConfirmationText,
            DefaultLocalization = "Are you sure you want to delete {0} entry?",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AuditTrailGridNoRecordsToDisplay",
            Id = AuditTrailGridNoRecordsToDisplay,
            DefaultLocalization = "No Audit trail records to display.",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AuditTrailRemovalConfirmationTitle",
            Id = AuditTrailRemovalConfirmationTitle,
            DefaultLocalization = "Audit trail entries removal",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AuthenticationInProgress",
            Id = AuthenticationInProgress,
            DefaultLocalization = "Authentication in progress",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AuthenticationNotSuccessful",
            Id = AuthenticationNotSuccessful,
            DefaultLocalization = "Authentication was unsuccessful!",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AutomaticLamp",
            Id = AutomaticLamp,
            DefaultLocalization = "Automatic Lamp",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "AutomaticMode",
            Id = AutomaticMode,
            DefaultLocalization = "Automatic Mode",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Avg",
            Id = Avg,
            DefaultLocalization = "Avg",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "BaseDivider",
            Id = BaseDivider,
            DefaultLocalization = "Base divider",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "BaseNamespaceIndex",
            Id = BaseNamespaceIndex,
            DefaultLocalization = "Base namespace index",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "BasePath",
            Id = BasePath,
            DefaultLocalization = "Base path",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Clear",
            Id = Clear,
            DefaultLocalization = "Clear",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "CloseHmi",
            Id = CloseHmi,
            DefaultLocalization = "Close Hmi",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Connect",
            Id = Connect,
            DefaultLocalization = "Connect",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Connected",
            Id = Connected,
            DefaultLocalization = "Connected",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ConnectionType",
            Id = ConnectionType,
            DefaultLocalization = "Connection type",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Continue",
            Id = Continue,
            DefaultLocalization = "Continue",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "CurrentStep",
            Id = CurrentStep,
            DefaultLocalization = "Current step",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Dashboard",
            Id = Dashboard,
            DefaultLocalization = "Dashboard",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "DataRecords",
            Id = DataRecords,
            DefaultLocalization = "Data Records",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Date",
            Id = Date,
            DefaultLocalization = "Date",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Delete",
            Id = Delete,
            DefaultLocalization = "Delete",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "DemoMode",
            Id = DemoMode,
            DefaultLocalization = "DEMO MODE --> Reset Automatic mode in 30 Minutes ||idk prob a placeholder",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Description",
            Id = Description,
            DefaultLocalization = "Description",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "DeviceId",
            Id = DeviceId,
            DefaultLocalization = "Device id",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Diagnose",
            Id = Diagnose,
            DefaultLocalization = "Diagnose",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Diagnose1",
            Id = Diagnose1,
            DefaultLocalization = "Diagnose",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "DisableTimeout",
            Id = DisableTimeout,
            DefaultLocalization = "Disable Timeout",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Disconnected",
            Id = Disconnected,
            DefaultLocalization = "Disconnected",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "EnableTimeMonitoringTeachMode",
            Id = EnableTimeMonitoringTeachMode,
            DefaultLocalization = "Enable Time Monitoring Teach Mode",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Email",
            Id = Email,
            DefaultLocalization = "Email",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "EmailPlaceholder",
            Id = EmailPlaceholder,
            DefaultLocalization = "someone@mail.example",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "EmergencyStopLamp",
            Id = EmergencyStopLamp,
            DefaultLocalization = "Emergency Stop Lamp",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "EOCMode",
            Id = EOCMode,
            DefaultLocalization = "EOC mode",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "EOCReachedLamp",
            Id = EOCReachedLamp,
            DefaultLocalization = "EOC reached Lamp",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ErrorDuringOperation",
            Id = ErrorDuringOperation,
            DefaultLocalization = "An error occurred while operating!",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ErrorMessageDevelopment",
            Id = ErrorMessageDevelopment,
            DefaultLocalization = "An unhandled exception has occurred. See browser dev tools for details.",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ErrorMessageProduction",
            Id = ErrorMessageProduction,
            DefaultLocalization = "An error has occurred. This application may no longer respond until reloaded.",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Export",
            Id = Export,
            DefaultLocalization = "Export",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Features",
            Id = Features,
            DefaultLocalization = "Features",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "GhostMode",
            Id = GhostMode,
            DefaultLocalization = "Ghost Mode",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "GlobalAutomaticRelease",
            Id = GlobalAutomaticRelease,
            DefaultLocalization = "Global automatic release",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "GlobalReset",
            Id = GlobalReset,
            DefaultLocalization = "Global reset",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "GlobalSequenceStepReset",
            Id = GlobalSequenceStepReset,
            DefaultLocalization = "Global sequence step reset",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Groups",
            Id = Groups,
            DefaultLocalization = "Groups",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "HardwareZoneAutomaticRelease",
            Id = HardwareZoneAutomaticRelease,
            DefaultLocalization = "Hardware Zone Automatic Release",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "HardwareZoneParameter",
            Id = HardwareZoneParameter,
            DefaultLocalization = "Hardware Zone Parameter",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "HardwareZoneParameters",
            Id = HardwareZoneParameters,
            DefaultLocalization = "Hardware Zone Parameters",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "HardwareZones",
            Id = HardwareZones,
            DefaultLocalization = "Hardware Zones",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "HistoryData",
            Id = HistoryData,
            DefaultLocalization = "History Data",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "HistoryDataView",
            Id = HistoryDataView,
            DefaultLocalization = "History Data View",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "HmiConfiguration",
            Id = HmiConfiguration,
            DefaultLocalization = "Hmi Configuration",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Home",
            Id = Home,
            DefaultLocalization = "Home",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Issues",
            Id = Issues,
            DefaultLocalization = "Issues",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "IssuesReport",
            Id = IssuesReport,
            DefaultLocalization = "Issues report",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Item4",
            Id = Item4,
            DefaultLocalization = "Item4",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Item5",
            Id = Item5,
            DefaultLocalization = "Item5",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "LampTest",
            Id = LampTest,
            DefaultLocalization = "Lamp Test",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Language",
            Id = Language,
            DefaultLocalization = "Language",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Last",
            Id = Last,
            DefaultLocalization = "Last",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "LoadData",
            Id = LoadData,
            DefaultLocalization = "Load data",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "LogicDiagramDoesNotExist",
            Id = LogicDiagramDoesNotExist,
            DefaultLocalization = "The Logic layer is not defined for this Sequence",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Login",
            Id = Login,
            DefaultLocalization = "Login",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Logout",
            Id = Logout,
            DefaultLocalization = "Logout",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ManageProcessSetValueSnapshots",
            Id = ManageProcessSetValueSnapshots,
            DefaultLocalization = "Manage process set value snapshots",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ManualControls",
            Id = ManualControls,
            DefaultLocalization = "Manual Controls",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "MarkdownViewerErrorFilePathNotProvided",
            Id = MarkdownViewerErrorFilePathNotProvided,
            DefaultLocalization = "File path is not provided.",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "MarkdownViewerErrorLoadingFile",
            Id = MarkdownViewerErrorLoadingFile,
            DefaultLocalization = "Error loading the file.",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Max",
            Id = Max,
            DefaultLocalization = "Max",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Message",
            Id = Message,
            DefaultLocalization = "Message",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Min",
            Id = Min,
            DefaultLocalization = "Min",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "MinimizeHmi",
            Id = MinimizeHmi,
            DefaultLocalization = "Minimize Hmi",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Name",
            Id = Name,
            DefaultLocalization = "Name",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "New",
            Id = New,
            DefaultLocalization = "New",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NewPassword",
            Id = NewPassword,
            DefaultLocalization = "New password",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NewPasswordConfirmation",
            Id = NewPasswordConfirmation,
            DefaultLocalization = "New password confirmation",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NewPasswordPlaceholder",
            Id = NewPasswordPlaceholder,
            DefaultLocalization = "Please enter the new password...",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NextStep",
            Id = NextStep,
            DefaultLocalization = "Next Step",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "No",
            Id = No,
            DefaultLocalization = "No",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NoCurrentStep",
            Id = NoCurrentStep,
            DefaultLocalization = "There is no current step",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NoNextStep",
            Id = NoNextStep,
            DefaultLocalization = "There is no next step",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NoPreviousStep",
            Id = NoPreviousStep,
            DefaultLocalization = "There is no previous step",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NotAuthorized",
            Id = NotAuthorized,
            DefaultLocalization = "You are not authorized to view this page",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NotAuthorizedTitle",
            Id = NotAuthorizedTitle,
            DefaultLocalization = "Sorry!",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NotFound",
            Id = NotFound,
            DefaultLocalization = "Not found",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "NotStarted",
            Id = NotStarted,
            DefaultLocalization = "Not started",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "OpcUaPassword",
            Id = OpcUaPassword,
            DefaultLocalization = "OPC UA password",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "OpcUaSecurityMode",
            Id = OpcUaSecurityMode,
            DefaultLocalization = "OPC UA security mode",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "OpcUaSecurityPolicy",
            Id = OpcUaSecurityPolicy,
            DefaultLocalization = "OPC UA security policy",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "OpcUaServerAddress",
            Id = OpcUaServerAddress,
            DefaultLocalization = "OPC UA server address",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "OpcUaUsername",
            Id = OpcUaUsername,
            DefaultLocalization = "OPC UA username",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "OperationInProgress",
            Id = OperationInProgress,
            DefaultLocalization = "Operation is in progress...",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Overview",
            Id = Overview,
            DefaultLocalization = "Overview",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PageNotFound",
            Id = PageNotFound,
            DefaultLocalization = "The page was not found",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Parameters",
            Id = Parameters,
            DefaultLocalization = "Parameters",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Password",
            Id = Password,
            DefaultLocalization = "Password",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PasswordIsNotValid",
            Id = PasswordIsNotValid,
            DefaultLocalization = "Password is not valid",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PasswordPlaceholder",
            Id = PasswordPlaceholder,
            DefaultLocalization = "Please enter the password...",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Permissions",
            Id = Permissions,
            DefaultLocalization = "Permissions",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PlantControlPanel",
            Id = PlantControlPanel,
            DefaultLocalization = "Plant Control Panel",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PlantParameter",
            Id = PlantParameter,
            DefaultLocalization = "Plant Parameter",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PlantParameters",
            Id = PlantParameters,
            DefaultLocalization = "Plant Parameters",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PlcCycleTime",
            Id = PlcCycleTime,
            DefaultLocalization = "PLC Cycle Time",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PlcIpAddress",
            Id = PlcIpAddress,
            DefaultLocalization = "PLC IP Address",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "PrevStep",
            Id = PrevStep,
            DefaultLocalization = "Prev Step",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ProcessValueRecords",
            Id = ProcessValueRecords,
            DefaultLocalization = "Process Value Records",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ReadWrite",
            Id = ReadWrite,
            DefaultLocalization = "Read / Write",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "RecordDataForProcessInfo",
            Id = RecordDataForProcessInfo,
            DefaultLocalization = "Record Data for Process Info",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Reload",
            Id = Reload,
            DefaultLocalization = "Reload",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SafetyGateLamp",
            Id = SafetyGateLamp,
            DefaultLocalization = "Safety Gate Lamp",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Save",
            Id = Save,
            DefaultLocalization = "Save",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SelectedUser",
            Id = SelectedUser,
            DefaultLocalization = "Selected user",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "GarreZaHmi",
            Id = GarreZaHmi,
            DefaultLocalization = "Bridelor Studio Hmi",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SequenceAutomaticRelease",
            Id = SequenceAutomaticRelease,
            DefaultLocalization = "Sequence Automatic Release",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SequenceControlPanel",
            Id = SequenceControlPanel,
            DefaultLocalization = "Sequence Control Panel",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SequenceParameters",
            Id = SequenceParameters,
            DefaultLocalization = "Sequence Parameters",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ServerConnection",
            Id = ServerConnection,
            DefaultLocalization = "Server connection",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Setting",
            Id = Setting,
            DefaultLocalization = "Setting",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Settings",
            Id = Settings,
            DefaultLocalization = "Settings",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Severity",
            Id = Severity,
            DefaultLocalization = "Severity",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ShowControls",
            Id = ShowControls,
            DefaultLocalization = "Show controls",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ShowDataForProcessInfo",
            Id = ShowDataForProcessInfo,
            DefaultLocalization = "Show Data for Process Info",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SingleStepOn",
            Id = SingleStepOn,
            DefaultLocalization = "Single Step On",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SoftwareVersions",
            Id = SoftwareVersions,
            DefaultLocalization = "Software Versions",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Start",
            Id = Start,
            DefaultLocalization = "Start",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Started",
            Id = Started,
            DefaultLocalization = "Started",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Status",
            Id = Status,
            DefaultLocalization = "Status",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "StepDecrement",
            Id = StepDecrement,
            DefaultLocalization = "Step decrement",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "StepIncrement",
            Id = StepIncrement,
            DefaultLocalization = "Step increment",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "StepNextValid",
            Id = StepNextValid,
            DefaultLocalization = "Step next valid",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "StepReset",
            Id = StepReset,
            DefaultLocalization = "Step Reset",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Steps",
            Id = Steps,
            DefaultLocalization = "Steps",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "StepSingle",
            Id = StepSingle,
            DefaultLocalization = "Step Single",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "SwitchFullscreenWindow",
            Id = SwitchFullscreenWindow,
            DefaultLocalization = "Switch Fullscreen / Window",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "TakeAScreenshot",
            Id = TakeAScreenshot,
            DefaultLocalization = "Take a screenshot",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "TeachMode",
            Id = TeachMode,
            DefaultLocalization = "Teach Mode",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "TestDataSetup",
            Id = TestDataSetup,
            DefaultLocalization = "Test Data Setup",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "TimeMonitoring",
            Id = TimeMonitoring,
            DefaultLocalization = "Time Monitoring",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "TimeMonitoringNotAvailable",
            Id = TimeMonitoringNotAvailable,
            DefaultLocalization = "Time monitoring is not available for this sequence",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Timeout",
            Id = Timeout,
            DefaultLocalization = "Timeout",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "TimeoutAdd",
            Id = TimeoutAdd,
            DefaultLocalization = "Timeout Add",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "TimeoutCount",
            Id = TimeoutCount,
            DefaultLocalization = "Timeout Count",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "TimeStamp",
            Id = TimeStamp,
            DefaultLocalization = "Timestamp",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Title",
            Id = Title,
            DefaultLocalization = "Title",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "UnknownErrorsOccured",
            Id = UnknownErrorsOccured,
            DefaultLocalization = "Unknown errors occured. Please go to the Diagnose page.",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "UpdateRate",
            Id = UpdateRate,
            DefaultLocalization = "Update rate",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "User",
            Id = User,
            DefaultLocalization = "User",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "UserManagement",
            Id = UserManagement,
            DefaultLocalization = "User management",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "UserManagement1",
            Id = UserManagement1,
            DefaultLocalization = "User Management",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Username",
            Id = Username,
            DefaultLocalization = "Username",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "UsernamePlaceholder",
            Id = UsernamePlaceholder,
            DefaultLocalization = "Please enter the username...",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "UserRemovalConfirmationText",
            Id = UserRemovalConfirmationText,
            DefaultLocalization = "Are you sure you want to remove the user {0}?",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "UserRemovalConfirmationTitle",
            Id = UserRemovalConfirmationTitle,
            DefaultLocalization = "User removal",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ValidationDeleteNotSuccessful",
            Id = ValidationDeleteNotSuccessful,
            DefaultLocalization = "Validation error: unable to delete the user",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ValidationNewPasswordDoesNotMatch",
            Id = ValidationNewPasswordDoesNotMatch,
            DefaultLocalization = "New password and password confirmation fields don't match",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ValidationPasswordNotValid",
            Id = ValidationPasswordNotValid,
            DefaultLocalization = "Validation error: password is not valid",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ValidationUpdateNotSuccessful",
            Id = ValidationUpdateNotSuccessful,
            DefaultLocalization = "Validation error: update was not successful",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "ValidationUsernameExists",
            Id = ValidationUsernameExists,
            DefaultLocalization = "Validation error: username already exists",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "WaitingFor",
            Id = WaitingFor,
            DefaultLocalization = "Waiting For",
            Type = LocalizationType.Internal
        },
        new("")
        {
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>(),
            Key = "Yes",
            Id = Yes,
            DefaultLocalization = "Yes",
            Type = LocalizationType.Internal
        }
    ];

    /// <summary>
    /// Returns the stored field directly, not a copy. Every caller receives the same List instance,
    /// so an Add, Remove or property change made through one result is seen by every later caller.
    /// Although declared public, it cannot be reached outside the assembly because the enclosing
    /// class is internal. The first call also triggers the static initialization above if no other
    /// member has.
    /// </summary>
    public static List<LocalizationDto> GetDefaults()
        => _systemLocalizations;
}
