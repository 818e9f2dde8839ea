/*
 * Runtime panel for choosing the faceplate's mode. It reads the current mode from the owning
 * faceplate view model and listens to that view model's change notifications to refresh its
 * selection flags. On apply or cancel it detaches itself by clearing the faceplate's panel
 * reference and unsubscribing.
 */
using System.ComponentModel;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Dso02.ViewModel
{
    public sealed class Dso02SwitchModeViewModel : SwitchViewModel
    {
        private readonly Dso02ViewModel _faceplate;

        public override bool IsEnabledSelected => _faceplate.CurrentSwitchMode == SwitchMode.Enabled;
        public override bool IsDisabledSelected => _faceplate.CurrentSwitchMode == SwitchMode.Disabled;
        public Dso02SwitchModeViewModel(Dso02ViewModel faceplate) : base("Режим", faceplate)
        {
            OnButtonText = "В работу";
            OffButtonText = "Отключен";
            _faceplate = faceplate;
            // The subscription ties the panel to the faceplate, and both close paths below remove
            // it.
            _faceplate.PropertyChanged += Dso02PropertyChanged;
        }

        protected override void ExecuteApplyCommand()
        {
            // A pinned panel stays open and keeps listening, so its selection flags keep following
            // the faceplate after apply.
            if (!Pinned)
            {
                _faceplate.ChangeSwitchMode = null;
                _faceplate.PropertyChanged -= Dso02PropertyChanged;
            }
            // The mode is written only in the viewer. If neither option is checked, nothing
            // changes.
            if (BaseViewModel.UsedInViewer)
            {
                if (IsEnabledChecked)
                    _faceplate.ChangeModeTo(SwitchMode.Enabled);
                else if (IsDisabledChecked)
                    _faceplate.ChangeModeTo(SwitchMode.Disabled);
            }
        }
        protected override void ExecuteCancelCommand()
        {
            _faceplate.ChangeSwitchMode = null;
            _faceplate.PropertyChanged -= Dso02PropertyChanged;
        }
        private void Dso02PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a CurrentSwitchMode notification affects the two selection flags, which are
            // recomputed from the faceplate on each read.
            if (e.PropertyName.Equals("CurrentSwitchMode"))
            {
                OnPropertyChanged("IsEnabledSelected");
                OnPropertyChanged("IsDisabledSelected");
            }
        }
    }
}
