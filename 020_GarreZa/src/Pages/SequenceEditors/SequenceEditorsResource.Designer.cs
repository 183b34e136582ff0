namespace GarreZa.Pages.SequenceEditors {
    /// <summary>
    ///   Ein stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde automatisch von der StronglyTypedResourceBuilder-Klasse
    // über ein Tool wie ResGen oder Visual Studio generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SequenceEditorsResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SequenceEditorsResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Pages.SequenceEditors.SequenceEditorsResource", typeof(SequenceEditorsResource).Assembly);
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
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add ähnelt.
        /// </summary>
        public static string LanguageGridView_Add {
            get {
                return ResourceManager.GetString("LanguageGridView_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Default language ähnelt.
        /// </summary>
        public static string LanguageGridView_DefaultLanguage {
            get {
                return ResourceManager.GetString("LanguageGridView_DefaultLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete ähnelt.
        /// </summary>
        public static string LanguageGridView_Delete {
            get {
                return ResourceManager.GetString("LanguageGridView_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Language ähnelt.
        /// </summary>
        public static string LanguageGridView_Language {
            get {
                return ResourceManager.GetString("LanguageGridView_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die add hardware zone parameter ähnelt.
        /// </summary>
        public static string SelectParameterView_AddHwZoneParameter {
            get {
                return ResourceManager.GetString("SelectParameterView_AddHwZoneParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die add plant parameter ähnelt.
        /// </summary>
        public static string SelectParameterView_AddPlantParameter {
            get {
                return ResourceManager.GetString("SelectParameterView_AddPlantParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die add sequence parameter ähnelt.
        /// </summary>
        public static string SelectParameterView_AddSequenceParameter {
            get {
                return ResourceManager.GetString("SelectParameterView_AddSequenceParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Getter (master) ähnelt.
        /// </summary>
        public static string SequenceCrossSequenceMasterView_MasterGetter {
            get {
                return ResourceManager.GetString("SequenceCrossSequenceMasterView_MasterGetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Setter (master) ähnelt.
        /// </summary>
        public static string SequenceCrossSequenceMasterView_MasterSetter {
            get {
                return ResourceManager.GetString("SequenceCrossSequenceMasterView_MasterSetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Getter (slave) ähnelt.
        /// </summary>
        public static string SequenceCrossSequenceSlaveView_SlaveGetter {
            get {
                return ResourceManager.GetString("SequenceCrossSequenceSlaveView_SlaveGetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Setter (slave) ähnelt.
        /// </summary>
        public static string SequenceCrossSequenceSlaveView_SlaveSetter {
            get {
                return ResourceManager.GetString("SequenceCrossSequenceSlaveView_SlaveSetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add assembly ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AddAssembly {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AddAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add new CMZ ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AddNewCmz {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AddNewCmz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add new input parameter ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AddNewInputParameter {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AddNewInputParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add new output parameter ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AddNewOutputParameter {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AddNewOutputParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add new zone IN ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AddNewZoneIn {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AddNewZoneIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add new zone INOUT ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AddNewZoneInOut {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AddNewZoneInOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add new zone OUT ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AddNewZoneOut {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AddNewZoneOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CMZ-Dateianweisungen ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AssemblyCmz {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AssemblyCmz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beschreibung-Zuweisung ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AssemblyDescription {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AssemblyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die External I/O assignment ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AssemblyExternalIOs {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AssemblyExternalIOs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingabe-Zuweisung ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AssemblyInputs {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AssemblyInputs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Assembly not installed (incompatible) ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AssemblyNotInstalled {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AssemblyNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Output assignment ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AssemblyOutputs {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AssemblyOutputs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameter-Zuweisung ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AssemblyParameters {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AssemblyParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Treiber-Zuweisung ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_AssemblyRepository {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_AssemblyRepository", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create Parameter from Assembly ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_CreateParameterFromAssemblyParameter {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_CreateParameterFromAssemblyParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create Zone from Assembly ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_CreateZoneFromAssemblyInput {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_CreateZoneFromAssemblyInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create Zone from Assembly ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_CreateZoneFromAssemblyOutput {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_CreateZoneFromAssemblyOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete (only the Driver) ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_DeleteOnlyTheDriver {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_DeleteOnlyTheDriver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Description ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_Description {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Friendly name ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_FriendlyName {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_FriendlyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hardware IN assignment ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_HardwareInputs {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_HardwareInputs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hardware OUT assignment ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_HardwareOutputs {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_HardwareOutputs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingänge ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_Inputs {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_Inputs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Interface updated ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_InterfaceUpdated {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_InterfaceUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not installed ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_NotInstalled {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_NotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Original name ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_OriginalName {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_OriginalName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausgänge ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_Outputs {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_Outputs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameters CMZ ähnelt.
        /// </summary>
        public static string SequenceDriverLayerView_Parameters {
            get {
                return ResourceManager.GetString("SequenceDriverLayerView_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 100 % ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_100Percent {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_100Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 150 % ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_150Percent {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_150Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 200 % ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_200Percent {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_200Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 20% ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_20Percent {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_20Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 400 % ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_400Percent {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_400Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 50 % ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_50Percent {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_50Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 70 % ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_70Percent {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_70Percent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add comment ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_AddComment {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_AddComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add image ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_AddImage {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_AddImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add master or slave steps ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_AddMasterOrSlaveSteps {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_AddMasterOrSlaveSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add master step ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_AddMasterStep {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_AddMasterStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add slave steps ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_AddSlaveSteps {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_AddSlaveSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add steps ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_AddSteps {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_AddSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auto connect ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_AutoConnect {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_AutoConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cross sequence ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_CrossSequence {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_CrossSequence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Decision ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Decision {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Decision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fit into view ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_FitIntoView {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_FitIntoView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grid ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Grid {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Grid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Home ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Home {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Home", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jump ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Jump {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Jump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Layout ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Layout {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Layout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Page grid ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_PageGrid {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_PageGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Print steps ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_PrintSteps {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_PrintSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Redo ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Redo {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Redo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relayout steps ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_RelayoutSteps {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_RelayoutSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Repeater ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Repeater {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Repeater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save screenshot ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_SaveScreenshot {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_SaveScreenshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Step ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Step {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Step", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Step details ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_StepDetails {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_StepDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Step Id ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_StepId {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_StepId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timer ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Timer {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Timer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tools ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Tools {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Tools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Undo ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Undo {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die View ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_View {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zoom ähnelt.
        /// </summary>
        public static string SequenceLogicLayerView_Zoom {
            get {
                return ResourceManager.GetString("SequenceLogicLayerView_Zoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dragging ähnelt.
        /// </summary>
        public static string SequenceParameterListsView_Dragging {
            get {
                return ResourceManager.GetString("SequenceParameterListsView_Dragging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Driver parameter is connected action has been done prior ähnelt.
        /// </summary>
        public static string SequenceParameterListsView_IsDriverParamaterConnected {
            get {
                return ResourceManager.GetString("SequenceParameterListsView_IsDriverParamaterConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy to initial value ähnelt.
        /// </summary>
        public static string SequenceParametersView_CopyToInitialValue {
            get {
                return ResourceManager.GetString("SequenceParametersView_CopyToInitialValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dragging ähnelt.
        /// </summary>
        public static string SequenceParametersView_Dragging {
            get {
                return ResourceManager.GetString("SequenceParametersView_Dragging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit values ähnelt.
        /// </summary>
        public static string SequenceParametersView_EditValues {
            get {
                return ResourceManager.GetString("SequenceParametersView_EditValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Driver parameter is connected action has been done prior ähnelt.
        /// </summary>
        public static string SequenceParametersView_IsDriverParamaterConnected {
            get {
                return ResourceManager.GetString("SequenceParametersView_IsDriverParamaterConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Upload Values from PLC ähnelt.
        /// </summary>
        public static string SequenceParametersView_UploadValuesFromPlc {
            get {
                return ResourceManager.GetString("SequenceParametersView_UploadValuesFromPlc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export PLC code ähnelt.
        /// </summary>
        public static string SequencePlcCodeView_ExportPlcCode {
            get {
                return ResourceManager.GetString("SequencePlcCodeView_ExportPlcCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export PLC code without mapping ähnelt.
        /// </summary>
        public static string SequencePlcCodeView_ExportPlcCodeWithoutMapping {
            get {
                return ResourceManager.GetString("SequencePlcCodeView_ExportPlcCodeWithoutMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dragging ähnelt.
        /// </summary>
        public static string SequenceStepsView_Dragging {
            get {
                return ResourceManager.GetString("SequenceStepsView_Dragging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Driver parameter is connected action has been done prior ähnelt.
        /// </summary>
        public static string SequenceStepsView_IsDriverParamaterConnected {
            get {
                return ResourceManager.GetString("SequenceStepsView_IsDriverParamaterConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Actual ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Actual {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Actual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Avg ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Avg {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Avg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cycle ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Cycle {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Cycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Group ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Group {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Info {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Last ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Last {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Last", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Max ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Max {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Max", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Min ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Min {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_Name {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die # ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_NumberSign {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_NumberSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_TimeoutAdd {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_TimeoutAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Count ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_TimeoutCount {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_TimeoutCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timeout set ähnelt.
        /// </summary>
        public static string SequenceStepTimeMonitoringView_TimeoutSet {
            get {
                return ResourceManager.GetString("SequenceStepTimeMonitoringView_TimeoutSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add zones ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_AddZones {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_AddZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auto fill operands ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_AutoFillOperands {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_AutoFillOperands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clear selection ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ClearSelection {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ClearSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clone to inverted ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_CloneToInverted {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_CloneToInverted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connect to PLC ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ConnectToPlc {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ConnectToPlc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Copy {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Disconnect from PLC ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_DisconnectFromPlc {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_DisconnectFromPlc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dissolve repeater ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_DissolveRepeater {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_DissolveRepeater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Download operands ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_DownloadOperands {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_DownloadOperands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Edit {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit zone ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_EditZone {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_EditZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export operands ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ExportOperands {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ExportOperands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export to PDF ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ExportToPdf {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ExportToPdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Filter {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grid zoom ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_GridZoom {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_GridZoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grouping ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Grouping {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Grouping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Groups ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Groups {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Groups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Header height (pixel) ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_HeaderHeight {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_HeaderHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hide all system zones ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_HideAllSystemZones {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_HideAllSystemZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hide info column ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_HideInfoColumn {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_HideInfoColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Home ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Home {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Home", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import operands ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ImportOperands {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ImportOperands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manual header height ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ManualHeaderHeight {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ManualHeaderHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Misc ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Misc {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Misc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Online ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Online {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Online", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Operands ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Operands {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Operands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The operand changed from step ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_OperandsChangedDifferent {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_OperandsChangedDifferent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Other ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Other {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Paste ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Paste {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Paste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remove step ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_RemoveStep {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_RemoveStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remove zone ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_RemoveZone {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_RemoveZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Settings {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Show all system zones ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ShowAllSystemZones {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ShowAllSystemZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Step grouping ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_StepGrouping {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_StepGrouping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Step time monitoring ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_StepTimeMonitoring {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_StepTimeMonitoring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tools ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Tools {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Tools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Upload operands ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_UploadOperands {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_UploadOperands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die View ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_View {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zone header display (HMI) ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ZoneHeaderHmiText {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ZoneHeaderHmiText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zonen IN ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ZoneIn {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ZoneIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zonen INOUT ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ZoneInOut {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ZoneInOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zonen MEM ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ZoneMem {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ZoneMem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zonen OUT ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_ZoneOut {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_ZoneOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zones ähnelt.
        /// </summary>
        public static string SequenceSystemLayerView_Zones {
            get {
                return ResourceManager.GetString("SequenceSystemLayerView_Zones", resourceCulture);
            }
        }
    }
}
