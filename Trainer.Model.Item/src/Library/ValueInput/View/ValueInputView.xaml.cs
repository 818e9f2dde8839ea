/*
 * Switches a value display between a read-only text block and an editable text box, and filters
 * typed and pasted characters by the configured decimal separator. Clicking the output clears the
 * view model's input string and shows the focused text box. Enter passes the box text to the view
 * model's SetInputValue and returns to the display; Escape or losing focus returns without
 * applying.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Format;
using Trainer.Model.Item.Library.ValueInput.ViewModel;
using Trainer.Settings.Common;

namespace Trainer.Model.Item.Library.ValueInput.View;

/// <summary>
/// Interaction logic for ValueInputView.xaml
/// </summary>
public partial class ValueInputView {

	/// <summary>
	/// A match means the text contains a character other than digits, the separator or minus, so it
	/// is rejected; "1.5" passes the dot pattern but fails the comma one.
	/// </summary>
	private static readonly Regex _regexComma = new("[^0-9,-]+");
	private static readonly Regex _regexDot = new("[^0-9.-]+");

	public ValueInputView() {
		InitializeComponent();
	}

	/// <summary>
	/// If the separator setting is neither Point nor Comma, all text is rejected.
	/// </summary>
	private static bool IsTextAllowed(string text) {
		return
			(CommonSettings.NumberDecimalSeparator == NumberDecimalSeparators.Point) && !_regexDot.IsMatch(text) ||
			(CommonSettings.NumberDecimalSeparator == NumberDecimalSeparators.Comma) && !_regexComma.IsMatch(text);
	}

	private void ClearInput() {
		if (DataContext is ValueInputViewModel vm) {
			vm.InputValueString = string.Empty;
		}
	}

	private void StartEdit() {
		ClearInput();

		OutputTextBlock.Visibility = Visibility.Hidden;
		InputTextBox.Visibility = Visibility.Visible;
		InputTextBox.Focus();
	}

	private void EndEdit() {
		InputTextBox.Visibility = Visibility.Hidden;
		OutputTextBlock.Visibility = Visibility.Visible;
	}

	private void ApplyInput() {
		if (DataContext is ValueInputViewModel vm) {
			vm.SetInputValue(InputTextBox.Text);
		}
	}

	private void OutputTextBlock_MouseUp(object sender, MouseButtonEventArgs e) {
		StartEdit();
	}

	private void ValuePreviewTextInputHandler(object sender, TextCompositionEventArgs e) {
		// Marking the event handled keeps the rejected characters out of the text box.
		e.Handled = !IsTextAllowed(e.Text);
	}

	private void ValuePastingHandler(object sender, DataObjectPastingEventArgs e) {
		if (e.DataObject.GetDataPresent(typeof(string))) {
			if (!IsTextAllowed((string)e.DataObject.GetData(typeof(string)))) {
				e.CancelCommand();
			}
		} else {
			// Paste data without a string form is always cancelled.
			e.CancelCommand();
		}
	}

	private void ValuePreviewLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e) {
		EndEdit();
	}

	private void KeyDownHandler(object sender, KeyEventArgs e) {
		if (e.IsDown) {
			if (e.Key == Key.Enter) {
				// The input is applied before EndEdit hides the box, so Escape and focus loss
				// leave the view model unchanged.
				ApplyInput();
				EndEdit();
			}
			if (e.Key == Key.Escape) {
				EndEdit();
			}
		}
	}
}
