/*
 * Holds a fixed catalogue of GUID identifiers as static read-only fields. The fields are grouped
 * in regions, and each name starts with the page or component of its region. Each field wraps its
 * literal in the nested GuidWrapper struct, which parses it once and can hand the result out
 * either as a Guid or as its lowercase hyphenated text. All fields are built by the class's static
 * initialisation before first use. Because of that, a single malformed literal makes Guid.Parse
 * throw and leaves every field of the class unreachable. No method has to be called first, and
 * there is no mutable state to share.
 */
using System;

namespace GarreZa.Hmi.Plugin.Model.WellKnown;

/// <summary>
/// Static, so it cannot be instantiated. Its fields are set before first use and cannot be
/// reassigned afterwards. Nothing here checks that two fields hold different GUIDs, so a new entry
/// needs a freshly generated value rather than a copied one. Names follow Prefix_Purpose plus an
/// element kind such as LabelId, ButtonId, DivId or ComponentId.
/// </summary>
public static class WellKnownElementIds
{
   #region /* ----- Layout components ----- */

   /// <summary>
   /// The id of a div element of the layout page for the error user interface.
   /// </summary>
   public static readonly GuidWrapper Layout_ErrorUiDivId = new("6d3d31a1-5c45-4a14-8b47-84f5db731df4");

   /// <summary>
   /// Shares the Layout_ prefix with the error div id above. Changing this literal changes the
   /// value every reader of the field receives, so any element built with the old value no longer
   /// matches it.
   /// </summary>
   public static readonly GuidWrapper Layout_ReloadLinkId = new("e1be1115-d446-4f60-999a-8fa358496413");
   #endregion /* ----- Layout components ----- */

   #region /* ----- Navigation components ----- */
   /// <summary>
   /// Eight navigation link ids, each named Navigation_ plus a destination plus LinkId. A new link
   /// needs one more field here with its own fresh GUID.
   /// </summary>
   public static readonly GuidWrapper Navigation_HomeLinkId = new("3dd9cde0-97da-4cd6-9267-a6817d295b75");
   public static readonly GuidWrapper Navigation_AuditTrailLinkId = new("3fa66064-951d-44f5-bc16-057a240661ac");
   public static readonly GuidWrapper Navigation_DiagnoseLinkId = new("e04e7369-b993-4527-b85a-07d648b0b004");
   public static readonly GuidWrapper Navigation_DataRecordsLinkId = new("17b09adf-6670-455c-a00b-66fa92d0c8a0");
   public static readonly GuidWrapper Navigation_AlarmListLinkId = new("76b7285c-1361-43db-8ae3-07e6b5b4b74e");
   public static readonly GuidWrapper Navigation_HistoryDataLinkId = new("c14294be-000a-42f1-9841-e6afa46c472e");
   public static readonly GuidWrapper Navigation_HmiConfigurationLinkId = new("0ed961be-13b0-4884-9c0c-811ff28e409a");
   public static readonly GuidWrapper Navigation_UserManagementLinkId = new("2e9eec18-99ac-4302-bb75-a4acd951e545");

   #endregion /* ----- Navigation components ----- */

   #region /* ----- Header components ----- */
   /// <summary>
   /// The four header ids are one component, two spans and one button. As elsewhere in the class,
   /// the word before Id tells which kind of element the id is for.
   /// </summary>
   public static readonly GuidWrapper Header_LastActiveAlarmComponentId = new("70884a69-b891-43cd-8a1e-747d2d72e901");
   /// <summary>
   /// The identifier is spelled Colock, and C# references must use that exact name. Renaming it
   /// means changing every reference in the same step.
   /// </summary>
   public static readonly GuidWrapper Header_ColockSpanId = new("94275c38-02e3-474d-bea8-a44ac5e99cb8");
   public static readonly GuidWrapper Header_DateSpanId = new("b0cc9f37-85e8-45cf-b856-5b9e907448c5");
   public static readonly GuidWrapper Header_AuthenticationDialogButtonId = new("0de3a3cc-07d6-48e0-a0ad-fee0b9a66943");
   #endregion /* ----- Header components ----- */

   #region /* ----- LanguageComponent ----- */
   /// <summary>
   /// The language component has two ids: a headline label and the drop-down of languages.
   /// </summary>
   public static readonly GuidWrapper LanguageComponent_HeadlineLabelId = new("cb992b99-e53b-49ee-87cd-cdf7d7bff4db");
   public static readonly GuidWrapper LanguageComponent_LanguagesDropDownId = new("1d8f0b82-6905-40d5-bf1e-9e39b7eb42a7");
   #endregion /* ----- LanguageComponent ----- */

   #region /* ----- CurrentProcessAlarms ----- */
   /// <summary>
   /// Three ids: a headline label, a separate label for the alarm list, and the alarm list
   /// component itself.
   /// </summary>
   public static readonly GuidWrapper CurrentProcessAlarms_HeadlineLabelId = new("abac2394-529c-4d8b-b0d8-2c615562c1aa");
   public static readonly GuidWrapper CurrentProcessAlarms_AlarmListLabelId = new("37d850d3-1cfc-43eb-87cf-980a39df2b43");
   public static readonly GuidWrapper CurrentProcessAlarms_AlarmListComponentId = new("54b9df00-a749-4e6c-8773-10955969221b");
   #endregion /* ----- CurrentProcessAlarms ----- */

