/*
 * Root of the agent tree. It holds one top-level group view model built from the given group and
 * expanded at start, and it gives the search engine a callback that searches every top-level
 * group. AutoCreateItems swaps in a different group; it first clears the request manager, because
 * building the new tree registers all of its tags again. The agent and change collector are passed
 * to every group created here.
 */
using ZENBERA.Agent;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using ZENBERA.Shared.Services.ChangedMonitor;
using ZENBERA.Shared.Structure.Wpf.View.Agent;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Agent
{
    public sealed class DaAgentStructureViewModel : NotifyPropertyChanged
    {
        #region Локальные переменные

        private DAAgent _agent;
        private ChangedCollector _monitor;

        #endregion

        #region Свойства

        public ObservableCollection<DaAgentGroupViewModel> Groups { get; private set; }

        public SearchViewModel SearchEngine { get; private set; }

        /// <summary>
        /// Plain auto-property; setting it raises no change notification.
        /// </summary>
        public DaAgentItemViewModel SelectedItem { get; set; }

        #endregion

        #region Команды

        public ICommand AddGroupCommand { get; private set; }

        #endregion

        #region Конструктор

        /// <summary>
        /// group is the root model. Its view model has no owner, so its delete command is disabled.
        /// </summary>
        public DaAgentStructureViewModel(DAAgentGroup group, DAAgent agent, ChangedCollector monitor)
        {
            _agent = agent;
            _monitor = monitor;

            Groups = new ObservableCollection<DaAgentGroupViewModel>();
            SearchEngine = new SearchViewModel(Search);

            var groupViewModel = new DaAgentGroupViewModel(group, _agent, _monitor, null);
            groupViewModel.IsExpanded = true;
            Groups.Add(groupViewModel);

            AddGroupCommand = new DelegateCommand(ExecuteAddGroup, CanAddGroup);
        }

        #endregion

        #region Методы

        // Создает новый проект из подготовленной группы
        public void AutoCreateItems(DAAgentGroup group)
        {
            // A null group leaves the current tree unchanged.
            if (group != null)
            {
                // Очищаем 
                _agent.GetValueRequestManagerInstance.Clear();
                // The request manager was cleared first because each new tag view model registers
                // itself again when it is constructed; the old tree's tags would otherwise stay
                // polled.
                Groups.Clear();

                var groupViewModel = new DaAgentGroupViewModel(group, _agent, _monitor, null);
                groupViewModel.IsExpanded = true;
                Groups.Add(groupViewModel);
            }
        }

        /// <summary>
        /// Each group searches its own subtree, so the results cover the whole tree in tree order.
        /// </summary>
        private void Search(String searchQuery, ISearchResultCollection collection)
        {
            foreach (var group in Groups)
            {
                group.Search(searchQuery, collection);
            }
        }

        #endregion

        #region Обработчики

        /// <summary>
        /// Adds a group under the root group, the one that is saved, after the dialog is confirmed.
        /// </summary>
        private void ExecuteAddGroup(Object parameter)
        {
            var model = new DAAgentGroup { Name = "Новая группа" };
            var group = new DaAgentGroupViewModel(model, _agent, _monitor, null);
            var properties = new AgentGroupPropertiesViewModel(group);
            var view = new AgentGroupPropertiesView(properties) { Owner = Application.Current.MainWindow };

            bool? result = view.ShowDialog();

            if (result.HasValue && result.Value == true)
            {
                properties.CopyTo(group);

                group.Owner = Groups[0];
                Groups[0].Groups.Add(group);
                Groups[0].Model.Groups.Add(model);
            }
        }

        private Boolean CanAddGroup(Object parameter)
        {
            return true;
        }

        #endregion
    }
}
