/*
 * Represents one group of the fetched tree and, when it has subgroups, asks the agent for them as
 * soon as it is constructed. Each reply creates child groups, which request their own children in
 * turn, and fills their variables from the same reply. Pending requests live in the shared
 * FetcherStructure dictionary. A group removes its own request only after its children have
 * registered theirs, so completion is signalled once the whole tree is answered.
 */
using ZENBERA.Agent;
using ZENBERA.Shared.Requests;
using System.Collections.Generic;
using System.Linq;

namespace ZENBERA.Shared.Structure.Services.Fetcher
{
    public sealed class FetcherGroup : FetcherBaseItem
    {
        private DAAgent _agent;
        private string[] _path;
        private GetGroupsRequest _getGroupsRequest;

        #region public members

        public List<FetcherGroup> Groups { get; private set; }

        public List<FetcherItem> Items { get; private set; }

        public bool HasGroups { get; private set; }

        #endregion public members

        #region constructor

        public FetcherGroup(string name, DAAgent agent, FetcherGroup owner, FetcherStructure fetcherStructure, bool hasGroups) : base (name, owner, fetcherStructure)
        {
            _agent = agent;
            HasGroups = hasGroups;
            Groups = new List<FetcherGroup>();
            Items = new List<FetcherItem>();
            // Computed before the request is built because it is both the request sent and the key
            // that replies are matched by, e.g. root R with child S gives [R, S].
            _path = GetPath().ToArray();
            if(HasGroups)
            {
                _getGroupsRequest = new GetGroupsRequest { Request = _path, ResponseWithVariables = true };
                while(!_fetcherStructure.GetGroupsRequests.TryAdd(_getGroupsRequest, null));
                // Groups without subgroups send no request and receive their variables only from
                // their parent's reply.
                _agent.GroupsReceived += _agent_GroupsReceived;
                _agent.GetGroupsAsync(_getGroupsRequest);
            }
        }

        #endregion constructor

        #region public methods

        public List<string> GetPath()
        {
            if (Owner == null)
                return new List<string>() { Name };
            else
            {
                List<string> path = Owner.GetPath();
                path.Add (Name);
                return path;
            }
        }

        /// <summary>
        /// Depth-first: this group's own variables come before those of its subgroups, in list
        /// order.
        /// </summary>
        public List<FetcherItem> GetVariables()
        {
            List<FetcherItem> vars = new List<FetcherItem>();
            foreach (FetcherItem var in Items)
                vars.Add(var);
            foreach (FetcherGroup grp in Groups)
                vars.AddRange(grp.GetVariables());
            return vars;
        }

        public DAAgentGroup GetGroup()
        {
            DAAgentGroup grp = new DAAgentGroup { Name = Name };
            foreach (FetcherItem var in Items)
                grp.Items.Add(var.Variable);
            foreach (FetcherGroup fg in Groups)
                grp.Groups.Add(fg.GetGroup());
            return grp;
        }

        #endregion public methods

        #region internal members

        #region internal methods

        internal void AddItem(DAItem item)
        {
            FetcherItem fitm = new FetcherItem(item, this, _fetcherStructure);
            Items.Add (fitm);
        }

        #endregion internal methods

        #endregion internal members

        #region event handler

        private void _agent_GroupsReceived(object sender, GetGroupsRequest e)
        {
            // Every group listens on the same agent event, so only the reply whose request path
            // equals this group's path is handled.
            if (e != null && e.Groups != null && e.Request != null && e.HasGroups != null && e.Request.SequenceEqual(_path))
            {
                _agent.GroupsReceived -= _agent_GroupsReceived;
                // Groups and HasGroups are read in parallel and the shorter array bounds the loop;
                // Variables[i] belongs to Groups[i].
                for (int i = 0; i < e.Groups.Length && i < e.HasGroups.Length; i++)
                {
                    FetcherGroup grp = new FetcherGroup(e.Groups[i], _agent, this, _fetcherStructure, e.HasGroups[i]);
                    Groups.Add(grp);
                    if (e.ResponseWithVariables && e.Variables != null)
                        for (int j = 0; j < e.Variables[i].Length; j++)
                            grp.AddItem(e.Variables[i][j]);
                }
                // Removing this request after the children's constructors registered theirs keeps
                // the dictionary non-empty until every subtree has replied.
                object obj;
                while(!_fetcherStructure.GetGroupsRequests.TryRemove(_getGroupsRequest, out obj));
                _fetcherStructure.TryOnFetchCompleted();
            }
        }

        #endregion event handler
    }
}
