/*
 * Two settings services back this dialog. Application settings hold the output path and the
 * explorer option, and generation settings hold the generator options. LoadAsync starts from the
 * constructor without being awaited and fills the controls from the first record of each service.
 * On Generate, the handler writes both records back as copies changed with "with", then closes
 * with a positive result. The two fields hold the loaded records, so Generate does nothing until
 * the application settings have arrived.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Service;
using GarreZa.Features.ApplicationSettings.Model;
using GarreZa.Windows;

namespace GarreZa.Features.Plc.GeneratePlcCode.View;

/// <summary>
/// The landing page of the compile task: it shows where the code goes and the options of the PLC
/// code generator, stores them on Generate and closes with a positive result, so that the task
/// generates the code with them. The path and the explorer option are application settings; the
/// generator options are the generation settings of the solution (the first, as the task reads
/// them).
/// </summary>
public partial class GeneratePlcCodeView : ContainerWindowUserControl
{
    /// <summary>
    /// Shared by GetButtons and OnButtonClicked to recognize the Generate button.
    /// </summary>
    private static readonly UiActionId ButtonGenerateClicked = new(Guid.Parse("5ab82db6-35a0-464a-b856-19a3cd2a0e47"));

    private readonly IApplicationSettingsService _applicationSettingsService;
    private readonly IGenerationsSettingsService _generationsSettingsService;
    /// <summary>
    /// Null until LoadAsync has read it. It is the base of the copy written on Generate, so its
    /// members not shown here keep their stored values.
    /// </summary>
    private ApplicationSettingsDto? _applicationSettings;
    /// <summary>
    /// Null until loaded, and it stays null when the service has no record. In that case no
    /// generation settings are written.
    /// </summary>
    private GenerationSettingsDto? _generationSettings;

    public GeneratePlcCodeView()
    {
        InitializeComponent();
        TextBlockPathForGeneratedCode.Text = PlcResource.GeneratePlcCodeView_PathForGeneratedCode;
        CheckBoxOpenExplorerAfterGeneration.Content = PlcResource.GeneratePlcCodeView_OpenExplorerAfterGeneration;
        GroupBoxPlcCodeGenerator.Header = PlcResource.GeneratePlcCodeView_PlcCodeGenerator;
        TextBlockPlcInterval.Text = PlcResource.GeneratePlcCodeView_PlcInterval;
        TextBlockNetworkShare.Text = PlcResource.GeneratePlcCodeView_NetworkShare;
        CheckBoxAddAutomaticReleaseJumps.Content = PlcResource.GeneratePlcCodeView_AddAutomaticReleaseJumps;
        CheckBoxOperandsInitializationOnce.Content = PlcResource.GeneratePlcCodeView_OperandsInitializationOnce;
        CheckBoxAddLicensingCode.Content = PlcResource.GeneratePlcCodeView_AddLicensingCode;
        CheckBoxRemoveHardwareAddressDeclarations.Content = PlcResource.GeneratePlcCodeView_RemoveHardwareAddressDeclarations;
        CheckBoxGenerateCodeForThirdPartyHMI.Content = PlcResource.GeneratePlcCodeView_GenerateCodeForThirdPartyHMI;
        CheckBoxGenerateIoMappingSimulation.Content = PlcResource.GeneratePlcCodeView_GenerateIoMappingSimulation;

        _applicationSettingsService = ServiceAdapter.GetSharedService<IApplicationSettingsService>();
        _generationsSettingsService = ServiceAdapter.GetSharedService<IGenerationsSettingsService>();
        // The task is discarded, so the controls fill in whenever loading completes.
        _ = LoadAsync();
    }

    private async Task LoadAsync()
    {
        // First() takes the first application settings record.
        _applicationSettings = (await _applicationSettingsService.GetAll()).First();
        TextBoxPathForGeneratedCode.Text = _applicationSettings.GenerationPathCodeGeneration;
        CheckBoxOpenExplorerAfterGeneration.IsChecked = _applicationSettings.OpenExplorerAfterGenerationPlc;

        // Without generation settings (no PLC project loaded) the generator options stay disabled.
        _generationSettings = (await _generationsSettingsService.GetAll()).FirstOrDefault();
        // The group box is enabled or disabled before the early return, so it is never left
        // enabled without settings behind it.
        GroupBoxPlcCodeGenerator.IsEnabled = _generationSettings is not null;
        if (_generationSettings is null)
        {
            return;
        }

        // Shown as text and parsed back with int.TryParse on Generate.
        TextBoxPlcInterval.Text = _generationSettings.PlcInterval.ToString();
        TextBoxNetworkShare.Text = _generationSettings.NetworkShare;
        CheckBoxAddAutomaticReleaseJumps.IsChecked = _generationSettings.AddAutomaticReleaseJumps;
        CheckBoxOperandsInitializationOnce.IsChecked = _generationSettings.OperandsInitializationOnce;
        CheckBoxAddLicensingCode.IsChecked = _generationSettings.AddLicensingCode;
        CheckBoxRemoveHardwareAddressDeclarations.IsChecked = _generationSettings.RemoveHardwareAddressDeclarations;
        CheckBoxGenerateCodeForThirdPartyHMI.IsChecked = _generationSettings.GenerateCodeForThirdPartyHMI;
        CheckBoxGenerateIoMappingSimulation.IsChecked = _generationSettings.GenerateMappingSimulation;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons() =>
    [
        WindowButtonConfig.Create(ButtonGenerateClicked, PlcResource.GeneratePlcCodeView_Generate, PlcResource.GeneratePlcCodeView_Generate, true, true),
        WindowButtonConfig.Cancel()
    ];

    /// <summary>
    /// async void because the overridden method returns void. Cancel closes at once with a negative
    /// result.
    /// </summary>
    public override async void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            return;
        }

        // Generate pressed before the application settings have loaded is ignored, and the dialog
        // stays open.
        if (!args.UiAction.Equals(ButtonGenerateClicked) || _applicationSettings is null)
        {
            return;
        }

        // Saved first and independent of the generation settings, so the path and the explorer
        // option are stored even with no generation settings record.
        await _applicationSettingsService.Update(_applicationSettings with
        {
            GenerationPathCodeGeneration = TextBoxPathForGeneratedCode.Text,
            OpenExplorerAfterGenerationPlc = CheckBoxOpenExplorerAfterGeneration.IsChecked == true
        });

        // Only a loaded record is updated. A missing one is not created here.
        if (_generationSettings is not null)
        {
            // An interval that is no number keeps the stored one.
            await _generationsSettingsService.Update(_generationSettings with
            {
                PlcInterval = int.TryParse(TextBoxPlcInterval.Text, out var plcInterval) ? plcInterval : _generationSettings.PlcInterval,
                NetworkShare = TextBoxNetworkShare.Text,
                AddAutomaticReleaseJumps = CheckBoxAddAutomaticReleaseJumps.IsChecked == true,
                OperandsInitializationOnce = CheckBoxOperandsInitializationOnce.IsChecked == true,
                AddLicensingCode = CheckBoxAddLicensingCode.IsChecked == true,
                RemoveHardwareAddressDeclarations = CheckBoxRemoveHardwareAddressDeclarations.IsChecked == true,
                GenerateCodeForThirdPartyHMI = CheckBoxGenerateCodeForThirdPartyHMI.IsChecked == true,
                GenerateMappingSimulation = CheckBoxGenerateIoMappingSimulation.IsChecked == true
            });
        }

        // Set only after both updates have been awaited.
        WindowBehavior.DialogResult = true;
    }
}
