/*
 * Keeps the application's one open project in memory and serves lookups, edits, loading, saving
 * and closing for it. Project data is a tree of plants, hardware zones and sequences, which hold
 * drivers, zones, parameters and parameter lists. The private GetPlants, GetHwZones and
 * GetSequences flatten that tree for the public lookups. Most methods enter a lock through a
 * lazily created SynchronizeAsyncController and exit it before returning, and nested calls enter
 * it again while it is already held. Loading upgrades ".seo" files, deserializes JSON and repairs
 * older data, while saving serializes back to the project's own path; a PropertyChanged handler on
 * the loaded project keeps the unsaved-changes flag.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Shared.Types.Nothing;
using Bridelor.Core;
using GarreZa.Driver;
using GarreZa.Features.Output.Model;
using GarreZa.Features.Output.Service;
using GarreZa.FileHandle;
using Bridelor.Project.Storage.Repository.RepositoryCommon;
using GarreZa.Project.Upgrade.UpgradeFromOld;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using static GarreZa.Exceptions.ServiceExceptions;
using Bridelor.Project;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Aspects.Metalama.Synchronize;

namespace GarreZa.Project.Service;

/// <inheritdoc cref="ICurrentProjectServiceOld"/>
[Synchronize]
internal class CurrentProjectService : ICurrentProjectServiceOld, ISharedService
{
    #region ***  Fields  ***

    /// <summary>
    /// The open project, or null before any load or create and after CloseProject.
    /// CurrentProjectSettings exposes it, and most lookups read through it without a null check, so
    /// they need a project set first.
    /// </summary>
    private BridelorCreatorProjectSettings? _projectSettings;
    private readonly ILog _log = Log.Create<CurrentProjectService>();
    /// <summary>
    /// Sources behind the public events; each Raise method below invokes one of them with the lock
    /// released.
    /// </summary>
    private readonly EventSource<BridelorCreatorProjectSettings> _projectSettingsChangedSource = new();
    private EventSource<BridelorCreatorProjectSettings> _projectLoadedSource = new();
    private EventSource<BridelorCreatorProjectSettings> _projectSavedSource = new();
    private readonly EventSource<Nothing> _projectSavingSource = new();
    private EventSource<BridelorCreatorProjectSettings> _projectCreatedSource = new();
    private EventSource<Nothing> _projectClosedSource = new();
    /// <summary>
    /// Filled by LoadDriversFromAssemblyDirectory. It starts as an empty list and keeps its
    /// previous content when a load throws.
    /// </summary>
    private List<BridelorCreatorDriver> _currentlyLoadedDriversFromRepository = new();

    /// <summary>
    /// True only for the duration of a save. LoadedProject_PropertyChanged checks it so that
    /// property changes raised while writing do not count as edits.
    /// </summary>
    private bool _projectCurrentlySaving;
    /// <summary>
    /// Read by LoadedProject_PropertyChanged to suppress edit tracking; LoadProject assigns false
    /// to it both before and after loading.
    /// </summary>
    private bool _projectCurrentlyLoading;

    /// <summary>
    /// Set by LoadedProject_PropertyChanged, recomputed after each save attempt in
    /// SaveProjectInternal, and cleared by CloseProject.
    /// </summary>
    private bool _hasUnsavedChanges;
    private readonly IOutputService _outputService;
    private readonly IJsonFileStorageHandler _jsonFileStorageHandler;
    private readonly IFunctionLibraryTemplateService _driverService;
    private readonly IProjectFileWatcher _projectFileWatcher;
    private readonly IFileService _fileService;

    #endregion

    #region ***  Events  ***
    /// <inheritdoc/>
    public Event<BridelorCreatorProjectSettings> ProjectSettingsChanged => _projectSettingsChangedSource.Event;

    /// <summary>
    /// LeaveLock drops the service lock so subscribers run without holding it, and ReturnToLock
    /// takes the lock back before control returns to the caller that held it. The payload is read
    /// from CurrentProjectSettings at the moment of invocation. The other Raise methods follow the
    /// same pattern.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventProjectSettingsChanged()
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _projectSettingsChangedSource.Invoke(CurrentProjectSettings);
        _controller?.ReturnToLock();
    }

    /// <inheritdoc/>
    public Event<BridelorCreatorProjectSettings> ProjectLoaded => _projectLoadedSource.Event;

    [ExitLockSynchronization]
    private void RaiseEventProjectLoaded()
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _projectLoadedSource.Invoke(CurrentProjectSettings);
        _controller?.ReturnToLock();
    }

    /// <inheritdoc/>
    public Event<Nothing> ProjectSaving => _projectSavingSource.Event;

    [ExitLockSynchronization]
    private void RaiseEventProjectSaving()
    {
        InitializeFirst();
        _controller?.LeaveLock();
        // ProjectSaving carries only the Nothing instance, so subscribers that need the project
        // read CurrentProjectSettings themselves.
        _projectSavingSource.Invoke(Nothing.Instance());
        _controller?.ReturnToLock();
    }

    /// <inheritdoc/>
    public Event<BridelorCreatorProjectSettings> ProjectSaved => _projectSavedSource.Event;

    /// <summary>
    /// Raised by SaveProjectInternal after the write, whether or not the write succeeded.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventProjectSaved()
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _projectSavedSource.Invoke(CurrentProjectSettings);
        _controller?.ReturnToLock();
    }

    /// <inheritdoc/>
    public Event<BridelorCreatorProjectSettings> ProjectCreated => _projectCreatedSource.Event;

    [ExitLockSynchronization]
    private void RaiseEventProjectCreated()
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _projectCreatedSource.Invoke(CurrentProjectSettings);
        _controller?.ReturnToLock();
    }

    /// <inheritdoc/>
    public Event<Nothing> ProjectClosed => _projectClosedSource.Event;

    /// <summary>
    /// Raised by CloseProject after the settings were set to null, so subscribers find no current
    /// project.
    /// </summary>
    [ExitLockSynchronization]
    private void RaiseEventProjectClosed()
    {
        InitializeFirst();
        _controller?.LeaveLock();
        _projectClosedSource.Invoke(Nothing.Instance());
        _controller?.ReturnToLock();
    }
    #endregion ***  Events  ***

    #region ***  Properties  ***

    /// <inheritdoc/>
    public BridelorCreatorProjectSettings? CurrentProjectSettings => _projectSettings;
    /// <inheritdoc/>
    public bool IsProjectLoaded => CurrentProjectSettings != null && CurrentProjectSettings.BridelorCreatorPlants.Count > 0;
    /// <inheritdoc/>
    public bool ProjectHasUnsavedChanges => _hasUnsavedChanges;

    #endregion ***  Properties  ***

    /// <summary>
    /// Creates an instance of <see cref="CurrentProjectService"/>.
    /// </summary>
    /// <param name="outputService">Instance of <see cref="IOutputService"/>.</param>
    /// <param name="jsonFileStorageHandler">Instance of <see cref="IJsonFileStorageHandler"/>.</param>
    /// <param name="driverService">Instance of <see cref="IFunctionLibraryTemplateService"/>.</param>
    /// <param name="projectFileWatcher">Instance of <see cref="IProjectFileWatcher"/>.</param>
    /// <param name="fileService">Instance of <see cref="IFileService"/>.</param>
    public CurrentProjectService(IOutputService outputService, IJsonFileStorageHandler jsonFileStorageHandler, IFunctionLibraryTemplateService driverService, IProjectFileWatcher projectFileWatcher, IFileService fileService)
    {
        // Registers this instance with ProjectHandler before the dependencies are stored in the
        // fields below.
        ProjectHandler.SetProjectService(this);

        _outputService = outputService;
        _jsonFileStorageHandler = jsonFileStorageHandler;
        _driverService = driverService;
        _projectFileWatcher = projectFileWatcher;
        _fileService = fileService;
    }

    /// <inheritdoc/>
    public void SetProjectSettings(BridelorCreatorProjectSettings? settings)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Replaces only the project reference. No event is raised, no PropertyChanged handler is
        // attached and the unsaved-changes flag stays as it is. CloseProject passes null here.
        _projectSettings = settings;
        _controller?.ExitLock();
    }

    /// <inheritdoc/>
    public BridelorCreatorPlant GetPlant(PlantId id)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // Searches every plant by Guid. The throw inside the null-coalescing expression still
            // passes through the finally block, so the lock is released when no plant matches.
            return GetPlants().FirstOrDefault(plant => plant.ID == id.Guid) ?? throw DataWithGivenIdDoesNotExist("Plant", id);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public BridelorCreatorHwZone GetHwZone(HardwareZoneId id)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // Hardware zones from all plants are searched, and the first match in plant order is
            // returned.
            return GetHwZones().FirstOrDefault((hwZone) => hwZone.ID == id.Guid) ?? throw DataWithGivenIdDoesNotExist("Hardware Zone", id);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public BridelorCreatorSequence GetSequence(SequenceId sequenceId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // GetZone, GetAllParameters(SequenceId) and the parameter-list getters go through this
            // method, so a missing sequence raises the same not-found error there.
            return GetSequences().FirstOrDefault((seq) => seq.ID == sequenceId.Guid) ?? throw DataWithGivenIdDoesNotExist("Sequence", sequenceId);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public List<BridelorCreatorDriver> GetDrivers(SequenceId sequenceId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // ToList returns a separate list, so adding to it or removing from it does not change
            // the sequence. A missing sequence throws instead of yielding an empty list.
            return GetSequences().FirstOrDefault((seq) => seq.ID == sequenceId.Guid)?.Drivers.ToList() ?? throw DataWithGivenIdDoesNotExist("Sequence", sequenceId);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public List<BridelorCreatorDriver> GetDrivers()
    {
        InitializeFirst();
        _controller?.EnterLock();
        List<BridelorCreatorDriver> v;
        // Collects drivers sequence by sequence in plant, hardware zone and sequence order; with
        // no sequences the result is an empty list.
        var result = new List<BridelorCreatorDriver>();
        foreach (var sequence in GetSequences())
        {
            result.AddRange(sequence.Drivers);
        }
        v = result;
        _controller?.ExitLock();
        return v;
    }

    /// <inheritdoc/>
    public bool UpdateDriver(FunctionInstanceDto functionInstance, FunctionTemplateDto template)
    {
        InitializeFirst();
        _controller?.EnterLock();
        bool v;
        var allDrivers = GetDrivers();

        // Maps each connection point id of the template to its definition.
        var definitions = CreateConnectionPointDefinitions(template);
        // Names of the template points that the instance actually maps; mappings to ids absent
        // from the template are skipped. Example: template points id1 "In1" and id2 "In2" with one
        // mapping to id1 give { "In1" }, so a driver item named "In2" is removed further down.
        var mappedNames = new HashSet<string>(functionInstance.Mappings.Where(m => definitions.ContainsKey(m.ConnectionPointId)).Select(m => definitions[m.ConnectionPointId].Name));

        foreach (var driver in allDrivers)
        {

            // Only the driver whose ID equals the instance Guid is changed. If none matches,
            // nothing changes, but the project is still saved and true is returned.
            if (functionInstance.Id.Guid == driver.ID)
            {
                driver.FriendlyName = functionInstance.Name;
                driver.Description = functionInstance.Description;

                // Each mapping is routed by its item type to the matching driver collection; a
                // mapping whose point is not in the template is ignored.
                foreach (FunctionConnectionPointMappingDto mapping in functionInstance.Mappings)
                {
                    if (definitions.ContainsKey(mapping.ConnectionPointId))
                    {
                        var definition = definitions[mapping.ConnectionPointId];
                        if (mapping.MappingItemType == FunctionConnectionPointMappingItemType.SignalIn)
                        {
                            RefreshInInput(driver.Inputs, mapping, definition.Name, mappedNames);
                        }
                        if (mapping.MappingItemType == FunctionConnectionPointMappingItemType.SignalOut)
                        {
                            RefreshInOutput(driver.Outputs, mapping, definition.Name, mappedNames);
                        }
                        if (mapping.MappingItemType == FunctionConnectionPointMappingItemType.Parameter)
                        {
                            RefreshInParameter(driver.Parameters, mapping, definition.Name, mappedNames);
                        }
                        if (mapping.MappingItemType == FunctionConnectionPointMappingItemType.Cmz)
                        {
                            RefreshInCmz(driver.CMZs, mapping, definition.Name, mappedNames);
                        }
                    }
                }
            }
        }
        // SaveProject writes the whole project and raises ProjectSaving and ProjectSaved. The
        // method returns true whatever the save result.
        SaveProject();
        v = true;
        _controller?.ExitLock();
        return v;
    }

    /// <summary>
    /// Rebinds the driver parameter named like the mapped point to the project parameter with the
    /// mapping's item id, and removes parameters whose names the instance does not map.
    /// GetParameter throws for an unknown id, which stops the method before any removal.
    /// </summary>
    private void RefreshInParameter(ObservableCollection<BridelorCreatorDriverParameter> parameters, FunctionConnectionPointMappingDto mapping, string name, HashSet<string> mappedNames)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Removals are collected first and applied afterwards, because removing from an
        // ObservableCollection while enumerating it throws InvalidOperationException.
        var paramToDelete = new ObservableCollection<BridelorCreatorDriverParameter>();
        foreach (var driverParameter in parameters)
        {
            if (driverParameter.Name.Equals(name))
            {
                driverParameter.Parameter = GetParameter(new ParameterId(mapping.MappingItemId.Guid));
                continue;
            }

            if (!mappedNames.Contains(driverParameter.Name))
                paramToDelete.Add(driverParameter);
        }

        RemoveFromList(parameters, paramToDelete);
        _controller?.ExitLock();
    }

#pragma warning disable IDE0060 // Nicht verwendete Parameter entfernen
    /// <summary>
    /// Only prunes. CMZs named like the mapped point or listed in mappedNames stay, the others are
    /// removed, and nothing is reassigned from the mapping.
    /// </summary>
    private void RefreshInCmz(ObservableCollection<BridelorCreatorDriverCMZ> cmzs, FunctionConnectionPointMappingDto mapping, string name, HashSet<string> mappedNames)
    {
        InitializeFirst();
        _controller?.EnterLock();
        var cmzToDelete = new ObservableCollection<BridelorCreatorDriverCMZ>();
        foreach (var cmz in cmzs)
        {
            if (!cmz.Name.Equals(name) && !mappedNames.Contains(cmz.Name))
            {
                cmzToDelete.Add(cmz);
            }
        }
        RemoveFromList(cmzs, cmzToDelete);
        _controller?.ExitLock();
    }
#pragma warning restore IDE0060 // Nicht verwendete Parameter entfernen

    /// <summary>
    /// The output named like the mapped point gets the zone with the mapping's item id as ZoneIn,
    /// and outputs not named in mappedNames are removed. A zone that does not implement
    /// IBridelorCreatorZoneIn makes the cast throw.
    /// </summary>
    private void RefreshInOutput(ObservableCollection<BridelorCreatorDriverOutput> outputs, FunctionConnectionPointMappingDto mapping, string name, HashSet<string> mappedNames)
    {
        InitializeFirst();
        _controller?.EnterLock();
        var toDelete = new ObservableCollection<BridelorCreatorDriverOutput>();
        foreach (var item in outputs)
        {
            if (item.Name.Equals(name))
            {
                // The zone is searched only in the sequence that owns this driver, reached through
                // ParentDriver and ParentSequence; GetZone throws if it is not there.
                SequenceId seqId = new(item.ParentDriver.ParentSequence.ID);
                ZoneId zoneId = new(mapping.MappingItemId.Guid);
                item.ZoneIn = (IBridelorCreatorZoneIn?)this.GetZone(seqId, zoneId);
                continue;
            }
            if (!mappedNames.Contains(item.Name))
                toDelete.Add(item);
        }
        RemoveFromList(outputs, toDelete);
        _controller?.ExitLock();
    }

    /// <summary>
    /// Input counterpart of RefreshInOutput: the matched input gets the zone as ZoneOut, and a zone
    /// that does not implement IBridelorCreatorZoneOut makes the cast throw.
    /// </summary>
    private void RefreshInInput(ObservableCollection<BridelorCreatorDriverInput> inputs, FunctionConnectionPointMappingDto mapping, string name, HashSet<string> mappedNames)
    {
        InitializeFirst();
        _controller?.EnterLock();
        var toDelete = new ObservableCollection<BridelorCreatorDriverInput>();
        foreach (var item in inputs)
        {
            if (item.Name.Equals(name))
            {
                SequenceId seqId = new(item.ParentDriver.ParentSequence.ID);
                ZoneId zoneId = new(mapping.MappingItemId.Guid);
                item.ZoneOut = (IBridelorCreatorZoneOut)GetZone(seqId, zoneId);
                continue;
            }
            if (!mappedNames.Contains(item.Name))
                toDelete.Add(item);
        }
        RemoveFromList(inputs, toDelete);
        _controller?.ExitLock();
    }

    /// <summary>
    /// ObservableCollection.Remove returns false for an item that is not present, so such entries
    /// are skipped without error.
    /// </summary>
    private void RemoveFromList<T>(ObservableCollection<T> source, ObservableCollection<T> itemsToDelete)
    {
        InitializeFirst();
        _controller?.EnterLock();
        foreach (var driver in itemsToDelete)
        {
            source.Remove(driver);
        }
        _controller?.ExitLock();
    }

    private Dictionary<FunctionConnectionPointId, FunctionConnectionPointDefinitionDto> CreateConnectionPointDefinitions(FunctionTemplateDto template)
    {
        InitializeFirst();
        _controller?.EnterLock();
        Dictionary<FunctionConnectionPointId, FunctionConnectionPointDefinitionDto> v;
        var definitions = new Dictionary<FunctionConnectionPointId, FunctionConnectionPointDefinitionDto>();
        foreach (var point in template.ConnectionPoints)
        {
            // Add throws ArgumentException on a duplicate connection point id, which ends
            // UpdateDriver before any driver is changed.
            definitions.Add(point.Id, point);
        }
        v = definitions;
        _controller?.ExitLock();
        return v;
    }

    /// <inheritdoc/>
    public bool DeleteDriver(Guid id, bool inclusiveConnections)
    {
        InitializeFirst();
        _controller?.EnterLock();
        bool v;
        // First throws InvalidOperationException when no driver has this id. The next line finds
        // the sequence that holds the driver.
        var driver = GetDrivers().Where(dr => dr.ID.Equals(id)).First();
        var sequence = GetSequences().First(sequence => sequence.Drivers.Any(dr => dr.ID.Equals(id)));

        // With inclusiveConnections, zones, parameters and CMZs wired to the driver are removed
        // from its sequence before the driver itself. Without it, only the driver is removed and
        // those items stay in the sequence.
        if (inclusiveConnections)
        {
            foreach (var item in driver.Inputs)
            {
                // Each removal has its own catch, so a failing cast to BridelorCreatorZoneBase or
                // a failing Remove skips that one item and the loop carries on.
                try
                {
                    if (item.ZoneOut != null)
                    {
                        sequence.Zones.Remove((BridelorCreatorZoneBase)item.ZoneOut);
                    }
                }
                catch { }
            }
            foreach (var item in driver.Outputs)
            {
                try
                {
                    if (item.ZoneIn != null)
                    {
                        sequence.Zones.Remove((BridelorCreatorZoneBase)item.ZoneIn);
                    }

                    // An output can reference two zones, ZoneIn and ZoneInInv, and both are
                    // removed.
                    if (item.ZoneInInv != null)
                    {
                        sequence.Zones.Remove((BridelorCreatorZoneBase)item.ZoneInInv);
                    }
                }
                catch { }
            }
            foreach (var item in driver.Parameters)
            {
                try
                {
                    if (item.Parameter != null)
                    {
                        sequence.Parameters.Remove(item.Parameter);
                    }
                }
                catch { }
            }
            // Parameters that the driver's IsLinkedTo reports are removed as well. ToList takes a
            // snapshot first, so removing from sequence.Parameters does not disturb the query.
            var driverLinkedParameters = sequence.Parameters.Where(driver.IsLinkedTo).ToList();
            if (driverLinkedParameters != null)
            {
                foreach (var item in driverLinkedParameters)
                {
                    sequence.Parameters.Remove(item);
                }
            }

            foreach (var item in driver.CMZs)
            {
                try
                {
                    if (item.CMZ != null)
                    {
                        sequence.CMZ.Remove(item.CMZ);
                    }
                }
                catch { }
            }
            sequence.Drivers.Remove(driver);
        }
        else
        {
            sequence.Drivers.Remove(driver);
        }

        // Every path that gets here returns true; failures surface as exceptions from the lookups
        // above.
        v = true;
        _controller?.ExitLock();
        return v;
    }

    /// <summary>
    /// Removes every driver with this id from every sequence. Iterating over ToList copies lets
    /// Remove run during the loop. Returns true even when nothing matched.
    /// </summary>
    private bool DeleteDriver(Guid id)
    {
        InitializeFirst();
        _controller?.EnterLock();
        bool v;
        foreach (var sequence in GetSequences())
        {
            foreach (var driver in sequence.Drivers.ToList())
            {
                if (driver.ID.Equals(id))
                {
                    sequence.Drivers.Remove(driver);
                }
            }
        }

        v = true;
        _controller?.ExitLock();
        return v;
    }

    /// <inheritdoc/>
    public void LoadDriversFromAssemblyDirectory(string pathDirectory)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            var drivers = BridelorDriverHelper.LoadDriversFromDirectory(pathDirectory);

            // The field is replaced only when loading succeeds. On an exception the error is
            // logged and the drivers from the previous load remain.
            _currentlyLoadedDriversFromRepository = drivers;
        }
        catch (Exception e)
        {
            _log.Error("Error in LoadDriversFromAssemblyDirectory", e);
        }
        _controller?.ExitLock();
    }

    /// <inheritdoc/>
    public List<BridelorCreatorDriver> GetLoadedRepositoryDrivers()
    {
        InitializeFirst();
        _controller?.EnterLock();
        // The field starts as an empty list and is only ever assigned the loader's result, so this
        // check fires only if the loader returned null. The field itself is handed out, not a
        // copy.
        if (_currentlyLoadedDriversFromRepository == null)
        {
            throw new ObjectNotFoundException("Please init the drivers from the repository first.");
        }

        var v = _currentlyLoadedDriversFromRepository;
        _controller?.ExitLock();
        return v;
    }

    /// <inheritdoc/>
    public IEnumerable<BridelorCreatorSequence> GetAllSequences()
    {
        InitializeFirst();
        _controller?.EnterLock();
        // ToArray evaluates the deferred sequence query while the lock is held and returns a
        // snapshot.
        var v = GetSequences().ToArray();
        _controller?.ExitLock();
        return v;
    }

    /// <inheritdoc/>
    public BridelorCreatorZoneBase GetZone(SequenceId sequenceId, ZoneId zoneId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // A sequence whose Zones collection is null produces the same not-found error as a
            // missing zone, through the null-conditional.
            return GetSequence(sequenceId).Zones?.FirstOrDefault((zone) => zone.ID == zoneId.Guid)
                ?? throw DataWithGivenIdDoesNotExistWithin("Sequence", sequenceId, "Zone", zoneId);
        }
        finally
        {
            _controller?.ExitLock();
        }

    }

    /// <inheritdoc/>
    public BridelorCreatorParameter GetParameter(ParameterId parameterId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // Searches parameters of plants, hardware zones and sequences alike, so a parameter
            // from any level can be found by Guid.
            return GetAllParameters().FirstOrDefault((param) => param.ID == parameterId.Guid)
                ?? throw DataWithGivenIdDoesNotExist("Parameter", parameterId);
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public IEnumerable<BridelorCreatorParameter> GetAllParameters()
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Concatenates plant-level, then hardware-zone-level, then sequence-level parameters, each
        // group in tree order, and materializes the result inside the lock.
        var v = GetPlants().SelectMany((plant) => plant.Parameters)
            .Concat(GetHwZones().SelectMany((hwZone) => hwZone.Parameters))
            .Concat(GetSequences().SelectMany((seq) => seq.Parameters)).ToArray();
        _controller?.ExitLock();
        return v;
    }

    /// <inheritdoc/>
    public IEnumerable<BridelorCreatorParameter> GetAllParameters(SequenceId sequenceId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // Returns the sequence's own Parameters collection, not a snapshot, so the caller sees
            // later changes to it.
            return GetSequence(sequenceId).Parameters;
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public IEnumerable<BridelorCreatorParameter> GetAvailableParameters(SequenceId sequenceId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // A sequence's scope is its plant's parameters, then its hardware zone's, then its
            // own. Parameters of other sequences and zones are left out.
            var (plant, hw, seq) = SequenceNameSpace(sequenceId);
            return plant.Parameters.Concat(hw.Parameters).Concat(seq.Parameters).ToArray();
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public IEnumerable<BridelorParameterList> GetAvailableInputParameterLists(SequenceId sequenceId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // Only lists of type Input are returned; GetAvailableOutputParameterLists filters
            // Output the same way.
            return GetSequence(sequenceId).ParameterLists.Where(l => l.Type == BridelorParameterListType.Input).ToArray();
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public IEnumerable<BridelorParameterList> GetAvailableOutputParameterLists(SequenceId sequenceId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            return GetSequence(sequenceId).ParameterLists.Where(l => l.Type == BridelorParameterListType.Output).ToArray();
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <summary>
    /// Walks plants, hardware zones and sequences by nesting instead of through the flattened
    /// queries, so it can return the owning plant and hardware zone along with the sequence. The
    /// lock is exited explicitly before the early return and before the throw.
    /// </summary>
    private (BridelorCreatorPlant plant, BridelorCreatorHwZone hwZone, BridelorCreatorSequence seq) SequenceNameSpace(SequenceId sequenceId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        (BridelorCreatorPlant plant, BridelorCreatorHwZone hwZone, BridelorCreatorSequence seq) v;
        foreach (var plant in GetPlants())
        {
            foreach (var hw in plant.HwZones)
            {
                foreach (var seq in hw.Sequences)
                {
                    if (seq.ID == sequenceId.Guid)
                    {
                        v = (plant, hw, seq);
                        _controller?.ExitLock();
                        return v;
                    }
                }
            }
        }
        _controller?.ExitLock();
        throw DataWithGivenIdDoesNotExist("Sequence", sequenceId);
    }

    /// <inheritdoc/>
    public IEnumerable<BridelorParameterList> GetAllParameterLists(SequenceId sequenceId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // A null ParameterLists triggers CollectionMustNotBeNull instead of an empty result.
            return GetSequence(sequenceId).ParameterLists?.ToArray()
                ?? throw CollectionMustNotBeNull("Sequence", sequenceId, nameof(BridelorCreatorSequence.ParameterLists));
        }
        finally
        {
            _controller?.ExitLock();
        }
    }

    /// <inheritdoc/>
    public BridelorParameterList GetParameterList(SequenceId sequenceId, ParameterListId parameterListId)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // Matches the list's Id against the Guid of parameterListId. A missing sequence fails
            // first, inside GetAllParameterLists.
            return GetAllParameterLists(sequenceId).FirstOrDefault((list) => list.Id == parameterListId.Guid)
                ?? throw DataWithGivenIdDoesNotExistWithin("Sequence", sequenceId, "Parameter List", parameterListId);
        }
        finally
        {
            _controller?.ExitLock();
        }

    }

    private IEnumerable<BridelorCreatorPlant> GetPlants()
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Reads BridelorCreatorPlants without a null check on the settings, so with no project set
        // this dereference throws.
        var v = CurrentProjectSettings.BridelorCreatorPlants;
        _controller?.ExitLock();
        return v;
    }

    private IEnumerable<BridelorCreatorHwZone> GetHwZones()
    {
        InitializeFirst();
        _controller?.EnterLock();
        // The SelectMany query is deferred. It is built under the lock but walks the plants only
        // when the caller enumerates it, and it reflects the tree as it is at that moment.
        var v = GetPlants().SelectMany((plant) => plant.HwZones);
        _controller?.ExitLock();
        return v;
    }

    private IEnumerable<BridelorCreatorSequence> GetSequences()
    {
        InitializeFirst();
        _controller?.EnterLock();
        // The same deferred flattening one level down. GetDrivers, DeleteDriver and the lookups
        // enumerate it while holding their own lock.
        var v = GetHwZones().SelectMany((hwZone) => hwZone.Sequences);
        _controller?.ExitLock();
        return v;
    }

    /// <summary>
    /// Load a project from a given file name / path.
    /// </summary>
    /// <param name="filePath">File name / path of the project.</param>
    /// <returns></returns>
    public bool LoadProject(string filePath)
    {
        InitializeFirst();
        _controller?.EnterLock();
        bool v;
        try
        {
            _projectCurrentlyLoading = false;
            // Blocks on the asynchronous upgrade through Result. For a non-.seo file this yields
            // the file's directory; for a .seo file it yields the folder produced by the upgrade.
            string filepath = UpgradeProjectIfNecessary(filePath).Result;
            // The folder holds the file (an upgraded .seo is copied into its new project folder).
            var loadedProject = LoadProjectInternal(Path.Combine(filepath, Path.GetFileName(filePath)));
            // Null means the file was not loadable, or loading failed after the error dialog was
            // shown. The current project is kept in that case.
            if (loadedProject == null)
            {
                v = false;
            }
            else
            {
                // On success the loaded object replaces the current project; the unsaved-changes
                // flag is not reset here.
                _projectSettings = loadedProject;
                v = true;
            }
        }
        catch (Exception e)
        {
            // Exceptions from the upgrade or the path handling are logged and reported as false
            // without a dialog.
            _log.Error("Cannot load Project", e);
            v = false;
        }
        finally
        {
            _projectCurrentlyLoading = false;
        }
        if (v)
        {
            // ProjectLoaded is raised only on success, after the try block, with the lock dropped
            // for subscribers.
            RaiseEventProjectLoaded();
        }
        _controller?.ExitLock();
        return v;
    }

    /// <summary>
    /// Async wrapper that awaits EnterLockAsync instead of EnterLock and then delegates to the
    /// _Source method.
    /// </summary>
    private async Task<string> UpgradeProjectIfNecessary(string filePath)
    {
        InitializeFirst();
        await _controller!.EnterLockAsync();
        string v;
        var ret = await UpgradeProjectIfNecessary_Source(filePath);
        v = ret;
        _controller?.ExitLock();
        return v;
    }

    private async Task<string> UpgradeProjectIfNecessary_Source(string filePath)
    {
        // Example: "proj/a.json" gives "proj", which LoadProject combines with "a.json" back into
        // the original path.
        string fileDirectoryPath = Path.GetDirectoryName(filePath)!;
        // Only the ".seo" extension triggers an upgrade. The old file is parsed with
        // LoadProjectInternal and passed to ProjectUpgradeHelper, and the path the helper returns
        // becomes the result.
        if (filePath.EndsWith(".seo"))
        {
            var loadedProject = LoadProjectInternal(filePath);

            var upgradeHelper = new ProjectUpgradeHelper(_jsonFileStorageHandler, _driverService);

            (filePath, var upgradeSucceeded) = await upgradeHelper.UpgradeToNewProjectStructure(loadedProject!, fileDirectoryPath);

            fileDirectoryPath = filePath;
        }

        return fileDirectoryPath;
    }

    private BridelorCreatorProjectSettings? LoadProjectInternal(string filePath)
    {
        InitializeFirst();
        _controller?.EnterLock();
        BridelorCreatorProjectSettings? v;
        // The path as given is kept so that it can be stored as ProjectFilePath on success.
        var initialFilePath = filePath;
        BridelorCreatorProjectSettings? loadedProject = null;

        try
        {
            // Files rejected by IsLoadableProjectFileOld return null without a dialog, and the
            // lock is exited before this early return.
            if (!ProjectFileHelper.IsLoadableProjectFileOld(filePath))
            {
                _controller?.ExitLock();
                return null;
            }

            string jsonData = string.Empty;
            try
            {
                // Plain files are read as text here, while files recognized as a valid archive are
                // not read in this method. An InvalidDataException from the archive check leads to
                // the file being read as text anyway.
                if (!ProjectFileHelper.IsValidProjectFileArchive(filePath))
                {
                    // Öffnen und Erstellen eines StreamReader zum Lesen der Datei
                    using StreamReader reader = new(filePath);
                    // Liest die gesamte Datei und gibt sie als String zurück
                    jsonData = reader.ReadToEnd();
                }
            }
            catch (InvalidDataException)
            {
                using StreamReader reader = new(filePath);
                // Liest die gesamte Datei und gibt sie als String zurück
                jsonData = reader.ReadToEnd();
            }

            // Deserialisiert die JSON-Daten und erstellt eine Instanz des Typs BridelorCreatorProjectSettings
            loadedProject = Newtonsoft.Json.JsonConvert.DeserializeObject<BridelorCreatorProjectSettings>(jsonData, new Newtonsoft.Json.JsonSerializerSettings
            {
                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
                PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects,
                ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore,
                SerializationBinder = new ModelTypesBinder()
            });

            // The deserializer settings above restore embedded type names, resolved through
            // ModelTypesBinder, and shared references, matching what CreateJson writes. When a
            // file has no ContactDetails, a new object is created and its changes are tracked by
            // the same handler as the project's.
            if (loadedProject.ContactDetails == null)
            {
                loadedProject.ContactDetails = new BridelorCreatorContactDetails();
                loadedProject.ContactDetails.PropertyChanged += LoadedProject_PropertyChanged;
            }
            //fill ids for all loaded projects created with bridelor (until 0.28.0)
            if (loadedProject.BridelorCreatorPlants is { Count: > 0 })
            {
                //init new properties base divider & opc ua base namespace index & path 
                //for target opc ua because of update from older projects, cause of serialization errors
                if (loadedProject.GenerationSettings.TargetSystem is not null && loadedProject.GenerationSettings.TargetSystem.CommunicationType is BridelorCreatorTargetSystemCommunication.OpcUa && string.IsNullOrEmpty(loadedProject.GenerationSettings.TargetSystem.BaseDivider))
                {
                    // Migration for OPC UA targets without a BaseDivider: the matching entry in
                    // BridelorCreatorTargetSystems.Targets supplies BaseDivider, namespace index
                    // and base path. If the target is not in that list, IndexOf returns -1, the
                    // indexer throws, and the load ends in the error dialog with null.
                    int index = BridelorCreatorTargetSystems.Targets.IndexOf(loadedProject.GenerationSettings.TargetSystem);
                    var bridelorCreatorTargetSystem = BridelorCreatorTargetSystems.Targets[index];
                    loadedProject.GenerationSettings.TargetSystem.BaseDivider = bridelorCreatorTargetSystem.BaseDivider;
                    loadedProject.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex = bridelorCreatorTargetSystem.OpcUaBaseNamespaceIndex;
                    loadedProject.GenerationSettings.TargetSystem.OpcUaBasePath = bridelorCreatorTargetSystem.OpcUaBasePath;
                }

                // Only projects with at least one plant are repaired, stamped with BasicLibVersion
                // V0 and the load path, and tracked for changes. A project without plants is
                // returned as read, and IsProjectLoaded stays false for it.
                InitProjectItems(loadedProject);
                loadedProject.GenerationSettings.BasicLibVersion = BridelorCreatorBasicLibVersion.V0;
                // ProjectFilePath becomes the path this file was read from, so a later SaveProject
                // writes back to it. For an upgraded project that is the path inside the new
                // folder.
                loadedProject.ProjectFilePath = initialFilePath;
                loadedProject.PropertyChanged += LoadedProject_PropertyChanged;
            }

            v = loadedProject;
        }
        catch (FileNotFoundException ex)
        {
            // A missing file and any other failure both log the error, show a Yes/No dialog naming
            // the file, and return null.
            _log.Error("Error in LoadProject", ex);
            MessageBoxResult result = MessageBox.Show($"Recent bridelor project file \"{Path.GetFileName(filePath)}\" could not be found! Should the entry be deleted?" + Environment.NewLine + Environment.NewLine + ex.Message, "GarreZa", MessageBoxButton.YesNo, MessageBoxImage.Error);
            v = null;
        }
        catch (Exception ex)
        {
            _log.Error("Error in LoadProject", ex);
            MessageBoxResult result = MessageBox.Show($"Error occurred while loading bridelor project file \"{Path.GetFileName(filePath)}\"! Should the entry be deleted?" + Environment.NewLine + Environment.NewLine + ex.Message, "GarreZa", MessageBoxButton.YesNo, MessageBoxImage.Error);
            v = null;
        }
        _controller?.ExitLock();
        return v;
    }

    private void InitProjectItems(BridelorCreatorProjectSettings loadedProject)
    {
        InitializeFirst();
        _controller?.EnterLock();
        foreach (var plant in loadedProject.BridelorCreatorPlants)
        {
            foreach (var hwzone in plant.HwZones)
            {
                foreach (var seq in hwzone.Sequences)
                {
                    foreach (var step in seq.Steps)
                    {
                        // Every step refreshes its info text on load, whatever its type.
                        step.UpdateInfoText();

                        if (step is BridelorCreatorStepCrossSequenceSlaveGetter slaveGetter)
                        {
                            // A slave getter whose master setter has no parent sequence gets it
                            // from the step with the same UniqueID in the same plant's AllSteps.
                            // SingleOrDefault throws if two steps share that UniqueID, and when
                            // there is no match only a warning is written to the output.
                            if (slaveGetter.MasterSetter != null && slaveGetter.MasterSetter.ParentSequence == null)
                            {
                                var master = plant.AllSteps.SingleOrDefault(s => s.UniqueID == slaveGetter.MasterSetter.UniqueID);
                                if (master != null)
                                {
                                    slaveGetter.MasterSetter.ParentSequence = master.ParentSequence;
                                }
                                else
                                {
                                    _outputService.AppendOutputMessage(OutputViewEntry.Warning($"WARNING: MasterSetter not found in Sequence {seq.Name} for SlaveGetter: {slaveGetter.Name}"));
                                }
                            }


                            // When the master is a BridelorCreatorStepCrossSequenceMasterSetter
                            // and its CrossSequenceID differs from the slave getter's
                            // MasterCrossSequenceID, the master's value is copied and an info
                            // message is written.
                            if (slaveGetter.MasterSetter != null)
                            {
                                // Special Migration to new seq_based CS Connection IDs
                                if (slaveGetter.MasterSetter is BridelorCreatorStepCrossSequenceMasterSetter masterSetter)
                                {
                                    if (slaveGetter.MasterCrossSequenceID != masterSetter.CrossSequenceID)
                                    {
                                        slaveGetter.MasterCrossSequenceID = masterSetter.CrossSequenceID;
                                        _outputService.AppendOutputMessage(OutputViewEntry.Info($"Sequence {seq.Name}: Updated mismatched MasterCrossSequenceID in SlaveGetter: {slaveGetter.Name}"));
                                    }
                                }
                            }
                        }
                    }

                    // Zones that reference a cross-sequence slave get the same parent-sequence
                    // repair as the steps above.
                    foreach (var zone in seq.Zones)
                    {
                        if (zone.StepCrossSequenceSlave != null)
                        {
                            if (zone.StepCrossSequenceSlave.MasterSetter != null && zone.StepCrossSequenceSlave.MasterSetter.ParentSequence == null)
                            {
                                var master = plant.AllSteps.SingleOrDefault(s => s.UniqueID == zone.StepCrossSequenceSlave.MasterSetter.UniqueID);
                                if (master != null)
                                {
                                    zone.StepCrossSequenceSlave.MasterSetter.ParentSequence = master.ParentSequence;
                                }
                                else
                                {
                                    _outputService.AppendOutputMessage(OutputViewEntry.Warning($"WARNING: MasterSetter not found in Sequence {seq.Name} for SlaveGetter: {zone.StepCrossSequenceSlave.Name}"));
                                }
                            }
                        }
                    }
                    // Sequences and hardware zones loaded with Guid.Empty receive a new random
                    // Guid, so that id lookups such as GetSequence can tell them apart. Plant ids
                    // are not touched here.
                    if (seq.ID == Guid.Empty)
                    {
                        seq.ID = Guid.NewGuid();
                    }
                }
                if (hwzone.ID == Guid.Empty)
                {
                    hwzone.ID = Guid.NewGuid();
                }
            }
        }

        _controller?.ExitLock();
    }

    /// <summary>
    /// True of there is no changes to save. False when there are changes to save.
    /// </summary>
    /// <returns>True when there are no changes to save. False when there are.</returns>
    public bool AreAllChangesSaved()
    {
        InitializeFirst();
        _controller?.EnterLock();
        bool v;
        // Relies on the project name instead of _hasUnsavedChanges. The result is true only for a
        // loaded project whose name does not start with "* ", and false when no project is loaded.
        // IsProjectLoaded is checked first, so ProjectName is never read on null settings.
        if (IsProjectLoaded && !CurrentProjectSettings.ProjectName.StartsWith("* "))
        {
            v = true;
        }
        else
        {
            v = false;
        }
        _controller?.ExitLock();
        return v;
    }

    /// <summary>
    /// Save the loaded project.
    /// </summary>
    public void SaveProject()
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            // Set for the whole save so that any PropertyChanged raised meanwhile, for instance by
            // the LastSaved and StudioBuild assignments in CreateJson if those setters notify,
            // does not mark the project as changed. The finally block clears the flag even when
            // writing throws.
            _projectCurrentlySaving = true;

            // Without a loaded project nothing is written and no events are raised.
            if (IsProjectLoaded)
            {
                SaveProjectInternal(CurrentProjectSettings);
            }
        }
        finally
        {
            _projectCurrentlySaving = false;
        }
        _controller?.ExitLock();
    }

    /// <summary>
    /// Save the loaded project to a choosen file path / name.
    /// </summary>
    /// <param name="fileName">File path and name to save the project.</param>
    public void SaveAsProject(string fileName)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            _projectCurrentlySaving = true;

            if (IsProjectLoaded)
            {
                // Example: "out/Line2.json" renames the project to "Line2" and points
                // ProjectFilePath at that file, so later SaveProject calls write there.
                _projectSettings!.ProjectName = Path.GetFileNameWithoutExtension(fileName);
                _projectSettings.ProjectFilePath = fileName;
                SaveProjectInternal(_projectSettings);
            }
        }
        finally
        {
            _projectCurrentlySaving = false;
        }
        _controller?.ExitLock();
    }

    /// <summary>
    /// Writes a copy of the loaded project, marked as a sample, to the given file; the loaded
    /// project keeps its own file.
    /// </summary>
    public void SaveAsSampleProject(string fileName)
    {
        InitializeFirst();
        _controller?.EnterLock();
        try
        {
            _projectCurrentlySaving = true;

            if (IsProjectLoaded)
            {
                var filePath = _projectSettings!.ProjectFilePath;
                var sampleProject = _projectSettings.SampleProject;
                _projectSettings.ProjectFilePath = fileName;
                _projectSettings.SampleProject = true;
                // Writes through WriteProjectToFile directly, so neither ProjectSaving nor
                // ProjectSaved is raised and the unsaved-changes flag keeps its value. A failed
                // write returns false instead of throwing, so the path and sample flag are always
                // restored on the next lines.
                WriteProjectToFile(_projectSettings);
                _projectSettings.ProjectFilePath = filePath;
                _projectSettings.SampleProject = sampleProject;
            }
        }
        finally
        {
            _projectCurrentlySaving = false;
        }
        _controller?.ExitLock();
    }

    /// <summary>
    /// Backups the current project into a file
    /// </summary>
    /// <param name="fileName">The file name where you want to backup the current <see cref="CurrentProjectSettings"/>.</param>
    public bool BackupProject(string fileName)
    {
        InitializeFirst();
        _controller?.EnterLock();
        bool v;
        try
        {
            if (IsProjectLoaded)
            {
                // Copies the file last written to disk, not the in-memory state, so unsaved edits
                // are missing from the backup. Overwrite is false, so an existing target file
                // makes Copy throw and the method return false.
                File.Copy(_projectSettings!.ProjectFilePath, fileName, false);
                v = true;
            }
            else
            {
                v = false;
            }
        }
        catch (Exception ex)
        {
            _log.Error("Error in WriteProjectToFile", ex);
            v = false;
        }
        _controller?.ExitLock();
        return v;
    }

    private void SaveProjectInternal(BridelorCreatorProjectSettings bridelorCreatorProjectSettings)
    {
        InitializeFirst();
        _controller?.EnterLock();
        var written = false;
        try
        {
            if (IsProjectLoaded)
            {
                // ProjectSaving subscribers run before the write. ProjectSaved follows even when
                // the write fails, so its handlers cannot take it as proof of success.
                RaiseEventProjectSaving();
                written = WriteProjectToFile(bridelorCreatorProjectSettings);
                RaiseEventProjectSaved();
            }
        }
        finally
        {
            // A project whose file could not be written keeps its unsaved changes.
            _hasUnsavedChanges = IsProjectLoaded && !written;
        }
        _controller?.ExitLock();
    }

    private void BackupProjectInternal(BridelorCreatorProjectSettings bridelorCreatorProjectSettings)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Writes the given settings to their own ProjectFilePath without events and without
        // touching the unsaved flag. The boolean result is not passed on.
        WriteProjectToFile(bridelorCreatorProjectSettings);
        _controller?.ExitLock();
    }

    private bool WriteProjectToFile(BridelorCreatorProjectSettings loadedProject)
    {
        InitializeFirst();
        _controller?.EnterLock();
        bool v;
        try
        {
            // CreateJson stores the revision part of Global.CurrentAppVersion as StudioBuild.
            var text = CreateJson(loadedProject, Global.CurrentAppVersion.Revision);
            // WriteAllText creates or overwrites the file. A missing directory is logged
            // separately from other failures, and both yield false.
            File.WriteAllText(loadedProject.ProjectFilePath, text);
            v = true;
        }
        catch (DirectoryNotFoundException ex)
        {
            _log.Error("Error 'DirectoryNotFoundException' in WriteProjectToFile", ex);
            v = false;
        }
        catch (Exception ex)
        {
            _log.Error("Error in WriteProjectToFile", ex);
            v = false;
        }
        _controller?.ExitLock();
        return v;
    }

    private string CreateJson(BridelorCreatorProjectSettings project, int version)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // The project object itself is stamped with the current local time and build before
        // serializing, so the in-memory project carries the same values as the file.
        project.LastSaved = DateTime.Now;
        project.StudioBuild = version;
        string v;
        // Indented JSON that embeds type names where a value's type differs from its declared type
        // and writes $id/$ref for shared objects. It is the counterpart of the deserialization in
        // LoadProjectInternal.
        var text = Newtonsoft.Json.JsonConvert.SerializeObject(project, Newtonsoft.Json.Formatting.Indented,
            new Newtonsoft.Json.JsonSerializerSettings
            {
                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
                PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects,
                ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore
            });
        v = text;
        _controller?.ExitLock();
        return v;
    }

    /// <summary>
    /// Create a new project with a given name / path.
    /// </summary>
    /// <param name="fileName">Name of the project / path.</param>
    public void CreateNewProject(string fileName)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // The new skeleton replaces any open project without closing it, so ProjectClosed is not
        // raised. SaveProject then writes it to fileName straight away.
        _projectSettings = CreateProject(fileName);

        SaveProject();
        _controller?.ExitLock();
    }

    private BridelorCreatorProjectSettings CreateProject(string fileName)
    {
        InitializeFirst();
        _controller?.EnterLock();
        BridelorCreatorProjectSettings v;
        var loadedProject = new BridelorCreatorProjectSettings()
        {
            ProjectName = Path.GetFileNameWithoutExtension(fileName),
            ProjectFilePath = fileName,
        };
        loadedProject.PropertyChanged += LoadedProject_PropertyChanged;

        // The skeleton holds one plant "Plant" with one hardware zone "HwZone1" that holds one
        // sequence "Sequence1", each child linked to its parent. Having one plant makes
        // IsProjectLoaded true, which SaveProject requires before it writes.
        loadedProject.BridelorCreatorPlants.Add(new BridelorCreatorPlant() { Name = "Plant" });
        loadedProject.BridelorCreatorPlants[0].HwZones.Add(new BridelorCreatorHwZone() { Name = "HwZone1", ParentPlant = loadedProject.BridelorCreatorPlants[0] });
        loadedProject.BridelorCreatorPlants[0].HwZones[0].Sequences.Add(new BridelorCreatorSequence() { Name = "Sequence1", ParentHwZone = loadedProject.BridelorCreatorPlants[0].HwZones[0] });
        v = loadedProject;
        _controller?.ExitLock();
        return v;
    }

    /// <summary>
    /// Closes the current project. Sets the current project settings to null.
    /// </summary>
    public void CloseProject()
    {
        InitializeFirst();
        _controller?.EnterLock();
        // The settings are null before ProjectClosed is raised, and the unsaved flag is cleared
        // only afterwards.
        SetProjectSettings(null!);
        RaiseEventProjectClosed();
        _hasUnsavedChanges = false;
        _controller?.ExitLock();
    }

    private void LoadedProject_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        InitializeFirst();
        _controller?.EnterLock();
        // Property names in PropertiesToIgnore are dropped entirely, not even logged. A null
        // PropertyName is not in the set and counts as a change.
        if (!CanIgnoreSetting(e.PropertyName))
        {
            // A change counts as an edit only with a loaded project and outside a load or save.
            // The Info log below is written for every change that is not ignored, including those
            // during load and save.
            if (IsProjectLoaded && !_projectCurrentlyLoading && !_projectCurrentlySaving)
            {
                _hasUnsavedChanges = true;

                RaiseEventProjectSettingsChanged();
            }

            _log.Info($"Project Property Changed Sender Type: {sender?.GetType()} Property Name: {e.PropertyName}");
        }
        _controller?.ExitLock();
    }

    /// <summary>
    /// Property names whose changes never mark the project as changed or raise
    /// ProjectSettingsChanged. Matching is exact and case-sensitive, because the set uses the
    /// default string comparer.
    /// </summary>
    private static HashSet<string> PropertiesToIgnore = new()
    {
        "IsOnline",
        "IsOperandSelectedFontWeight",
        "IsOperandSelected",
        "HeaderOnlineStatusVisibility",
        "IsActualStepBrush",
        "IsActualStepImage",
        "OutputTrueBrush",
        "InputTrueBrush",
        "OutputHigh",
        "InputHigh",
        "LogicLayerStepDetails",
        "NextStep",
        "IsDriverConnectedImageToolTip",
        "IsDriverConnectedImageVisibility",
        "DecisionEndStep",
        "IsDecisionPath1EndStep",
        "IsDecisionPath2EndStep",
        "IsDecisionPath1StartStep",
        "IsDecisionPath2StartStep",
        "IsOperandSelectedHeaderBorderBrush",
        "PlcCode",
        "SystemLayerHeaderText",
        "SystemLayerHeaderTextHmiText",
        "LoadedValue",
    };

    private bool CanIgnoreSetting(string propertyName)
    {
        InitializeFirst();
        _controller?.EnterLock();
        bool v;
        // Membership test only; this method is the single place where PropertiesToIgnore is
        // consulted.
        var res = PropertiesToIgnore.Contains(propertyName);
        v = res;
        _controller?.ExitLock();
        return v;
    }

    /// <summary>
    /// Created lazily by InitializeFirst, with this instance passed in. All EnterLock, ExitLock,
    /// LeaveLock and ReturnToLock calls in the class go through it.
    /// </summary>
    private SynchronizeAsyncController? _controller;

    private void InitializeFirst()
    {
        // Methods call this before touching _controller, so the controller exists from the first
        // call on. After that, the null-conditional calls on it always reach the controller.
        if (_controller == null)
        {
            _controller = new(this);
        }
    }
}
