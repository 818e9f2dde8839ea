/*
 * Fills a valve faceplate view model with fixed sample values and holds no logic of its own. The
 * constructor assigns every field once: sizes and name, a percentage MV binding, empty command and
 * state bindings, position limits and colours, two mode items, and the variant list. The read-only
 * message and button properties return objects created in that constructor, so each call returns
 * the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model;
using Trainer.Model.Valves;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.RegValve02.ViewModel.Design
{
  public sealed class RegValve02ControlViewModelDesign : BaseControlProcessViewModelDesign
  {
    private ModeMessagesViewModelDesign modeMessages;
    private ValveCommandMessagesViewModelDesign valveCommandMessages;
    private ValveStateMessagesViewModelDesign stateMessages;
    private FaceplateDisplayButtonViewModelDesign pidFaceplateDisplayButton;

    public override bool IsAllowedTrendsPage => true;

    public override bool IsRegValve02 => true;

    public RegValve02ControlViewModelDesign()
    {
      ItemWidth = 75.0;
      ItemHeight = 90.0;
      Name = "1NV805i";
      Description = "Отсечной клапан";
      // With the sample name this gives "1NV805i/VlvMotL"; it is computed once, so setting Name
      // later does not change Title.
      Title = Name + "/VlvMotL";
      modeMessages = new ModeMessagesViewModelDesign();
      valveCommandMessages = new ValveCommandMessagesViewModelDesign();
      stateMessages = new ValveStateMessagesViewModelDesign();
      pidFaceplateDisplayButton = new FaceplateDisplayButtonViewModelDesign();
      PVBinding.Scale.MeasureUnit = "%";
      // The MV scale runs from 0 to 100 with one decimal place ("F1"), so a value such as 42.37
      // shows as 42.4 %.
      MVBinding = new TagBindingViewModelDesign(string.Empty)
      {
        Value = RandomValue.GetValue(),
        Scale = new ValueScaleViewModel(new ValueScale()
        {
          Format = "F1",
          MeasureUnit = "%",
          Maximum = 100,
          Minimum = 0
        })
      };
      // The shared Empty instance stands in for each unbound tag, so these four properties refer
      // to one object.
      STTBinding = TagBindingViewModelDesign.Empty;
      CmdOnBinding = TagBindingViewModelDesign.Empty;
      CmdOffBinding = TagBindingViewModelDesign.Empty;
      CmdStopBinding = TagBindingViewModelDesign.Empty;
      ClosedColor = System.Windows.Media.Colors.Black;
      IntermediateColor = System.Windows.Media.Colors.Yellow;
      OpenedColor = System.Windows.Media.Colors.Green;
      // Both limits sit just inside the 0–100 scale and are enabled, so positions at or near the
      // ends can fall inside the closed or opened band.
      CloseLimit = 4.9;
      OpenLimit = 94.9;
      IsEnabledCloseLimit = true;
      IsEnabledOpenLimit = true;
      // The state and its colour are set separately, so they only match because IntermediateColor
      // was assigned above; change both together.
      CurrentState = ValveStates.OnTravel;
      CurrentStateColor = IntermediateColor;
      MANMode = new TextDiscreteState()
      {
        IsEnabled = true,
        Text = "Ручной",
        Code = (int)ManualAutomaticRemoteMode.Manual
      }.ViewModel;
      AUTOMode = new TextDiscreteState()
      {
        IsEnabled = true,
        Text = "Авт.(ПИД)",
        Code = (int)ManualAutomaticRemoteMode.Automatic
      }.ViewModel;
      // SelectedMode must be one of the instances placed in ModeItems, so the same MANMode object
      // is reused here.
      SelectedMode = MANMode;
      ModeItems = new() { MANMode, AUTOMode };
      MaxPercentageStepInChangeValuePanel = 2.5;
      IsPercentageChangeValuePanel = true;
      // Variant must be set before the lookup below. If no entry in GetVariants has that number,
      // FirstOrDefault leaves SelectedVariant null.
      Variant = 1;
      Variants = GetVariants();
      SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
    }

    public override string ToString() => "Reg Valve 02";

    public TagBindingViewModelDesign STTBinding { get; set; }

    public System.Windows.Media.Color ClosedColor { get; set; }

    public System.Windows.Media.Color IntermediateColor { get; set; }

    public System.Windows.Media.Color OpenedColor { get; set; }

    public double CloseLimit { get; set; }

    public double OpenLimit { get; set; }

    public bool IsEnabledCloseLimit { get; set; }

    public bool IsEnabledOpenLimit { get; set; }

    public TagBindingViewModelDesign CmdOnBinding { get; set; }

    public TagBindingViewModelDesign CmdOffBinding { get; set; }

    public TagBindingViewModelDesign CmdStopBinding { get; set; }

    public ValveStates CurrentState { get; set; }

    public System.Windows.Media.Color CurrentStateColor { get; set; }

    public ModeMessagesViewModelDesign ModeMessages => modeMessages;

    public ValveCommandMessagesViewModelDesign ValveCommandMessages => valveCommandMessages;

    public ValveStateMessagesViewModelDesign StateMessages => stateMessages;

    public FaceplateDisplayButtonViewModelDesign PidFaceplateDisplayButton => pidFaceplateDisplayButton;

    public double ItemWidth { get; set; }

    public double ItemHeight { get; set; }

    /// <summary>
    /// Each call builds a new list with variants 1 and 2, so the constructor's lookup for Variant 1
    /// selects the first entry.
    /// </summary>
    public override List<VariantViewModel> GetVariants()
    {
      return new List<VariantViewModel>()
      {
        new VariantViewModel(1, "Обычный"),
        new VariantViewModel(2, "УПН")
      };
    }
  }
}
