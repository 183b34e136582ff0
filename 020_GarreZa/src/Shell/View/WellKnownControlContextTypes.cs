using System;


namespace GarreZa.Shell.View;

/// <summary>Control-Context-Types, die von GarreZa verwendet werden</summary>
internal static class WellKnownControlContextTypes
{
    /// <summary>NachOnlineForumöffnen</summary>
    public static readonly ControlContextTypeId OpenOnlineForum = new ControlContextTypeId(Guid.Parse("f2857420-c40c-4fae-856e-473e0c48e185"));

    /// <summary>Projekt Öffnen</summary>
    public static readonly ControlContextTypeId OpenProject = new ControlContextTypeId(Guid.Parse("8698f3cc-7143-48ca-b862-5326b89392be"));

    /// <summary>Öffnet im FunctionRepository-Management-CTRL ein zuvor ausgewähltes Function-Dokument.</summary>
    public static readonly ControlContextTypeId OpenFunctionRepositoryManagement = new ControlContextTypeId(Guid.Parse("b393a0f6-7af3-468f-b9dc-a441aef61108"));

    /// <summary>Öffnet im FunctionEdit-CTRL ein zuvor ausgewähltes Function-Dokument.</summary>
    public static readonly ControlContextTypeId OpenFunctionEditDocument = new ControlContextTypeId(Guid.Parse("25cf7517-626b-4169-b28f-d566fbe90e47"));

    /// <summary>CreateneuesProject</summary>
    public static readonly ControlContextTypeId CreateNewProject = new ControlContextTypeId(Guid.Parse("64220e6b-d5c5-466d-a45d-ba3ed767c127"));

    /// <summary>Zeigt SolutionExplorer an</summary>
    public static readonly ControlContextTypeId OpenSolutionExplorer = new ControlContextTypeId(Guid.Parse("a4e26ee1-28cb-483a-9002-41eb4a9b0451"));

    /// <summary>eigenschaftenView Öffnen</summary>
    public static readonly ControlContextTypeId OpenPropertyView = new ControlContextTypeId(Guid.Parse("9a19e575-aff8-4460-846e-756b4706b373"));

    /// <summary>AusgabevViewÖffnen</summary>
    public static readonly ControlContextTypeId OpenOutputView = new ControlContextTypeId(Guid.Parse("5097c41b-b15b-4080-a79c-610e5f5c2337"));

    /// <summary>Startseite öffnen</summary>
    public static readonly ControlContextTypeId OpenStartView = new ControlContextTypeId(Guid.Parse("c960fee6-339a-485a-985e-ba79305de8a8"));

    /// <summary>Diagnose öffnen</summary>
    public static readonly ControlContextTypeId OpenDiagnosticView = new ControlContextTypeId(Guid.Parse("3be02b3b-85ed-4605-af35-b8f351fa3055"));

    /// <summary>Garreza-Einstellungen anzeigen.</summary>
    public static readonly ControlContextTypeId OpenGarreZaSettings = new ControlContextTypeId(Guid.Parse("a12cf5c0-077c-474c-9a4e-4894806adcb8"));

    /// <summary>Öffnet den BRIDELOR-Youtube-Kanal</summary>
    public static readonly ControlContextTypeId OpenBridelorUTubeChannel = new ControlContextTypeId(Guid.Parse("1d2525c2-c112-447c-9a3c-903595e73675"));

    /// <summary>Online-Hilfe öffnen</summary>
    public static readonly ControlContextTypeId OpenOnlineHelp = new ControlContextTypeId(Guid.Parse("eee9562a-f292-4372-be41-e81e02ec808a"));

    /// <summary>Schließt Garreza.</summary>
    public static readonly ControlContextTypeId CloseGarreZa = new ControlContextTypeId(Guid.Parse("96aed155-8513-4c1b-898f-858664597f7b"));

    /// <summary>Öffnet Bridelor-Shop</summary>
    public static readonly ControlContextTypeId OpenBridelorShop = new ControlContextTypeId(Guid.Parse("71915ec2-24ec-4604-b79c-3afb71161ae2"));

    /// <summary>Sendet eine Email an die Hotline von Bridelor.</summary>
    public static readonly ControlContextTypeId OpenFeedbackEmail = new ControlContextTypeId(Guid.Parse("9c2a3a2f-2e3e-4903-84a5-84a7d36c9fa8"));

    /// <summary>Öffnet das InfostatusÜberAll</summary>
    public static readonly ControlContextTypeId OpenAboutStudio = new ControlContextTypeId(Guid.Parse("134aae4a-35bc-49ce-9c05-af8c8c3ff05b"));

