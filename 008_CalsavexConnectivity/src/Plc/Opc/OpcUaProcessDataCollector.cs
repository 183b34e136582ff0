/*
 * Exposes an OPC UA connection as a process data collector. Connect creates the session through
 * the session handler, and registration, reading and writing all go through that session.
 * Registered values are watched by the value observer, and the GetProcessValue(s) calls answer
 * from its cached last values instead of reading the server. A bad keep-alive starts a single
 * reconnect handler, and its completion swaps in the reconnected session. Connect must run before
 * any call that uses the session; Disconnect tears down the observer, the reconnect handler and
 * then the session.
 */
using Calsavex.Connectivity.Common;

using Opc.Ua;
using Opc.Ua.Client;
using Calsavex.Logging;
using ApplicationConfiguration = Opc.Ua.ApplicationConfiguration;
using ReferenceDescriptionCollection = Opc.Ua.ReferenceDescriptionCollection;

using WriteValue = Opc.Ua.WriteValue;
using Calsavex.Shared.Id;

namespace Calsavex.Connectivity.Plc.Opc;

internal class OpcUaProcessDataCollector : IProcessDataCollector
{
	private SessionReconnectHandler? _sessionReconnectHandler;

	private ISession            _session;
	private OpcUaSettings _opcSettings;

	private OpcSessionHandler  _opcSessionHandler;
	private OpcValueObserver _valueObserver;
	private OpcNodeBrowser   _nodeBrowser;

	public DateTimeOffset LastValueChange => _valueObserver.LastNotification;

	public Dictionary<ProcessValueId, IProcessValueInfo> RegisteredProcessValues =>
		_valueObserver.RegisteredProcessValues;

	/// <summary>
	/// Uses _session, which only Init assigns, so Connect has to have run first.
	/// </summary>
	public void Register(IProcessValueInfo processValueInfo)
	{
		ArgumentNullException.ThrowIfNull(processValueInfo);
		_valueObserver.Register(_session, processValueInfo);
	}

	public void Register(params IProcessValueInfo[] processValueInfos)
	{
		_valueObserver.Register(_session, processValueInfos);
	}

	public void UnRegister(IProcessValueInfo processValueInfo)
	{
		_valueObserver.UnRegister(_session, processValueInfo);
	}

	public void UnRegister(params IProcessValueInfo[] processValueInfos)
	{
		_valueObserver.UnRegister(_session, processValueInfos);
	}

	public bool IsRegistered(IProcessValueInfo processValueInfo)
	{
		return _valueObserver.RegisteredProcessValues.ContainsKey(processValueInfo.Id);
	}

	public Task<ConnectionResult> Connect()
	{
		return Init();
	}

	/// <summary>
	/// The KeepAlive handler is attached right after the session is created so that later
	/// communication errors start a reconnect. Failures from CreateSession surface as exceptions,
	/// since the result is always Ok.
	/// </summary>
	internal async Task<ConnectionResult> Init()
	{
		_session = await _opcSessionHandler.CreateSession();
		_session.KeepAlive += SessionKeepAlive;
		return new Common.ConnectionResult
		{
			Response = ConnectionResponse.Ok
		};
	}

	public OpcUaProcessDataCollector(OpcUaSettings settings)
	{
		ArgumentNullException.ThrowIfNull(settings);

		// Each instance gets a new random id, which is also handed to the session handler.
		Id = new ProcessDataControllerId(Guid.NewGuid());
		_opcSettings = settings;

		_opcSessionHandler = new OpcSessionHandler(
			_opcSettings,
			Id
		);

		_valueObserver = new OpcValueObserver(_opcSettings);
		_nodeBrowser = new OpcNodeBrowser();
	}

	/// <summary>
	/// These overloads only collect ids for the private GetProcessValues, and their tasks are
	/// already complete when returned.
	/// </summary>
	Task<Dictionary<ProcessValueId, IProcessValue>> IProcessDataCollector.GetProcessValues(
		IProcessValueInfo[] infos)
	{
		var ids = new List<ProcessValueId>();
		foreach (var info in infos)
		{
			ids.Add(info.Id);
		}

		return Task.FromResult(GetProcessValues(ids));
	}

	Task<Dictionary<ProcessValueId, IProcessValue>> IProcessDataCollector.GetProcessValues(
		List<ProcessValueId> ids)
	{
		return Task.FromResult(GetProcessValues(ids));
	}

	Task<Dictionary<ProcessValueId, IProcessValue>> IProcessDataCollector.GetProcessValues(
		List<IProcessValueInfo> processValueInfos)
	{
		var ids = new List<ProcessValueId>();
		foreach (var info in processValueInfos)
		{
			ids.Add(info.Id);
		}

		return Task.FromResult(GetProcessValues(ids));
	}