   #region /* ----- AuditTrailPage ----- */
   /// <summary>
   /// Five audit trail ids: one label, the grid, the collection export, and the clear and reload
   /// buttons.
   /// </summary>
   public static readonly GuidWrapper AuditTrailPage_LabelId = new("a35a0f0a-b53d-48a5-89c2-d17eaf0702a8");
   public static readonly GuidWrapper AuditTrailPage_GridId = new("a70b86eb-c3ce-40e8-a54c-6c41b908a1b6");
   public static readonly GuidWrapper AuditTrailPage_CollectionExportId = new("922e77cd-23fa-45e4-ac6f-850ee2ec945e");
   public static readonly GuidWrapper AuditTrailPage_ClearButtonId = new("a2ed5ae3-9d28-4800-b9a9-12f71ec8aa33");
   public static readonly GuidWrapper AuditTrailPage_ReloadButtonId = new("cdd2a49d-0c1a-474d-9dd9-0077b4d21670");
   #endregion /* ----- AuditTrailPage ----- */

   #region /* ----- AuthenticationComponent ----- */
   /// <summary>
   /// Seven ids, paired as a label plus an input for username and for password, followed by the
   /// login button and a result label. The password input repeats Password because the control
   /// kind, PasswordBox, is part of the name, just as TextBox is for the username.
   /// </summary>
   public static readonly GuidWrapper AuthenticationComponent_LogoutButtonId = new("c287a40e-9a3d-49d3-9b70-7e34b22f7c63");
   public static readonly GuidWrapper AuthenticationComponent_UsernameLabelId = new("b04bd2ee-7742-4f16-bb40-a70ce4ab79f7");
   public static readonly GuidWrapper AuthenticationComponent_UsernameTextBoxId = new("467f2a7f-9b6c-4f18-8e96-6b57b6fb86a5");
   public static readonly GuidWrapper AuthenticationComponent_PasswordLabelId = new("dfa14eab-ae36-4bc7-ad28-92e3808e542c");
   public static readonly GuidWrapper AuthenticationComponent_PasswordPasswordBoxId = new("aae3bebe-f489-439e-8fd5-728f2397f52f");
   public static readonly GuidWrapper AuthenticationComponent_LoginButtonId = new("57cdfffb-bbe5-4bc3-b397-3a38dc6cee66");
   public static readonly GuidWrapper AuthenticationComponent_LoginResultLabelId = new("7f978b90-a4ef-432b-920f-6321acd91d24");
   #endregion /* ----- AuthenticationComponent ----- */

   #region /* ----- Dashboard ----- */
   /// <summary>
   /// Five dashboard chart and display ids. The two line charts are told apart only by the 1 and 2
   /// in their names, and each has its own value.
   /// </summary>
   public static readonly GuidWrapper Dashboard_LineChart1ComponentId = new("5bfcee5e-d6bf-48a0-ac70-dd0cf4096aa0");
   public static readonly GuidWrapper Dashboard_ColumnChartComponentId = new("ab1cd06c-cc73-426b-b585-125fd84ac6e5");
   public static readonly GuidWrapper Dashboard_LineChart2ComponentId = new("b5776a3a-f0dc-4b24-9d29-9e3d87d9ddb4");
   public static readonly GuidWrapper Dashboard_ProcessValuesDisplayComponentId = new("39f0d266-3bb8-4340-8f87-a05286c06e31");
   public static readonly GuidWrapper Dashboard_PieChartComponentId = new("7077de3f-c7bc-4ed9-b4fe-fa5d14440866");
   #endregion /* ----- Dashboard ----- */

   #region /* ----- DataRecordPage ----- */
   /// <summary>
   /// Five data record page ids: three labels, a drop-down of process info collections, and a line
   /// chart.
   /// </summary>
   public static readonly GuidWrapper DataRecordPage_ProcessValueRecordsLabelId = new("c71f0dd4-6472-48ab-97d0-adf53d053b0b");
   public static readonly GuidWrapper DataRecordPage_RecordDataForProcessInfoLabelId = new("f535c3b2-d923-453f-bcb9-65ae9657098e");
   public static readonly GuidWrapper DataRecordPage_ProcessInfoCollectionsDropDownId = new("8a8d5fcf-ecf9-4f61-bf72-b091f2e77919");
   public static readonly GuidWrapper DataRecordPage_ShowDataForProcessInfoLabelId = new("a1c30f78-2fb2-4784-8db7-b57d12fe2068");
   public static readonly GuidWrapper DataRecordPage_LineChartId = new("a0176a09-1ac6-4c6e-ba66-1fc108e554a6");
   #endregion /* ----- DataRecordPage ----- */

