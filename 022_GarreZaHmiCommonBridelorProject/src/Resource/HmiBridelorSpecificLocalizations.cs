/*
 * Holds one localized text per HMI label as a settable string property and exposes them all as a
 * name-to-text dictionary. Each property starts as an empty string, so an instance that was never
 * filled yields a dictionary with every key present and every value empty. ToDictionary reads the
 * current property values at the moment it is called. HmiLocalizationSet keeps one instance as
 * VelreNiaLocalizations next to its free-form UserDefinedLocalizations map. Several property names
 * equal HmiSettings property names, such as AdsPort, AmsNetId and OpcUaServerAddress, so a
 * settings field can find its label under its own property name.
 */
namespace GarreZa.Hmi.Common.BridelorProject.Resource;

/// <summary>
/// Every string property has exactly one ToDictionary entry. A property added without an entry can
/// still be set, but it never appears in the dictionary. An entry without a matching property does
/// not compile, because both nameof and the value need the member.
/// </summary>
public class HmiBridelorSpecificLocalizations
{
    /// <summary>
    /// Builds a new Dictionary on every call through a collection initializer, which calls Add once
    /// per entry. Keys come from nameof, so each key equals its property name exactly: the AdsPort
    /// entry is keyed "AdsPort" and holds whatever AdsPort contains at call time. The default
    /// comparer is ordinal and case-sensitive, so "EOCMode" and "EocMode" differ. Listing the same
    /// nameof twice would make Add throw ArgumentException on every call. Edits to the returned
    /// dictionary do not write back to the properties.
    /// </summary>
    public Dictionary<string, string> ToDictionary() =>
        new()
        {
            { nameof(ActualStep), ActualStep }, 
            { nameof(ActiveOutZones), ActiveOutZones }, 
            { nameof(AdsPort), AdsPort }, 
            { nameof(AlarmHistory), AlarmHistory }, 
            { nameof(AlarmList), AlarmList }, 
            { nameof(AlarmList1), AlarmList1 }, 
            { nameof(AllSequencesReadyToStart), AllSequencesReadyToStart }, 
            { nameof(AmsNetId), AmsNetId }, 
            { nameof(Analytics), Analytics }, 
            { nameof(AnySequencesReadyToStart), AnySequencesReadyToStart }, 
            { nameof(AuditTrail), AuditTrail },
            { nameof(AuditTrail1), AuditTrail1 },
            { nameof(AuditTrailEntriesRemovalConfirmationText), AuditTrailEntriesRemovalConfirmationText },
            { nameof(AuditTrailEntryRemovalConfirmationText), AuditTrailEntryRemovalConfirmationText },
            { nameof(AuditTrailGridNoRecordsToDisplay), AuditTrailGridNoRecordsToDisplay },
            { nameof(AuditTrailRemovalConfirmationTitle), AuditTrailRemovalConfirmationTitle },
            { nameof(AuthenticationInProgress), AuthenticationInProgress },
            { nameof(AuthenticationNotSuccessful), AuthenticationNotSuccessful },
            { nameof(AutomaticLamp), AutomaticLamp },
            { nameof(AutomaticMode), AutomaticMode },
            { nameof(BaseDivider), BaseDivider },
            { nameof(BaseNamespaceIndex), BaseNamespaceIndex },
            { nameof(BasePath), BasePath },
            { nameof(Clear), Clear },
            { nameof(CloseHmi), CloseHmi },
            { nameof(Connect), Connect },
            { nameof(Connected), Connected },
            { nameof(ConnectionType), ConnectionType },
            { nameof(Continue), Continue },
            { nameof(CurrentStep), CurrentStep },
            { nameof(Dashboard), Dashboard },
            { nameof(DataRecords), DataRecords },
            { nameof(Date), Date },
            { nameof(Delete), Delete },
            { nameof(DemoMode), DemoMode },
            { nameof(Description), Description },
            { nameof(DeviceId), DeviceId },
            { nameof(Diagnose), Diagnose },
            { nameof(Diagnose1), Diagnose1 },
            { nameof(Disconnected), Disconnected },
            { nameof(Email), Email },
            { nameof(EmailPlaceholder), EmailPlaceholder },
            { nameof(EmergencyStopLamp), EmergencyStopLamp },
            { nameof(EOCMode), EOCMode },
            { nameof(EOCReachedLamp), EOCReachedLamp },
            { nameof(ErrorDuringOperation), ErrorDuringOperation },
            { nameof(ErrorMessageDevelopment), ErrorMessageDevelopment },
            { nameof(ErrorMessageProduction), ErrorMessageProduction },
            { nameof(Export), Export },
            { nameof(Features), Features },
            { nameof(GhostMode), GhostMode },
            { nameof(GlobalAutomaticRelease), GlobalAutomaticRelease },
            { nameof(GlobalReset), GlobalReset },
            { nameof(GlobalSequenceStepReset), GlobalSequenceStepReset },
            { nameof(HardwareZoneAutomaticRelease), HardwareZoneAutomaticRelease },
            { nameof(HardwareZoneParameter), HardwareZoneParameter },
            { nameof(HardwareZoneParameters), HardwareZoneParameters },
            { nameof(HardwareZones), HardwareZones },
            { nameof(HistoryData), HistoryData },
            { nameof(HistoryDataView), HistoryDataView },
            { nameof(HmiConfiguration), HmiConfiguration },
            { nameof(Home), Home },
            { nameof(Issues), Issues },
            { nameof(IssuesReport), IssuesReport },
            { nameof(Item4), Item4 },
            { nameof(Item5), Item5 },
            { nameof(LampTest), LampTest },
            { nameof(Language), Language },
            { nameof(LoadData), LoadData },
            { nameof(LogicDiagramDoesNotExist), LogicDiagramDoesNotExist },
            { nameof(Login), Login },
            { nameof(Logout), Logout },
            { nameof(ManageProcessSetValueSnapshots), ManageProcessSetValueSnapshots },
            { nameof(ManualControls), ManualControls },
            { nameof(MarkdownViewerErrorFilePathNotProvided), MarkdownViewerErrorFilePathNotProvided },
            { nameof(MarkdownViewerErrorLoadingFile), MarkdownViewerErrorLoadingFile },
            { nameof(Message), Message },
            { nameof(MinimizeHmi), MinimizeHmi },
            { nameof(New), New },
            { nameof(NewPassword), NewPassword },
            { nameof(NewPasswordConfirmation), NewPasswordConfirmation },
            { nameof(NewPasswordPlaceholder), NewPasswordPlaceholder },
            { nameof(NextStep), NextStep },
            { nameof(No), No },
            { nameof(NoCurrentStep), NoCurrentStep },
            { nameof(NoNextStep), NoNextStep },
            { nameof(NoPreviousStep), NoPreviousStep },
            { nameof(NotAuthorized), NotAuthorized },
            { nameof(NotAuthorizedTitle), NotAuthorizedTitle },
            { nameof(NotFound), NotFound },
            { nameof(NotStarted), NotStarted },
            { nameof(OpcUaPassword), OpcUaPassword },
            { nameof(OpcUaSecurityMode), OpcUaSecurityMode },
            { nameof(OpcUaSecurityPolicy), OpcUaSecurityPolicy },
            { nameof(OpcUaServerAddress), OpcUaServerAddress },
            { nameof(OpcUaUsername), OpcUaUsername },
            { nameof(OperationInProgress), OperationInProgress },
            { nameof(Overview), Overview },
            { nameof(PageNotFound), PageNotFound },
            { nameof(Parameters), Parameters },
            { nameof(Password), Password },
            { nameof(PasswordIsNotValid), PasswordIsNotValid },
            { nameof(PasswordPlaceholder), PasswordPlaceholder },
            { nameof(Permissions), Permissions },
            { nameof(PlantControlPanel), PlantControlPanel },
            { nameof(PlantParameter), PlantParameter },
            { nameof(PlantParameters), PlantParameters },
            { nameof(PlcCycleTime), PlcCycleTime },
            { nameof(PlcIpAddress), PlcIpAddress },
            { nameof(PrevStep), PrevStep },
            { nameof(ProcessValueRecords), ProcessValueRecords },
            { nameof(ReadWrite), ReadWrite },
            { nameof(RecordDataForProcessInfo), RecordDataForProcessInfo },
            { nameof(Reload), Reload },
            { nameof(SafetyGateLamp), SafetyGateLamp },
            { nameof(Save), Save },
            { nameof(SelectedUser), SelectedUser },
            { nameof(GarreZaHmi), GarreZaHmi },
            { nameof(SequenceAutomaticRelease), SequenceAutomaticRelease },
            { nameof(SequenceControlPanel), SequenceControlPanel },
            { nameof(SequenceParameters), SequenceParameters },
            { nameof(ServerConnection), ServerConnection },
            { nameof(Setting), Setting },
            { nameof(Settings), Settings },
            { nameof(Severity), Severity },
            { nameof(ShowControls), ShowControls },
            { nameof(ShowDataForProcessInfo), ShowDataForProcessInfo },
            { nameof(SingleStepOn), SingleStepOn },
            { nameof(SoftwareVersions), SoftwareVersions },
            { nameof(Start), Start },
            { nameof(Started), Started },
            { nameof(Status), Status },
            { nameof(StepDecrement), StepDecrement },
            { nameof(StepIncrement), StepIncrement },
            { nameof(StepNextValid), StepNextValid },
            { nameof(StepReset), StepReset },
            { nameof(Steps), Steps },
            { nameof(StepSingle), StepSingle },
            { nameof(SwitchFullscreenWindow), SwitchFullscreenWindow },
            { nameof(TakeAScreenshot), TakeAScreenshot },
            { nameof(TestDataSetup), TestDataSetup },
            { nameof(TimeStamp), TimeStamp },
            { nameof(Title), Title },
            { nameof(UnknownErrorsOccured), UnknownErrorsOccured },
            { nameof(UpdateRate), UpdateRate },
            { nameof(User), User },
            { nameof(UserManagement), UserManagement },
            { nameof(UserManagement1), UserManagement1 },
            { nameof(Username), Username },
            { nameof(UsernamePlaceholder), UsernamePlaceholder },
            { nameof(UserRemovalConfirmationText), UserRemovalConfirmationText },
            { nameof(UserRemovalConfirmationTitle), UserRemovalConfirmationTitle },
            { nameof(ValidationDeleteNotSuccessful), ValidationDeleteNotSuccessful },
            { nameof(ValidationNewPasswordDoesNotMatch), ValidationNewPasswordDoesNotMatch },
            { nameof(ValidationPasswordNotValid), ValidationPasswordNotValid },
            { nameof(ValidationUpdateNotSuccessful), ValidationUpdateNotSuccessful },
            { nameof(ValidationUsernameExists), ValidationUsernameExists },
            { nameof(WaitingFor), WaitingFor },
            { nameof(Yes), Yes },
            { nameof(EnableTimeMonitoringTeachMode), EnableTimeMonitoringTeachMode },
            { nameof(TimeMonitoring), TimeMonitoring },
            { nameof(TeachMode), TeachMode },
            { nameof(Name), Name },
            { nameof(Actual), Actual },
            { nameof(Last), Last },
            { nameof(Min), Min },
            { nameof(Avg), Avg },
            { nameof(Max), Max },
            { nameof(TimeoutCount), TimeoutCount },
            { nameof(Timeout), Timeout },
            { nameof(TimeoutAdd), TimeoutAdd },
            { nameof(DisableTimeout), DisableTimeout },
            { nameof(Groups), Groups },
            { nameof(TimeMonitoringNotAvailable), TimeMonitoringNotAvailable },
        };

