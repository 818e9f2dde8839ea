// Stand-in for the MultiSelectTreeView control library (not served): a TreeView whose
// SelectedItems collects the items selected while Ctrl is held.
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class MultiSelectTreeView : TreeView
    {
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SelectedItems.Clear();
            }
            if (e.NewValue != null && !SelectedItems.Contains(e.NewValue))
            {
                SelectedItems.Add(e.NewValue);
            }
        }
    }
}
