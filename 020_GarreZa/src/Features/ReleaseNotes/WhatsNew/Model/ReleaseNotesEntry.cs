using System.Windows.Media;

namespace GarreZa.Features.ReleaseNotes.WhatsNew.Model;

/// <summary>
/// A new feature shown on the "what's new" page.
/// </summary>
internal class ReleaseNotesEntry
{
    public ReleaseNotesId Id { get; init; }

    public string Title { get; init; } = string.Empty;

    public string Description { get; init; } = string.Empty;

    public ImageSource Image { get; init; }
}
