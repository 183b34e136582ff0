/*
 * Holds the HMI's current selection state for a loaded project: the plant, the hardware zone, the
 * sequence and the content info, plus a name-keyed parameter bag. The constructor reads the
 * project once and keeps the hardware zones of its first plant. The current zone and sequence are
 * resolved lazily from those zones on first read, and SelectHardwareZone or SelectSequence replace
 * them later. Changing the sequence raises a synchronous event and then an asynchronous one.
 */
using GarreZa.Hmi.Server.VelreNia.Model.Dtos;
using GarreZa.Hmi.Server.VelreNia.Model.ProjectItems;
using GarreZa.Hmi.Server.VelreNia.Plant.Model;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model;
using GarreZa.Hmi.Server.VelreNia.Shared.Model;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;

namespace GarreZa.Hmi.Server.VelreNia.ProjectInformation.Service
{
    public class ProjectInformationService : IProjectInformationService
    {
        private IProjectService _projectService;

        /// <summary>
        /// Set once in the constructor and never null afterwards, so later reads need no null
        /// checks.
        /// </summary>
        private IList<ProjectItemCollectionHwInfo> _hardwareZones;
        /// <summary>
        /// Stays null when the project has no plants.
        /// </summary>
        private ProjectItemCollectionPlant _currentPlant;
        ProjectItemCollectionHwInfo _currentHardwareZone;
        ProjectItemCollectionSequence _currentSequence;
        ContentInfo _currentContentInfo;

        public event Action SequenceUpdated;
        public event Func<Task> SequenceUpdatedAsync;

        /// <summary>
        /// Returns a copy, so callers cannot add or remove zones in the service's own list.
        /// </summary>
        public IReadOnlyList<ProjectItemCollectionHwInfo> HardwareZones => _hardwareZones.ToList();

        public IReadOnlyList<HardwareZoneInfoDto> HardwareZoneInfos => _hardwareZones.Select(hwz => hwz.HardwareZoneInfo).ToList();

        public ProjectItemCollectionPlant CurrentPlant => _currentPlant;


        /// <summary>
        /// Reading this resolves CurrentHardwareZone first, so it can trigger the lazy zone lookup.
        /// </summary>
        public IReadOnlyList<ProjectItemCollectionSequence> Sequences => CurrentHardwareZone.Sequences;

        public ProjectItemCollectionHwInfo CurrentHardwareZone
        { 
            get
            {
                // Once resolved, even to an empty placeholder zone, the value is cached and the
                // lookup is not repeated.
                if(_currentHardwareZone == null)
                {
                    _currentHardwareZone = GetCurrentHardwareZone();
                }

                return _currentHardwareZone;
            }
        }

        public ProjectItemCollectionSequence CurrentSequence
        {
            get
            {
                if (_currentSequence == null)
                {
                    _currentSequence = GetCurrentSequence();
                }

                return _currentSequence;
            }
        }

        public ContentInfo CurrentContentInfo => _currentContentInfo;

        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();


        public ProjectInformationService(IProjectService projectService)
        {
            _projectService = projectService;

            InitHardwareZones(_projectService);
        }

        public void SelectHardwareZone(HardwareZoneInfoDto hardwareZoneInfo)
        {
            // lookup hardware zone
            var hardwareZone = _hardwareZones.FirstOrDefault(h => h.HardwareZoneInfo.Id.Equals(hardwareZoneInfo.Id));

            // An Id that matches no loaded zone leaves the whole selection unchanged.
            if(hardwareZone != null)
            {
                _currentHardwareZone = hardwareZone;
                // lookup sequence
                var hardwareZoneSequence = _currentHardwareZone.Sequences.FirstOrDefault();

                // If the zone has no sequences, the current sequence is left as it is and no
                // events are raised.
                if (hardwareZoneSequence != null)
                {
                    SelectSequence(hardwareZoneSequence);
                }
            }
        }

        public void SelectSequence(ProjectItemCollectionSequence sequence)
        {
            _currentSequence = sequence;
            // Synchronous handlers run first on the caller's thread, so they see the new sequence
            // before the asynchronous handlers start.
            SequenceUpdated?.Invoke();
            // The async handlers run on the thread pool, and the caller returns without waiting
            // for them.
            _ = Task.Run(async () => {
                if (SequenceUpdatedAsync != null) await SequenceUpdatedAsync.Invoke();
            });
        }

        public void SelectContentInfo(ContentInfo contentInfo)
        {
            _currentContentInfo = contentInfo;
        }

        public bool TryGetParameter<T>(string parameterName, out T? value)
        {
            // Returns false when the name is missing or the stored value is not a T, including a
            // stored null. For example, after SetParameter("x", 5), TryGetParameter<string>("x")
            // returns false with value null.
            if (_parameters.TryGetValue(parameterName, out var parameterValue) && parameterValue is T typedValue)
            {
                value = typedValue;
                return true;
            }
            value = default;
            return false;
        }

        public void SetParameter<T>(string parameterName, T? value)
        {
            // Setting an existing name overwrites its value, so each name holds at most one value.
            if (_parameters.ContainsKey(parameterName))
            {
                _parameters[parameterName] = value;
            }
            else
            {
                _parameters.Add(parameterName, value);
            }
        }

        public void ClearParameters()
        {
            _parameters.Clear();
        }

        private void InitHardwareZones(IProjectService projectService)
        {
            var currentProject = projectService.GetProject();

            // With no project or no plants, the zone list is empty and CurrentHardwareZone falls
            // back to a new empty zone.
            if(currentProject == null || currentProject.Plants == null || currentProject.Plants.Count == 0)
            {
                _hardwareZones = new List<ProjectItemCollectionHwInfo>();
                return;
            }
                
            _currentPlant = currentProject.Plants[0];
            _hardwareZones = currentProject.Plants[0].HardwareZones ?? new List<ProjectItemCollectionHwInfo>();
        }

        private ProjectItemCollectionHwInfo GetCurrentHardwareZone()
        {
            if (_hardwareZones != null && _hardwareZones.Any())
            {
                return _hardwareZones.First();
            }
            // The placeholder has no real content, but it lets CurrentHardwareZone and Sequences
            // be read without a null check.
            return new ProjectItemCollectionHwInfo();
        }

        private ProjectItemCollectionSequence GetCurrentSequence()
        {
            if (Sequences != null && Sequences.Any())
            {
                return Sequences.First();
            }
            return new ProjectItemCollectionSequence();
        }
    }
}
