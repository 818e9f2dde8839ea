/*
 * Wraps a single form item as the leaf node of the selection tree; it is the only node type that
 * Show returns and the only one that enables Save.
 */
using System;
using Trainer.Model.Item.Interfaces;

namespace Trainer.SelectedDialogs.SelectedItemDialog.ViewModel
{
    /// <summary>
    /// Адаптер выбора объекта формы
    /// </summary>
    public class SelectedItemViewModel : SelectedBaseViewModel
    {
        #region Поля

        /// <summary>
        /// Non-null after construction; Name, Item and ItemTypeName dereference it.
        /// </summary>
        private IFormItemViewModel? _item = null;

        #endregion

        #region Свойства

        /// <summary>
        /// Имя объекта формы
        /// </summary>
        public override string Name => _item!.Name;

        /// <summary>
        /// Объект формы
        /// </summary>
        public IFormItemViewModel? Item => _item;

        /// <summary>
        /// The text comes from the item's ToString, so its content depends on the item's type.
        /// </summary>
        public string? ItemTypeName => _item!.ToString();
        #endregion

        #region Конструктор
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="item">Объект формы</param>
        /// <exception cref="ArgumentNullException">Аргумент Item == null</exception>
        public SelectedItemViewModel(IFormItemViewModel item) : base(item)
        {
            _item = item ?? throw new ArgumentNullException($"{nameof(SelectedItemViewModel)} argument {nameof(item)} is null.");
        }

        #endregion
    }
}
