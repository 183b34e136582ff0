/*
 * Column edits on an operand table data set. Each edit builds a new zone list and passes it to
 * Rebuild, which clones every ZoneInfo, numbers OperandMatrixIndex from 0 in list order and
 * rebuilds every row, looking up the old values by zone id. Zones whose mapping is changed are
 * cloned first, so the caller's ZoneInfo objects keep their values.
 */
using System.Collections.ObjectModel;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Features.SystemLayer.View;

/// <summary>
/// Column edits of the operand table. Each returns a new data set whose columns are numbered
/// again from 0; the cells keep their values.
/// </summary>
internal static class TableDataModificationHelper
{
    /// <summary>
    /// Inserts an inverted zone right after the selected input; the two are mapped to each other.
    /// </summary>
    internal static OperandTableDataSet AddInvertedZone(OperandTableDataSet data, ZoneValue selected)
    {
        // Cloned before changing, so setting source.Mapped does not alter the caller's zone.
        var zones = data.ZoneInfos.Select(ZoneInfo.Decouple).ToList();
        // First throws if the selected zone is not in the set.
        var source = zones.First(z => z.ZoneId.Equals(selected.ZoneInfo.ZoneId));
        var inverted = new ZoneInfo
        {
            ZoneId = new ZoneId(Guid.NewGuid()),
            Type = ZoneType.InputInverted,
            SystemType = SystemZoneType.None,
            HeaderText = source.HeaderText + "_Inv",
            Mapped = Maybe.From(source.ZoneId)
        };
        // The mapping is set both ways, for example In1 maps to In1_Inv and In1_Inv back to In1.
        source.Mapped = Maybe.From(inverted.ZoneId);
        zones.Insert(zones.IndexOf(source) + 1, inverted);
        return Rebuild(data, zones);
    }

    internal static OperandTableDataSet AddZone(OperandTableDataSet data, ZoneInfo zone, int index)
    {
        var zones = data.ZoneInfos.ToList();
        // Clamp keeps the index in range: -1 becomes 0, and an index past the end appends.
        zones.Insert(Math.Clamp(index, 0, zones.Count), zone);
        return Rebuild(data, zones);
    }

    internal static Maybe<ZoneInfo> FindMappedZone(OperandTableDataSet data, ZoneValue selected)
    {
        // Returns Nothing when the selection has no mapping or its partner is no longer in the
        // set.
        if (selected.ZoneInfo.Mapped.HasNoValue) return Maybe.Nothing<ZoneInfo>();
        var mapped = data.ZoneInfos.FirstOrDefault(z => z.ZoneId.Equals(selected.ZoneInfo.Mapped.Value));
        return mapped is null ? Maybe.Nothing<ZoneInfo>() : Maybe.From(mapped);
    }

    internal static OperandTableDataSet RemoveZoneMapping(OperandTableDataSet data, ZoneId zoneId)
    {
        var zones = data.ZoneInfos.Select(ZoneInfo.Decouple).ToList();
        // Only the given zone loses its mapping; its partner still points back to it.
        foreach (var zone in zones.Where(z => z.ZoneId.Equals(zoneId)))
        {
            zone.Mapped = Maybe.Nothing<ZoneId>();
        }

        return Rebuild(data, zones);
    }

    internal static OperandTableDataSet RemoveZone(OperandTableDataSet data, ZoneValue selected) =>
        Rebuild(data, data.ZoneInfos.Where(z => !z.ZoneId.Equals(selected.ZoneInfo.ZoneId)).ToList());

    internal static OperandTableDataSet RemoveZoneIncludingMapped(OperandTableDataSet data, ZoneValue selected)
    {
        var mapped = FindMappedZone(data, selected);
        var withoutZone = RemoveZone(data, selected);
        // RemoveZone matches by zone id only, so a ZoneValue carrying just the partner's ZoneInfo
        // is enough to remove the partner.
        return mapped.HasValue ? RemoveZone(withoutZone, new ZoneValue { ZoneInfo = mapped.Value }) : withoutZone;
    }

    internal static OperandTableDataSet MoveLeft(OperandTableDataSet data, ZoneValue selected, int count) => Move(data, selected, -count);

    internal static OperandTableDataSet MoveRight(OperandTableDataSet data, ZoneValue selected, int count) => Move(data, selected, count);

    /// <summary>
    /// Moves the selected column by the given number of places, stopping at either end.
    /// </summary>
    private static OperandTableDataSet Move(OperandTableDataSet data, ZoneValue selected, int offset)
    {
        var zones = data.ZoneInfos.ToList();
        var index = zones.FindIndex(z => z.ZoneId.Equals(selected.ZoneInfo.ZoneId));
        // An unknown zone returns the input set unchanged.
        if (index < 0) return data;

        var zone = zones[index];
        zones.RemoveAt(index);
        // The clamp runs after RemoveAt. With 5 zones, moving index 3 by +4 gives 7, which is
        // clamped to 4, the last place.
        zones.Insert(Math.Clamp(index + offset, 0, zones.Count), zone);
        return Rebuild(data, zones);
    }

    private static OperandTableDataSet Rebuild(OperandTableDataSet data, List<ZoneInfo> zones)
    {
        var infos = zones.Select((zone, index) =>
        {
            var info = ZoneInfo.Decouple(zone);
            info.OperandMatrixIndex = index;
            return info;
        }).ToList();
        var entries = data.TableEntries.Select(entry =>
        {
            // Values are keyed by zone id, so they follow their zone to its new position. A new
            // zone has no entry and gets 0, and a removed zone's value is dropped.
            var values = entry.ZoneValues.ToDictionary(v => v.ZoneInfo.ZoneId, v => v.Value);
            return new OperandTableEntry
            {
                StepId = entry.StepId,
                Number = entry.Number,
                StepName = entry.StepName,
                InfoText = entry.InfoText,
                ZoneValues = new ObservableCollection<ZoneValue>(infos.Select(info => new ZoneValue
                {
                    ZoneInfo = info,
                    HeaderText = info.HeaderText,
                    Value = values.GetValueOrDefault(info.ZoneId)
                }))
            };
        }).ToList();
        return new OperandTableDataSet(entries, infos);
    }
}
