/*
 * Model for a signaling device with discrete states, adding only a stroke thickness to the
 * inherited discrete-state data. Its view model is built on first access and then cached. Copy
 * sets the thickness and passes the new item to CopyTo.
 */
using System;
using System.Xml.Serialization;
using Trainer.Model.Item.Library.SignalingDevice01.ViewModel;

namespace Trainer.Model.Item.Library.SignalingDevice01
{
    [Serializable]
    public sealed class SignalingDevice01Item : ModelFormDiscreteStateItem
    {
        #region "Properties"

        [XmlIgnore] private Interfaces.IFormItemViewModel _viewModel;

        /// <summary>
        /// Толщина обводки
        /// </summary>
        public double StrokeThickness { get; set; }

        [XmlIgnore]
        public override string ItemName => "Signaling Device 01";

        [XmlIgnore]
        public override Interfaces.IFormItemViewModel ViewModel
        {
            // Built lazily on first read and then reused; assigning a value replaces the cached
            // one.
            get => _viewModel ??= new SignalingDevice01ViewModel(this);
            set => _viewModel = value;
        }
        #endregion

        public SignalingDevice01Item()
        {
            Name = ItemName;

            // The stroke starts one unit thick.
            StrokeThickness = 1;
        }

        public override ModelFormItem Copy()
        {
            SignalingDevice01Item signalingDevice01Item = new()
            {
                StrokeThickness = StrokeThickness
            };

            CopyTo(signalingDevice01Item);

            return signalingDevice01Item;
        }
    }
}
