using System.Diagnostics.CodeAnalysis;
using DataAccess.CommonBinding.ViewModel.Design;
using Trainer.GroupIndicator.ViewModels.Design;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.GroupIndicator.ViewModel.Design
{
	/// <summary>
	/// Класс модели представления в дизайнере элемента типа "Индикатор группы".
	/// </summary>
	public sealed class GroupIndicatorItemViewModelDesign : BaseFormItemViewModel
	{
		#region Design properties

		/// <summary>
		/// Получает или задает привязку данных аларма.
		/// </summary>
		public TagBindingViewModelDesign AlmBinding
		{
			get;
			set;
		}
		
		/// <summary>
		/// Получает или задает модель представления индикатора.
		/// </summary>
		public GroupIndicatorViewModelDesign Indicator
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает сообщения аларма типа: нормальное состояние.
		/// </summary>
		public int NROuter
		{
			get;
			set;
		}
		
		/// <summary>
		/// Получает или задает сообщения аларма типа: авария.
		/// </summary>
		public int HiHiOuter
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает сообщения аларма типа: внимание.
		/// </summary>
		public int HiOuter
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает сообщения аларма типа: внимание.
		/// </summary>
		public int LoOuter
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает сообщения аларма типа: авария.
		/// </summary>
		public int LoLoOuter
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает флаг состояния сообщения аларма типа: авария.
		/// </summary>
		public bool HiHiOuterEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает флаг состояния сообщения аларма типа: внимание.
		/// </summary>
		public bool HiOuterEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает флаг состояния сообщения аларма типа: внимание.
		/// </summary>
		public bool LoOuterEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает флаг состояния сообщения аларма типа: авария.
		/// </summary>
		public bool LoLoOuterEnabled
		{
			get;
			set;
		}

		#endregion
		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="GroupIndicatorItemViewModelDesign"/> для использования в
		/// дизайнере.
		/// </summary>
		public GroupIndicatorItemViewModelDesign()
		{
			ItemWidth = 120;
			ItemHeight = 24;
			AlmBinding = new TagBindingViewModelDesign(string.Empty);
			Indicator = new GroupIndicatorViewModelDesign();
			NROuter = 0;
			HiHiOuter = 4;
			HiOuter = 3;
			LoOuter = 2;
			LoLoOuter = 1;
			HiHiOuterEnabled = true;
			HiOuterEnabled = true;
			LoOuterEnabled = true;
			LoLoOuterEnabled = true;
		}
		#endregion
		#region Methods
		
		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		[ExcludeFromCodeCoverage]
		public override string ToString() => "Group Indicator";

		#endregion
	}
}
