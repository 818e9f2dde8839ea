/*
 * Builds a MonAnS faceplate view model with fixed sample values for design view. All state is set
 * in the constructor. It derives the alarm thresholds from the PV scale and writes them into both
 * the PV binding and a separate imitation PV binding. It then fills most tag bindings with empty
 * placeholders and selects the starting variant from GetVariants. The threshold steps must run
 * before the limits objects that take those values are built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model;
using Trainer.Model.ViewModel;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;

namespace Trainer.Faceplates.MonAnS.ViewModel.Design
{
	public sealed class MonAnSControlViewModelDesign : BaseControlProcessViewModelDesign
	{
		#region Методы и свойства, обеспечивающие бинд кнопок в разных вариантах

		public override bool IsAllowedLimitsPage => true;
		public override bool IsAllowedParametersPage => true;
		public override bool IsAllowedTrendsPage => true;

		#endregion

		#region Fields

		/// <summary>
		/// Maximum and Minimum take the PV scale ends. The four thresholds between them are set in
		/// the constructor at equal fifths of that span.
		/// </summary>
		public double Maximum { get; set; }

		public double HiHi { get; set; }

		public double Hi { get; set; }

		public double Lo { get; set; }

		public double LoLo { get; set; }

		public double Minimum { get; set; }

		public bool IsEnabledSelfAlarms { get; set; }
		public bool IsEnabledExportSelfAlarms { get; set; }

		public TagBindingViewModelDesign AckCmdBinding { get; set; }

		public TagBindingViewModelDesign AlmBinding { get; set; }

		public bool IsEnabledSendThresholds { get; set; }

		public TagBindingViewModelDesign MaximumBinding { get; set; }

		public TagBindingViewModelDesign HiHiBinding { get; set; }

		public TagBindingViewModelDesign HiBinding { get; set; }

		public TagBindingViewModelDesign LoBinding { get; set; }

		public TagBindingViewModelDesign LoLoBinding { get; set; }

		public TagBindingViewModelDesign MinimumBinding { get; set; }

		public bool IsEnabledOuterAlarms { get; set; }
        /// <summary>
        /// Outer alarm values are integers, not measurements. The constructor sets them to a
        /// descending 4, 3, 2, 1 from HiHi to LoLo, with NROuter at 0.
        /// </summary>
        public int NROuter { get; set; }
		public int HiHiOuter { get; set; }
		public int HiOuter { get; set; }
		public int LoOuter { get; set; }
		public int LoLoOuter { get; set; }
		public bool HiHiOuterEnabled { get; set; }
		public bool HiOuterEnabled { get; set; }
		public bool LoOuterEnabled { get; set; }
		public bool LoLoOuterEnabled { get; set; }	
		public bool OuterImitationGranted { get; set; }

		public TagBindingViewModelDesign ImitationBinding { get; set; }
		public TagBindingViewModelDesign PVImitationBinding { get; set; }
		public bool InnerImitationGranted { get; set; }
        /// <summary>
        /// Fixed status codes: -1 for failed, 0 for unacknowledged, 1 for acknowledged. Imitation
        /// state uses 1 for on and 0 for off.
        /// </summary>
        public int FailCode => -1;
        public int UnacknowledgedCode => 0;
        public int AcknowledgedCode => 1;
        public int ImitationEnabled => 1;
        public int ImitationDisabled => 0;

		public bool IsOuterFailed { get; set; }

		public bool IsImitationMode => true;

		public LimitsMessagesViewModelDesign LimitsMessages { get; set; }

		public SwitchMessagesViewModelDesign ImitationMessages { get; }

		public ICommand ShowAlarmsCommand { get; private set; }
		public ICommand ShowHistoryCommand { get; private set; }

		#endregion

		#region Methods

		public MonAnSControlViewModelDesign()
		{
			Title = "1TT109/MonAnS";
			Name = "1TT109";
			Description = "Температура нестабильного конденсата";

			IsModeChangable = false;
			LimitsMessages = new LimitsMessagesViewModelDesign();

			ImitationMessages = SwitchMessagesViewModelDesign.Imitation();

			// The thresholds below are computed from these two values, so they must be read before
			// the delta step.
			Maximum = PVBinding.Scale.Maximum;
			Minimum = PVBinding.Scale.Minimum;

			// The span is split into five equal steps, and each threshold sits one step below the
			// previous one. For a 0 to 100 scale, delta is 20, giving HiHi 80, Hi 60, Lo 40 and
			// LoLo 20.
			var delta = (Maximum - Minimum) / 5.0;
			HiHi = Maximum - delta;
			Hi = HiHi - delta;
			Lo = Hi - delta;
			LoLo = Lo - delta;

			IsEnabledSelfAlarms = true;
			IsEnabledAlarmsLog = true;

			IsEnabledExportSelfAlarms = false;

			PVBinding.Scale.MeasureUnit = "МПа";
			// Uses the derived thresholds but leaves LoLo disabled. The imitation binding below
			// enables all four.
			PVBinding.Limits = new AlarmLimitsViewModel(new AlarmLimits { HiHi = HiHi, Hi = Hi, Lo = Lo, LoLo = LoLo, HiHiEnabled = true, HiEnabled = true, LoEnabled = true, LoLoEnabled = false });

			AckCmdBinding = TagBindingViewModelDesign.Empty;
			AlmBinding = TagBindingViewModelDesign.Empty;

			IsEnabledSendThresholds = false;

			MaximumBinding = TagBindingViewModelDesign.Empty;
			HiHiBinding = TagBindingViewModelDesign.Empty;
			HiBinding = TagBindingViewModelDesign.Empty;
			LoBinding = TagBindingViewModelDesign.Empty;
			LoLoBinding = TagBindingViewModelDesign.Empty;
			MinimumBinding = TagBindingViewModelDesign.Empty;

			IsEnabledOuterAlarms = false;
            NROuter = 0;
            HiHiOuter = 4;
			HiOuter = 3;
			LoOuter = 2;
			LoLoOuter = 1;
			HiHiOuterEnabled = true;
			HiOuterEnabled = true;
			LoOuterEnabled = true;
			LoLoOuterEnabled = true;
			OuterImitationGranted = false;

			ImitationBinding = TagBindingViewModelDesign.Empty;
			// The imitation value has its own fixed 0 to 100 scale but reuses the thresholds
			// derived from the PV scale. The two only line up when the PV scale is also 0 to 100.
			PVImitationBinding = new TagBindingViewModelDesign(string.Empty)
			{
				Value = RandomValue.GetValue(),
				Scale = new ValueScaleViewModel(new ValueScale { Format = "F1", MeasureUnit = "МПа", Maximum = 100, Minimum = 0 }),
				Limits = new AlarmLimitsViewModel(new AlarmLimits { HiHi = HiHi, Hi = Hi, Lo = Lo, LoLo = LoLo, HiHiEnabled = true, HiEnabled = true, LoEnabled = true, LoLoEnabled = true })
			};
			InnerImitationGranted = true;

			ShowAlarmsCommand = ViewCommand.ClampCant;
			ShowHistoryCommand = ViewCommand.ClampCant;

			IsOuterFailed = true;

			Variant = 1; // Вариант 1 - обычный, вариант 2 - УПН
			// Variants must be filled before the lookup. FirstOrDefault leaves SelectedVariant
			// null if Variant matches no entry.
			Variants = GetVariants();
			SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
		}

		#endregion

		public override string ToString()
		{
			return "Analog Control";
		}

		public override List<VariantViewModel> GetVariants()
		{
			// Builds a new list on each call. Any Variant value set elsewhere must be one of these
			// two numbers.
			return new List<VariantViewModel>
			{
				new VariantViewModel(1, "Обычный"),
				new VariantViewModel(2, "УПН")
			};
		}
	}
}
