/*
 * Builds the checkable groups that filter form element types. A static constructor runs once and
 * takes the types Types.GetAllAbstractSubclassOf returns for ModelFormItem, plus ModelFormItem
 * itself. It keeps those that have an OrderAttribute and lack NoBaseAbstractAttribute, sorts them
 * and checks the first. GetGroups wraps those shared GroupItems objects in new view models, so a
 * group's checked state carries over to every later dialog. Toggling IsChecked raises
 * CheckedChanged, which the dialog uses to rebuild its element list.
 */
using Trainer.CustomAttributes;
using Shared.MvvmHelpers;
using Model = Trainer.Model;
using System.ComponentModel;
using Shared.Reflection.Helpers;

namespace Trainer.InputDialogs.InputStringItemDialog.ViewModel
{
	/// <summary>
	/// Представляет вью-модель группы объектов
	/// </summary>
	public partial class GroupItemsViewModel : ViewModelBase
	{
		/// <summary>
		/// Возвращает группы объектов
		/// </summary>
		/// <returns></returns>
		internal static List<GroupItemsViewModel> GetGroups()
		{
			var groups = new List<GroupItemsViewModel>();

			foreach (var group in _groupItems)
			{
				groups.Add(new GroupItemsViewModel(group));
			}

			return groups;
		}

		/// <summary>
		/// Определяет, нужно ли включать в группу объект указанного типа
		/// </summary>
		/// <param name="itemType">Тип объекта</param>
		/// <returns></returns>
		internal bool IsIncludedInGroup(Type itemType)
		{
			if (_group == null)
			{
				return false;
			}

			// IsSubclassOf is false for the type itself. The ModelFormItem group therefore takes
			// every strict subclass, and a group for an abstract type A takes types derived from A
			// but not A itself.
			return itemType.IsSubclassOf(_group.GroupType);
		}

		/// <summary>
		/// Вызывает событие изменения выбора группы
		/// </summary>
		private void OnCheckedChanged()
		{
			CheckedChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Представляет вью-модель группы объектов
	/// Вариант для элемента управления
	/// </summary>
	public partial class GroupItemsViewModel : ViewModelBase
	{
		/// <summary>
		/// Наименование группы
		/// </summary>
		public string GroupName => _group.GroupName;

		/// <summary>
		/// Событие вызываемое при изменении выбора группы
		/// </summary>
		internal event EventHandler<EventArgs> CheckedChanged;
		public bool IsChecked
		{
			get { return _group.IsChecked; }

			set
			{
				// Only a real change stores, notifies and raises CheckedChanged, so assigning the
				// same value again does not rebuild the dialog's list.
				if (_group.IsChecked != value)
				{
					_group.IsChecked = value;
					OnPropertyChanged(nameof(IsChecked));
					OnCheckedChanged();
				}
			}
		}
	}

	/// <summary>
	/// Представляет вью-модель группы объектов
	/// Вариант статический основи
	/// </summary>
	public partial class GroupItemsViewModel : ViewModelBase
	{
		/// <summary>
		/// Статический конструктор, формирует список групп объектов
		/// </summary>
		static GroupItemsViewModel()
		{
			_groupItems = new List<GroupItems>();

			_groupItems.Clear();

			// Ищем все абстрактные объекты наследующие ModelFormItem
			var elementTypes = Types.GetAllAbstractSubclassOf(typeof(Model.Item.ModelFormItem));
			
			// The base type is added so that a group covering all elements can exist, provided
			// ModelFormItem itself carries an OrderAttribute.
			elementTypes.Add(typeof(Model.Item.ModelFormItem));

			foreach (var elementType in elementTypes)
			{
				// Обрабатываем только тех которые можно использовать для создания группы
				var notCreateGroupAttribute = Attributes.GetTypeAttribute<NoBaseAbstractAttribute>(elementType);
				if (notCreateGroupAttribute != null)
				{
					continue;
				}

				var orderAtribute = Attributes.GetTypeAttribute<OrderAttribute>(elementType);

				// Types without an OrderAttribute get no group, since the attribute supplies both
				// the shown name and the sort key.
				if (orderAtribute != null)
				{
					var groupItems = new GroupItems
					{
						GroupName = orderAtribute.Description,
						GroupOrder = orderAtribute.Order,
						GroupType = elementType,
					};

					_groupItems.Add(groupItems);
				}
			}

			// Сортируем список
			_groupItems = _groupItems.OrderBy(e => e.GroupOrder).ToList();

			// OrderBy is stable, so groups with equal Order keep their scan order. Checking the
			// first group gives a new dialog a non-empty filter: with Orders 2 and 1, the Order 1
			// group comes first and is checked.
			if (_groupItems.Count > 0) 
			{
				_groupItems[0].IsChecked = true;
			}
		}

		internal GroupItemsViewModel(GroupItems group)
		{
			_group = group;
		}

		/// <summary>
		/// Список создаваемых групп
		/// </summary>
		private static List<GroupItems> _groupItems;

		/// <summary>
		/// Группа
		/// </summary>
		private GroupItems _group = null;
	}
}
