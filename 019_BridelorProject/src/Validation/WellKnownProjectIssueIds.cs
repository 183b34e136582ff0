/*
 * Holds a fixed table of issue identifiers, each an IssueId built from a hard-coded GUID string
 * and exposed through a read-only static property of one static class. The values are created
 * once, during static initialization of the class, so every read of a property returns the same
 * IssueId instance for the life of the process. The class has no methods and no mutable state, so
 * callers need no particular order of calls. Blank lines split the properties into groups whose
 * names concern values and text, parameters, logic diagrams, and zones, operands and function
 * instances.
 */
using System;
using Calsavex.Shared.Types.IssueHandling;

namespace Bridelor.Project.Validation;

/// <summary>
/// Being static, the class cannot be instantiated or derived from, and each member must itself be
/// static; a new identifier is added as another property of the same shape.
/// </summary>
public static class WellKnownProjectIssueIds
{
    /// <summary>
    /// Each property is a get-only auto-property with an initializer, so the target-typed new calls
    /// an IssueId constructor taking a Guid once, and no code can reassign the value afterwards.
    /// Guid.Parse throws a FormatException for a malformed literal, and because initializers run
    /// during static initialization, one bad literal would make the first access to any property of
    /// this class fail with a TypeInitializationException.
    /// </summary>
    public static IssueId IssueProjectIsNotValid { get; } = new(Guid.Parse("bf4d1d44-7a4a-40f5-981b-605501aafa52"));
    /// <summary>
    /// The IssueId carries the GUID, not the property name, so renaming a property leaves the
    /// identifier unchanged while editing the literal produces a different one.
    /// </summary>
    public static IssueId IssueValueOutOfRangePlcType { get; } = new(Guid.Parse("615f9990-bffa-4657-99ff-403cf4ead681"));
    public static IssueId IssueValueMustBeNumeric { get; } = new(Guid.Parse("2f91bb69-177e-488d-bb88-ed7f35d57ed0"));
    public static IssueId IssueValueCannotBeNull { get; } = new(Guid.Parse("76c7fe48-96ea-46a5-9bd3-fba8d157f3bf"));
    public static IssueId IssueInitValueMustBeFromType { get; } = new(Guid.Parse("fa7f6603-d5ba-4613-8019-77ae86ffe3b6"));
    public static IssueId IssuePatternIsNotAllowedInText { get; } = new(Guid.Parse("1ab75bdd-28f4-4657-8cc4-f5fb00d45feb"));
    public static IssueId IssueTextCannotBeNull { get; } = new(Guid.Parse("b8982f1a-49ea-4675-a6f1-75dba571d9d4"));
    public static IssueId IssueValueMustPlcConform { get; } = new(Guid.Parse("a69ec04e-29ad-4bff-977c-979ca70524e1"));
    
    /// <summary>
    /// The entries from here are named for parameter checks. Nothing in this class checks that the
    /// GUID literals differ from each other, so a copied literal would give two properties the same
    /// underlying GUID; a new entry needs a freshly generated GUID.
    /// </summary>
    public static IssueId IssueParameterAreNotFromSamePlcType { get; } = new(Guid.Parse("49767657-b815-4033-a278-bd827830017d"));
    public static IssueId IssueAllParametersNeededForWindow { get; } = new(Guid.Parse("8ce2e311-7c1f-492a-af39-b6f11c0a8e49"));
    public static IssueId IssueParameterNotExist { get; } = new(Guid.Parse("864fe572-0872-4490-9c2f-691f00a3733e"));
    
    public static IssueId IssueParameterNeededForFunction { get; } = new(Guid.Parse("fa0907cd-4504-4e09-a669-9b764873af4e"));
    
        
    public static IssueId IssueNotAllowedExpressionMode { get; } = new(Guid.Parse("6ed29bfa-72db-4ec9-be6d-d6ba2488797f"));
    public static IssueId IssueParameterModeNoneNotAllowed { get; } = new(Guid.Parse("6396d871-791e-45ca-8a36-5001953b3f5c"));

