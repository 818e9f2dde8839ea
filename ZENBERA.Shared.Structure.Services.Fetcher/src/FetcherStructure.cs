/*
 * Starts a fetch by asking the agent for the top level with an empty path, builds the root group
 * from the reply, and raises FetchCompleted once no group request is pending. Every request of the
 * tree is recorded in one concurrent dictionary that groups add to and remove from, each then
 * calling TryOnFetchCompleted. After completion the tree can be flattened into its variables or
 * converted into a single DAAgentGroup.
 */
using ZENBERA.Agent;
using ZENBERA.Shared.Requests;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZENBERA.Shared.Structure.Services.Fetcher
{
    public sealed class FetcherStructure
    {
        private DAAgent _agent;
        private GetGroupsRequest _getGroupsRequest;

        #region public members

        public List<FetcherGroup> Groups { get; private set; }

        #endregion public members

        #region internal members

        internal ConcurrentDictionary<GetGroupsRequest, object> GetGroupsRequests { get; private set; }

        #endregion internal members

        #region event

        public event System.EventHandler FetchCompleted;

        #endregion event

        #region constructor

        public FetcherStructure (DAAgent agent)
        {
            _agent = agent;
            Groups = new List<FetcherGroup>();
            GetGroupsRequests = new ConcurrentDictionary<GetGroupsRequest, object>();
        }

        #endregion constructor

        #region public methods

        public void FetchAsync()
        {
            _getGroupsRequest = new GetGroupsRequest {Request = new string[] { }, ResponseWithVariables = true };
            while (!GetGroupsRequests.TryAdd(_getGroupsRequest, null));
            _agent.GroupsReceived += _agent_GroupsReceived;
            _agent.GetGroupsAsync(_getGroupsRequest);
        }

        public List<FetcherItem> GetVariables()
        {
            List<FetcherItem> vars = new List<FetcherItem>();
            foreach (FetcherGroup fg in Groups)
                vars.AddRange(fg.GetVariables());
            return vars;
        }

        public DAAgentGroup GetStructure()
        {
            // Null until the top-level reply has created the root group.
            return Groups.FirstOrDefault()?.GetGroup();
        }

        #endregion public methods

        #region event handler
        private void _agent_GroupsReceived(object sender, GetGroupsRequest e)
        {
            // An empty request path identifies the top-level reply; only its first group becomes
            // the root, always treated as having subgroups.
            if (e != null && e.Groups != null && e.Request != null && e.Request.Length == 0)
            {
                _agent.GroupsReceived -= _agent_GroupsReceived;
                if (e.Groups.Any())
                {
                    FetcherGroup grp = new FetcherGroup(e.Groups[0], _agent, null, this, true);
                    Groups.Add(grp);
                    if (e.ResponseWithVariables && e.Variables != null)
                        for (int j = 0; j < e.Variables[0].Length; j++)
                            grp.AddItem(e.Variables[0][j]);
                }
                // Removed after the root group registered its own request, so completion is not
                // reported before the tree below it has answered.
                object obj;
                while(!GetGroupsRequests.TryRemove(_getGroupsRequest, out obj));
                TryOnFetchCompleted();
            }
        }

        #endregion event handler

        #region internal methods

        /// <summary>
        /// Called after each reply; raises the event whenever no requests remain pending.
        /// </summary>
        internal void TryOnFetchCompleted()
        {
            if (GetGroupsRequests.IsEmpty)
                FetchCompleted?.Invoke(this, System.EventArgs.Empty);
        }

        #endregion internal methods
    }
}
