/*
 * Represents one copyable property of the source item as a checkbox row. It pairs a member with
 * its XLSheetColumn attribute, exposes IsSelected for binding, and takes its Header from the
 * attribute or, when that is empty, from the member name. GetAllMembers applies the same attribute
 * filter to any item, and the dialog uses it to test whether a target has every selected property.
 */
using Shared.MvvmHelpers;
using System.Collections.Generic;
using System.Reflection;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Shared.Reflection.Helpers;

namespace Trainer.SelectedDialogs.CopyItemSettingsDialog.ViewModel
{
    /// <summary>
    /// Класс для представления выбора свойства избранного элемента управления
    /// </summary>
    public sealed class CopyItemPropertyViewModel : ViewModelBase
    {
        #region Поля
        /// <summary>
        /// Changes raise a notification through SetValue; the dialog's IsAllPropertiesSelected sets
        /// this flag on every row.
        /// </summary>
        private bool _isSelected = false;

        #endregion

        #region Свойства
        /// <summary>
        /// Выбрано
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetValue(ref _isSelected, value);
            }
        }
        /// <summary>
        /// For example, an attribute Header of "Width" shows "Width", while a null or empty Header
        /// falls back to the member's own name.
        /// </summary>
        public string Header => !string.IsNullOrEmpty(PropertyAttribute.Header) ? PropertyAttribute.Header : ItemProperty.Name;

        /// <summary>
        /// XLSheetColumn атрибут свойства
        /// </summary>
        public XLSheetColumnAttribute PropertyAttribute { get; private set; }

        /// <summary>
        /// Свойство выбранного элемента управления
        /// </summary>
        public MemberInfo ItemProperty { get; private set; }
        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="propertyAttribute">Атрибут свойства</param>
        /// <param name="itemProperty">Свойство</param>
        public CopyItemPropertyViewModel(XLSheetColumnAttribute propertyAttribute, MemberInfo itemProperty)
        {
            PropertyAttribute = propertyAttribute;
            ItemProperty = itemProperty;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Вернуть все свойства объекта формы с атрибутом свойства XLSheetColumn
        /// </summary>
        /// <param name="item">Объект формы</param>
        public static List<MemberInfo> GetAllMembers(IFormItemViewModel item)
        {
            // The result keeps the order of item.GetMembers(); an item with no marked members
            // yields an empty list, never null.
            var members = new List<MemberInfo>();
            foreach (var member in item.GetMembers())
            {
                if (member.GetMemberAttribute<XLSheetColumnAttribute>() != null)
                {
                    members.Add(member);
                }
            }
            return members;
        }
        #endregion
    }
}
