/*
 * Standalone window wrapping the trend control around an initially empty trend collection; in
 * viewer mode, dropped Pcs7Trend objects are added as manual trends.
 */
using System;
using System.Windows;
using Trainer.Pcs7Trends.ViewModel;
using Trainer.Trend.Storage;
using Trainer.Model.ViewModel;
using Shared.Helpers;

namespace Trainer.Pcs7Trends.View;

/// <summary>
/// Interaction logic for Pcs7TrendsWindow.xaml
/// </summary>
public partial class Pcs7TrendsWindow : Window
{
  /// <summary>
  /// Creates a new instance of the <see cref="Pcs7TrendsWindow"/> class.
  /// </summary>
  public Pcs7TrendsWindow()
  {
    this.ViewModel = new Pcs7TrendCollectionViewModel(Array.Empty<Pcs7Trend>(), null);
    // The embedded Pcs7TrendControl inherits this context through the visual tree.
    this.DataContext = this.ViewModel;

    InitializeComponent();
    SourceInitialized += new EventHandler(SourceInitializedHandler);
  }

  /// <summary>
  /// Static method to show the new instance of the <see cref="Pcs7TrendsWindow"/> class.
  /// </summary>
  public static void Show(Window owner)
  {
    var window = new Pcs7TrendsWindow
    {
        Owner = owner
    };
    window.Show();
  }

  /// <summary>
  /// Gets the reference on the view model instance.
  /// </summary>
  public Pcs7TrendCollectionViewModel ViewModel
  {

    get; private set;
  }

  private void TrendViewDrop(object sender, DragEventArgs e)
  {
    if(BaseViewModel.UsedInViewer)
    {
      // Drops carrying anything other than a Pcs7Trend, or made outside viewer mode, are ignored.
      if(e.Data.GetData(typeof(Pcs7Trend)) is Pcs7Trend trend)
      {
        this.ViewModel.AddManualTrend(trend);
      }
    }
  }  

  private void SourceInitializedHandler(object sender, EventArgs e)
  {
    // SourceInitialized is the first point where the window handle exists; the handler then
    // unsubscribes so it runs once.
    WindowsHelper.HideMinimizeAndMaximizeButtons(this);
    SourceInitialized -= new EventHandler(SourceInitializedHandler);
  }
}