    /// <summary>Öffnet die Infos zu Third-Party-Software, welche GarreZa verwendet.</summary>
    public static readonly ControlContextTypeId OpenThirdPartyLicenses = new ControlContextTypeId(Guid.Parse("376c42d7-5f6b-499c-a7f5-c559dc355c1c"));

    /// <summary>Öffnet Produktlizenzansicht</summary>
    public static readonly ControlContextTypeId OpenProductLicenseView = new ControlContextTypeId(Guid.Parse("4ebeeaa9-782d-46ed-b7b3-78271b608d4c"));

    /// <summary>Kompileder SPS-Code</summary>
    public static readonly ControlContextTypeId CompilePlcCode = new ControlContextTypeId(Guid.Parse("46755ccd-e0c1-4d30-ba00-2651b7f1ebc2"));

    /// <summary>KompiliertdieSPS-Code ohne IO</summary>
    public static readonly ControlContextTypeId CompilePlcCodeWithoutIos = new ControlContextTypeId(Guid.Parse("08b03c80-71cc-4a12-a022-6e1707c14ad6"));

    /// <summary>Erzeugt den Code für die ausgewählte HMI, wenn aktiv.</summary>
    public static readonly ControlContextTypeId GenerateHmi = new ControlContextTypeId(Guid.Parse("7cc9c5b9-5cdc-48be-8287-0b7962a7973f"));

    /// <summary>Erzeugt den Code für die ausgewählte HMI, wenn aktiv und anschliessend die HMI-Applikation</summary>
    public static readonly ControlContextTypeId GenerateHmiWithStart = new ControlContextTypeId(Guid.Parse("a6467776-b5b0-462a-b55b-693d9d71dd96"));

    /// <summary>Löscht den Ausgabe-Inhalt</summary>
    public static readonly ControlContextTypeId CleanOutput = new ControlContextTypeId(Guid.Parse("6da42edc-6717-4b38-9dd8-f1f3bf096799"));

    /// <summary>Zeigt die Fehlerlisten an.</summary>
    public static readonly ControlContextTypeId OpenErrorListView = new ControlContextTypeId(Guid.Parse("4114B207-7161-4411-91D9-618E36434588"));

    /// <summary>Öffnet die Lib-Management-Seite</summary>
    public static readonly ControlContextTypeId OpenPlcLibs = new ControlContextTypeId(Guid.Parse("0B41ED33-CD21-4A63-9871-8FF1FC783B04"));

    /// <summary>ÖffnetprojectPath</summary>
    public static readonly ControlContextTypeId OpenProjectPath = new ControlContextTypeId(Guid.Parse("5073B832-D4C5-4963-9089-5BD5F7BDC351"));

    /// <summary>Exportiert Kanäle im CSV-Format an einen vom Benutzer festgelegten Pfad.</summary>
    public static readonly ControlContextTypeId ExportVariables = new ControlContextTypeId(Guid.Parse("16BF33F1-5D32-4266-A182-5A89E6A48110"));

    /// <summary>Zeigt den 'Speichern unter'-Dialog an und speichert das aktuelle FunctionDocument unter einem neuen Namen ab.</summary>
    public static readonly ControlContextTypeId SaveAs = new ControlContextTypeId(Guid.Parse("506fd867-1f3d-4122-8118-bfbda21eef9a"));

    /// <summary>Check if new studio version is available.</summary>
    public static readonly ControlContextTypeId CheckForUpdates = new ControlContextTypeId(Guid.Parse("0951536b-7365-450e-9167-c4e0c9d288fd"));

    /// <summary>Startet den Build der Dokumentation</summary>
    public static readonly ControlContextTypeId BuildDocumentation = new ControlContextTypeId(Guid.Parse("d857cbd9-6537-4e67-ba33-79cfe3d01c81"));

    /// <summary>Startet den Buildprozess eines Projektes</summary>
    public static readonly ControlContextTypeId BuildProject = new ControlContextTypeId(Guid.Parse("710564d6-2783-43ad-a1e0-940b0f0a9945"));


    #region Experimentelles

    /// <summary>Startet die Generierung einer Siemens-Datei</summary>
    public static readonly ControlContextTypeId xxx2 = new ControlContextTypeId(Guid.Parse("9b5850cd-b4b2-4b34-98e0-146632a11de7"));

    /// <summary>Startet die Generierung einer CPP-Datei</summary>
    public static readonly ControlContextTypeId xxx3 = new ControlContextTypeId(Guid.Parse("1b6f67f1-7988-486f-8614-b6f436edf1a4"));

