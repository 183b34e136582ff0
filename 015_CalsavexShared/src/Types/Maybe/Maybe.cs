using System.Diagnostics;

namespace Calsavex.Shared.Types.Maybe;

/// <summary>
/// Provides extensions to satisfy OnValue/OnNothing needs.
/// </summary>
public static class MaybeHandleResult
{
    /// <summary>
    /// Runs the action only when a value is present. It returns the same Maybe so calls can be
    /// chained.
    /// </summary>
    [DebuggerStepThrough]
    public static Maybe<TValue> OnHasValue<TValue>(
        this Maybe<TValue> maybe, Action<TValue> onHasValueFunc)
    {
        if (maybe.HasValue)
            onHasValueFunc(maybe.Value);

        return maybe;
    }
    
    [DebuggerStepThrough]
    public static Maybe<TValue> OnHasNothing<TValue>(
        this Maybe<TValue> maybe, Action<TValue> onHasValueFunc)
    {
        // The action receives default(TValue), because there is no value to pass.
        if (maybe.HasNoValue)
            onHasValueFunc(default!);

        return maybe;
    }
}

public struct Maybe
{
    /// <summary>
    /// Wraps an object that should be tested for <see langword="null"/>.
    /// If the obj is null a <see cref="Maybe{T}.Nothing"/> value is returned.
    /// </summary>
    [DebuggerStepThrough]
    public static Maybe<T> From<T>(T obj)
    {
        // Only null becomes empty. Any other value, including 0, is kept as present.
        return obj is null
            ? new Maybe<T>(MaybeStatus.Empty, default)
            : new Maybe<T>(MaybeStatus.HasValue, obj);
    }

    /// <summary>
    /// Wrapper for a value that's not present like <see langword="null"/>.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    [DebuggerStepThrough]
    public static Maybe<T> Nothing<T>() => Maybe<T>.Nothing;
}

public readonly struct Maybe<T> : IEquatable<Maybe<T>>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T _value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MaybeStatus _status;

    [DebuggerStepThrough]
    internal Maybe(MaybeStatus status, T value)
    {
        _value = value;
        _status = status;
    }

    /// <summary>
    /// Wrapper for a value that's not present like <see langword="null"/>.
    /// </summary>
    public static Maybe<T> Nothing => new(MaybeStatus.Empty, default);

    /// <summary>
    /// Gets the represented value.
    /// </summary>
    public T Value
    {
        [DebuggerStepThrough]
        get
        {
            // Reading Value on an empty Maybe throws, so check HasValue first.
            if (HasNoValue)
                throw new InvalidOperationException($"Maybe<{typeof(T)}> value is empty.");

            return _value;
        }
    }

    /// <summary>
    /// Gets whether this is a wrapper for the value.
    /// </summary>
    public bool HasValue
    {
        [DebuggerStepThrough]
        get => _status is MaybeStatus.HasValue;
    }

    /// <summary>
    /// Gets whether this is a wrapper for nothing.
    /// </summary>
    public bool HasNoValue
    {
        [DebuggerStepThrough]
        get => !HasValue;
    }

    /// <summary>
    /// Lets a plain T be passed where Maybe&lt;T&gt; is expected. Null converts to Nothing.
    /// </summary>
    [DebuggerStepThrough]
    public static implicit operator Maybe<T>(T value) =>
        value is null
            ? Nothing
            : new Maybe<T>(MaybeStatus.HasValue, value);

    [DebuggerStepThrough]
    public static bool operator ==(Maybe<T> maybe, T value)
    {
        // An empty Maybe never equals a raw value, not even null.
        if (maybe.HasNoValue) return false;

        return maybe.Value.Equals(value);
    }

    [DebuggerStepThrough]
    public static bool operator !=(Maybe<T> maybe, T value) => !(maybe == value);

    [DebuggerStepThrough]
    public static bool operator ==(Maybe<T> first, Maybe<T> second) => first.Equals(second);

    [DebuggerStepThrough]
    public static bool operator !=(Maybe<T> first, Maybe<T> second) => !(first == second);

    [DebuggerStepThrough]
    public override bool Equals(object? obj)
    {
        // A bare T is wrapped as present, so a Maybe equals its own unwrapped value. A null obj
        // matches neither pattern and gives false.
        return obj switch
        {
            T value => Equals(new Maybe<T>(MaybeStatus.HasValue, value)),
            Maybe<T> other => Equals(other),
            _ => false
        };
    }

    [DebuggerStepThrough]
    public bool Equals(Maybe<T> other)
    {
        // Two empty instances are always equal, whatever their stored field holds.
        if (HasNoValue && other.HasNoValue) return true;
        if (HasValue && other.HasValue)
        {
            return _value.Equals(other._value);
        }

        return false;
    }

    [DebuggerStepThrough]
    public override int GetHashCode()
        => EqualityComparer<T>.Default.GetHashCode(_value) * 397 ^ (int)_status;

    public override string ToString()
    {
        if (HasValue) return $"Maybe<{typeof(T)}>(value = {_value})";

        return $"Maybe.Nothing<{typeof(T)}>()";
    }
}
