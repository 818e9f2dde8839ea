using Trainer.Model.ViewModel;

namespace Trainer.Model
{
    /// <summary>
    /// Запоминает выделенные элементы при копировании. Перед новым копированием копируемый элемент очищается от дочерних ресурсов (например, информации об анимации)
    /// </summary>
    public static class CopyService
    {
        /// <summary>
        /// Хранит копируемый экземпляр модели. Служит для копирования свойств датчиков и фейсплейтов.
        /// </summary>
        public static BaseViewModel? Copy { get; set; }

        /// <summary>
        /// Хранит копируемые экземпляры модели. Служит для группового копирования свойств датчиков и фейсплейтов.
        /// </summary>
        public static BaseViewModel[]? ItemCopies { get; set; }

        /// <summary>
        /// Хранит копируемые группы. Служит для копирования свойств групп.
        /// </summary>
        public static BaseViewModel[]? GroupCopies { get; set; }
    }
}
