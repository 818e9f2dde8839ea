/*
 * Agent structure view: a tree of groups and a grid of items, with handlers for copying and
 * pasting groups. Copy only records the selected group, and Copy() is called on it at paste time.
 * A paste links the new group into both the view-model tree and the DAGroup model, then records
 * the parent group with its Monitor. The selected group also gets a delegate that reads the grid's
 * current selection.
 */
using ZENBERA.Shared.Structure.Wpf.ViewModel.Agent;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZENBERA.Shared.Structure.Wpf.View.Agent
{
    public partial class StructureAgentView : UserControl
    {
        /// <summary>
        /// Group recorded by the last copy, null until then; each paste makes a fresh copy, so it
        /// can be pasted more than once.
        /// </summary>
        DaAgentGroupViewModel _groupForCopy = null;

        public StructureAgentView()
        {
            InitializeComponent();
        }
        
        private void ExecutedGroupCopy(object sender, ExecutedRoutedEventArgs e)
		{
            _groupForCopy = StructureTreeView.SelectedItem as DaAgentGroupViewModel;
        }

        private void CanExecuteGroupCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only a group that has an Owner can be copied.
            e.CanExecute = StructureTreeView.SelectedItem is DaAgentGroupViewModel g && g.Owner != null;
        }

        private void ExecutedGroupPaste(object sender, ExecutedRoutedEventArgs e)
        {
            if (_groupForCopy != null)
            {
                if (StructureTreeView.SelectedItem is DaAgentGroupViewModel group)
                {
                    // Copy may return null, and then nothing is added.
                    var newGroup = _groupForCopy.Copy();
                    if (newGroup != null)
                    {
						newGroup.Owner = group;
                        group.Groups.Add(newGroup);
						group.Model.Groups.Add(newGroup.Model);
                        // The parent group, not the new copy, is recorded with the Monitor.
                        group.Monitor.Add(group);
					}
				}
            }
        }

        private void CanExecuteGroupPaste(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _groupForCopy != null;
        }

		private void ItemsDataGrid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (StructureTreeView.SelectedItem is DaAgentGroupViewModel group) 
            {
                // The delegate reads the grid's selection each time it is called, so the view
                // model always sees the current selection without holding a reference to the grid.
                group.GetSelectedItems = () => ItemsDataGrid.SelectedItems.OfType<DaAgentItemViewModel>().ToList();
            }
		}

		/// <summary>
		/// Scrolls only when the node's top lies above the viewport (negative Y) or below its
		/// visible height; a node at Y 450 in a viewer 400 high moves the offset down by 450.
		/// </summary>
		private void StructureTreeViewSelectedHandler(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement src)
            {
                src.BringIntoView();
                src.UpdateLayout();
                var point = src.TranslatePoint(new Point(0.0, 0.0), StructureTreeViewScroll);
                if (StructureTreeViewScroll.ActualHeight < point.Y || point.Y < 0.0)
                {
                    StructureTreeViewScroll.ScrollToVerticalOffset(StructureTreeViewScroll.VerticalOffset + point.Y);
                }
            }
        }
    }
}
