/*
 * Keeps a numeric text box to digits, minus signs and the decimal separator chosen in common
 * settings. Typed characters and pasted text both go through one character check. When keyboard
 * focus leaves the box, the view model's corrector rewrites the text, and pressing Enter forces
 * that same step.
 */
using System.Text.RegularExpressions;
using Trainer.Settings.Common;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using Shared.Format;
using Trainer.Faceplates.Base.ViewModel;


namespace Trainer.Faceplates.Base.View
{
    /// <summary>
    /// Логика взаимодействия для OriginChangePercentView.xaml
    /// </summary>
    public partial class OriginChangePercentView : UserControl
    {
        public OriginChangePercentView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Regex для запрета вводить что-либо кроме цифр
        /// </summary>
        private static readonly Regex _regexComma = new Regex("[^0-9,-]+");
        /// <summary>
        /// A match on either pattern means the text holds at least one character outside its
        /// allowed set.
        /// </summary>
        private static readonly Regex _regexDot = new Regex("[^0-9.-]+");


        /// <summary>
        /// The setting is read on each call, so with Comma the pasted text "12.5" matches on '.'
        /// and is refused.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            if (CommonSettings.NumberDecimalSeparator == NumberDecimalSeparators.Dot)
            {
                return !_regexDot.IsMatch(text);
            }

            if (CommonSettings.NumberDecimalSeparator == NumberDecimalSeparators.Comma)
            {
                return !_regexComma.IsMatch(text);
            }

            // If the setting is neither Dot nor Comma, no input is accepted.
            return false;
        }

        private void ValuePreviewTextInputHandler(object sender, TextCompositionEventArgs e)
        {
            // A handled event stops the rejected character from entering the text.
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void ValuePastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                var text = (string)e.DataObject.GetData(typeof(string));
                if (!IsTextAllowed(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                // Any paste that does not carry string data is cancelled.
                e.CancelCommand();
            }
        }

        // При потере фокуса проверяем введенное значение в случае недопустимого значения заменяем его на допустимый ближайший диапазон
        private void ValuePreviewLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Without a matching view model or a ChangeValue, the handler leaves the text
            // untouched.
            if (base.DataContext is BaseControlProcessViewModel viewModel && viewModel.ChangeValue != null)
            {
                ValueInputTextBox.Text = viewModel.ChangeValue.InputValueCorrector(ValueInputTextBox.Text); 
            }
        }

        private void KeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.IsDown && e.Key == Key.Enter)
            {
                // These two focus moves take focus off the box, which raises the lost-focus
                // handler so the value gets corrected.
                ValueInputTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                ValueInputTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

            }
        }
    }
}
