/*
 * Builds a PID faceplate view model whose values are all fixed in its constructor, with no model
 * behind it. It exposes the same property names as SPIDViewModel, but as plain auto-properties
 * that raise no change notifications. The constructor fills these members in order: texts, scales,
 * tag bindings, the three modes, view rows and variants. That order matters because several scales
 * are copied from scales set just before them. The mode predicates and SPBinding read
 * SelectedMode, so they reflect the manual mode chosen at the end of construction.
 */
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;
using Shared.MvvmHelpers;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MessageInfo.ViewModel.Design;
using Trainer.Faceplates.MonAnS.ViewModel.Design;
using Trainer.Model;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.SPID.ViewModel.Design
{
  public sealed class SPIDViewModelDesign : BaseControlProcessViewModelDesign
	{
    #region Properties

    #region Public override properties

    /// <summary>
    /// MonAnS is assigned only in the constructor, so once construction finishes this is true.
    /// </summary>
    public override bool IsAllowedLimitsPage => MonAnS is not null;

    public override bool IsAllowedTrendsPage => true;

    #endregion //Public override properties

    #region Public ViewModel properties

    public TagBindingViewModelDesign MVCASBinding { get; set; }

    public TagBindingViewModelDesign CVBinding { get; set; }

    public string MVCASSource { get; set; }

    public string CVSource { get; set; }

    /// <summary>
    /// Returns MVCASBinding only in cascade mode and only when that binding reports IsSet;
    /// otherwise it returns SVBinding. With SelectedMode left at MANMode, this returns SVBinding.
    /// </summary>
    public TagBindingViewModelDesign SPBinding
    {
      get
      {
        if (this.SelectedMode == this.CASMode && this.MVCASBinding.IsSet)
          return this.MVCASBinding;
        return this.SVBinding;
      }
    }

    public override bool IsManModeSelected => this.SelectedMode == this.MANMode;

    public override bool IsAutoModeSelected => this.SelectedMode == this.AUTOMode;

    public override bool IsCasModeSelected => this.SelectedMode == this.CASMode;

    public override bool IsRemoteModeSelected => true;

    public override bool IsLocalModeSelected => true;

    public override bool IsDetachModeSelected => true;

    public string PVText { get; set; }
    public string SPText { get; set; }
    public string MVText { get; set; }
    public string CVText { get; set; }

    public int PVMaximumViewRow { get; set; }
    public int PVValueViewRow { get; set; }
    public int SPValueViewRow { get; set; }
    public int PVMinimumViewRow { get; set; }

    public int MVMaximumViewRow { get; set; }
    public int CVValueViewRow { get; set; }
    public int MVValueViewRow { get; set; }
    public int MVMinimumViewRow { get; set; }

    public bool IsEnabledMvInput { get; set; }
    public bool IsEnabledCvInput { get; set; }

    /// <summary>
    /// True only while a change panel is open and its ValueChangedBinding is CVBinding.
    /// </summary>
    public bool IsChangeCVValueState => ChangeValue is not null && ChangeValue.ValueChangedBinding == CVBinding;

    public ModeMessagesViewModelDesign ModeMessages { get; }
    public MessageViewInfoViewModelDesign SetMVMessage { get; }
    public MessageViewInfoViewModelDesign SetCVMessage { get; }
    public MessageViewInfoViewModelDesign SetSPMessage { get; }

    public FaceplateDisplayButtonViewModelDesign PidFaceplateDisplayButton { get; }

    public string MonAnSItemPath { get; set; }

    public MonAnSControlViewModelDesign MonAnS { get; private set; }

    public override bool IsSPID => true;

    #endregion //Public ViewModel properties

    #region Public ViewModel commands

    public ICommand ShowSelectedMonAnSItemViewCommand { get; }

    #endregion //Public ViewModel commands

    #endregion //Properties

    #region Constructors

    public SPIDViewModelDesign()
    {
      Name = "1TV110_reg";
      Description = "Регулятор для температуры 1TV110_reg";
      Title = Name + "/" + "PIDConL";

      // No project lookup is wired here; the command is the shared ViewCommand.ClampCan instance.
      ShowSelectedMonAnSItemViewCommand = ViewCommand.ClampCan;

      ModeMessages = new ModeMessagesViewModelDesign();
      SetMVMessage = new MessageViewInfoViewModelDesign("Изменение MV", "Контроль - {MV}");
      SetCVMessage = new MessageViewInfoViewModelDesign("Изменение CV", "Выход - {CV}");
      SetSPMessage = new MessageViewInfoViewModelDesign("Изменение SP", "Задание - {SP}");

      PidFaceplateDisplayButton = new FaceplateDisplayButtonViewModelDesign() { Text = "Клапан " + Name };

      PVBinding.Scale.MeasureUnit = "⁰C";

      // Runs after the ⁰C unit is set on PVBinding, so the copied SV scale carries that unit too.
      SVBinding.Scale = ValueScaleViewModel.CopyFrom(PVBinding.Scale);
      MVBinding.Scale = new ValueScaleViewModel(new ValueScale() { Format = "F1", MeasureUnit = "%", Maximum = 100, Minimum = 0 });

      // Both copies run after the MV scale is built, so MVCASBinding and CVBinding each get a 0 to
      // 100 range with "F1" format and "%" unit, independent of MVBinding's scale object.
      MVCASBinding = new TagBindingViewModelDesign(string.Empty) { Value = MVBinding.Value, Scale = ValueScaleViewModel.CopyFrom(MVBinding.Scale) };
      CVBinding = new TagBindingViewModelDesign(string.Empty) { Value = RandomValue.GetValue(), Scale = ValueScaleViewModel.CopyFrom(MVBinding.Scale) };

      // The modes get codes 0, 1 and 2. SPBinding and the Is…ModeSelected predicates compare
      // SelectedMode against these instances.
      MANMode = new TextDiscreteState() { IsEnabled = true, Text = "Ручной", Code = 0 }.ViewModel;
      AUTOMode = new TextDiscreteState() { IsEnabled = true, Text = "Автоматический", Code = 1 }.ViewModel;
      CASMode = new TextDiscreteState() { IsEnabled = true, Text = "Каскадный", Code = 2 }.ViewModel;

      // Starting in manual mode makes IsManModeSelected true, and IsAutoModeSelected and
      // IsCasModeSelected false.
      SelectedMode = MANMode;

      PVText = "Вход";
      SPText = "Уставка";
      MVText = "Эхоконтроль";
      CVText = "Выход";

      // Row indices 0 to 7 set the vertical order: PV maximum, PV value, SP value, PV minimum, MV
      // maximum, CV value, MV value, MV minimum.
      PVMaximumViewRow = 0;
      PVValueViewRow = 1;
      SPValueViewRow = 2;
      PVMinimumViewRow = 3;
      MVMaximumViewRow = 4;
      CVValueViewRow = 5;
      MVValueViewRow = 6;
      MVMinimumViewRow = 7;

      MaxPercentageStepInChangeValuePanel = 2.5;
      IsPercentageChangeValuePanel = true;

      // Only MV entry is enabled; with CV input off, the CV change panel cannot be opened.
      IsEnabledMvInput = true;
      IsEnabledCvInput = false;

      Variant = 1;
      // Variant 1 matches the first entry, "Обычный". If no entry matched, FirstOrDefault would
      // leave SelectedVariant null.
      Variants = GetVariants();
      SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

      MonAnSItemPath = "Form1/Item1";
      MonAnS = new MonAnSControlViewModelDesign();
    }

    #endregion //Constructors

    public override string ToString()
    {
      return "SPID";
    }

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
  }
}
