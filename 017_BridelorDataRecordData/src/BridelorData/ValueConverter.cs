/*
 * Translates between the enums and the numeric codes stored in `EventData` and CSV lines. Each of
 * the three enum families (`SequenceMode`, `SequenceEventType`, `CmzType`) has a forward map and a
 * reverse map. The factory methods encode values with the `Convert` overloads, and
 * `DataProcessing` decodes them with `ConvertSeqType` and `ConvertCmzType`. Any value missing from
 * a map falls back to 0 or to the family's `None` member rather than throwing. The three families
 * reuse the same small numbers, so a code only has meaning once the caller has chosen which family
 * to decode it with.
 */
using Bridelor.DataRecord.Data.BridelorData.Storage;

namespace Bridelor.DataRecord.Data.BridelorData;

internal static class ValueConverter
{
    /// <summary>
    /// Paired with `MapSequenceModeShort` as its exact inverse. Adding a mode to one map without
    /// the other breaks round trips: a new mode would encode as 0 and decode as `None`.
    /// </summary>
    private static Dictionary<short, SequenceMode> MapShortSequenceMode = new()
    {
        {0, SequenceMode.None},
        {1, SequenceMode.ManualReleased},
        {2, SequenceMode.AutomaticReleased},
        {3, SequenceMode.SingleStepOn},
        {4, SequenceMode.EOCOn},
        {5, SequenceMode.EOCReached},
        {6, SequenceMode.GhostMode},
        {7, SequenceMode.SeqReady2Start},
        {8, SequenceMode.AutomaticSelected},
    };
    
    private static Dictionary<SequenceMode, short> MapSequenceModeShort = new()
    {
        { SequenceMode.None, 0 },
        { SequenceMode.ManualReleased, 1 },
        { SequenceMode.AutomaticReleased, 2 },
        { SequenceMode.SingleStepOn, 3 },
        { SequenceMode.EOCOn, 4 },
        { SequenceMode.EOCReached, 5 },
        { SequenceMode.GhostMode, 6 },
        { SequenceMode.SeqReady2Start, 7 },
        { SequenceMode.AutomaticSelected, 8 },
    };

    /// <summary>
    /// Codes 0 to 9; for example, 3 decodes to `SequenceCheck`. `MapSequenceEventTypeShort` must
    /// stay the exact inverse of this map.
    /// </summary>
    private static Dictionary<short, SequenceEventType> MapShortSequenceEventType = new()
    {
        {0, SequenceEventType.None},
        {1, SequenceEventType.StepChange},
        {2, SequenceEventType.ModeChange},
        {3, SequenceEventType.SequenceCheck},
        {4, SequenceEventType.Interlock},
        {5, SequenceEventType.MonitoringCheck},
        {6, SequenceEventType.Paircheck},
        {7, SequenceEventType.StepTimeOut},
        {8, SequenceEventType.ManualPB},
        {9, SequenceEventType.Mxic},
    };
    
    private static Dictionary<SequenceEventType, short> MapSequenceEventTypeShort = new()
    {
        { SequenceEventType.None, 0 },
        { SequenceEventType.StepChange, 1 },
        { SequenceEventType.ModeChange, 2 },
        { SequenceEventType.SequenceCheck, 3 },
        { SequenceEventType.Interlock, 4 },
        { SequenceEventType.MonitoringCheck, 5 },
        { SequenceEventType.Paircheck, 6 },
        { SequenceEventType.StepTimeOut, 7 },
        { SequenceEventType.ManualPB, 8 },
        { SequenceEventType.Mxic, 9 },
    };
    
    /// <summary>
    /// Codes 0 to 4 overlap with sequence event codes, so 1 means `Standard` here but `StepChange`
    /// in the sequence map. `MapCmzTypeShort` must stay the exact inverse.
    /// </summary>
    private static Dictionary<short, CmzType> MapShortCmzType = new()
    {
        {0, CmzType.None},
        {1, CmzType.Standard},
        {2, CmzType.Fatal},
        {3, CmzType.GateFortress},
        {4, CmzType.Warning},
    };
    
    private static Dictionary<CmzType, short> MapCmzTypeShort = new()
    {
        { CmzType.None, 0 },
        { CmzType.Standard, 1 },
        { CmzType.Fatal, 2 },
        { CmzType.GateFortress, 3 },
        { CmzType.Warning, 4 },
    };
    
    /// <summary>
    /// Looks the mode up with `ContainsKey` before indexing, so an unmapped enum value returns 0,
    /// the same code as `None`, instead of raising `KeyNotFoundException`.
    /// </summary>
    public static short Convert(SequenceMode mode)
    {
        if (!MapSequenceModeShort.ContainsKey(mode))
            return 0;
        
        return MapSequenceModeShort[mode];
    }
    
    /// <summary>
    /// Decoding 8 gives `AutomaticSelected`, while an unknown code such as 42 gives `None`.
    /// </summary>
    public static SequenceMode ConvertSeqMode(short mode)
    {
        if (!MapShortSequenceMode.ContainsKey(mode))
            return SequenceMode.None;

        return MapShortSequenceMode[mode];
    }
    
    internal static short Convert(SequenceEventType eventType)
    {
        if (!MapSequenceEventTypeShort.ContainsKey(eventType))
            return 0;
        
        return MapSequenceEventTypeShort[eventType];
    }

    /// <summary>
    /// `DataProcessing` uses this to fill `SequenceEventEntity.Type`; any unmapped code, including
    /// the -1 default, decodes to `None`.
    /// </summary>
    public static SequenceEventType ConvertSeqType(short eventType)
    {
        if (!MapShortSequenceEventType.ContainsKey(eventType))
            return SequenceEventType.None;
        
        return MapShortSequenceEventType[eventType];
    }
    
    public static CmzType ConvertCmzType(short eventType)
    {
        if (!MapShortCmzType.ContainsKey(eventType))
            return CmzType.None;
        
        return MapShortCmzType[eventType];
    }
    
    /// <summary>
    /// CMZ codes are written into `EventType` itself, not into an info field; `GateFortress`, for
    /// example, becomes 3.
    /// </summary>
    internal static short Convert(CmzType eventType)
    {
        if (!MapCmzTypeShort.ContainsKey(eventType))
            return 0;
        
        return MapCmzTypeShort[eventType];
    }
}
