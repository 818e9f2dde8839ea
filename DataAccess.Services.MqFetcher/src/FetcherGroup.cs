/*
 * Builds a tree of groups and items by asking the agent for the children of this group's path.
 * FetchAsync records its request in the shared structure, listens on the agent's GroupsReceived
 * event, sends the request, then waits up to five seconds or until a matching reply has been
 * handled. GetVariables, GetBindings and GetGroup then walk the finished tree, own items before
 * subgroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZENBERA.Agent;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Structure;

namespace DataAccess.Services.MqFetcher
{
  public sealed class FetcherGroup : FetcherBaseItem
  {
    public List<FetcherGroup> Groups { get; private set; }
    public List<FetcherItem> Items { get; private set; }
    public bool HasGroups { get; private set; }

    private DAAgent _agent;
    private String[] _path;
    private GetGroupsRequest _getGroupsRequest;

    public FetcherGroup(String name, DAAgent agent, FetcherGroup owner, FetcherStructure fetcherStructure, Boolean hasGroups) : base(name, owner, fetcherStructure)
    {
      _agent = agent;
      HasGroups = hasGroups;

      Groups = new List<FetcherGroup>();
      Items = new List<FetcherItem>();

      // The path is computed once here, so later changes to Name or Owner do not change which
      // replies match.
      _path = GetPath().ToArray();
    }

    public async Task FetchAsync()
    {
      var cancellation = new CancellationTokenSource();

      EventHandler<GetGroupsRequest> handler = null;
      // Replies for all paths arrive on one event, so the handler ignores other paths and
      // unsubscribes on the first match.
      handler = async (sender, e) =>
      {
        if (e == null || e.Request == null || !e.Request.SequenceEqual(_path))
          return;

        _agent.GroupsReceived -= handler;

        if (e != null &&
            e.Groups != null &&
            e.Request != null &&
            e.HasGroups != null &&
            e.Request.SequenceEqual(_path))
        {
          // Stops at the shorter of the two arrays, so names without a matching flag are skipped.
          for (int i = 0; i < e.Groups.Length && i < e.HasGroups.Length; i++)
          {
            var group = new FetcherGroup(e.Groups[i], _agent, this, _fetcherStructure, e.HasGroups[i]);
            Groups.Add(group);

            if (group.HasGroups)
            {
              // Each subgroup's whole subtree is fetched before the next sibling is created.
              await group.FetchAsync();
            }

            // Items
            if (e.ResponseWithVariables && e.Variables != null)
            {
              for (int j = 0; j < e.Variables[i].Length; j++)
                group.AddItem(e.Variables[i][j]);
            }
          }

          // Remove request from fetcher structure
          object request;
          while (!_fetcherStructure.GetGroupsRequests.TryRemove(_getGroupsRequest, out request)) ;
        }

        // Ends the wait in FetchAsync early, even when the matching reply lacked groups.
        cancellation.Cancel();
      };

      _getGroupsRequest = new GetGroupsRequest
      {
        Request = _path,
        ResponseWithVariables = true
      };

      while (!_fetcherStructure.GetGroupsRequests.TryAdd(_getGroupsRequest, null)) ;

      _agent.GroupsReceived += handler;

      try
      {
        // On a send failure the handler and request entry are removed before rethrowing.
        await _agent.GetGroupsAsync(_getGroupsRequest);
      }
      catch
      {
        _agent.GroupsReceived -= handler;
        object removed;
        _fetcherStructure.GetGroupsRequests.TryRemove(_getGroupsRequest, out removed);
        throw;
      }

      try
      {
        // The cancellation exception is swallowed, so the caller cannot tell a reply from a
        // timeout.
        await Task.Delay(TimeSpan.FromMilliseconds(5000), cancellation.Token);
      }
      catch
      {
        // ignored
      }

      _agent.GroupsReceived -= handler;
    }

    /// <summary>
    /// Example: group C under B under root A gives [A, B, C].
    /// </summary>
    public List<String> GetPath()
    {
      if (Owner == null)
      {
        return new List<String>() { Name };
      }
      else
      {
        var path = Owner.GetPath();
        path.Add(Name);
        return path;
      }
    }

    public List<FetcherItem> GetVariables()
    {
      var variables = new List<FetcherItem>();

      foreach (var item in Items)
      {
        variables.Add(item);
      }
      foreach (var group in Groups)
      {
        variables.AddRange(group.GetVariables());
      }

      return variables;
    }

    public List<String> GetBindings()
    {
      var bindings = new List<String>();

      foreach (var item in Items)
      {
        bindings.Add(item.Variable.Value.Source);
      }
      foreach (var group in Groups)
      {
        bindings.AddRange(group.GetBindings());
      }

      return bindings;
    }

    /// <summary>
    /// Rebuilds the tree as DAAgentGroup objects, adding each item's DAItem.
    /// </summary>
    public DAAgentGroup GetGroup()
    {
      var group = new DAAgentGroup()
      {
        Name = Name
      };

      foreach (var item in Items)
      {
        group.Items.Add(item.Variable);
      }

      foreach (var g in Groups)
      {
        group.Groups.Add(g.GetGroup());
      }

      return group;
    }

    internal void AddItem(DAItem item)
    {
      var fetcherItem = new FetcherItem(item, this, _fetcherStructure);
      Items.Add(fetcherItem);
    }
  }
}