   #region /* ----- IssueReportDialogComponent ----- */
   /// <summary>
   /// Four ids for the issue report dialog: the embedded report component, a div, and the continue
   /// and diagnose buttons.
   /// </summary>
   public static readonly GuidWrapper IssueReportDialogComponent_IssueReportComponentId = new("7fd0af63-15f3-429b-9656-073f84539258");
   /// <summary>
   /// The identifier is spelled Occured, and references must use that exact spelling.
   /// </summary>
   public static readonly GuidWrapper IssueReportDialogComponent_UnknownIssueOccuredDivId = new("f42f926a-d733-438c-95ef-f7c41b0d198c");
   public static readonly GuidWrapper IssueReportDialogComponent_ContinueButtonId = new("1215d519-8bf8-4ca4-80b6-3514e81b5cc3");
   public static readonly GuidWrapper IssueReportDialogComponent_DiagnoseButtonId = new("aa10b69b-1b78-4ec7-b4d1-d690bb1d15e4");
   #endregion /* ----- IssueReportDialogComponent ----- */

   #region /* ----- Diagnose ----- */
   /// <summary>
   /// This is the largest region. It starts with the connection and lamp test rows, each a headline
   /// or label, a status label and a button.
   /// </summary>
   public static readonly GuidWrapper Diagnose_HeadlineLabelId = new("ddf748d7-6d71-44c2-91b2-f3e1787ec0f5");
   public static readonly GuidWrapper Diagnose_ServerConnectionLabelId = new("1e90cf2e-a149-491b-a712-9670e0e0a638");
   public static readonly GuidWrapper Diagnose_ConnectionStatusLabelId = new("36f0241c-5f7f-49b6-b48e-96d04ffbfc96");
   public static readonly GuidWrapper Diagnose_ConnectButtonId = new("e8ae2dcc-803c-45d8-b0f0-8a02d5e4506b");
   public static readonly GuidWrapper Diagnose_LampTestLabelId = new("1314aa12-a008-4d4a-875b-531bfccb54b9");
   public static readonly GuidWrapper Diagnose_LampTestStatusLabelId = new("b188c075-d7df-4546-ac05-60b520d0f3f6");
   public static readonly GuidWrapper Diagnose_StartLampTestButtonId = new("ec184237-4b76-400e-b944-72e1a4e1ad1b");
   /// <summary>
   /// From here to the OpcUaUsername pair, the names carry a second prefix, Diagnose_Settings_. The
   /// headline is followed by twelve pairs, each a LabelId and a ValueId, so a new setting row
   /// needs both fields.
   /// </summary>
   public static readonly GuidWrapper Diagnose_Settings_HeadlineLabelId = new("b000308d-c8d6-4fe8-9275-c18f6e04f0ab");
   public static readonly GuidWrapper Diagnose_Settings_DeviceIdLabelId = new("89d1af22-58f6-4a53-b020-c8a752a6d326");
   public static readonly GuidWrapper Diagnose_Settings_DeviceIdValueId = new("d46b9280-c112-489d-aa2c-a286834fd43b");
   public static readonly GuidWrapper Diagnose_Settings_UpdateRateLabelId = new("4bfb4319-4fb6-4772-9a9f-db7341c9b38e");
   public static readonly GuidWrapper Diagnose_Settings_UpdateRateValueId = new("9fe3b44e-724a-42b7-8d94-55f642f55c80");
   public static readonly GuidWrapper Diagnose_Settings_ConnectionTypeLabelId = new("4d166fd2-4066-472d-8e84-be44ce53a188");
   public static readonly GuidWrapper Diagnose_Settings_ConnectionTypeValueId = new("0b8913ef-0db2-4525-a76c-9c42348a280e");
   public static readonly GuidWrapper Diagnose_Settings_AmsNetIdLabelId = new("0c28249b-d64b-4add-8a57-5b126854cee3");
   public static readonly GuidWrapper Diagnose_Settings_AmsNetIdValueId = new("397895e1-b396-4528-a3bc-79beaec7b10d");
   public static readonly GuidWrapper Diagnose_Settings_AdsPortLabelId = new("a71247b2-7559-44ac-b630-8f383b8bf7ca");
   public static readonly GuidWrapper Diagnose_Settings_AdsPortValueId = new("7123b63e-c5a2-4a77-9d2c-a33df101f9cb");
   public static readonly GuidWrapper Diagnose_Settings_OpcBaseNamespaceIndexLabelId = new("ab54134a-3089-442f-967f-d2919460c5dc");
   public static readonly GuidWrapper Diagnose_Settings_OpcBaseNamespaceIndexValueId = new("7e4f64e3-6410-4f6c-ba3f-8cd95b187c83");
   public static readonly GuidWrapper Diagnose_Settings_OpcBasePathLabelId = new("51d8cb36-40e0-4f16-840e-0bc1c432c916");
   public static readonly GuidWrapper Diagnose_Settings_OpcBasePathValueId = new("438ffd6e-5e36-427b-b060-b8b760893d1c");
   public static readonly GuidWrapper Diagnose_Settings_OpcBaseDividerLabelId = new("5fd6bbda-883c-4920-8a43-6f31ff52624f");
   public static readonly GuidWrapper Diagnose_Settings_OpcBaseDividerValueId = new("de57d82c-c005-496f-90e1-c7de585a1fed");
   public static readonly GuidWrapper Diagnose_Settings_OpcUaServerAddressLabelId = new("e4d2293b-5d8c-4d3e-8188-5728c4325b95");
   public static readonly GuidWrapper Diagnose_Settings_OpcUaServerAddressValueId = new("b3022c19-d6d9-4d6b-878d-f67aba03d5d8");
   public static readonly GuidWrapper Diagnose_Settings_OpcUaSecurityModeLabelId = new("1c6edbc3-a9f3-44ec-8d56-ab985c7149c3");
   public static readonly GuidWrapper Diagnose_Settings_OpcUaSecurityModeValueId = new("ed844ce1-0545-41ac-99de-c8f809cd7259");
   public static readonly GuidWrapper Diagnose_Settings_OpcUaSecurityPolicyLabelId = new("5b158b2c-408a-4e88-b1ab-bab425fcd777");
   public static readonly GuidWrapper Diagnose_Settings_OpcUaSecurityPolicyValueId = new("1372dbaf-837e-4892-97f6-24135c303daa");
   public static readonly GuidWrapper Diagnose_Settings_OpcUaUsernameLabelId = new("c72db3cc-910a-44aa-934e-052a89334145");
   public static readonly GuidWrapper Diagnose_Settings_OpcUaUsernameValueId = new("198837d9-c1f4-48e1-b868-166990022e01");
   /// <summary>
   /// These two pairs end in ValueLabelId rather than the ValueId used by the settings pairs above.
   /// A search by suffix has to allow for both forms.
   /// </summary>
   public static readonly GuidWrapper Diagnose_PlcCycleTimeLabelId = new("de02e83c-8bf3-41bc-ae92-d94876010848");
   public static readonly GuidWrapper Diagnose_PlcCycleTimeValueLabelId = new("3a365a68-0496-4e8e-97f6-3393848edd51");
   public static readonly GuidWrapper Diagnose_PlcIpAddressLabelId = new("c8883125-1772-4e09-ab70-d0cd3ff26b17");
   public static readonly GuidWrapper Diagnose_PlcIpAddressValueLabelId = new("7b59d339-4de1-4097-9ca8-16aaed9e8023");
   public static readonly GuidWrapper Diagnose_SoftwareVersionsLabelId = new("c81e385b-8941-4f12-a6a8-73da88c66743");
   /// <summary>
   /// The software versions value is a div rather than a single value label, unlike the
   /// neighbouring value ids.
   /// </summary>
   public static readonly GuidWrapper Diagnose_SoftwareVersionsValuesDivId = new("dc2a1c60-7a22-4ead-9124-0a7202587930");
   public static readonly GuidWrapper Diagnose_IssuesLabelId = new("3f288a38-829b-4d87-af1c-c6f8991421c6");
   public static readonly GuidWrapper Diagnose_IssueReportComponentId = new("12234fc7-2835-4353-ada9-93743de75ab8");
   #endregion /* ----- Diagnose ----- */

