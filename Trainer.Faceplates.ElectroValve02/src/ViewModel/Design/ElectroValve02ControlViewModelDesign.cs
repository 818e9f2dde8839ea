/*
 * Fills a valve faceplate view model with fixed sample data so that the control looks populated
 * without live tags. All the work happens in the constructor. It sets the size and naming and
 * creates the message view models. It gives the PV scale a percent unit and builds the MV,
 * full-stroke-time and power-off-time bindings with a value from RandomValue on a 0–100
 * one-decimal scale, leaving the other bindings empty. It then sets per-state colors and texts,
 * limits, the current state, the two control modes, error flags and command colors, and the
 * current-state fields copy the intermediate values, so those must be assigned first.
 */
using System.ComponentModel;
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

namespace Trainer.Faceplates.ElectroValve02.ViewModel.Design
{
    public sealed class ElectroValve02ControlViewModelDesign : BaseControlProcessViewModelDesign
    {
        #region Properties

        /// <summary>
        /// The constructor leaves this as TagBindingViewModelDesign.Empty, as it does the command
        /// and error bindings below.
        /// </summary>
        public TagBindingViewModelDesign STTBinding { get; set; }
        /// <summary>
        /// Fixed to true for this sample model, because the override has no setter.
        /// </summary>
        public override bool IsElectroValve02 => true;

        //Цвета
        public Color ClosedColor { get; set; }
        public Color IntermediateColor { get; set; }
        public Color OpenedColor { get; set; }

        public Color ClosedTextColor { get; set; }
        public Color IntermediateTextColor { get; set; }
        public Color OpenedTextColor { get; set; }
        public Color DetachedTextColor { get; set; }

        public string ClosedText { get; set; }
        public string IntermediateText { get; set; }
        public string OpenedText { get; set; }
        public string DetachedText { get; set; }

        /// <summary>
        /// Sample boundaries, set to 2 and 98 in the constructor with both enable flags switched
        /// on.
        /// </summary>
        public double CloseLimit { get; set; }
        public double OpenLimit { get; set; }
        public bool IsEnabledCloseLimit { get; set; }
        public bool IsEnabledOpenLimit { get; set; }

        //Привязки данных
        public TagBindingViewModelDesign CmdOnBinding { get; set; }
        public TagBindingViewModelDesign CmdOffBinding { get; set; }
        public TagBindingViewModelDesign CmdStopBinding { get; set; }
        public TagBindingViewModelDesign SetBinding { get; set; }
        public TagBindingViewModelDesign ErrorCloseBinding { get; set; }
        public TagBindingViewModelDesign ErrorOpenBinding { get; set; }
        public TagBindingViewModelDesign FullStrokeTimeBinding { get; set; }
        public TagBindingViewModelDesign PowerOffTimeBinding { get; set; }

        public Color OpenCommandTextColor { get; set; }
        public Color CloseCommandTextColor { get; set; }
        public Color StopCommandTextColor { get; set; }

        //параметры для текущего состояния ЗД
        public ValveStates CurrentState { get; set; }
        public Color CurrentStateColor { get; set; }
        /// <summary>
        /// Has a private setter, so only this class writes it, and the constructor gives it
        /// IntermediateTextColor.
        /// </summary>
        public Color CurrentStateTextColor { get; private set; }

        public bool HasErrorClose { get; set; }
        public bool HasErrorOpen { get; set; }

        //сообщения для описания
        public ModeMessagesViewModelDesign ModeMessages { get; }
        public ValveCommandMessagesViewModelDesign ValveCommandMessages { get; }
        public ValveStateMessagesViewModelDesign StateMessages { get; }

        /// <summary>
        /// Sample dimensions, set to 50 wide by 60 high in the constructor.
        /// </summary>
        public double ItemWidth { get; set; }
        public double ItemHeight { get; set; }

