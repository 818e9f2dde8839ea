/*
 * Connects tag bindings to an OPC Data Access server through two background workers. A reader
 * polls subscribed items on a fixed interval and pushes the values into bindings and trend
 * storage. A writer collects queued values and sends them in batches, pausing 100 ms between
 * cycles. OpcProvider is the public facade: it filters bindings, hands them to the reader or
 * writer, and queues deferred actions that ResolveVariables runs in order. Each worker gets an
 * OpcSubscription from a static registry keyed by server and subscription name, and cancels it
 * when its loop ends, which removes it from the registry.
 */
using System.Collections.Concurrent;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.Extensions;
using DataAccess.Interfaces;
using Opc;
using Opc.Da;
using System.Diagnostics;
using DataAccess.VariableDescriptor;
using Trainer.Trend.Storage;
using AmbientContext = Trainer.Trend.Storage.AmbientContext;
using Shared.Worker;
using Server = Opc.Da.Server;

namespace DataAccess.Provider;

public class OpcProvider : IDataAccessProvider
{
	/// <summary>
	/// Set by the public constructor or by a derived constructor; every member dereferences both,
	/// so they must be assigned before anything else is called.
	/// </summary>
	internal OpcReader _reader;
	internal OpcWriter _writer;

	private int _readInterval = 1000;
	public bool IsStarted
	{
		get { return _reader.IsStarted && _writer.IsStarted; }
	}
	public bool IsReadStarted
	{
		get { return _reader.IsStarted; }
	}
	public bool IsWriteStarted
	{
		get { return _writer.IsStarted; }
	}
	public long ElapsedTimeOfReadProcessInMs
	{
		get { return _reader.ElapsedTimeOfReadProcessInMs; }
	}

	public int ReadInterval
	{
		get => _readInterval;
		set
		{
			// Bounds are inclusive, so 100 and 5000 are accepted and 99 throws. The value is only
			// copied when the reader starts, so changing it while running has no effect until the
			// next Start or StartRead.
			if (value < 100 || value > 5000)
			{
				throw new InvalidOperationException("ReadInterval must be from 100 to 5000 ms");
			}
			
			_readInterval = value;
		}
	}

	/// <summary>
	/// Deferred actions queued by Inject; ResolveVariables runs them first-in first-out, and Stop
	/// discards them without running them.
	/// </summary>
	private ConcurrentQueue<Action> _injectsQueue = new ConcurrentQueue<Action>();

	internal OpcProvider()
	{
	}

	public OpcProvider(Server opcServer)
	{
		if (opcServer == null)
		{
			throw new ArgumentNullException(nameof(opcServer));
		}

		_reader = new OpcReader(opcServer);
		_writer = new OpcWriter(opcServer);
	}

	public void AddReadBinding(TagBinding binding)
	{
		// Null or unlicensed bindings are dropped silently rather than rejected.
		if (binding == null || !binding.IsLicensed)
		{
			return;
		}
		
		_reader.AddBinding(binding);
	}
	public void AddWriteBinding(TagBinding binding)
	{
		if (binding == null || !binding.IsLicensed)
		{
			return;
		}

		_writer.AddBinding(binding);
	}
	public void AddReadBinding(string source)
	{
		// Source strings that GetBinding cannot resolve are ignored.
		TagBinding? binding = source.GetBinding();
		
		if (binding != null)
		{
			AddReadBinding(binding);
		}
	}
	public void AddWriteBinding(string source)
	{
		TagBinding? binding = source.GetBinding();

		if (binding != null)
		{
			AddWriteBinding(binding);
		}
	}

	public IEnumerable<TagBinding> GetReadBindings()
	{
		// Returns the live value view of the reader's dictionary, which is keyed by source.
		return _reader.Bindings.Values;
	}

