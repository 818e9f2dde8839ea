/*
 * Drives the imitation on/off switch of a MonAnS faceplate. Its selected state is read live from
 * the faceplate, and it re-raises change notifications whenever the faceplate's IsImitationMode
 * changes. The constructor subscribes to the faceplate's PropertyChanged. That subscription is
 * dropped, and the faceplate's Switch cleared, on cancel, or on apply unless the switch is pinned.
 */
using System.ComponentModel;
using Shared.MvvmHelpers;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.MonAnS.ViewModel
{
	public sealed class MonAnSImitationSwitchViewModel : SwitchViewModel
	{
		private readonly MonAnSControlViewModel _faceplate;

		public override bool IsEnabledSelected => _faceplate.IsImitationMode;

		public override bool IsDisabledSelected => !_faceplate.IsImitationMode;

		public MonAnSImitationSwitchViewModel(MonAnSControlViewModel faceplate) 
			: base("Имитация", faceplate)
		{
			_faceplate = faceplate;
			_faceplate.PropertyChanged += MonAnSPropertyChanged;
		}

		protected override void ExecuteApplyCommand()
		{
			if (!Pinned)
			{
				_faceplate.Switch = null;
				_faceplate.PropertyChanged -= MonAnSPropertyChanged;
			}

			// Outside the viewer, apply only detaches. With neither option checked, no imitation
			// call is made.
			if (BaseViewModel.UsedInViewer)
			{
				if (IsEnabledChecked)
				{
					_faceplate.ImitationOn();
				}
				else if (IsDisabledChecked)
				{
					_faceplate.ImitationOff();
				}
			}
		}

		protected override void ExecuteCancelCommand()
		{
			_faceplate.Switch = null;
			_faceplate.PropertyChanged -= MonAnSPropertyChanged;
		}

		private void MonAnSPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(nameof(MonAnSControlViewModel.IsImitationMode)))
			{
				OnPropertyChanged(nameof(IsEnabledSelected));
				OnPropertyChanged(nameof(IsDisabledSelected));
			}
		}
	}
}