        #endregion
        public ElectroValve02ControlViewModelDesign() : base()
        {
            ItemWidth = 50;
            ItemHeight = 60;

            // Title copies the value Name holds at this point, so this assignment does not carry a
            // later change of Name over to Title.
            Name = "ЗД_1";
            Description = "Отсечной клапан";
            Title = Name;

            // These get-only properties can be assigned only here in the constructor.
            ModeMessages = new ModeMessagesViewModelDesign();
            ValveCommandMessages = new ValveCommandMessagesViewModelDesign();
            StateMessages = new ValveStateMessagesViewModelDesign();

            //PV занчение
            base.PVBinding.Scale.MeasureUnit = "%";

            //MV сигнал полнота открытия/закрытия ЗД, %
            MVBinding = new TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new ValueScaleViewModel(new ValueScale()
                {
                    Format = "F1",
                    MeasureUnit = string.Empty,
                    Maximum = 100,
                    Minimum = 0
                })
            };
            STTBinding = TagBindingViewModelDesign.Empty;

            //Привязки команд
            CmdOnBinding = TagBindingViewModelDesign.Empty;
            CmdOffBinding = TagBindingViewModelDesign.Empty;
            CmdStopBinding = TagBindingViewModelDesign.Empty;
            SetBinding = TagBindingViewModelDesign.Empty;

            ErrorCloseBinding = TagBindingViewModelDesign.Empty;
            ErrorOpenBinding = TagBindingViewModelDesign.Empty;

            // Uses the same 0–100, one-decimal scale as the MV binding but with a seconds unit,
            // and the power-off-time binding below repeats this setup.
            FullStrokeTimeBinding = new TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new ValueScaleViewModel(new ValueScale()
                {
                    Format = "F1",
                    MeasureUnit = "сек",
                    Maximum = 100,
                    Minimum = 0
                })
            };
            // Gets its own binding and scale objects rather than sharing the ones built for the
            // full stroke time.
            PowerOffTimeBinding = new TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new ValueScaleViewModel(new ValueScale()
                {
                    Format = "F1",
                    MeasureUnit = "сек",
                    Maximum = 100,
                    Minimum = 0
                })
            };

            //цвета
            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Lime;

            ClosedTextColor = Colors.Yellow;
            IntermediateTextColor = Colors.Black;
            OpenedTextColor = Colors.Black;
            DetachedTextColor = Colors.Black;

            //текст
            ClosedText = "Закрыт";
            IntermediateText = "Промежуточное";
            OpenedText = "Открыт";
            DetachedText = "Отключен";

            //граница полностью открытого/закрытого
            CloseLimit = 2;
            OpenLimit = 98;

            // Both limits are switched on, so the sample shows them as active.
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;       
            
            //текущее состояние задвижки
            CurrentState = ValveStates.Intermediate;
            // Copies the intermediate color, text and text color set above to match CurrentState,
            // and moving this block above those assignments would copy default values instead.
            CurrentStateColor = IntermediateColor;
            CurrentStateText = IntermediateText;
            CurrentStateTextColor = IntermediateTextColor;

            //режимы управления
            MANMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Ручной",
                Code = 0
            }.ViewModel;

            AUTOMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Авт.(ПИД)",
                Code = 1
            }.ViewModel;

            // Uses the same instance as the first item of ModeItems, so the selected mode matches
            // a list entry by reference.
            SelectedMode = MANMode;

            ModeItems = new System.Collections.Generic.List<TextDiscreteStateViewModel>()
            {
                MANMode,
                AUTOMode
            };

            //параметры входных аварийных сигналов
            HasErrorClose = true;
            // Sample error flags that show the close error as active and the open error as
            // inactive.
            HasErrorOpen = false;

            //цвета комманд
            OpenCommandColor = Colors.Lime;
            // These four command colors are members not declared in this class, while their text
            // colors below are the ones declared here.
            CloseCommandColor = Colors.Black;
            StopCommandColor = Colors.Gray;
            // DetachCommandColor gets no matching text color in this constructor.
            DetachCommandColor = Colors.LightGray;

            CloseCommandTextColor = Colors.Yellow;
            StopCommandTextColor = Colors.Black;
            OpenCommandTextColor = Colors.Black;
        }

        /// <summary>
        /// Fixed label returned whenever the object is converted to a string.
        /// </summary>
        public override string ToString() => "Electro Valve 02";
    }
}
