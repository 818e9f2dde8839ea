using System;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.Utils;
using Trainer.CustomEventArgs;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;
using Trainer.Model.Item.Valves.ViewModel;
using Trainer.Model.Valves;
using System.IO;

namespace Trainer.Model.Item.Library.CustomValve01.ViewModel
{
   /// <summary>
   /// Класс View модели элемента CustomValve01
   /// </summary>
   /// <seealso cref="ValveCmdStateItemViewModel" />
   /// <seealso cref="CustomValve01ViewModel"/>
   /// <seealso cref="CustomValve01ViewModelDesign"/>
   /// <seealso cref="CustomValve01Item"/>
   public sealed class CustomValve01ViewModel : ValveCmdStateItemViewModel
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="CustomValve01ViewModel" /> class.
      /// </summary>
      /// <param name="model">Модель</param>
      /// <exception cref="T:System.ArgumentNullException">CustomValve01ViewModel argument model is null</exception>
      public CustomValve01ViewModel(CustomValve01Item model) : base(model)
      {
         _model = model ?? throw new ArgumentNullException("CustomValve01ViewModel argument model is null.");

         #region STTBinding + Arguments
         STTBinding = new TagBindingViewModel(STTSource).Subscribe(source =>
         {
            STTSource = source;
         });

         if (BaseViewModel.UsedInViewer)
         {
            if (STTBinding.IsSet)
            {
               ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
               if (MainBinding.IsSet)
               {
                  ServiceContext.DataAccessProvider.AddWriteBinding(STTBinding.CurrentBinding);
               }
               STTBinding.ValueReaded += STTReadedHandler;
            }
         }
         else
         {
            STTBinding.SetClampValue(2);
         }
         #endregion STTBinding + Arguments

         InitState();
      }
      #endregion Constructor

      /// <summary>
      /// Инициализировать состояние
      /// </summary>
      protected override void InitState()
      {
         if (!BaseViewModel.UsedInViewer || !MainBinding.IsSet || !MVBinding.IsSet)
            return;

         var state = StateProcessing();

         if (state == null)
            return;

         SwitchValveState(state.Value);
      }

      /// <summary>
      /// Обработка состояния
      /// </summary>
      /// <returns>Состояние клапана</returns>
      private ValveStates? StateProcessing()
      {
         ValveStates? state = null;

         try
         {
            var pv = MainBinding.ToDouble();
            var mv = MVBinding.ToDouble();

            state = StateProcessing(pv, mv);
         }
         catch
         {
            // ignored
         }

         return state;
      }

      /// <summary>
      /// Обработка состояния
      /// </summary>
      /// <param name="pv">Значение, для привязки прогресбара</param>
      /// <param name="mv">Значение, для привязки MV</param>
      /// <returns>Состояние клапана</returns>
      private ValveStates StateProcessing(double pv, double mv)
      {
         var middle = (OpenLimit - CloseLimit) / 2 + CloseLimit;

         if (IsEnabledOpenLimit)
         {
            if (pv >= OpenLimit)
               return ValveStates.Opened;
         }
         else
         {
            if (pv > middle && DoubleUtil.AreClose(pv, MainBinding.Scale.Maximum))
               return ValveStates.Opened;
         }

         if (IsEnabledCloseLimit)
         {
            if (pv <= CloseLimit)
               return ValveStates.Closed;
         }
         else
         {
            if (pv < middle && DoubleUtil.AreClose(pv, MainBinding.Scale.Minimum))
               return ValveStates.Closed;
         }

         if (pv > mv)
            return ValveStates.Opening;
         if (pv < mv)
            return ValveStates.Closing;

         return ValveStates.Intermediate;
      }

      /// <summary>
      /// Переключить состояние клапана
      /// </summary>
      /// <param name="processingState">Состояние процесса</param>
      protected override void SwitchValveState(ValveStates processingState)
      {
         SetValue(ref _currentState, processingState, nameof(CurrentState));
      }

      #region BaseItemViewModel<CustomValve01Item>
      /// <summary>
      /// Создать копию ViewModel
      /// </summary>
      /// <returns>Копия ViewModel</returns>
      public override BaseFormItemViewModel Copy()
      {
         return new CustomValve01ViewModel(_model.Copy() as CustomValve01Item);
      }

      /// <summary>
      /// Создать новый ViewModel
      /// </summary>
      /// <param name="formFileName">Имя формы, содержащей элемент</param>
      /// <param name="itemName">Имя элемента</param>
      /// <returns>Новый ViewModel элемента</returns>
      public override ModelFormItem NewItem(string formFileName, string itemName)
      {
         return New<CustomValve01Item>(Path.GetDirectoryName(formFileName), itemName);
      }

      /// <summary>
      /// Вернуть строку, представляющую текущий объект.
      /// </summary>
      /// <returns>Строка, представляющая текущий объект.</returns>
      public override string ToString()
      {
         return _model.ItemName;
      }
      #endregion BaseItemViewModel<CustomValve01Item>

      #region Readed Handlers
      /// <summary>
      /// Обработчик прочитывания привязки MainBinding
      /// </summary>
      /// <param name="sender">Отправитель</param>
      /// <param name="args">Аргументы события</param>
      protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
      {
         if (!MVBinding.IsSet)
            return;

         var state = StateProcessing();

         if (state == null)
            return;

         if (!STTBinding.IsSet)
         {
            SwitchValveState(state.Value);
            return;
         }

         ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, (int)state);
      }

      /// <summary>
      /// Обработчик прочитывания привязки MVBinding
      /// </summary>
      /// <param name="sender">Отправитель</param>
      /// <param name="args">Аргументы события</param>
      protected override void MVBindingReadedHandler(object sender, ValueReadedEventArgs args)
      {
         if (!MainBinding.IsSet)
            return;

         var state = StateProcessing();

         if (state == null)
            return;

         if (!STTBinding.IsSet)
         {
            SwitchValveState(state.Value);
            return;
         }

         ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, (int)state);
      }

      private void STTReadedHandler(object sender, ValueReadedEventArgs args)
      {
         try
         {
            var state = args.ToInt();
            CurrentState = (ValveStates)state;
         }
         catch
         {
            // ignored
         }
      }
      #endregion Readed Handlers

      #region Binding
      /// <summary>
      /// Получает или задает привязку к тегу Т_ТТ
      /// </summary>
      public TagBindingViewModel STTBinding { get; set; }
      /// <summary>
      /// Получает или задает привязку к тегу Т_ТТ
      /// </summary>
      public string STTSource
      {
         get => _model.STTSource;
         set
         {
            _model.STTSource = value;
            OnPropertyChanged(nameof(STTSource));
         }
      }
      #endregion Binding

      #region Fields
      private readonly CustomValve01Item _model;
      #endregion Fields
   }
}