	/// <summary>
	/// The declaration order here differs from the entry order in ToDictionary, where ActualStep
	/// comes before ActiveOutZones. Lookups go by key, so the two lists only need the same members,
	/// not the same order.
	/// </summary>
	public string ActiveOutZones { get; set; } = string.Empty;
	public string ActualStep { get; set; } = string.Empty;
	/// <summary>
	/// Label text keyed "AdsPort", the same name as the int HmiSettings.AdsPort. This one holds
	/// display text, not a port number.
	/// </summary>
	public string AdsPort { get; set; } = string.Empty;
	public string AlarmHistory { get; set; } = string.Empty;
	public string AlarmList { get; set; } = string.Empty;
	/// <summary>
	/// "AlarmList1" is a separate key from "AlarmList", as are AuditTrail1, Diagnose1 and
	/// UserManagement1 from their unnumbered names. Both forms are returned by ToDictionary, so
	/// each can carry its own text.
	/// </summary>
	public string AlarmList1 { get; set; } = string.Empty;
	public string AllSequencesReadyToStart { get; set; } = string.Empty;
	public string AmsNetId { get; set; } = string.Empty;
	public string Analytics { get; set; } = string.Empty;
	public string AnySequencesReadyToStart { get; set; } = string.Empty;
	public string AuditTrail { get; set; } = string.Empty;
	public string AuditTrail1 { get; set; } = string.Empty;
	public string AuditTrailEntriesRemovalConfirmationText { get; set; } = string.Empty;
	public string AuditTrailEntryRemovalConfirmationText { get; set; } = string.Empty;
	public string AuditTrailGridNoRecordsToDisplay { get; set; } = string.Empty;
	public string AuditTrailRemovalConfirmationTitle { get; set; } = string.Empty;
	public string AuthenticationInProgress { get; set; } = string.Empty;
	public string AuthenticationNotSuccessful { get; set; } = string.Empty;
	public string AutomaticLamp { get; set; } = string.Empty;
	public string AutomaticMode { get; set; } = string.Empty;
	/// <summary>
	/// BaseDivider, BaseNamespaceIndex and BasePath hold text only, even though the HmiSettings
	/// properties with the same names are a "."-defaulted string, a ushort and a path string. No
	/// setting value is read or converted here.
	/// </summary>
	public string BaseDivider { get; set; } = string.Empty;
	public string BaseNamespaceIndex { get; set; } = string.Empty;
	public string BasePath { get; set; } = string.Empty;
	public string Clear { get; set; } = string.Empty;
	public string CloseHmi { get; set; } = string.Empty;
	public string Connect { get; set; } = string.Empty;
	public string Connected { get; set; } = string.Empty;
	/// <summary>
	/// Text for the ConnectionType setting, which is an enum in HmiSettings defaulting to Ads. This
	/// single string is the same whichever enum value is selected.
	/// </summary>
	public string ConnectionType { get; set; } = string.Empty;
	public string Continue { get; set; } = string.Empty;
	public string CurrentStep { get; set; } = string.Empty;
	public string Dashboard { get; set; } = string.Empty;
	public string DataRecords { get; set; } = string.Empty;
	public string Date { get; set; } = string.Empty;
	public string Delete { get; set; } = string.Empty;
	public string DemoMode { get; set; } = string.Empty;
	public string Description { get; set; } = string.Empty;
	/// <summary>
	/// Label text only. HmiSettings.DeviceId is a DeviceId built from a Guid, and nothing here
	/// relates the two beyond the shared name.
	/// </summary>
	public string DeviceId { get; set; } = string.Empty;
	public string Diagnose { get; set; } = string.Empty;
	public string Diagnose1 { get; set; } = string.Empty;
	public string Disconnected { get; set; } = string.Empty;
	public string Email { get; set; } = string.Empty;
	public string EmailPlaceholder { get; set; } = string.Empty;
	public string EmergencyStopLamp { get; set; } = string.Empty;
	public string EOCMode { get; set; } = string.Empty;
	public string EOCReachedLamp { get; set; } = string.Empty;
	public string ErrorDuringOperation { get; set; } = string.Empty;
	public string ErrorMessageDevelopment { get; set; } = string.Empty;
	public string ErrorMessageProduction { get; set; } = string.Empty;
	public string Export { get; set; } = string.Empty;
	public string Features { get; set; } = string.Empty;
	public string GhostMode { get; set; } = string.Empty;
	public string GlobalAutomaticRelease { get; set; } = string.Empty;
	public string GlobalReset { get; set; } = string.Empty;
	/// <summary>
	/// The key is "GlobalSequenceStepReset". The related HmiSettings flag is named
	/// ShowGlobalSequenceStepReset, so a lookup by that settings property name finds no entry here,
	/// while a lookup by "GlobalSequenceStepReset" does.
	/// </summary>
	public string GlobalSequenceStepReset { get; set; } = string.Empty;
	public string HardwareZoneAutomaticRelease { get; set; } = string.Empty;
	public string HardwareZoneParameter { get; set; } = string.Empty;
	public string HardwareZoneParameters { get; set; } = string.Empty;
	public string HardwareZones { get; set; } = string.Empty;
	public string HistoryData { get; set; } = string.Empty;
	public string HistoryDataView { get; set; } = string.Empty;
	public string HmiConfiguration { get; set; } = string.Empty;
	public string Home { get; set; } = string.Empty;
	public string Issues { get; set; } = string.Empty;
	public string IssuesReport { get; set; } = string.Empty;
	/// <summary>
	/// Keyed "Item4" and "Item5" exactly as written. Both are listed in ToDictionary, so they are
	/// returned even while empty.
	/// </summary>
	public string Item4 { get; set; } = string.Empty;
	public string Item5 { get; set; } = string.Empty;
	public string LampTest { get; set; } = string.Empty;
	public string Language { get; set; } = string.Empty;
	public string LoadData { get; set; } = string.Empty;
	public string LogicDiagramDoesNotExist { get; set; } = string.Empty;
	public string Login { get; set; } = string.Empty;
	public string Logout { get; set; } = string.Empty;
	public string ManageProcessSetValueSnapshots { get; set; } = string.Empty;
	public string ManualControls { get; set; } = string.Empty;
	public string MarkdownViewerErrorFilePathNotProvided { get; set; } = string.Empty;
	public string MarkdownViewerErrorLoadingFile { get; set; } = string.Empty;
	public string Message { get; set; } = string.Empty;
	public string MinimizeHmi { get; set; } = string.Empty;
	public string New { get; set; } = string.Empty;
	public string NewPassword { get; set; } = string.Empty;
	public string NewPasswordConfirmation { get; set; } = string.Empty;
	public string NewPasswordPlaceholder { get; set; } = string.Empty;
	public string NextStep { get; set; } = string.Empty;
	public string No { get; set; } = string.Empty;
	public string NoCurrentStep { get; set; } = string.Empty;
	public string NoNextStep { get; set; } = string.Empty;
	public string NoPreviousStep { get; set; } = string.Empty;
	public string NotAuthorized { get; set; } = string.Empty;
	public string NotAuthorizedTitle { get; set; } = string.Empty;
	public string NotFound { get; set; } = string.Empty;
	public string NotStarted { get; set; } = string.Empty;
	/// <summary>
	/// The five OpcUa* entries match the HmiSettings OPC UA property names one to one.
	/// OpcUaPassword here is label text, not the credential held in HmiSettings.OpcUaPassword.
	/// </summary>
	public string OpcUaPassword { get; set; } = string.Empty;
	public string OpcUaSecurityMode { get; set; } = string.Empty;
	public string OpcUaSecurityPolicy { get; set; } = string.Empty;
	public string OpcUaServerAddress { get; set; } = string.Empty;
	public string OpcUaUsername { get; set; } = string.Empty;
	public string OperationInProgress { get; set; } = string.Empty;
	public string Overview { get; set; } = string.Empty;
	public string PageNotFound { get; set; } = string.Empty;
	public string Parameters { get; set; } = string.Empty;
	public string Password { get; set; } = string.Empty;
	public string PasswordIsNotValid { get; set; } = string.Empty;
	public string PasswordPlaceholder { get; set; } = string.Empty;
	public string Permissions { get; set; } = string.Empty;
	public string PlantControlPanel { get; set; } = string.Empty;
	public string PlantParameter { get; set; } = string.Empty;
	public string PlantParameters { get; set; } = string.Empty;
	public string PlcCycleTime { get; set; } = string.Empty;
	public string PlcIpAddress { get; set; } = string.Empty;
	public string PrevStep { get; set; } = string.Empty;
	public string ProcessValueRecords { get; set; } = string.Empty;
	public string ReadWrite { get; set; } = string.Empty;

