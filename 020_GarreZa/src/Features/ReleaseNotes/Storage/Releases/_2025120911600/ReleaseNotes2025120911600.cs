/*
 * Defines the What's New entries that ReleaseNotesHelper serves for version 2025.12.9.11600. Of
 * its twelve entries, five repeat the Id, resource keys and image path of an entry in
 * ReleaseNotes20256111000 (library project, function editor, error list, Cmz, parameter), and the
 * other seven are new, with images under the 2025120911600 folder. The repeated entries are
 * separate objects with their own BitmapImage instances, so editing one list never changes the
 * other, and a text change to a shared resource key shows up in both releases.
 */
using GarreZa.Features.ReleaseNotes.WhatsNew.Model;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace GarreZa.Features.ReleaseNotes.Storage.Releases._2025120911600;

/// <summary>
/// The list is built when this class is first used, at the latest while ReleaseNotesHelper.Releases
/// is initialized, since that table reads this property; it is built once and reused afterwards.
/// </summary>
internal static class ReleaseNotes2025120911600
{
    /// <summary>
    /// Entries keep the order written here, and GetReleaseNotes passes the list on unchanged, so
    /// this order is the order any consumer enumerates; the library project entry comes before the
    /// function editor, the reverse of the ReleaseNotes20256111000 list, and the three older
    /// carry-overs at the end also follow their earlier order.
    /// </summary>
    public static List<ReleaseNotesEntry> ReleaseNotes { get; } =
        [
            new()
            {
                // Same Guid as the library project entry in ReleaseNotes20256111000, and its image
                // path still points into the 20256111000 folder, so both releases load the same
                // image resource; a new entry needs a freshly generated Guid instead of a copied
                // one.
                Id = new ReleaseNotesId(Guid.Parse("468af0b6-4aea-49d4-bae0-0ccce0154ce0")),
                Title = ReleasesResource.ReleaseNotes20256111000_LibraryProject_Title,
                Description = ReleasesResource.ReleaseNotes20256111000_LibraryProject_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/20256111000/Images/libraryproject.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("aac83307-95b7-4f66-91b8-3fb06ddbd434")),
                Title = ReleasesResource.ReleaseNotes20256111000_FunctionEditor_Title,
                Description = ReleasesResource.ReleaseNotes20256111000_FunctionEditor_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/20256111000/Images/functioneditor.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("987b971e-531e-4c8e-a24a-a89a893c538f")),
                Title = ReleasesResource.ReleaseNotes2025120911600_FunctionComposition_Title,
                Description = ReleasesResource.ReleaseNotes2025120911600_FunctionComposition_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025120911600/Images/FunctionComposition.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("c135dfbf-5597-4f4b-ac2d-6ab4a5dd1c7c")),
                Title = ReleasesResource.ReleaseNotes2025120911600_FunctionLite_Title,
                Description = ReleasesResource.ReleaseNotes2025120911600_FunctionLite_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025120911600/Images/FunctionLite.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("0cdbb4ba-575e-4b1d-9eed-abbaf65aa7d5")),
                Title = ReleasesResource.ReleaseNotes2025120911600_Struct_Title,
                Description = ReleasesResource.ReleaseNotes2025120911600_Struct_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025120911600/Images/FunctionStructs.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("ae0071cb-72a5-46f4-9a3a-f66bde4048bf")),
                Title = ReleasesResource.ReleaseNotes2025120911600_FunctionInterface_Title,
                Description = ReleasesResource.ReleaseNotes2025120911600_FunctionInterface_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025120911600/Images/FunctionInterface.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("ac056200-2eca-4b68-8c57-d79066abf944")),
                Title = ReleasesResource.ReleaseNotes2025120911600_HmiRedesign_Title,
                Description = ReleasesResource.ReleaseNotes2025120911600_HmiRedesign_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025120911600/Images/HMI.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("62ee2258-4861-4481-9577-4ab195d6a233")),
                Title = ReleasesResource.ReleaseNotes2025120911600_NewLogicLayer_Title,
                Description = ReleasesResource.ReleaseNotes2025120911600_NewLogicLayer_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025120911600/Images/NewLogicLayer.png"))
            },
            new()
            {
                Id = new ReleaseNotesId(Guid.Parse("0af52c32-a4da-4c66-82d6-531d16c19f38")),
                Title = ReleasesResource.ReleaseNotes2025120911600_Documentation_Title,
                Description = ReleasesResource.ReleaseNotes2025120911600_Documentation_Description,
                Image = new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Features/ReleaseNotes/Storage/Releases/2025120911600/Images/DocumentationFeature.png"))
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
