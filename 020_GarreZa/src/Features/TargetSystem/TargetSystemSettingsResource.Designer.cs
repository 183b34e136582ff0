namespace GarreZa.Features.TargetSystem {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ".ResX"-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TargetSystemSettingsResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TargetSystemSettingsResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreZa.Features.TargetSystem.TargetSystemSettingsResource", typeof(TargetSystemSettingsResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft für alle
        ///   Ressourcenzuordnungssuchvorgänge, die diese stark typisierte Ressourcenklasse verwenden.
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Anwenden ähnelt.
        /// </summary>
        public static string ApplyButtonText {
            get {
                return ResourceManager.GetString("ApplyButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Information ähnelt.
        /// </summary>
        public static string ConfirmationGroupHeader {
            get {
                return ResourceManager.GetString("ConfirmationGroupHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überprüfen Sie die Einstellungen. ähnelt.
        /// </summary>
        public static string Error_Ads_CheckSettings {
            get {
                return ResourceManager.GetString("Error_Ads_CheckSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TwinCAT (TC3) ADS Bibliothek nicht gefunden ähnelt.
        /// </summary>
        public static string Error_Ads_DllNotFound {
            get {
                return ResourceManager.GetString("Error_Ads_DllNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SPS-Einstellungen überprüfen ähnelt.
        /// </summary>
        public static string Error_Ads_PlcProperties {
            get {
                return ResourceManager.GetString("Error_Ads_PlcProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einsatzzielpfad &quot;{0}&quot; innerhalb angegebener Zeit nicht erreichbar ähnelt.
        /// </summary>
        public static string Error_NetworkShare {
            get {
                return ResourceManager.GetString("Error_NetworkShare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überprüfen Sie die angegebene Adresse des OPC UA Servers. ähnelt.
        /// </summary>
        public static string Error_OpcUa_CheckAddressAndPort {
            get {
                return ResourceManager.GetString("Error_OpcUa_CheckAddressAndPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbindung zu &quot;{0}&quot; kann nicht hergestellt werden. ähnelt.
        /// </summary>
        public static string Error_OpcUa_GeneralMessage {
            get {
                return ResourceManager.GetString("Error_OpcUa_GeneralMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbindung zu &quot;{0}&quot; kann nicht hergestellt werden. [{1}] ähnelt.
        /// </summary>
        public static string Error_OpcUa_GeneralMessageInnerException {
            get {
                return ResourceManager.GetString("Error_OpcUa_GeneralMessageInnerException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Serveradresse nicht gefunden ähnelt.
        /// </summary>
        public static string Error_OpcUa_ServerAddress {
            get {
                return ResourceManager.GetString("Error_OpcUa_ServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einsatzziel-Fenster #{0} ähnelt.
        /// </summary>
        public static string HmiTargetWindowSettings {
            get {
                return ResourceManager.GetString("HmiTargetWindowSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz ähnelt.
        /// </summary>
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbunden ähnelt.
        /// </summary>
        public static string LicenseInformationView_Connected {
            get {
                return ResourceManager.GetString("LicenseInformationView_Connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbindungsaufbau ähnelt.
        /// </summary>
        public static string LicenseInformationView_Connecting {
            get {
                return ResourceManager.GetString("LicenseInformationView_Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbindungsstatus ähnelt.
        /// </summary>
        public static string LicenseInformationView_ConnectionState {
            get {
                return ResourceManager.GetString("LicenseInformationView_ConnectionState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktueller Lizenzschlüssel ähnelt.
        /// </summary>
        public static string LicenseInformationView_CurrentLicenseKey {
            get {
                return ResourceManager.GetString("LicenseInformationView_CurrentLicenseKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeviceID ähnelt.
        /// </summary>
        public static string LicenseInformationView_DeviceId {
            get {
                return ResourceManager.GetString("LicenseInformationView_DeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht verbunden ähnelt.
        /// </summary>
        public static string LicenseInformationView_Disconnected {
            get {
                return ResourceManager.GetString("LicenseInformationView_Disconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungültig ähnelt.
        /// </summary>
        public static string LicenseInformationView_NotValid {
            get {
                return ResourceManager.GetString("LicenseInformationView_NotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wiederherstellen ähnelt.
        /// </summary>
        public static string LicenseInformationView_Reconnect {
            get {
                return ResourceManager.GetString("LicenseInformationView_Reconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzanfrage senden ähnelt.
        /// </summary>
        public static string LicenseInformationView_SendLicenseRequest {
            get {
                return ResourceManager.GetString("LicenseInformationView_SendLicenseRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Information zur Lizenz ähnelt.
        /// </summary>
        public static string LicenseInformationView_Title {
            get {
                return ResourceManager.GetString("LicenseInformationView_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz aktualisieren ähnelt.
        /// </summary>
        public static string LicenseInformationView_UpdateLicense {
            get {
                return ResourceManager.GetString("LicenseInformationView_UpdateLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gültig ähnelt.
        /// </summary>
        public static string LicenseInformationView_Valid {
            get {
                return ResourceManager.GetString("LicenseInformationView_Valid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzwerte konnten nicht gelesen werden ähnelt.
        /// </summary>
        public static string LicenseInformationViewModel_LicenseValuesCannotBeRead {
            get {
                return ResourceManager.GetString("LicenseInformationViewModel_LicenseValuesCannotBeRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Versenden ähnelt.
        /// </summary>
        public static string LicenseReqestView_Send {
            get {
                return ResourceManager.GetString("LicenseReqestView_Send", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Straße ähnelt.
        /// </summary>
        public static string LicenseRequestView_Address {
            get {
                return ResourceManager.GetString("LicenseRequestView_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firma ähnelt.
        /// </summary>
        public static string LicenseRequestView_Company {
            get {
                return ResourceManager.GetString("LicenseRequestView_Company", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kontaktdaten ähnelt.
        /// </summary>
        public static string LicenseRequestView_ContactDetails {
            get {
                return ResourceManager.GetString("LicenseRequestView_ContactDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überprüfen Sie die angegebenen Kontaktdaten. ähnelt.
        /// </summary>
        public static string LicenseRequestView_ContactDetailsInfo {
            get {
                return ResourceManager.GetString("LicenseRequestView_ContactDetailsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Land ähnelt.
        /// </summary>
        public static string LicenseRequestView_Country {
            get {
                return ResourceManager.GetString("LicenseRequestView_Country", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Email ähnelt.
        /// </summary>
        public static string LicenseRequestView_Email {
            get {
                return ResourceManager.GetString("LicenseRequestView_Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die per E-Mail senden ähnelt.
        /// </summary>
        public static string LicenseRequestView_EmailIntro {
            get {
                return ResourceManager.GetString("LicenseRequestView_EmailIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzanfrage ähnelt.
        /// </summary>
        public static string LicenseRequestView_EmaiSubject {
            get {
                return ResourceManager.GetString("LicenseRequestView_EmaiSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Ermitteln der Version: ähnelt.
        /// </summary>
        public static string LicenseRequestView_ErrorWhileGettingVersion {
            get {
                return ResourceManager.GetString("LicenseRequestView_ErrorWhileGettingVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorname ähnelt.
        /// </summary>
        public static string LicenseRequestView_FirstName {
            get {
                return ResourceManager.GetString("LicenseRequestView_FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nachname ähnelt.
        /// </summary>
        public static string LicenseRequestView_LastName {
            get {
                return ResourceManager.GetString("LicenseRequestView_LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz Geräte Id: ähnelt.
        /// </summary>
        public static string LicenseRequestView_LicenseDeviceId {
            get {
                return ResourceManager.GetString("LicenseRequestView_LicenseDeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine? ähnelt.
        /// </summary>
        public static string LicenseRequestView_NoDeviceId {
            get {
                return ResourceManager.GetString("LicenseRequestView_NoDeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PLZ ähnelt.
        /// </summary>
        public static string LicenseRequestView_PostalCode {
            get {
                return ResourceManager.GetString("LicenseRequestView_PostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GarreZa Version: ähnelt.
        /// </summary>
        public static string LicenseRequestView_GarreZaVersion {
            get {
                return ResourceManager.GetString("LicenseRequestView_GarreZaVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Telefonnummer ähnelt.
        /// </summary>
        public static string LicenseRequestView_TelephoneNumber {
            get {
                return ResourceManager.GetString("LicenseRequestView_TelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stadt ähnelt.
        /// </summary>
        public static string LicenseRequestView_Town {
            get {
                return ResourceManager.GetString("LicenseRequestView_Town", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz-Anfrage ähnelt.
        /// </summary>
        public static string LicenseRequesView_Title {
            get {
                return ResourceManager.GetString("LicenseRequesView_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HMI-Dateien manuell am Zielgerät aktivieren ähnelt.
        /// </summary>
        public static string ManuallyTransferHmiFiles {
            get {
                return ResourceManager.GetString("ManuallyTransferHmiFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wert sollte zwischen 0 und {0} liegen ähnelt.
        /// </summary>
        public static string NamespaceIndexValidationRule_ValueMustBeInRange {
            get {
                return ResourceManager.GetString("NamespaceIndexValidationRule_ValueMustBeInRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wert sollte nicht null sein ähnelt.
        /// </summary>
        public static string NamespaceIndexValidationRule_ValueNull {
            get {
                return ResourceManager.GetString("NamespaceIndexValidationRule_ValueNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einsatzziel-Netzwerkpfad: ähnelt.
        /// </summary>
        public static string NetworkShareToDeployHmi {
            get {
                return ResourceManager.GetString("NetworkShareToDeployHmi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kennwort ähnelt.
        /// </summary>
        public static string OpcPassword {
            get {
                return ResourceManager.GetString("OpcPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adresse des OPC UA-Servers: ähnelt.
        /// </summary>
        public static string OpcServerAddress {
            get {
                return ResourceManager.GetString("OpcServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;opc.tcp://192.168.66.68:4840&quot; im Feld &quot;Adresse des OPC UA-Servers&quot; eingeben ähnelt.
        /// </summary>
        public static string OpcServerAddressWatermark {
            get {
                return ResourceManager.GetString("OpcServerAddressWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherheitsmodus ähnelt.
        /// </summary>
        public static string OpcServerSecurityMode {
            get {
                return ResourceManager.GetString("OpcServerSecurityMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherheitsrichtlinie ähnelt.
        /// </summary>
        public static string OpcServerSecurityPolicy {
            get {
                return ResourceManager.GetString("OpcServerSecurityPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzername ähnelt.
        /// </summary>
        public static string OpcUsername {
            get {
                return ResourceManager.GetString("OpcUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einsatzziel Auswählen ähnelt.
        /// </summary>
        public static string SelectTargetSystem {
            get {
                return ResourceManager.GetString("SelectTargetSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BRIDELOR-Tags ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_LicensedBridelorTags {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_LicensedBridelorTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerzonen (alle) ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfAllZones {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfAllZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Sync Zonen ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfCmz {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfCmz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benötigte BRIDELOR-Tags ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfMinNeededBridelorTags {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfMinNeededBridelorTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl BRIDELOR-Tags ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfNeededBridelorTags {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfNeededBridelorTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameterzonen ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfParameters {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prozessschrittzonen ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfSteps {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerzonen (Prozessschritte) ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfStepsAndUserZones {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfStepsAndUserZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Systemzonen ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfSystemZones {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfSystemZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modulzonen ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_NoOfUserZones {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_NoOfUserZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BRIDELOR-Tags ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_BridelorTags {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_BridelorTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BRIDELOR-Tags Information ähnelt.
        /// </summary>
        public static string BridelorTagsInfoView_BridelorTagsInfo {
            get {
                return ResourceManager.GetString("BridelorTagsInfoView_BridelorTagsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Lizenz konnte nicht abgerufen werden. &quot;
        ///        ähnelt.
        /// </summary>
        public static string BridelorTagsInfoViewModel_ErrorCheckLicense {
            get {
                return ResourceManager.GetString("BridelorTagsInfoViewModel_ErrorCheckLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Lizenz konnte nicht abgerufen werden. &quot;
        ///        ähnelt.
        /// </summary>
        public static string BridelorTagsInfoViewModel_ErrorGettingLicenseConnection {
            get {
                return ResourceManager.GetString("BridelorTagsInfoViewModel_ErrorGettingLicenseConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Lizenz gefunden ähnelt.
        /// </summary>
        public static string BridelorTagsInfoViewModel_NoLicenseForRequestId {
            get {
                return ResourceManager.GetString("BridelorTagsInfoViewModel_NoLicenseForRequestId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BRIDELOR-Tags ähnelt.
        /// </summary>
        public static string BridelorTagsView_Title {
            get {
                return ResourceManager.GetString("BridelorTagsView_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zielsystem mit ADS wurde angelegt ähnelt.
        /// </summary>
        public static string Success_Ads {
            get {
                return ResourceManager.GetString("Success_Ads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einsatzziel &quot;{0}&quot; erreicht. ähnelt.
        /// </summary>
        public static string Success_NetworkShare {
            get {
                return ResourceManager.GetString("Success_NetworkShare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zielsystem mit OPC UA wurde angelegt ähnelt.
        /// </summary>
        public static string Success_OpcUa {
            get {
                return ResourceManager.GetString("Success_OpcUa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OPC-UA-Zielsystem ähnelt.
        /// </summary>
        public static string TargetOpcUaSettings {
            get {
                return ResourceManager.GetString("TargetOpcUaSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zielsystem ähnelt.
        /// </summary>
        public static string TargetSystem {
            get {
                return ResourceManager.GetString("TargetSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tage ähnelt.
        /// </summary>
        public static string TargetSystemSettings_EveryDaySelectionHeader {
            get {
                return ResourceManager.GetString("TargetSystemSettings_EveryDaySelectionHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeitbereich ähnelt.
        /// </summary>
        public static string TargetSystemSettings_EveryDayTimeRangeHeader {
            get {
                return ResourceManager.GetString("TargetSystemSettings_EveryDayTimeRangeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen für das Ereignisprotokoll ähnelt.
        /// </summary>
        public static string TargetSystemSettings_HeaderEventLogSettings {
            get {
                return ResourceManager.GetString("TargetSystemSettings_HeaderEventLogSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen für die Berichterstellung ähnelt.
        /// </summary>
        public static string TargetSystemSettings_HeaderReportSettings {
            get {
                return ResourceManager.GetString("TargetSystemSettings_HeaderReportSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Basis-ID ähnelt.
        /// </summary>
        public static string TargetSystemSettings_OpcUaBaseIdentifier {
            get {
                return ResourceManager.GetString("TargetSystemSettings_OpcUaBaseIdentifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Namespace-Index ähnelt.
        /// </summary>
        public static string TargetSystemSettings_OpcUaNamespaceIndex {
            get {
                return ResourceManager.GetString("TargetSystemSettings_OpcUaNamespaceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Separator ähnelt.
        /// </summary>
        public static string TargetSystemSettings_OpcUaSeparator {
            get {
                return ResourceManager.GetString("TargetSystemSettings_OpcUaSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SPS-CSV-Erfassungsverzeichnis ähnelt.
        /// </summary>
        public static string TargetSystemSettings_PlcCsvFolderPath {
            get {
                return ResourceManager.GetString("TargetSystemSettings_PlcCsvFolderPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berichtsverzeichnis ähnelt.
        /// </summary>
        public static string TargetSystemSettings_ReportFolderPath {
            get {
                return ResourceManager.GetString("TargetSystemSettings_ReportFolderPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berichtsintervall in Minuten ähnelt.
        /// </summary>
        public static string TargetSystemSettings_ReportInterval {
            get {
                return ResourceManager.GetString("TargetSystemSettings_ReportInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl der Ringpufferspeicher-Einträge ähnelt.
        /// </summary>
        public static string TargetSystemSettings_ReportRingpufferEntries {
            get {
                return ResourceManager.GetString("TargetSystemSettings_ReportRingpufferEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berichtsart ähnelt.
        /// </summary>
        public static string TargetSystemSettings_ReportType {
            get {
                return ResourceManager.GetString("TargetSystemSettings_ReportType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Freitag ähnelt.
        /// </summary>
        public static string TargetSystemSettings_SelectionFriday {
            get {
                return ResourceManager.GetString("TargetSystemSettings_SelectionFriday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Montag ähnelt.
        /// </summary>
        public static string TargetSystemSettings_SelectionMonday {
            get {
                return ResourceManager.GetString("TargetSystemSettings_SelectionMonday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Samstag ähnelt.
        /// </summary>
        public static string TargetSystemSettings_SelectionSaturday {
            get {
                return ResourceManager.GetString("TargetSystemSettings_SelectionSaturday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sonntag ähnelt.
        /// </summary>
        public static string TargetSystemSettings_SelectionSunday {
            get {
                return ResourceManager.GetString("TargetSystemSettings_SelectionSunday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Donnerstag ähnelt.
        /// </summary>
        public static string TargetSystemSettings_SelectionThursday {
            get {
                return ResourceManager.GetString("TargetSystemSettings_SelectionThursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dienstag ähnelt.
        /// </summary>
        public static string TargetSystemSettings_SelectionTuesday {
            get {
                return ResourceManager.GetString("TargetSystemSettings_SelectionTuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mittwoch ähnelt.
        /// </summary>
        public static string TargetSystemSettings_SelectionWednesday {
            get {
                return ResourceManager.GetString("TargetSystemSettings_SelectionWednesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speicherintervall in Minuten ähnelt.
        /// </summary>
        public static string TargetSystemSettings_StorageInterval {
            get {
                return ResourceManager.GetString("TargetSystemSettings_StorageInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl der Ringpufferspeicher-Einträge ähnelt.
        /// </summary>
        public static string TargetSystemSettings_StorageRingpufferEntries {
            get {
                return ResourceManager.GetString("TargetSystemSettings_StorageRingpufferEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speicherart ähnelt.
        /// </summary>
        public static string TargetSystemSettings_StorageType {
            get {
                return ResourceManager.GetString("TargetSystemSettings_StorageType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TwinCAT-Zielsystem ähnelt.
        /// </summary>
        public static string TargetTwinCatSettings {
            get {
                return ResourceManager.GetString("TargetTwinCatSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TwinCAT (TC3) ADS Verbindung testen ähnelt.
        /// </summary>
        public static string TestAdsConnection {
            get {
                return ResourceManager.GetString("TestAdsConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einsatzziel-Netzwerkpfad auf Verfügbarkeit testen ähnelt.
        /// </summary>
        public static string TestConnection {
            get {
                return ResourceManager.GetString("TestConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OPC UA-Verbindung testen ähnelt.
        /// </summary>
        public static string TestOpcConnection {
            get {
                return ResourceManager.GetString("TestOpcConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abgebrochen ähnelt.
        /// </summary>
        public static string TransfereStatus_Aborted {
            get {
                return ResourceManager.GetString("TransfereStatus_Aborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausnahme ähnelt.
        /// </summary>
        public static string TransfereStatus_Exception {
            get {
                return ResourceManager.GetString("TransfereStatus_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gestartet ähnelt.
        /// </summary>
        public static string TransfereStatus_Started {
            get {
                return ResourceManager.GetString("TransfereStatus_Started", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start... ähnelt.
        /// </summary>
        public static string TransfereStatus_Starting {
            get {
                return ResourceManager.GetString("TransfereStatus_Starting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fertig ähnelt.
        /// </summary>
        public static string TransfereStatus_Successful {
            get {
                return ResourceManager.GetString("TransfereStatus_Successful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dateibereitstellung ähnelt.
        /// </summary>
        public static string TransfereStatus_TransferedFile {
            get {
                return ResourceManager.GetString("TransfereStatus_TransferedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HMI-Dateien nach Generierung am Zielgerät deployen ähnelt.
        /// </summary>
        public static string TransferHmiAfterGeneration {
            get {
                return ResourceManager.GetString("TransferHmiAfterGeneration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AMSNetID des liveTwincat Systems: ähnelt.
        /// </summary>
        public static string TwinCatAMSNetId {
            get {
                return ResourceManager.GetString("TwinCatAMSNetId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die lokale AMSNetID: ähnelt.
        /// </summary>
        public static string TwinCatPlcLocal {
            get {
                return ResourceManager.GetString("TwinCatPlcLocal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port: ähnelt.
        /// </summary>
        public static string TwinCatPlcPort {
            get {
                return ResourceManager.GetString("TwinCatPlcPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestätigung des Aktivierungscodes ähnelt.
        /// </summary>
        public static string UpdateLicenseView_ActivationCodeCheckResult {
            get {
                return ResourceManager.GetString("UpdateLicenseView_ActivationCodeCheckResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzschlüssel übernehmen ähnelt.
        /// </summary>
        public static string UpdateLicenseView_ApplyTheKey {
            get {
                return ResourceManager.GetString("UpdateLicenseView_ApplyTheKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Aktivierungscodes prüfen ähnelt.
        /// </summary>
        public static string UpdateLicenseView_CheckAllActivationCodes {
            get {
                return ResourceManager.GetString("UpdateLicenseView_CheckAllActivationCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Request Id eingeben ähnelt.
        /// </summary>
        public static string UpdateLicenseView_CheckForAlreadyLicensedRequestID {
            get {
                return ResourceManager.GetString("UpdateLicenseView_CheckForAlreadyLicensedRequestID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktivierungscode eingeben ähnelt.
        /// </summary>
        public static string UpdateLicenseView_EnterActivationCode {
            get {
                return ResourceManager.GetString("UpdateLicenseView_EnterActivationCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzschlüssel generiert ähnelt.
        /// </summary>
        public static string UpdateLicenseView_GeneratedLicenseKey {
            get {
                return ResourceManager.GetString("UpdateLicenseView_GeneratedLicenseKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Generiere Lizenzschlüssel aus allen Aktivierungscodes ähnelt.
        /// </summary>
        public static string UpdateLicenseView_GenerateKeyFromAllActivationCodes {
            get {
                return ResourceManager.GetString("UpdateLicenseView_GenerateKeyFromAllActivationCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz aus Aktivierungscodes bestimmen. ähnelt.
        /// </summary>
        public static string UpdateLicenseView_GetLicenseFromActivationCodes {
            get {
                return ResourceManager.GetString("UpdateLicenseView_GetLicenseFromActivationCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzschlüssel ähnelt.
        /// </summary>
        public static string UpdateLicenseView_LicenseKey {
            get {
                return ResourceManager.GetString("UpdateLicenseView_LicenseKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Request ID ähnelt.
        /// </summary>
        public static string UpdateLicenseView_RequestId {
            get {
                return ResourceManager.GetString("UpdateLicenseView_RequestId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BRIDELOR-Tags benötigt ähnelt.
        /// </summary>
        public static string UpdateLicenseView_BridelorTagsNeeded {
            get {
                return ResourceManager.GetString("UpdateLicenseView_BridelorTagsNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzschlüssel setzen ähnelt.
        /// </summary>
        public static string UpdateLicenseView_SetLicense {
            get {
                return ResourceManager.GetString("UpdateLicenseView_SetLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz aktualisieren ähnelt.
        /// </summary>
        public static string UpdateLicenseView_Title {
            get {
                return ResourceManager.GetString("UpdateLicenseView_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktivierungscode(s) aktivieren? ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_ActivateLicenseKeysQuestion {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_ActivateLicenseKeysQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzschlüssel aktivieren ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_ActivateLicenseKeysTitle {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_ActivateLicenseKeysTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Aktivierungscodes konnte nicht geprüft werden. &quot;
        ///        ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_ErrorCheckingActivationCodes {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_ErrorCheckingActivationCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Lizenz konnte nicht geprüft werden. &quot;
        ///        ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_ErrorCheckingLicenseKey {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_ErrorCheckingLicenseKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz konnte nicht abgerufen werden. ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_ErrorGettingLicenseConnection {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_ErrorGettingLicenseConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Beim Erstellen des Lizenzschlüssels ist ein Fehler aufgetreten. &quot;
        ///        ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_ErrorWhileGenerating {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_ErrorWhileGenerating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es wurde ein gültiger Lizenzschlüssel generiert. Möchten Sie ihn anwenden? ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_GenerateLicenseKeySuccess {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_GenerateLicenseKeySuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Wiederherstellung des Lizenzschlüssels war erfolgreich. ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_LicenseKeyRestoreSuccess {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_LicenseKeyRestoreSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es konnten keine aktivierbaren Aktivierungscodes gefunden werden. ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_NoActivatableCodes {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_NoActivatableCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine Lizenz gefunden ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_NoLicenseForRequestId {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_NoLicenseForRequestId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es wurde keine Request Id gefunden ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_NoRequestIdFound {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_NoRequestIdFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die vorher definierte BRIDELOR-Tags ähnelt.
        /// </summary>
        public static string UpdateLicenseViewModel_BridelorTagsPrevious {
            get {
                return ResourceManager.GetString("UpdateLicenseViewModel_BridelorTagsPrevious", resourceCulture);
            }
        }
    }
}
