using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Shared.Types.Nothing;
using Calsavex.Shared.Types.Result;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Calsavex.Connectivity.Service;
public interface IRegisteredValueConnectionService {
    /// <summary>
    ///     If this value is set the service is conntected to this device
    /// </summary>
    DeviceId ConnectedDevice { get; }

    /// <summary>
    ///     Timestamp of the last ValueChanged event
    /// </summary>
    DateTimeOffset LastValueChange { get; }

    /// <summary>
    ///     Last action invoked by <see cref="WriteValue" /> or <see cref="WriteValues" />.
    /// </summary>
    string LastWriteAction { get; }

    /// <summary>
    ///     Last error message set by the methods Connect(), Reconnect(), WriteValue(), WriteValues().
    /// </summary>
    string LastError { get; }

    /// <summary>
    ///     Gets all the process values of type <see cref="IProcessValue" /> including their <see cref="IValueConnectionAddress" />  currently 
    ///     registered at the service
    /// </summary>
    /// <returns>Registered process values and their value connection address.</returns>
    public Dictionary<ProcessValueId, RegistrationEntry> RegistrationInfo { get; }

    /// <summary>
    ///     Restarts the service
    /// </summary>
    void Reconnect();

    /// <summary>
    ///     The amount of process values that are currently registered.
    /// </summary>
    int CountRegistrations { get; }

    /// <summary>
    ///     Checks if this instance has a registration with the id.
    /// </summary>
    /// <returns></returns>
    bool HasRegistration(ValuesConnectionRegistrationId id);

    /// <summary>
    ///     Takes a <see cref="ValuesConnectionRegistration"/> and tries to register all the 
    ///     process values to the connection.
    /// </summary>
    /// <param name="registration"></param>
    /// <returns></returns>
    void RegisterValues(ValuesConnectionRegistration registration);
    /// <summary>
    /// Removes every value added by that registration id.
    /// </summary>
    void UnRegisterValues(ValuesConnectionRegistrationId id);

    /// <summary>
    ///     Gets all the currently updated process data from the registrations.
    /// </summary>
    /// <returns></returns>
    Task<OperationResult<ValueInfo>> GetValues(ValuesConnectionRegistrationId id);
    /// <summary>
    ///     Gets all values regardless of the registration and in-deep values.
    /// </summary>
    /// <returns></returns>
    Task<OperationResult<ValueInfo>> GetAllValues();

    /// <summary>
    ///     <para>
    ///         Method can be called with TryWithConnect() macro.<br />
    ///         Sets values of requested process values (<see cref="Common.IProcessValue" />) by parsing Dictionary' string of the ADS
    ///         address with "." into arrays and gets PLC handles.
    ///     </para>
    /// </summary>
    /// <time>
    ///     Both the reading and the writing are done using synchronous ADS calls. [This] means for each variable the
    ///     client has to wait until the previous value is sent.
    /// </time>
    /// <remarks>
    ///     The same special base path is applied on this method
    /// </remarks>
    /// <seealso cref="IProcessDataHandler.WriteValue" />
    Task<OperationResult<Nothing>> WriteValues(List<IProcessValue> processValues);
    /// <summary>
    /// Single-value form of WriteValues; errors come back in the result and LastError, not as
    /// exceptions.
    /// </summary>
    Task<OperationResult<Nothing>> WriteValue(IProcessValue processValue);

    bool IsReady();

    bool IsConnectionActive();
}
