/*
 * Appends log lines to one file a day, named by local date. Create returns a FileLog that stamps
 * each line with the type's name. Every level, and the static Error, goes through Write, which
 * formats the line and then creates the folder and appends inside one lock.
 */
namespace Calsavex.Logging;

/// <summary>
/// Writes log lines to one file a day in <see cref="LogFolderPath"/>
/// (by default %AppData%\&lt;entry assembly&gt;\Logging), the folder that diagnostic packages collect.
/// </summary>
public static class Log
{
    /// <summary>
    /// Serializes appends from the threads of this process, so lines from concurrent writers are
    /// not mixed.
    /// </summary>
    private static readonly object LockObject = new();

    /// <summary>
    /// Read on every write, so a new path takes effect from the next line.
    /// </summary>
    public static string LogFolderPath { get; set; } = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "Calsavex",
        "Logging");

    public static ILog Create<T>() => Create(typeof(T));

    public static ILog Create(Type type) => new FileLog(type.Name);

    public static void Error(string message, Exception? exception = null) => Write("ERROR", nameof(Log), message, exception);

    internal static void Write(string level, string source, string message, Exception? exception)
    {
        var line = $"{DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss.fff zzz} [{level}] {source}: {message}";
        if (exception != null)
        {
            line += Environment.NewLine + exception;
        }
        try
        {
            lock (LockObject)
            {
                // Recreates the folder if it was removed in the meantime; an existing folder is
                // left as it is.
                Directory.CreateDirectory(LogFolderPath);
                File.AppendAllText(Path.Combine(LogFolderPath, $"{DateTime.Now:yyyy-MM-dd}.log"), line + Environment.NewLine);
            }
        }
        catch (IOException)
        {
            // A log line that cannot be written must not break the caller.
        }
        catch (UnauthorizedAccessException)
        {
        }
    }

    private sealed class FileLog(string source) : ILog
    {
        public void Debug(string message) => Write("DEBUG", source, message, null);

        public void Info(string message) => Write("INFO", source, message, null);

        public void Warning(string message) => Write("WARN", source, message, null);

        public void Error(string message, Exception? exception = null) => Write("ERROR", source, message, exception);
    }
}
