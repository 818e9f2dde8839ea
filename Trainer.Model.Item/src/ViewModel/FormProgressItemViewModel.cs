using System;

namespace Trainer.Model.Item.ViewModel
{
    public class FormProgressItemViewModel : FormItemViewModel
    {
        protected readonly ModelFormProgressItem _modelProgressItem;

        public double Value
        {
            get { return _modelProgressItem.Value; }
            set
            {
                _modelProgressItem.Value = value;
                OnPropertyChanged("Value");
            }
        }

        public FormProgressItemViewModel(ModelFormProgressItem modelProgressItem) : base(modelProgressItem)
        {
            _modelProgressItem = modelProgressItem ?? throw new ArgumentNullException("FormProgressItemViewModel argument modelProgressItem is null.");
        }

        public override void ResetState()
        {
            // Goes through the setter, so both the model and any bound view see the 0.
            Value = 0;
        }

        protected override void MainBindingReadedHandler(object sender, CustomEventArgs.ValueReadedEventArgs args)
        {
            Value = args.ToDouble();
        }
    }
}