   #region HomePage
   /// <summary>
   /// A single id for the home page headline. This region's title is written without the dashed
   /// comment form the other regions use.
   /// </summary>
   public static readonly GuidWrapper HomePage_HeadlineLabelId = new("7bde1ddb-7bd3-4da9-8f39-eef5eff51eb3");
   #endregion HomePage

   #region /* ----- HwZoneInfo ----- */
   /// <summary>
   /// Sixteen ids. The first two are a back and a forward pagination button, followed by buttons, a
   /// mode label with its switch, divs and components.
   /// </summary>
   public static readonly GuidWrapper HwZoneInfo_HardwareZonePaginationBackButtonId = new("45c5ae90-a5e4-43ff-911a-f485bf092e90");
   public static readonly GuidWrapper HwZoneInfo_HardwareZonePaginationForwardButtonId = new("b09a33cc-9b53-4333-bec6-d711c532d8ae");
   public static readonly GuidWrapper HwZoneInfo_PlantControlPanelButtonId = new("c7740a4a-0509-4a83-a354-603a14795809");
   public static readonly GuidWrapper HwZoneInfo_PlantParametersButtonId = new("60420f3e-f696-4581-ad49-924ca8984a18");
   public static readonly GuidWrapper HwZoneInfo_AutomaticModeLabelId = new("065dc1c9-84cd-449e-827d-bf4720f5e8b4");
   public static readonly GuidWrapper HwZoneInfo_AutomaticModeSwitchId = new("233e5e9b-43ae-4808-9a16-0bd57fe26e32");
   public static readonly GuidWrapper HwZoneInfo_HardwareZoneParametersButtonId = new("747aa61a-81a6-47ef-aaa0-d57ac7b6c774");
   public static readonly GuidWrapper HwZoneInfo_HardwareZoneAutomaticReleaseButtonId = new("f0a9b114-5d6f-4cf0-914d-9644fbdeb632");
   public static readonly GuidWrapper HwZoneInfo_EOCModeButtonId = new("6987cb38-5499-4968-89d4-b423dcf37568");
   public static readonly GuidWrapper HwZoneInfo_HardwareZoneInfoDivId = new("aab7f341-7b26-42b7-91fd-09f337f668e3");
   public static readonly GuidWrapper HwZoneInfo_ContentPanelDivId = new("ec1cdf5e-5c8b-4ef9-853c-7ac2f9d98ae6");
   /// <summary>
   /// This and the next field are both parameter group components but carry different middle names,
   /// ParameterSequence and PlantParametersSequence, and hold different values.
   /// </summary>
   public static readonly GuidWrapper HwZoneInfo_ParameterSequenceParameterGroupsComponentId = new("df4756c5-4ead-4e9e-9ab4-16144935ffa4");
   public static readonly GuidWrapper HwZoneInfo_PlantParametersSequenceParameterGroupsComponentId = new("37f69170-6e64-4855-a338-ddc846e14d26");
   public static readonly GuidWrapper HwZoneInfo_SequenceContentComponentId = new("1ef7b4d3-b159-4829-83b7-3f478a4c06c5");
   public static readonly GuidWrapper HwZoneInfo_GlobalOptionsPanelDivId = new("eea005bb-1422-4f6b-ad32-6da6ff3c5efc");
   public static readonly GuidWrapper HwZoneInfo_GlobalOptionsComponentId = new("91dc228b-232f-45e1-a500-838eafa84fc0");
   #endregion /* ----- HwZoneInfo ----- */

