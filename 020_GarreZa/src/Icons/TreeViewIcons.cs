/*
 * Exposes vector icons for tree views and menus as static properties, each looking up a Canvas
 * resource by key from the running WPF application. Every get makes a new FindResource call, so
 * Application.Current must exist and the key must resolve. A missing key throws
 * ResourceNotFoundException, and a resource that is not a Canvas throws InvalidCastException.
 * Several properties share one key, so editing that resource changes every property bound to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Icons;

public static class TreeViewIcons
{
    /// <summary>
    /// The solution node uses ApplicationBraces, the only key here without the Icon prefix.
    /// </summary>
    public static Canvas SolutionIcon { get { return (Canvas)Application.Current.FindResource("ApplicationBraces"); } }
    public static Canvas ProjectIcon { get { return (Canvas)Application.Current.FindResource("IconApplication"); } }
    public static Canvas TargetMashineIcon { get { return (Canvas)Application.Current.FindResource("IconMonitor"); } }
    public static Canvas LicenseIcon { get { return (Canvas)Application.Current.FindResource("IconKey"); } }
    public static Canvas NotesIcon { get { return (Canvas)Application.Current.FindResource("IconNotebookOutline"); } }
    public static Canvas PlantIcon { get { return (Canvas)Application.Current.FindResource("IconBoxLayered"); } }
    /// <summary>
    /// Remove and Delete both use IconTrashSolid, while DeleteModule uses IconX instead.
    /// </summary>
    public static Canvas Remove { get { return (Canvas)Application.Current.FindResource("IconTrashSolid"); } }
    /// <summary>
    /// CompileModel, Hmi and HmiStart all resolve IconGenerateHmi.
    /// </summary>
    public static Canvas CompileModel { get { return (Canvas)Application.Current.FindResource("IconGenerateHmi"); } }
    public static Canvas Rename { get { return (Canvas)Application.Current.FindResource("IconFromTextBox"); } }
    /// <summary>
    /// Explorer and Folder share IconFolder2.
    /// </summary>
    public static Canvas Explorer { get { return (Canvas)Application.Current.FindResource("IconFolder2"); } }
    /// <summary>
    /// Export, Export2 and PlcCode all resolve IconCode; ExportSeq and Import use the separate file
    /// export and import icons.
    /// </summary>
    public static Canvas Export { get { return (Canvas)Application.Current.FindResource("IconCode"); } }
    public static Canvas Hmi { get { return (Canvas)Application.Current.FindResource("IconGenerateHmi"); } }
    public static Canvas HmiStart { get { return (Canvas)Application.Current.FindResource("IconGenerateHmi"); } }
    public static Canvas Export2 { get { return (Canvas)Application.Current.FindResource("IconCode"); } }
    /// <summary>
    /// Copy and Paste use different resources, IconContentCopy and IconClipboardRegular.
    /// </summary>
    public static Canvas Copy { get { return (Canvas)Application.Current.FindResource("IconContentCopy"); } }
    public static Canvas ExportSeq { get { return (Canvas)Application.Current.FindResource("IconFileExport"); } }
    /// <summary>
    /// MoveUp and MoveDown are a matched pair of angle icons.
    /// </summary>
    public static Canvas MoveUp { get { return (Canvas)Application.Current.FindResource("IconAngleUpSolid"); } }
    public static Canvas MoveDown { get { return (Canvas)Application.Current.FindResource("IconAngleDownSolid"); } }
    public static Canvas Language { get { return (Canvas)Application.Current.FindResource("IconEarth"); } }
    /// <summary>
    /// ParameterList and Group share IconFormatListGroup.
    /// </summary>
    public static Canvas ParameterList { get { return (Canvas)Application.Current.FindResource("IconFormatListGroup"); } }
    public static Canvas Group { get { return (Canvas)Application.Current.FindResource("IconFormatListGroup"); } }
    /// <summary>
    /// IconBox backs ModuleHwZone, ModuleSequence, AddModule, Zones and Steps, while Module itself
    /// uses IconGrid3x3.
    /// </summary>
    public static Canvas ModuleHwZone { get { return (Canvas)Application.Current.FindResource("IconBox"); } }
    public static Canvas ModuleSequence { get { return (Canvas)Application.Current.FindResource("IconBox"); } }
    /// <summary>
    /// HmiPages uses a browser icon; single pages use IconShapesSolid, and plugin pages use
    /// IconPlugin.
    /// </summary>
    public static Canvas HmiPages { get { return (Canvas)Application.Current.FindResource("IconBrowser"); } }
    public static Canvas HmiPage { get { return (Canvas)Application.Current.FindResource("IconShapesSolid"); } }
    public static Canvas HmiPluginPage { get { return (Canvas)Application.Current.FindResource("IconPlugin"); } }
    public static Canvas Play { get { return (Canvas)Application.Current.FindResource("IconPlay"); } }
    public static Canvas AddModule { get { return (Canvas)Application.Current.FindResource("IconBox"); } }
    public static Canvas Add { get { return (Canvas)Application.Current.FindResource("IconAddSolid"); } }
    public static Canvas Redo { get { return (Canvas)Application.Current.FindResource("IconRedo"); } }
    public static Canvas Zones { get { return (Canvas)Application.Current.FindResource("IconBox"); } }
    public static Canvas Steps { get { return (Canvas)Application.Current.FindResource("IconBox"); } }
    /// <summary>
    /// CMZ uses the single envelope and MessageGroup the plural envelopes.
    /// </summary>
    public static Canvas CMZ { get { return (Canvas)Application.Current.FindResource("IconEnvelope"); } }
    public static Canvas Paste { get { return (Canvas)Application.Current.FindResource("IconClipboardRegular"); } }
    public static Canvas Import { get { return (Canvas)Application.Current.FindResource("IconFileImport"); } }

    /// <summary>
    /// LogicLayer uses IconDiagram; FunctionLayer shares IconFunctionRepo with most Function
    /// properties below.
    /// </summary>
    public static Canvas LogicLayer { get { return (Canvas)Application.Current.FindResource("IconDiagram"); } }
    public static Canvas FunctionLayer { get { return (Canvas)Application.Current.FindResource("IconFunctionRepo"); } }

    //Tree
    public static Canvas FunctionLibrary { get { return (Canvas)Application.Current.FindResource("IconFunctionRepo"); } }
    /// <summary>
    /// FunctionLibrary, FunctionOverview, FunctionTemplate, FunctionStruct and the template, struct
    /// and plain instance properties all return the same IconFunctionRepo resource, so these tree
    /// nodes cannot be told apart by icon.
    /// </summary>
    public static Canvas FunctionOverview { get { return (Canvas)Application.Current.FindResource("IconFunctionRepo"); } }

    public static Canvas FunctionTemplate { get { return (Canvas)Application.Current.FindResource("IconFunctionRepo"); } }
    public static Canvas FunctionStruct { get { return (Canvas)Application.Current.FindResource("IconFunctionRepo"); } }
    /// <summary>
    /// Compositions and their instances are the exception, both using IconCharC.
    /// </summary>
    public static Canvas FunctionComposition { get { return (Canvas)Application.Current.FindResource("IconCharC"); } }
    public static Canvas FunctionCompositionInstance { get { return (Canvas)Application.Current.FindResource("IconCharC"); } }
    public static Canvas FunctionTemplateInstance { get { return (Canvas)Application.Current.FindResource("IconFunctionRepo"); } }
    /// <summary>
    /// Interface instances use IconPlug, a different key from IconPlugin used by HmiPluginPage.
    /// </summary>
    public static Canvas FunctionInterfaceInstance { get { return (Canvas)Application.Current.FindResource("IconPlug"); } }
    public static Canvas FunctionStructInstance { get { return (Canvas)Application.Current.FindResource("IconFunctionRepo"); } }
    public static Canvas FunctionInstance { get { return (Canvas)Application.Current.FindResource("IconFunctionRepo"); } }

    /// <summary>
    /// The red and green variants come from their own keys, not from FunctionLayer's key, so each
    /// colour must exist as a resource of its own.
    /// </summary>
    public static Canvas FunctionLayerRed { get { return (Canvas)Application.Current.FindResource("IconFunctionRed"); } }
    public static Canvas FunctionLayerGreen { get { return (Canvas)Application.Current.FindResource("IconFunctionGreen"); } }

    public static Canvas Folder { get { return (Canvas)Application.Current.FindResource("IconFolder2"); } }
    public static Canvas File { get { return (Canvas)Application.Current.FindResource("IconFile"); } }
    public static Canvas Module { get { return (Canvas)Application.Current.FindResource("IconGrid3x3"); } }
    /// <summary>
    /// SequenceParameter has the same plain, red and green trio, built on code block keys.
    /// </summary>
    public static Canvas SequenceParameter { get { return (Canvas)Application.Current.FindResource("IconRegularCodeBlock"); } }
    public static Canvas SequenceParameterRed { get { return (Canvas)Application.Current.FindResource("IconRegularCodeBlockRed"); } }
    public static Canvas SequenceParameterGreen { get { return (Canvas)Application.Current.FindResource("IconRegularCodeBlockGreen"); } }

    public static Canvas CrossInterlock { get { return (Canvas)Application.Current.FindResource("IconRegularLink"); } }
    public static Canvas MessageGroup { get { return (Canvas)Application.Current.FindResource("IconEnvelopes"); } }

    public static Canvas PlcCode { get { return (Canvas)Application.Current.FindResource("IconCode"); } }

    /// <summary>
    /// Fatal, gate and warning fault lists each use their own envelope variant.
    /// </summary>
    public static Canvas TcmzFatalFaults { get { return (Canvas)Application.Current.FindResource("IconEnvelopeXCircleFill"); } }
    public static Canvas TcmzGateFaults { get { return (Canvas)Application.Current.FindResource("IconEnvelopeArrowRightBold"); } }
    public static Canvas TcmzWarningFaults { get { return (Canvas)Application.Current.FindResource("IconEnvelopeWarning"); } }

    public static Canvas Connected { get { return (Canvas)Application.Current.FindResource("IconConnect"); } }
    public static Canvas DeleteModule { get { return (Canvas)Application.Current.FindResource("IconX"); } }
    public static Canvas Delete { get { return (Canvas)Application.Current.FindResource("IconTrashSolid"); } }
    public static Canvas Diagnose { get { return (Canvas)Application.Current.FindResource("IconDiagnostic"); } }
    public static Canvas Settings { get { return (Canvas)Application.Current.FindResource("IconSettings"); } }
    /// <summary>
    /// Images uses IconImage and ProcessValues uses IconCircuit.
    /// </summary>
    public static Canvas Images { get { return (Canvas)Application.Current.FindResource("IconImage"); } }
    /// <summary>
    /// References, Nuget and Dll have separate icons: IconCubes, IconNuget and IconDll.
    /// </summary>
    public static Canvas References { get { return (Canvas)Application.Current.FindResource("IconCubes"); } }
    public static Canvas Nuget { get { return (Canvas)Application.Current.FindResource("IconNuget"); } }
    public static Canvas Dll { get { return (Canvas)Application.Current.FindResource("IconDll"); } }
    public static Canvas ProcessValues { get { return (Canvas)Application.Current.FindResource("IconCircuit"); } }
    /// <summary>
    /// The three zone properties map to IconZoneIn, IconZoneInOut and IconZoneOut, one resource per
    /// direction.
    /// </summary>
    public static Canvas ZoneIn { get { return (Canvas)Application.Current.FindResource("IconZoneIn"); } }
    public static Canvas ZoneInOut { get { return (Canvas)Application.Current.FindResource("IconZoneInOut"); } }
    public static Canvas ZoneOut { get { return (Canvas)Application.Current.FindResource("IconZoneOut"); } }
    /// <summary>
    /// Template uses IconTemplate, a different resource from the IconFunctionRepo used by
    /// FunctionTemplate.
    /// </summary>
    public static Canvas Template { get { return (Canvas)Application.Current.FindResource("IconTemplate"); } }
}
