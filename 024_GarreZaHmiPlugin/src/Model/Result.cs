namespace GarreZa.Hmi.Plugin.Model;

/// <summary>
/// Outcome of a plugin service call: failures come back here instead of as exceptions.
/// </summary>
public record Result<T>(bool IsSuccess, T? Value, string? Error = null);