	public void ResolveVariables()
	{
		// Each action is removed before it runs, so an action that calls Inject adds work that
		// this same loop then runs.
		while (_injectsQueue.TryDequeue(out Action? inject))
		{
			inject.Invoke();
		}
	}
	public IDataAccessProvider Start()
	{
		// The reader starts first, using the interval as it stands at this moment.
		_reader.Start(ReadInterval);
		_writer.Start();
		
		return this;
	}
	public IDataAccessProvider StartWrite()
	{
		_writer.Start();
		
		return this;
	}
	public void StartRead()
	{
		_reader.Start(ReadInterval);
	}

	public IDataAccessProvider Inject(Action? inject)
	{
		if (inject != null)
		{
			_injectsQueue.Enqueue(inject);
		}
		
		return this;
	}
	public void Stop()
	{
		while (_injectsQueue.TryDequeue(out Action? inject));

		// Pending injections are emptied first so none carry over into a later Start; then both
		// workers are stopped.
		_reader.Stop();
		_writer.Stop();
	}
	public void Write(TagBinding binding, IComparable value)
	{
		// The writer ignores bindings that were never passed to AddWriteBinding.
		if (binding != null)
		{
			_writer.Write(binding, value);
		}
	}
	public void Write(string source, IComparable value)
	{
		TagBinding? binding = source.GetBinding();

		if (binding != null)
		{
			Write(binding, value);
		}
	}
}

/// <summary>
/// Polling worker: each run subscribes every binding source, attaches descriptors, then reads in a
/// loop until cancelled.
/// </summary>
internal class OpcReader : CommonWorker
{	
	/// <summary>
	/// Keyed by TagBinding.Source. Read subscribes only the keys present when it begins, so
	/// bindings added later are not read until the worker starts again.
	/// </summary>
	public Dictionary<string, TagBinding> Bindings { get; set; } = new Dictionary<string, TagBinding>();
	public Server OPCServer { get; private set; }
	public long ElapsedTimeOfReadProcessInMs { get; private set; }
	public bool IsSupportedTrends { get; set; }

	private Stopwatch _stopWatch = new Stopwatch();
	private int _readInterval = 1000;
	/// <summary>
	/// Also the key into the shared subscription registry; derived readers overwrite it so they get
	/// a subscription separate from this class's.
	/// </summary>
	protected string _subscriptionName = String.Empty;

	public OpcReader(Server server)
	{
		OPCServer = server;
		IsSupportedTrends = true;
		_subscriptionName = "OpcReader_" + OPCServer.Name;
	}

	public void AddBinding(TagBinding binding)
	{
		// A duplicate source keeps the first binding.
		if (!Bindings.ContainsKey(binding.Source))
		{
			Bindings.Add(binding.Source, binding);
		}
	}

	public void Start(int readInterval)
	{
		if (readInterval < 100 || readInterval > 5000)
		{
			throw new ArgumentException("readInterval must be from 100 to 5000 ms");
		}
		
		_readInterval = readInterval;
		
		// Read is handed to the worker base as the loop body.
		Start(Read);
	}

