/*
 * Hosts the trend chart, its modal dialogs and a floating ruler legend, all driven by the
 * Pcs7TrendCollectionViewModel in DataContext. Once that context is set, the view model gets
 * callbacks to detach the plot and to hide or reopen the legend. Dialog results are written back
 * only when the dialog is confirmed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using OxyPlot;
using Shared.Helpers;
using Trainer.Pcs7Trends.ViewModel;

// ReSharper disable once CheckNamespace

namespace Trainer.Pcs7Trends.View;

/// <summary>
/// Interaction logic for Pcs7TrendControl.xaml
/// </summary>
public partial class Pcs7TrendControl : UserControl
{
  #region Private fields
  
  private Pcs7TrendRulerLegendWindow _trendRulerLegendWindow;
  private bool _rulerHiddenByHandler;

  #endregion

  #region Constructor

  /// <summary>
  /// Creates a new instance of the <see cref="Pcs7TrendControl"/> class.
  /// </summary>
  public Pcs7TrendControl()
  {
    InitializeComponent();

    DataContextChanged += new DependencyPropertyChangedEventHandler(DataContextChangedHandler);
    // Removes every default OxyPlot mouse and key binding, so the left button only starts the
    // multi-axis zoom rectangle.
    TrendsPlot.ActualController.UnbindAll();    
    TrendsPlot.ActualController.BindMouseDown(
      OxyPlot.OxyMouseButton.Left,
      Pcs7Trends.ViewModel.MultipleAxesPlotCommands.MultipleAxesZoomRectangle);
  } 
 
  #endregion

  #region Private helpers  

  private void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
  {
    if(DataContext is Pcs7TrendCollectionViewModel viewModel)
    {
      viewModel.DetachPlotModel = new Action(this.DetachPlotModel);
      viewModel.HideTrendHandler = new Action(this.HideTrendHandler);
      viewModel.ShowTrendHandler = new Action(this.ShowTrendHandler);
    }
  }

  private void DetachPlotModel()
  {
    // Clearing the view's model frees the PlotModel, since OxyPlot lets a model belong to only one
    // view at a time.
    this.TrendsPlot.Model = null;
  }  

  private void HideTrendHandler()
  {
    // Hide remembers whether the ruler toggle was on, so the legend reappears only if the user had it open.
    if(RulerButton.IsChecked == true)
    {
      _rulerHiddenByHandler = true;
      HideRulerWindow();
    }
  }

  private void ShowTrendHandler()
  {
    if(_rulerHiddenByHandler || RulerButton.IsChecked == true)
    {
      _rulerHiddenByHandler = false;
      RulerButton.IsChecked = true;
      ShowRulerWindow();
    }
  }

  private void SelectButton_Click(object sender, RoutedEventArgs e)
  {
    if(DataContext is not Pcs7TrendCollectionViewModel mainViewModel)
    { 
      return;
    }

    var dialogViewModel = new TrendOnOffDialogViewModel(
      mainViewModel.TrendViewModels.ToList<TrendViewModel>(), 
      mainViewModel.SelectedItem);
     
    var dialog =  new Pcs7TrendOnOffDialogWindow
    { 
      DataContext = dialogViewModel,
      Owner = Window.GetWindow(this) 
    };

    if(dialog.ShowDialog() != true)
    {
      return;
    }

    // Flags are copied by position, so the dialog's Items must keep the order of TrendViewModels;
    // Zip stops at the shorter list.
    foreach(var (original, updated) in mainViewModel.TrendViewModels.Zip(dialogViewModel.Items))
    {
      original.IsDisplayedOnPlot = updated.IsDisplayedOnPlot;
    }

    // Matches by list position; with no dialog selection the null comparison is false and the
    // current selection stays. A dialog item with Index 2 picks the third trend.
    var selectedTrendModel = mainViewModel.TrendViewModels.FirstOrDefault(
      item => mainViewModel.TrendViewModels.IndexOf(item) == dialogViewModel.SelectedItem?.Index);

    if(selectedTrendModel != null)
    {
      mainViewModel.SelectedItem = selectedTrendModel;
    }

    // Redraws with the new visibility without refreshing the series data.
    mainViewModel.Model.InvalidatePlot(false);
  }

  private void TimeRangeButton_Click(object sender, RoutedEventArgs e)
  {
    if(DataContext is not Pcs7TrendCollectionViewModel mainViewModel)
    {
      return;
    }

    var dialogViewModel = new TrendSelectTimeIntervalViewModel(
      mainViewModel.VisibleDateRange.Minimum, 
      mainViewModel.VisibleDateRange.Maximum, 
      mainViewModel.TrendViewModels, 
      mainViewModel.SelectedItem);

    var dialog = new TrendSelectTimeIntervalWindow
    { 
      DataContext = dialogViewModel, 
      Owner = Window.GetWindow(this) 
    };

    if(dialog.ShowDialog() != true)
    {
      return;
    }

    // Both modes are turned off before the fixed range is applied, and the selection changes only
    // if the dialog returned a Pcs7TrendViewModel.
    mainViewModel.AutoRefresh = false;
    mainViewModel.ZoomModeEnabled = false;
    if(dialogViewModel.SelectedItem is Pcs7TrendViewModel selectedItem)
    {
      mainViewModel.SelectedItem = selectedItem;
    }
    mainViewModel.Zoom(dialogViewModel.StartDateTime, dialogViewModel.EndDateTime);
  }

  private void RulerButton_Click(object sender, RoutedEventArgs e)
  {
    if(RulerButton.IsChecked == true)
    {
      ShowRulerWindow();
    }
    else
    {
      HideRulerWindow();
    }
  }

  private void ShowRulerWindow()
  {
    if(DataContext is not Pcs7TrendCollectionViewModel viewModel)
    {
      return;
    }

    var currentWindow = Window.GetWindow(this);
    // Plot corners in screen pixels become WPF units: at 150% scaling, (300,150) and (1500,750)
    // become (200,100) and (1000,500), giving a legend 800 wide whose top sits at the plot's
    // bottom, 500.
    var trendControlScreenOriginPoint = RealPixelsToWpf(
      currentWindow,
      TrendsPlot.PointToScreen(new System.Windows.Point(0.0D, 0.0D)));
    var trendControlScreenSize = RealPixelsToWpf(
      currentWindow,
      TrendsPlot.PointToScreen(new System.Windows.Point(TrendsPlot.ActualWidth, TrendsPlot.ActualHeight)));
    Vector trendControlSize = trendControlScreenSize - trendControlScreenOriginPoint;

    // A new window is built on every show; its height comes from SizeToContent.
    _trendRulerLegendWindow = new Pcs7TrendRulerLegendWindow(viewModel)
    {
      Width = trendControlSize.X,
      WindowStartupLocation = WindowStartupLocation.Manual,
      Left = trendControlScreenOriginPoint.X,
      Top = trendControlScreenSize.Y
    };    
    _trendRulerLegendWindow.Show();      
  }

  private void HideRulerWindow()
  {
    if(_trendRulerLegendWindow is null)
    {
      return;
    }
    // Closing raises the window's Closed handler, which sets ShowRuler to false and so unchecks
    // the bound toggle.
    _trendRulerLegendWindow.Close();
  }

  private void UserControl_Unloaded(object sender, RoutedEventArgs e)
  {
    if(_trendRulerLegendWindow is null)
    {
      return;
    }
    _trendRulerLegendWindow.Close();
  }

  private static System.Windows.Point RealPixelsToWpf(Window w, System.Windows.Point p)//where w is a WPF Window
  {
    // TransformFromDevice divides by the monitor's DPI scale; the window must already have a
    // presentation source.
    return PresentationSource.FromVisual(w)
      .CompositionTarget.TransformFromDevice.Transform(p);
  }

  private static void SetPositionBottomLeftCorner(Window sourceWindow, Window targetWindow)
  {
    // Uses the working area, which leaves out the taskbar, of the screen holding most of the
    // source window; the target's laid-out ActualHeight puts its bottom on that area's lower edge.
    var workingArea = GetScreen(sourceWindow).WorkingArea;
    var bottomLeftCorner = new System.Windows.Point(workingArea.Left, workingArea.Bottom);     
    var dpiAwareBottomLeftCorner = RealPixelsToWpf(sourceWindow, bottomLeftCorner);
    targetWindow.Left = dpiAwareBottomLeftCorner.X;
    targetWindow.Top = dpiAwareBottomLeftCorner.Y - targetWindow.ActualHeight;
  }

  private static System.Windows.Forms.Screen GetScreen(Window window)
  {
    return System.Windows.Forms.Screen.FromHandle(
      new WindowInteropHelper(window).Handle);
  }

  #endregion
}
