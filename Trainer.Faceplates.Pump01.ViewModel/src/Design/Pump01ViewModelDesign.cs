/*
 * Supplies fixed sample data so the pump faceplate can be drawn in a designer without any data
 * provider. The constructor fills in names, scales, bindings, colours, the current state and
 * command, and the two selectable modes, and then picks a variant. The mode flags compare
 * SelectedMode with the MANMode, AUTOMode and CASMode objects by reference, so they are true only
 * when the same instance is selected. The properties mirror those of the run-time pump view model.
 */
using Trainer.Faceplates.Base.ViewModel.Design;
using Shared.MvvmCore;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Trainer.Model;
using Trainer.Model.Pumps;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MessageInfo.ViewModel.Design;
using Trainer.Model.ViewModel;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model.Valves;

namespace Trainer.Faceplates.Pump01.ViewModel.Design
{
    public sealed class Pump01ViewModelDesign : BaseControlProcessViewModelDesign
    {
        public override bool IsAllowedTrendsPage => true;

        /// <summary>
        /// Состояние насоса
        /// </summary>
        public TagBindingViewModelDesign STTBinding { get; set; }

        /// <summary>
        /// Цвет работающего насоса
        /// </summary>
        public Color WorkingColor { get; set; }

        /// <summary>
        /// Цвет отключенного насоса
        /// </summary>
        public Color StoppedColor { get; set; }

        /// <summary>
        /// Битовый вход оператора
        /// </summary>
        public TagBindingViewModelDesign CmdSetBinding { get; set; }

        /// <summary>
        /// Битовый вход аварии
        /// </summary>
        public TagBindingViewModelDesign AlarmBinding { get; set; }

        /// <summary>
        /// Текущее состояние насоса
        /// </summary>
        public PumpStates CurrentState { get; set; }

        /// <summary>
        /// Цвет текущего состояния насоса
        /// </summary>
        public Color CurrentStateColor { get; set; }

        #region Properties

        /// <summary>
        /// Признак активности ручного режима
        /// </summary>
        public override bool IsManModeSelected => this.SelectedMode == this.MANMode;

        /// <summary>
        /// Признак активности автоматического режима
        /// </summary>
        public override bool IsAutoModeSelected => this.SelectedMode == this.AUTOMode;

        /// <summary>
        /// Признак активности каскадного режима
        /// </summary>
        public override bool IsCasModeSelected => this.SelectedMode == this.CASMode;

        /// <summary>
        /// Remote, local and detach flags are constant true and do not depend on SelectedMode.
        /// </summary>
        public override bool IsRemoteModeSelected => true;

        public override bool IsLocalModeSelected => true;

        public override bool IsDetachModeSelected => true;

        /// <summary>
        /// Коллекция сообщений по смене режима управления в архиве сообщений
        /// </summary>
        public ModeMessagesViewModelDesign ModeMessages { get; }

        /// <summary>
        /// Коллекция сообщений по командам в архиве сообщений
        /// </summary>
        public PumpCommandMessagesViewModelDesign PumpCommandMessages { get; }

        /// <summary>
        /// Коллекция сообщений по состоянию в архиве сообщений
        /// </summary>
        public PumpStateMessagesViewModelDesign StateMessages { get; }

        /// <summary>
        /// Информация об изменении заданного параметра насоса 
        /// </summary>
        public MessageViewInfoViewModelDesign SetMVMessage { get; }

        public bool IsMVScaling { get; set; }

        public FaceplateDisplayButtonViewModelDesign PidFaceplateDisplayButton { get; }

        public double ItemWidth { get; set; }

        public double ItemHeight { get; set; }

        public override bool IsPump01 => true;

        #endregion Properties

