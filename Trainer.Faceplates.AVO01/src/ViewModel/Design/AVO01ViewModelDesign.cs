/*
 * Design-time counterpart of the AVO faceplate view model. It exposes the same bindable members as
 * plain auto-properties filled with fixed sample values, so the faceplate can be previewed without
 * a data access provider. All values are set in the constructor; no tag is read or written and no
 * message is logged. STT, CmdSet and Alarm use empty bindings, while PV and MV get an F0 format, a
 * speed unit and a maximum of 485, and MV also gets a value from RandomValue.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Trainer.Faceplates.MessageInfo.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.Base;
using Trainer.Model;
using Trainer.Model.ViewModel;
using Trainer.Model.Valves;
using Trainer.Model.Pumps;

using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;

namespace Trainer.Faceplates.AVO01.ViewModel.Design
{
    /// <summary>
    /// Unlike the runtime view model, this class takes no model. Its message, colour and binding
    /// members are independent sample data.
    /// </summary>
    public sealed class AVO01ViewModelDesign : BaseControlProcessViewModelDesign
    {
        #region ViewModel's IsAllowedTrendsPage

        public override bool IsAllowedTrendsPage => true;

        #endregion

        #region ViewModel's binding

        /// <summary>
        /// Получает или задает STTBinding.
        /// </summary>
        /// <value>STTBinding.</value>
        public TagBindingViewModelDesign STTBinding { get; set; }

        #endregion

        #region ViewModel's WorkingColor

        /// <summary>
        /// Получает или задает WorkingColor.
        /// </summary>
        /// <value>WorkingColor.</value>
        public Color WorkingColor { get; set; }

        #endregion

        #region ViewModel's StoppedColor

        /// <summary>
        /// Получает или задает StoppedColor.
        /// </summary>
        /// <value>StoppedColor.</value>
        public Color StoppedColor { get; set; }

        #endregion

        #region ViewModel's CmdSetBinding

        /// <summary>
        /// Получает или задает CmdSetBinding.
        /// </summary>
        /// <value>CmdSetBinding.</value>
        public TagBindingViewModelDesign CmdSetBinding { get; set; }

        #endregion

        #region ViewModel's AlarmBinding

        /// <summary>
        /// Получает или задает AlarmBinding.
        /// </summary>
        /// <value>AlarmBinding.</value>
        public TagBindingViewModelDesign AlarmBinding { get; set; }

        #endregion

        #region ViewModel's state properties
                                     
        /// <summary>
        /// Получает состояние насоса.
        /// </summary>
        /// <value>Состояние насоса.</value>
        public PumpStates CurrentState { get; set; }

        /// <summary>
        /// Возвращает цвет текущего состояния насоса.
        /// </summary>
        /// <value>Цвет текущего состояния насоса.</value>
        public Color CurrentStateColor { get; set; }

        #region Mode messages

        /// <summary>
        /// Возвращает сообщения для режима "Ручной".
        /// </summary>
        /// <value>Сообщения для режима "Ручной".</value>
        public ModeMessagesViewModelDesign ModeMessages { get; }

        #endregion

        #region Command messages

        /// <summary>
        /// Возвращает сообщения для команд "Закрыто"/"Открыто"
        /// </summary>
        /// <value>Сообщения для команд.</value>
        public PumpCommandMessagesViewModelDesign PumpCommandMessages { get; }

        #endregion

        #region State messages

        /// <summary>
        /// Возвращает сообщения для обратной связи.
        /// </summary>
        /// <value>Сообщения для обратной связи.</value>
        public PumpStateMessagesViewModelDesign StateMessages { get; }

        #endregion

        #region MV change messages

        /// <summary>
        /// Возвращает сообщения для изменения задания.
        /// </summary>
        /// <value>Сообщения для изменения задания.</value>
        public MessageViewInfoViewModelDesign SetMVMessage { get; }

        #endregion

        #endregion

        #region Item properties

        /// <summary>
        /// Получает или задает ItemSize.
        /// </summary>
        /// <value>Ширина Item.</value>
        public double ItemWidth { get; set; }

        /// <summary>
        /// Получает или задает ItemSize.
        /// </summary>
        /// <value>Высота Item.</value>
        public double ItemHeight { get; set; }

        public override bool IsAVO01 => true;

        #endregion

        public AVO01ViewModelDesign() : base()
        {
            // Sample size, name and description, with the title following the Name/Mot pattern.
            ItemWidth = 105;
            ItemHeight = 105;
            Name = $"1АВО1/С-В1";
            Description = "Вентилятор охлаждения";
            Title = $"{Name}/Mot";
            // The message view models are get-only, so they can be assigned only here.
            ModeMessages = new ModeMessagesViewModelDesign();
            PumpCommandMessages = new PumpCommandMessagesViewModelDesign();
            StateMessages = new PumpStateMessagesViewModelDesign();
            SetMVMessage = new MessageViewInfoViewModelDesign("Изменение скорости", "Скорость - {MV}");
            // PVBinding comes from the base class, and only its scale is adjusted here. MVBinding
            // is replaced with a new design binding that has its own scale from 0 to 485.
            PVBinding.Scale.Format = "F0";
            PVBinding.Scale.MeasureUnit = "об/мин";
            PVBinding.Scale.Maximum = 485;
            MVBinding =
                new TagBindingViewModelDesign(string.Empty)
                {
                    Value = RandomValue.GetValue(),
                    Scale = new ValueScaleViewModel(
                        new ValueScale
                        {
                            Format = "F0",
                            MeasureUnit = "об/мин",
                            Maximum = 485,
                            Minimum = 0
                        })
                };
            // Empty bindings leave the STT, command and alarm displays unbound in the designer.
            STTBinding = TagBindingViewModelDesign.Empty;
            CmdSetBinding = TagBindingViewModelDesign.Empty;
            AlarmBinding = TagBindingViewModelDesign.Empty;

            // Order matters: WorkingColor and OpeningText must be set before CurrentStateColor and
            // CurrentCommandText copy them, or those would take default values.
            WorkingColor = Colors.Green;
            StoppedColor = Colors.Gray;
            OpeningText = "Управление";
            ClosingText = "Отключить";
            CurrentState = PumpStates.Turning;
            CurrentStateColor = WorkingColor;
            CurrentCommand = ValveCommands.Reset;
            CurrentCommandText = OpeningText;
            // The modes are built before SelectedMode and ModeItems use them. Only manual (code 0)
            // and automatic (code 1) are listed.
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 0 }.ViewModel;
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 1 }.ViewModel;
            SelectedMode = MANMode;
            ModeItems = new List<TextDiscreteStateViewModel> { MANMode, AUTOMode };
            MaxPercentageStepInChangeValuePanel = 5;
            IsPercentageChangeValuePanel = false;
            // Variant 1 makes SelectedVariant the first preset returned by GetVariants.
            Variant = 1;
            Variants = GetVariants();
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
        }

        public override string ToString()
        {
            return "AVO 01";
        }

        /// <summary>
        /// Same two presets, codes 1 and 2, as in the runtime view model.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
        {
            List<VariantViewModel> variants = new List<VariantViewModel>()
                {
                    new VariantViewModel(1, "Обычный"),
                    new VariantViewModel(2, "УПН")
                };
            return variants;
        }
    }
}
