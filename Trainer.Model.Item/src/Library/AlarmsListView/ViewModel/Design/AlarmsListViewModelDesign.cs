/*
 * Supplies fixed design-time data for the alarms list. It sets a 1635 by 399 size and a design
 * alarms view model, and uses the item's DESCRIPTION constant as its display text.
 */
using Trainer.Model.Item.ViewModel;
using Trainer.Settings.Common.Data;
using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Controls.ViewModel.Design;

namespace Trainer.Model.Item.Library.AlarmsListView.ViewModel.Design
{
    public sealed class AlarmsListViewModelDesign: BaseFormItemViewModel
    {
        public IAlarmsViewModel AlarmsViewModel
        {
            get;
            set;
        }


        public AlarmsListViewModelDesign()
        {
            ItemWidth = 1635;
            ItemHeight = 399;

            AlarmsViewModel = new AlarmsViewModelDesign();
        }
        public override string ToString() => AlarmsListViewItem.DESCRIPTION;
    }
}
