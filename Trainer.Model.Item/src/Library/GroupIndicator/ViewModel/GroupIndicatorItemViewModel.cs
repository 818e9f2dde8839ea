using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Timers;
using Trainer.Alarm.Storage;
using Trainer.GroupIndicator.ViewModels;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.GroupIndicator.ViewModel
{
	/// <summary>
	/// Класс модели представления элемента типа "Индикатор группы".
	/// </summary>
	public sealed class GroupIndicatorItemViewModel : FormItemViewModel
	{
		#region Private fields
		
		/// <summary>
		/// Элемент типа "Индикатор группы".
		/// </summary>
		private readonly GroupIndicatorItem _model;
		#endregion

		#region ViewModel properties

		/// <summary>
		/// Получает или задает модель представления индикатора.
		/// </summary>
		public GroupIndicatorViewModel Indicator
		{
			get;
			set;
		}
		#endregion
		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="GroupIndicatorItemViewModel"/>.
		/// </summary>
		/// <param name="model">Элемент типа "Индикатор группы".</param>
		[ExcludeFromCodeCoverage]
		public GroupIndicatorItemViewModel(GroupIndicatorItem model) : base(model)
		{
			_model = model ?? throw new ArgumentNullException($"{nameof(GroupIndicatorItemViewModel)} argument {nameof(model)} is null.");
			Indicator = new GroupIndicatorViewModel(model.Indicator, _modelItem.EventsBus);
		}
		#endregion
		#region Methods

		/// <summary>
		/// Возвращает копию этой модели представления.
		/// </summary>
		/// <returns>Копия этой модели представления.</returns>
		public override BaseFormItemViewModel Copy() => new GroupIndicatorItemViewModel(_model.Copy() as GroupIndicatorItem);

		[ExcludeFromCodeCoverage]
		public override ModelFormItem NewItem(string formFileName, string itemName) =>
			ModelFormItem.New<GroupIndicatorItem>(Path.GetDirectoryName(formFileName), itemName);

		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		public override string ToString() => _model.ItemName;

		#endregion
		#region Event handling methods
		
		/// <summary>
		/// Метод-обработчик события добавления алармов в шину событий аварий.
		/// </summary>
		/// <param name="sender">Объект, передавший событие.</param>
		/// <param name="e">Агрумент события добавления алармов.</param>
		protected override void AddItemEventHandler(object sender, AlarmItemEventArgs e)
		{
			// Если для текущего компонента задана привязка и источник аварии совпадает с привязкой.
			if (MainBinding.IsSet && e.Alarm.Source == MainBinding.Source)
			{
				GroupState = e.GroupState;
				Indicator.SetGroupState(GroupState);
				EvaluateAttentionValue();
			}
		}

		/// <summary>
		/// Метод-обработчик события изменения сотояния группы в шине событий аварий.
		/// </summary>
		/// <param name="sender">Объект, передавший событие.</param>
		/// <param name="e">Агрумент события изменения сотояния группы.</param>
		protected override void UpdateItemEventHandler(object sender, AlarmItemEventArgs e)
		{
			// Если для текущего компонента задана привязка и источник аварии совпадает с привязкой.
			if (MainBinding.IsSet && e.Alarm.Source == MainBinding.Source)
			{
				GroupState = e.GroupState;
				Indicator.SetGroupState(GroupState);
				EvaluateAttentionValue();
			}
		}

		/// <summary>
		/// Метод-обработчик события обновления коллекции алармов в шине событий аварий.
		/// </summary>
		/// <param name="sender">Объект, передавший событие.</param>
		/// <param name="e">Агрумент события обновления коллекции алармов.</param>
		protected override void UpdateItemsEventHandler(object sender, AlarmItemsEventArgs e)
		{
			// Если для текущего компонента задана привязка.
			if (MainBinding.IsSet)
			{
				var args = e.GetLastSourceArgs(MainBinding.Source);
				if (args != null)
				{
					GroupState = args.GroupState;
					Indicator.SetGroupState(GroupState);
					EvaluateAttentionValue();
				}
			}
		}
		
		/// <summary>
		/// Метод-обработчик события удаления алармов из шины событий аварий.
		/// </summary>
		/// <param name="sender">Объект, передавший событие.</param>
		/// <param name="e">Агрумент события удаления алармов.</param>
		protected override void RemovedItemsEventHandler(object sender, AlarmItemsEventArgs e)
		{
			// Если для текущего компонента задана привязка.
			if (MainBinding.IsSet)
			{
				var args = e.GetLastSourceArgs(MainBinding.Source);
				if (args != null)
				{
					GroupState = args.GroupState;
					Indicator.SetGroupState(GroupState);
					EvaluateAttentionValue();
				}
			}
		}

		/// <summary>
		/// Метод-обработчик события получения сведений о состоянии шины аварий.
		/// </summary>
		/// <param name="sender">Объект, передавший событие.</param>
		/// <param name="e">Агрумент события изменения сотояния группы.</param>
		protected override void UndefinedStateItemEventHandler(object sender, UndefinedStateItemEventArgs e)
		{
			// Если для текущего компонента задана привязка и источник события совпадает с привязкой.
			if (MainBinding.IsSet && e.Source == MainBinding.Source)
			{
				GroupState = e.GroupState;
				Indicator.SetGroupState(GroupState);
				EvaluateAttentionValue();
			}
		}

		/// <summary>
		/// Метод-обработчик события Tick таймера.
		/// </summary>
		/// <param name="e">Аргументы события Tick.</param>
		public override void EachPulseAction(ElapsedEventArgs e)
		{
			base.EachPulseAction(e);

			// Передать сигнал вниз иерархии моделей представления.
			Indicator.EachPulseAction(e);
		}
		#endregion
	}
}
