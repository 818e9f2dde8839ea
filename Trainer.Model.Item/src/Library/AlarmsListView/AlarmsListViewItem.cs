/*
 * A serializable form item for the alarms list. Its constructor sets a fixed default size,
 * position and name, and hides the hover border. The view model is created on first read of
 * ViewModel and wrapped around this item. Copy builds a fresh item and relies on the base CopyTo
 * to transfer the state.
 */
using System.Xml.Serialization;
using System.Windows;

using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.Library.AlarmsListView
{
    [System.Serializable]
    public sealed class AlarmsListViewItem: ModelFormItem
    {
        public const string DESCRIPTION = "Alarms List";
        [XmlIgnore] private IFormItemViewModel _viewModel;

        [XmlIgnore] public override string ItemName { get; } = DESCRIPTION;
        [XmlIgnore]
        public override IFormItemViewModel ViewModel 
        {
            get
            {
                // Created lazily and cached, so every later read returns the same view model
                // unless a setter replaces it.
                return _viewModel ?? (_viewModel = new ViewModel.AlarmsListViewModel(this));
            }
            set
            {
                _viewModel = value;
            }
        }

        public AlarmsListViewItem(): base()
        {
            ItemSize = new Size(1635, 121);
            Position = new Point(8, 900);
            Name = ItemName;
            ShowHoverBorder = false;
        }
        public override ModelFormItem Copy()
        {
            AlarmsListViewItem item = new AlarmsListViewItem();
            CopyTo(item);
            return item;
        }
    }
}
