using System;

using System.Windows.Input;
using System.Xml.Serialization;
using Trainer.Model.ViewModel;
using Trainer.Helpers;

namespace Trainer.Model
{
    /// <summary>
    /// Представляет функциональную клавишу, которая может запускать различные команды.
    /// </summary>
    [Serializable]
    public class FuncKey
    {
        [XmlIgnore]
        private FuncKeyViewModel? _viewModel;

        /// <summary> Клавиша </summary>
        public Key KeyValue { get; set; }

        /// <summary> Пользовательская команда </summary>
        public CustomCommand CustomCommandType { get; set; }

        /// <summary> Имя формы вывода </summary>
        public string? TransitionToFormName { get; set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="FuncKey"/>.
        /// </summary>
        public FuncKey() => KeyValue = Key.F1;

        /// <summary>
        /// Возвращает представление клавиши <see cref="FuncKeyViewModel"/>
        /// </summary>
        [XmlIgnore]
        public FuncKeyViewModel ViewModel
        {
            get
            {
                if (_viewModel == null)
                {
                    throw new InvalidOperationException("FuncKey ViewModel is null.");
                }
                return _viewModel;
            }
        }

        /// <summary>
        /// Устанавливает представление клавиши <see cref="FuncKeyViewModel"/> связанное с данной управляющей клавишей.
        /// </summary>
        /// <param name="eventsBus">Единый класс обработки событий</param>
        public FuncKeyViewModel GetViewModel(WeakEventsBus eventsBus)
        {
           _viewModel = new FuncKeyViewModel(this, eventsBus);
            return _viewModel;
        }
    }
}