   #region /* ----- HistoryDataView ----- */
   /// <summary>
   /// Six history data ids. A date input plus from and to time inputs are separate fields, then a
   /// load button and a line chart.
   /// </summary>
   public static readonly GuidWrapper HistoryDataView_HeadlineLabelId = new("41f60bfe-21a5-46da-9e98-9b922be6b853");
   public static readonly GuidWrapper HistoryDataView_DateInputId = new("0c12cfa0-d918-445e-988f-0d7e7c2a119c");
   public static readonly GuidWrapper HistoryDataView_FromTimeInputId = new("81ed5862-dcfc-433e-93ab-44697ba7e968");
   public static readonly GuidWrapper HistoryDataView_ToTimeInputId = new("fed6a6d6-dc06-451e-8a17-cd992c4ad820");
   public static readonly GuidWrapper HistoryDataView_LoadDataButtonId = new("be8c8812-67de-4856-bde7-d38a6bbada6c");
   public static readonly GuidWrapper HistoryDataView_LineChartId = new("93fae4e2-6055-4f48-8f58-9a6218c161e3");
   #endregion /* ----- HistoryDataView ----- */

   #region /* ----- ManualControlsComponent ----- */
   /// <summary>
   /// Three ids for the manual controls component: a back button, a headline and a zone button.
   /// </summary>
   public static readonly GuidWrapper ManualControlsComponent_BackButtonId = new("507f52eb-8721-4f3c-9641-66f9d932a83a");
   public static readonly GuidWrapper ManualControlsComponent_HeadlineLabelId = new("08f1ab8a-428c-4b3e-a0f0-5b7f12b754de");
   public static readonly GuidWrapper ManualControlsComponent_ZoneButtonId = new("7555b05a-706e-4a6c-b371-df14f91477a0");
   #endregion /* ----- ManualControlsComponent ----- */

   #region /* ----- ManualControlsGroupsComponent ----- */
   /// <summary>
   /// Three ids. The last one names the ManualControlsComponent, which has its own region above
   /// with different ids.
   /// </summary>
   public static readonly GuidWrapper ManualControlsGroupsComponent_HeadlineLabelId = new("b9b7bca5-6172-4be1-a70f-e22fcbfe8019");
   public static readonly GuidWrapper ManualControlsGroupsComponent_ChangeCurrentParamsClickableDivId = new("d55fa6a0-fc8b-4031-a4f0-083966cbcad3");
   public static readonly GuidWrapper ManualControlsGroupsComponent_ManualControlsComponentId = new("809ea1e4-9f7e-4227-a6de-948d94cbf214");
   #endregion /* ----- ManualControlsGroupsComponent ----- */

   #region /* ----- GlobalOptionsComponent ----- */
   /// <summary>
   /// Four global option buttons. The lamp test button here and Diagnose_StartLampTestButtonId are
   /// separate fields with different values.
   /// </summary>
   public static readonly GuidWrapper GlobalOptionsComponent_GlobalResetButtonId = new("52c47de6-8bca-4489-b4e5-31f575d85fb3");
   public static readonly GuidWrapper GlobalOptionsComponent_GlobalSequenceStepResetButtonId = new("5941ed54-5f1f-4791-aca5-f3690f1a2eca");
   public static readonly GuidWrapper GlobalOptionsComponent_GlobalAutomaticReleaseButtonId = new("f276ffc0-41c6-4e06-bb8a-d032e3ae19e1");
   public static readonly GuidWrapper GlobalOptionsComponent_LampTestButtonId = new("4feb6fe7-baf6-4941-8b6c-8f0d74bcfd20");
   #endregion /* ----- GlobalOptionsComponent ----- */

