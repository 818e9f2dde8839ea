/*
 * Stores one discrete state: an enabled flag, a display text and an integer code, each mapped to a
 * sheet column. A view model bound to the state is created on first use.
 */
using System;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Faceplates.Base.ViewModel;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class TextDiscreteState
    {
        [XLSheetColumn(1, Header = "Активность")]
        public bool IsEnabled { get; set; }

        [XLSheetColumn(2, Header = "Текст")]
        public string Text { get; set; }

        [XLSheetColumn(3, Header = "Код")]
        public int Code { get; set; }

        /// <summary>
        /// The view model is excluded from XML serialization, so it is rebuilt after loading.
        /// </summary>
        [XmlIgnore]
        private TextDiscreteStateViewModel _viewModel;
        [XmlIgnore]
        public TextDiscreteStateViewModel ViewModel
        {
            // Created on first read and bound to this instance, and the same object is returned
            // after that.
            get => _viewModel ?? (_viewModel = new TextDiscreteStateViewModel(this));
            set => _viewModel = value;
        }

        public TextDiscreteState()
        {
        }

        /// <summary>
        /// Copies only the three values. The copy creates its own view model the first time it is
        /// read.
        /// </summary>
        public TextDiscreteState Copy() => new TextDiscreteState
        {
            IsEnabled = IsEnabled,
            Text = Text,
            Code = Code,
        };
    }
}
