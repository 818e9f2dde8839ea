/*
 * Lets the user drag a rectangle over the plot and then zooms every zoom-enabled axis to it,
 * horizontal and vertical alike. The command hands a manipulator to the controller. While the
 * mouse moves, the manipulator shows the rectangle, clipped to the plot area. On release it
 * converts the rectangle's edges from screen to data coordinates on each axis.
 */
using OxyPlot;
using OxyPlot.Axes;

namespace Trainer.Pcs7Trends.ViewModel
{
	/// <summary>
	/// Plot commands that act on all axes at once.
	/// </summary>
	public static class MultipleAxesPlotCommands
	{
		/// <summary>
		/// Draws a rectangle with the mouse and zooms the time axis and every value axis to it.
		/// </summary>
		public static IViewCommand<OxyMouseDownEventArgs> MultipleAxesZoomRectangle { get; } =
			new DelegatePlotCommand<OxyMouseDownEventArgs>((view, controller, args) =>
				controller.AddMouseManipulator(view, new MultipleAxesZoomRectangleManipulator(view), args));

		private sealed class MultipleAxesZoomRectangleManipulator : MouseManipulator
		{
			private OxyRect _rectangle;

			public MultipleAxesZoomRectangleManipulator(IPlotView plotView)
				: base(plotView)
			{
			}

			public override void Started(OxyMouseEventArgs e)
			{
				base.Started(e);
				// The rectangle starts with zero size at the press point, so a click with no drag
				// never passes the size check in Completed.
				_rectangle = new OxyRect(StartPosition, StartPosition);
				PlotView.SetCursorType(CursorType.ZoomRectangle);
				PlotView.ShowZoomRectangle(_rectangle);
				e.Handled = true;
			}

			public override void Delta(OxyMouseEventArgs e)
			{
				base.Delta(e);
				// Clipping keeps the rectangle inside the plot area even when the mouse leaves it.
				_rectangle = PlotView.ActualModel.PlotArea.Clip(new OxyRect(StartPosition, e.Position));
				PlotView.ShowZoomRectangle(_rectangle);
				e.Handled = true;
			}

			public override void Completed(OxyMouseEventArgs e)
			{
				base.Completed(e);
				PlotView.HideZoomRectangle();
				PlotView.SetCursorType(CursorType.Default);
				// Drags of 10 pixels or less in either direction are taken as accidental and leave
				// the axes unchanged.
				if (_rectangle.Width > 10 && _rectangle.Height > 10)
				{
					foreach (Axis axis in PlotView.ActualModel.Axes)
					{
						if (!axis.IsZoomEnabled)
						{
							continue;
						}

						if (axis.IsHorizontal())
						{
							axis.Zoom(axis.InverseTransform(_rectangle.Left), axis.InverseTransform(_rectangle.Right));
						}
						else
						{
							// Screen y grows downward, so the bottom edge maps to the lower value
							// on an ordinary vertical axis.
							axis.Zoom(axis.InverseTransform(_rectangle.Bottom), axis.InverseTransform(_rectangle.Top));
						}
					}

					// false redraws with the new ranges without updating the series data.
					PlotView.InvalidatePlot(false);
				}

				e.Handled = true;
			}
		}
	}
}
