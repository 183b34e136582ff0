/*
 * Declares a shared list of value registrations with add and remove, an Init step, a single-value
 * write and an internal OnPollingComplete event that carries RegistrationEventArgs.
 */
using Calsavex.Connectivity.Service;

namespace GarreZa.Hmi.Server.ProcessValue.Services;

public interface IRegistrationService
{
    List<ValuesConnectionRegistration> Registrations { get; }
    void AddRegistration(ValuesConnectionRegistration registration);
    void RemoveRegistration(ValuesConnectionRegistration registration);
    void Init();
    internal event EventHandler<RegistrationEventArgs> OnPollingComplete;
    void WriteValue(Calsavex.Connectivity.Common.IProcessValue value);
 }
