using System;
using System.Collections.Immutable;
using System.Threading.Tasks;
using Calsavex.Connectivity;
using Calsavex.Connectivity.Service;
using GarreZa.Hmi.Server.ProcessValue.Services;

namespace GarreZa.Hmi.Server.ProcessValue
{
	/// <summary>
	/// Disposable, so registrations and the interval callback live only as long as the handler.
	/// </summary>
	public interface IProcessValuesHandler : IDisposable
	{
		/// <summary>
		///     Registers the for process value changed.
		/// </summary>
		/// <param name="registration">The registration for callbacks.</param>
		/// <param name="registrationService"></param>
		void Register(ValuesConnectionRegistration registration, IProcessValuePollingService registrationService);

		/// <summary>
		///     Unregisters the for process value changed.
		/// </summary>
		/// <param name="registration">The registration for callbacks.</param>
		/// <param name="registrationService"></param>
		void Unregister(ValuesConnectionRegistration registration, IProcessValuePollingService registrationService);

		/// <summary>
		/// Pair each call with UnregisterOnIntervalElapsed for the same service.
		/// </summary>
		public void RegisterOnIntervalElapsed(IProcessValuePollingService registrationService);

		public void UnregisterOnIntervalElapsed(IProcessValuePollingService registrationService);

		/// <summary>
		/// Takes one async callback run when a registered polling interval elapses.
		/// </summary>
		public void SetIntervalElapsedCallback(Func<Task> task);
	}
}
