using Shared.MvvmHelpers;
using System;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Модель вида представления состояния команды.
    /// </summary>
    public sealed class TextDiscreteStateViewModel : ViewModelBase
    {
        /// <summary>
        /// Расшифровка команд управления.
        /// </summary>
        private readonly TextDiscreteState _textDiscreteState;

        /// <summary>
        /// Получить/Задать признак активности.
        /// </summary>
        public bool IsEnabled
        {
            get { return _textDiscreteState.IsEnabled; }
            set
            {
                _textDiscreteState.IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Получить/Задать расшифровку.
        /// </summary>
        public string Text
        {
            get { return _textDiscreteState.Text; }
            set
            {
                _textDiscreteState.Text = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Получить/Задать код.
        /// </summary>
        public int Code
        {
            get { return _textDiscreteState.Code; }
            set
            {
                _textDiscreteState.Code = value;
                OnPropertyChanged("Code");
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="textDiscreteState">Расшифровка команд управления.</param>
        public TextDiscreteStateViewModel(TextDiscreteState textDiscreteState)
        {
            _textDiscreteState = textDiscreteState
                ?? throw new ArgumentNullException("TextDiscreteStateViewModel argument textDiscreteState is null.");
        }

        /// <summary>
        /// Создает копию модели вида представления состояния команды.
        /// </summary>
        /// <returns>Копия объекта модели представления.</returns>
        public TextDiscreteStateViewModel Copy()
        {
            return new TextDiscreteStateViewModel(_textDiscreteState.Copy());
        }

        /// <summary>
        /// Возвращает строковое представление объекта.
        /// </summary>
        /// <returns>Строка, представляющая текущий объект.</returns>
        public override string ToString()
        {
            return Text;
        }
    }
}
