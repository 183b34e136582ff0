#pragma warning disable 1591

namespace GarreZa.Property {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PropertyResource {
        
        /// <summary>
        /// Created on first read of ResourceManager and then shared by every label property below.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, so every lookup uses the calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and every member is static, so no instance is needed to read
        /// a label.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PropertyResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // This check is not locked. Concurrent first reads may each build a manager, and
                // the last assignment is kept; both read the same embedded resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded resources
                    // (namespace plus file name). If the namespace or the resx is renamed without
                    // it, every GetString throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Property.PropertyResource", typeof(PropertyResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Null here means "follow the thread's UI culture", not "use the invariant
                // culture".
                return resourceCulture;
            }
            set {
                // The field is static, so this changes the language of every label read
                // afterwards, on all threads and in all editors. Text already shown keeps its old
                // wording until it is read again.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Equals ähnelt.
        /// </summary>
        public static string AnalogFunction_Equals {
            // The AnalogFunction_ labels name the analog comparison choices, one entry per option,
            // None included, so each option can be translated on its own.
            get {
                // The key string must equal the entry name in the resx. GetString falls back from
                // the specific culture to its neutral parent and then to the invariant resources,
                // and returns null when none holds the key.
                return ResourceManager.GetString("AnalogFunction_Equals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GreaterEquals ähnelt.
        /// </summary>
        public static string AnalogFunction_GreaterEquals {
            get {
                return ResourceManager.GetString("AnalogFunction_GreaterEquals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GreaterThan ähnelt.
        /// </summary>
        public static string AnalogFunction_GreaterThan {
            get {
                return ResourceManager.GetString("AnalogFunction_GreaterThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LessEquals ähnelt.
        /// </summary>
        public static string AnalogFunction_LessEquals {
            get {
                return ResourceManager.GetString("AnalogFunction_LessEquals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LessThan ähnelt.
        /// </summary>
        public static string AnalogFunction_LessThan {
            get {
                return ResourceManager.GetString("AnalogFunction_LessThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die None ähnelt.
        /// </summary>
        public static string AnalogFunction_None {
            get {
                return ResourceManager.GetString("AnalogFunction_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Window ähnelt.
        /// </summary>
        public static string AnalogFunction_Window {
            get {
                return ResourceManager.GetString("AnalogFunction_Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invertiert ähnelt.
        /// </summary>
        public static string DecisionPathView_Inverted {
            // The DecisionPathView_ labels cover the mode selector, its three modes, the three
            // selection prompts and the invert checkbox of that editor.
            get {
                return ResourceManager.GetString("DecisionPathView_Inverted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameter ähnelt.
        /// </summary>
        public static string DecisionPathView_Parameter {
            get {
                return ResourceManager.GetString("DecisionPathView_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameter auswählen ähnelt.
        /// </summary>
        public static string DecisionPathView_ParameterName {
            get {
                return ResourceManager.GetString("DecisionPathView_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pfadauswahl nach ähnelt.
        /// </summary>
        public static string DecisionPathView_PathSelectionBy {
            get {
                return ResourceManager.GetString("DecisionPathView_PathSelectionBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Variable ähnelt.
        /// </summary>
        public static string DecisionPathView_Variable {
            get {
                return ResourceManager.GetString("DecisionPathView_Variable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Variable auswählen ähnelt.
        /// </summary>
        public static string DecisionPathView_VariableName {
            get {
                return ResourceManager.GetString("DecisionPathView_VariableName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zone ähnelt.
        /// </summary>
        public static string DecisionPathView_Zone {
            get {
                return ResourceManager.GetString("DecisionPathView_Zone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zone auswählen ähnelt.
        /// </summary>
        public static string DecisionPathView_ZoneName {
            get {
                return ResourceManager.GetString("DecisionPathView_ZoneName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die In ähnelt.
        /// </summary>
        public static string DriverConnectionParameterType_In {
            // DriverConnectionParameterType_ and DriverHardwareDirection_ both have In and Out
            // entries, but with different texts under separate keys. Translating one pair leaves
            // the other unchanged.
            get {
                return ResourceManager.GetString("DriverConnectionParameterType_In", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Out ähnelt.
        /// </summary>
        public static string DriverConnectionParameterType_Out {
            get {
                return ResourceManager.GetString("DriverConnectionParameterType_Out", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingang ähnelt.
        /// </summary>
        public static string DriverHardwareDirection_In {
            get {
                return ResourceManager.GetString("DriverHardwareDirection_In", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausgang ähnelt.
        /// </summary>
        public static string DriverHardwareDirection_Out {
            get {
                return ResourceManager.GetString("DriverHardwareDirection_Out", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ARRAY ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_ARRAY {
            // Each data type name has its own property, and the resource text equals the name. A
            // new type needs a resx entry and a regenerated class before it has a label.
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_ARRAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BOOL ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_BOOL {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_BOOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BYTE ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_BYTE {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_BYTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DERIVED ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_DERIVED {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_DERIVED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DINT ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_DINT {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_DINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DWORD ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_DWORD {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_DWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INT ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_INT {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_INT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LINT ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_LINT {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_LINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LREAL ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_LREAL {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_LREAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LWORD ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_LWORD {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_LWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die REAL ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_REAL {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_REAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SINT ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_SINT {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_SINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die STRING ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_STRING {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TIME ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_TIME {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UDINT ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_UDINT {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_UDINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UINT ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_UINT {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_UINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ULINT ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_ULINT {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_ULINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USINT ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_USINT {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_USINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WORD ähnelt.
        /// </summary>
        public static string FunctionConnectionDataTypes_WORD {
            get {
                return ResourceManager.GetString("FunctionConnectionDataTypes_WORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogfunktion ähnelt.
        /// </summary>
        public static string InputModeView_AnalogFunction {
            get {
                return ResourceManager.GetString("InputModeView_AnalogFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analoger Sollwert Parameter ähnelt.
        /// </summary>
        public static string InputModeView_AnalogSetpointParameter {
            // This has the same text as OutputModeView_AnalogSetpointParameter but its own key, so
            // input and output wording can differ in a translation.
            get {
                return ResourceManager.GetString("InputModeView_AnalogSetpointParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingangsmodus ähnelt.
        /// </summary>
        public static string InputModeView_InputMode {
            get {
                return ResourceManager.GetString("InputModeView_InputMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fensterbereich Höchstwert ähnelt.
        /// </summary>
        public static string InputModeView_WindowLimitHigh {
            get {
                return ResourceManager.GetString("InputModeView_WindowLimitHigh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fensterbereich Mindestwert ähnelt.
        /// </summary>
        public static string InputModeView_WindowLimitLow {
            get {
                return ResourceManager.GetString("InputModeView_WindowLimitLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analoger Sollwert Parameter ähnelt.
        /// </summary>
        public static string OutputModeView_AnalogSetpointParameter {
            get {
                return ResourceManager.GetString("OutputModeView_AnalogSetpointParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausgangsmodus ähnelt.
        /// </summary>
        public static string OutputModeView_OutputMode {
            get {
                return ResourceManager.GetString("OutputModeView_OutputMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auswählen ähnelt.
        /// </summary>
        public static string SelectItem {
            // SelectItem has no view prefix, so more than one editor can share this prompt.
            get {
                return ResourceManager.GetString("SelectItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zone ähnelt.
        /// </summary>
        public static string ZoneInfoView_Name {
            // This holds the same text as DecisionPathView_Zone under a different key. Changing
            // one does not change the other.
            get {
                return ResourceManager.GetString("ZoneInfoView_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Variablenname ähnelt.
        /// </summary>
        public static string ZoneInfoView_VariableName {
            get {
                return ResourceManager.GetString("ZoneInfoView_VariableName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Variabename Eingang ähnelt.
        /// </summary>
        public static string ZoneInfoView_VariableNameInput {
            get {
                return ResourceManager.GetString("ZoneInfoView_VariableNameInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Variablenname Ausgang ähnelt.
        /// </summary>
        public static string ZoneInfoView_VariableNameOutput {
            get {
                return ResourceManager.GetString("ZoneInfoView_VariableNameOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zonenursprung ähnelt.
        /// </summary>
        public static string ZoneInfoView_ZoneOrigin {
            get {
                return ResourceManager.GetString("ZoneInfoView_ZoneOrigin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog Parameter ähnelt.
        /// </summary>
        public static string ZoneSignalMode_AnalogParameter {
            // The ZoneSignalMode_ labels name the signal mode choices, None included.
            get {
                return ResourceManager.GetString("ZoneSignalMode_AnalogParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogwert ähnelt.
        /// </summary>
        public static string ZoneSignalMode_AnalogValue {
            get {
                return ResourceManager.GetString("ZoneSignalMode_AnalogValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Binärsignal ähnelt.
        /// </summary>
        public static string ZoneSignalMode_Digital {
            get {
                return ResourceManager.GetString("ZoneSignalMode_Digital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keinen ähnelt.
        /// </summary>
        public static string ZoneSignalMode_None {
            get {
                return ResourceManager.GetString("ZoneSignalMode_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameter ähnelt.
        /// </summary>
        public static string ZoneSignalMode_Parameter {
            // This has the same text as DecisionPathView_Parameter but is a separate entry.
            get {
                return ResourceManager.GetString("ZoneSignalMode_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameterliste ähnelt.
        /// </summary>
        public static string ZoneSignalMode_ParameterList {
            get {
                return ResourceManager.GetString("ZoneSignalMode_ParameterList", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