   #region /* ----- UserManagementView ----- */
   /// <summary>
   /// Sixteen user management ids, including four label and textbox pairs for username, email, new
   /// password and its confirmation. The names spell Textbox with a lowercase b, unlike TextBox in
   /// the authentication component, and identifiers are case-sensitive.
   /// </summary>
   public static readonly GuidWrapper UserManagementView_HeadlineLabelId = new("f5b05f8d-91b3-4ed3-bd4b-e19bca169866");
   public static readonly GuidWrapper UserManagementView_SelectedUserLabelId = new("64aeb7c3-6646-488a-be30-36dfabe2a808");
   public static readonly GuidWrapper UserManagementView_UsersDropDownId = new("32138d09-7999-4185-967e-048b14b46a80");
   public static readonly GuidWrapper UserManagementView_UsernameLabelId = new("49bfea6f-4b2f-46a0-91ac-f33adfefc39a");
   public static readonly GuidWrapper UserManagementView_UsernameTextboxId = new("f54d9fa6-62d7-4cb6-be1b-cd5cb84263bf");
   public static readonly GuidWrapper UserManagementView_EmailLabelId = new("b37a4faf-d46c-46ac-ba94-3ac1e9cda21e");
   public static readonly GuidWrapper UserManagementView_EmailTextboxId = new("4cda9647-8d5c-43a3-a759-c665b92ba9da");
   public static readonly GuidWrapper UserManagementView_NewPasswordLabelId = new("f190a5b1-753b-4d33-8351-96d0156a0adb");
   public static readonly GuidWrapper UserManagementView_NewPasswordTextboxId = new("d5a28d90-a027-4ff2-98dc-ab0fa6b24c6c");
   public static readonly GuidWrapper UserManagementView_NewPasswordConfirmationLabelId = new("062384c8-1ee0-44ee-86e8-96dd725180e8");
   public static readonly GuidWrapper UserManagementView_NewPasswordConfirmationTextboxId = new("b18d21f6-fe13-45e0-b6f3-a058d009f4f5");
   public static readonly GuidWrapper UserManagementView_PermissionsHeadlineLabelId = new("9dba1b45-6a27-4ffd-afa8-3a94a71576de");
   public static readonly GuidWrapper UserManagementView_NewButtonId = new("151adb2f-0fc2-4c97-b01b-b2adf14ee96b");
   public static readonly GuidWrapper UserManagementView_SaveButtonId = new("7b873540-1b87-4368-98f3-7d35426dcd18");
   public static readonly GuidWrapper UserManagementView_DeleteButtonId = new("5c6648e5-38b8-4cff-a8d2-99bd2503b293");
   public static readonly GuidWrapper UserManagementView_ValidationMessageLabelId = new("ecb392fd-b365-47d5-82a2-c02406199334");
   #endregion /* ----- UserManagementView ----- */

   #region /* ----- NotAuthorisedView ----- */
   /// <summary>
   /// Three ids for the not-authorised view: a page title label, a title and a description.
   /// </summary>
   public static readonly GuidWrapper NotAuthorisedView_PageTitleLabelId = new("14d45520-5a70-4411-b82f-abfcf0f090a0");
   public static readonly GuidWrapper NotAuthorisedView_TitleId = new("f99276f2-fdea-4a33-af80-63f7522af760");
   public static readonly GuidWrapper NotAuthorisedView_DescriptionId = new("326eef03-4fa4-4b4b-bdbe-3612712ad754");
   #endregion /* ----- NotAuthorisedView ----- */

   #region /* ----- SettingsComponent ----- */
   /// <summary>
   /// Four settings ids. One of them refers to a language component, whose own ids sit in the
   /// LanguageComponent region.
   /// </summary>
   public static readonly GuidWrapper SettingsComponent_HeadlineLabelId = new("d49e9d72-9cd9-4fb0-8805-977e658f1a9d");
   public static readonly GuidWrapper SettingsComponent_LanguageComponentId = new("a475ac99-de6b-4ce9-ad8b-adde1f011c62");
   public static readonly GuidWrapper SettingsComponent_SettingLabelId = new("80c5a4b3-dd2e-4638-9fa7-b6e1cd81994d");
   public static readonly GuidWrapper SettingsComponent_SettingDropDownId = new("98feb8a2-a65d-4976-95e3-f2fb765a8771");
   #endregion /* ----- SettingsComponent ----- */

   #region TestDataSetup
   /// <summary>
   /// A single headline id. It is the only field in its region.
   /// </summary>
   public static readonly GuidWrapper TestDataSetup_HeadlineLabelId = new("270a1645-af4b-424c-8ba7-fcd8c02e504e");

   #endregion TestDataSetup

