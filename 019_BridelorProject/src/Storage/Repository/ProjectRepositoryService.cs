/*
 * Owns the full set of project repositories and controls when they can be used.
 * InitializeRepositories builds a fresh instance of each one, marks the set as loaded and returns
 * them as storage-change receivers. UnloadRepositories drops them all and clears the loaded flag.
 * Every repository property checks the flag first and throws while nothing is loaded, so a caller
 * must initialize before any access. Changes to the fields and to the flag happen between
 * EnterLock and ExitLock calls on a controller. The controller is created lazily by
 * InitializeFirst.
 */
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Project.Storage.Repository.FileRepositories;
using Bridelor.Project.Storage.Repository.FileRepositories;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository;

[Synchronize]
internal class ProjectRepositoryService : IProjectRepositoryService, ISharedService
{
    private ILog _log = Log.Create<SynchronizeAttribute>();

    /// <summary>
    /// True only between InitializeRepositories and UnloadRepositories. It is the single condition
    /// VerifyRepositoriesLoaded checks, so it must change together with the repository fields.
    /// </summary>
    private bool _repositoriesLoaded;
    
    /// <summary>
    /// Each field backs one public property of the same purpose. They are null before the first
    /// InitializeRepositories and after UnloadRepositories. This field backs the
    /// FunctionInstanceRepository property even though its name differs.
    /// </summary>
    private FunctionInstanceRepository? _driverInstanceRepository;
    private CmzRepository? _cmzRepository;
    private ParameterRepository? _parameterRepository;
    private ParameterListRepository? _parameterListRepository;
    private LogicDiagramRepository? _logicDiagramRepository;
    private InterlockRepository? _interlockRepository;
    private StepRepository? _stepRepository;
    private ZoneRepository? _zoneRepository;
    private ZoneOperandsRepository? _zoneOperandsRepository;
    private TargetSystemInfoRepository? _targetSystemInfoRepository;
    private SequenceInfoRepository? _sequenceInfoRepository;
    private PlantInfoRepository? _plantInfoRepository;
    private HardwareZoneInfoRepository? _hardwareZoneInfoRepository;
    private LocalizationRepository? _localizationRepository;
    private HmiInfoRepository? _hmiInfoRepository;
    private NotesRepository? _notesRepository;
    private GenerationSettingsRepository? _generationsSettingsRepository;
    private ImageDescriptionRepository? _imageDescriptionRepository;
    private ReferenceDescriptionRepository? _referenceDescriptionRepository;
    private GroupInfoRepository? _groupInfoRepository;
    private ProcessValueConnectionRepository? _processValueConnectionRepository;
    private FunctionTemplateRepository? _functionTemplateRepository;
    private FunctionLibraryInfoRepository? _functionLibraryInfoRepository;
    private FunctionInterfaceRepository? _functionInterfaceRepository;
    private FunctionStructRepository? _functionStructRepository;
    private FunctionCompositionRepository? _functionCompositionRepository;
    private FunctionCompositionInstanceRepository? _functionCompositionInstanceRepository;

    /// <summary>
    /// Reads the flag without entering the controller lock, so callers can test the state without
    /// triggering the exception the properties throw.
    /// </summary>
    public bool RepositoriesLoaded => _repositoriesLoaded;

    /// <summary>
    /// This is the gate every repository property passes through. It makes sure the controller
    /// exists, checks the flag under the lock, and throws InvalidOperationException when no project
    /// has been loaded.
    /// </summary>
    private void VerifyRepositoriesLoaded()
    {
        InitializeFirst();

        // The controller is null only before InitializeFirst, and InitializeFirst has just run, so
        // the null-conditional call never skips the lock here.
        _controller?.EnterLock();

        try
        {
            if (!_repositoriesLoaded)
            {
                // ExitLock runs in the finally block, so the lock is released on this path too.
                throw new InvalidOperationException("Load project first before access repositories. Call ProjectRepositoryService.InitializeRepositories");
            }
        }
        finally
        {
            _controller?.ExitLock();
        }
    }


