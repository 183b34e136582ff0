using System.Collections.Generic;
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Nothing;
using GarreZa.Features.Output.Model;

namespace GarreZa.Features.Output.Service;

/// <summary>
/// Service handling errors and outputs
/// </summary>
internal interface IOutputService : IUIController
{
    /// <summary>
    /// Gets called when all errors were cleared
    /// </summary>
    Event<Nothing> ErrorsCleared { get; }

    /// <summary>
    /// Gets called when an error was appended
    /// </summary>
    Event<OutputError> ErrorAppended { get; }

    /// <summary>
    /// Gets called when an error was removed
    /// </summary>
    Event<OutputError> ErrorRemoved { get; }

    /// <summary>
    /// Gets called when the output was cleared
    /// </summary>
    Event<Nothing> OutputCleared { get; }

    /// <summary>
    /// Gets called when a message was appended
    /// </summary>
    Event<OutputViewEntry> MessageAppended { get; }

    /// <summary>
    /// Clears all output messages that are currently in the view
    /// </summary>
    void ClearOutput();


    /// <summary>
    /// Appends a output message to the current output message list
    /// </summary>
    /// <param name="entry"></param>
    void AppendOutputMessage(OutputViewEntry entry);

    /// <summary>
    /// Gets all current output messages
    /// </summary>
    /// <returns></returns>
    IEnumerable<OutputViewEntry> GetOutputs();


    /// <summary>
    /// Appends an error to the current list of errors
    /// </summary>
    /// <param name="error"></param>
    void AppendError(OutputError error);

    /// <summary>
    /// Removes an error from the list of current errors
    /// </summary>
    /// <param name="errorId"></param>
    /// <returns></returns>
    bool RemoveError(OutputErrorId errorId);

    /// <summary>
    /// Clears all errors from the current error list
    /// </summary>
    void ClearErrors();

    /// <summary>
    /// Gets all current errors
    /// </summary>
    /// <returns></returns>
    IEnumerable<OutputError> GetErrors();
}