   #region /* ----- SequenceContentComponent ----- */
   /// <summary>
   /// Fifteen sequence content ids, covering the selection, overview, drop-down, control,
   /// show-step, parameter group, manual control group and logic diagram components. The four ids
   /// ending in ContentInfoId close the group.
   /// </summary>
   public static readonly GuidWrapper SequenceContentComponent_SequenceSelectionComponentId = new("1a81eff5-477c-4892-a854-240ca87061e3");
   public static readonly GuidWrapper SequenceContentComponent_SequenceViewDivId = new("98f2ce08-8f5c-4206-aa2f-e3c6ce62e20d");
   public static readonly GuidWrapper SequenceContentComponent_SequenceOverviewComponentId = new("ea7ef8db-1f62-4af2-b83f-142f7eb754ca");
   public static readonly GuidWrapper SequenceContentComponent_OverviewDivId = new("f67c939f-c0d1-4136-8817-35975cfa9c7a");
   /// <summary>
   /// This name spells Dropdown with a lowercase d, while the region further down is titled
   /// SequenceDropDownComponent. The two spellings are different identifiers.
   /// </summary>
   public static readonly GuidWrapper SequenceContentComponent_SequenceDropdownComponentId = new("a0c17769-5ec1-43f3-8bef-4088aa344447");
   public static readonly GuidWrapper SequenceContentComponent_SequenceControlComponentId = new("62cbfea9-f2dc-4e25-b4b9-fbe12ec879a0");
   public static readonly GuidWrapper SequenceContentComponent_SequenceShowStepComponentId = new("3e34f887-9364-47a7-9cd0-480cb968ecc6");
   public static readonly GuidWrapper SequenceContentComponent_SequenceParameterGroupsComponentId = new("ac5360c0-9e26-4519-ae09-d2f8de77a5f1");
   public static readonly GuidWrapper SequenceContentComponent_ManualControlsGroupsComponentId = new("0e2688f5-01b3-4530-b9ef-6b02f0583211");
   public static readonly GuidWrapper SequenceContentComponent_LogicLayerDiagramComponentId = new("33ef2ad7-564f-4b1c-858c-ab8a1baaeae0");
   public static readonly GuidWrapper SequenceContentComponent_LogicLayerNotAvailableLabelId = new("e188ec1a-1bb9-4e14-8f89-cbcbbf1795c3");
   public static readonly GuidWrapper SequenceContentComponent_ParameterContentInfoId = new("d32936e4-ab06-44ff-a18a-67a7b1261aa4");
   public static readonly GuidWrapper SequenceContentComponent_ManualControlContentInfoId = new("a9b14197-e82a-4d85-bc77-f6bd9cc2d500");
   public static readonly GuidWrapper SequenceContentComponent_LogicDiagramContentInfoId = new("d0dab970-765a-4a9a-9f4b-19e4d25ddf3d");
   public static readonly GuidWrapper SequenceContentComponent_StepTimeMonitoringContentInfoId = new("5d34beab-aa39-41fc-826e-30b33c2ebd9a");
   #endregion /* ----- SequenceContentComponent ----- */

   #region /* ----- SequenceControlComponent ----- */
   /// <summary>
   /// Seven sequence control buttons: step decrement, next valid, increment, single step on, step
   /// single, step reset and ghost mode.
   /// </summary>
   public static readonly GuidWrapper SequenceControlComponent_StepDecrementButtonId = new("1e523474-926a-4675-9bc9-f85ad3f0664a");
   public static readonly GuidWrapper SequenceControlComponent_StepNextValidButtonId = new("88db452e-67d3-4c7f-b5e3-123ee90b88c4");
   public static readonly GuidWrapper SequenceControlComponent_StepIncrementButtonId = new("f8b23f87-0bfa-4331-a2bc-3e2ed5b78bd1");
   public static readonly GuidWrapper SequenceControlComponent_SingleStepOnButtonId = new("4a247b02-cdad-4d8c-98b3-6de7a204f955");
   public static readonly GuidWrapper SequenceControlComponent_StepSingleButtonId = new("e719e005-35e8-4d81-9ef1-168d72594b0c");
   public static readonly GuidWrapper SequenceControlComponent_StepResetButtonId = new("859cb882-5644-4101-9bee-531043c5a403");
   public static readonly GuidWrapper SequenceControlComponent_GhostModeButtonId = new("82a78813-8786-4979-a566-e617be73250e");
   #endregion /* ----- SequenceControlComponent ----- */

   #region /* ----- SequenceDropDownComponent ----- */
   /// <summary>
   /// Two button ids, one for automatic release and one for the control panel.
   /// </summary>
   public static readonly GuidWrapper SequenceDropDownComponent_SequenceAutomaticReleaseButtonId = new("46f62ea0-b4d6-48ee-85fe-b9d59560fd73");
   public static readonly GuidWrapper SequenceDropDownComponent_SequenceControlPanelButtonId = new("d2385760-b50e-46ff-b5b4-8c396068b1e3");
   #endregion /* ----- SequenceDropDownComponent ----- */

   #region /* ----- SequenceParameterComponent ----- */
   /// <summary>
   /// A single back-to-overview button. SequenceParameterGroupsComponent_BackToOverviewButtonId
   /// below is a separate field with its own value.
   /// </summary>
   public static readonly GuidWrapper SequenceParameterComponent_BackToOverviewButtonId = new("d5581bc1-0213-42f2-8dad-0e7b41250741");
   #endregion /* ----- SequenceParameterComponent ----- */

