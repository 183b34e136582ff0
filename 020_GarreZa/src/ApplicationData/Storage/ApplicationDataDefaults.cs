/*
 * Parsed once, when the type initializes, into a fixed storage subtype id for application data.
 */
using Calsavex.Shared.Storage;

namespace GarreZa.ApplicationData.Storage;

internal static class ApplicationDataDefaults
{
    public static ItemStorageSubTypeId ApplicationDataStorageType { get; } = new(Guid.Parse("0b0b0f3e-5a43-4c1e-9d55-2f6b8a7e4c11"));
}
