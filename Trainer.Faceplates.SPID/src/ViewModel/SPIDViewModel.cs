/*
 * Wraps a Base.SPID model for a PID faceplate. Most properties read and write the model directly
 * and raise change notifications. The constructor builds tag bindings from the model's stored
 * source strings, and each binding's Subscribe callback writes edited sources back. In the viewer
 * it also registers the cascade and CV tags for reading and writing, and copies every MV read to
 * OutBinding. Switching mode writes the mode code to the MD tag and may log an alarm message. The
 * change-value commands open one panel at a time for SP, MV or CV, gated by mode and input flags.
 * Each accepted value is logged through AddMessage, which picks a message template by command type
 * and stores the alarm item.
 */
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MonAnS.ViewModel;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.ViewModel;
using Trainer.Pcs7Trends.ViewModel;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.SPID.ViewModel
{
  public sealed class SPIDViewModel : BaseControlProcessViewModel
	{
    #region Private fields

    /// <summary>
    /// Backs all the pass-through properties; the constructor rejects a null model, so this is
    /// never null afterwards.
    /// </summary>
    private readonly Base.SPID _pidModel;

    #endregion //Private fields

    #region Properties

    #region Public override properties

    /// <summary>
    /// Follows MonAnS, which becomes null whenever MonAnSResolve cannot find a matching faceplate.
    /// </summary>
    public override bool IsAllowedLimitsPage => MonAnS is not null;

    public override bool IsAllowedTrendsPage => true;

    #endregion //Public override properties

    #region Public ViewModel properties

    public TagBindingViewModel MVCASBinding { get; set; }

    public TagBindingViewModel CVBinding { get; set; }

    /// <summary>
    /// Writes straight to the model. MVCASBinding reaches this setter through its Subscribe
    /// callback, so source edits made in the binding persist in the model.
    /// </summary>
    public string MVCASSource
    {
      get => _pidModel.MVCASSource;
      set
      {
        _pidModel.MVCASSource = value;
        OnPropertyChanged("MVCASSource");
      }
    }

    public string CVSource
    {
      get => _pidModel.CVSource;
      set
      {
        _pidModel.CVSource = value;
        OnPropertyChanged("CVSource");
      }
    }

    /// <summary>
    /// In cascade mode with a bound MVCASBinding, the setpoint shown is the cascade value;
    /// otherwise it is SVBinding. The SelectedMode setter raises a change for this property.
    /// </summary>
    public TagBindingViewModel SPBinding
    {
      get
      {
        if (SelectedMode == CASMode && MVCASBinding.IsSet)
          return MVCASBinding;
        return SVBinding;
      }
    }

    public override TextDiscreteStateViewModel SelectedMode
    {
      get => _selectedMode;
      set
      {
        // Assigning the current mode, or any mode while IsModeChangable is false, does nothing:
        // nothing is written, logged or notified.
        if (IsModeChangable && value != _selectedMode)
        {
          SetValue(ref _selectedMode, value, "SelectedMode");

          if (MDBinding.IsSet)
          {
            // Writes the new mode's Code to the MD tag, and only when MDBinding is set. Without
            // that binding the mode changes locally only and is never logged.
            ServiceContext.DataAccessProvider.Write(this.MDBinding.CurrentBinding, _selectedMode.Code);

            if (IsEnabledAlarmsLog)
              AddMessage(ControlCommandTypes.SwitchMode, _selectedMode.Code, DateTime.Now.Ticks, MDBinding);
          }

          // These properties derive from SelectedMode, so the view must be told they changed.
          OnPropertyChanged("IsManModeSelected");
          OnPropertyChanged("IsAutoModeSelected");
          OnPropertyChanged("IsCasModeSelected");
          OnPropertyChanged("SPBinding");
        }
      }
    }

    public override bool IsManModeSelected => SelectedMode == MANMode;

    public override bool IsAutoModeSelected => SelectedMode == AUTOMode;

    public override bool IsCasModeSelected => SelectedMode == CASMode;

    public override bool IsRemoteModeSelected => true;

    public override bool IsLocalModeSelected => true;

    public override bool IsDetachModeSelected => true;

    /// <summary>
    /// Each of these pass-through properties stores into the model first and then notifies, so the
    /// model always holds the displayed value.
    /// </summary>
    public string PVText { get => _pidModel.PVText; set { _pidModel.PVText = value; OnPropertyChanged("PVText"); } }
    public string SPText { get => _pidModel.SPText; set { _pidModel.SPText = value; OnPropertyChanged("SPText"); } }
    public string MVText { get => _pidModel.MVText; set { _pidModel.MVText = value; OnPropertyChanged("MVText"); } }
    public string CVText { get => _pidModel.CVText; set { _pidModel.CVText = value; OnPropertyChanged("CVText"); } }

    public int PVMaximumViewRow { get => _pidModel.PVMaximumViewRow; set { _pidModel.PVMaximumViewRow = value; OnPropertyChanged("PVMaximumViewRow"); } }
    public int PVValueViewRow { get => _pidModel.PVValueViewRow; set { _pidModel.PVValueViewRow = value; OnPropertyChanged("PVValueViewRow"); } }
    public int SPValueViewRow { get => _pidModel.SPValueViewRow; set { _pidModel.SPValueViewRow = value; OnPropertyChanged("SPValueViewRow"); } }
    public int PVMinimumViewRow { get => _pidModel.PVMinimumViewRow; set { _pidModel.PVMinimumViewRow = value; OnPropertyChanged("PVMinimumViewRow"); } }

    public int MVMaximumViewRow { get => _pidModel.MVMaximumViewRow; set { _pidModel.MVMaximumViewRow = value; OnPropertyChanged("MVMaximumViewRow"); } }

    public int CVValueViewRow { get => _pidModel.CVValueViewRow; set { _pidModel.CVValueViewRow = value; OnPropertyChanged("CVValueViewRow"); } }
    public int MVValueViewRow { get => _pidModel.MVValueViewRow; set { _pidModel.MVValueViewRow = value; OnPropertyChanged("MVValueViewRow"); } }

    public int MVMinimumViewRow { get => _pidModel.MVMinimumViewRow; set { _pidModel.MVMinimumViewRow = value; OnPropertyChanged("MVMinimumViewRow"); } }

    public bool IsEnabledMvInput { get => _pidModel.IsEnabledMvInput; set { _pidModel.IsEnabledMvInput = value; OnPropertyChanged("IsEnabledMvInput"); } }
    public bool IsEnabledCvInput { get => _pidModel.IsEnabledCvInput; set { _pidModel.IsEnabledCvInput = value; OnPropertyChanged("IsEnabledCvInput"); } }

    /// <summary>
    /// Raises every IsChange…State flag along with ChangeValue, since each flag compares
    /// ChangeValue's binding; CanChangeValue reads three of these flags.
    /// </summary>
    public override ChangeValueViewModel ChangeValue
    {
      get => _changeValue;
      set
      {
        _changeValue = value;
        OnPropertyChanged("ChangeValue");
        OnPropertyChanged("IsChangeValueState");
        OnPropertyChanged("IsChangeSPValueState");
        OnPropertyChanged("IsChangeMVValueState");
        OnPropertyChanged("IsChangeCVValueState");
      }
    }

    public bool IsChangeCVValueState => ChangeValue is not null && ChangeValue.ValueChangedBinding == CVBinding;

    public ModeMessagesViewModel ModeMessages { get; }
    public MessageViewInfoViewModel SetMVMessage { get; }
    public MessageViewInfoViewModel SetCVMessage { get; }
    public MessageViewInfoViewModel SetSPMessage { get; }

    /// <summary>
    /// Reads the model's button each time rather than caching it; the constructor adjusts this same
    /// instance.
    /// </summary>
    public FaceplateDisplayButtonViewModel PidFaceplateDisplayButton => _pidModel.PidFaceplateDisplayButton.ViewModel;

    public string MonAnSItemPath
    {
      get => _pidModel.MonAnSItemPath;
      set
      {
        _pidModel.MonAnSItemPath = value;
        OnPropertyChanged("MonAnSItemPath");
        // Re-resolves after every path change, so MonAnS always matches the current path.
        MonAnSResolve();
      }
    }

    public MonAnSControlViewModel MonAnS { get; private set; }

    public override bool IsSPID => true;

    #endregion //Public ViewModel properties

    #region Public ViewModel commands

    public ICommand ShowSelectedMonAnSItemViewCommand { get; }

    #endregion //Public ViewModel commands

    #endregion //Properties

    #region Constructors

    public SPIDViewModel(Base.SPID pidModel, WeakEventsBus eventsBus)
      : base(pidModel, eventsBus)
    {
      // Must run before anything else, because the Source properties used just below read from
      // _pidModel.
      _pidModel = pidModel ?? throw new ArgumentNullException("SPIDViewModel argument pidModel is null.");
      ShowSelectedMonAnSItemViewCommand = new ViewCommand(ShowSelectedMonAnSItemView);

      // Each binding starts from its stored source string with scale clamping on. The Subscribe
      // callback feeds later source edits back into the matching Source property.
      PVBinding = new TagBindingViewModel(PVSource) { IsEnabledClampScale = true }.Subscribe(source => PVSource = source);
      SVBinding = new TagBindingViewModel(SVSource) { IsEnabledClampScale = true }.Subscribe(source => SVSource = source);
      MVBinding = new TagBindingScaleViewModel(MVSource) { IsEnabledClampScale = true }.Subscribe(source => MVSource = source);

      MVCASBinding = new TagBindingViewModel(MVCASSource) { IsEnabledClampScale = true }.Subscribe(source => MVCASSource = source);
      CVBinding = new TagBindingScaleViewModel(CVSource) { IsEnabledClampScale = true }.Subscribe(source => CVSource = source);

      Title = Name + "/" + "PIDConL";

      // When MV is checked and CV is not, MVBinding is given CVBinding through SetCascade.
      if (!CVBinding.IsChecked && MVBinding.IsChecked)
        MVBinding.SetCascade(CVBinding);

      ModeMessages = new ModeMessagesViewModel(_pidModel.ModeMessages);
      SetMVMessage = new MessageViewInfoViewModel("Изменение MV", _pidModel.SetMVMessage);
      SetCVMessage = new MessageViewInfoViewModel("Изменение CV", _pidModel.SetCVMessage);
      SetSPMessage = new MessageViewInfoViewModel("Изменение SP", _pidModel.SetSPMessage);

      // Registration happens only inside the viewer, and only for bindings that are set. Unbound
      // tags are never added to the data access provider.
      if (BaseViewModel.UsedInViewer)
      {
        // Every MV read then triggers MVReadedHandler, which mirrors the value to OutBinding.
        if (MVBinding.IsSet)
          MVBinding.ValueReaded += MVReadedHandler;

        if (MVCASBinding.IsSet)
        {
          ServiceContext.DataAccessProvider.AddReadBinding(MVCASBinding.CurrentBinding);
          ServiceContext.DataAccessProvider.AddWriteBinding(MVCASBinding.CurrentBinding);
        }

        if (CVBinding.IsSet)
        {
          ServiceContext.DataAccessProvider.AddReadBinding(CVBinding.CurrentBinding);
          ServiceContext.DataAccessProvider.AddWriteBinding(CVBinding.CurrentBinding);
        }
      }
      else
      {
        MVCASBinding.SetClampValue(10);
        CVBinding.SetClampValue(10);
      }

      // Trend items are built only in the viewer; elsewhere Trend keeps whatever the base class
      // assigned.
      if (BaseViewModel.UsedInViewer)
        Trend = new Pcs7TrendCollectionViewModel(GetTrendItems());

      Variants = GetVariants();
      // Variant comes from the base class. If it matches none of the four list entries,
      // SelectedVariant is null.
      SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

      // The button text and visibility are copied once, and the model's text is then cleared. A
      // later view model built over the same model skips this block and keeps the button's own
      // values.
      if (!string.IsNullOrEmpty(_pidModel.BottomButtonText))
      {
        PidFaceplateDisplayButton.IsHide = !_pidModel.ShowBottomButton;
        PidFaceplateDisplayButton.Text = _pidModel.BottomButtonText;
        _pidModel.BottomButtonText = null;
      }
    }

    #endregion //Constructors

    #region Public methods

    /// <summary>
    /// Resolution goes from path to project item to faceplate. Any failed step leaves MonAnS null
    /// and still raises the change, so the limits page check sees the cleared value.
    /// </summary>
    public void MonAnSResolve()
    {
      if (!string.IsNullOrEmpty(MonAnSItemPath))
      {
        BaseViewModel item = _pidModel.Project.GetItem(MonAnSItemPath);
        if (item is not null && item.IsItem)
        {
          MonAnSControlViewModel monAnS = item.GetFaceplate() as MonAnSControlViewModel;
          if (monAnS is not null)
          {
            MonAnS = monAnS;
            OnPropertyChanged("MonAnS");
            return;
          }
        }
      }

      MonAnS = null;
      OnPropertyChanged("MonAnS");
    }

    /// <summary>
    /// Maps message placeholders to bindings, with "{SV}" and "{SP}" both meaning SVBinding. Any
    /// other template, including a cascade one, returns null.
    /// </summary>
    public override TagBindingViewModel GetBindingByTemplate(string template)
    {
      switch (template)
      {
        case "{MV}":
          return MVBinding;

        case "{CV}":
          return CVBinding;

        case "{SV}":
        case "{SP}":
          return SVBinding;

        case "{PV}":
          return PVBinding;

        case "{MD}":
          return MDBinding;

        case "{MOS}":
          return MOSBinding;

        default:
          return null;
      }
    }

    public override string ToString()
    {
      return "SPID";
    }

    #endregion //Public methods

    #region Protected methods

    /// <summary>
    /// The value is first formatted in the binding's engineering units; the case then fills in the
    /// message text. For example, SetSP with SVBinding uses SetSPMessage. Types without a case get
    /// text of the form "&lt;type&gt; = &lt;value&gt;". Every path ends by adding the item to alarm
    /// storage.
    /// </summary>
    protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks, TagBindingViewModel binding)
    {
      AlarmItem alarmItem = CreateBlankMessage(tripTicks, binding);
      alarmItem.ActionValue = binding.ToEUFormattedString(value);

      switch (controlCommandType)
      {
        case ControlCommandTypes.SwitchMode:
          ModeMessages.MessageConfigure(alarmItem, this);
          break;

        case ControlCommandTypes.SetMV:
          SetMVMessage.MessageConfigure(alarmItem, this, binding);
          break;

        case ControlCommandTypes.SetCV:
          SetCVMessage.MessageConfigure(alarmItem, this, binding);
          break;

        case ControlCommandTypes.SetSP:
          SetSPMessage.MessageConfigure(alarmItem, this, binding);
          break;

        case ControlCommandTypes.BlockCommand:
          BlockCommandMessages.MessageConfigure(alarmItem, (IBlockCommandMessage)this);
          break;

        case ControlCommandTypes.PowerCommand:
          PowerMessages.MessageConfigure(alarmItem, (IPowerMessage)this);
          break;

        default:
          alarmItem.SetDefault($"{controlCommandType} = {value}");
          break;
      }

      AmbientContext.AlarmStorageContext.Storage.Add(alarmItem);
    }

    #endregion //Protected methods

    #region Private methods

    private void ShowSelectedMonAnSItemView()
    {
      // The path setter already resolves MonAnS, so the explicit call after it repeats that
      // resolution. An empty or non-item selection leaves the path unchanged.
      BaseViewModel item = _pidModel.Project.ShowSelectedItem();

      if (item is not null && item.IsItem)
      {
        this.MonAnSItemPath = item.GetPathInsideProject();
        MonAnSResolve();
      }
    }

    #endregion //Private methods

    #region Command Executes

    /// <summary>
    /// Works only in the viewer and only for string parameters. Closing all panels first keeps a
    /// single panel open. Each panel's ExtendedProcessing logs the entered value against the
    /// binding it edits.
    /// </summary>
    protected override void ExecuteChangeValue(object parameter)
    {
      if (!BaseViewModel.UsedInViewer)
        return;

      if (parameter is not string)
        return;

      string command = (string)parameter;

      #region SetSP

      if (command.Equals("SP"))
      {
        CloseAllChangePanels();
        ChangeValue = new OriginChangeValueViewModel(SPText, SVBinding, this)
        {
          ExtendedProcessing = (sv) =>
          {
            AddMessage(ControlCommandTypes.SetSP, sv, DateTime.Now.Ticks, SVBinding);
          }
        };
      }
      #endregion //SetSP

      #region SetMV

      else if (IsEnabledMvInput && command.Equals("MV"))
      {
        CloseAllChangePanels();
        ChangeValue = new OriginChangeValueViewModel(MVText, this.MVBinding, this)
        {
          ExtendedProcessing = (mv) =>
          {
            AddMessage(ControlCommandTypes.SetMV, mv, DateTime.Now.Ticks, MVBinding);
          }
        };
      }
      #endregion //SetMV

      #region SetCV

      else if (IsEnabledCvInput && command.Equals("CV"))
      {
        CloseAllChangePanels();
        ChangeValue = new OriginChangeValueViewModel(CVText, this.CVBinding, this)
        {
          ExtendedProcessing = (cv) =>
          {
            AddMessage(ControlCommandTypes.SetCV, cv, DateTime.Now.Ticks, CVBinding);
          }
        };
      }

      #endregion //SetCV
    }

    /// <summary>
    /// Each quantity is refused while its own panel is already open. SP is refused in cascade mode,
    /// where SPBinding shows the cascade value instead of SVBinding. MV and CV are refused in
    /// automatic mode when AUTOMode is enabled. For example, "MV" in automatic mode returns false;
    /// in manual mode it returns true.
    /// </summary>
    protected override bool CanChangeValue(object parameter)
    {
      if (!BaseViewModel.UsedInViewer)
        return false;

      if (parameter is not string)
        return false;

      string command = (string)parameter;

      if (command.Equals("SP") && !IsChangeSPValueState)
      {
        if (SelectedMode == CASMode)
          return false;

        return true;
      }

      if (IsEnabledMvInput && command.Equals("MV") && !IsChangeMVValueState)
      {
        if (SelectedMode == AUTOMode && AUTOMode.IsEnabled)
          return false;

        return true;
      }

      if (IsEnabledCvInput && command.Equals("CV") && !IsChangeCVValueState)
      {
        if (SelectedMode == AUTOMode && AUTOMode.IsEnabled)
          return false;

        return true;
      }

      return false;
    }

    /// <summary>
    /// Uses the same checks as CanChangeValue, minus every mode condition, so SP stays available in
    /// cascade mode and MV stays available in automatic mode.
    /// </summary>
    protected override bool CanChangeValueAlwaysAvailable(object parameter)
    {
      if (!BaseViewModel.UsedInViewer)
        return false;

      if (parameter is not string)
        return false;

      string command = (string)parameter;

      if (command.Equals("SP") && !IsChangeSPValueState)
        return true;

      if (IsEnabledMvInput && command.Equals("MV") && !IsChangeMVValueState)
        return true;

      if (IsEnabledCvInput && command.Equals("CV") && !IsChangeCVValueState)
        return true;

      return false;
    }

    /// <summary>
    /// Mirrors each MV read into OutBinding when that binding is set. Any exception from the write
    /// is swallowed inside the read handler.
    /// </summary>
    private void MVReadedHandler(object sender, ValueReadedEventArgs args)
    {
      try
      {
        if (OutBinding.IsSet)
          ServiceContext.DataAccessProvider.Write(OutBinding.CurrentBinding, MVBinding.CurrentBinding.Value);
      }
      catch
      {
      }
    }

    #endregion //Command Executes

    /// <summary>
    /// Returns a new list on each call, so the constructor's SelectedVariant refers to an item in
    /// its own copy.
    /// </summary>
    public override List<VariantViewModel> GetVariants()
    {
      return new List<VariantViewModel>()
      {
        new VariantViewModel(1, "Обычный"),
        new VariantViewModel(2, "УДиС"),
        new VariantViewModel(3, "ПСП"),
        new VariantViewModel(4, "УПН")
      };
    }

    /// <summary>
    /// Hands back the same Base.SPID instance passed to the constructor, so edits made through this
    /// view model show up in it.
    /// </summary>
    public override BaseControlProcess GetModel()
    {
      return _pidModel;
    }
  }
}
