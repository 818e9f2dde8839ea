/*
 * Attached properties MouseDown, MouseMove and MouseUp let XAML bind an ICommand to an element's
 * mouse event. Register creates each property and, the first time a non-null command is set on an
 * element, adds a routed-event handler. That handler reads the element's current command when the
 * event fires and runs it with the event arguments if CanExecute allows.
 */
using System.Windows;
using System.Windows.Input;

namespace Trainer.Model.Item.Behaviors
{
    /// <summary>
    /// Передаёт события мыши элемента в команды модели представления; параметр команды - аргументы события
    /// </summary>
    public static class MouseCommands
    {
        public static readonly DependencyProperty MouseDownProperty = Register("MouseDown", UIElement.MouseDownEvent);
        public static readonly DependencyProperty MouseMoveProperty = Register("MouseMove", UIElement.MouseMoveEvent);
        public static readonly DependencyProperty MouseUpProperty = Register("MouseUp", UIElement.MouseUpEvent);

        public static ICommand GetMouseDown(UIElement element) => (ICommand)element.GetValue(MouseDownProperty);
        public static void SetMouseDown(UIElement element, ICommand value) => element.SetValue(MouseDownProperty, value);
        public static ICommand GetMouseMove(UIElement element) => (ICommand)element.GetValue(MouseMoveProperty);
        public static void SetMouseMove(UIElement element, ICommand value) => element.SetValue(MouseMoveProperty, value);
        public static ICommand GetMouseUp(UIElement element) => (ICommand)element.GetValue(MouseUpProperty);
        public static void SetMouseUp(UIElement element, ICommand value) => element.SetValue(MouseUpProperty, value);

        private static DependencyProperty Register(string name, RoutedEvent routedEvent)
        {
            // property is assigned before any value can be set, so the closure below reads the
            // registered property, not null.
            DependencyProperty property = null;
            property = DependencyProperty.RegisterAttached(name, typeof(ICommand), typeof(MouseCommands),
                new PropertyMetadata(null, (d, e) =>
                {
                    // A handler is added only on a change from null to non-null; a replaced
                    // command reuses the same handler, and setting null leaves the handler running
                    // with nothing to execute.
                    if (d is UIElement element && e.OldValue == null && e.NewValue != null)
                    {
                        void Execute(object sender, MouseEventArgs args)
                        {
                            // The command is read at event time, so rebinding it needs no new
                            // handler.
                            var command = (ICommand)element.GetValue(property);
                            if (command != null && command.CanExecute(args))
                            {
                                command.Execute(args);
                            }
                        }

                        // AddHandler accepts only the event's own handler type: MouseButtonEventHandler for MouseDown/MouseUp.
                        Delegate handler = routedEvent.HandlerType == typeof(MouseButtonEventHandler)
                            ? new MouseButtonEventHandler(Execute)
                            : new MouseEventHandler(Execute);
                        // MouseDown comes even when a control inside (a Button) has handled it, so the editor still selects and drags the item.
                        element.AddHandler(routedEvent, handler, routedEvent == UIElement.MouseDownEvent);
                    }
                }));
            return property;
        }
    }
}
