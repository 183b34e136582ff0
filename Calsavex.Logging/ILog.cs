namespace Calsavex.Logging;

/// <summary>
/// A logger for one source type; created by <see cref="Log.Create{T}"/>.
/// </summary>
public interface ILog
{
    void Debug(string message);

    void Info(string message);

    void Warning(string message);

    void Error(string message, Exception? exception = null);
}
