/*
 * Backs the trend toolbar with per-button visibility flags and with commands that act on the
 * Pcs7TrendCollectionViewModel passed to the constructor. The navigation commands keep the width
 * of VisibleDateRange, compute a new window from it and TotalDateRange, and hand that window to
 * Zoom. They are enabled through CanMoveBack or CanMoveForward, and both are false while
 * AutoRefresh is on. The item commands cycle the collection's SelectedItem through
 * TrendViewModels, wrapping at either end. ResetZoomCommand resets the axes of the collection's
 * plot model.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Shared.MvvmHelpers;

namespace Trainer.Pcs7Trends.ViewModel
{
	public class Pcs7TrendToolBarViewModel
		: ViewModelBase
	{
		/// <summary>
		/// Each visibility flag starts true, so every button shows until a caller hides it. The
		/// setters go through SetValue so bound views see the change.
		/// </summary>
		private bool _moveFirstButtonVisible = true;
		private bool _movePreviousButtonVisible = true;
		private bool _moveNextButtonVisible = true;
		private bool _moveLastButtonVisible = true;
		private bool _rulerButtonVisible = true;
		private bool _zoomButtonVisible = true;
		private bool _resetZoomButtonVisible = true;
		private bool _selectButtonVisible = true;
		private bool _timeRangeButtonVisible = true;
		private bool _previousItemButtonVisible = true;
		private bool _nextItemButtonVisible = true;
		private bool _autoRefreshButtonVisible = true;

		public Pcs7TrendCollectionViewModel TrendCollectionViewModel { get; }

		public bool MoveFirstButtonVisible
		{
			get { return _moveFirstButtonVisible; }

			set { SetValue(ref _moveFirstButtonVisible, value, nameof(MoveFirstButtonVisible)); }
		}

		public bool MovePreviousButtonVisible
		{
			get { return _movePreviousButtonVisible; }

			set { SetValue(ref _movePreviousButtonVisible, value, nameof(MovePreviousButtonVisible)); }
		}

		public bool MoveNextButtonVisible
		{
			get { return _moveNextButtonVisible; }

			set { SetValue(ref _moveNextButtonVisible, value, nameof(MoveNextButtonVisible)); }
		}

		public bool MoveLastButtonVisible
		{
			get { return _moveLastButtonVisible; }

			set { SetValue(ref _moveLastButtonVisible, value, nameof(MoveLastButtonVisible)); }
		}

		public bool RulerButtonVisible
		{
			get { return _rulerButtonVisible; }

			set { SetValue(ref _rulerButtonVisible, value, nameof(RulerButtonVisible)); }
		}

		public bool ZoomButtonVisible
		{
			get { return _zoomButtonVisible; }

			set { SetValue(ref _zoomButtonVisible, value, nameof(ZoomButtonVisible)); }
		}

		public bool ResetZoomButtonVisible
		{
			get { return _resetZoomButtonVisible; }

			set { SetValue(ref _resetZoomButtonVisible, value, nameof(ResetZoomButtonVisible)); }
		}

		public bool SelectButtonVisible
		{
			get { return _selectButtonVisible; }

			set { SetValue(ref _selectButtonVisible, value, nameof(SelectButtonVisible)); }
		}

		public bool TimeRangeButtonVisible
		{
			get { return _timeRangeButtonVisible; }

			set { SetValue(ref _timeRangeButtonVisible, value, nameof(TimeRangeButtonVisible)); }
		}

		public bool PreviousItemButtonVisible
		{
			get { return _previousItemButtonVisible; }

			set { SetValue(ref _previousItemButtonVisible, value, nameof(PreviousItemButtonVisible)); }
		}

		public bool NextItemButtonVisible
		{
			get { return _nextItemButtonVisible; }

			set { SetValue(ref _nextItemButtonVisible, value, nameof(NextItemButtonVisible)); }
		}

		public bool AutoRefreshButtonVisible
		{
			get => _autoRefreshButtonVisible;

			set => SetValue(ref _autoRefreshButtonVisible, value, nameof(AutoRefreshButtonVisible));
		}

		/// <summary>
		/// True only when auto refresh is off and the visible window ends before the end of the
		/// total range.
		/// </summary>
		public bool CanMoveForward =>
			!TrendCollectionViewModel.AutoRefresh &
			TrendCollectionViewModel.VisibleDateRange.Maximum < TrendCollectionViewModel.TotalDateRange.Maximum;

		/// <summary>
		/// True only when auto refresh is off and the visible window starts after the start of the
		/// total range.
		/// </summary>
		public bool CanMoveBack =>
			!TrendCollectionViewModel.AutoRefresh &
			TrendCollectionViewModel.VisibleDateRange.Minimum > TrendCollectionViewModel.TotalDateRange.Minimum;

		public Pcs7TrendToolBarViewModel(Pcs7TrendCollectionViewModel trendsViewModel)
		{
			TrendCollectionViewModel = trendsViewModel;

			// Keeps the current window width and moves the window to the start of the total range.
			// For example, a window 10 wide over a total range starting at 100 becomes 100 to 110.
			MoveFirstCommand = new ViewCommand(
				dummy => TrendCollectionViewModel.Zoom(
					TrendCollectionViewModel.TotalDateRange.Minimum,
					TrendCollectionViewModel.TotalDateRange.Minimum + TrendCollectionViewModel.VisibleDateRange.Range),
				dummy => CanMoveBack);
			// Pans by a quarter of the visible width, so a window 40 wide shifts 10 toward earlier
			// times. MoveNextCommand pans forward by the same amount.
			MovePreviousCommand = new ViewCommand(
				dummy => TrendCollectionViewModel.Zoom(TrendCollectionViewModel.VisibleDateRange.Pan(
					-0.25 * TrendCollectionViewModel.VisibleDateRange.Range)),
				dummy => CanMoveBack);
			MoveNextCommand = new ViewCommand(
				dummy => TrendCollectionViewModel.Zoom(
					TrendCollectionViewModel.VisibleDateRange.Pan(0.25 * TrendCollectionViewModel.VisibleDateRange.Range)),
				dummy => CanMoveForward);
			// Aligns the window's end with the end of the total range and keeps the width.
			MoveLastCommand = new ViewCommand(
				dummy => TrendCollectionViewModel.Zoom(TrendCollectionViewModel.TotalDateRange.Maximum
				                                       - TrendCollectionViewModel.VisibleDateRange.Range,
					TrendCollectionViewModel.TotalDateRange.Maximum),
				dummy => CanMoveForward);

			// The item commands have no can-execute predicate, so they stay enabled. The methods
			// return early when there are no trends.
			SelectNextItemCommand = new ViewCommand(dummy => SelectNextItem());
			SelectPreviousItemCommand = new ViewCommand(dummy => SelectPreviousItem());

			ResetZoomCommand = new ViewCommand(
				dummy => ResetZoom());
		}

		public ICommand MoveFirstCommand { get; }
		public ICommand MovePreviousCommand { get; }
		public ICommand MoveNextCommand { get; }
		public ICommand MoveLastCommand { get; }
		public ICommand SelectNextItemCommand { get; }
		public ICommand SelectPreviousItemCommand { get; }
		public ICommand ResetZoomCommand { get; }

		/// <summary>
		/// If SelectedItem is last, null or not in the list, SkipWhile consumes everything and
		/// FirstOrDefault yields null, so the selection wraps to the first trend. With A, B, C and
		/// B selected the result is C; with C selected it is A.
		/// </summary>
		private void SelectNextItem()
		{
			if (!TrendCollectionViewModel.TrendViewModels.Any())
				return;
			var nextItem = TrendCollectionViewModel.TrendViewModels.SkipWhile(t => t != TrendCollectionViewModel.SelectedItem)
				.Skip(1).FirstOrDefault();
			if (nextItem == null)
				nextItem = TrendCollectionViewModel.TrendViewModels.First();
			TrendCollectionViewModel.SelectedItem = nextItem;
		}

		/// <summary>
		/// Walks the reversed sequence the same way. With A, B, C and A or nothing selected, the
		/// selection wraps to C.
		/// </summary>
		private void SelectPreviousItem()
		{
			if (!TrendCollectionViewModel.TrendViewModels.Any())
				return;
			var previousItem = TrendCollectionViewModel.TrendViewModels.Reverse()
				.SkipWhile(t => t != TrendCollectionViewModel.SelectedItem).Skip(1).FirstOrDefault();
			if (previousItem == null)
				previousItem = TrendCollectionViewModel.TrendViewModels.Last();
			TrendCollectionViewModel.SelectedItem = previousItem;
		}

		public void NotifyNavigationCommandsCanExecute()
		{
		}

		/// <summary>
		/// Acts on the collection's plot model directly rather than through Zoom.
		/// </summary>
		private void ResetZoom()
		{
			TrendCollectionViewModel.Model.ResetAllAxes();
			//Need to invalidate plot to prevent void display
			TrendCollectionViewModel.Model.InvalidatePlot(false);
		}
	}
}
