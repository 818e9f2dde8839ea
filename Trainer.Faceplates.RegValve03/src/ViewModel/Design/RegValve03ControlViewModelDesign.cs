/*
 * Design-time view model for a regulating valve faceplate: it fills its display properties with
 * fixed sample values so the control shows populated content without live data. The constructor
 * does all the work, setting bindings, colors, limits, texts, modes and variants. The mode flags
 * compare the selected mode by reference against the three mode instances built here. The CV and
 * MV cascade bindings take their scale from MVBinding, so the order inside the constructor
 * matters. Setpoint changes are refused and a single variant is offered.
 */
namespace Trainer.Faceplates.RegValve03.ViewModel.Design
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Media;

	using DataAccess.CommonBinding.ViewModel.Design;

	using Trainer.Faceplates.Base;
	using Trainer.Faceplates.Base.ViewModel;
	using Trainer.Faceplates.Base.ViewModel.Design;
	using Trainer.Faceplates.MessageInfo.ViewModel;
	using Trainer.Faceplates.MessageInfo.ViewModel.Design;
	using Trainer.Model;
	using Trainer.Model.ViewModel;
	using Trainer.Model.Valves;

public sealed class RegValve03ControlViewModelDesign : BaseControlProcessViewModelDesign
	{
		public override bool IsAllowedTrendsPage => true;

		public TagBindingViewModelDesign STTBinding { get; set; }

		public Color ClosedColor { get; set; }

		public Color IntermediateColor { get; set; }

		public Color OpenedColor { get; set; }

		public Color ClosedTextColor { get; set; }

		public Color IntermediateTextColor { get; set; }

		public Color OpenedTextColor { get; set; }

		public double CloseLimit { get; set; }

		public double OpenLimit { get; set; }

		public bool IsEnabledCloseLimit { get; set; }

		public bool IsEnabledOpenLimit { get; set; }

		public TagBindingViewModelDesign CmdOnBinding { get; set; }

		public TagBindingViewModelDesign CmdOffBinding { get; set; }

		public TagBindingViewModelDesign CmdStopBinding { get; set; }

		public TagBindingViewModelDesign MVCmdBinding { get; set; }

		public Color OpenCommandTextColor { get; set; }

		public Color CloseCommandTextColor { get; set; }

		public Color StopCommandTextColor { get; set; }

		public string OpenedText { get; set; }

		public string ClosedText { get; set; }

		public ValveStates CurrentState { get; set; }

		public Color CurrentStateColor { get; set; }

		public Color CurrentCommandTextColor { get; set; }

		public Color CurrentStateTextColor { get; set; }

		public TagBindingViewModelDesign MVCASBinding { get; set; }

		public TagBindingViewModelDesign CVBinding { get; set; }

		/// <summary>
		/// Reference equality means these flags are true only for the exact instances created in
		/// the constructor; an equal-looking TextDiscreteStateViewModel built elsewhere would not
		/// match.
		/// </summary>
		public override bool IsManModeSelected => ReferenceEquals(SelectedMode, MANMode);

		public override bool IsAutoModeSelected => ReferenceEquals(SelectedMode, AUTOMode);

		public override bool IsCasModeSelected => ReferenceEquals(SelectedMode, CASMode);

		/// <summary>
		/// Remote, local and detach flags are fixed at true, so all three indicators show as
		/// selected at once.
		/// </summary>
		public override bool IsRemoteModeSelected => true;

		public override bool IsLocalModeSelected => true;

		public override bool IsDetachModeSelected => true;

		public string MVText { get; set; }

		public string CVText { get; set; }

		public int MVMaximumViewRow { get; set; }

		public int CVValueViewRow { get; set; }

		public int MVValueViewRow { get; set; }

		public int MVMinimumViewRow { get; set; }

		public bool IsEnabledMvInput { get; set; }

		public bool IsEnabledCvInput { get; set; }

		public ModeMessagesViewModelDesign ModeMessages { get; }

		public ValveCommandMessagesViewModelDesign ValveCommandMessages { get; }

		public ValveStateMessagesViewModelDesign StateMessages { get; }

		public MessageViewInfoViewModelDesign SetMVMessage { get; }

		public MessageViewInfoViewModelDesign SetCVMessage { get; }

		/// <summary>
		/// True only while the change-value panel is bound to this very CVBinding instance; a null
		/// ChangeValue gives false instead of throwing.
		/// </summary>
		public bool IsChangeCVValueState => ChangeValue != null && ReferenceEquals(ChangeValue.ValueChangedBinding, this.CVBinding);

		public FaceplateDisplayButtonViewModelDesign PidFaceplateDisplayButton { get; }

		public override bool IsRegValve03 => true;

		public RegValve03ControlViewModelDesign()
		{
			Name= "1NV805i";

			Description = "Отсечной клапан";

			Title = $"{Name}/VlvMotL";

			this.ModeMessages = new ModeMessagesViewModelDesign();
			this.ValveCommandMessages = new ValveCommandMessagesViewModelDesign();
			this.StateMessages = new ValveStateMessagesViewModelDesign();
			this.SetMVMessage = new MessageViewInfoViewModelDesign("Изменение MV", "Выход - {MV}");
			this.SetCVMessage = new MessageViewInfoViewModelDesign("Изменение CV", "Контроль - {CV}");

			this.PidFaceplateDisplayButton = new FaceplateDisplayButtonViewModelDesign() { Text = "РЕГУЛЯТОР" };

			this.PVBinding.Scale.MeasureUnit = "%";

			// MVBinding's scale is replaced before MVCASBinding and CVBinding read it, so both get
			// format F1, unit % and range 0 to 100; moving this line below them would hand them
			// MVBinding's earlier scale.
			this.MVBinding.Scale = new DataAccess.CommonBinding.ViewModel.ValueScaleViewModel(new DataAccess.CommonBinding.ValueScale() { Format = "F1", MeasureUnit = "%", Maximum = 100, Minimum = 0 });
			// The cascade binding starts at MVBinding's current value and takes its scale through
			// CopyFrom of MVBinding's scale.
			this.MVCASBinding =
				new TagBindingViewModelDesign(string.Empty)
				{
					Value = this.MVBinding.Value,
					Scale = DataAccess.CommonBinding.ViewModel.ValueScaleViewModel.CopyFrom(this.MVBinding.Scale)
				};

			// CV gets a random sample value but the same scale settings as MV.
			this.CVBinding =
				new TagBindingViewModelDesign(string.Empty)
				{
					Value = RandomValue.GetValue(),
					Scale = DataAccess.CommonBinding.ViewModel.ValueScaleViewModel.CopyFrom(this.MVBinding.Scale)
				};

			this.STTBinding = TagBindingViewModelDesign.Empty;

			this.CmdOnBinding = TagBindingViewModelDesign.Empty;
			this.CmdOffBinding = TagBindingViewModelDesign.Empty;
			this.CmdStopBinding = TagBindingViewModelDesign.Empty;

			this.MVCmdBinding = new TagBindingViewModelDesign(string.Empty) 
			{ 
			    Value = RandomValue.GetValue() 
			};
		    // This scale has the same settings as MVBinding's but is built directly rather than
		    // through CopyFrom.
		    this.MVCmdBinding.Scale = new DataAccess.CommonBinding.ViewModel.ValueScaleViewModel(new DataAccess.CommonBinding.ValueScale() { Format = "F1", MeasureUnit = "%", Maximum = 100, Minimum = 0 });

			this.ClosedColor = Colors.Black;
			this.IntermediateColor = Colors.Yellow;
			this.OpenedColor = Colors.Green;

			this.ClosedTextColor = Colors.White;
			this.IntermediateTextColor = Colors.Black;
			this.OpenedTextColor = Colors.White;

			this.CloseLimit = 4.9;
			this.OpenLimit = 94.9;

			this.IsEnabledCloseLimit = true;
			this.IsEnabledOpenLimit = true;

			this.OpeningText = "Открыть";
			this.ClosingText = "Закрыть";
			this.OpenedText = "Открыт";
			this.ClosedText = "Закрыт";
			this.StoppingText = "Стоп";

			this.CloseCommandTextColor = Colors.White;
			this.StopCommandTextColor = Colors.White;
			this.OpenCommandTextColor = Colors.White;

			// The sample state is Intermediate, so its fill and text colors are read from the
			// intermediate values assigned above; these lines must stay after those assignments or
			// they would read unset colors.
			this.CurrentState = ValveStates.Intermediate;
			this.CurrentStateColor = this.IntermediateColor;
			this.CurrentStateTextColor = this.IntermediateTextColor;

			// The state caption reuses StoppingText rather than OpenedText or ClosedText.
			this.CurrentStateText = this.StoppingText;

			this.CurrentCommand = ValveCommands.Close;
			// CloseCommandColor is not assigned in this constructor, so the command color is
			// whatever the base class holds.
			this.CurrentCommandColor = this.CloseCommandColor;
			this.CurrentCommandText = this.ClosingText;
			this.CurrentCommandTextColor = this.CloseCommandTextColor;

			// Each mode is built from a TextDiscreteState and only its ViewModel is kept, with
			// codes 0, 1 and 2 for manual, automatic and cascade.
			this.MANMode = new TextDiscreteState() { IsEnabled = true, Text = "Ручной", Code = 0 }.ViewModel;
			this.AUTOMode = new TextDiscreteState() { IsEnabled = true, Text = "Автоматический", Code = 1 }.ViewModel;
			this.CASMode = new TextDiscreteState() { IsEnabled = true, Text = "Каскадный", Code = 2 }.ViewModel;

			// Selecting MANMode makes IsManModeSelected true and the automatic and cascade flags
			// false.
			this.SelectedMode = this.MANMode;

			this.ModeItems = new List<TextDiscreteStateViewModel>() { this.MANMode, this.AUTOMode, this.CASMode };

			this.CVText = "Эхоконтроль";
			this.MVText = "Выход";

			// Rows 0 to 3 place maximum, MV value, CV value and minimum in that order.
			this.MVMaximumViewRow = 0;
			this.MVValueViewRow = 1;
			this.CVValueViewRow = 2;
			this.MVMinimumViewRow = 3;

			// The change-value panel works in percent, with a largest step of 2.5.
			this.MaxPercentageStepInChangeValuePanel = 2.5;
			this.IsPercentageChangeValuePanel = true;

			this.IsEnabledMvInput = true;
			this.IsEnabledCvInput = false;

			this.Variant = 1;
			this.Variants = this.GetVariants();
			// Variant 1 matches the only entry GetVariants returns, so SelectedVariant is that
			// entry; any other number would make FirstOrDefault return null.
			this.SelectedVariant = this.Variants.FirstOrDefault(variant => variant.Variant == this.Variant);

			this.HasBlockCommand = false;
		}

		public override string ToString()
		{
			return "Reg Valve 03";
		}

		/// <summary>
		/// Returning false regardless of the parameter disables setpoint changes in this sample.
		/// </summary>
		protected override bool CanChangeSetpoint(object parameter)
		{
			return false;
		}

		public override List<VariantViewModel> GetVariants()
		{
			// A new one-entry list is built on every call.
			return new List<VariantViewModel> { new VariantViewModel(1, "УПН") };
		}
	}
}
