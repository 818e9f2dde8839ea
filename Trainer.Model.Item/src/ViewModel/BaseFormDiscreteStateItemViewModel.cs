using System;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.ViewModel
{
    public class BaseFormDiscreteStateItemViewModel : BaseFormItemViewModel, IFormDiscreteStateItemViewModel
    {
        /// <summary>
        /// Цвет
        /// </summary>
        public virtual Color Color1 { get; set; }

        /// <summary>
        /// Цвет
        /// </summary>
        public virtual Color Color2 { get; set; }

        /// <summary>
        /// Цвет
        /// </summary>
        public virtual Color Color3 { get; set; }

        /// <summary>
        /// Цвет
        /// </summary>
        public virtual Color Color4 { get; set; }

        /// <summary>
        /// Цвет
        /// </summary>
        public virtual Color Color5 { get; set; }

        /// <summary>
        /// Режим состояния для цвета
        /// </summary>
        public virtual int Discrete1 { get; set; }

        /// <summary>
        /// Режим состояния для цвета
        /// </summary>
        public virtual int Discrete2 { get; set; }

        /// <summary>
        /// Режим состояния для цвета
        /// </summary>
        public virtual int Discrete3 { get; set; }

        /// <summary>
        /// Режим состояния для цвета
        /// </summary>
        public virtual int Discrete4 { get; set; }

        /// <summary>
        /// Режим состояния для цвета
        /// </summary>
        public virtual int Discrete5 { get; set; }

        /// <summary>
        /// Значение для сравнивания со значением пришедшего тега
        /// </summary>
        public virtual int ItemValue1 { get; set; }

        /// <summary>
        /// Значение для сравнивания со значением пришедшего тега
        /// </summary>
        public virtual int ItemValue2 { get; set; }

        /// <summary>
        /// Значение для сравнивания со значением пришедшего тега
        /// </summary>
        public virtual int ItemValue3 { get; set; }

        /// <summary>
        /// Значение для сравнивания со значением пришедшего тега
        /// </summary>
        public virtual int ItemValue4 { get; set; }

        /// <summary>
        /// Значение для сравнивания со значением пришедшего тега
        /// </summary>
        public virtual int ItemValue5 { get; set; }

        /// <summary>
        /// Рабочий триггер изменения цвета
        /// </summary>
        public virtual TagBindingViewModel Binding1 { get; set; }

        /// <summary>
        /// Рабочий триггер изменения цвета
        /// </summary>
        public virtual TagBindingViewModel Binding2 { get; set; }

        /// <summary>
        /// Рабочий триггер изменения цвета
        /// </summary>
        public virtual TagBindingViewModel Binding3 { get; set; }

        /// <summary>
        /// Рабочий триггер изменения цвета
        /// </summary>
        public virtual TagBindingViewModel Binding4 { get; set; }

        /// <summary>
        /// Рабочий триггер изменения цвета
        /// </summary>
        public virtual TagBindingViewModel Binding5 { get; set; }

        /// <summary>
        /// Приоритет
        /// </summary>
        public virtual int Priority1 { get; set; }

        /// <summary>
        /// Приоритет
        /// </summary>
        public virtual int Priority2 { get; set; }

        /// <summary>
        /// Приоритет
        /// </summary>
        public virtual int Priority3 { get; set; }

        /// <summary>
        /// Приоритет
        /// </summary>
        public virtual int Priority4 { get; set; }

        /// <summary>
        /// Приоритет
        /// </summary>
        public virtual int Priority5 { get; set; }

        /// <summary>
        /// Значение для сравнивания
        /// </summary>
        public virtual double Value1 { get; set; }

        /// <summary>
        /// Значение для сравнивания
        /// </summary>
        public virtual double Value2 { get; set; }

        /// <summary>
        /// Значение для сравнивания
        /// </summary>
        public virtual double Value3 { get; set; }

        /// <summary>
        /// Значение для сравнивания
        /// </summary>
        public virtual double Value4 { get; set; }

        /// <summary>
        /// Значение для сравнивания
        /// </summary>
        public virtual double Value5 { get; set; }

        public virtual double OutputValue { get; set; }

        public BaseFormDiscreteStateItemViewModel()
        {
            Color1 = Colors.Green;
            Color2 = Colors.Red;
            Color3 = Colors.Black;
            Color4 = Colors.Yellow;
            Color5 = Colors.BlueViolet;

            Discrete1 = 1;
            Discrete2 = 1;
            Discrete3 = 1;
            Discrete4 = 1;
            Discrete5 = 1;

            MainBinding = new TagBindingViewModel(string.Empty);
            Binding1 = new TagBindingViewModel(string.Empty);
            Binding2 = new TagBindingViewModel(string.Empty);
            Binding3 = new TagBindingViewModel(string.Empty);
            Binding4 = new TagBindingViewModel(string.Empty);
            Binding5 = new TagBindingViewModel(string.Empty);

            Priority1 = 1;
            Priority2 = 1;
            Priority3 = 2;
            Priority4 = 2;
            Priority5 = 0;

            Value1 = 0.0D;
            Value2 = 0.0D;
            Value3 = 0.0D;
            Value4 = 0.0D;
            Value5 = 0.0D;

            OutputValue = 0.0D;
        }

        public override BaseFormItemViewModel Copy()
        {
            BaseFormDiscreteStateItemViewModel item = new BaseFormDiscreteStateItemViewModel()
            {
                Color1 = Color1,
                Color2 = Color2,
                Color3 = Color3,
                Color4 = Color4,
                Color5 = Color5,
                Discrete1 = Discrete1,
                Discrete2 = Discrete2,
                Discrete3 = Discrete3,
                Discrete4 = Discrete4,
                Discrete5 = Discrete5,
                ItemValue1 = ItemValue1,
                ItemValue2 = ItemValue2,
                ItemValue3 = ItemValue3,
                ItemValue4 = ItemValue4,
                ItemValue5 = ItemValue5,
                Binding1 = Binding1?.Copy(),
                Binding2 = Binding2?.Copy(),
                Binding3 = Binding3?.Copy(),
                Binding4 = Binding4?.Copy(),
                Binding5 = Binding5?.Copy(),
                Priority1 = Priority1,
                Priority2 = Priority2,
                Priority3 = Priority3,
                Priority4 = Priority4,
                Priority5 = Priority5,
                Value1 = Value1,
                Value2 = Value2,
                Value3 = Value3,
                Value4 = Value4,
                Value5 = Value5
            };
            CopyTo(item);
            return item;
        }

        #region Сокрытие имплементации

        event EventHandler IFormItemViewModel.ParentChanged
        {
            add => base.ParentChanged += value;
            remove => base.ParentChanged -= value;
        }

        string IFormItemViewModel.GetPathInsideProject() => base.GetPathInsideProject();

        void IFormItemViewModel.OnPropertyChanged(string? propertyName = "") => base.OnPropertyChanged(propertyName);

        #endregion
    }
}
