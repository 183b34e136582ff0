/*
 * Maps registered process values onto OPC UA subscriptions and keeps a table of last known values
 * per id, leaving the handling of change notifications to a subclass. Register and UnRegister take
 * the semaphore, update the registration and value tables, and then grow or rebuild the
 * subscription list. New items first fill the last subscription up to
 * MonitoredItemsPerSubscription and overflow into newly created ones. Each monitored item carries
 * its process value id as Handle and routes notifications to MonitoredItem_Notification.
 * Unregistering removes the subscriptions from the session and re-adds the remaining values from
 * scratch.
 */
using System.Diagnostics;
using System.Linq;

using Calsavex.Connectivity.Common;
using Calsavex.Logging;

using Opc.Ua;
using Opc.Ua.Client;

namespace Calsavex.Connectivity.Plc.Opc;

internal abstract class OpcSubscriptionHandler
{
	private OpcUaSettings            _opcSettings;
	private List<ReferenceDescription> _allReferenceDescriptions;
	private List<Subscription>         _subscriptions;
	/// <summary>
	/// Created with a count of one, so only one Register or UnRegister call at a time changes the
	/// subscriptions and tables.
	/// </summary>
	private SemaphoreSlim _semaphore;

	protected readonly ILog _log = Log.Create<OpcSubscriptionHandler>();

	public Dictionary<ProcessValueId, IProcessValueInfo> RegisteredProcessValues { get; } = new();
	/// <summary>
	/// Holds one DataValue per id. Entries are created empty at registration, and GetValues hands
	/// out this same dictionary instance.
	/// </summary>
	private Dictionary<ProcessValueId, DataValue>        _lastValues                   = new();

	public OpcSubscriptionHandler(OpcUaSettings settings)
	{
		_subscriptions = new List<Subscription>();
		_allReferenceDescriptions = new List<ReferenceDescription>();
		_opcSettings = settings;
		_semaphore = new SemaphoreSlim(1);
	}

	/// <summary>
	/// Removes the current subscriptions from the session and clears the list, so the following
	/// AddToSubscriptions starts with a new subscription and packs the given values from nothing.
	/// </summary>
	protected void ReinitSubscriptions(
		ISession             session,
		params IProcessValueInfo[] processValues
	)
	{
		session.RemoveSubscriptions(_subscriptions);
		_subscriptions.Clear();
		AddToSubscriptions(session, processValues);
	}

	private List<MonitoredItem> GetAllMonitoredItems(List<Subscription> subscriptions)
	{
		var result = new List<MonitoredItem>();
		foreach (Subscription subscription in subscriptions)
		{
			result.AddRange(subscription.MonitoredItems);
		}

		return result;
	}

	/// <summary>
	/// Each pass fills the current subscription and applies the changes to the server. With a limit
	/// of 100, a last subscription holding 80 items and 250 new items, 20 go into it, then new
	/// subscriptions take 100, 100 and 30.
	/// </summary>
	private void AddToSubscriptions(
		ISession             session,
		params IProcessValueInfo[] monitoredItems
	)
	{
		var subscription = GetLastSubscription(session, _opcSettings);

		while (true)
		{
			monitoredItems = FillUpSubscriptionWithItems(
				subscription,
				_opcSettings.MonitoredItemsPerSubscription,
				monitoredItems
			);
			subscription.ApplyChanges();

			if (monitoredItems.Length == 0)
			{
				break;
			}

			subscription = RegisterNewSubscription(session, _opcSettings);
			_subscriptions.Add(subscription);
		}
	}

