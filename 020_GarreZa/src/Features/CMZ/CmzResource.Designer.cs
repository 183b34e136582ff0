namespace GarreZa.Features.CMZ {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert.
    // Wenn ein Mitglied entfernt oder hinzugefügt wird, führen Sie das ResGen-Tool erneut mit der /str-Option aus,
    // oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CmzResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CmzResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Features.CMZ.CmzResource", typeof(CmzResource).Assembly);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die HMI-Anzeigetext ähnelt.
        /// </summary>
        public static string Category_HmiDisplayText {
            get {
                return ResourceManager.GetString("Category_HmiDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatisches Rücksetzen ähnelt.
        /// </summary>
        public static string CmzDetailsView_AutoReset {
            get {
                return ResourceManager.GetString("CmzDetailsView_AutoReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlerverzögerung[ms] ähnelt.
        /// </summary>
        public static string CmzDetailsView_ErrorDelay {
            get {
                return ResourceManager.GetString("CmzDetailsView_ErrorDelay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe ähnelt.
        /// </summary>
        public static string CmzDetailsView_Group {
            get {
                return ResourceManager.GetString("CmzDetailsView_Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppenkategorie ähnelt.
        /// </summary>
        public static string CmzDetailsView_GroupCategory {
            get {
                return ResourceManager.GetString("CmzDetailsView_GroupCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hardware-Eingang ähnelt.
        /// </summary>
        public static string CmzDetailsView_HardwareInputDeclaration {
            get {
                return ResourceManager.GetString("CmzDetailsView_HardwareInputDeclaration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HMI-Anzeigetext ähnelt.
        /// </summary>
        public static string CmzDetailsView_HmiDisplayText {
            get {
                return ResourceManager.GetString("CmzDetailsView_HmiDisplayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HMI-Anzeigetitel ähnelt.
        /// </summary>
        public static string CmzDetailsView_HmiDisplayTitle {
            get {
                return ResourceManager.GetString("CmzDetailsView_HmiDisplayTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invertiert ähnelt.
        /// </summary>
        public static string CmzDetailsView_Inverted {
            get {
                return ResourceManager.GetString("CmzDetailsView_Inverted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string CmzDetailsView_Name {
            get {
                return ResourceManager.GetString("CmzDetailsView_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benennungskategorie ähnelt.
        /// </summary>
        public static string CmzDetailsView_NamingCategory {
            get {
                return ResourceManager.GetString("CmzDetailsView_NamingCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Optionskategorie ähnelt.
        /// </summary>
        public static string CmzDetailsView_OptionsCategory {
            get {
                return ResourceManager.GetString("CmzDetailsView_OptionsCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PLCOpen-Typ ähnelt.
        /// </summary>
        public static string CmzDetailsView_PlcOpenType {
            get {
                return ResourceManager.GetString("CmzDetailsView_PlcOpenType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zellentyp ähnelt.
        /// </summary>
        public static string CmzDetailsView_TypeCategory {
            get {
                return ResourceManager.GetString("CmzDetailsView_TypeCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fatal ähnelt.
        /// </summary>
        public static string CmzFatalFault_Header {
            get {
                return ResourceManager.GetString("CmzFatalFault_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zellenelemente beheben, die internen Fehler verursachen ähnelt.
        /// </summary>
        public static string CmzFatalFault_HeaderDescription {
            get {
                return ResourceManager.GetString("CmzFatalFault_HeaderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fortress ähnelt.
        /// </summary>
        public static string CmzGateFortressFault_Header {
            get {
                return ResourceManager.GetString("CmzGateFortressFault_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zellenelemente beheben, welche die Bewegung durch die Toraktuellen Zelle verhindern ähnelt.
        /// </summary>
        public static string CmzGateFortressFault_HeaderDescription {
            get {
                return ResourceManager.GetString("CmzGateFortressFault_HeaderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fatal ähnelt.
        /// </summary>
        public static string CmzPlantFatalFault_Header {
            get {
                return ResourceManager.GetString("CmzPlantFatalFault_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elemente beheben, die internen Fehler verursachen ähnelt.
        /// </summary>
        public static string CmzPlantFatalFault_HeaderDescription {
            get {
                return ResourceManager.GetString("CmzPlantFatalFault_HeaderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fortress ähnelt.
        /// </summary>
        public static string CmzPlantGateFortressFault_Header {
            get {
                return ResourceManager.GetString("CmzPlantGateFortressFault_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beheben von Elementen, welche die Bewegung durch die aktuelle Anlage verhindern, ähnelt.
        /// </summary>
        public static string CmzPlantGateFortressFault_HeaderDescription {
            get {
                return ResourceManager.GetString("CmzPlantGateFortressFault_HeaderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warnung ähnelt.
        /// </summary>
        public static string CmzPlantWarningFault_Header {
            get {
                return ResourceManager.GetString("CmzPlantWarningFault_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Elemente, die mit einem Zwischenraum versehen werden können, um die Zuordnung zu ermöglichen ähnelt.
        /// </summary>
        public static string CmzPlantWarningFault_HeaderDescription {
            get {
                return ResourceManager.GetString("CmzPlantWarningFault_HeaderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Um eine CMZ erneut zu triggern muss sie auf beiden Zuständen stehen für die angegebene Dauer ähnelt.
        /// </summary>
        public static string CmzTableEntry_AutoReset_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_AutoReset_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatisches Rücksetzen ähnelt.
        /// </summary>
        public static string CmzTableEntry_AutoReset_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_AutoReset_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktiviert die Hardware Erklärung des Eingangsparameters. ähnelt.
        /// </summary>
        public static string CmzTableEntry_DeclarationAsHardwareInput_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_DeclarationAsHardwareInput_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hardware-Eingang ähnelt.
        /// </summary>
        public static string CmzTableEntry_DeclarationAsHardwareInput_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_DeclarationAsHardwareInput_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Inhaltsangabe ähnelt.
        /// </summary>
        public static string CmzTableEntry_Description_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_Description_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Inhaltsangabe ähnelt.
        /// </summary>
        public static string CmzTableEntry_Description_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_Description_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einfügen eines Fehlerverzögerung von [ms] zum generierten Ausdruck der CMZ ähnelt.
        /// </summary>
        public static string CmzTableEntry_ErrorDelay_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_ErrorDelay_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlerverzögerung[ms] ähnelt.
        /// </summary>
        public static string CmzTableEntry_ErrorDelay_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_ErrorDelay_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Text für die Anzeige im HMI für die CMZ ähnelt.
        /// </summary>
        public static string CmzTableEntry_HmiText_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_HmiText_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HMI-Anzeigetext ähnelt.
        /// </summary>
        public static string CmzTableEntry_HmiText_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_HmiText_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invertiert das Zellenelement ähnelt.
        /// </summary>
        public static string CmzTableEntry_Inverted_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_Inverted_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invertiert ähnelt.
        /// </summary>
        public static string CmzTableEntry_Inverted_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_Inverted_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name des Statusfehlers ähnelt.
        /// </summary>
        public static string CmzTableEntry_Name_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_Name_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string CmzTableEntry_Name_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_Name_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sets the mode of the input parameter to edit ähnelt.
        /// </summary>
        public static string CmzTableEntry_ParameterMode_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_ParameterMode_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameter Modus ähnelt.
        /// </summary>
        public static string CmzTableEntry_ParameterMode_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_ParameterMode_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Setzt den Typen des Ausdruckes entweder Automatisch oder PLCOpen ähnelt.
        /// </summary>
        public static string CmzTableEntry_PlcOpenType_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_PlcOpenType_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur für PLCOpen Ausdrücke: ähnelt.
        /// </summary>
        public static string CmzTableEntry_PlcOpenType_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_PlcOpenType_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Definiert wo  in dem FUPLA Codebaustein die CMZ verwendet werden soll ähnelt.
        /// </summary>
        public static string CmzTableEntry_Section_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_Section_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abschnitt ähnelt.
        /// </summary>
        public static string CmzTableEntry_Section_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_Section_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erstellen Sie hier den Namen der Variable für die Rückmeldung des Zellenelements durch PLCOpen-Ausdruck ähnelt.
        /// </summary>
        public static string CmzTableEntry_VariableName_Description {
            get {
                return ResourceManager.GetString("CmzTableEntry_VariableName_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Variablenname ähnelt.
        /// </summary>
        public static string CmzTableEntry_VariableName_DisplayName {
            get {
                return ResourceManager.GetString("CmzTableEntry_VariableName_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte geben Sie eine Beschreibung für diese Statusfehlermeldung ein. ähnelt.
        /// </summary>
        public static string CmzUniqueNameValidationRule_EmptyName {
            get {
                return ResourceManager.GetString("CmzUniqueNameValidationRule_EmptyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Meldung und Filter ähnelt.
        /// </summary>
        public static string CmzView_Header {
            get {
                return ResourceManager.GetString("CmzView_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Elemente, die mit einem Zwischenraum versehen werden können, um die Zuordnung zu ermöglichen ähnelt.
        /// </summary>
        public static string CmzView_HeaderDescription {
            get {
                return ResourceManager.GetString("CmzView_HeaderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es ist nicht gestattet einen vorhanden Statusfehler hinzuzufügen. ähnelt.
        /// </summary>
        public static string CmzViewModel_AlreadyExistingCmz {
            get {
                return ResourceManager.GetString("CmzViewModel_AlreadyExistingCmz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Statusfehlermeldung ähnelt.
        /// </summary>
        public static string CmzViewModel_NewCmz {
            get {
                return ResourceManager.GetString("CmzViewModel_NewCmz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warnung ähnelt.
        /// </summary>
        public static string CmzWarningFault_Header {
            get {
                return ResourceManager.GetString("CmzWarningFault_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Elemente, die mit einem Zwischenraum versehen werden können, um die Zuordnung zu ermöglichen ähnelt.
        /// </summary>
        public static string CmzWarningFault_HeaderDescription {
            get {
                return ResourceManager.GetString("CmzWarningFault_HeaderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungültiger Wert für diese Spalte ähnelt.
        /// </summary>
        public static string ErrorCmzConfig {
            get {
                return ResourceManager.GetString("ErrorCmzConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Typ der Statusfehlermeldung ohne Ausdruck ist kein Boolscher-Typ. ähnelt.
        /// </summary>
        public static string ErrorNoBooleanTypeWithoutExpression {
            get {
                return ResourceManager.GetString("ErrorNoBooleanTypeWithoutExpression", resourceCulture);
            }
        }
    }
}
