/*
 * Supplies fixed sample data for a louver faceplate view model at design time, so the view can
 * render without live tags. The constructor sets everything once, in order: layout size, name and
 * title, the message view models, the PV unit and a random MV, empty bindings, state colors and
 * limits, two modes, and the variant list. Some steps read values set just before them: Title uses
 * Name, CurrentStateColor copies IntermediateColor, SelectedMode and ModeItems use the two mode
 * instances, and SelectedVariant searches the list that GetVariants returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model;
using Trainer.Model.Valves;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Louvers02.ViewModel.Design
{
	public sealed class Louvers02ViewModelDesign : BaseControlProcessViewModelDesign
	{
		public override bool IsLouvers02 => true;
		public override bool IsAllowedTrendsPage => true;

		public TagBindingViewModelDesign STTBinding { get; set; }
		public Color ClosedColor { get; set; }
		public Color IntermediateColor { get; set; }
		public Color OpenedColor { get; set; }
		public double CloseLimit { get; set; }
		public double OpenLimit { get; set; }
		public bool IsEnabledCloseLimit { get; set; }
		public bool IsEnabledOpenLimit { get; set; }

		public TagBindingViewModelDesign CmdOnBinding { get; set; }
		public TagBindingViewModelDesign CmdOffBinding { get; set; }
		public TagBindingViewModelDesign CmdStopBinding { get; set; }
		public TagBindingViewModelDesign SetBinding { get; set; }
		public TagBindingViewModelDesign ErrorCloseBinding { get; set; }
		public TagBindingViewModelDesign ErrorOpenBinding { get; set; }
		public ValveStates CurrentState { get; set; }
		public Color CurrentStateColor { get; set; }
		public bool HasErrorClose { get; set; }
		public bool HasErrorOpen { get; set; }

		public ModeMessagesViewModelDesign ModeMessages { get; }
		public ValveCommandMessagesViewModelDesign ValveCommandMessages { get; }
		public ValveStateMessagesViewModelDesign StateMessages { get; }

		public double ItemWidth { get; set; }
		public double ItemHeight { get; set; }

		public Louvers02ViewModelDesign()
		{
			ItemWidth = 130;
			ItemHeight = 55;

			Name = "1GV608";
			Description = "Нижние жалюзи 1АВО2/C";
			// Title is built from Name, so it must come after Name is set; here it gives
			// "1GV608/Vlr".
			Title = Name + "/Vlr";

			ModeMessages = new ModeMessagesViewModelDesign();
			ValveCommandMessages = new ValveCommandMessagesViewModelDesign();
			StateMessages = new ValveStateMessagesViewModelDesign();

			// PVBinding is not created here, so it must already be set by the time this line runs,
			// or it throws.
			PVBinding.Scale.MeasureUnit = "%";
			// The MV shows a random value on a 0 to 100 scale, formatted with one decimal and no
			// unit.
			MVBinding = new TagBindingViewModelDesign(string.Empty)
			{
				Value = RandomValue.GetValue(),
				Scale = new ValueScaleViewModel(
					new ValueScale()
					{
						Format = "F1",
						MeasureUnit = string.Empty,
						Maximum = 100,
						Minimum = 0
					})
			};
			// These bindings take the shared Empty design binding rather than a new instance each.
			STTBinding = TagBindingViewModelDesign.Empty;
			CmdOnBinding = TagBindingViewModelDesign.Empty;
			CmdOffBinding = TagBindingViewModelDesign.Empty;
			CmdStopBinding = TagBindingViewModelDesign.Empty;
			SetBinding = TagBindingViewModelDesign.Empty;
			ErrorCloseBinding = TagBindingViewModelDesign.Empty;
			ErrorOpenBinding = TagBindingViewModelDesign.Empty;

			OpenedColor = Colors.Green;
			IntermediateColor = Colors.Yellow;
			ClosedColor = Colors.Gray;
			CloseLimit = 4.9;
			OpenLimit = 94.9;
			IsEnabledCloseLimit = true;
			IsEnabledOpenLimit = true;
			OpenCommandColor = Colors.Green;
			StopCommandColor = Colors.Yellow;
			CloseCommandColor = Colors.Gray;
			CurrentState = ValveStates.Percents;
			// Color is a struct, so this copies the yellow value; a later change to
			// IntermediateColor does not reach CurrentStateColor.
			CurrentStateColor = IntermediateColor;
			MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 0 }.ViewModel;
			AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 1 }.ViewModel;
			// SelectedMode is the same instance as the first entry of ModeItems, so a selector
			// bound to both shows manual mode chosen.
			SelectedMode = MANMode;
			ModeItems = new List<TextDiscreteStateViewModel> { MANMode, AUTOMode };
			// One error flag is set and the other cleared, so the design view shows both the set
			// and the clear look.
			HasErrorClose = true;
			HasErrorOpen = false;
			Variant = 1;
			Variants = GetVariants();
			// Looks up variant 1 in the list just built; FirstOrDefault would give null if no
			// entry had that number.
			SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
		}

		/// <summary>
		/// Returns fixed text whatever Name holds.
		/// </summary>
		public override string ToString()
		{
			return "Louvers 02";
		}

		/// <summary>
		/// Builds a new list on each call; the constructor calls it once and keeps the result in
		/// Variants.
		/// </summary>
		public override List<VariantViewModel> GetVariants()
		{
			return new List<VariantViewModel>
					{
						new VariantViewModel(1, "Обычный"),
						new VariantViewModel(2, "УПН"),
					};
		}
	}
}
