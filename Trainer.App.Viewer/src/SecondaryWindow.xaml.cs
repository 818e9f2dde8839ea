/*
 * Hosts a SecondaryViewModel as its data context, giving it delegates that close this window and
 * return it; the data context is set before InitializeComponent runs.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Trainer.App.Viewer
{
  public partial class SecondaryWindow : Window
  {
    #region Properties

    public SecondaryViewModel ViewModel { get; }

    #endregion
    #region Construtor
    public SecondaryWindow()
    {
      ViewModel = new SecondaryViewModel();
      ViewModel.Close = () => Close();
      ViewModel.GetWindow = () => this;
      DataContext = ViewModel;
      InitializeComponent();
    }
    #endregion
  }
}
