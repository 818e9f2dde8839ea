/*
 * Change panel that lets the user pick On or Off for a Dso01ViewModel and apply it. While it is
 * open it listens to the faceplate's PropertyChanged so its selected indicators follow the
 * faceplate's CurrentSwitchState. Apply sends the chosen command through the faceplate's CmdSet,
 * and only inside the viewer. Cancel, or Apply while unpinned, detaches the panel by clearing the
 * faceplate's Switch and unsubscribing.
 */
using System.ComponentModel;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Dso01.ViewModel;

public sealed class Dso01SwitchViewModel : SwitchViewModel
{
  private readonly Dso01ViewModel _faceplate;

  /// <summary>
  /// Both selected flags are computed from the faceplate on each read, so they only refresh when
  /// the handler below raises change events for them.
  /// </summary>
  public override bool IsEnabledSelected => _faceplate.CurrentSwitchState == SwitchState.On;

  public override bool IsDisabledSelected => _faceplate.CurrentSwitchState == SwitchState.Off;

  public Dso01SwitchViewModel(Dso01ViewModel faceplate)
    : base("Управление", faceplate)
  {
    this.OnButtonText = "Установить";
    this.OffButtonText = "Снять";
    this._faceplate = faceplate;
    this._faceplate.PropertyChanged += new PropertyChangedEventHandler(this.Dso01PropertyChanged);
  }

  protected override void ExecuteApplyCommand()
  {
    // An unpinned panel closes itself on Apply. A pinned panel keeps its faceplate link and
    // subscription.
    if (!this.Pinned)
    {
      this._faceplate.Switch = null;
      // Removing a freshly created delegate works because delegates compare equal when they have
      // the same target and method.
      this._faceplate.PropertyChanged -= new PropertyChangedEventHandler(this.Dso01PropertyChanged);
    }
    if (!BaseViewModel.UsedInViewer)
      return;
    // When neither option is checked, no command is sent.
    if (this.IsEnabledChecked)
      this._faceplate.CmdSet(SwitchCommand.On);
    else if (this.IsDisabledChecked)
      this._faceplate.CmdSet(SwitchCommand.Off);
  }

  protected override void ExecuteCancelCommand()
  {
    this._faceplate.Switch = null;
    this._faceplate.PropertyChanged -= new PropertyChangedEventHandler(this.Dso01PropertyChanged);
  }

  private void Dso01PropertyChanged(object sender, PropertyChangedEventArgs e)
  {
    // Only state changes matter here, because both selected flags derive from CurrentSwitchState.
    if (!e.PropertyName.Equals("CurrentSwitchState"))
      return;
    this.OnPropertyChanged("IsEnabledSelected");
    this.OnPropertyChanged("IsDisabledSelected");
  }
}