    /// <summary>
    /// Returns the service to the unloaded state. Afterwards every repository property throws until
    /// InitializeRepositories runs again. Repository instances already handed out, including those
    /// in a previously returned receiver list, still exist because callers hold their own
    /// references to them.
    /// </summary>
    public void UnloadRepositories()
    {
        InitializeFirst();
        _controller?.EnterLock();

        // All 27 fields are cleared, in a different order from the one used to create them, but
        // the set is the same.
        _driverInstanceRepository = null!;
        _cmzRepository = null!;
        _parameterRepository = null!;
        _zoneOperandsRepository = null!;
        _logicDiagramRepository = null!;
        _interlockRepository = null!;
        _stepRepository = null!;
        _zoneRepository = null!;
        _targetSystemInfoRepository = null!;
        _sequenceInfoRepository = null!;
        _plantInfoRepository = null!;
        _hardwareZoneInfoRepository = null!;
        _localizationRepository = null!;
        _hmiInfoRepository = null!;
        _notesRepository = null!;
        _generationsSettingsRepository = null!;
        _imageDescriptionRepository = null!;
        _parameterListRepository = null!;
        _referenceDescriptionRepository = null!;
        _groupInfoRepository = null!;
        _processValueConnectionRepository = null!;
        _functionTemplateRepository = null!;
        _functionLibraryInfoRepository = null!;
        _functionInterfaceRepository = null!;
        _functionStructRepository = null!;
        _functionCompositionRepository = null!;
        _functionCompositionInstanceRepository = null!;

        // Clearing the flag is what makes later property reads throw; the nulled fields alone
        // would only produce null results.
        _repositoriesLoaded = false;

        _controller?.ExitLock();
    }

    /// <summary>
    /// Creates a new instance of every repository, replaces any existing ones, sets the loaded flag
    /// and returns the 27 new instances as IStorageChangedInformationReceiver. The caller uses that
    /// list to deliver storage changes. Calling it a second time discards the earlier instances
    /// from the service and returns a new list.
    /// </summary>
    public List<IStorageChangedInformationReceiver> InitializeRepositories()
    {
        InitializeFirst();
        _controller?.EnterLock();

        // The returned list is new on every call and holds the same objects the properties will
        // return, so change notifications reach the instances callers read from.
        List<IStorageChangedInformationReceiver> result = new List<IStorageChangedInformationReceiver>();

        // Each repository's constructor runs here under the lock, so any work a constructor does
        // happens before the flag becomes true.
        _driverInstanceRepository = new FunctionInstanceRepository();
        _cmzRepository = new CmzRepository();
        _parameterRepository = new ParameterRepository();
        _zoneOperandsRepository = new ZoneOperandsRepository();
        _logicDiagramRepository = new LogicDiagramRepository();
        _interlockRepository = new InterlockRepository();
        _stepRepository = new StepRepository();
        _zoneRepository = new ZoneRepository();
        _targetSystemInfoRepository = new TargetSystemInfoRepository();
        _sequenceInfoRepository = new SequenceInfoRepository();
        _plantInfoRepository = new PlantInfoRepository();
        _hardwareZoneInfoRepository = new HardwareZoneInfoRepository();
        _localizationRepository = new LocalizationRepository();
        _hmiInfoRepository = new HmiInfoRepository();
        _notesRepository = new NotesRepository();
        _generationsSettingsRepository = new GenerationSettingsRepository();
        _imageDescriptionRepository = new ImageDescriptionRepository();
        _parameterListRepository = new ParameterListRepository();
        _referenceDescriptionRepository = new ReferenceDescriptionRepository();
        _groupInfoRepository = new GroupInfoRepository();
        _processValueConnectionRepository = new ProcessValueConnectionRepository();
        _functionTemplateRepository = new FunctionTemplateRepository();
        _functionLibraryInfoRepository = new FunctionLibraryInfoRepository();
        _functionInterfaceRepository = new FunctionInterfaceRepository();
        _functionStructRepository = new FunctionStructRepository();
        // The composition instance repository is created before the composition repository. In the
        // returned list they appear in the opposite order.
        _functionCompositionInstanceRepository = new FunctionCompositionInstanceRepository();
        _functionCompositionRepository = new FunctionCompositionRepository();

        // The list order follows this sequence of Add calls, which is not the order of
        // construction.
        result.Add(_driverInstanceRepository);
        result.Add(_cmzRepository);
        result.Add(_parameterRepository);
        result.Add(_zoneOperandsRepository);
        result.Add(_logicDiagramRepository);
        result.Add(_interlockRepository);
        result.Add(_stepRepository);
        result.Add(_zoneRepository);
        result.Add(_targetSystemInfoRepository);
        result.Add(_sequenceInfoRepository);
        result.Add(_plantInfoRepository);
        result.Add(_hardwareZoneInfoRepository);
        result.Add(_localizationRepository);
        result.Add(_hmiInfoRepository);
        result.Add(_notesRepository);
        result.Add(_generationsSettingsRepository);
        result.Add(_imageDescriptionRepository);
        result.Add(_parameterListRepository);
        result.Add(_referenceDescriptionRepository);
        result.Add(_groupInfoRepository);
        result.Add(_processValueConnectionRepository);
        result.Add(_functionTemplateRepository);
        result.Add(_functionLibraryInfoRepository);
        result.Add(_functionInterfaceRepository);
        result.Add(_functionStructRepository);
        result.Add(_functionCompositionRepository);
        result.Add(_functionCompositionInstanceRepository);

        // The flag is set only after every field is assigned, so a property that passes the check
        // finds its field populated.
        _repositoriesLoaded = true;
        _controller?.ExitLock();

        return result;
    }

