namespace Calsavex.Shared.Storage;

/// <summary>
/// Raised by storage handlers for any failure to load or store an item; the cause is the inner exception.
/// </summary>
public class StorageException : Exception
{
    public StorageException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
