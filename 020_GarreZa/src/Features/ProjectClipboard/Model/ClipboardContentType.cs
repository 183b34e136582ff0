using Calsavex.Serializing.Json;

namespace GarreZa.Features.ProjectClipboard.Model;

/// <summary>
/// All available types of content in the clipboard
/// </summary>
[SerializeAsJsonValue]
internal enum ClipboardContentType
{
    /// <summary>
    /// Empty is zero, so a default clipboard content means nothing was copied.
    /// </summary>
    Empty = 0,
    Parameters = 1000,
    Cmz = 2000,
    ContextMenueInfo = 3000,
    ProcessValueConnections=4000
}
