/*
 * Supplies fixed sample data for the custom valve faceplate so it can be shown without a live data
 * source. Everything is filled in once in the constructor. The constructor sets display sizes,
 * names, commands and message view models first, then the tag bindings, then the per-state colors
 * and texts, then the current state that copies from those colors and texts, and finally the mode
 * list. None of the properties change after that, so the object is a static snapshot.
 */
using DataAccess.CommonBinding.ViewModel.Design;
using DataAccess.Service;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.CustomValve01.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model;
using Trainer.Model.Valves;
using Shared.MvvmHelpers;

namespace Trainer.Faceplates.CustomValve01.ViewModel.Design
{
    /// <summary>
    /// The base class supplies members assigned here but not declared, such as Name, PVBinding,
    /// MVBinding, CurrentStateText, the mode properties and IsAutoModeSelected.
    /// </summary>
    public sealed class CustomValve01FaceplateViewModelDesign : BaseControlProcessViewModelDesign
    {
        #region bindings

        public TagBindingViewModelDesign STTBinding { get; set; }

        #endregion bindings

        #region properties

        #region visual properties

        public Color ClosedColor { get; set; }
        public Color IntermediateColor { get; set; }
        public Color OpenedColor { get; set; }
        public Color ClosedTextColor { get; set; }
        public Color IntermediateTextColor { get; set; }
        public Color OpenedTextColor { get; set; }
        public Color DetachedTextColor { get; set; }
        public string? ClosedText { get; set; }
        public string? IntermediateText { get; set; }
        public string? OpenedText { get; set; }
        public string? DetachedText { get; set; }
        public double CloseLimit { get; set; }
        public double OpenLimit { get; set; }
        public bool IsEnabledCloseLimit { get; set; }
        public bool IsEnabledOpenLimit { get; set; }

        #endregion

        public TagBindingViewModelDesign CmdOnBinding { get; set; }
        public TagBindingViewModelDesign CmdOffBinding { get; set; }
        public TagBindingViewModelDesign CmdStopBinding { get; set; }

        public TagBindingViewModelDesign SetBinding { get; set; }

        public TagBindingViewModelDesign AlarmBinding { get; set; }

        public bool IsProtected { get; set; }

        public ValveStates CurrentState { get; set; }

        public Color CurrentStateColor { get; set; }

        /// <summary>
        /// The private setter means only the constructor gives this a value, copied from
        /// IntermediateTextColor.
        /// </summary>
        public Color CurrentStateTextColor { get; private set; }

        public int CurrentAlarmCode { get; set; }
        public ModeMessagesViewModelDesign ModeMessages { get; }
        public ValveCommandMessagesViewModelDesign ValveCommandMessages { get; }
        public ValveStateMessagesViewModelDesign StateMessages { get; }

        public double ItemWidth { get; set; }
        public double ItemHeight { get; set; }

        /// <summary>
        /// Always true for this design type, so code that checks this flag on the base type can
        /// tell it apart.
        /// </summary>
        public override bool IsCustomValve01 => true;

        #endregion

        #region commands

        public ICommand OpenCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }
        public ICommand StopCommand { get; private set; }
        public ICommand DeblockCommand { get; private set; }

        #endregion commands

        public CustomValve01FaceplateViewModelDesign()
        {
            ItemWidth = 100;
            ItemHeight = 70;
            Name = "1NV805i";
            Description = "Отсечной клапан";
            Title = $"{Name}/VlvMotL";

            // All four commands point at the same ViewCommand.ClampCan object, so none of them is
            // distinct at design time.
            OpenCommand = ViewCommand.ClampCan;
            CloseCommand = ViewCommand.ClampCan;
            StopCommand = ViewCommand.ClampCan;
            DeblockCommand = ViewCommand.ClampCan;

            ModeMessages = new ModeMessagesViewModelDesign();
            ValveCommandMessages = new ValveCommandMessagesViewModelDesign();
            StateMessages = new ValveStateMessagesViewModelDesign();

            // This changes the scale object already held by the base PVBinding rather than
            // creating a new binding.
            PVBinding.Scale.MeasureUnit = "%";
            // MV gets a random sample value on a 0 to 100 scale, and the F1 format shows one
            // decimal, so 42.37 would display as 42.4.
            MVBinding = new TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new DataAccess.CommonBinding.ViewModel.ValueScaleViewModel(new DataAccess.CommonBinding.ValueScale()
                {
                    Format = "F1",
                    MeasureUnit = string.Empty,
                    Maximum = 100,
                    Minimum = 0
                }),
            };

            // In this chained assignment the right side is evaluated once, so all six bindings
            // refer to the same Empty object.
            STTBinding =
            CmdOnBinding =
            CmdOffBinding =
            CmdStopBinding =
            SetBinding =
            AlarmBinding = TagBindingViewModelDesign.Empty;

            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Green;
            ClosedTextColor = Colors.Yellow;
            IntermediateTextColor = Colors.Black;
            OpenedTextColor = Colors.Black;
            DetachedTextColor = Colors.Black;
            ClosedText = "Закрыт";
            IntermediateText = "Промежуточное";
            OpenedText = "Открыт";
            DetachedText = "Отключен";
            // Both limits fall inside the 0 to 100 range used for the MV scale.
            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;

            // These lines must come after the color and text assignments above. If moved earlier,
            // they would copy a default Color and null text.
            CurrentState = ValveStates.Intermediate;
            CurrentStateColor = IntermediateColor;
            CurrentStateText = IntermediateText;
            CurrentStateTextColor = IntermediateTextColor;

            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 0 }.ViewModel;
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 1 }.ViewModel;

            // ModeItems holds the same two view model objects as MANMode and AUTOMode, so
            // SelectedMode matches an item in the list by reference.
            SelectedMode = MANMode;
            ModeItems = new List<TextDiscreteStateViewModel>() { MANMode, AUTOMode };

            CurrentAlarmCode = 1;
            // This is read once, after SelectedMode is set, and stored. Later mode changes do not
            // update IsProtected.
            IsProtected = IsAutoModeSelected;
        }

        /// <summary>
        /// Returns a fixed label no matter what the property values are.
        /// </summary>
        public override string ToString() => "Custom Valve 01";
    }
}
