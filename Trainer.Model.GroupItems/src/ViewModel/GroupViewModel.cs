/*
 * Presents a ModelGroup in the editor as one selectable unit that wraps its items' view models and
 * passes their events up to the parent form. The constructor takes each item's ViewModel from the
 * model, so the items must already have view models, and makes itself their Parent. Selecting,
 * moving, renaming and removing act on the group as a whole; removals update both the visible
 * Items collection and the model's item list before going on to Parent. Save only rewrites file
 * paths; the writing is left to the model.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.Helpers;
using Trainer.InputDialogs.InputStringDialog.ViewModel;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.GroupItems.ViewModel
{
    /// <summary>
    /// Представление группы элементов формы.
    /// </summary>
    public class GroupViewModel : BaseViewModel
    {
        private readonly ModelGroup _model;
        private readonly BaseViewModel _project;
        private readonly WeakEventsBus _eventsBus;

        public GroupViewModel(ModelGroup model, BaseViewModel project, WeakEventsBus eventsBus)
        {
            _model = model;
            _project = project;
            _eventsBus = eventsBus;
            // Items mirrors model.Items in the same order; later changes must be made to both, as
            // ItemRemovedHandler does.
            Items = new ObservableCollection<IFormItemViewModel>(model.Items.Select(e => e.ViewModel));
            foreach (IFormItemViewModel item in Items)
            {
                item.Parent = this;
            }

            // Copying puts a one-element collection holding this group into
            // CopyService.GroupCopies.
            CopyCommand = new ViewCommand(() => CopyService.GroupCopies = [this]);
            // Ungrouping is asked of the parent with the model, and does nothing when there is no
            // parent.
            UngroupCommand = new ViewCommand(() => Parent?.Ungroup(_model));
            RemoveCommand = new ViewCommand(Remove);
        }

        public override string Name
        {
            get => _model.Name;
            set
            {
                _model.Name = value;
                OnPropertyChanged();
            }
        }

        public override bool IsGroup => true;

        /// <summary> Группа выделяется вместо своих элементов: её панель свойств и вкладка её формы. </summary>
        public override bool Selected
        {
            get => _selected;
            set
            {
                // Setting the same value does nothing, so the selection lists are touched only on
                // a real change.
                if (_selected != value)
                {
                    SetValue(ref _selected, value);

                    if (_selected)
                    {
                        // ToArray snapshots the list, because a deselected entity can remove
                        // itself from SelectedEntities, as this group does in its else branch.
                        foreach (BaseViewModel entity in EditorMainViewModel.SelectedEntities.ToArray())
                        {
                            entity.Selected = false;
                        }

                        // Order: the group becomes the only selected entity, the tree is expanded
                        // to it, and its parent form's tab is opened.
                        EditorMainViewModel.SelectedEntities.Clear();
                        EditorMainViewModel.Expand(this);
                        EditorMainViewModel.SelectedEntities.Add(this);
                        EditorMainViewModel.SelectedEntity = this;
                        EditorMainViewModel.SetOpenedForm(Parent);
                    }
                    else
                    {
                        EditorMainViewModel.SelectedEntities.Remove(this);
                    }
                }
            }
        }

        public ICommand CopyCommand { get; }

        public ICommand UngroupCommand { get; }

        public ICommand RemoveCommand { get; }

        public bool UsingFullPaths { get; set; }

        public ObservableCollection<IFormItemViewModel> Items { get; }

        /// <summary>
        /// The copy gets a new model copy and view model but shares the project and events bus.
        /// </summary>
        public GroupViewModel Copy() => _model.Copy().GetViewModel(_project, _eventsBus);

        /// <summary> Разместить группу и её элементы в директории формы. </summary>
        public void Save(string formFolder)
        {
            // Example: formFolder F and Name Pumps give F\Pumps\Pumps.group, and the items then
            // follow into that directory; nothing is written here.
            _model.FileName = Path.Combine(formFolder, Name, Name + ".group");
            _model.ActualizesFileNameItems();
        }

        public void AddModelTo(List<ModelGroup> groups) => groups.Add(_model);

        public void RemoveModelFrom(List<ModelGroup> groups) => groups.Remove(_model);

        /// <summary> Группа перемещается целиком. </summary>
        public override void MoveCanvasContent(Point offset)
        {
            // The offset is added to each item's X and Y; the group keeps no position of its own.
            foreach (IFormItemViewModel item in Items)
            {
                item.X += offset.X;
                item.Y += offset.Y;
            }
        }

        public override void ItemRemovedHandler(object sender)
        {
            // Only BaseFormItemViewModel senders are removed from this group, but every sender is
            // still passed up to Parent.
            if (sender is BaseFormItemViewModel item)
            {
                Items.Remove(item);
                item.RemoveModelFrom(_model.Items);
            }

            Parent?.ItemRemovedHandler(sender);
        }

        /// <summary> Имя элемента группы не совпадает с именами других её элементов (файлы в директории группы). </summary>
        public override void RenameItemHandler(object sender)
        {
            if (sender is IFormItemViewModel item)
            {
                // The forbidden names are those of all items in the group, including the renamed
                // item's current name.
                string newName = new InputStringViewModel("Item")
                {
                    ForbiddenStrings = Items.Select(e => e.Name).ToList(),
                    Text = item.Name,
                }.GetString();

                if (!string.IsNullOrEmpty(newName))
                {
                    // The dialog works with bare names; the .item extension is added here.
                    item.Rename(newName + ".item");
                }
            }
        }

        public override void OpenTabFormHandler(object sender) => Parent?.OpenTabFormHandler(sender);

        public override void CloseWindowForm() => Parent?.CloseWindowForm();

        public override void UnselectItems()
        {
            foreach (IFormItemViewModel item in Items)
            {
                // The group clears SelectedView on its own items before the parent clears the
                // rest.
                item.SelectedView = false;
            }

            Parent?.UnselectItems();
        }

        private void Remove()
        {
            // After OK the group's files are deleted and the parent is told, with the group itself
            // as sender.
            if (MessageBox.Show(Application.Current.MainWindow, "Удалить " + Name + "?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                _model.Remove();
                Parent?.ItemRemovedHandler(this);
            }
        }
    }
}
