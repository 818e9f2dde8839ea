/*
 * Loads the root of the tag tree from the agent and tracks whether the agent still has
 * GroupsReceived handlers. The constructor subscribes and sends a request with an empty path. The
 * handler keeps the matching reply until DispatcherInvoke is set. It then builds one expanded root
 * group, adds it through the dispatcher and fills it with the first variable list. A 500 ms timer
 * re-raises HasGroupsReceivedHandlers, which CanSave reads, until the agent reports no handlers.
 * Cancel, save and cancel all stop the timer.
 */
using System;
using System.Collections.ObjectModel;
using System.Timers;
using System.Windows.Input;
using ZENBERA.Agent;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using ZENBERA.Shared.Requests;
using Shared.MvvmHelpers;

namespace DataAccess.MqBinding.Wpf.ViewModel
{
    public sealed class MqTagsContainerViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed on to every group created below. Its GroupsReceived event delivers the replies to
        /// all group requests.
        /// </summary>
        private DAAgent _agent;
        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, not on the UI thread.
        /// </summary>
        private System.Timers.Timer _receivedTimer;
        private Action<Action> _dispatcherInvoke;
        /// <summary>
        /// Root reply received before a dispatcher was available. Interlocked.Exchange takes it
        /// exactly once.
        /// </summary>
        private GetGroupsRequest _rootReply;
        public ObservableCollection<MqTagsGroupViewModel> Groups { get; private set; }
        public bool HasGroupsReceivedHandlers
        {
            // Read from the agent on each access, so bindings only learn of a change when the
            // timer raises PropertyChanged.
            get { return _agent.HasGroupsReceivedHandlers; }
        }

        public SearchViewModel SearchEngine { get; private set; }

        public MqTagsItemViewModel SelectedItem { get; set; }

        public ICommand SaveCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public Action SaveAction { get; set; }
        public Action CancelAction { get; set; }
        /// <summary>
        /// A root reply that arrives before this is set is kept and handled when it is set.
        /// </summary>
        public Action<Action> DispatcherInvoke
        {
            get { return _dispatcherInvoke; }
            set
            {
                _dispatcherInvoke = value;
                // A null reply records nothing new. This call only lets a kept _rootReply be
                // processed now that a dispatcher exists.
                GroupsReceivedHandler(this, null);
            }
        }

        public MqTagsContainerViewModel(MqClient.MqClientConnection client)
        {
            _agent = client.Agent;
            _receivedTimer = new System.Timers.Timer(500);
            _receivedTimer.Elapsed += ReceivedTimerElapsed;
            Groups = new ObservableCollection<MqTagsGroupViewModel>();
            SearchEngine = new SearchViewModel(Search);
            _agent.GroupsReceived += GroupsReceivedHandler;
            // An empty Request marks the root query. The handler recognises the reply by
            // Request.Length == 0.
            _agent.GetGroupsAsync(new GetGroupsRequest { Request = new string[0], ResponseWithVariables = true });
            SaveCommand = new ViewCommand(ExecuteSave, CanSave);
            CancelCommand = new ViewCommand(ExecuteCancel, CanCancel);
            _receivedTimer.Start();
        }

        public MqTagsItemViewModel GetSelectedItem()
        {
            // Asks each root group in order and returns the first non-null answer, or null when
            // nothing is selected.
            foreach (MqTagsGroupViewModel group in Groups)
            {
                MqTagsItemViewModel item = group.GetSelectedItem();
                if (item != null)
                    return item;
            }
            return null;
        }

        public void Cancel()
        {
            _receivedTimer.Stop();
        }

        private void Search(string searchQuery, ISearchResultCollection collection)
        {
            foreach (MqTagsGroupViewModel group in Groups)
                group.Search(searchQuery, collection);
        }

        private void ExecuteSave(object parameter)
        {
            _receivedTimer.Stop();
            SaveAction?.Invoke();
        }

        private bool CanSave(object parameter)
        {
            // Save stays disabled as long as the agent reports GroupsReceived handlers.
            return !HasGroupsReceivedHandlers;
        }

        private void ExecuteCancel(object parameter)
        {
            _receivedTimer.Stop();
            CancelAction?.Invoke();
        }

        private bool CanCancel(object parameter)
        {
            return true;
        }

        private void GroupsReceivedHandler(object sender, GetGroupsRequest e)
        {
            // Only a reply that has groups and answers an empty request path is kept. Replies for
            // subgroups leave _rootReply untouched.
            if (e != null && e.Groups != null && e.Request != null && e.Request.Length == 0)
                _rootReply = e;
            // Whichever comes second, the root reply or the dispatcher, takes the reply once.
            if (DispatcherInvoke != null && System.Threading.Interlocked.Exchange(ref _rootReply, null) is { } reply)
            {
                e = reply;
                // Unsubscribes so later subgroup replies no longer reach the container.
                _agent.GroupsReceived -= GroupsReceivedHandler;
                // Only the first group of the reply becomes the root node. It is created with
                // hasGroups true, so it requests its own children. Its DispatcherInvoke is set
                // after construction, so its own reply may be kept and handled at that point.
                MqTagsGroupViewModel rootGroup = new MqTagsGroupViewModel(e.Groups[0], _agent, null, true) { IsExpanded = true, DispatcherInvoke = DispatcherInvoke };
                if (DispatcherInvoke != null)
                    DispatcherInvoke(() => Groups.Add(rootGroup));
                else
                    Groups.Add(rootGroup);
                if (e.ResponseWithVariables && e.Variables != null)
                {
                    // Variables[0] lists the variables of that first group. For example, a reply
                    // with Groups ["Plant"] and three variables gives a root "Plant" with three
                    // items.
                    for (int i = 0; i < e.Variables[0].Length; i++)
                        rootGroup.AddItem(e.Variables[0][i]);
                }
            }
        }

        private void ReceivedTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Notifies on each tick because the value lives in the agent and changes without
            // notice here.
            OnPropertyChanged("HasGroupsReceivedHandlers");
            if (!HasGroupsReceivedHandlers)
            {
                // The timer stops on the first tick that finds no handlers and is not restarted
                // here.
                _receivedTimer.Stop();
            }
        }
    }
}
