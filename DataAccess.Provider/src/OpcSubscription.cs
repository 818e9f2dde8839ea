/*
 * The constructor creates an inactive OPC DA subscription on the given server with a 1000 ms
 * update rate and a new GUID as its client handle. It starts with an empty concurrent item map
 * keyed by string.
 */
using System.Collections.Concurrent;
using Opc.Da;
using Server = Opc.Da.Server;

namespace DataAccess.Provider;

internal partial class OpcSubscription
{
	private OpcSubscription(string name, Server opcServer)
	{
		Name = name;
		OPCServer = opcServer;
		_subscriptedItems = new ConcurrentDictionary<string, OpcSubscriptionItem>();

		var subscriptionState = new SubscriptionState
		{
			Name = name,
			Active = false,
			UpdateRate = 1000,
			ClientHandle = Guid.NewGuid().ToString()
		};

		Subscription = OPCServer.CreateSubscription(subscriptionState);
	}
}
