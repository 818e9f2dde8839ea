/*
 * Shows the trend collection's rows in a read-only grid as the ruler legend, and clears ShowRuler
 * when closed so the control's ruler toggle unchecks.
 */
using System;
using System.Windows;
using Trainer.Pcs7Trends.ViewModel;

namespace Trainer.Pcs7Trends.View;

/// <summary>
/// Interaction logic for Pcs7TrendRulerLegendWindow.xaml
/// </summary>
public partial class Pcs7TrendRulerLegendWindow : Window
{
  /// <summary>
  /// Creates a new instance of the <see cref="Pcs7TrendRulerLegendWindow"/> class.
  /// </summary>
  /// <param name="viewModel">Trend collection view model instance.</param>
  public Pcs7TrendRulerLegendWindow(Pcs7TrendCollectionViewModel viewModel)
  {
    InitializeComponent();

    DataContext = viewModel;
  }

  private void Window_Closed(object sender, EventArgs e)
  {
    if(DataContext is not Pcs7TrendCollectionViewModel viewModel)
    {
      return;
    }

    // Runs on every close, including one from the title bar.
    viewModel.ShowRuler = false;
  }
}