   #region /* ----- SequenceParameterGroupsComponent ----- */
   /// <summary>
   /// Six ids: a headline, a back button, a groups label and three nested components.
   /// </summary>
   public static readonly GuidWrapper SequenceParameterGroupsComponent_HeadlineLabelId = new("c79e266b-cf5a-4f07-be77-53bac086c21d");
   public static readonly GuidWrapper SequenceParameterGroupsComponent_BackToOverviewButtonId = new("5931c3c9-3fc7-485b-bdd5-c2a7fa22ce9c");
   public static readonly GuidWrapper SequenceParameterGroupsComponent_GroupsLabelId = new("562a982c-f690-4f3e-989b-d47e12d343ec");
   public static readonly GuidWrapper SequenceParameterGroupsComponent_ManualSequenceParameterComponentId = new("5a77804e-9753-4a7c-b844-0fcdecafac67");
   public static readonly GuidWrapper SequenceParameterGroupsComponent_ManualControlsComponentId = new("261a608c-1d56-47d2-86cb-d60dd6d4cc12");
   public static readonly GuidWrapper SequenceParameterGroupsComponent_SequenceParameterComponentId = new("12fe24df-1a2b-4513-a8f7-5a1076d43eba");
   #endregion /* ----- SequenceParameterGroupsComponent ----- */

   #region /* ----- SequenceSelectionComponent ----- */
   /// <summary>
   /// Three ids: an overview button and a back and forward pagination pair.
   /// </summary>
   public static readonly GuidWrapper SequenceSelectionComponent_OverviewButtonId = new("a0e965f5-078a-4d03-96ef-4c1829053338");
   public static readonly GuidWrapper SequenceSelectionComponent_PaginationBackButtonId = new("8469253c-1db0-46e7-9292-af2b514873de");
   public static readonly GuidWrapper SequenceSelectionComponent_PaginationForwardButtonId = new("9537b133-64b4-405b-8c38-af2a315b8308");
   #endregion /* ----- SequenceSelectionComponent ----- */

   #region /* ----- SequenceTimeComponent ----- */
   /// <summary>
   /// In this name the NotAvailable part follows HeadlineLabel, whereas the label-specific ids
   /// elsewhere put the qualifier before Label.
   /// </summary>
   public static readonly GuidWrapper SequenceTimeComponent_HeadlineLabelNotAvailableId = new("f36dad00-b490-4f96-b37a-d982df98bba5");
   public static readonly GuidWrapper SequenceTimeComponent_HeadlineLabelId = new("a9d88682-7454-4b39-8602-38608f49f9a5");
   public static readonly GuidWrapper SequenceTimeComponent_EnableTeachModeLabelId = new("d8873d33-2ac8-4162-91cb-bd3d43a493ad");
   public static readonly GuidWrapper SequenceTimeComponent_TeachModeButtonId = new("cbae1225-2536-4604-a8e5-08a71dd103b9");
   public static readonly GuidWrapper SequenceTimeComponent_SequenceStepTimeRowComponentId = new("02d06084-6e54-49ff-88f7-247b3c564b46");
   #endregion /* ----- SequenceTimeComponent ----- */

   #region /* ----- ReconnectionService ----- */
   /// <summary>
   /// The region holds a dialog id and a continue button id.
   /// </summary>
   public static readonly GuidWrapper ReconnectionService_ReconnectDialogId = new("0ec5e262-6900-4c10-9fbe-5f0d152520a4");
   /// <summary>
   /// The prefix here is ReconnectionComponent, not the ReconnectionService of the region title and
   /// the field above, so a lookup by prefix has to use the name exactly as written.
   /// </summary>
   public static readonly GuidWrapper ReconnectionComponent_ContinueButtonId = new("987f678a-ca29-4626-bce3-d4afb64204dd");
   #endregion /* ----- ReconnectionService ----- */

   /// <summary>
   /// Read-only value type holding one parsed 16-byte Guid, so a field can be used directly where
   /// either a Guid or a string is wanted. Being a struct, each copy carries its own value. With no
   /// settable member, a field stays as the static initialiser built it.
   /// </summary>
   public readonly struct GuidWrapper
   {
      /// <summary>
      /// The wrapper's only state. It is assigned once in the constructor, and the readonly struct
      /// modifier forbids any later write.
      /// </summary>
      private readonly Guid _guid;

      /// <summary>
      /// Guid.Parse accepts the 36-character hyphenated form used throughout this class, as well as
      /// braced, parenthesised and unhyphenated forms, in any letter case. A null argument throws
      /// ArgumentNullException and bad text throws FormatException. Thrown from a static field
      /// initialiser, either one reaches callers as a TypeInitializationException on their first
      /// access to the enclosing class.
      /// </summary>
      public GuidWrapper(string guidString)
      {
         _guid = Guid.Parse(guidString);
      }

      /// <summary>
      /// Allows a field to be passed wherever a string is expected. The text comes from
      /// Guid.ToString() in its default D format: 32 lowercase hex digits grouped 8-4-4-4-12 with
      /// hyphens. Since every literal above is already in that form, the string equals the literal
      /// it was built from. An uppercase literal would come back lowercase.
      /// </summary>
      public static implicit operator string(GuidWrapper wrapper)
      {
         return wrapper._guid.ToString();
      }

      /// <summary>
      /// Returns the stored Guid unchanged, so comparisons against other Guid values compare the
      /// 128-bit value rather than text. Letter case in the source literal therefore makes no
      /// difference here.
      /// </summary>
      public static implicit operator Guid(GuidWrapper wrapper)
      {
         return wrapper._guid;
      }

      public override string ToString()
      {
         // Gives the same text as the string conversion above. Interpolating a field, as in
         // $"{id}", therefore yields the same value as assigning it to a string variable.
         return _guid.ToString();
      }
   }
}
