/*
 * Window for the plain name dialog. Besides hooking CloseAction to DialogResult, it focuses the
 * name box with the caret at the end when the box loads. After rendering it selects any prefilled
 * text, so typing replaces the suggested name.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Trainer.InputDialogs.InputStringDialog.ViewModel;
using Shared.MvvmHelpers;

namespace Trainer.InputDialogs.InputStringDialog.View
{
    /// <summary>
    /// Логика взаимодействия для InputStringView.xaml
    /// </summary>
    public partial class InputStringView : Window
    {
		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		/// <param name="viewModel"></param>
		public InputStringView(InputStringViewModel viewModel)
        {
			viewModel.CloseAction = new Action(() =>
			{
				DialogResult = true;
			});

			DataContext = viewModel;

			InitializeComponent();

			ContentRendered += InputStringView_ContentRendered;

			// NameTextBox is assigned only by InitializeComponent, so these subscriptions must
			// come after it.
			NameTextBox.Loaded += NameTextBox_Loaded;
		}

		/// <summary>
		/// Вызывается когда форма загружена и готова
		/// </summary>
		private void InputStringView_ContentRendered(object sender, EventArgs e)
		{
			// Если пользователь не ввел никаких значений (может быть введено из шаблона)
			if (NameTextBox.Text.Length != 0)
			{
				NameTextBox.SelectAll();

				// The handler removes itself only after selecting text; while the box is empty it
				// stays subscribed.
				ContentRendered -= InputStringView_ContentRendered;
			}
		}

		/// <summary>
		/// Вызывается когда загружен TextBox для ввода наименования
		/// </summary>
		private void NameTextBox_Loaded(object sender, RoutedEventArgs e)
		{
			var textBox = sender as TextBox;
			if (textBox != null)
			{
				textBox.Focus();

				textBox.CaretIndex = textBox.Text.Length;
			}
		}

		/// <summary>
		/// Вызывается при закрытии модального окна
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
		}
	}
}
