/*
 * Backs the write-values dialog. Each listed tag's SendValue is parsed into a copy of its model
 * value and sent to its agent, with the values grouped so that each agent gets one request. Apply
 * is enabled only when at least one tag's SendValue differs from its current Value text and no
 * SendValue is empty. OK applies when that is allowed and then calls OKAction; Cancel only calls
 * CancelAction. Both actions are set by the view.
 */
using ZENBERA.Agent;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Agent
{
    public sealed class WriteValuesViewModel : NotifyPropertyChanged
    {
        public ObservableCollection<DaAgentItemViewModel> Items { get; private set; }

        public Action OKAction { get; set; }
        public Action CancelAction { get; set; }

        public ICommand ApplyCommand { get; private set; }
        public ICommand OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public WriteValuesViewModel(List<DaAgentItemViewModel> selectedItems)
        {
            // The list is copied, so later changes to the caller's list do not affect the dialog.
            Items = new ObservableCollection<DaAgentItemViewModel>(selectedItems);

            ApplyCommand = new DelegateCommand(ExecuteApply, CanApply);
            OKCommand = new DelegateCommand(ExecuteOK, CanOK);
            CancelCommand = new DelegateCommand(ExecuteCancel, CanCancel);
        }

        private void ExecuteApply(object parameter)
        {
            #region Запись значений на сервер

            // Groups values by agent: three tags on agent A and one tag on agent B give two
            // requests, one with three values and one with one value.
            Dictionary<DAAgent, List<SimpleValue>> sendValues = new Dictionary<DAAgent, List<SimpleValue>>();

            foreach (var item in Items)
            {
                if (!String.IsNullOrEmpty(item.SendValue))
                {
                    // The copy is changed instead of the model value, so this method does not
                    // alter the tag's displayed Value.
                    var changedValue = item.Model.Value.Copy();
                    changedValue.SetWithParseValue(DateTime.Now, item.SendValue);

                    if (!sendValues.ContainsKey(item.Agent))
                        sendValues.Add(item.Agent, new List<SimpleValue>());

                    sendValues[item.Agent].Add(new SimpleValue(item.Model.Id, changedValue));
                }
            }

            foreach (var agent in sendValues.Keys)
            {
                // Each request is started without awaiting it.
                agent.SetValueAsync(new SetValueRequest
                {
                    Request = sendValues[agent].ToArray()
                });
            }

            #endregion
        }

        private bool CanApply(object parameter)
        {
            // Example: tags showing 5 and 7 with SendValue 5 and 8 enable Apply. If either
            // SendValue were empty, Apply would stay disabled.
            if (Items.Any(e => !e.Value.Equals(e.SendValue)))
                return !Items.Any(e => String.IsNullOrEmpty(e.SendValue));

            return false;
        }

        private void ExecuteOK(object parameter)
        {
            // Re-checks CanExecute, so OK still closes through OKAction without writing if the
            // state changed since the button was enabled.
            if (ApplyCommand.CanExecute(parameter))
                ApplyCommand.Execute(parameter);

            OKAction?.Invoke();
        }

        private bool CanOK(object parameter)
        {
            return ApplyCommand.CanExecute(parameter);
        }

        private void ExecuteCancel(object parameter)
        {
            CancelAction?.Invoke();
        }

        private bool CanCancel(object parameter)
        {
            return true;
        }
    }
}
