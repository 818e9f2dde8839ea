/*
 * Base view model for a graphical item placed on a form. It holds the item's position, size,
 * colours, tag bindings, linked control process and acknowledgement object, and declares virtual
 * hooks that derived item types override; most hooks here do nothing or return null or empty
 * values. Copying is split in two: a derived Copy builds its own type and fills its own fields,
 * then calls CopyTo, which fills the shared base fields. Explicit interface members forward to
 * BaseViewModel, so callers holding an IFormItemViewModel reach the same event and property-change
 * notification as direct callers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Timers;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Acks.Base;
using Trainer.Model.Item;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Acks.Base.ViewModels;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Pcs7Trends.ViewModel;

namespace Trainer.Model.Item.ViewModel
{
    /// <summary>
    /// Базовый класс для всех объектов в форме представления. 
    /// Реализует интерфейсы:
    /// IBaseViewModel, IFormItemViewModel.
    /// </summary>
    public class BaseFormItemViewModel : BaseViewModel, IFormItemViewModel
    {
        /// <summary>
        /// Raised only through the protected OnAckTheFormEvent helper, with this object as sender
        /// and EventArgs.Empty as arguments.
        /// </summary>
        public event EventHandler AckTheFormEvent;

        /// <summary>
        /// Raised only through OnEvaluatedAlarmSignsEvent, in the same way as AckTheFormEvent.
        /// </summary>
        public event EventHandler EvaluatedAlarmSignsEvent;

        /// <summary>
        /// Обрабатывается в дополнительном окне
        /// </summary>
        public virtual bool Catched { get; set; } = false;

        /// <summary>
        /// Координата по оси X графического объекта формы
        /// </summary>
        public virtual double X { get; set; } = 0.0D;

        /// <summary>
        /// Координата по оси Y графического объекта формы
        /// </summary>
        public virtual double Y { get; set; } = 0.0D;

        public virtual double ItemWidth { get; set; } = 0.0D;

        public virtual double ItemHeight { get; set; } = 0.0D;

        /// <summary>
        /// Основной цвет графического объекта формы
        /// </summary>
        public virtual Color ItemColor { get; set; }

        public virtual Color ItemColor1 { get; set; }

        public virtual Color ItemColor2 { get; set; }

        /// <summary>
        /// Позиция графического объекта формы по оси Z
        /// </summary>
        public virtual int ZIndex { get; set; } = 0;

        public virtual double Angle { get; set; } = 0.0D;

        public virtual double XTransform { get; set; } = 0.0D;

        public virtual double YTransform { get; set; } = 0.0D;

        public virtual Point RenderTransformItem { get; set; }

        /// <summary>
        /// Имя формы перехода
        /// </summary>
        public virtual string TransitionToFormName { get; set; }

        /// <summary>
        /// Null by default. While it is null, ControlProcessViewModel is null, CanAlarm is false
        /// and WriteSetpointsToServer does nothing.
        /// </summary>
        public virtual BaseControlProcess ControlProcess { get; set; } = null;

        public BaseControlProcessViewModel ControlProcessViewModel => ControlProcess?.ViewModel;
        
        public virtual AckBase AckOperator { get; set; } = null;

        public AckBaseViewModel AckOperatorViewModel { get; protected set; }

        public virtual CustomCommand CustomCommandType { get; set; }

        /// <summary>
        /// Recomputed on every read from CustomCommandType, as is IsSelectedShowAckWindow below, so
        /// these flags never go stale after the command type changes.
        /// </summary>
        public virtual bool IsShowControlWindowCommand =>CustomCommandType == CustomCommand.ShowControlWindow;

        public virtual bool IsSelectedShowAckWindow => CustomCommandType == CustomCommand.ShowAckWindow;

        public virtual bool CommandSettingsAvailable => true; 

        public virtual bool UsingFullPaths { get; set; }

        public virtual bool BorderAttention { get; set; } = false;

        public virtual double AttentionBorderThickness { get; set; } = 0.0D;

        public virtual bool IsVisible { get; set; }

        public virtual Color HighlightColor { get; set; }

        public virtual bool AttentionValue { get; set; }

        public virtual bool BorderAttentionColorOn { get; set; }

        /// <summary>
        /// The base item does not offer the border attention setting; a derived type can override
        /// this to return true.
        /// </summary>
        public virtual bool BorderAttentionPropertyAvailable
        {
            get { return false; }
        }

        /// <summary>
        /// Needs both a control process and an analog one; with no process, or a non-analog one,
        /// this gives false.
        /// </summary>
        public virtual bool CanAlarm
        {
            get { return ControlProcess != null && ControlProcess.IsAnalog; }
        }


        /// <summary>
        /// Null on a plain base instance, while the derived constructors in these files create one
        /// with an empty tag name.
        /// </summary>
        public virtual TagBindingViewModel MainBinding { get; set; }

        public virtual TagBindingViewModel SettingSourceBinding { get; set; }

        public virtual double SettingConstantValue { get; set; }

        public virtual TagBindingViewModel SettingDestinationBinding { get; set; }

        public virtual TagBindingViewModel VisibilityBinding { get; set; }

        public virtual int VisibleValue { get; set; }

        public virtual int InvisibleValue { get; set; }

        
        /// <summary>
        /// Полное имя индикатора
        /// </summary>
        public string ItemFullName { get; protected set; }
        
        public virtual bool IsControlled { get; set; } = false;

        public virtual bool HasAlarm { get; protected set; }

        public virtual AlarmItem MostImportantActiveAlarm { get; protected set; }

        public virtual IFormItemViewModel EditedFormItemForSetpointsForm { get; set; } = null;

        public virtual bool IsSetpointsFormItem { get; } = false;


        /// <summary>
        /// Builds a new collection on each read, holding every CustomCommand value in the order
        /// Enum.GetValues returns them, which is by underlying value. Edits made to a returned
        /// collection are lost on the next read.
        /// </summary>
        public virtual ObservableCollection<CustomCommand> AvailableCommands
        {
            get
            {
                var all = Enum.GetValues(typeof(CustomCommand))
                   .OfType<CustomCommand>();
                return new ObservableCollection<CustomCommand>(all);
            }
        }

        public ICommand UpCommand { set; get; }

        public ICommand RightCommand { set; get; }

        public ICommand DownCommand { set; get; }

        public ICommand LeftCommand { set; get; }

        public ICommand UserCustomCommand { set; get; }


        public ICommand RenameCommand { set; get; }

        public ICommand RemoveCommand { set; get; }


        public virtual bool ShowHoverBorder { get; set; }
        public virtual double HoverBorderThickness { get; set; }

        public virtual bool ShowSelectedBorder { get; set; }
        public virtual double SelectedBorderThickness { get; set; }

        /// <summary>
        /// Состояние группы - стало ли квитируемым значение
        /// </summary>
        public GroupIndicatorState GroupState { get; set; }



        public virtual bool SelectedView { get; set; }

        public virtual bool IsSelfShowFaceplateAvailable => false;

        /// <summary>
        /// Starts at 1.0. CopyTo does not carry it over.
        /// </summary>
        public double FormZoom { get; set; } = 1.0D;


        public virtual string FileName { get; set; }

        public BaseFormItemViewModel() { }

        /// <summary>
        /// Returns null in the base type, so callers must handle a null item for any type that does
        /// not override it.
        /// </summary>
        public virtual ModelFormItem NewItem(string formFileName, string itemName) => null;

        /// <summary>
        /// Shortcut for derived types to create a model item of type T, which must be a
        /// ModelFormItem with a parameterless constructor.
        /// </summary>
        protected static ModelFormItem New<T>(string formPath, string itemName) where T : ModelFormItem, new() => ModelFormItem.New<T>(formPath, itemName);

        public virtual void Rename(string itemName) { /* Базовая реализация пуста*/ }

        public virtual void AddModelTo(List<ModelFormItem> items) { /* Базовая реализация пуста*/ }

        public virtual void RemoveModelFrom(List<ModelFormItem> items) { /* Базовая реализация пуста*/ }

        public virtual void InitAlarms() {  /* Базовая реализация пуста*/}

        /// <summary>
        /// Yields a plain BaseFormItemViewModel that carries only the base fields. Derived types
        /// override this so that they construct their own type first.
        /// </summary>
        public virtual BaseFormItemViewModel Copy()
        {
            BaseFormItemViewModel item = new BaseFormItemViewModel();
            CopyTo(item);
            return item;
        }

        /// <summary>
        /// Проведение копирования 
        /// </summary>
        /// <param name="item">Запись, в которой производим копирование</param>
        public virtual void CopyTo(BaseFormItemViewModel item)
        {
            // BaseFormItemViewModel
            item.Name = Name;
            // Only the properties assigned below are copied. Catched, IsControlled,
            // UsingFullPaths, FormZoom, GroupState, AckOperatorViewModel and the ICommand
            // properties keep whatever the target already holds.
            item.X = X;
            item.Y = Y;
            item.ItemWidth = ItemWidth;
            item.ItemHeight = ItemHeight;
            item.ZIndex = ZIndex;
            item.ItemColor = ItemColor;
            item.ItemColor1 = ItemColor1;
            item.ItemColor2 = ItemColor2;
            item.Angle = Angle;
            item.XTransform = XTransform;
            item.YTransform = YTransform;
            item.TransitionToFormName = TransitionToFormName;
            // The control process, the ack object and all bindings go through their own Copy, so
            // source and target do not share them. A null source writes null to the target and
            // replaces anything its constructor made, such as a derived type's fresh MainBinding.
            item.ControlProcess = ControlProcess?.Copy();
            item.AckOperator = AckOperator?.Copy();
            item.CustomCommandType = CustomCommandType;
            item.MainBinding = MainBinding?.Copy();
            item.BorderAttention = BorderAttention;
            item.AttentionBorderThickness = AttentionBorderThickness;

            item.SettingSourceBinding = SettingSourceBinding?.Copy();
            item.SettingDestinationBinding = SettingDestinationBinding?.Copy();
            item.SettingConstantValue = SettingConstantValue;

            item.IsVisible = IsVisible;
            item.VisibilityBinding = VisibilityBinding?.Copy();
            item.VisibleValue = VisibleValue;
            item.InvisibleValue = InvisibleValue;

            item.HighlightColor = HighlightColor; 

            item.ShowHoverBorder = ShowHoverBorder;
            item.HoverBorderThickness = HoverBorderThickness;

            item.ShowSelectedBorder = ShowSelectedBorder;
            item.SelectedBorderThickness = SelectedBorderThickness;
        }


        public virtual void AcknowledgeAll()  {  /* Базовая реализация пуста*/}

        public virtual void EvaluateAttentionValue()  {  /* Базовая реализация пуста*/}

        public virtual void WriteSetpointsToServer()
        {
            // Delegates to the control process view model; with no control process the call is
            // skipped.
            ControlProcessViewModel?.WriteSetpointsToServer();
        }

        public virtual void ResetState() { /* Базовая реализация пуста*/ }

        /// <summary>
        /// Пометка MonAn объекта что он выделен, без переключения команд
        /// </summary>
        public void SimpleSetSelected()
        {
            // Sets the backing field instead of the Selected property, then raises the
            // notification by hand so that bound views still refresh.
            _selected = true;
            OnPropertyChanged(nameof(Selected));
        }

        /// <summary>
        /// Пометка MonAn объекта что он не выделен, без переключения команд
        /// </summary>
        public void SimpleSetUnselected()
        {
            // Uses the same bypass as SimpleSetSelected, but clears the flag.
            _selected = false;
            OnPropertyChanged(nameof(Selected));
        }

        public virtual Pcs7Trend GetTrendItem() { return null; }

        public virtual void ExecuteCustomCommand(object parameter)  {  /* Базовая реализация пуста*/}

        public virtual void CommandHandler()  {  /* Базовая реализация пуста*/}

        public virtual void EachPulseAction(ElapsedEventArgs e) { /* Базовая реализация пуста*/ }


        #region Event Methods  
        protected void OnAckTheFormEvent()
        {
            // The null-conditional invoke makes raising the event with no subscribers a no-op.
            AckTheFormEvent?.Invoke(this, EventArgs.Empty);
        }

        protected void OnEvaluatedAlarmSignsEvent()
        {
            EvaluatedAlarmSignsEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion


        #region Сокрытие имплементации

        event EventHandler IFormItemViewModel.ParentChanged
        {
            // Forwards to BaseViewModel's ParentChanged, so a handler added through
            // IFormItemViewModel lands on the same event as one added directly.
            add => base.ParentChanged += value;
            remove => base.ParentChanged -= value;
        }

        string IFormItemViewModel.GetPathInsideProject() => base.GetPathInsideProject();

        /// <summary>
        /// Passes the name through unchanged; when an interface caller omits it, an empty string is
        /// sent.
        /// </summary>
        void IFormItemViewModel.OnPropertyChanged(string? propertyName = "") => base.OnPropertyChanged(propertyName);

        #endregion


        public virtual void ConvertImagePaths(bool usingFullPaths )  {  /* Базовая реализация пуста*/}



        /// <summary>
        /// The base item exposes no editable members: it returns a new empty list, GetMemberValue
        /// returns null, and SetMemberValue ignores its input.
        /// </summary>
        public virtual List<MemberInfo> GetMembers()
        {
            return new List<MemberInfo>();
        }

        public virtual object GetMemberValue(MemberInfo memberInfo)
        {
            return null;
        }

        public virtual void SetMemberValue(MemberInfo memberInfo, object value)
        {
            
        }

        /// <summary>
        /// Both overrides do nothing here, so asking a base item to show its faceplate or
        /// acknowledgement window has no effect.
        /// </summary>
        public override void ShowFaceplate()
        {
        }

        public override void ShowAck()
        {
        }
    }
}
