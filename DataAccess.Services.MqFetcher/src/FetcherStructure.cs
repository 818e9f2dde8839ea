/*
 * Builds a group tree from a DAAgent. FetchAsync registers a root GetGroupsRequest, sends it and
 * waits up to five seconds for the matching GroupsReceived reply. The first group in that reply
 * becomes the root FetcherGroup, which fetches its own subgroups. GetVariables and GetBindings
 * then join what each group returns, and GetStructure reads the root.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZENBERA.Agent;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Structure;

namespace DataAccess.Services.MqFetcher
{
  public sealed class FetcherStructure
  {
    public List<FetcherGroup> Groups { get; private set; }

    internal ConcurrentDictionary<GetGroupsRequest, Object> GetGroupsRequests { get; private set; }

    private DAAgent _agent;
    private GetGroupsRequest _getGroupsRequest;

    public FetcherStructure(DAAgent agent)
    {
      _agent = agent;
      Groups = new List<FetcherGroup>();
      GetGroupsRequests = new ConcurrentDictionary<GetGroupsRequest, object>();
    }

    public async Task FetchAsync()
    {
      var cancellation = new CancellationTokenSource();

      EventHandler<GetGroupsRequest> handler = null;
      handler = async (sender, e) =>
      {
        // Only a reply whose Request array is empty counts as the root reply, and any other event
        // leaves the handler subscribed.
        if (e == null || e.Request == null || e.Request.Length != 0)
          return;

        // Unsubscribing first stops a second root reply from adding another root group.
        _agent.GroupsReceived -= handler;

        if (e.Groups != null && e.Groups.Length > 0)
        {
          // Only Groups[0] is used, and its items come from Variables[0] when the reply carries
          // variables.
          var group = new FetcherGroup(e.Groups[0], _agent, null, this, true);
          Groups.Add(group);
          if (e.ResponseWithVariables && e.Variables != null)
            for (int j = 0; j < e.Variables[0].Length; j++)
              group.AddItem(e.Variables[0][j]);

          if (group.HasGroups)
          {
            await group.FetchAsync();
          }

          // Remove request from fetcher structure
          object request;
          while (!GetGroupsRequests.TryRemove(_getGroupsRequest, out request)) ;
        }

        // Cancelling ends the delay in FetchAsync early, even when no groups came back. Because
        // the subgroup fetch is awaited first, a fetch longer than 5000 ms lets FetchAsync return
        // before it finishes.
        cancellation.Cancel();
      };

      // The empty Request array is what the handler matches on.
      _getGroupsRequest = new GetGroupsRequest
      {
        Request = new String[0],
        ResponseWithVariables = true
      };

      while (!GetGroupsRequests.TryAdd(_getGroupsRequest, null)) ;

      // Subscribing before sending means a fast reply is not missed.
      _agent.GroupsReceived += handler;

      try
      {
        await _agent.GetGroupsAsync(_getGroupsRequest);
      }
      catch
      {
        // If sending fails, the subscription and the registered request are undone before the
        // exception is rethrown.
        _agent.GroupsReceived -= handler;
        object removed;
        GetGroupsRequests.TryRemove(_getGroupsRequest, out removed);
        throw;
      }

      try
      {
        // Cancellation throws here, and the catch turns it into a normal return.
        await Task.Delay(TimeSpan.FromMilliseconds(5000), cancellation.Token);
      }
      catch
      {
        // ignored
      }

      // This covers the timeout case, and removing a handler that is already gone has no effect.
      _agent.GroupsReceived -= handler;
    }

    public List<FetcherItem> GetVariables()
    {
      var variables = new List<FetcherItem>();

      foreach (var group in Groups)
      {
        variables.AddRange(group.GetVariables());
      }

      return variables;
    }

    public List<String> GetBindings()
    {
      var bindings = new List<String>();

      foreach (var group in Groups)
      {
        bindings.AddRange(group.GetBindings());
      }

      return bindings;
    }

    public DAAgentGroup GetStructure()
    {
      // Returns null when no reply built a root group.
      return Groups.FirstOrDefault()?.GetGroup();
    }
  }
}
