/*
 * Holds output messages and errors in two lists under one lock and raises the matching event after
 * each change, so the output view can follow along. Each mutator updates its list inside the lock,
 * then invokes its event after releasing it. Readers get copies of a list, so they can enumerate
 * while other threads keep appending.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Nothing;
using GarreZa.Features.Output.Model;

namespace GarreZa.Features.Output.Service;

/// <summary>
/// Holds the output messages and errors of the studio and tells the output view about each change.
/// </summary>
internal class OutputService : IOutputService, IUIController
{
    /// <summary>
    /// One lock guards both lists; every read and write of either list goes through it.
    /// </summary>
    private readonly object _lock = new();
    private readonly List<OutputViewEntry> _outputs = new();
    private readonly List<OutputError> _errors = new();
    private readonly EventSource<Nothing> _errorsCleared = new();
    private readonly EventSource<OutputError> _errorAppended = new();
    private readonly EventSource<OutputError> _errorRemoved = new();
    private readonly EventSource<Nothing> _outputCleared = new();
    private readonly EventSource<OutputViewEntry> _messageAppended = new();

    public Event<Nothing> ErrorsCleared => _errorsCleared.Event;
    public Event<OutputError> ErrorAppended => _errorAppended.Event;
    public Event<OutputError> ErrorRemoved => _errorRemoved.Event;
    public Event<Nothing> OutputCleared => _outputCleared.Event;
    public Event<OutputViewEntry> MessageAppended => _messageAppended.Event;

    public void ClearOutput()
    {
        lock (_lock) _outputs.Clear();
        // The event fires after the lock is released, so handlers run without blocking other
        // threads that append or read.
        _outputCleared.Invoke(Nothing.Instance());
    }

    public void AppendOutputMessage(OutputViewEntry entry)
    {
        lock (_lock) _outputs.Add(entry);
        _messageAppended.Invoke(entry);
    }

    public IEnumerable<OutputViewEntry> GetOutputs()
    {
        lock (_lock) return _outputs.ToList();
    }

    public void AppendError(OutputError error)
    {
        lock (_lock) _errors.Add(error);
        _errorAppended.Invoke(error);
    }

    public bool RemoveError(OutputErrorId errorId)
    {
        OutputError? error;
        lock (_lock)
        {
            // Only the first error with a matching id is removed. When none matches, the method
            // returns false and raises no event.
            error = _errors.FirstOrDefault(e => e.Id == errorId);
            if (error is null) return false;
            _errors.Remove(error);
        }
        _errorRemoved.Invoke(error);
        return true;
    }

    public void ClearErrors()
    {
        lock (_lock) _errors.Clear();
        _errorsCleared.Invoke(Nothing.Instance());
    }

    public IEnumerable<OutputError> GetErrors()
    {
        lock (_lock) return _errors.ToList();
    }
}
