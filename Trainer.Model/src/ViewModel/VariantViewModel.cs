using System.ComponentModel;
using System.Runtime.CompilerServices;
using Shared.MvvmHelpers;

namespace Trainer.Model.ViewModel
{
    /// <summary>
    /// Модель варианта обучения.
    /// </summary>
    public class VariantViewModel : ViewModelBase
    {
        /// <summary>
        /// Возвращает или задает вариант.
        /// </summary>
        public int Variant { get; private set; }

        /// <summary>
        /// Задает или возвращает описание.
        /// </summary>
        public string? Description { get; private set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="VariantViewModel"/> с указанным описанием и вариантом.
        /// </summary>
        /// <param name="variant">Вариант.</param>
        /// <param name="description">Описание.</param>
        public VariantViewModel(int variant, string? description)
        {
            Variant = variant;
            Description = description;
        }
    }
}
