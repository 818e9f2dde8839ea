/*
 * Runs the sort dialog on a copy of the view model and writes the copy back only when the dialog
 * is confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Alarm.Controls.ViewModel.Design;

namespace Trainer.Alarm.Controls.View;

public partial class SetSortView : Window
{
    public SetSortView(SetSortViewModel viewModel)
    {
        // Setting DialogResult to true closes the modal window and makes ShowDialog return true.
        viewModel.CloseAction = delegate { DialogResult = true; };
        DataContext = viewModel;
        InitializeComponent();
    }

    public static SetSortView ShowDialog(SetSortViewModel viewModel)
    {
        SetSortViewModel copy = viewModel.Copy();
        SetSortView view = new SetSortView(copy)
        {
            Owner = Application.Current.MainWindow
        };

        bool? dialogResult = view.ShowDialog();

        // Cancelling returns false or null, which leaves the original settings unchanged.
        if (dialogResult ?? false)
        {
            viewModel.ApplyCopy(copy);
        }

        return view;
    }
}
