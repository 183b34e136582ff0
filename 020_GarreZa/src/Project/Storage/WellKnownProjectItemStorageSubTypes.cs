/*
 * Holds the fixed storage subtype id for license information kept in files.
 */
using Calsavex.Shared.Storage;
using System;

namespace GarreZa.Project.Storage;

internal static class WellKnownProjectItemStorageSubTypes
{
    public static ItemStorageSubTypeId FileLicenseInformation { get; } = new ItemStorageSubTypeId(Guid.Parse("33788425-86c4-4f43-995a-9920fc23e037")); 
}