	/// <summary>
	/// Adds as many items as still fit and returns the rest. With a limit of 100, 80 items present
	/// and 50 given, 20 are added and 30 are returned; with 10 given, all fit and an empty array
	/// comes back.
	/// </summary>
	private IProcessValueInfo[] FillUpSubscriptionWithItems(
		Subscription subscription,
		int          maxItemsPerDescription,
		params IProcessValueInfo[] monitoredItems
	)
	{
		var countMonitoredItems = subscription.MonitoredItems.Count();
		var maxFittingItemSize  = maxItemsPerDescription - countMonitoredItems;
		var max                 = monitoredItems.Length;
		var offset              = 0;
		var length              = max - offset;
		if (maxFittingItemSize < length)
		{
			length = maxFittingItemSize;
		}

		subscription.AddItems(
			CreateMonitoredItems(subscription, SubArray(monitoredItems, offset, length))
		);
		offset += length;
		return offset < max ? SubArray(monitoredItems, offset, max - offset) : Array.Empty<IProcessValueInfo>();
	}

	private IEnumerable<MonitoredItem> CreateMonitoredItems(
		Subscription        subscription,
		IProcessValueInfo[] processValueInfos
	)
	{
		var result = new List<MonitoredItem>();

		foreach (var processValueInfo in processValueInfos)
		{
			var monitoredItem = GetMonitoringItem(processValueInfo, _opcSettings.BaseNamespaceIndex, subscription);
			result.Add(monitoredItem);
		}

		return result;
	}


	/// <summary>
	/// Skip and Take stop at the array end, so an offset past the end or an overlong length yields
	/// a shorter or empty array instead of throwing.
	/// </summary>
	public static T[] SubArray<T>(T[] array, int offset, int length)
	{
		return array.Skip(offset).Take(length).ToArray();
	}

	/// <summary>
	/// Creates and records the first subscription when none exist, so the caller always gets a
	/// subscription to fill.
	/// </summary>
	private Subscription GetLastSubscription(
		ISession        session,
		OpcUaSettings settings
	)
	{
		if (!_subscriptions.Any())
		{
			var newSubscription = RegisterNewSubscription(session, settings);
			session.AddSubscription(newSubscription);
			_subscriptions.Add(newSubscription);
		}

		return _subscriptions.Last();
	}

	/// <summary>
	/// Starts from the session's default subscription settings and publishes at UpdateRate. Create
	/// runs so that the subscription exists on the server before items are added.
	/// </summary>
	private static Subscription RegisterNewSubscription(
		global::Opc.Ua.Client.ISession session,
		OpcUaSettings  settings
	)
	{
		var subscription = new Subscription(session.DefaultSubscription);
		subscription.PublishingEnabled = true;
		subscription.PublishingInterval = settings.UpdateRate;
		session.AddSubscription(subscription);
		subscription.Create();
		return subscription;
	}

	/// <summary>
	/// Each id gets its empty value entry before its single-item registration. A duplicate id
	/// throws from that registration, after the earlier ids in the array have already been
	/// registered.
	/// </summary>
	public void Register(ISession session, IProcessValueInfo[] processValueInfos)
	{
		ArgumentNullException.ThrowIfNull(processValueInfos);
		foreach (var processValueInfo in processValueInfos)
		{
			AddInitValue(processValueInfo);
			Register(session, processValueInfo);
		}
	}

	public void Register(ISession session, IProcessValueInfo processValueInfo)
	{
		ArgumentNullException.ThrowIfNull(processValueInfo);

		// A second registration of the same id throws instead of adding another monitored item for
		// it.
		if (RegisteredProcessValues.ContainsKey(processValueInfo.Id))
		{
			throw new ArgumentException(
				$"{nameof(IProcessValue)} with id {processValueInfo.Id} is already registered"
			);
		}

		try
		{
			_semaphore.Wait();

			AddInitValue(processValueInfo);
			AddToSubscriptions(session, processValueInfo);
			RegisteredProcessValues.Add(processValueInfo.Id, processValueInfo);
			_log.Debug("Register IProcessValueInfo");
		}
		finally
		{
			_semaphore.Release();
		}
	}

