/*
 * Drives one OxyPlot chart with a shared date-time X axis and, for each trend, a left-hand value
 * axis and a line series, tied together by the trend's list index used as a string key. Time is
 * held in two ranges: a total range covering the last day, and a visible range that sets the X
 * axis limits and the span of every point load. While AutoRefresh is on, a DispatcherTimer slides
 * both ranges forward every two seconds. AutoRefresh and ZoomModeEnabled switch each other off,
 * and every zoom path replaces the visible range and reloads points. An optional vertical ruler
 * sets TrackerTimestamp, which is kept inside the visible range and copied to every trend.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Threading;
using DataAccess.CommonBinding;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Wpf;
using Shared.MvvmHelpers;
using Trainer.Trend.Storage;

namespace Trainer.Pcs7Trends.ViewModel;

public class Pcs7TrendCollectionViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Length of the total range: TotalDateRange always ends at the time it was computed and starts
    /// this much earlier.
    /// </summary>
    public static readonly TimeSpan TotalTimeSpan = TimeSpan.FromDays(1);
    
    private DateRange _totalDateRange;
    private DateRange _visibleDateRange;
    private bool _zoomModeEnabled;
    private bool _showRuler;
    private Pcs7TrendViewModel? _selectedItem;
    private DateTime? _trackerTimestamp;

    /// <summary>
    /// Starts true, so the chart follows live data right after construction.
    /// </summary>
    private bool _autoRefresh = true;
   
    public bool AutoRefresh
    {
        get => _autoRefresh;
        set
        {
            SetValue(ref _autoRefresh, value);
            // The toolbar re-queries its navigation commands because their availability depends on
            // this flag.
            ToolBarViewModel?.NotifyNavigationCommandsCanExecute();
            // Live following and manual zoom exclude each other, so turning this on switches zoom
            // mode off and resets axis zoom. Turning it off leaves zoom mode as it is, so the two
            // setters never call each other in a loop.
            if (value)
            {
                ZoomModeEnabled = false;
            }
        }
    }

    public DateRange TotalDateRange {
        get => _totalDateRange;
        private set {
            SetValue(ref _totalDateRange, value);
            ToolBarViewModel?.NotifyNavigationCommandsCanExecute();
        }
    }
    
    public DateRange VisibleDateRange
    {
        get => _visibleDateRange;
        private set
        {
            SetValue(ref _visibleDateRange, value);
            
            XAxis.Minimum = DateTimeAxis.ToDouble(value.Minimum);
            XAxis.Maximum = DateTimeAxis.ToDouble(value.Maximum);
            // Re-clamps the ruler time so it stays inside the new window after a zoom or slide.
            TrackerTimestamp = EnsureTrackerIsInVisibleRange(TrackerTimestamp);

            // updateData true makes OxyPlot re-read the series for the new limits.
            Model.InvalidatePlot(true);
            ToolBarViewModel?.NotifyNavigationCommandsCanExecute();
        }
    }

    private string _groupName = string.Empty;
    public string GroupName
    {
        get => _groupName;
        set => SetValue(ref _groupName, value);
    }
    
    private string _groupNameToDisplay = string.Empty;
    public string GroupNameToDisplay
    {
        get => _groupNameToDisplay;
        set => SetValue(ref _groupNameToDisplay, value);
    }
    
    private Brush _backgroundBrush = Brushes.Black;
    public Brush BackgroundBrush
    {
        get => _backgroundBrush;
        set
        {
            SetValue(ref _backgroundBrush, value);
            // The outer background and the plot area both take the brush colour.
            // InvalidatePlot(false) redraws without re-reading series data.
            Model.Background = value.ToOxyColor();
            Model.PlotAreaBackground = value.ToOxyColor();
            Model.InvalidatePlot(false);
        }
    }

    private Color _zoomRectangleColor = Colors.White;

    public Color ZoomRectangleColor
    {
        get => _zoomRectangleColor;
        set
        {
            // Only stored here. It is read when the ruler line is created, so a change affects the
            // next ruler shown, not one already on the plot.
            SetValue(ref _zoomRectangleColor, value);
        }
    }
    
    private Color _borderColor = Colors.White;
    
    public Color BorderColor
    {
        get => _borderColor;
        set
        {
            SetValue(ref _borderColor, value);
            Model.PlotAreaBorderColor = value.ToOxyColor();
            Model.InvalidatePlot(false);
        }
    }

    private bool _showYAxisLabels = true;
    public bool ShowYAxisLabels
    {
        get => _showYAxisLabels;
        set => SetValue(ref _showYAxisLabels, value);
    }

    public bool ZoomModeEnabled {
        get => _zoomModeEnabled;
        set {
            SetValue(ref _zoomModeEnabled, value);
            // Axes are created with IsZoomEnabled false and become zoomable only in zoom mode.
            UpdateZoomEnabledForAllAxes(value);
            
            if (value)
            {
                AutoRefresh = false;
            }
            else
            {
                // Leaving zoom mode undoes any mouse zoom by returning all axes to their
                // configured Minimum and Maximum.
                Model.ResetAllAxes();
                Model.InvalidatePlot(false);
            }
        }
    }
    
    public bool ShowRuler
    {
        get => _showRuler;
        set
        {
            SetValue(ref _showRuler, value);
            switch (value)
            {
                case true:
                    DisplayRuler();
                    break;
                default:
                    HideRuler();
                    break;
            }
        }
    }

    public PlotModel Model { get; }
    public Pcs7TrendToolBarViewModel? ToolBarViewModel { get; set; }

    public ObservableCollection<Pcs7TrendViewModel> TrendViewModels { get; } = [];

    public Pcs7TrendViewModel? SelectedItem {
        get => _selectedItem;
        set {
            SetValue(ref _selectedItem, value);

            // Clearing the selection skips the redraw.
            if (value is null)
            {
                return;
            }
            
            Model.InvalidatePlot(false);
        }
    }
    
    public DateTime? TrackerTimestamp {
        get => _trackerTimestamp;
        set {

            // The value is clamped before it is stored, so the stored time and the trends' copies
            // always lie inside the visible window. A null value is stored but not pushed to the
            // trends.
            var newValue = EnsureTrackerIsInVisibleRange(value);
            SetValue(ref _trackerTimestamp, newValue);

            if (newValue is not null)
            {
                foreach (var trend in TrendViewModels)
                {
                    trend.TrackerTimeStamp = newValue.Value;
                }
                
                // The ruler is expected as the first annotation. DisplayRuler adds it and
                // HideRuler clears all annotations, so index 0 holds it while it is shown.
                if (Model.Annotations.Count > 0 && Model.Annotations[0] is LineAnnotation lineAnnotation)
                {
                    lineAnnotation.X = DateTimeAxis.ToDouble(newValue.Value);
                    Model.InvalidatePlot(updateData: false);
                }
            }
        }
    }

    public DateTimeAxis XAxis { get; }

    public Action? DetachPlotModel { get; set; }
    public Action? HideTrendHandler { get; set; }
    public Action? ShowTrendHandler { get; set; }

    /// <summary>
    /// Builds the X axis, then one value axis and one series per trend, and sets the total range to
    /// the day ending at initialTime, or now if none is given. It then sets a five-minute visible
    /// window and starts loading points. The refresh timer starts only if at least one trend was
    /// given.
    /// </summary>
    public Pcs7TrendCollectionViewModel(IEnumerable<Pcs7Trend> trends, DateTime? initialTime = default)
    {
        ToolBarViewModel = new Pcs7TrendToolBarViewModel(this);

        var time = initialTime ?? DateTime.Now;

        Model = new PlotModel
        {
            Background = BackgroundBrush.ToOxyColor(),
            PlotAreaBackground = BackgroundBrush.ToOxyColor(),
            IsLegendVisible = false,
            PlotAreaBorderThickness = new OxyThickness(1),
            PlotAreaBorderColor = BorderColor.ToOxyColor(),
            Padding = new OxyThickness(20, 10, 20, 0),
            TitlePadding = 0,
            AxisTierDistance = 0,
        };
        
        XAxis = new DateTimeAxis()
        {
            TitleColor = OxyColors.Transparent,
            TextColor = OxyColors.White,
            Position = AxisPosition.Bottom,
            IsAxisVisible = true,
            IsPanEnabled = false,
            IsZoomEnabled = false,
            
            MajorGridlineStyle = LineStyle.None,
            MinorGridlineStyle = LineStyle.None,
            
            AxislineStyle = LineStyle.Solid,
            AxislineThickness = 1,
            AxislineColor = OxyColors.White,
            
            TicklineColor = OxyColors.White,
            TickStyle = TickStyle.Outside,
            
            AxisDistance = 5,
            AxisTickToLabelDistance = 0,
            AxisTitleDistance = 0,
            MaximumPadding = 0,
        };
        Model.Axes.Add(XAxis);

        TotalDateRange = new DateRange(
            visibleRangeMinimum: GetMinimumTime(time), 
            visibleRangeMaximum: GetMaximumTime(time));

        // i is both the position in TrendViewModels and the key tying each series to its axis. The
        // property-change handler and both point loaders rely on this index pairing.
        var i = 0;
        var count = trends.Count();
        foreach (var trend in trends)
        {
            var viewModel = new Pcs7TrendViewModel(trend);
            TrendViewModels.Add(viewModel);
            viewModel.PropertyChanged += TrendViewModel_PropertyChanged;

            // Axes are stacked 60 units apart outward from the plot, with the last trend nearest.
            // For three trends, i = 0, 1 and 2 give distances 130, 70 and 10. With a single trend,
            // all axis parts are white; otherwise they take the trend colour so each scale matches
            // its line.
            Model.Axes.Add(new LinearAxis()
            {
                Title = viewModel.HdaIdToDisplay,
                TitleColor = OxyColors.Transparent,
                AxisTitleDistance = 0,
                IsAxisVisible = true,
                AxisDistance = 10 + 60 * (count - i - 1),
                AxislineColor = (count == 1) ? Colors.White.ToOxyColor() : viewModel.Color.ToOxyColor(),
                AxislineStyle = LineStyle.Solid,
                AxislineThickness = 1,
                Position = AxisPosition.Left,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                Minimum = viewModel.MinScale,
                Maximum = viewModel.MaxScale,
                StringFormat = viewModel.ValueFormat,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                ExtraGridlineStyle = LineStyle.None,
                
                TextColor = count == 1 ? Colors.White.ToOxyColor() : viewModel.Color.ToOxyColor(),
                
                TickStyle = TickStyle.Outside,
                TicklineColor = (count == 1) ? Colors.White.ToOxyColor() : viewModel.Color.ToOxyColor(),
                Key = i.ToString(),
            });

            Model.Series.Add(new LineSeries()
            {
                Title = viewModel.HdaIdToDisplay,
                Color = viewModel.Color.ToOxyColor(),
                YAxisKey = i.ToString(),
            });

            i++;
        }

        SelectedItem = TrendViewModels.FirstOrDefault();

        // Setting the visible range here also sets the X axis limits before the first load reads
        // them.
        VisibleDateRange = new DateRange(initialTime ?? DateTime.Now, TimeSpan.FromMinutes(5));
        LoadPointsAsync(VisibleDateRange);

        // Ticks every two seconds at render priority on the UI dispatcher.
        _timer = new DispatcherTimer(DispatcherPriority.Render)
        {
            Interval = TimeSpan.FromSeconds(2),
        };
        
        _timer.Tick += Timer_Tick;

        if (TrendViewModels.Count > 0)
        {
            _timer.Start();
        }
    }

    /// <summary>
    /// Appends a trend at runtime and re-spaces and re-colours the existing value axes for the new
    /// count. It then adds the trend's own axis and series keyed by its index, selects it and loads
    /// only its points for the current window.
    /// </summary>
    public void AddManualTrend(Pcs7Trend trend)
    {
        var viewModel = new Pcs7TrendViewModel(trend);
        TrendViewModels.Add(viewModel);
        viewModel.PropertyChanged += TrendViewModel_PropertyChanged;

        var count = TrendViewModels.Count;
        // The trend was appended, so its index is count - 1 and its axis gets distance 10, nearest
        // the plot. Going from two to three trends moves the old axes from 70 and 10 to 130 and
        // 70.
        var newViewModelIndex = TrendViewModels.IndexOf(viewModel);
        foreach (var axis in Model.Axes.OfType<LinearAxis>().Where(a => a != XAxis))
        {
            var axisColor = viewModel.Color;
            // An axis whose key parses as an index moves to its new distance and takes the colour
            // of the trend at that index. Other axes keep their distance and take the new trend's
            // colour.
            if (int.TryParse(axis.Key, out var i))
            {
                axis.AxisDistance = 10 + 60 * (count - i - 1);
                if (i >= 0 && i < count)
                {
                    axisColor = TrendViewModels[i].Color;
                }
            }
            // When count becomes 2, the first trend's axis switches from white to its own colour.
            axis.AxislineColor = (count == 1) ? Colors.White.ToOxyColor() : axisColor.ToOxyColor();
            axis.TextColor = (count == 1) ? Colors.White.ToOxyColor() : axisColor.ToOxyColor();
            axis.TicklineColor = (count == 1) ? Colors.White.ToOxyColor() : axisColor.ToOxyColor();
        }

        Model.Axes.Add(new LinearAxis()
        {
            Title = viewModel.HdaIdToDisplay,
            TitleColor = OxyColors.Transparent,
            AxisTitleDistance = 0,
            IsAxisVisible = true,
            AxisDistance = 10 + 60 * (count - newViewModelIndex - 1),
            AxislineColor = (count == 1) ? Colors.White.ToOxyColor() : viewModel.Color.ToOxyColor(),
            AxislineStyle = LineStyle.Solid,
            AxislineThickness = 1,
            Position = AxisPosition.Left,
            IsPanEnabled = false,
            IsZoomEnabled = false,
            Minimum = viewModel.MinScale,
            Maximum = viewModel.MaxScale,
            StringFormat = viewModel.ValueFormat,
            MajorGridlineStyle = LineStyle.None,
            MinorGridlineStyle = LineStyle.None,
            ExtraGridlineStyle = LineStyle.None,
            
            TextColor = (count == 1) ? Colors.White.ToOxyColor() : viewModel.Color.ToOxyColor(),
            
            TickStyle = TickStyle.Outside,
            TicklineColor = (count == 1) ? Colors.White.ToOxyColor() : viewModel.Color.ToOxyColor(),
            Key = newViewModelIndex.ToString(),
        });

        Model.Series.Add(new LineSeries()
        {
            Title = viewModel.HdaIdToDisplay,
            Color = viewModel.Color.ToOxyColor(),
            YAxisKey = newViewModelIndex.ToString(),
        });

        SelectedItem = viewModel;

        LoadPointsAsync(viewModel, VisibleDateRange);

        if (TrendViewModels.Count > 0)
        {
            _timer.Start();
        }
    }

    /// <summary>
    /// Stops refreshing and removes every series and axis, the X axis included. It unsubscribes
    /// from the trends before clearing the list, so later changes on removed trends no longer reach
    /// the plot.
    /// </summary>
    public void Reset()
    {
        _timer.Stop();
        
        Model.Series.Clear();
        Model.Axes.Clear();
        
        SelectedItem = null;

        foreach (var t in TrendViewModels)
        {
            t.PropertyChanged -= TrendViewModel_PropertyChanged;
        }

        TrendViewModels.Clear();
    }

    private readonly DispatcherTimer _timer;
    
    /// <summary>
    /// Every trend gets its tick even when AutoRefresh is off. Only in auto mode is the total range
    /// moved to the day ending now and the window slid to end now at its current width; for
    /// example, a five-minute window at 12:00:02 becomes 11:55:02 to 12:00:02.
    /// </summary>
    private void Timer_Tick(object? sender, EventArgs e)
    {
        foreach (var trend in TrendViewModels)
        {
            trend.OnTimerTick();
        };

        if (!AutoRefresh)
        {
            return;
        }

        var now = DateTime.Now;
        TotalDateRange = new DateRange(GetMinimumTime(now), GetMaximumTime(now));
        
        Zoom(GetMinimumVisibleTime(now), GetMaximumVisibleTime(now));
    }

    /// <summary>
    /// Maps a trend's property change onto the axis and series keyed by its list index. A null or
    /// empty property name means all properties changed, so both scale limits and visibility are
    /// re-applied. A trend without a matching axis or series is ignored.
    /// </summary>
    private void TrendViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is not Pcs7TrendViewModel trendViewModel)
        {
            return;
        }

        var key = TrendViewModels.IndexOf(trendViewModel).ToString();

        var axis = Model.Axes.FirstOrDefault(axis => axis.Key == key);

        if (axis is null)
        {
            return;
        }

        var series =
            Model.Series
                .OfType<LineSeries>()
                .FirstOrDefault(series => series.YAxisKey == key);

        if (series is null)
        {
            return;
        }

        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(Pcs7TrendViewModel.MinScale))
        {
            axis.Minimum = trendViewModel.MinScale;
        }

        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(Pcs7TrendViewModel.MaxScale))
        {
            axis.Maximum = trendViewModel.MaxScale;
        }

        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(Pcs7TrendViewModel.IsDisplayedOnPlot))
        {
            series.IsVisible = trendViewModel.IsDisplayedOnPlot;
        }
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    public void Dispose(bool disposing)
    {
        // The timer stops on both paths; only the event unsubscription waits for disposing.
        _timer.Stop();
        if (disposing)
        {
            DisposeTrends();
        }
    }

    private void DisposeTrends()
    {
        foreach (var trend in TrendViewModels)
        {
            trend.PropertyChanged -= TrendViewModel_PropertyChanged;
        }
    }

    /// <summary>
    /// Set while a load runs. A request arriving during that time is dropped, not queued; a skipped
    /// timer slide is made up by the next tick.
    /// </summary>
    private bool _isPointsLoadingInProgress;

    public async Task LoadPointsAsync(DateRange range)
    {
        if (_isPointsLoadingInProgress)
        {
            return;
        }

        _isPointsLoadingInProgress = true;
        try
        {
        // Bounded by both counts, so a list longer than the series collection does not index past
        // it.
        for (var i = 0; i < TrendViewModels.Count && i < Model.Series.Count; i++)
        {
            var trendViewModel = TrendViewModels[i];
            var series = Model.Series[i];
            
            if (series is LineSeries lineSeries)
            {
                await trendViewModel.LoadPointsAsync(range);
                
                // Old points are replaced, not merged, so the series holds exactly the last loaded
                // range.
                lineSeries.Points.Clear();
                foreach (var point in trendViewModel.Points)
                {
                    lineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(point.Time), point.ComparableValue.ToDouble()));
                }
            }
        }
        
        Model.InvalidatePlot(updateData: true);
        }
        finally
        {
            _isPointsLoadingInProgress = false;
        }
    }
    
    /// <summary>
    /// Does the same refill as the full load for one trend, using the series at that trend's list
    /// index.
    /// </summary>
    public async Task LoadPointsAsync(Pcs7TrendViewModel trend, DateRange range)
    {
        if (_isPointsLoadingInProgress)
        {
            return;
        }

        _isPointsLoadingInProgress = true;
        
        try
        {
        var i = TrendViewModels.IndexOf(trend);
        var series = Model.Series[i];

        if (series is not LineSeries lineSeries)
        {
            return;
        }

        await trend.LoadPointsAsync(range);
                
        lineSeries.Points.Clear();
        foreach (var point in trend.Points)
        {
            lineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(point.Time), point.ComparableValue.ToDouble()));
        }

        Model.InvalidatePlot(updateData: true);
        }
        finally
        {
            _isPointsLoadingInProgress = false;
        }
    }

    /// <summary>
    /// In auto mode, the total range is refreshed first and the window ends now with the requested
    /// span. Otherwise, a range of the requested span is built from the current window centre with
    /// factor 0.5 and clamped into TotalDateRange, so a paused zoom stays within the last day.
    /// </summary>
    public void ZoomTime(TimeSpan visibleTimeSpan)
    {
        if (AutoRefresh)
        {
            var now = DateTime.Now;
            TotalDateRange = new DateRange(GetMinimumTime(now), GetMaximumTime(now));
            
            Zoom(now - visibleTimeSpan, now);
        }
        else
        {
            Zoom(TotalDateRange.Clamp(new DateRange(VisibleDateRange.Center, visibleTimeSpan, 0.5)));
        }
    }
    
    public void Zoom(DateTime minimumVisibleTime, DateTime maximumVisibleTime)
    {
        Zoom(new DateRange(minimumVisibleTime, maximumVisibleTime));
    }

    /// <summary>
    /// Every zoom path ends here: the setter moves the X axis and the ruler, then all trends reload
    /// for the new window unless a load is already running.
    /// </summary>
    public void Zoom(DateRange dateRangeToBecomeVisible)
    {
        VisibleDateRange = dateRangeToBecomeVisible;
        LoadPointsAsync(VisibleDateRange);
    }
    
    private void UpdateZoomEnabledForAllAxes(bool value)
    {
        // Axis zoom flags are changed only once the model exists.
        if (Model is null)
        {
            return;
        }

        foreach (var axis in Model.Axes)
        {
            axis.IsZoomEnabled = value;
        }
    }
    
    /// <summary>
    /// The ruler starts at the window centre and follows the mouse while dragged. Pressing the left
    /// button thickens the line, moving converts the mouse position back to a clamped time, and
    /// releasing restores the thickness. Marking each event handled keeps the plot's own mouse
    /// handling from acting on the same gesture.
    /// </summary>
    private void DisplayRuler()
    {
        var lineAnnotation = new LineAnnotation()
        {
            Type = LineAnnotationType.Vertical,
            X = DateTimeAxis.ToDouble(VisibleDateRange.Center),
            LineStyle = LineStyle.Solid,
            Color = ZoomRectangleColor.ToOxyColor(),
        };
        
        TrackerTimestamp = VisibleDateRange.Center;
        
        lineAnnotation.MouseDown += (s, e) =>
        {
            if (e.ChangedButton != OxyMouseButton.Left)
            {
                return;
            }
            
            // Doubled here and halved on release, so a full click leaves the thickness unchanged.
            lineAnnotation.StrokeThickness *= 2;
            Model.InvalidatePlot(updateData: false);
            e.Handled = true;
        };

        lineAnnotation.MouseMove += (s, e) =>
        {
            // InverseTransform maps the screen position to the annotation's data coordinates; its
            // X value is a date-time axis double, converted back to a DateTime.
            var x = lineAnnotation.InverseTransform(e.Position).X;
            var newValue = DateTimeAxis.ToDateTime(x);
            TrackerTimestamp = EnsureTrackerIsInVisibleRange(newValue);
            lineAnnotation.X = Axis.ToDouble(TrackerTimestamp);
            Model.InvalidatePlot(updateData: false);
            e.Handled = true;
        };

        lineAnnotation.MouseUp += (s, e) =>
        {
            lineAnnotation.StrokeThickness /= 2;
            Model.InvalidatePlot(updateData: false);
            e.Handled = true;
        };
        
        Model.Annotations.Add(lineAnnotation);
        Model.InvalidatePlot(updateData: false);
    }
    
    private void HideRuler()
    {
        // Clears every annotation, which removes the ruler because it is the only annotation added
        // here.
        Model.Annotations.Clear();
        Model.InvalidatePlot(updateData: false);
    }

    /// <summary>
    /// Clamps a time into the visible window after a padding of minus one percent of its span is
    /// applied, which keeps the ruler off the edges; for a five-minute window, that padding is
    /// three seconds. Null passes through unchanged.
    /// </summary>
    private DateTime? EnsureTrackerIsInVisibleRange(DateTime? desiredValue)
    {
        if (desiredValue is null)
        {
            return desiredValue;
        }

        var visibleDateRange = VisibleDateRange.AddPadding(-0.01 * VisibleDateRange.Range);
        
        if (desiredValue < visibleDateRange.Minimum)
        {
            return visibleDateRange.Minimum;
        }

        if (desiredValue > visibleDateRange.Maximum)
        {
            return visibleDateRange.Maximum;
        }

        return desiredValue;
    }

    /// <summary>
    /// The total range and the visible window both end at the given time.
    /// </summary>
    private static DateTime GetMaximumTime(DateTime currentTime) => currentTime;
    
    private static DateTime GetMinimumTime(DateTime currentTime) => GetMaximumTime(currentTime) - TotalTimeSpan;
    
    private static DateTime GetMaximumVisibleTime(DateTime currentTime) => currentTime;

    /// <summary>
    /// Uses the current visible width, so auto refresh keeps whatever span was last zoomed to.
    /// </summary>
    private DateTime GetMinimumVisibleTime(DateTime currentTime) => GetMaximumVisibleTime(currentTime) - VisibleDateRange.Range;
}
