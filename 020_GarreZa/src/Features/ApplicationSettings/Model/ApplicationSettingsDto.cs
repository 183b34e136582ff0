/*
 * Immutable record of the application's settings that storage code handles through IStorageDto,
 * with a fixed display name and a typed id.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using GarreZaStyling.Service;
using System;
using GarreZa.Features.ApplicationSettings.Model.Storage;

namespace GarreZa.Features.ApplicationSettings.Model;

internal record ApplicationSettingsDto : IStorageDto
{
    public string Name => "Application Settings";

    /// <summary>
    /// The explicit implementation gives IDto callers the same typed Id, seen as IGuidBasedId.
    /// </summary>
    IGuidBasedId IDto.Id => Id;

    /// <summary>
    /// default! only silences nullable warnings, so this and the string paths stay null unless an
    /// initializer sets them.
    /// </summary>
    public ApplicationSettingsId Id { get; init; } = default!;
    
    public string GenerationPathHmi { get; init; } = default!;
    public string GenerationPathCodeGeneration { get; init; } = default!;
    public bool OpenExplorerAfterGenerationPlc { get; init; } = false;
    public bool OpenExplorerAfterGenerationHmi { get; init; } = false;
    
    public Theme Theme { get; init; }
    
    public ApplicationLanguage StudioLanguage { get; init; }
    
    public Guid SelectedHmiThemeId { get; init; }
    
    public bool GenerateHmiWeb { get; init; }
    public bool GenerateHmiDesktop { get; init; }
    public bool GenerateHmiMobile { get; init; }
    public bool RunHmiAfterGeneration { get; init; }
    
    public string ProjectsPath { get; init; } = default!;

    /// <summary>
    /// Unlike the init-only properties, code in the same assembly can change this after
    /// construction.
    /// </summary>
    public bool ShowPreviewFeatures { get; internal set; } = false;
}
