/*
 * Adds an IsEmpty check that compares a Guid with Guid.Empty.
 */
namespace Calsavex.Shared.Types.Extensions;

public static class GuidExtensions
{
    public static bool IsEmpty(this Guid guid)
    {
        return guid == Guid.Empty;
    }
}
