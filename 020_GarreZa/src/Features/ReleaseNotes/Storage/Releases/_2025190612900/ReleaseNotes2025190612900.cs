/*
 * Defines the seven What's New entries that ReleaseNotesHelper.Releases stores under version
 * 2025.19.9.12900. Unlike the 2025.12.9.11600 list, none of its Ids or resource keys repeat an
 * earlier entry, and every image comes from the 2025190612900 folder. Each entry is built the same
 * way: a fixed Guid, a title and description from ReleasesResource, and a BitmapImage from a pack
 * URI into the GarreZa assembly.
 */
using GarreZa.Features.ReleaseNotes.WhatsNew.Model;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace GarreZa.Features.ReleaseNotes.Storage.Releases._2025190612900;

/// <summary>
/// The list is created once, when the class is first used, which happens at the latest when the
/// ReleaseNotesHelper table is initialized.
/// </summary>
internal static class ReleaseNotes2025190612900
{
    /// <summary>
    /// Order is kept as written and handed out unchanged by GetReleaseNotes; the blank line between
    /// the third and fourth entries has no effect on the list.
    /// </summary>
    public static List<ReleaseNotesEntry> ReleaseNotes { get; } =
        [
            new()
            {
                // This HMI.png is a different resource from the HMI.png under 2025120911600,
                // because the folder in the pack URI differs; a wrong path in any of these URIs is
                // not caught at compile time.
                Id = new ReleaseNotesId(Guid.Parse("18f5415b-7ff7-4d1d-99fb-199f5acad871")),
                Title = ReleasesResource.ReleaseNotes2025190612900_HmiImprovements_Title,
                Description = ReleasesResource.ReleaseNotes2025190612900_HmiImprovements_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025190612900/Images/HMI.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("507e0b15-de14-4a55-9ba1-8c9f1bf84b8a")),
                Title = ReleasesResource.ReleaseNotes2025190612900_Net8_Title,
                Description = ReleasesResource.ReleaseNotes2025190612900_Net8_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025190612900/Images/net8.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("5d601e60-434c-449d-abbc-5c4238615f0d")),
                Title = ReleasesResource.ReleaseNotes2025190612900_ViewRedesign_Title,
                Description = ReleasesResource.ReleaseNotes2025190612900_ViewRedesign_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025190612900/Images/viewRedesign.png"))
            },

            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("672dba29-6751-451c-8024-a26add671d6e")),
                Title = ReleasesResource.ReleaseNotes2025190612900_AbsoluteJump_Title,
                Description = ReleasesResource.ReleaseNotes2025190612900_AbsoluteJump_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025190612900/Images/AbsoluteJump.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("35fe3383-e3fc-4fb7-bd2a-f3115f4220bf")),
                Title = ReleasesResource.ReleaseNotes2025190612900_DataRecord_Title,
                Description = ReleasesResource.ReleaseNotes2025190612900_DataRecord_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025190612900/Images/dataRecord.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("9285d0cb-9094-408a-a73d-71939c051429")),
                Title = ReleasesResource.ReleaseNotes2025190612900_Reporting_Title,
                Description = ReleasesResource.ReleaseNotes2025190612900_Reporting_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025190612900/Images/reporting.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("dca91c7c-0b69-48a2-af93-9f2bfbf86996")),
                Title = ReleasesResource.ReleaseNotes2025190612900_ImproveZoneHandling_Title,
                Description = ReleasesResource.ReleaseNotes2025190612900_ImproveZoneHandling_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025190612900/Images/improveZone.png"))
            }
        ];
}