	private void Read(CancellationToken cancellationToken)
	{
		//Make item descriptor
		Item[] opcItems = Bindings.Keys.Select(opcSource => OpcSubscription.GetDescribeOpcItem(opcSource)).ToArray();
		
		//Create subscription and add items
		OpcSubscription? subscription = null;
		
		// A failure here is logged and ends the run without reading anything.
		try
		{
			subscription = OpcSubscription.GetSubscription(_subscriptionName, OPCServer);
			subscription.AddReadItems(opcItems);
		}
		catch (Exception ex)
		{
			Trace.TraceError($"{_subscriptionName}: failed to create read subscription: {ex}");
		}

		if (subscription == null)
		{
			return;
		}

		//Attach variable descriptors
		foreach (string opcSource in Bindings.Keys)
		{
			TagBinding binding = Bindings[opcSource];
			OpcSubscriptionItem item = subscription.GetSubscriptionItem(binding.Source);

			// Only items the subscription knows get a descriptor, which carries the server handle
			// and requested type.
			if (item != null)
			{
				binding.Descriptor = new OpcDescriptor(item.OpcItem.ServerHandle, item.OpcItem.ReqType);
			}
		}

		//Read items
		while (!cancellationToken.IsCancellationRequested)
		{
			// Elapsed time covers the read and event dispatch but not the sleep, so the real
			// period is this time plus the interval; for example, 40 ms of work at 1000 ms gives
			// about 1040 ms.
			_stopWatch.Restart();

			try
			{
				var results = subscription.Read();

				foreach (ItemValueResult opcVariable in results)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						break;
					}

					// Null or non-comparable values are skipped for both the binding and the
					// trend.
					if (opcVariable.Value is IComparable comparableValue)
					{
						if (Bindings.ContainsKey(opcVariable.ItemName))
						{
							// Values are stored without raising events here; the second pass
							// raises them, so handlers see every binding already updated for this
							// cycle.
							Bindings[opcVariable.ItemName].SetValueWithoutEventValueReadedInvoke(comparableValue);
						}

						// Every comparable result is stored as a trend sample under its item name
						// with local time, whether or not a binding matched it.
						if (IsSupportedTrends)
						{
							TrendSampleItem trendSampleItem = new TrendSampleItem
							{
								Time = DateTime.Now,
								Value = opcVariable.Value
							};

							AmbientContext.TrendStorageContext.Storage.Add(opcVariable.ItemName, trendSampleItem);
						}
					}
				}

				foreach (TagBinding tagBinding in Bindings.Values)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						break;
					}
					
					// Raised for every binding, including ones whose value did not arrive in this
					// cycle.
					tagBinding.ForceValueReadedInvoke();
				}
			}
			catch (Exception ex)
			{
				// A failed cycle is logged, and the loop carries on after the usual sleep.
				Trace.TraceError($"{_subscriptionName}: read cycle failed: {ex}");
				
			}

			_stopWatch.Stop();
			ElapsedTimeOfReadProcessInMs = _stopWatch.ElapsedMilliseconds;

			if (cancellationToken.IsCancellationRequested)
			{
				break;
			}

			Thread.Sleep(_readInterval);
		}
		
		// Cancelling also removes this subscription from the shared registry.
		subscription.Cancel();
	}
}

internal partial class OpcSubscription
{
	public string Name { get; private set; }
	public ISubscription? Subscription { get; private set; }
	public Server OPCServer { get; private set; }

	/// <summary>
	/// Items keyed by item name, holding the server handle, type and per-item read, write and
	/// success flags.
	/// </summary>
	private ConcurrentDictionary<string, OpcSubscriptionItem> _subscriptedItems;
	/// <summary>
	/// Rebuilt by each AddReadItems call; Read sends exactly this array.
	/// </summary>
	private Item[] _succededReadSubscriptedItems;
	private Item[] _failedReadSubscriptedItems;

	public IEnumerable<Item> FailedItems
	{
		get { return _failedReadSubscriptedItems.ToArray(); }
	}

	public OpcSubscriptionItem? GetSubscriptionItem(string source)
	{
		_subscriptedItems.TryGetValue(source, out OpcSubscriptionItem item);

		return item;
	}

	/// <summary>
	/// Shared across all instances: one subscription per server and name, so callers asking with
	/// the same name share one object until Cancel removes it.
	/// </summary>
	private static ConcurrentDictionary<Server, ConcurrentDictionary<string, OpcSubscription>> _subscriptions =
		new();

	public static OpcSubscription GetSubscription(string subscriptionName, Server opcServer)
	{
		return _subscriptions.GetOrAdd(
			opcServer,
			server => new ConcurrentDictionary<string, OpcSubscription>()).GetOrAdd(subscriptionName,
			name => new OpcSubscription(name, opcServer));
	}
	
