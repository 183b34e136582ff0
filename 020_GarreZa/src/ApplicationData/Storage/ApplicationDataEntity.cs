/*
 * The stored form is keyed by its application data id, which also serves as its storage id.
 */
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;

namespace GarreZa.ApplicationData.Storage;

/// <summary>
/// Stored form of <see cref="ApplicationDataDto"/>.
/// </summary>
internal class ApplicationDataEntity : PropertyBasedEntity
{
    public ApplicationDataEntity()
    {
        // Every new entity starts at entity version 1.0.0, which is separate from its app version
        // strings.
        Version = "1.0.0";
    }

    public ApplicationDataId Id { get; set; }

    public string AppVersion { get; set; }

    public string LastInformedAppVersion { get; set; }

    public override IGuidBasedId InternalStorageId => Id;
}
