// Stand-in for the OxyPlot.Wpf package (not served): a control that shows a PlotModel, drawn by
// OxyPlot.SkiaSharp into a bitmap, and passes mouse input to its controller.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OxyPlot.Wpf
{
    public class PlotView : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            nameof(Model), typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, ModelChanged));

        private readonly IPlotController _defaultController = new PlotController();
        private OxyRect? _zoomRectangle;

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public PlotModel ActualModel => Model;

        /// <summary>
        /// The controller is always the built-in default in this stub, while OxyPlot.Wpf lets a
        /// Controller property replace it.
        /// </summary>
        public IPlotController ActualController => _defaultController;

        public OxyRect ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);

        Model IView.ActualModel => ActualModel;

        IController IView.ActualController => ActualController;

        private static void ModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlotView view = (PlotView)d;
            ((IPlotModel)e.OldValue)?.AttachPlotView(null);
            ((IPlotModel)e.NewValue)?.AttachPlotView(view);
            view.InvalidateVisual();
        }

        /// <summary>
        /// updateData is ignored and the model is never updated here; this stub only queues a
        /// repaint, while OxyPlot.Wpf also updates the model.
        /// </summary>
        public void InvalidatePlot(bool updateData = true)
        {
            Dispatcher.InvokeAsync(InvalidateVisual);
        }

        public void HideTracker()
        {
        }

        /// <summary>
        /// ShowTracker and HideTracker do nothing in this stub, so no tracker appears, unlike
        /// OxyPlot.Wpf, which shows one.
        /// </summary>
        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        public void HideZoomRectangle()
        {
            _zoomRectangle = null;
            InvalidateVisual();
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
            _zoomRectangle = rectangle;
            InvalidateVisual();
        }

        public void SetCursorType(CursorType cursorType)
        {
            Cursor = cursorType == CursorType.ZoomRectangle ? Cursors.Cross : Cursors.Arrow;
        }

        public void SetClipboardText(string text)
        {
            Clipboard.SetText(text);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            int width = (int)ActualWidth;
            int height = (int)ActualHeight;
            if (ActualModel == null || width <= 0 || height <= 0)
            {
                return;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                new OxyPlot.SkiaSharp.PngExporter { Width = width, Height = height }.Export(ActualModel, stream);
                stream.Position = 0;
                BitmapFrame image = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                drawingContext.DrawImage(image, new Rect(0, 0, width, height));
            }

            if (_zoomRectangle is OxyRect zoom)
            {
                drawingContext.DrawRectangle(null, new Pen(Brushes.Gray, 1), new Rect(zoom.Left, zoom.Top, zoom.Width, zoom.Height));
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            CaptureMouse();
            OxyMouseButton button = e.ChangedButton switch
            {
                MouseButton.Left => OxyMouseButton.Left,
                MouseButton.Middle => OxyMouseButton.Middle,
                MouseButton.Right => OxyMouseButton.Right,
                _ => OxyMouseButton.None
            };
            e.Handled = ActualController.HandleMouseDown(this, new OxyMouseDownEventArgs
            {
                ChangedButton = button,
                ClickCount = e.ClickCount,
                Position = GetPosition(e),
                ModifierKeys = GetModifiers()
            });
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            e.Handled = ActualController.HandleMouseMove(this, new OxyMouseEventArgs { Position = GetPosition(e), ModifierKeys = GetModifiers() });
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            ReleaseMouseCapture();
            e.Handled = ActualController.HandleMouseUp(this, new OxyMouseEventArgs { Position = GetPosition(e), ModifierKeys = GetModifiers() });
        }

        private ScreenPoint GetPosition(MouseEventArgs e)
        {
            Point point = e.GetPosition(this);
            return new ScreenPoint(point.X, point.Y);
        }

        private static OxyModifierKeys GetModifiers()
        {
            OxyModifierKeys keys = OxyModifierKeys.None;
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift)) keys |= OxyModifierKeys.Shift;
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control)) keys |= OxyModifierKeys.Control;
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt)) keys |= OxyModifierKeys.Alt;
            return keys;
        }
    }
}