    /// <summary>
    /// The LogicDiagram prefix is used for diagram structure rules such as a single start step, a
    /// single end step, limits on previous and next steps and how decisions merge; the prefix is
    /// not applied consistently, since later entries about loops, branches and steps lack it.
    /// </summary>
    public static IssueId IssueLogicDiagramOnlyOneStartStepIsAllowed { get; } = new(Guid.Parse("f49bfbee-d163-4509-bd6e-0ba97b8515fe"));
    public static IssueId IssueLogicDiagramOnlyOneEndStepIsAllowed { get; } = new(Guid.Parse("1e8cde12-21c9-454f-86e6-9306d049fee4"));
    public static IssueId IssueLogicDiagramConnectionMustBeConnectedToStep { get; } = new(Guid.Parse("ebd79d4f-bb00-4bfc-beab-faafdff6e380"));
    public static IssueId IssueLogicDiagramMaxPreviousStepsExceeded { get; } = new(Guid.Parse("86ad6fdd-5b5b-449e-98c7-1a156208e130"));
    public static IssueId IssueLogicDiagramMaxNextStepsExceeded { get; } = new(Guid.Parse("ed93c9dc-c300-4d96-8de2-cac030dccd3e"));
    public static IssueId IssueLogicDiagramDecisionMustbeMergedToSameBranch { get; } = new(Guid.Parse("9269d6dc-048f-4a91-a09c-69a57448c936"));
    public static IssueId IssueLogicDiagramDecisionEndsInLoop { get; } = new(Guid.Parse("9097e1b0-d18d-4100-91ff-ae75337584fe"));
    public static IssueId IssueLogicDiagramDecisionCannotBeMergedBeforeBranch { get; } = new(Guid.Parse("2fea15d5-81c3-46ca-961b-a6f2764dff0b"));
    public static IssueId IssueLogicDiagramStepNameAlreadyExists { get; } = new(Guid.Parse("9a80fe45-1f3f-4666-9803-b1cc1bc9d9ae"));
    /// <summary>
    /// This name refers to generation rather than to the diagram, though it sits in the diagram
    /// group; position in the file has no effect on the compiled value.
    /// </summary>
    public static IssueId IssueUnknownGenerationError { get; } = new(Guid.Parse("2f225108-c7bf-4bb2-b4eb-951ae0caadb4"));
    
