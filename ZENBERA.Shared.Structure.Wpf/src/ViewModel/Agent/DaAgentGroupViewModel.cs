/*
 * Wraps one polling group of the agent model as a tree node. The constructor builds child group
 * and tag view models from the model, and each tag registers itself with the agent's value request
 * manager at this group's update rate. Every edit changes both the view collections and the model
 * collections, and each change to the structure reports the group to the shared ChangedCollector.
 * A tag leaves the model and its polling queue only when it is removed from Items, because the
 * CollectionChanged handler does that cleanup. Selecting a group or tag expands every ancestor
 * through the Owner chain.
 */
using ZENBERA.Agent;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Services.ChangedMonitor;
using ZENBERA.Shared.Structure.Wpf.View.Agent;
using ZENBERA.Shared.Structure.Wpf.View.DaBrowse;
using ZENBERA.Shared.Structure.Wpf.ViewModel.DaBrowse;
using ZENBERA.Shared.Wpf.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Agent
{
    public sealed class DaAgentGroupViewModel : DaAgentBaseItemViewModel
    {
        #region Локальные переменные

        /// <summary>
        /// Underlying group. UpdateRate and the Items and Groups edits write straight into it, so
        /// the view and the model must always be changed together.
        /// </summary>
        private DAAgentGroup _model;
        /// <summary>
        /// Agent shared by the whole tree. It is passed down to every child group and tag so that
        /// all of them register with the same request manager.
        /// </summary>
        private DAAgent _agent;
        /// <summary>
        /// Change collector shared with child groups; a group adds itself to it after each
        /// structural edit.
        /// </summary>
        private ChangedCollector _monitor;
        private DaAgentItemViewModel _selectedItem;
        private Boolean _isSelected;

        #endregion

        #region Свойства

        public ObservableCollection<DaAgentGroupViewModel> Groups { get; private set; }
        public ObservableCollection<DaAgentItemViewModel> Items { get; private set; }

        /// <summary>
        /// Setting this only changes the model value and does not move existing tags to another
        /// polling queue. ExecuteShowProperties moves them before it applies the dialog's values.
        /// </summary>
        public Int32 UpdateRate
        {
            get { return _model.UpdateRate; }
            set { _model.UpdateRate = value; OnPropertyChanged(nameof(UpdateRate)); }
        }

        public DAAgentGroup Model => _model;

        public ChangedCollector Monitor => _monitor;

        public DaAgentItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set { SetValue(ref _selectedItem, value); }
        }

        public override Boolean IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Selecting a group also expands it and all its ancestors, so the node is visible
                // in the tree.
                SetValue(ref _isSelected, value);

                if (_isSelected)
                    ExpandToTop();
            }
        }

        /// <summary>
        /// Supplied by the view and returns the tags that are currently selected. While it is null,
        /// the delete-selected and write-selected commands are disabled.
        /// </summary>
        public Func<List<DaAgentItemViewModel>> GetSelectedItems { get; set; }

        #endregion

        #region Команды

        // Добавляет группу
        public ICommand AddGroupCommand { get; private set; }

        // Добавляет теги
        public ICommand AddAgentItemsCommand { get; private set; }

        // Удаляет группу
        public ICommand DeleteCommand { get; private set; }

        // Отображает окно настройки группы
        public ICommand ShowPropertiesCommand { get; private set; }

        // Копирует выделенные теги
        public ICommand CopySelectedItemsCommand { get; private set; }

        // Вставляет выделенные теги
        public ICommand PasteSelectedItemsCommand { get; private set; }

        // Удаляет выделенные теги
        public ICommand DeleteSelectedItemsCommand { get; private set; }

        // Записывает выделенные теги на сервер
        public ICommand WriteSelectedItemsCommand { get; private set; }

        #endregion

        #region Конструктор

        /// <summary>
        /// Builds the subtree depth-first: child groups get this instance as owner. Each tag
        /// registers with the request manager inside its own constructor, using this group's
        /// UpdateRate, so _model must be assigned before the loops run.
        /// </summary>
        public DaAgentGroupViewModel(DAAgentGroup model, DAAgent agent, ChangedCollector monitor, DaAgentGroupViewModel owner)
            : base(model)
        {
            _model = model;
            _agent = agent;
            _monitor = monitor;

            Owner = owner;

            Groups = new ObservableCollection<DaAgentGroupViewModel>();
            Items = new ObservableCollection<DaAgentItemViewModel>();
            // Subscribed before the initial tags are added. The handler reacts only to Remove, so
            // filling Items here does not touch the model.
            Items.CollectionChanged += Items_CollectionChanged;

            foreach (var group in _model.Groups)
            {
                // The cast requires every child in the model's Groups to be a DAAgentGroup; any
                // other type throws InvalidCastException.
                var groupViewModel = new DaAgentGroupViewModel((DAAgentGroup)group, _agent, _monitor, this);
                Groups.Add(groupViewModel);
            }

            foreach (var item in _model.Items)
            {
                var itemViewModel = new DaAgentItemViewModel(item, _agent, this);
                Items.Add(itemViewModel);
            }

            // Команды
            AddGroupCommand = new DelegateCommand(ExecuteAddGroup, CanAddGroup);
            AddAgentItemsCommand = new DelegateCommand(ExecuteAddAgentItems, CanAddAgentItems);
            DeleteCommand = new DelegateCommand(ExecuteDelete, CanDelete);
            ShowPropertiesCommand = new DelegateCommand(ExecuteShowProperties, CanShowProperties);
            CopySelectedItemsCommand = new DelegateCommand(ExecuteCopySelectedItems, CanCopySelectedItems);
            PasteSelectedItemsCommand = new DelegateCommand(ExecutePasteSelectedItems, CanPasteSelectedItems);
            DeleteSelectedItemsCommand = new DelegateCommand(ExecuteDeleteSelectedItems, CanDeleteSelectedItems);
            WriteSelectedItemsCommand = new DelegateCommand(ExecuteWriteSelectedItems, CanWriteSelectedItems);
        }

        #endregion

        #region Методы

        /// <summary>
        /// Builds a detached copy from the model's Copy. The copy has no owner, and its constructor
        /// registers every copied tag with the request manager again. Returns null when the model
        /// copy is not a DAAgentGroup.
        /// </summary>
        public DaAgentGroupViewModel Copy()
        {
            if (_model.Copy() is DAAgentGroup model)
                return new DaAgentGroupViewModel(model, _agent, _monitor, null);

            return null;
        }

        /// <summary>
        /// Walks the subtree depth-first: child groups first, then this group's name, then its
        /// tags. string.Contains is ordinal and case-sensitive, so the query "Tag" does not match a
        /// tag named "tag1".
        /// </summary>
        public void Search(string searchQuery, ISearchResultCollection collection)
        {
            foreach (var group in Groups)
                group.Search(searchQuery, collection);

            if (Name.Contains(searchQuery))
                collection.Add(this);

            foreach (var item in Items)
            {
                if (item.Name.Contains(searchQuery))
                    collection.Add(item);
            }
        }

        /// <summary>
        /// Called by a tag when it becomes selected. It selects and expands this group, then
        /// records the tag.
        /// </summary>
        public void SelectItem(DaAgentItemViewModel selectItem)
        {
            IsSelected = true;
            SelectedItem = selectItem;
        }

        /// <summary>
        /// Recurses up the Owner chain first, so the root is expanded before its descendants. A
        /// node with no owner ends the recursion.
        /// </summary>
        public void ExpandToTop()
        {
            Owner?.ExpandToTop();
            IsExpanded = true;
        }

        #endregion

        #region Обработчики

        /// <summary>
        /// Creates a detached group with a default name and opens the properties dialog on it. The
        /// group is attached to the view tree and to the model only when the dialog returns true,
        /// so cancelling leaves both unchanged.
        /// </summary>
        private void ExecuteAddGroup(Object parameter)
        {
            var model = new DAAgentGroup { Name = "Новая группа" };
            var group = new DaAgentGroupViewModel(model, _agent, _monitor, null);
            var properties = new AgentGroupPropertiesViewModel(group);
            var view = new AgentGroupPropertiesView(properties) { Owner = Application.Current.MainWindow };

            Boolean? result = view.ShowDialog();

            if (result.HasValue && result.Value == true)
            {
                properties.CopyTo(group);

                // Owner is set only now because the group was created without one for the dialog.
                // Delete and ExpandToTop depend on it.
                group.Owner = this;
                Groups.Add(group);

                _model.Groups.Add(model);

                _monitor.Add(this);
            }
        }

        private Boolean CanAddGroup(Object parameter)
        {
            return true;
        }

        /// <summary>
        /// Opens the server browse dialog. Each chosen variable becomes a tag view model, which
        /// registers the variable for polling at this group's rate, and is then added to the model.
        /// Browse items without a variable are skipped.
        /// </summary>
        private void ExecuteAddAgentItems(Object parameter)
        {
            var view = new AddAgentItemsView(_agent)
            {
                Owner = Application.Current.MainWindow
            };

            Boolean? result = view.ShowDialog();

            if (result.HasValue && result.Value == true)
            {
                foreach (DaBrowseItemViewModel item in view.ViewModel.GetVariables())
                {
                    if (item.Variable != null)
                    {
                        var viewModel = new DaAgentItemViewModel(item.Variable, _agent, this);
                        Items.Add(viewModel); // добавляем тег в VM
                        _model.Items.Add(item.Variable); // добавляем тег в Model
                    }
                }

                // Reported once after the whole batch, even when no variable was added.
                _monitor.Add(this);
            }
        }

        private Boolean CanAddAgentItems(Object parameter)
        {
            // Browsing the server needs a running agent.
            return _agent.IsRun;
        }

        private void ExecuteDelete(Object parameter)
        {
            MessageBoxResult result = MessageBox.Show(
                $"Удалить группу {Name}?",
                "Удаление",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            // Items is copied with ToList before tags are removed, because changing an
            // ObservableCollection while enumerating it throws. Each removal fires the handler,
            // which drops the tag from the model and from the polling queue.
            if (result == MessageBoxResult.Yes)
            {
                // Очищает все теги из группы, делает их не активными
                ClearAllItems();

                // Detaches this group from both the owner's view collection and its model
                // collection.
                Owner?.Groups.Remove(this);
                Owner?.Model.Groups.Remove(_model);

                _monitor.Add(this);
            }
        }

        private void ClearAllItems()
        {
            foreach (var group in Groups)
                group.ClearAllItems();

            foreach (var item in Items.ToList())
                Items.Remove(item); // Items_CollectionChanged
        }

        /// <summary>
        /// The root group has no owner, so it cannot be deleted.
        /// </summary>
        private Boolean CanDelete(Object parameter)
        {
            return Owner != null;
        }

        /// <summary>
        /// Opens the properties dialog on this group. When the rate changes, each tag must be
        /// removed from the queue it was registered in, so this runs before CopyTo, while
        /// UpdateRate still holds the old value. For example, going from 1000 to 500 removes each
        /// tag from the 1000 queue and adds it to the 500 queue.
        /// </summary>
        private void ExecuteShowProperties(Object parameter)
        {
            var properties = new AgentGroupPropertiesViewModel(this);
            var view = new AgentGroupPropertiesView(properties) { Owner = Application.Current.MainWindow };
            Boolean? result = view.ShowDialog();

            if (result.HasValue && result.Value == true)
            {
                // Если изменяется период опроса, перерегистрируем тег в других очередях
                if (properties.UpdateRate != UpdateRate)
                {
                    foreach (var item in Items)
                    {
                        _agent.GetValueRequestManagerInstance.RemoveVariable(UpdateRate, item.Model);
                        _agent.GetValueRequestManagerInstance.AddVariable(properties.UpdateRate, item.Model);
                    }
                }

                properties.CopyTo(this);
            }
        }

        private Boolean CanShowProperties(Object parameter)
        {
            return true;
        }

        #region Копирование

        private void ExecuteCopySelectedItems(Object parameter)
        {

        }

        private Boolean CanCopySelectedItems(Object parameter)
        {
            return false;
        }

        private void ExecutePasteSelectedItems(Object parameter)
        {

        }

        private Boolean CanPasteSelectedItems(Object parameter)
        {
            return false;
        }

        /// <summary>
        /// Removes each selected tag through Items, so the CollectionChanged handler updates the
        /// model and the polling queue. A selected tag that is not in this group's Items is not
        /// found by Remove and is left alone.
        /// </summary>
        private void ExecuteDeleteSelectedItems(Object parameter)
        {
            if (GetSelectedItems != null)
            {
                foreach (var item in GetSelectedItems())
                {
                    Items.Remove(item);
                }

                _monitor.Add(this);
            }
        }

        private Boolean CanDeleteSelectedItems(Object parameter)
        {
            return GetSelectedItems != null;
        }

        /// <summary>
        /// Opens the write dialog for the tags currently selected in the view.
        /// </summary>
        private void ExecuteWriteSelectedItems(Object parameter)
        {
            if (GetSelectedItems != null)
            {
                var viewModel = new WriteValuesViewModel(GetSelectedItems());
                WriteValuesView.Show(viewModel);
            }
        }

        private Boolean CanWriteSelectedItems(Object parameter)
        {
            // Writing needs both a selection source and a running agent.
            return GetSelectedItems != null && _agent.IsRun;
        }

        /// <summary>
        /// Handles only removals. Each removed tag leaves the model and the request-manager queue
        /// for the current UpdateRate, and the group is reported once per event. Additions are
        /// ignored because the callers that add tags update the model themselves.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // При удалении тегов удаляем их из DAAgentGroup.Items
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems.OfType<DaAgentItemViewModel>())
                    {
                        _model.Items.Remove(item.Model);

                        _agent.GetValueRequestManagerInstance.RemoveVariable(UpdateRate, item.Model);
                    }

                    _monitor.Add(this);
                }
            }
        }

        #endregion

        #endregion
    }
}