	public void UnRegister(ISession session, IProcessValueInfo processValueInfo)
	{
		ArgumentNullException.ThrowIfNull(processValueInfo);

		try
		{
			_semaphore.Wait();

			if (RegisteredProcessValues.ContainsKey(processValueInfo.Id))
			{
				RegisteredProcessValues.Remove(processValueInfo.Id);
				_lastValues.Remove(processValueInfo.Id);
				// Rebuilds the subscriptions from the remaining registrations, so removing one
				// value re-creates every monitored item.
				ReinitSubscriptions(session, RegisteredProcessValues.Values.ToArray());
				_log.Debug("UnRegister IProcessValueInfo");
			}
		}
		finally
		{
			_semaphore.Release();
		}
	}

	public void UnRegister(ISession session, IProcessValueInfo[] processValueInfos)
	{
		ArgumentNullException.ThrowIfNull(processValueInfos);

		try
		{
			_semaphore.Wait();

			foreach (var processValueInfo in processValueInfos)
			{
				if (RegisteredProcessValues.ContainsKey(processValueInfo.Id))
				{
					RegisteredProcessValues.Remove(processValueInfo.Id);
					_lastValues.Remove(processValueInfo.Id);
				}
			}

			// The rebuild runs once for the whole array, even when none of the ids was registered.
			ReinitSubscriptions(session, RegisteredProcessValues.Values.ToArray());
			_log.Debug($"UnRegister {nameof(IProcessValueInfo)}'s (count {processValueInfos.Length})");
		}
		finally
		{
			_semaphore.Release();
		}
	}

	/// <summary>
	/// An empty DataValue marks an id with no value yet. An existing entry is kept as it is.
	/// </summary>
	private void AddInitValue(IProcessValueInfo processValueInfo)
	{
		if (!_lastValues.ContainsKey(processValueInfo.Id))
		{
			var notAccessibleValue = new DataValue();
			_lastValues.Add(processValueInfo.Id, notAccessibleValue);
		}
	}

	private MonitoredItem GetMonitoringItem(
		IProcessValueInfo processValueInfo,
		ushort     namespaceIndex,
		Subscription subscription
	)
	{
		// A missing path becomes an empty string identifier in the configured namespace.
		var fullPath = processValueInfo.Address.FullPath ?? "";
		NodeId? nodeId = null;

		nodeId = new NodeId(
			fullPath,
			namespaceIndex
		);

		// Sampling follows UpdateRate, and a QueueSize of 0 with DiscardOldest keeps only the
		// newest sample for each item.
		var monitoredItem = new MonitoredItem(subscription.DefaultItem)
		{
			MonitoringMode      = MonitoringMode.Reporting,
			DisplayName         = processValueInfo.Address.FullPath,
			StartNodeId         = nodeId,
			AttributeId         = Attributes.Value,
			SamplingInterval    = _opcSettings.UpdateRate,
			QueueSize           = 0,
			DiscardOldest       = true,
		};
		monitoredItem.Notification += MonitoredItem_Notification;
		// The handle lets the notification handler tell which process value an item belongs to.
		monitoredItem.Handle = processValueInfo.Id;

		return monitoredItem;
	}

	internal Dictionary<ProcessValueId, DataValue> GetValues()
	{
		return _lastValues;
	}

	/// <summary>
	/// True when the value table and the registration table hold the same number of ids.
	/// </summary>
	internal bool IsReady()
	{
		return _lastValues.Count == RegisteredProcessValues.Count;
	}

	internal abstract void MonitoredItem_Notification(MonitoredItem monitoredItem,
		MonitoredItemNotificationEventArgs e);

	internal DateTimeOffset LastNotification { get; private set; } = DateTimeOffset.MinValue;

	/// <summary>
	/// Disposes each subscription but leaves the list and tables unchanged.
	/// </summary>
	public void Dispose()
	{
		foreach (var subscription in _subscriptions)
		{
			subscription.Dispose();
		}
	}
}