    /// <summary>
    /// Every repository property follows the same pattern. It runs VerifyRepositoriesLoaded, which
    /// throws InvalidOperationException when nothing is loaded, and then returns the backing field
    /// through its IRepository&lt;TDto&gt; interface.
    /// </summary>
    public IRepository<FunctionInstanceCollectionDto> FunctionInstanceRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            // The null-forgiving operator relies on the loaded check above; the field is assigned
            // whenever the flag is true.
            return _driverInstanceRepository!;
        }
    }

    public IRepository<CmzCollectionDto> CmzRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _cmzRepository!;
        }
    }

    public IRepository<ParameterCollectionDto> ParameterRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _parameterRepository!;
        }
    }

    /// <summary>
    /// Backed by _parameterListRepository, which is created late in InitializeRepositories but is
    /// still assigned before the flag is set.
    /// </summary>
    public IRepository<ParameterListCollectionDto> ParameterListRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _parameterListRepository!;
        }
    }

    public IRepository<LogicDiagramDto> LogicDiagramRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _logicDiagramRepository!;
        }
    }

    public IRepository<ZoneInterlockCollectionDto> InterlockRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _interlockRepository!;
        }
    }

    public IRepository<StepCollectionDto> StepRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _stepRepository!;
        }
    }

    public IRepository<ZoneCollectionDto> ZoneRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _zoneRepository!;
        }
    }

    public IRepository<ZoneOperandCollectionDto> ZoneOperandsRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _zoneOperandsRepository!;
        }
    }

    public IRepository<TargetSystemInfoDto> TargetSystemInfoRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _targetSystemInfoRepository!;
        }
    }

    public IRepository<SequenceInfoDto> SequenceInfoRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _sequenceInfoRepository!;
        }
    }

    public IRepository<PlantInfoDto> PlantInfoRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _plantInfoRepository!;
        }
    }

    public IRepository<HardwareZoneInfoDto> HardwareZoneInfoRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _hardwareZoneInfoRepository!;
        }
    }

    public IRepository<LocalizationCollectionDto> LocalizationRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _localizationRepository!;
        }
    }

    public IRepository<HmiInfoDto> HmiInfoRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _hmiInfoRepository!;
        }
    }

    public IRepository<NotesDto> NotesRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _notesRepository!;
        }
    }

    /// <summary>
    /// The backing field is spelled _generationsSettingsRepository, with an extra s.
    /// </summary>
    public IRepository<GenerationSettingsDto> GenerationSettingsRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _generationsSettingsRepository!;
        }
    }

    public IRepository<ImageDescriptionCollectionDto> ImageDescriptionRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _imageDescriptionRepository!;
        }
    }

    public IRepository<ReferenceDescriptionCollectionDto> ReferenceDescriptionRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _referenceDescriptionRepository!;
        }
    }

    public IRepository<GroupInfoCollectionDto> GroupInfoRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _groupInfoRepository!;
        }
    }

    public IRepository<ProcessValueConnectionCollectionDto> ProcessValueConnectionRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _processValueConnectionRepository!;
        }
    }

    public IRepository<FunctionTemplateCollectionDto> FunctionTemplateRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _functionTemplateRepository!;
        }
    }

    public IRepository<FunctionLibraryInfoDto> FunctionLibraryInfoRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _functionLibraryInfoRepository!;
        }
    }

    public IRepository<FunctionInterfaceCollectionDto> FunctionInterfaceRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _functionInterfaceRepository!;
        }
    }

    public IRepository<FunctionStructCollectionDto> FunctionStructRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _functionStructRepository!;
        }
    }

    /// <summary>
    /// Its field is created after the composition instance repository, but both are assigned before
    /// the loaded flag is set.
    /// </summary>
    public IRepository<FunctionCompositionCollectionDto> FunctionCompositionRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _functionCompositionRepository!;
        }
    }

    public IRepository<FunctionCompositionInstanceCollectionDto> FunctionCompositionInstanceRepository
    {
        get
        {
            VerifyRepositoriesLoaded();

            return _functionCompositionInstanceRepository!;
        }
    }

    /// <summary>
    /// Created on first use by InitializeFirst and passed this service. Until then it is null,
    /// which is why every lock call uses ?.
    /// </summary>
    private SynchronizeAsyncController? _controller;
    /// <summary>
    /// Every public entry point calls this before locking. The ??= assignment creates the
    /// controller once and keeps it for the lifetime of the service.
    /// </summary>
    private void InitializeFirst()
    {
        _controller ??= new SynchronizeAsyncController(this);
    }
}
