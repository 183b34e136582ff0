/*
 * Keeps alarms in an in-memory list of DTOs and hands them out as Alarm objects. Add and Remove
 * change that list and then raise OnUpdate synchronously, which is how pages know to reload.
 * GetActive, LastActive and HeaderAlarm only read the list, wrap their results in completed tasks
 * and map the DTOs into new Alarm instances on every read.
 */
using GarreZa.Hmi.Server.Alarms.Model;
using GarreZa.Hmi.Server.Alarms.Model.Dto;
using GarreZa.Hmi.Server.Alarms.Model.Ids;

namespace GarreZa.Hmi.Server.Alarms.Service;

/// <summary>
/// Represents the Alarm service.
/// </summary>
public class AlarmService : IAlarmService, IDisposable
{
    #region Private Members

    /// <summary>
    /// Set to an empty list by the constructor; Add appends and Remove keeps order, so the last
    /// entry is the most recently added, which LastActive relies on.
    /// </summary>
    private IList<AlarmDto> _alarmDtos;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AlarmService" /> class.
    /// </summary>
    public AlarmService()
    {
        GenerateTestAlarms();
    }

    #endregion

    #region Public Properties

    /// <inheritdoc />
    public Action OnUpdate { get; set; }
    #endregion

    #region Public Methods

    /// <inheritdoc />
    public Task<IList<Alarm>> GetActive()
    {
        return Task.FromResult(GetMappedAlarms(_alarmDtos));
    }

    /// <inheritdoc />
    public Task<Alarm?> LastActive => Task.FromResult<Alarm?>(_alarmDtos.Count > 0 ? MapTestAlarm(_alarmDtos.Last()) : null);

    /// <inheritdoc />
    public Task<Alarm?> HeaderAlarm
    {
        get
        {
            if (_alarmDtos.Count > 0)
            {
                var maxSeverityValue = _alarmDtos.Max(s => s.Severity);
                // Among the highest-severity alarms the newest Created wins: two Error alarms at
                // 9:00 and 9:30 next to a Warning at 10:00 give the 9:30 Error.
                var maxSeverityAlarm = _alarmDtos.Where(a => a.Severity == maxSeverityValue).MaxBy(a => a.Created, null);

                if (maxSeverityAlarm is not null)
                {
                    return Task.FromResult(MapTestAlarm(maxSeverityAlarm));
                }
            }

                
            // With no alarms, a placeholder of AlarmType None is returned instead of null, so
            // callers can test the type.
            return Task.FromResult(GetTypeNoneAlarm())!;
        }
    }

    private Alarm GetTypeNoneAlarm()
    {
        return new Alarm
        {
            AlarmType = AlarmType.None
        };
    }

    /// <inheritdoc />
    public void Add(Alarm alarm)
    {
        _alarmDtos.Add(Map(alarm));
        OnUpdate?.Invoke();
    }

    /// <inheritdoc />
    public void Remove(Guid id)
    {
        // Rebuilds the list without every entry matching the id, so duplicates all go; OnUpdate
        // fires even when nothing matched.
        _alarmDtos = _alarmDtos.Where(alarm => !alarm.Id.Guid.Equals(id)).ToList();
        OnUpdate?.Invoke();
    }

    #endregion

    #region private methods

    private AlarmDto Map(Alarm from)
    {
        return new AlarmDto()
        {
            Id = new AlarmId(from.Id),
            Title = from.Title,
            Message = from.Message,
            Severity = from.Severity,
            Created = from.Created,
            AlarmType = from.AlarmType
        };
    }

    private void GenerateTestAlarms()
    {
        _alarmDtos = new List<AlarmDto>();
    }
    private IList<Alarm> GetMappedAlarms(IList<AlarmDto> alarmDtos)
    {
        var alarms = new List<Alarm>();

        foreach (var alarmDto in alarmDtos)
        {
            alarms.Add(MapTestAlarm(alarmDto));
        }

        return alarms;
    }

    /// <summary>
    /// Maps the test alarm.
    /// </summary>
    /// <param name="alarmDto">The alarm dto.</param>
    /// <returns></returns>
    private Alarm MapTestAlarm(AlarmDto alarmDto)
    {
        // AlarmType is always Standard here, whatever the DTO holds, and NavigateUrl is carried
        // neither by Map nor by this mapping.
        return new Alarm
        {
            Id = alarmDto.Id.Guid,
            Severity = alarmDto.Severity,
            Created = alarmDto.Created,
            Title = alarmDto.Title,
            Message = alarmDto.Message,            
            AlarmType = AlarmType.Standard
        };
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Dispose resources.
    /// </summary>
    public void Dispose()
    {
    }
    #endregion
}
