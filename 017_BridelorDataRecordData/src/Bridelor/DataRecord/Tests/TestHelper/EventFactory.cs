/*
 * Builds `EventData` records for tests, each with a UTC timestamp, a source Guid and numeric codes
 * taken from `ValueConverter`. Every public method passes its fixed event kind to one of three
 * private `CreateEvent` overloads. CMZ events set only `EventType`, so `Info1` and `Info2` keep
 * the `EventData` default of -1. Mode changes store the encoded `SequenceMode` in `Info1`. Step,
 * check and interlock events store raw shorts in `Info1` and `Info2`, with `Info2` defaulting to
 * -1. `AutoSelected` and `AutomaticSelected` build identical events.
 */
using Bridelor.DataRecord.Data.BridelorData;
using Bridelor.DataRecord.Data.BridelorData.RawData;
using Bridelor.DataRecord.Data.BridelorData.Storage;

namespace Bridelor.DataRecord.Tests.TestHelper;

internal static class EventFactory
{
    public static EventData ManualRelease(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.ManualReleased);
    }

    public static EventData AutoSelected(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.AutomaticSelected);
    }

    public static EventData AutoRelease(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.AutomaticReleased);
    }

    public static EventData SingleStepOn(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.SingleStepOn);
    }

    public static EventData EOCOn(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.EOCOn);
    }

    public static EventData EOCReached(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.EOCReached);
    }

    public static EventData GhostMode(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.GhostMode);
    }

    public static EventData SeqReady2Start(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.SeqReady2Start);
    }

    public static EventData AutomaticSelected(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.ModeChange,
            SequenceMode.AutomaticSelected);
    }

    /// <summary>
    /// `Info1` carries the old step number and `Info2` the new one; for example, steps 0 to 1 give
    /// `EventType` 1, `Info1` 0, `Info2` 1.
    /// </summary>
    public static EventData StepChange(DateTimeOffset timestamp, Guid source, short oldStepNo, short newStepNo)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.StepChange,
            oldStepNo,
            newStepNo);
    }

    /// <summary>
    /// Only `Info1` is given, so `Info2` falls back to the overload default of -1.
    /// </summary>
    public static EventData SequenceCheck(DateTimeOffset timestamp, Guid source, short lampIndex)
    {
        return CreateEvent(
            timestamp,
            source, 
            SequenceEventType.SequenceCheck,
            lampIndex);
    }

    internal static EventData Interlock(DateTimeOffset timestamp, Guid source, short lampIdx)
    {
        return CreateEvent(
            timestamp,
            source,
            SequenceEventType.Interlock,
            lampIdx);
    }

    internal static EventData Standard(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            CmzType.Standard);
    }

    internal static EventData CmzFatalFault(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            CmzType.Fatal);
    }

    internal static EventData GateFortressFault(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source, 
            CmzType.GateFortress);
    }

    internal static EventData Warning(DateTimeOffset timestamp, Guid source)
    {
        return CreateEvent(
            timestamp,
            source,
            CmzType.Warning);
    }

    /// <summary>
    /// The CMZ code goes into `EventType`, so `Fatal` becomes 2. Sequence event types use the same
    /// numeric range, so 2 is also `ModeChange`, and a reader must already know which family a
    /// record belongs to.
    /// </summary>
    private static EventData CreateEvent(
        DateTimeOffset timestamp,
        Guid source,
        CmzType cmzType)
    {
        return new EventData
        {
            Source = source,
            TimeStampUtc = timestamp.UtcDateTime,
            EventType = ValueConverter.Convert(cmzType),
        };
    }

    /// <summary>
    /// `EventType` receives the encoded event type and `Info1` the encoded mode; for example,
    /// `ModeChange` with `AutomaticReleased` gives `EventType` 2 and `Info1` 2.
    /// </summary>
    private static EventData CreateEvent(
        DateTimeOffset timestamp,
        Guid source,
        SequenceEventType eventType,
        SequenceMode sequenceMode)
    {
        return new EventData
        {
            Source = source,
            TimeStampUtc = timestamp.UtcDateTime,
            EventType = ValueConverter.Convert(eventType),
            Info1 = ValueConverter.Convert(sequenceMode)
        };
    }

    /// <summary>
    /// The default of -1 for `info2` matches the `EventData` property default, so callers that
    /// leave it out produce the same value as an unset field.
    /// </summary>
    private static EventData CreateEvent(
        DateTimeOffset timestamp, 
        Guid source,
        SequenceEventType eventType,
        short info1,
        short info2 = -1)
    {
        return new EventData
        {
            Source = source,
            TimeStampUtc = timestamp.UtcDateTime,
            EventType = ValueConverter.Convert(eventType),
            Info1 = info1,
            Info2 = info2
        };
    }
}
