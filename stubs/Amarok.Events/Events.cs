// Small working replacement for the Amarok.Events library (not served): an event source that
// raises values to its subscribers, and the event handle that consumers subscribe to.
namespace Amarok.Events;

/// <summary>
/// The subscribe side of an <see cref="EventSource{T}"/>.
/// </summary>
public sealed class Event<T>
{
    private readonly EventSource<T> _source;

    internal Event(EventSource<T> source)
    {
        _source = source;
    }

    /// <summary>
    /// Calls <paramref name="action"/> for every value raised until the returned subscription is disposed.
    /// </summary>
    public IDisposable Subscribe(Action<T> action) => _source.Add(action);
}

/// <summary>
/// Raises values to the subscribers of its <see cref="Event"/>.
/// </summary>
public sealed class EventSource<T> : IDisposable
{
    private readonly object _lock = new();
    private List<Action<T>> _subscribers = new();
    private bool _disposed;

    public EventSource()
    {
        Event = new Event<T>(this);
    }

    public Event<T> Event { get; }

    public bool IsDisposed => _disposed;

    public int NumberOfSubscriptions
    {
        get { lock (_lock) { return _subscribers.Count; } }
    }

    /// <summary>
    /// Calls every subscriber with <paramref name="value"/>; returns false when there was none.
    /// </summary>
    public bool Invoke(T value)
    {
        List<Action<T>> subscribers;
        lock (_lock)
        {
            subscribers = _subscribers;
        }
        foreach (var subscriber in subscribers)
        {
            subscriber(value);
        }
        return subscribers.Count > 0;
    }

    public void Dispose()
    {
        lock (_lock)
        {
            _disposed = true;
            _subscribers = new();
        }
    }

    internal IDisposable Add(Action<T> action)
    {
        lock (_lock)
        {
            if (!_disposed)
            {
                _subscribers = new List<Action<T>>(_subscribers) { action };
            }
        }
        return new Subscription(this, action);
    }

    private void Remove(Action<T> action)
    {
        lock (_lock)
        {
            var subscribers = new List<Action<T>>(_subscribers);
            subscribers.Remove(action);
            _subscribers = subscribers;
        }
    }

    private sealed class Subscription(EventSource<T> source, Action<T> action) : IDisposable
    {
        private bool _disposed;

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                source.Remove(action);
            }
        }
    }
}
