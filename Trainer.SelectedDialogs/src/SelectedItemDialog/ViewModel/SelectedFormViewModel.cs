/*
 * Wraps a form as a tree node and, once AddItems is called, fills three collections from it.
 * Groups holds the form's groups, each already filled with its own items. Items holds the form's
 * loose items. TreeItems holds both in one list for the tree view, with groups first. The
 * constructor only creates empty collections, so a caller must call AddItems, and calling it a
 * second time appends every node again.
 */
using System;
using System.Collections.ObjectModel;
using Trainer.Model.Form.Interface;
using Trainer.Model.ViewModel;

namespace Trainer.SelectedDialogs.SelectedItemDialog.ViewModel
{
    /// <summary>
    /// Адаптер выбора формы
    /// </summary>
    public class SelectedFormViewModel : SelectedBaseViewModel
    {
        #region Поля

        /// <summary>
        /// Holds the same object as the base field, typed as a form; Form and Name read it.
        /// </summary>
        private IFormViewModel? _form = null;
        #endregion

        #region Свойства

        /// <summary>
        /// Имя формы
        /// </summary>
        public override string Name => _form!.Name;

        /// <summary>
        /// Форма
        /// </summary>
        public IFormViewModel? Form => _form;

        /// <summary>
        /// Элементы дерева
        /// </summary>
        public ObservableCollection<SelectedBaseViewModel> TreeItems { get; private set; }

        /// <summary>
        /// Группы объектов формы
        /// </summary>
        public ObservableCollection<SelectedGroupViewModel> Groups { get; private set; }

        /// <summary>
        /// Объекты формы
        /// </summary>
        public ObservableCollection<SelectedItemViewModel> Items { get; private set; }

        #endregion

        #region Конструктор
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="form">Форма</param>
        /// <exception cref="ArgumentNullException">Аргумент Form == null</exception>
        public SelectedFormViewModel(IFormViewModel form) : base(form)
        {
            _form = form ?? throw new ArgumentNullException($"{nameof(SelectedFormViewModel)} argument {nameof(form)} is null.");
            // All three collections start empty; a derived AddItems fills them with its own node
            // types.
            TreeItems = new ObservableCollection<SelectedBaseViewModel>();
            Groups = new ObservableCollection<SelectedGroupViewModel>();
            Items = new ObservableCollection<SelectedItemViewModel>();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Добавить объекты группы в список объектов
        /// </summary>
        public virtual void AddItems()
        {
            foreach (var group in _form!.Groups)
            {
                var groupItem = new SelectedGroupViewModel(group);
                // The group's own items are loaded before the group is listed, so the tree shows a
                // populated group.
                groupItem.AddItems();
                Groups.Add(groupItem);
                TreeItems.Add(groupItem);
            }
            foreach (var item in _form.Items)
            {
                // Loose items follow all groups. For example, a form with groups G1 and G2 and
                // item I1 lists G1, G2, I1 in TreeItems.
                var formItem = new SelectedItemViewModel(item);
                Items.Add(formItem);
                TreeItems.Add(formItem); ;
            }
        }
        #endregion
    }
}