	Task<IProcessValue> IProcessDataCollector.GetProcessValue(IProcessValueInfo info)
	{
		var registeredProcessValues = _valueObserver.RegisteredProcessValues;

		if (!registeredProcessValues.ContainsKey(info.Id))
		{
			throw new ArgumentException(
				"Cannot create process value from non registered item." + "" +
				"Please register IProcessValueInfo first."
			);
		}

		return Task.FromResult(CreateProcessValue(registeredProcessValues[info.Id]));
	}

	/// <summary>
	/// Throws at the first unregistered id and returns nothing, and an id listed twice throws from
	/// Dictionary.Add.
	/// </summary>
	private Dictionary<ProcessValueId, IProcessValue> GetProcessValues(List<ProcessValueId> ids)
	{
		var processValues = new Dictionary<ProcessValueId, IProcessValue>();
		var registeredProcessValues = _valueObserver.RegisteredProcessValues;

		foreach (var id in ids)
		{
			if (!registeredProcessValues.ContainsKey(id))
			{
				throw new ArgumentException(
					"Cannot create process value from non registered item." + "" +
					"Please register IProcessValueInfo first."
				);
			}

			var processvalue = CreateProcessValue(registeredProcessValues[id]);
			processValues.Add(id, processvalue);
		}

		return processValues;
	}

	private IProcessValue CreateProcessValue(IProcessValueInfo info)
	{
		// Reads the observer's cached DataValue, which is the empty entry created at registration
		// until something replaces it.
		var value = _valueObserver.GetValues()[info.Id];

		return new OpcProcessValue
		{
			Value = value.Value,
			ValueInfo = info
		};
	}

	/// <summary>
	/// Writes run one after another on the calling thread, and a failing write throws and leaves
	/// the later values unwritten.
	/// </summary>
	Task IProcessDataCollector.SetProcessValues(List<IProcessValue> processValues)
	{
		foreach (var processValue in processValues)
		{
			WriteValue(processValue);
		}

		return Task.CompletedTask;
	}

	public ProcessDataControllerId Id { get; }

	/// <summary>
	/// Event handler called when the session signals good, bad, or empty keep alive.
	/// </summary>
	/// <param name="session">The session object</param>
	/// <param name="e">The event arguments</param>
	private void SessionKeepAlive(ISession session, KeepAliveEventArgs e)
	{
		// check for events from discarded sessions.
		if (e.Status != null && ServiceResult.IsNotGood(e.Status))
		{
			// reconnect to the server if a potentially recoverable communications errors are observed.
			if (_sessionReconnectHandler == null)
			{
				// cannot create a new session since we don't have a complete discovery url.
				_sessionReconnectHandler = new SessionReconnectHandler(false);
				// Retries with a period of 10 000 ms (10 * 1000) until the handler calls
				// ClientReconnectComplete.
				_sessionReconnectHandler.BeginReconnect(
					session,
					10 * 1000,
					ClientReconnectComplete
				);
			}
		}
	}

	/// <summary>
	/// Called when a reconnect operation completes.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
	private void ClientReconnectComplete(object sender, EventArgs e)
	{
		// ignore callbacks from discarded objects.
		if (!ReferenceEquals(sender, _sessionReconnectHandler))
		{
			return;
		}

		// Takes over the reconnected session and drops the handler, so a later bad keep-alive can
		// start a new reconnect.
		_session = _sessionReconnectHandler.Session;
		_sessionReconnectHandler.Dispose();
		_sessionReconnectHandler = null;
	}

	internal ReferenceDescriptionCollection BrowseAllNodes()
	{
		return _nodeBrowser.BrowseAllNodes(_session);
	}

	/// <summary>
	/// Reads a value from the OPC-Server
	/// </summary>
	/// <param name="processValueInfo"></param>
	public object? ReadValue(IProcessValueInfo processValueInfo)
	{
		return OpcUaHelper.Read(_session, _opcSettings, processValueInfo);
	}

	public void WriteValue(IProcessValue processValue)
	{
		OpcUaHelper.Write(_session, _opcSettings, processValue);
	}

	/// <summary>
	/// The observer's subscriptions are disposed before the session they belong to is closed.
	/// </summary>
	public Task Disconnect()
	{
		_valueObserver.Dispose();

		_sessionReconnectHandler?.Dispose();
		_sessionReconnectHandler = null;

		// CloseSession runs only while connected, while Close and Dispose run in either case.
		if (_session != null)
		{
			_session.KeepAlive -= SessionKeepAlive;
			if (_session.Connected)
			{
				_session.CloseSession(null, true);
			}
			_session.Close();
			_session.Dispose();

			_session = null;
		}

		return Task.CompletedTask;
	}

	/// <summary>
	/// Needs a session object, which exists only after Connect and before Disconnect.
	/// </summary>
	public bool IsReady()
	{
		return _session.Connected && _valueObserver.IsReady();
	}

	public bool IsAlive()
	{
		return _session.Connected;
	}
}