    public static IssueId IssueSubbranchBypassParentRepeater { get; } = new(Guid.Parse("91ed49b3-35d2-4cef-9536-141f199ac966"));
    public static IssueId IssueSubbranchCannotParseRepeater { get; } = new(Guid.Parse("e5c9fd2e-5c35-4262-a956-110bc51202f6"));
    public static IssueId IssueEndlessLoopDetected { get; } = new(Guid.Parse("5ca69081-de28-4380-ab9b-a8c8b43d3261"));
    public static IssueId IssueLogicDiagramErrorInLoopDefinition { get; } = new(Guid.Parse("368e86ad-26d1-4ede-a64f-6a381338b502"));
    /// <summary>
    /// This class holds only the identifier and tests no condition itself, including the empty
    /// target system its name refers to.
    /// </summary>
    public static IssueId IssueTargetSystemCannotBeEmptyForCodeGeneration { get; } = new(Guid.Parse("8bdefa93-d60d-4e51-b672-4ac78e7986ca"));

    
    /// <summary>
    /// From here to the end the properties follow each other without blank lines and cover mapping,
    /// zones, sequences, names, receivers, operands, function instances, function templates and
    /// localization.
    /// </summary>
    public static IssueId IssueParameterNotMapped { get; } = new(Guid.Parse("9b01075c-782e-4393-85fe-3e725a9fea23"));
    public static IssueId IssueNoValidFunctionSelectedForZone { get; } = new(Guid.Parse("f1e46f34-3b7b-4921-9e61-c5745d0786ef"));
    public static IssueId IssueDecisionPathMustBeConnected { get; } = new(Guid.Parse("c187922c-77a2-4019-ab80-dbdc4a57546b"));
    public static IssueId IssueJumpStepHasNoTarget { get; } = new(Guid.Parse("d331562c-77e5-40a8-a89a-c0d7519dbc28"));
    public static IssueId IssueDecisionZonesNotCreatedCorrectly { get; } = new(Guid.Parse("eadee91a-1e11-4073-83a6-0a7189fedd2f"));
    public static IssueId IssueOnlyCmzOfTypeBoolCanBeInverted { get; } = new(Guid.Parse("681321d5-6882-4144-a61f-a41680d4fd56"));
    public static IssueId IssueTimerZoneNotCreatedCorrectly { get; } = new(Guid.Parse("477d82e2-0d06-45a7-a0cd-e653e76a3763"));
    public static IssueId IssueZoneHasNoMappedZone { get; } = new(Guid.Parse("b1296112-05f7-4210-8f38-b0aaf923886b"));
    public static IssueId IssueWrongParameterMappedToTimer { get; } = new(Guid.Parse("84065686-c15d-4218-abc1-c028d7e0106a"));
    /// <summary>
    /// The trailing 1 is only part of the property name; the comparison it names is not stored in
    /// the IssueId, which carries just the GUID.
    /// </summary>
    public static IssueId IssueLoopingIterationsMustBeGreaterThan1 { get; } = new(Guid.Parse("0bee7a4c-d81a-40e5-b8c0-8127f1ecf57a"));
    public static IssueId IssueSequenceMustContainAtLeastOneStep { get; } = new(Guid.Parse("0bc5d751-9e68-4ea3-b0b6-520bc3022f59"));
    public static IssueId IssueCmzNameAlreadyExists { get; } = new(Guid.Parse("b073bd55-d427-46b2-9781-13abc26d6f2e"));
    public static IssueId IssueXorMustHaveSetterForDecisionStep { get; } = new(Guid.Parse("808a97fb-7bea-4116-8b59-0ba1eb97602b"));
    public static IssueId IssueCrossSequenceSenderSetterMustBeConnected { get; } = new(Guid.Parse("fc2917db-781c-467b-8807-c2acb56daecb"));
    public static IssueId IssueCrossSequenceStepNeedAnOpposite { get; } = new(Guid.Parse("7c7a4dc5-ae86-4648-92f8-5fb3528bdc6e"));
    public static IssueId IssueConnectionPointDerivedMustHaveDerivedName { get; } = new(Guid.Parse("4aa57f3f-32e4-4118-b9f7-2e1c583517e7"));
    public static IssueId IssueConnectionPointNameAlreadyExists { get; } = new(Guid.Parse("b41c7257-66a8-4bc0-a4e7-ffcff2ac16f1"));
    public static IssueId IssueReceiverNameAlreadyExists { get; } = new(Guid.Parse("fb51d5f4-0c76-4705-a1e0-6f93eaadc902"));
    public static IssueId IssueReceiverMustHaveAnDefinedInterface { get; } = new(Guid.Parse("df296c78-6e8b-4317-994c-22b0d74546c9"));
    public static IssueId IssueCompositionMustHaveAtLeastOneReceiver { get; } = new(Guid.Parse("511c2236-41e3-40c2-9354-43b2afde4f08"));
    public static IssueId IssueStructVariableNameAlreadyExists { get; } = new(Guid.Parse("14cdc064-4791-4c78-88d8-1fbbc9abe32c"));
    public static IssueId IssueFunctionInstanceCannotBeFound { get; } = new(Guid.Parse("b49e77e4-3876-4879-a0e2-f66c601642de"));
    public static IssueId IssueFunctionLiteDefinitionNotExist { get; } = new(Guid.Parse("350c2d2d-87a0-4f7f-b0eb-b8ecaf382612"));
    public static IssueId IssueParameterIsNotSamePlcTypeAsFunctionLite { get; } = new(Guid.Parse("f3802e2a-6713-4bff-8afe-1a54e455b27e"));
    public static IssueId IssueInterlockReferencesDeletedZone { get; } = new(Guid.Parse("653c8734-8288-4e60-80d0-680a2c41bc72"));
    /// <summary>
    /// The operand entries up to IssueOnlyOneOperandIsAllowedInPairCheckPerStep are named for rules
    /// on which operand kinds, such as cancel, jump, decision, interlock and sequence check, may
    /// appear in which step or zone.
    /// </summary>
    public static IssueId IssueOnlyACancelOperandIsAllowed { get; } = new(Guid.Parse("a1e66d48-f03d-4d37-b43d-1ecc9b00f003"));
    public static IssueId IssueExactlyOneDecisionOperandIsAllowed { get; } = new(Guid.Parse("d4f9cb20-010c-47fe-883d-e3024190fffb"));
    public static IssueId IssueJumpOperandNotSet { get; } = new(Guid.Parse("5c1e866c-112b-456b-9cb2-c95ddaf9d615"));
    public static IssueId IssueOnlyAJumpOperandIsAllowed { get; } = new(Guid.Parse("372a086e-4416-4077-84de-740ec3bd9f31"));
    public static IssueId IssueCancelOperandOnlyAllowedInRepeaterStep { get; } = new(Guid.Parse("2b7e24e2-b866-4ce9-abfd-dd16577db9e8"));
    public static IssueId IssueJumpOperandOnlyAllowedInJumpStep { get; } = new(Guid.Parse("235b2348-89b8-4913-98c8-ea1aa5771d44"));
    public static IssueId IssueOperandInterlockNotAllowedForOutputZone { get; } = new(Guid.Parse("cafeea82-34bc-4b63-a294-9fe3e7d60b8a"));
    public static IssueId IssueOperandJumpNotAllowedForOutputZone { get; } = new(Guid.Parse("6d61bf6b-abbf-4237-8188-e8de70feb6a6"));
    public static IssueId IssueOperandCancelNotAllowedForOutputZone { get; } = new(Guid.Parse("563b2135-c4b5-433d-8be5-05200f9af3d9"));
    public static IssueId IssueOperandSeqCheckMustStandAloneInStepInCaseOfFunctionLiteZone { get; } = new(Guid.Parse("f9392ffb-3ff1-4d11-90f1-2be5d4392cfa"));
    public static IssueId IssueOnlyOneOperandIsAllowedInPairCheckPerStep { get; } = new(Guid.Parse("59830e0a-7c33-483f-ba07-52a7467ec502"));
    public static IssueId IssueNameMustBeUnique { get; } = new(Guid.Parse("776fffda-bf13-43d4-b4e1-bc07c64d1040"));
    /// <summary>
    /// The four SysZone entries differ only in Sender or Receiver and Setter or Getter, and all
    /// four names end in MustHaveASetOperand; each has its own GUID literal, so code that tells
    /// them apart must use the specific property rather than the shared wording.
    /// </summary>
    public static IssueId IssueSysZoneCrossSequenceSenderSetterMustHaveASetOperand { get; } = new(Guid.Parse("9b6589e2-3c27-41c2-b6fa-0a95b84070e3"));
    public static IssueId IssueSysZoneCrossSequenceSenderGetterMustHaveASetOperand { get; } = new(Guid.Parse("2774158b-18cc-485f-bafa-a4c96f1285d0"));
    public static IssueId IssueSysZoneCrossSequenceReceiverSetterMustHaveASetOperand { get; } = new(Guid.Parse("46164101-0e5e-4b78-a4c9-81e900561ea6"));
    public static IssueId IssueSysZoneCrossSequenceReceiverGetterMustHaveASetOperand { get; } = new(Guid.Parse("a7162cf4-4aca-46b3-b313-5f86f2b86038"));
    /// <summary>
    /// The FunctionInstance entries are named for reference, mapping, connection point and
    /// linked-parameter checks; the last two split a mismatch into PLC type and parameter type,
    /// each with a separate identifier.
    /// </summary>
    public static IssueId IssueFunctionInstanceNotReferenced { get; } = new(Guid.Parse("f78bd0b5-ff3d-47ba-ad9d-1224a1b400d0"));
    public static IssueId IssueFunctionInstanceMappedParameterDoesNotExist { get; } = new(Guid.Parse("ad893655-da40-496a-8016-ae64e6fd6afb"));
    public static IssueId IssueFunctionInstanceConnectionPointDoesNotExist { get; } = new(Guid.Parse("0e1e722d-dd9d-4237-8e93-d5cca80c3d89"));
    public static IssueId IssueFunctionInstanceLinkedParameterIsNotFromSamePlcType { get; } = new(Guid.Parse("a3b29550-0e9e-4709-b67d-fa9606ad70ed"));
    public static IssueId IssueFunctionInstanceLinkedParameterIsNotFromSameParameterType { get; } = new(Guid.Parse("b7237d47-50a8-429f-9bf1-d95a62329759"));
    public static IssueId IssueLocalizationCustomKeyEmpty { get; } = new(Guid.Parse("76cea06c-8464-4d18-b495-1e444ab7ea30"));
    public static IssueId IssueFunctionTemplateInterfaceDoesNotExist { get; } = new(Guid.Parse("3285399d-dde9-4e70-af0e-02de223c226f"));
    public static IssueId IssueFunctionTemplateInterfaceConnectionPointDoesNotExist { get; } = new(Guid.Parse("b3dd2011-65b3-4a84-85f2-0a8f939b4e98"));
    public static IssueId IssueJumpStepCannotJumpIntoRepeater { get; } = new(Guid.Parse("f6471eec-d03f-4ea8-b37e-29ade4cc1845"));
}
