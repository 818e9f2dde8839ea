using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using DataAccess.Service;
using Trainer.CustomEventArgs;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.Inputs.ViewModel
{
	/// <summary>
	/// Класс модели представления элемента типа "Поля ввода с клавиатуры".
	/// </summary>
	public sealed class InputsViewModel : FormSwitchItemViewModel
	{
		#region Private fields

		/// <summary>
		/// Элемент типа "Поля ввода с клавиатуры".
		/// </summary>
		private readonly InputsItem _inputsItem;
		
		/// <summary>
		/// Флаг ключа разблокирования.
		/// </summary>
		private bool _unlockingKey;

		#endregion // Private fields
		#region ViewModel properties

		/// <summary>
		/// Флаг доступности панели с кнопками настроек команд диалогового меню.
		/// </summary>
		public override bool CommandSettingsAvailable => false;

		/// <summary>
		/// Получает или задает флаг инвертирования значений команд переключения фигуры.
		/// </summary>
		public bool InvertTrue
		{
			get => _inputsItem.InvertTrue;

			set
			{
				_inputsItem.InvertTrue = value;
				OnPropertyChanged(nameof(InvertTrue));
			}
		}
		/// <summary>
		/// Получает флаг доступности панели настройки свойства РИСКА.
		/// </summary>
		public override bool BorderAttentionPropertyAvailable => false;

		/// <summary>
		/// Получает или задает ключ разблокирования.
		/// </summary>
		public bool UnlockingKey
		{
			get => _unlockingKey;

			set
			{
				SetValue(ref _unlockingKey, value);

				if (!UsedInViewer)
				{
					return;
				}

				var buffer = Convert.ToInt32(_unlockingKey ^ InvertTrue);
				ServiceContext.DataAccessProvider.Write(MainBinding.CurrentBinding, buffer);
			}
		}

		#endregion // ViewModel properties
		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="InputsViewModel"/>.
		/// </summary>
		/// <param name="inputsItem">Элемент типа "Поля ввода с клавиатуры".</param>
		[ExcludeFromCodeCoverage]
		public InputsViewModel(InputsItem inputsItem) : base(inputsItem)
		{
			_inputsItem = inputsItem ?? throw new ArgumentNullException($"{nameof(InputsViewModel)} argument {nameof(inputsItem)} is null.");
			if (UsedInViewer)
			{
				Init();
				if (!MainBinding.IsNotSet)
				{
					ServiceContext.DataAccessProvider.AddWriteBinding(MainBinding.CurrentBinding);
				}
			}

			if (UsedInEditor)
			{
				CurrentSwitchState = SwitchState.VALUE0;
			}
		}
		#endregion Constructors

		/// <summary>
		/// Метод инициализации модели представления элемента.
		/// </summary>
		protected override void Init()
		{
			if (!MainBinding.IsSet)
			{
				return;
			}

			SwitchState? currentState = null;
			try
			{
				var intValue = MainBinding.ToInt();
				intValue ^= InvertTrue ? 1 : 0;
				currentState = GetSwitchState(intValue);
				SetValue(ref _unlockingKey, intValue == 1);
			}
			catch
			{
				// ignored
			}

			if (currentState.HasValue)
			{
				CurrentSwitchState = currentState.Value;
			}
		}

		#region Methods

		/// <summary>
		/// Возвращает копию этой модели представления.
		/// </summary>
		/// <returns>Копия этой модели представления.</returns>
		public override BaseFormItemViewModel Copy() => new InputsViewModel(_inputsItem.Copy() as InputsItem);

		[ExcludeFromCodeCoverage]
		public override ModelFormItem NewItem(string formFileName, string itemName) =>
			ModelFormItem.New<InputsItem>(Path.GetDirectoryName(formFileName), itemName);

		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		public override string ToString() => _inputsItem.ItemName;

		#endregion

		#region Event handling methods

		/// <summary>
		/// Метод для обработки события прочтения значения из привязки данных, который указывается вместе с подпиской на
		/// событие прочтения значения привязки данных <see cref="ItemViewModel{TItem}.MainBinding"/>.
		/// </summary>
		/// <param name="sender">Объект, порождающий событие прочтения значения привязки данных.</param>
		/// <param name="args">Данные события, порожденного объектом привязки данных после прочтения значения.</param>
		protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
		{
			SwitchState? currentState = null;
			try
			{
				var intValue = args.ToInt();
				intValue ^= InvertTrue ? 1 : 0;
				currentState = GetSwitchState(intValue);
				SetValue(ref _unlockingKey, intValue == 1);
			}
			catch (Exception)
			{
				// ignored
			}

			if (currentState.HasValue)
			{
				CurrentSwitchState = currentState.Value;
			}
		}

		#endregion // Event handling methods
	}
}
