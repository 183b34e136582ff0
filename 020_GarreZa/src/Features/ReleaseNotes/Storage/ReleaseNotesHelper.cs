/*
 * Maps release versions to lists of What's New entries and picks the list for a given version. The
 * Releases table holds the static lists of the per-release classes, including
 * ReleaseNotes20256111000 below, and three of its versions share that one list instance.
 * GetReleaseNotes returns the list of an exactly matching version and otherwise falls back to one
 * fixed entry of the table, so every version gets some list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using GarreZa.Features.ReleaseNotes.Storage.Releases;
using GarreZa.Features.ReleaseNotes.Storage.Releases._2025120911600;
using GarreZa.Features.ReleaseNotes.Storage.Releases._2025190612900;
using GarreZa.Features.ReleaseNotes.WhatsNew.Model;

namespace GarreZa.Features.ReleaseNotes.Storage;

/// <summary>
/// The only state is the Releases table, so every call with the same version gets the same list
/// object back.
/// </summary>
internal static class ReleaseNotesHelper
{
    /// <summary>
    /// Keys compare on all four Version parts, so a caller must pass build and revision exactly as
    /// written here; readonly fixes only the field's reference, and the dictionary's contents can
    /// still be changed at runtime.
    /// </summary>
    public static readonly Dictionary<Version, List<ReleaseNotesEntry>> Releases = new()
    {
        { new Version(2025, 7, 7, 11700), ReleaseNotes20256111000.ReleaseNotes },
        { new Version(2025, 7, 8, 11800), ReleaseNotes20256111000.ReleaseNotes },
        { new Version(2025, 7, 11, 12900), ReleaseNotes20256111000.ReleaseNotes },
        { new Version(2025, 12, 9, 11600), ReleaseNotes2025120911600.ReleaseNotes },
        { new Version(2025, 19, 9, 12900), ReleaseNotes2025190612900.ReleaseNotes }
    };

    /// <summary>
    /// Hands out the stored list instance itself, not a copy, so entry order and objects are
    /// exactly those written in the release classes.
    /// </summary>
    public static IEnumerable<ReleaseNotesEntry> GetReleaseNotes ( Version version )
    {
        // Exact match only: new Version(2025, 7, 7) has Revision -1 and so is not equal to the key
        // new Version(2025, 7, 7, 11700). A null version makes ContainsKey throw
        // ArgumentNullException.
        if ( Releases.ContainsKey(version) ) return Releases[version];

        // Any unmatched version gets the Value of the pair the dictionary enumerates last, not the
        // pair with the highest Version, and LastOrDefault walks the whole table on each call to
        // find it.
        return Releases.LastOrDefault().Value;
    }
}

/// <summary>
/// Notes for the keys 2025.7.7.11700, 2025.7.8.11800 and 2025.7.11.12900; the list and its
/// BitmapImage objects are created once, when the class is first used.
/// </summary>
internal static class ReleaseNotes20256111000
{
    /// <summary>
    /// Each entry pairs a fixed Id with a title and description from ReleasesResource and an image
    /// loaded from a pack URI that points into the GarreZa assembly's resources.
    /// </summary>
    public static List<ReleaseNotesEntry> ReleaseNotes { get; } =
        [
            new()
            {
                // The Id follows the feature, not the release: the same Guid, resource keys and
                // image path reappear in ReleaseNotes2025120911600, so changing one copy makes the
                // two entries stop sharing an Id.
                Id = new ReleaseNotesId(Guid.Parse("aac83307-95b7-4f66-91b8-3fb06ddbd434")),
                Title = ReleasesResource.ReleaseNotes20256111000_FunctionEditor_Title,
                Description = ReleasesResource.ReleaseNotes20256111000_FunctionEditor_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/20256111000/Images/functioneditor.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("468af0b6-4aea-49d4-bae0-0ccce0154ce0")),
                Title = ReleasesResource.ReleaseNotes20256111000_LibraryProject_Title,
                Description = ReleasesResource.ReleaseNotes20256111000_LibraryProject_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/20256111000/Images/libraryproject.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("a73a3891-ff37-4730-9db2-39987f679d4f")),
                Title = ReleasesResource.ReleaseNotes20256111000_ErrorList_Title,
                Description = ReleasesResource.ReleaseNotes20256111000_ErrorList_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/20256111000/Images/errorlist.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("e39227ea-fe1f-45ab-86db-23371045b08d")),
                Title = ReleasesResource.ReleaseNotes20256111000_Cmz_Title,
                Description = ReleasesResource.ReleaseNotes20256111000_Cmz_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/20256111000/Images/cmz.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("0b476059-93dc-4b96-a3f5-3c4d2b2bb433")),
                Title = ReleasesResource.ReleaseNotes20256111000_Parameter_Title,
                Description = ReleasesResource.ReleaseNotes20256111000_Parameter_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/20256111000/Images/parameter.png"))
            }
        ];
}
