using Shared.MvvmHelpers;
using System.Diagnostics.CodeAnalysis;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Задает вкл/откл.
    /// </summary>
    public abstract class SwitchViewModel : CommandBaseViewModel
    {
        #region Свойства

        private bool _isEnabledChecked;

        /// <summary>
        /// Получить/Задать признак включения.
        /// </summary>
        public bool IsEnabledChecked
        {
            get { return _isEnabledChecked; }
            set
            {
                _isEnabledChecked = value;
                OnPropertyChanged("IsEnabledChecked");

                if (_isEnabledChecked)
                    IsDisabledChecked = false;
            }
        }

        private bool _isDisabledChecked;

        /// <summary>
        /// Получить/Задать признак отключения.
        /// </summary>
        public bool IsDisabledChecked
        {
            get { return _isDisabledChecked; }
            set
            {
                _isDisabledChecked = value;
                OnPropertyChanged("IsDisabledChecked");

                if (_isDisabledChecked)
                    IsEnabledChecked = false;
            }
        }

        /// <summary>
        /// Получить выбранную опцию включения.
        /// </summary>
        public abstract bool IsEnabledSelected { get; }

        /// <summary>
        /// Получить выбранную опцию отключения.
        /// </summary>
        public abstract bool IsDisabledSelected { get; }

        /// <summary>
        /// Получить заголовок блока.
        /// </summary>
        public string Header { get; }

        /// <summary>
        /// Текст на кнопке "Вкл"
        /// </summary>
        public string OnButtonText { get; set; }

        /// <summary>
        /// Текст на кнопке "Откл"
        /// </summary>
        public string OffButtonText { get; set; }

        #endregion Свойства

        public SwitchViewModel(string header, BaseControlProcessViewModel faceplate) : base(faceplate)
        {
            OnButtonText = "Вкл.";
            OffButtonText = "Откл.";
            Header = header;
        }

        protected override bool CanApplyCommand()
        {
            if (IsEnabledChecked || IsDisabledChecked)
                return true;

            return false;
        }
    }
}