    /// <summary>Startet die CodeAnalyse (ohne Kompilieren)</summary>
    public static readonly ControlContextTypeId xxx4 = new ControlContextTypeId(Guid.Parse("ab98d1e7-f6ac-414a-b4b5-9eba1d5260dc"));

    /// <summary>Startet die Generierung einer TS-Datei</summary>
    public static readonly ControlContextTypeId xxx5 = new ControlContextTypeId(Guid.Parse("ba0af05c-c150-4880-aab7-e3d3fb834a7b"));

    /// <summary>Ändert an einem Projekt die Basis-(Kompilations)-Einstellungen (entspricht der Auswahl im CMD-Tool</summary>
    public static readonly ControlContextTypeId xxx6 = new ControlContextTypeId(Guid.Parse("d73e32c3-c92f-482d-9ac1-7f47b389bb3d"));

    /// <summary>Zeigt die CS-Datein im Editor an</summary>
    public static readonly ControlContextTypeId xxx7 = new ControlContextTypeId(Guid.Parse("18fc8451-8a89-4d46-8f6d-cdd1a283f39e"));

    /// <summary>Zeigt die PLC-Datein im Editor an</summary>
    public static readonly ControlContextTypeId xxx8 = new ControlContextTypeId(Guid.Parse("81996ad9-41a5-403d-8ef1-75dbc79ef29c"));

    /// <summary>Zeigt die TS-Datein im Editor an</summary>
    public static readonly ControlContextTypeId xxx9 = new ControlContextTypeId(Guid.Parse("23373324-56cf-4632-bcb4-b636dcc4f0e3"));

    /// <summary>Querschnittskonsistenzen anzeigen</summary>
    public static readonly ControlContextTypeId xxx10 = new ControlContextTypeId(Guid.Parse("a3959352-cb24-41a3-a7a9-ee222b29ef35"));

    /// <summary>Querschnittsverwendung anzeigen</summary>
    public static readonly ControlContextTypeId xxx11 = new ControlContextTypeId(Guid.Parse("d7463b96-3f38-4018-abeb-17de1409e6cd"));

    /// <summary>mit dem ftb Diagramm Editor öffnen</summary>
    public static readonly ControlContextTypeId xxx12 = new ControlContextTypeId(Guid.Parse("6bca83a0-d28a-4cbf-9f8f-08d2f396fb88"));

    /// <summary>Generiert einen Technischen Steckbrief</summary>
    public static readonly ControlContextTypeId xxx13 = new ControlContextTypeId(Guid.Parse("73f177ce-009d-4f07-9184-cb8f3178bdf0"));

    /// <summary>Kreiert ein FB Draft</summary>
    public static readonly ControlContextTypeId xxx14 = new ControlContextTypeId(Guid.Parse("f36a8b15-3de5-44f3-aa66-c204d53fa89b"));

    /// <summary>Deployt eine äusserst speziielle Konfiguration</summary>
    public static readonly ControlContextTypeId xxx15 = new ControlContextTypeId(Guid.Parse("66913226-fbc8-4fc0-a74d-12c03ae34f8e"));

    /// <summary>Ist nur zum beobachten da</summary>
    public static readonly ControlContextTypeId xxx16 = new ControlContextTypeId(Guid.Parse("67665802-a86a-435b-914e-53084997c908"));

    /// <summary>öffnet die PLC-Library pro Plattform</summary>
    public static readonly ControlContextTypeId xxx17 = new ControlContextTypeId(Guid.Parse("4a4093d4-5a86-4674-b02c-21a6bc6c4ca6"));

    /// <summary>Editiert die IO-Doku</summary>
    public static readonly ControlContextTypeId xxx18 = new ControlContextTypeId(Guid.Parse("de76a0f9-5e0b-42b3-b228-bbac11d851e1"));

    /// <summary>Zeigt randoml Names aus dem englischen Namesrepository an</summary>
    public static readonly ControlContextTypeId xxx19 = new ControlContextTypeId(Guid.Parse("a5ca534a-9a45-43e4-843d-893c2b5988a7"));
    
    /// <summary>Analysiert das Projekt auf korrespondierende Server, sofern vorhanden auch mit Azure-Pipeline.</summary>
    public static readonly ControlContextTypeId xxx20 = new ControlContextTypeId(Guid.Parse("de2c9861-9f8e-4b2c-b5cc-bd63cb220377"));
    
    #endregion


}
