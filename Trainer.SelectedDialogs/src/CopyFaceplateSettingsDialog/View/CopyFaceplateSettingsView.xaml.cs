/*
 * Hosts the faceplate copy dialog window, binds it to the given view model and lets the view model
 * close it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.ViewModel;


namespace Trainer.SelectedDialogs.CopyFaceplateSettingsDialog.View;

/// <summary>
/// Interaction logic for CopyFaceplateSettingsView.xaml
/// </summary>
public partial class CopyFaceplateSettingsView : Window
{
          public CopyFaceplateSettingsView ( CopyFaceplateSettingsViewModel viewModel )
      {
           // In WPF, setting DialogResult closes a window opened with ShowDialog and makes
           // ShowDialog return true.
           viewModel.CloseAction = ( ) => DialogResult = true;
           // DataContext is assigned before InitializeComponent so the XAML bindings find the view
           // model as soon as they load.
           DataContext           = viewModel;
           InitializeComponent ( );
      }


      protected override void OnClosing ( CancelEventArgs e ) { base.OnClosing ( e ); }
}