	public void AddReadItems(Item[] opcItems)
	{
		var newItems = new List<Item>();

		foreach (Item opcItem in opcItems)
		{
			// Names already stored reuse their handle and type instead of being added to the
			// server again; such an item becomes readable only if its original add succeeded.
			if (_subscriptedItems.TryGetValue(opcItem.ItemName, out OpcSubscriptionItem? existingItem))
			{
				opcItem.ServerHandle = existingItem.OpcItem.ServerHandle;
				opcItem.ReqType = existingItem.OpcItem.ReqType;
				
				if (existingItem.IsSucceededSubscription)
				{
					existingItem.IsReadable = true;
				}
			}
			else
			{
				newItems.Add(opcItem);
			}
		}

		if (Subscription != null)
		{
			// Results are matched to requests by index, so result i belongs to newItems[i].
			ItemResult[] itemResults = Subscription.AddItems(newItems.ToArray());
		
			for (int i = 0; i < newItems.Count; i++)
			{
				newItems[i].ServerHandle = itemResults[i].ServerHandle;
				newItems[i].ReqType = itemResults[i].ReqType;

				var subscribedItem = new OpcSubscriptionItem(newItems[i])
				{
					IsSucceededSubscription = itemResults[i].ResultID.Succeeded(),
					IsFailedSubscription = itemResults[i].ResultID.Failed(),
					IsReadable = true
				};

				_subscriptedItems.TryAdd(subscribedItem.OpcItem.ItemName, subscribedItem);
			}
		}

		// Recomputed over all stored items, not just this batch, so an item first added for
		// writing becomes readable only after it is requested here.
		_succededReadSubscriptedItems = _subscriptedItems.Values
			.Where(s => s.IsReadable && s.IsSucceededSubscription)
			.Select(s => s.OpcItem).ToArray();
		_failedReadSubscriptedItems = _subscriptedItems.Values
			.Where(s => s.IsFailedSubscription)
			.Select(s => s.OpcItem).ToArray();
	}

	public ItemValue[] AddWriteItems(List<ItemValue> opcValues)
	{
		var newItems = new List<Item>();
		
		foreach (ItemValue opcValue in opcValues)
		{
			// Only names not yet stored are added to the server.
			if (!_subscriptedItems.ContainsKey(opcValue.ItemName))
			{
				var	opcItem = GetDescribeOpcItem(opcValue.ItemName);
				
				newItems.Add(opcItem);
			}
		}
		
		if (Subscription != null)
		{
			ItemResult[] itemResults = Subscription.AddItems(newItems.ToArray());
		
			for (int i = 0; i < newItems.Count; i++)
			{
				newItems[i].ServerHandle = itemResults[i].ServerHandle;
				newItems[i].ReqType = itemResults[i].ReqType;

				var subscribedItem = new OpcSubscriptionItem(newItems[i])
				{
					IsSucceededSubscription = itemResults[i].ResultID.Succeeded(),
					IsFailedSubscription = itemResults[i].ResultID.Failed(),
					IsWritable = true
				};

				_subscriptedItems.TryAdd(subscribedItem.OpcItem.ItemName, subscribedItem);
			}
		}
		
		var newWriteOpcValues = new List<ItemValue>();
		
		foreach (ItemValue opcValue in opcValues)
		{
			// Every requested value, new or old, takes the stored server handle; values whose item
			// failed to subscribe are left out of the returned array and so are never written.
			if (_subscriptedItems.TryGetValue(opcValue.ItemName, out OpcSubscriptionItem? subscribedItem))
			{
				opcValue.ServerHandle = subscribedItem.OpcItem.ServerHandle;

				if (subscribedItem.IsSucceededSubscription)
				{
					subscribedItem.IsWritable = true;
					
					newWriteOpcValues.Add(opcValue);
				}
			}
		}

		return newWriteOpcValues.ToArray();

	}

	public void Cancel()
	{
		// Errors from the server during cancel are swallowed, and the registry entry is removed
		// even when no server subscription was held.
		if (Subscription != null && OPCServer != null)
		{
			try
			{
				OPCServer.CancelSubscription(Subscription);
			}
			catch
			{
			}

			Subscription = null;
		}
		
		if (_subscriptions.TryGetValue(OPCServer, out var serverSubscriptions))
		{
			serverSubscriptions.TryRemove(Name, out var _);
		}
	}

