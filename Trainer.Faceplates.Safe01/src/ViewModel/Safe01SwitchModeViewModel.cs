/*
 * Drives the panel that switches a Safe01ViewModel between Enabled and Disabled mode. The
 * constructor subscribes to the faceplate's PropertyChanged so the IsEnabledSelected and
 * IsDisabledSelected indicators follow CurrentSwitchMode. The panel unsubscribes when it closes,
 * either through cancel or through an unpinned apply. In the viewer, apply passes the checked
 * option to ChangeModeTo.
 */
using System;
using System.ComponentModel;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Safe01.ViewModel
{
    public sealed class Safe01SwitchModeViewModel : SwitchViewModel
    {
        private readonly Safe01ViewModel _faceplate;

        public override bool IsEnabledSelected => _faceplate.CurrentSwitchMode == SwitchMode.Enabled;

        public override bool IsDisabledSelected => _faceplate.CurrentSwitchMode == SwitchMode.Disabled;

        public Safe01SwitchModeViewModel(Safe01ViewModel faceplate) : base("Режим", faceplate)
        {
            OnButtonText = "В работу";
            OffButtonText = "Откл. из техпроц.";
            _faceplate = faceplate;
            // This subscription is removed wherever the panel is closed. A pinned panel keeps it
            // after apply because it stays open.
            _faceplate.PropertyChanged += Safe01PropertyChanged;
        }

        protected override void ExecuteApplyCommand()
        {
            if (Pinned == false)
            {
                _faceplate.ChangeSwitchMode = null;
                _faceplate.PropertyChanged -= Safe01PropertyChanged;
            }

            if (BaseViewModel.UsedInViewer == true)
            {
                // Enabled is tested first, so it wins if both options are checked. If neither is
                // checked, nothing is written.
                if (IsEnabledChecked == true)
                {
                    _faceplate.ChangeModeTo(SwitchMode.Enabled);
                    return;
                }

                if (IsDisabledChecked == true)
                {
                    _faceplate.ChangeModeTo(SwitchMode.Disabled);
                    return;
                }
            }
        }

        protected override void ExecuteCancelCommand()
        {
            _faceplate.ChangeSwitchMode = null;
            _faceplate.PropertyChanged -= Safe01PropertyChanged;
        }

        private void Safe01PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CurrentSwitchMode changes matter here. Both derived flags are raised because
            // each of them reads that property.
            if (e.PropertyName.Equals("CurrentSwitchMode"))
            {
                OnPropertyChanged("IsEnabledSelected");
                OnPropertyChanged("IsDisabledSelected");
            }
        }
    }
}