        /// <summary>
        /// Order matters here: Name is used by Title and by the PID button text, and OpeningText is
        /// used for the command label, so each must be set before its use.
        /// </summary>
        public Pump01ViewModelDesign()
        {
            this.ItemWidth = 90;
            this.ItemHeight = 85;

            this.Name = "1-Н-1.1";
            this.Description = "Насос 1-Н-1.1";
            // Title joins the name and a fixed suffix, giving "1-Н-1.1/MotL"; the run-time view
            // model builds it the same way.
            this.Title = this.Name + "/" + @"MotL";

            this.ModeMessages = new ModeMessagesViewModelDesign();
            this.PumpCommandMessages = new PumpCommandMessagesViewModelDesign();
            this.StateMessages = new PumpStateMessagesViewModelDesign();
            this.SetMVMessage = new MessageViewInfoViewModelDesign("Изменение скорости", "Скорость - {MV}");
            // The button text is built from Name and reads "Регулятор 1-Н-1.1" here.
            this.PidFaceplateDisplayButton = new FaceplateDisplayButtonViewModelDesign()
            {
                Text = "Регулятор " + this.Name
            };

            // PVBinding is not created in this class, so it must already exist from the base
            // class; only its scale is changed: whole numbers, об/мин, maximum 3000.
            this.PVBinding.Scale.Format = "F0";
            this.PVBinding.Scale.MeasureUnit = "об/мин";
            this.PVBinding.Scale.Maximum = 3000;

            // MVBinding is replaced with a binding that has an empty source and a random sample
            // value, scaled from 0 to 3000 with no decimals.
            this.MVBinding = new TagBindingViewModelDesign(String.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new ValueScaleViewModel(new ValueScale
                {
                    Format = "F0",
                    MeasureUnit = "об/мин",
                    Maximum = 3000,
                    Minimum = 0
                })
            };

            // State, command and alarm bindings all use the shared Empty binding.
            this.STTBinding = TagBindingViewModelDesign.Empty;
            this.CmdSetBinding = TagBindingViewModelDesign.Empty;
            this.AlarmBinding = TagBindingViewModelDesign.Empty;

            this.WorkingColor = Colors.Green;
            this.StoppedColor = Colors.Gray;
            this.OpeningText = "Включить";
            this.ClosingText = "Отключить";

            // The sample state is AUTO, shown in the working colour, which matches the defaults
            // the run-time model sets outside the viewer.
            this.CurrentState = PumpStates.AUTO;
            this.CurrentStateColor = this.WorkingColor;

            this.CurrentCommand = ValveCommands.Open;
            this.CurrentCommandText = OpeningText;

            // Only the view models of the modes are kept; codes 0 and 1 are the values the
            // run-time model writes to the mode tag when that mode is selected.
            this.MANMode = new TextDiscreteState()
            {
                IsEnabled = true,
                Text = "Ручной",
                Code = 0
            }.ViewModel;
            this.AUTOMode = new TextDiscreteState()
            {
                IsEnabled = true,
                Text = "Авт.(ПИД)",
                Code = 1
            }.ViewModel;
            // Selecting this exact MANMode instance makes IsManModeSelected true, because the
            // check is by reference.
            this.SelectedMode = this.MANMode;

            // The choice list holds only manual and automatic modes, with no cascade entry.
            this.ModeItems = new List<TextDiscreteStateViewModel> { this.MANMode, this.AUTOMode };

            this.MaxPercentageStepInChangeValuePanel = 5.0;
            this.IsPercentageChangeValuePanel = false;
            this.IsMVScaling = false;


            // Variant must be set before the lookup. FirstOrDefault then finds Regular, the first
            // of the two entries; a variant missing from the list would leave SelectedVariant
            // null.
            this.Variant = ModelVariants.Regular;
            this.Variants = this.GetVariants();
            this.SelectedVariant = this.Variants.FirstOrDefault(variant => variant.Variant == this.Variant);
        }

        public override string ToString()
        {
            return "Pump 01";
        }

        /// <summary>
        /// Builds a new list on each call, with the regular and PN variants in that order.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
        {
            return new List<VariantViewModel>
            {
                new VariantViewModel(ModelVariants.Regular, "Обычный"),
                new VariantViewModel(ModelVariants.PN, "УПН"),
            };
        }
    }
}
