/*
 * View model for the alarms list item. In the editor it attaches a design alarms view model so
 * there is something to preview. ArrangeSize keeps the item inside the form height while editing,
 * by moving it vertically rather than resizing it. Copy and NewItem produce new AlarmsListViewItem
 * instances for duplication and creation.
 */
using System;

using Trainer.Model.Item;
using Trainer.Model.Item.ViewModel;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Controls;
using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Controls.ViewModel.Design;

namespace Trainer.Model.Item.Library.AlarmsListView.ViewModel
{
    public sealed class AlarmsListViewModel: FormItemViewModel
    {
        private readonly AlarmsListViewItem _model;

        public IAlarmsViewModel AlarmsViewModel
        {
            get;
            set;
        }

        public AlarmsListViewModel(AlarmsListViewItem model): base(model)
        {
            // A null model is rejected here because ToString and Copy dereference _model without
            // checking.
            _model = model ?? throw new ArgumentNullException("AlarmsListViewModel argument model is null.");

            // AlarmsViewModel is only filled in for the editor; outside it the property stays null
            // until something assigns it.
            if (UsedInEditor)
            {
                AlarmsViewModel = new AlarmsViewModelDesign();
            }
        }

        public void ArrangeSize(double formWidth, double formHeight)
        {
            if (UsedInEditor)
            {
                // A negative result means the bottom edge (Y + ItemHeight) is below the form. For
                // example, formHeight 1080, ItemHeight 121 and Y 1000 give -41, so the item is
                // moved up to Y 959. An item taller than the form is pinned to the top at Y 0
                // instead.
                if (formHeight - (Y + ItemHeight) < 0)
                {
                    if (ItemHeight > formHeight)
                    {
                        Y = 0;
                    }
                    else
                    {
                        Y = formHeight - ItemHeight;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the model first and then wraps the copy, so the new view model never shares an
        /// item with this one.
        /// </summary>
        public override BaseFormItemViewModel Copy() => new AlarmsListViewModel(_model.Copy() as AlarmsListViewItem);
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return ModelFormItem.New<AlarmsListViewItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
        }
        public override string ToString() => _model.ItemName;
    }
}
