/*
 * Drives a Valve element at run time by wrapping a ModelFormStateItem. Each value read on the main
 * binding becomes a double, Processing maps it to a State, and the State is stored through
 * ItemState. The ItemState setter then repaints the element in the color configured for that
 * state. Copy and NewItem produce new model items of the valve type. The command list offers full
 * valve control plus border color and attention control.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media;
using Trainer.CustomEventArgs;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Valve.ViewModel
{
    public sealed class ValveViewModel : FormStateItemViewModel
    {
        public override State ItemState
        {
            get => _itemState; 
            set
            {
                // The switch runs on every assignment, even when the state is unchanged, and reads
                // the field as SetValue left it.
                SetValue(ref _itemState, value);

                switch (_itemState)
                {
                    case State.Normal:
                        ItemColor = NormalColor;
                        break;
                    // Alarm and AlarmInvalid share one color, as do Danger and DangerInvalid, so
                    // the invalid flag does not show in the fill.
                    case State.Alarm:
                    case State.AlarmInvalid:
                        ItemColor = AlarmColor;
                        break;
                    case State.Danger:
                    case State.DangerInvalid:
                        ItemColor = DangerColor;
                        break;
                    case State.Failure:
                        ItemColor = FailureColor;
                        break;
                    case State.Invalid:
                        ItemColor = InvalidColor;
                        break;
                    // Any State value not listed above paints the element gray.
                    default:
                        ItemColor = Colors.Gray;
                        break;
                }
            }
        }

        /// <summary>
        /// A new collection is built on each read.
        /// </summary>
        public override ObservableCollection<CustomCommand> AvailableCommands =>
            new ObservableCollection<CustomCommand>
            {
                CustomCommand.ValveFullControl,
                CustomCommand.BorderColorAndAttentionControl
            };

        public override bool BorderAttentionPropertyAvailable => true;

        #region Constructors

        public ValveViewModel(ModelFormStateItem modelStateItem) : base(modelStateItem)
        {
        }

        #endregion

        
        public override BaseFormItemViewModel Copy()
        {
            // For a ValveItem, Copy returns a new ValveItem, so the copy does not share its model
            // with this view model. The as cast yields null if Copy returns another type.
            return new ValveViewModel(_modelStateItem.Copy() as ModelFormStateItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // New items go in the folder of the form file: for example, Forms\Main.xml gives
            // Forms.
            return ModelFormItem.New<ValveItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString() => _modelStateItem.ItemName;

        protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            ItemState = Processing(args.ToDouble());
        }
    }
}