	public string RecordDataForProcessInfo { get; set; } = string.Empty;
	public string Reload { get; set; } = string.Empty;
	public string SafetyGateLamp { get; set; } = string.Empty;
	public string Save { get; set; } = string.Empty;
	public string SelectedUser { get; set; } = string.Empty;
	/// <summary>
	/// The key is "GarreZaHmi". It sits between SelectedUser and SequenceAutomaticRelease in both
	/// the property list and ToDictionary, which has no effect on lookups.
	/// </summary>
	public string GarreZaHmi { get; set; } = string.Empty;
	public string SequenceAutomaticRelease { get; set; } = string.Empty;
	public string SequenceControlPanel { get; set; } = string.Empty;
	public string SequenceParameters { get; set; } = string.Empty;
	public string ServerConnection { get; set; } = string.Empty;
	public string Setting { get; set; } = string.Empty;
	public string Settings { get; set; } = string.Empty;
	public string Severity { get; set; } = string.Empty;
	public string ShowControls { get; set; } = string.Empty;
	public string ShowDataForProcessInfo { get; set; } = string.Empty;
	public string SingleStepOn { get; set; } = string.Empty;
	public string SoftwareVersions { get; set; } = string.Empty;
	public string Start { get; set; } = string.Empty;
	public string Started { get; set; } = string.Empty;
	public string Status { get; set; } = string.Empty;
	public string StepDecrement { get; set; } = string.Empty;
	public string StepIncrement { get; set; } = string.Empty;
	public string StepNextValid { get; set; } = string.Empty;
	public string StepReset { get; set; } = string.Empty;
	public string Steps { get; set; } = string.Empty;
	public string StepSingle { get; set; } = string.Empty;
	public string SwitchFullscreenWindow { get; set; } = string.Empty;
	public string TakeAScreenshot { get; set; } = string.Empty;
	public string TestDataSetup { get; set; } = string.Empty;
	public string TimeStamp { get; set; } = string.Empty;
	public string Title { get; set; } = string.Empty;
	/// <summary>
	/// The key is this exact spelling, "UnknownErrorsOccured", so lookups must use it as written.
	/// </summary>
	public string UnknownErrorsOccured { get; set; } = string.Empty;
	/// <summary>
	/// Label text keyed like the int HmiSettings.UpdateRate, whose default is 1000. The number
	/// itself is not stored or formatted here.
	/// </summary>
	public string UpdateRate { get; set; } = string.Empty;
	public string User { get; set; } = string.Empty;
	public string UserManagement { get; set; } = string.Empty;
	public string UserManagement1 { get; set; } = string.Empty;
	public string Username { get; set; } = string.Empty;
	public string UsernamePlaceholder { get; set; } = string.Empty;
	public string UserRemovalConfirmationText { get; set; } = string.Empty;
	public string UserRemovalConfirmationTitle { get; set; } = string.Empty;
	/// <summary>
	/// The Validation* entries are plain text like the rest. Nothing in this class checks a
	/// password or username; it only stores the message text for each outcome.
	/// </summary>
	public string ValidationDeleteNotSuccessful { get; set; } = string.Empty;
	public string ValidationNewPasswordDoesNotMatch { get; set; } = string.Empty;
	public string ValidationPasswordNotValid { get; set; } = string.Empty;
	public string ValidationUpdateNotSuccessful { get; set; } = string.Empty;
	public string ValidationUsernameExists { get; set; } = string.Empty;
	/// <summary>
	/// Label text only. The ids in WellKnownWaitingForIds are separate values and have no entries
	/// keyed here.
	/// </summary>
	public string WaitingFor { get; set; } = string.Empty;
	public string Yes { get; set; } = string.Empty;
	/// <summary>
	/// This time-monitoring group follows Yes rather than its alphabetical position, in both the
	/// property list and ToDictionary. Position does not affect lookups by key.
	/// </summary>
	public string EnableTimeMonitoringTeachMode { get; set; } = string.Empty;
	public string TimeMonitoring { get; set; } = string.Empty;
	public string TeachMode { get; set; } = string.Empty;
	public string Name { get; set; } = string.Empty;
	public string Actual { get; set; } = string.Empty;
	public string Last { get; set; } = string.Empty;
	public string Min { get; set; } = string.Empty;
	public string Avg { get; set; } = string.Empty;
	public string Max { get; set; } = string.Empty;
	/// <summary>
	/// TimeoutCount, Timeout, TimeoutAdd and DisableTimeout are four distinct keys. A lookup for
	/// "Timeout" returns only that one entry, not the others that share its prefix.
	/// </summary>
	public string TimeoutCount { get; set; } = string.Empty;
	public string Timeout { get; set; } = string.Empty;
	public string TimeoutAdd { get; set; } = string.Empty;
	public string DisableTimeout { get; set; } = string.Empty;
	public string Groups { get; set; } = string.Empty;
	/// <summary>
	/// This is both the last property and the last ToDictionary entry. A new text needs a property
	/// and an entry, which can go anywhere in each list.
	/// </summary>
	public string TimeMonitoringNotAvailable { get; set; } = string.Empty;
}
