/*
 * Backs the target system settings form by loading one stored target system record into bindable
 * properties and writing the edited form back as an updated record. The first generation settings
 * entry is loaded alongside it. InitializeAsync must run first, because it takes the project and
 * record ids from InitData, and SetContentValues, Save and TransferFiles depend on them. Save and
 * the license dialog both build the record through ContentToDto, which starts from the catalog
 * entry that matches CurrentTargetSystem and overlays the form values on it. The test and dialog
 * actions assemble connection settings with ConnectionSettingsBuilder from the same properties,
 * keep them in _connectionSettings and show the outcome through the shell service, while
 * TransferFiles copies generated HMI files to NetworkShare and reports progress to the output
 * window.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Logging;
using Calsavex.Wpf.ViewModel;
using GarreZa.Controls.TimeRange.Model;
using GarreZa.Features.Output.Model;
using GarreZa.Features.Output.Service;
using GarreZa.Features.Hmi.GenerateHmi.Model;
using GarreZa.Features.TargetSystem.Helper;
using GarreZa.Features.TargetSystem.Model;
using GarreZa.Features.TargetSystem.View;
using GarreZa.Project.Service;
using GarreZa.Windows;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace GarreZa.Features.TargetSystem.ViewModel;

/// <summary>
/// The init data tuple carries the project configuration id first and the target system record id
/// second, and InitializeAsync unpacks them in that order.
/// </summary>
internal class TargetSystemSettingsViewModel : ViewModelInitDataBase<(ProjectConfigurationId, TargetSystemInfoId)>
{
    #region Variables

    /// <summary>
    /// Id of the stored record edited by this form. It is set in InitializeAsync and written as the
    /// Id of every record that ContentToDto builds.
    /// </summary>
    private TargetSystemInfoId _targetSystemInfoId;
    /// <summary>
    /// Project whose bin folder TransferFiles reads the generated HMI files from. It is set in
    /// InitializeAsync.
    /// </summary>
    private ProjectConfigurationId _projectId;
    private readonly ITargetSystemInfoService _targetSystemInfoService;
    private readonly ISolutionService _projectService;
    private readonly IOutputService _outputOutputService;
    private readonly IGenerationsSettingsService _generationsSettingsService;
    private readonly Shell.View.Service.IShellUiService _shellUiService;

    /// <summary>
    /// Catalog of selectable target systems, materialised once with ToList so that the name and
    /// model lookups below all scan one fixed list.
    /// </summary>
    private readonly IEnumerable<TargetSystemInfoDto> _targetSystems = AvailableGarreZaTargetSystems.GetAll().ToList();
    private ObservableCollection<string> _availableTargetSystems;
    /// <summary>
    /// Every value of the enum, used to fill a picker. The cast is valid because Enum.GetValues
    /// returns an array of the enum's own type, and the storage and report lists below follow the
    /// same pattern.
    /// </summary>
    public IEnumerable<OpcUaSecurityModes> OpcUaSecurityModes { get; } =
        (OpcUaSecurityModes[])Enum.GetValues(typeof(OpcUaSecurityModes));

    public IEnumerable<OpcUaSecurityPolicies> OpcUaSecurityPolicies { get; } =
        (OpcUaSecurityPolicies[])Enum.GetValues(typeof(OpcUaSecurityPolicies));

    /// <summary>
    /// Catalog name shown in the picker. GetTargetSystemByText matches it ignoring case, but
    /// GetCurrentTargetSystem and GetConnectionSettings need an exact ordinal match.
    /// </summary>
    private string _currentTargetSystem;
    private string _opcAddressWatermark;
    private bool _twinCatPlcLocal;
    private string _twinCatAmsNetId;
    /// <summary>
    /// Fallback used by SetContentValues when the stored record has no AMS net id. It is only set
    /// through the LocalTwincatAmsNetId property.
    /// </summary>
    private string _localTwincatAmsNetId;
    /// <summary>
    /// Kept when a loaded record stores 0 as its port, so a fresh view model shows this value until
    /// a record supplies a non-zero port.
    /// </summary>
    private int _twinCatPlcPort = 851;
    private bool _btnTwinCatTestConnectionEnabled = true;
    private string _opcUaServerAddress;
    private OpcUaSecurityModes _opcUaSecurityMode;
    private OpcUaSecurityPolicies _opcUaSecurityPolicy;
    private string _opcUaUsername;
    private string _opcUaPassword;
    private string _networkShare;
    private bool _transferHmiAfterGeneration;
    /// <summary>
    /// These three start empty rather than null, so the custom OPC UA fields show blank text until
    /// a record is loaded.
    /// </summary>
    private string _opcUaBasePath = string.Empty;
    private string _opcUaBaseNamespaceIndex = string.Empty;
    private string _baseDivider = string.Empty;
    private bool _isCustomOpcUa;
    /// <summary>
    /// License key carried unchanged from the loaded record into every built record. Only a
    /// confirmed license dialog in OpenLicenseInfo replaces it.
    /// </summary>
    private string _currentLicenseKey;

    public IEnumerable<HistoryStorageType> StorageTypes { get; } =
        (HistoryStorageType[])Enum.GetValues(typeof(HistoryStorageType));

    public IEnumerable<HistoryStorageInterval> StorageIntervals { get; } =
        (HistoryStorageInterval[])Enum.GetValues(typeof(HistoryStorageInterval));

    private HistoryStorageType _selectedStorageType;
    private HistoryStorageInterval _selectedStorageInterval;
    /// <summary>
    /// Kept as text for the text box. ContentToDto parses it back and falls back to 1 when parsing
    /// fails.
    /// </summary>
    private string _countRingPufferEntries;
    private string _csvFolderPath;

    public IEnumerable<HistoryReportType> ReportTypes { get; } =
        (HistoryReportType[])Enum.GetValues(typeof(HistoryReportType));

    public IEnumerable<HistoryReportInterval> ReportIntervals { get; } =
        (HistoryReportInterval[])Enum.GetValues(typeof(HistoryReportInterval));

    private HistoryReportType _selectedReportType;
    private HistoryReportInterval _selectedReportInterval;
    /// <summary>
    /// Text form of the report ring buffer size, parsed the same way as CountRingPufferEntries,
    /// with a fallback of 1.
    /// </summary>
    private string _reportRingPufferSize;
    private string _reportFolderPath;
    private bool _everyMonday;
    private bool _everyTuesday;
    private bool _everyWednesday;
    private bool _everyThursday;
    private bool _everyFriday;
    private bool _everySaturday;
    private bool _everySunday;
    /// <summary>
    /// Default report window from 06:00 to 22:00. It is replaced by the stored window when a record
    /// loads.
    /// </summary>
    private RangeOfDay _reportTimeRange = new(fromHour: 6, fromMinute: 0, toHour: 22, toMinute: 0);

    private readonly ILog _log = Log.Create<TargetSystemSettingsViewModel>();

    #endregion

    /// <summary>
    /// Fills the picker from the catalog names and preselects the first one. Because the selection
    /// goes through the CurrentTargetSystem setter, the OPC UA address watermark is set here as
    /// well; with an empty catalog the selection stays null.
    /// </summary>
    public TargetSystemSettingsViewModel(
        IGenerationsSettingsService generationsSettingsService,
        ITargetSystemInfoService targetSystemInfoService,
        ISolutionService projectService,
        IOutputService outputService,
        Shell.View.Service.IShellUiService shellUiService)
    {
        _targetSystemInfoService = targetSystemInfoService;
        _projectService = projectService;
        _outputOutputService = outputService;
        _generationsSettingsService = generationsSettingsService;
        _shellUiService = shellUiService;
        AvailableTargetSystems = new ObservableCollection<string>(AvailableGarreZaTargetSystems.GetAllNames());
        if (AvailableTargetSystems.Any())
        {
            // The Any check keeps an empty list out of this branch, and the null coalescing only
            // covers a null first name.
            CurrentTargetSystem = AvailableTargetSystems.FirstOrDefault() ?? string.Empty;
        }
    }

    #region Public Members

    /// <summary>
    /// There is nothing to do synchronously; all loading happens in InitializeAsync once InitData
    /// is available.
    /// </summary>
    public override void Initialize()
    {
    }

    /// <summary>
    /// The ids must be unpacked before loading, because SetContentValues reads _targetSystemInfoId
    /// to fetch the record.
    /// </summary>
    public override async Task InitializeAsync()
    {
        _targetSystemInfoId = InitData.Item2;
        _projectId = InitData.Item1;
        await SetContentValues().ConfigureAwait(true);
    }

    #region ViewProperty

    public ObservableCollection<string> AvailableTargetSystems
    {
        get => _availableTargetSystems;
        set
        {
            // Equals on two collections compares references. A new collection holding the same
            // names therefore still counts as a change and raises the notification.
            if (Equals(_availableTargetSystems, value))
            {
                return;
            }
            _availableTargetSystems = value;
            OnPropertyChanged(nameof(AvailableTargetSystems));
        }
    }

    public string CurrentTargetSystem
    {
        get => _currentTargetSystem;
        set
        {
            // The comparison is ordinal, so a name that differs only in case counts as a change
            // and refreshes the watermark.
            if (string.Equals(_currentTargetSystem, value, StringComparison.Ordinal))
            {
                return;
            }
            _currentTargetSystem = value;
            // The watermark is updated before this property's own notification, so a view reacting
            // to CurrentTargetSystem already sees the matching watermark.
            UpdateOpcUaAddressWatermark();
            OnPropertyChanged(nameof(CurrentTargetSystem));
        }
    }

    public string OpcAddressWatermark
    {
        get => _opcAddressWatermark;
        set
        {
            // Like every setter below, this one stores a value and raises PropertyChanged only
            // when the value really differs. Rebinding the same value therefore causes no
            // notification, and string comparison through != is ordinal.
            if (value != _opcAddressWatermark)
            {
                _opcAddressWatermark = value;
                OnPropertyChanged(nameof(OpcAddressWatermark));
            }
        }
    }

    public bool TwinCatPlcLocal
    {
        get => _twinCatPlcLocal;
        set
        {
            if (value != _twinCatPlcLocal)
            {
                _twinCatPlcLocal = value;
                OnPropertyChanged(nameof(TwinCatPlcLocal));
            }
        }
    }

    public string TwinCatAmsNetId
    {
        get => _twinCatAmsNetId;
        set
        {
            if (value != _twinCatAmsNetId)
            {
                _twinCatAmsNetId = value;
                OnPropertyChanged(nameof(TwinCatAmsNetId));
            }
        }
    }

    public string LocalTwincatAmsNetId
    {
        get => _localTwincatAmsNetId;
        set
        {
            if (value != _localTwincatAmsNetId)
            {
                _localTwincatAmsNetId = value;
                OnPropertyChanged(nameof(LocalTwincatAmsNetId));
            }
        }
    }

    public int TwinCatPlcPort
    {
        get => _twinCatPlcPort;
        set
        {
            if (value != _twinCatPlcPort)
            {
                _twinCatPlcPort = value;
                OnPropertyChanged(nameof(TwinCatPlcPort));
            }
        }
    }

    public string OpcUaServerAddress
    {
        get => _opcUaServerAddress;
        set
        {
            if (value != _opcUaServerAddress)
            {
                _opcUaServerAddress = value;
                OnPropertyChanged(nameof(OpcUaServerAddress));
            }
        }
    }

    public OpcUaSecurityModes OpcUaSecurityMode
    {
        get => _opcUaSecurityMode;
        set
        {
            if (value != _opcUaSecurityMode)
            {
                _opcUaSecurityMode = value;
                OnPropertyChanged(nameof(OpcUaSecurityMode));
            }
        }
    }

    public OpcUaSecurityPolicies OpcUaSecurityPolicy
    {
        get => _opcUaSecurityPolicy;
        set
        {
            if (value != _opcUaSecurityPolicy)
            {
                _opcUaSecurityPolicy = value;
                OnPropertyChanged(nameof(OpcUaSecurityPolicy));
            }
        }
    }

    public string OpcUaUsername
    {
        get => _opcUaUsername;
        set
        {
            if (value != _opcUaUsername)
            {
                _opcUaUsername = value;
                OnPropertyChanged(nameof(OpcUaUsername));
            }
        }
    }
    public string OpcUaPassword
    {
        get => _opcUaPassword;
        set
        {
            if (value != _opcUaPassword)
            {
                _opcUaPassword = value;
                OnPropertyChanged(nameof(OpcUaPassword));
            }
        }
    }

    public string NetworkShare
    {
        get => _networkShare;
        set
        {
            if (value != _networkShare)
            {
                _networkShare = value;
                OnPropertyChanged(nameof(NetworkShare));
            }
        }
    }

    public bool TransferHmiAfterGeneration
    {
        get => _transferHmiAfterGeneration;
        set
        {
            if (value != _transferHmiAfterGeneration)
            {
                _transferHmiAfterGeneration = value;
                OnPropertyChanged(nameof(TransferHmiAfterGeneration));
            }
        }
    }

    public bool BtnTwinCatTestConnectionEnabled
    {
        get => _btnTwinCatTestConnectionEnabled;
        set
        {
            if (value != _btnTwinCatTestConnectionEnabled)
            {
                _btnTwinCatTestConnectionEnabled = value;
                OnPropertyChanged(nameof(BtnTwinCatTestConnectionEnabled));
            }
        }
    }

    public string OpcUaBasePath
    {
        get => _opcUaBasePath;
        set
        {
            if (value != _opcUaBasePath)
            {
                _opcUaBasePath = value;
                OnPropertyChanged(nameof(OpcUaBasePath));
            }
        }
    }

    public string OpcUaBaseNamespaceIndex
    {
        get => _opcUaBaseNamespaceIndex;
        set
        {
            if (value != _opcUaBaseNamespaceIndex)
            {
                _opcUaBaseNamespaceIndex = value;
                OnPropertyChanged(nameof(OpcUaBaseNamespaceIndex));
            }
        }
    }

    public string BaseDivider
    {
        get => _baseDivider;
        set
        {
            if (value != _baseDivider)
            {
                _baseDivider = value;
                OnPropertyChanged(nameof(BaseDivider));
            }
        }
    }

    public bool IsCustomOpcUa
    {
        get => _isCustomOpcUa;
        set
        {
            if (value != _isCustomOpcUa)
            {
                _isCustomOpcUa = value;
                OnPropertyChanged(nameof(IsCustomOpcUa));
            }
        }
    }

    public HistoryStorageType SelectedStorageType
    {
        get => _selectedStorageType;
        set
        {
            if (value != _selectedStorageType)
            {
                _selectedStorageType = value;
                OnPropertyChanged(nameof(SelectedStorageType));
            }
        }
    }

    public HistoryStorageInterval SelectedStorageInterval
    {
        get => _selectedStorageInterval;
        set
        {
            if (value != _selectedStorageInterval)
            {
                _selectedStorageInterval = value;
                OnPropertyChanged(nameof(SelectedStorageInterval));
            }
        }
    }

    public string CountRingPufferEntries
    {
        get => _countRingPufferEntries;
        set
        {
            if (value != _countRingPufferEntries)
            {
                _countRingPufferEntries = value;
                OnPropertyChanged(nameof(CountRingPufferEntries));
            }
        }
    }

    public string CsvFolderPath
    {
        get => _csvFolderPath;
        set
        {
            if (value != _csvFolderPath)
            {
                _csvFolderPath = value;
                OnPropertyChanged(nameof(CsvFolderPath));
            }
        }
    }

    public HistoryReportType SelectedReportType
    {
        get => _selectedReportType;
        set
        {
            if (value != _selectedReportType)
            {
                _selectedReportType = value;
                OnPropertyChanged(nameof(SelectedReportType));
            }
        }
    }

    public HistoryReportInterval SelectedReportInterval
    {
        get => _selectedReportInterval;
        set
        {
            if (value != _selectedReportInterval)
            {
                _selectedReportInterval = value;
                OnPropertyChanged(nameof(SelectedReportInterval));
            }
        }
    }

    public string ReportRingPufferSize
    {
        get => _reportRingPufferSize;
        set
        {
            if (value != _reportRingPufferSize)
            {
                _reportRingPufferSize = value;
                OnPropertyChanged(nameof(ReportRingPufferSize));
            }
        }
    }

    public string ReportFolderPath
    {
        get => _reportFolderPath;
        set
        {
            if (value != _reportFolderPath)
            {
                _reportFolderPath = value;
                OnPropertyChanged(nameof(ReportFolderPath));
            }
        }
    }

    public bool EveryMonday
    {
        get => _everyMonday;
        set
        {
            if (value != _everyMonday)
            {
                _everyMonday = value;
                OnPropertyChanged(nameof(EveryMonday));
            }
        }
    }

    public bool EveryTuesday
    {
        get => _everyTuesday;
        set
        {
            if (value != _everyTuesday)
            {
                _everyTuesday = value;
                OnPropertyChanged(nameof(EveryTuesday));
            }
        }
    }

    public bool EveryWednesday
    {
        get => _everyWednesday;
        set
        {
            if (value != _everyWednesday)
            {
                _everyWednesday = value;
                OnPropertyChanged(nameof(EveryWednesday));
            }
        }
    }

    public bool EveryThursday
    {
        get => _everyThursday;
        set
        {
            if (value != _everyThursday)
            {
                _everyThursday = value;
                OnPropertyChanged(nameof(EveryThursday));
            }
        }
    }

    public bool EveryFriday
    {
        get => _everyFriday;
        set
        {
            if (value != _everyFriday)
            {
                _everyFriday = value;
                OnPropertyChanged(nameof(EveryFriday));
            }
        }
    }

    public bool EverySaturday
    {
        get => _everySaturday;
        set
        {
            if (value != _everySaturday)
            {
                _everySaturday = value;
                OnPropertyChanged(nameof(EverySaturday));
            }
        }
    }

    public bool EverySunday
    {
        get => _everySunday;
        set
        {
            if (value != _everySunday)
            {
                _everySunday = value;
                OnPropertyChanged(nameof(EverySunday));
            }
        }
    }

    public RangeOfDay ReportTimeRange
    {
        get => _reportTimeRange;
        set
        {
            // Compared by reference, not by value. A new RangeOfDay with the same hours and
            // minutes still counts as a change, so every load in SetContentValues raises this
            // notification.
            if (!ReferenceEquals(value, _reportTimeRange))
            {
                _reportTimeRange = value;
                OnPropertyChanged(nameof(ReportTimeRange));
            }
        }
    }

    #endregion

    /// <summary>
    /// Nothing is released here; the injected services are not disposed by this class.
    /// </summary>
    public override void Dispose()
    {
    }

    /// <summary>
    ///     call when user click apply or ok button
    /// </summary>
    public async Task Save()
    {
        // Resolves the catalog entry from the picker text. When nothing matches, nothing is saved
        // and no message is shown.
        var targetSystemTextFromUi = CurrentTargetSystem;
        var selectedTargetSystem = GetTargetSystemByText(targetSystemTextFromUi);
        if (selectedTargetSystem == null)
        {
            return;
        }

        var tsDto = ContentToDto(selectedTargetSystem);
        // Nothing after the update touches bound properties, so the continuation need not return
        // to the captured context.
        await _targetSystemInfoService.Update(tsDto).ConfigureAwait(false);
    }

    public async Task SetContentValues()
    {
        // ConfigureAwait(true) on both loads keeps the property assignments below on the captured
        // context, where the bound view observes them.
        var genSettings = await GetGenerationSettings().ConfigureAwait(true);
        var targetSystemInfoDto = await _targetSystemInfoService.Get(_targetSystemInfoId).ConfigureAwait(true);
        // When the record is not found, every field keeps its current value, including the
        // constructor's default selection.
        if (targetSystemInfoDto is not null)
        {
            // The target system is set first because its setter refreshes OpcAddressWatermark, and
            // the OPC UA address fallback a few lines down reads that watermark.
            CurrentTargetSystem = GetTargetSystemName(targetSystemInfoDto.TargetSystemModel);
            TwinCatAmsNetId = string.IsNullOrEmpty(targetSystemInfoDto.TwinCatAmsNetId) ? LocalTwincatAmsNetId : targetSystemInfoDto.TwinCatAmsNetId;
            // A stored port of 0 keeps the current value; for example, a fresh view model keeps
            // 851, while a stored 852 replaces it.
            TwinCatPlcPort = targetSystemInfoDto.TwinCatPlcPort != 0 ? targetSystemInfoDto.TwinCatPlcPort : TwinCatPlcPort;
            TwinCatPlcLocal = targetSystemInfoDto.TwinCatLocal;
            // An empty stored address puts the watermark text into the real address field. Saving
            // without an edit then writes that text into the record.
            OpcUaServerAddress = string.IsNullOrEmpty(targetSystemInfoDto.OpcUaAddress) ? OpcAddressWatermark : targetSystemInfoDto.OpcUaAddress;
            OpcUaSecurityMode = targetSystemInfoDto.OpcUaSecurityMode;
            OpcUaSecurityPolicy = targetSystemInfoDto.OpcUaSecurityPolicy;
            OpcUaUsername = targetSystemInfoDto.OpcUaUsername;
            // A null password becomes empty, while the username is taken as stored, null included.
            OpcUaPassword = targetSystemInfoDto.OpcUaPassword ?? string.Empty;
            // The network share and transfer flag come from the generation settings rather than
            // the target system record, and ContentToDto does not carry them into the saved
            // record.
            NetworkShare = genSettings.NetworkShare;
            TransferHmiAfterGeneration = genSettings.TransferHmiFiles;
            _currentLicenseKey = targetSystemInfoDto.TargetLicenseKey;
            OpcUaBasePath = targetSystemInfoDto.OpcUaBasePath;
            // Numeric values are turned into text for the text boxes, and ContentToDto parses them
            // back when building the record.
            OpcUaBaseNamespaceIndex = targetSystemInfoDto.OpcUaBaseNamespaceIndex.ToString();
            BaseDivider = targetSystemInfoDto.BaseDivider;
            CountRingPufferEntries = targetSystemInfoDto.StorageRingPufferSize.ToString();
            SelectedStorageType = targetSystemInfoDto.StorageType;
            SelectedStorageInterval = targetSystemInfoDto.StorageInterval;
            CsvFolderPath = targetSystemInfoDto.HistoryDataFileFolder;
            SelectedReportType = targetSystemInfoDto.ReportType;
            SelectedReportInterval = targetSystemInfoDto.Interval;
            ReportRingPufferSize = targetSystemInfoDto.ReportRingPufferSize.ToString();
            ReportFolderPath = targetSystemInfoDto.ReportFolderPath;
            EveryMonday = targetSystemInfoDto.EveryMonday;
            EveryTuesday = targetSystemInfoDto.EveryTuesday;
            EveryWednesday = targetSystemInfoDto.EveryWednesday;
            EveryThursday = targetSystemInfoDto.EveryThursday;
            EveryFriday = targetSystemInfoDto.EveryFriday;
            EverySaturday = targetSystemInfoDto.EverySaturday;
            EverySunday = targetSystemInfoDto.EverySunday;
            // A new RangeOfDay is always created, so the reference comparison in the
            // ReportTimeRange setter sees a change on every load.
            ReportTimeRange = new RangeOfDay(
                targetSystemInfoDto.FromHourEveryDay,
                targetSystemInfoDto.FromMinuteEveryDay,
                targetSystemInfoDto.ToHourEveryDay,
                targetSystemInfoDto.ToMinuteEveryDay);
        }
    }

    /// <summary>
    /// Copies the catalog entry with a with-expression and overlays the form state on it. Fields
    /// that are not listed, such as Name and TargetSystemModel, keep their catalog values. Ring
    /// buffer text that fails to parse becomes 1: "abc" or "" gives 1, and "500" gives 500.
    /// </summary>
    private TargetSystemInfoDto ContentToDto(TargetSystemInfoDto targetSystem)
    {
        if (!int.TryParse(CountRingPufferEntries, out var ringPufferEntries))
        {
            ringPufferEntries = 1;
        }

        if (!int.TryParse(ReportRingPufferSize, out var reportRingPufferSize))
        {
            reportRingPufferSize = 1;
        }
        TargetSystemInfoDto tsDto;
        // Only the custom OPC UA target takes base path, namespace index and divider from the form. Other
        // targets keep those three from the catalog entry.
        if (targetSystem.TargetSystemModel == TargetSystemModel.Custom)
        {
            // Text that is not a valid ushort becomes 0. For example, "70000" exceeds the range
            // and yields 0, while "2" yields 2.
            if (!ushort.TryParse(OpcUaBaseNamespaceIndex, out var baseNamespaceIndex))
            {
                baseNamespaceIndex = 0;
            }
            // Id is replaced with the edited record's id, so the result carries that id instead of
            // the catalog entry's id.
            tsDto = targetSystem with
            {
                Id = _targetSystemInfoId,
                OpcUaBasePath = OpcUaBasePath,
                OpcUaBaseNamespaceIndex = baseNamespaceIndex,
                BaseDivider = BaseDivider,
                TargetLicenseKey = _currentLicenseKey,
                TwinCatAmsNetId = TwinCatAmsNetId,
                TwinCatLocal = TwinCatPlcLocal,
                TwinCatPlcPort = TwinCatPlcPort,
                OpcUaAddress = OpcUaServerAddress,
                OpcUaSecurityPolicy = OpcUaSecurityPolicy,
                OpcUaSecurityMode = OpcUaSecurityMode,
                OpcUaUsername = OpcUaUsername,
                OpcUaPassword = OpcUaPassword,
                StorageRingPufferSize = ringPufferEntries,
                StorageType = SelectedStorageType,
                StorageInterval = SelectedStorageInterval,
                HistoryDataFileFolder = CsvFolderPath,
                ReportType = SelectedReportType,
                Interval = SelectedReportInterval,
                ReportRingPufferSize = reportRingPufferSize,
                ReportFolderPath = ReportFolderPath,
                EveryMonday = EveryMonday,
                EveryTuesday = EveryTuesday,
                EveryWednesday = EveryWednesday,
                EveryThursday = EveryThursday,
                EveryFriday = EveryFriday,
                EverySaturday = EverySaturday,
                EverySunday = EverySunday,
                FromHourEveryDay = ReportTimeRange.FromHour,
                FromMinuteEveryDay = ReportTimeRange.FromMinute,
                ToHourEveryDay = ReportTimeRange.ToHour,
                ToMinuteEveryDay = ReportTimeRange.ToMinute,
            };
            return tsDto;
        }
        // This overlay is the same as the custom one, except that it leaves out the three OPC UA
        // base fields.
        tsDto = targetSystem with
        {
            Id = _targetSystemInfoId,
            TargetLicenseKey = _currentLicenseKey,
            TwinCatAmsNetId = TwinCatAmsNetId,
            TwinCatLocal = TwinCatPlcLocal,
            TwinCatPlcPort = TwinCatPlcPort,
            OpcUaAddress = OpcUaServerAddress,
            OpcUaSecurityPolicy = OpcUaSecurityPolicy,
            OpcUaSecurityMode = OpcUaSecurityMode,
            OpcUaUsername = OpcUaUsername,
            OpcUaPassword = OpcUaPassword,
            StorageRingPufferSize = ringPufferEntries,
            StorageType = SelectedStorageType,
            StorageInterval = SelectedStorageInterval,
            HistoryDataFileFolder = CsvFolderPath,
            ReportType = SelectedReportType,
            Interval = SelectedReportInterval,
            ReportRingPufferSize = reportRingPufferSize,
            ReportFolderPath = ReportFolderPath,
            EveryMonday = EveryMonday,
            EveryTuesday = EveryTuesday,
            EveryWednesday = EveryWednesday,
            EveryThursday = EveryThursday,
            EveryFriday = EveryFriday,
            EverySaturday = EverySaturday,
            EverySunday = EverySunday,
            FromHourEveryDay = ReportTimeRange.FromHour,
            FromMinuteEveryDay = ReportTimeRange.FromMinute,
            ToHourEveryDay = ReportTimeRange.ToHour,
            ToMinuteEveryDay = ReportTimeRange.ToMinute,
        };
        return tsDto;
    }

    /// <summary>
    /// The match is culture-invariant and ignores case, so "abc" finds an entry named "ABC". A null
    /// picker text throws ArgumentNullException, which can happen when the constructor found an
    /// empty catalog.
    /// </summary>
    private TargetSystemInfoDto GetTargetSystemByText(string currentTargetSystem)
    {
        ArgumentNullException.ThrowIfNull(currentTargetSystem);
        return _targetSystems.FirstOrDefault(ts => ts.Name.Equals(currentTargetSystem, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Returns the name of the first catalog entry with the given model. SetContentValues uses the
    /// result to select the stored model in the picker.
    /// </summary>
    private string GetTargetSystemName(TargetSystemModel targetSystemModel)
    {
        return _targetSystems.FirstOrDefault(x => x.TargetSystemModel.Equals(targetSystemModel)).Name;
    }

    /// <summary>
    /// Uses the first stored generation settings entry. When none is stored, it returns a new entry
    /// with a fresh id, which this method does not persist.
    /// </summary>
    private async Task<GenerationSettingsDto> GetGenerationSettings()
    {
        var resultGenSettings =
            await _generationsSettingsService.GetAll().ConfigureAwait(true);

        if (resultGenSettings.Count > 0)
        {
            return resultGenSettings.ElementAt(0);
        }

        return new GenerationSettingsDto("Generation Settings")
        {
            Id = new GenerationSettingsId(Guid.NewGuid())
        };
    }
    /// <summary>
    ///     Getting the current selected target system from the combobox
    /// </summary>
    public TargetSystemInfoDto GetCurrentTargetSystem()
    {
        // Unlike GetTargetSystemByText, this match is exact and case-sensitive. It returns null on
        // no match instead of throwing, and a null CurrentTargetSystem also gives null.
        return _targetSystems.FirstOrDefault(ts => ts.Name.Equals(CurrentTargetSystem));
    }

    /// <summary>
    ///     sets the default watermark for opc-ua address based on the chosen target system
    /// </summary>
    private void UpdateOpcUaAddressWatermark()
    {
        // When no catalog entry matches the name exactly, the previous watermark stays in place.
        var ts = GetCurrentTargetSystem();
        if (ts is not null)
        {
            // No model of the catalog has an address hint of its own, so every model gets the
            // local default.
            OpcAddressWatermark = "opc.tcp://localhost:4840";
        }
    }

    /// <summary>
    /// Checks that the share can be reached: listing its subfolders either succeeds or throws. Any
    /// exception, including one for a missing, empty or null path, is logged and returned as an
    /// error result rather than rethrown.
    /// </summary>
    public ConnectionInformation TestNetworkShareConnection()
    {
        try
        {
            // The listing itself is discarded; only whether the call throws matters.
            _ = Directory.GetDirectories(NetworkShare);
            return ConnectionInformation.CreateMessage(TargetSystemSettingsResource.Success_NetworkShare);
        }
        catch (Exception ex)
        {
            _log.Error(TargetSystemSettingsResource.Error_NetworkShare ?? "", ex);
            return ConnectionInformation.CreateError(TargetSystemSettingsResource.Error_NetworkShare);
        }
    }

    /// <summary>
    /// Writes an info line to the output window. TransferFiles reports each progress step through
    /// it.
    /// </summary>
    private void ReportStatus(string s)
    {
        _outputOutputService.AppendOutputMessage(OutputViewEntry.Info(s));
    }

    /// <summary>
    /// Copies the top-level files of the HMI output folder to NetworkShare and reports each step.
    /// Any failure inside the try ends as a single error line in the output window.
    /// </summary>
    public async Task TransferFiles()
    {
        // The source is the folder the HMI build writes: the HMI server project in the loaded
        // project's bin folder. It is resolved outside the try, so a failure here reaches the caller
        // instead of the output window.
        var sourceFolder = Path.Combine(_projectService.FindLoadedProject(_projectId).Value.FilePathBinFolder, WebHmiGenerator.HmiProjectName);

        try
        {
            // An empty or null share stops the transfer with a status line before any file is
            // read.
            if (string.IsNullOrEmpty(NetworkShare))
            {
                ReportStatus(TargetSystemSettingsResource.TransfereStatus_Aborted);
                return;
            }
            ReportStatus(TargetSystemSettingsResource.TransfereStatus_Starting);
            // Only files directly inside the folder are listed, so subfolders are not copied.
            var fileList = Directory.GetFiles(sourceFolder);
            // The reported count includes .db files, which ReplaceFilesOnDestination later skips.
            // For example, five files including one .db report 5 and copy 4.
            ReportStatus(string.Format(TargetSystemSettingsResource.TransfereStatus_Started, fileList.Length));

            ReplaceFilesOnDestination(fileList, NetworkShare);
            ReportStatus(TargetSystemSettingsResource.TransfereStatus_Successful);
        }
        catch (Exception ex)
        {
            _outputOutputService.AppendOutputMessage(OutputViewEntry.Error(" " + TargetSystemSettingsResource.TransfereStatus_Exception + " " + ex.Message));
        }
    }

    /// <summary>
    /// Copies each file under its own name into the destination, overwriting any file that already
    /// exists there. A failure on one file throws and stops the remaining copies, and files copied
    /// before it stay in place.
    /// </summary>
    private void ReplaceFilesOnDestination(string[] filePaths, string destinationFolder)
    {
        foreach (var filePath in filePaths)
        {
            if (filePath.EndsWith(".db")) // don't replace db files as it would invalidate current values
            {
                continue;
            }
            var fileName = Path.GetFileName(filePath);
            var destinationFilePath = Path.Combine(destinationFolder, fileName);
            File.Copy(filePath, destinationFilePath, true);
            ReportStatus(string.Format(TargetSystemSettingsResource.TransfereStatus_TransferedFile, fileName));
        }
    }

    /// <summary>
    /// Builds ADS settings under a throwaway device id. A local PLC gets an empty AMS net id;
    /// otherwise the typed id is used, together with the port from the form.
    /// </summary>
    public async Task TestAdsConnection()
    {
        var b = ConnectionSettingsBuilder.New(new DeviceId(Guid.NewGuid()), ConnectionType.Ads);
        if (TwinCatPlcLocal)
        {
            b.SetAmsNetId(string.Empty);
        }
        else
        {
            b.SetAmsNetId(TwinCatAmsNetId);
        }
        b.SetPort(TwinCatPlcPort);

        // The built settings are also stored in _connectionSettings, which the license and tags
        // dialogs overwrite before they use it.
        _connectionSettings = b.Build();
        await TestConnection(_connectionSettings).ConfigureAwait(true);
    }

    /// <summary>
    /// Builds OPC UA settings from the form, including the custom base path and divider. The
    /// namespace index is only set when its text parses as a ushort; otherwise
    /// SetBaseNamespaceIndex is not called.
    /// </summary>
    public async Task TestOpcUaConnection()
    {
        var b = ConnectionSettingsBuilder.New(new DeviceId(Guid.NewGuid()), ConnectionType.OpcUa);
        b.SetOpcUaServerAddress(OpcUaServerAddress);
        // OpcUaEnumMapper converts the form's enum values into the types the builder takes.
        b.SetOpcUaSecurityPolicy(OpcUaEnumMapper.Map(OpcUaSecurityPolicy));
        b.SetOpcUaSecurityMode(OpcUaEnumMapper.Map(OpcUaSecurityMode));
        b.SetOpcUaUsername(OpcUaUsername);
        b.SetOpcUaPassword(OpcUaPassword);
        b.SetBasePath(OpcUaBasePath);
        b.SetBaseDivider(BaseDivider);
        if (ushort.TryParse(OpcUaBaseNamespaceIndex, out var baseNsIndex))
        {
            b.SetBaseNamespaceIndex(baseNsIndex);
        }
        _connectionSettings = b.Build();
        await TestConnection(_connectionSettings).ConfigureAwait(true);
    }

    /// <summary>
    /// Runs the diagnosis and shows its message in an information dialog when the response is Ok,
    /// or in an error dialog for any other response.
    /// </summary>
    private async Task TestConnection(IConnectionSettings result)
    {
        // The continuation stays on the UI thread, because the shell service opens a dialog.
        var connResult = await ConnectionDiagnose.TestConnection(result).ConfigureAwait(true);

        if (connResult.Response == ConnectionResponse.Ok)
        {
            _shellUiService.InformUserForInformation(connResult.Message);
        }
        else
        {
            _shellUiService.InformUserForError(connResult.Message);
        }
    }
    #endregion

    #region Private Members
    /// <summary>
    /// Builds connection settings and the record the form would save, then passes both to the modal
    /// license dialog. Only an OK result, where ShowDialog returns true, takes the dialog's license
    /// key, and that key reaches the store on the next Save. Cancel or closing the window leaves
    /// the key unchanged.
    /// </summary>
    internal void OpenLicenseInfo()
    {
        _connectionSettings = GetConnectionSettings();
        var targetSystemTextFromUi = CurrentTargetSystem;
        var selectedTargetSystem = GetTargetSystemByText(targetSystemTextFromUi);
        if (selectedTargetSystem == null)
        {
            return;
        }

        var tsDto = ContentToDto(selectedTargetSystem);

        // The container window gets OK and Cancel buttons and sizes itself to its content.
        var containerWindowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(TargetSystemSettingsResource.LicenseInformationView_Title, "");
        var licenseInformationView = new LicenseInformationView(_connectionSettings, tsDto);
        var containerWindow = new ContainerWindow(containerWindowConfig, licenseInformationView) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
        var dialogResult = containerWindow.ShowDialog();

        if (dialogResult is true)
        {
            _currentLicenseKey = licenseInformationView.CurrentLicenseKey;
        }
    }

    /// <summary>
    /// Holds the last settings built by a test or dialog action. Each of those actions rebuilds it
    /// just before use.
    /// </summary>
    private IConnectionSettings? _connectionSettings;
    /// <summary>
    /// Combines the ADS and OPC UA form values into one settings object. The connection type is
    /// mapped from the communication type of the case-insensitive catalog match. The base path and
    /// namespace index come from the exact-name catalog match, not from the form fields.
    /// </summary>
    private IConnectionSettings GetConnectionSettings()
    {
        var tsFromUi = GetTargetSystemByText(_currentTargetSystem);
        var tsFromDto = _targetSystems.FirstOrDefault(ts => ts.Name.Equals(_currentTargetSystem));
        var b = ConnectionSettingsBuilder.New(new DeviceId(Guid.NewGuid()), OpcUaEnumMapper.Map(tsFromUi.CommunicationType));
        if (TwinCatPlcLocal)
        {
            b.SetAmsNetId(string.Empty);
        }
        else
        {
            b.SetAmsNetId(TwinCatAmsNetId);
        }
        b.SetPort(TwinCatPlcPort);
        b.SetOpcUaServerAddress(OpcUaServerAddress);
        b.SetOpcUaSecurityPolicy(OpcUaEnumMapper.Map(OpcUaSecurityPolicy));
        b.SetOpcUaSecurityMode(OpcUaEnumMapper.Map(OpcUaSecurityMode));
        b.SetOpcUaUsername(OpcUaUsername);
        b.SetOpcUaPassword(OpcUaPassword);

        b.SetBasePath(tsFromDto.OpcUaBasePath);
        b.SetBaseNamespaceIndex(tsFromDto.OpcUaBaseNamespaceIndex);
        return b.Build();
    }
    /// <summary>
    /// Opens the tags dialog modally with freshly built connection settings. The dialog has only an
    /// OK button, and its result is not read.
    /// </summary>
    internal void OpenBridelorTagsInfo()
    {
        var containerWindowConfig = ContainerWindowConfig.DefaultWithOkButtonResizeByContent(TargetSystemSettingsResource.BridelorTagsView_Title, "");
        _connectionSettings = GetConnectionSettings();

        var licenseInformationView = new BridelorTagsInfoView(_connectionSettings);
        var containerWindow = new ContainerWindow(containerWindowConfig, licenseInformationView);
        containerWindow.ShowDialog();
    }
    #endregion
}
