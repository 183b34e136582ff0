/*
 * Checks that each zone interlock points only at zones that still exist in the zone collection. It
 * returns one issue for each interlock that names a missing zone.
 */
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Validation;

internal class MxicValidator
{
    internal static List<ProjectValidationIssue> Validate(
        ZoneInterlockCollectionDto interlockCollection,
        ZoneCollectionDto zoneCollection)
    {
        var issues = new List<ProjectValidationIssue>();
        // Zones are indexed by id for the membership test; ToDictionary throws if two zones share
        // an id.
        var zoneLookup = zoneCollection.Zones.ToDictionary(z => z.Id);

        foreach (var interlock in interlockCollection.Interlocks)
        {
            Maybe<Issue> error = ValidateInterlockZoneReference(interlock, zoneLookup);
            if (error.HasValue)
            {
                // The issue is converted against the whole interlock collection, not the single
                // interlock.
                issues.Add(IssueConverter.Convert(interlockCollection, error.Value));
            }
        }

        return issues;
    }

    private static Maybe<Issue> ValidateInterlockZoneReference(
        ZoneInterlockDto interlock,
        Dictionary<ZoneId, ZoneDto> zoneLookup)
    {
        foreach (var value in interlock.Values)
        {
            // The first missing target ends the scan, so an interlock with several missing zones
            // still yields only one issue.
            if (!zoneLookup.ContainsKey(value.TargetZone))
            {
                return Issue.Error(
                    WellKnownProjectIssueIds.IssueInterlockReferencesDeletedZone,
                    $"Interlock references a zone that no longer exists.");
            }
        }

        return Maybe.Nothing<Issue>();
    }
}