	public ItemValueResult[] Read()
	{
		// With no readable items the server is not called and an empty array is returned.
		if (Subscription != null && _succededReadSubscriptedItems != null && _succededReadSubscriptedItems.Length > 0)
		{
			return Subscription.Read(_succededReadSubscriptedItems);
		}

		return Array.Empty<ItemValueResult>();
	}
	public void Write(ItemValue? item)
	{
		if (item != null)
		{
			Subscription.Write(new [] { item });
		}
	}

	public void Write(ItemValue[] items)
	{
		// Null or empty batches are skipped, so an idle writer cycle sends nothing.
		if (items != null && items.Length > 0)
		{
			Subscription.Write(items);
		}
	}
	
	public static Item GetDescribeOpcItem(string opcSource)
	{
		// The client handle is the source string, and the sampling rate is fixed at 1000 ms
		// whatever the reader interval is.
		var opcItem = new Item(new ItemIdentifier(opcSource))
		{
			SamplingRate = 1000,
			ClientHandle = opcSource
		};

		return opcItem;
	}
	public static ItemValue GetValueOpcItem(string opcSource, object value)
	{
		var opcItem = new ItemValue(new ItemIdentifier(opcSource))
		{
			Value = value
		};

		return opcItem;
	}
}

internal class OpcSubscriptionItem
{
	public Item OpcItem { get; private set; }
	public bool IsReadable { get; set; }
	public bool IsWritable { get; set; }
	public bool IsSucceededSubscription { get; set; }
	public bool IsFailedSubscription { get; set; }

	public OpcSubscriptionItem(Item opcItem)
	{
		OpcItem = opcItem ?? throw new ArgumentNullException("OPCSubscriptionItem opcItem argument is null");
	}
}

/// <summary>
/// Queues values from callers and flushes them in batches from its worker loop.
/// </summary>
internal class OpcWriter : CommonWorker
{
	public List<TagBinding> Bindings { get; set; } = new List<TagBinding>();
	public Server OPCServer { get; private set; }

	private int _writeInterval = 100;
	/// <summary>
	/// BlockingCollection defaults to a queue, so values drain in the order they were written, and
	/// repeated writes to one tag within a cycle are all sent.
	/// </summary>
	private BlockingCollection<ItemValue> _writeItems = new BlockingCollection<ItemValue>();
	protected string _subscriptionName = String.Empty;

	public OpcWriter(Server server)
	{
		OPCServer = server;
		_subscriptionName = "OpcWriter_" + OPCServer.Name;
	}

	public void AddBinding(TagBinding binding)
	{
		// No duplicate check; Write only tests membership, using the binding's own equality.
		Bindings.Add(binding);
	}
	
	public void Write(TagBinding binding, object value)
	{
		if (!Bindings.Contains(binding))
		{
			return;
		}
		
		_writeItems.Add(OpcSubscription.GetValueOpcItem(binding.Source, value));
	}

	public void Start()
	{
		Start(Write);
	}

	private void Write(CancellationToken cancellationToken)
	{
		//Create subscription and add items
		OpcSubscription? subscription = null;
		
		try
		{
			subscription = OpcSubscription.GetSubscription(_subscriptionName, OPCServer);
		}
		catch (Exception ex)
		{
			Trace.TraceError($"{_subscriptionName}: failed to create write subscription: {ex}");
		}

		if (subscription == null)
		{
			return;
		}
		
		//Write items
		while (!cancellationToken.IsCancellationRequested)
		{
			try
			{
				var valuesToWrite = new List<ItemValue>();
				
				// TryTake does not block, so an empty queue yields an empty batch.
				while (_writeItems.TryTake(out ItemValue? item))
				{
					valuesToWrite.Add(item);
				}

				// If subscribing or writing throws, the values already taken from the queue are
				// not put back.
				var itemValues = subscription.AddWriteItems(valuesToWrite);

				subscription.Write(itemValues);
			}
			catch (Exception ex)
			{
				Trace.TraceError($"{_subscriptionName}: write cycle failed, values were not written: {ex}");
				
			}
			
			if (cancellationToken.IsCancellationRequested)
			{
				break;
			}

			Thread.Sleep(_writeInterval);
		}
		
		subscription.Cancel();
	}
}
