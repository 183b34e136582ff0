/*
 * Exposes the texts for the standard documentation sections as static read-only properties. Each
 * property copies the matching ExternalDocumentResource member, grouped into state machine, plant,
 * HWZ and sequence texts.
 */
namespace Bridelor.Documentation.Resource.Text;

/// <summary>
/// Initializers of get-only static properties run once when the class is first used. Any later
/// change in what ExternalDocumentResource returns is not reflected here.
/// </summary>
internal static class ExternalTextResources
{
    internal static string XXX { get; }= "TODO";
    
    internal static string Bridelor_Standard_StateMachine_Description { get; } = ExternalDocumentResource.Bridelor_Standard_StateMachine_Description;
    
    /// <summary>
    /// The plant group holds a general description, the TCMZ description with its warning, gate and
    /// fatal texts, and texts for parameters, grouping and process value connection.
    /// </summary>
    internal static string Bridelor_Standard_Plant_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Plant_Description;
    internal static string Bridelor_Standard_Plant_TCMZ_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Plant_TCMZ_Description;
    internal static string Bridelor_Standard_Plant_TCMZ_Warning { get; } = ExternalDocumentResource.Bridelor_Standard_Plant_TCMZ_Warning;
    internal static string Bridelor_Standard_Plant_TCMZ_Gate { get; } = ExternalDocumentResource.Bridelor_Standard_Plant_TCMZ_Gate;
    internal static string Bridelor_Standard_Plant_TCMZ_Fatal { get; } = ExternalDocumentResource.Bridelor_Standard_Plant_TCMZ_Fatal;
    internal static string Bridelor_Standard_Plant_Parameters_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Plant_Parameters_Description;
    internal static string Bridelor_Standard_Plant_Grouping_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Plant_Grouping_Description;
    internal static string Bridelor_Standard_Plant_ProcessValueConnection_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Plant_ProcessValueConnection_Description;
    
    /// <summary>
    /// This group repeats the plant's TCMZ set of description, warning, gate and fatal for HWZ, so
    /// a new TCMZ text needs adding in both groups.
    /// </summary>
    internal static string Bridelor_Standard_HWZ_Description { get; } = ExternalDocumentResource.Bridelor_Standard_HWZ_Description;
    internal static string Bridelor_Standard_HWZ_TCMZ_Description { get; } = ExternalDocumentResource.Bridelor_Standard_HWZ_TCMZ_Description;
    internal static string Bridelor_Standard_HWZ_TCMZ_Warning { get; } = ExternalDocumentResource.Bridelor_Standard_HWZ_TCMZ_Warning;
    internal static string Bridelor_Standard_HWZ_TCMZ_Gate { get; } = ExternalDocumentResource.Bridelor_Standard_HWZ_TCMZ_Gate;
    internal static string Bridelor_Standard_HWZ_TCMZ_Fatal { get; } = ExternalDocumentResource.Bridelor_Standard_HWZ_TCMZ_Fatal;
    
    
    
    /// <summary>
    /// The sequence group covers the system, logic and parameter layers plus the CMZ, MXIC,
    /// function and pair-check texts.
    /// </summary>
    internal static string Bridelor_Standard_Sequence_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Sequence_Description;
    internal static string Bridelor_Standard_Sequence_SystemLayer_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Sequence_SystemLayer_Description;
    internal static string Bridelor_Standard_Sequence_LogicLayer_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Sequence_LogicLayer_Description;
    internal static string Bridelor_Standard_Sequence_ParameterLayer_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Sequence_ParameterLayer_Description;
    internal static string Bridelor_Standard_Sequence_CMZ_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Sequence_CMZ_Description;
    internal static string Bridelor_Standard_Sequence_MXIC_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Sequence_MXIC_Description;
    internal static string Bridelor_Standard_Sequence_Functions_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Sequence_Functions_Description;
    internal static string Bridelor_Standard_Sequence_PairCheck_Description { get; } = ExternalDocumentResource.Bridelor_Standard_Sequence_PairCheck_Description;

}
