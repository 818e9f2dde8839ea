#if OPCUA
namespace Trainer.Faceplates.Base.View
{
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Shared.Format;

    using Trainer.Faceplates.Base.ViewModel;
    using Trainer.Settings.Common;

    /// <summary>
    /// Interaction logic for OriginChangePercentView.
    /// </summary>
    public partial class OriginChangePercentView_UPN : UserControl
    {
        /// <summary>
        /// The regex comma
        /// </summary>
        private static readonly Regex _regexComma = new Regex("[^0-9,-]+");

        /// <summary>
        /// The regex dot
        /// </summary>
        private static readonly Regex _regexDot = new Regex("[^0-9.-]+");

        /// <summary>
        /// Initializes a new instance of the <see cref="OriginChangePercentView_UPN"/> class.
        /// </summary>
        public OriginChangePercentView_UPN()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Determines whether the specified text is text allowed.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns><c>true</c> if the specified text is text allowed; otherwise, <c>false</c>.</returns>
        private static bool IsTextAllowed(string text)
        {
            switch (CommonSettings.NumberDecimalSeparator)
            {
                case NumberDecimalSeparators.Period:
                    return !_regexDot.IsMatch(text);
                case NumberDecimalSeparators.Comma:
                    return !_regexComma.IsMatch(text);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Called when [preview text input].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TextCompositionEventArgs"/> instance containing the event data.</param>
        private void ValuePreviewTextInputHandler(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// Called when [pasting].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataObjectPastingEventArgs"/> instance containing the event data.</param>
        private void ValuePastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                if (!IsTextAllowed((string)e.DataObject.GetData(typeof(string))))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Called when [preview lost keyboard focus].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        private void ValuePreviewLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (this.DataContext is BaseControlProcessViewModel viewModel && viewModel.ChangeValue != null)
            {
                this.ValueInputTextBox.Text = viewModel.ChangeValue.InputValueCorrector(this.ValueInputTextBox.Text);
            }
        }

        /// <summary>
        /// Called when [key down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void KeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.IsDown && e.Key == Key.Return)
            {
                this.ValueInputTextBox.MoveFocus(
                    new TraversalRequest(FocusNavigationDirection.Next));
                this.ValueInputTextBox.MoveFocus(
                    new TraversalRequest(FocusNavigationDirection.Previous));
            }
        }
    }
}
#endif
