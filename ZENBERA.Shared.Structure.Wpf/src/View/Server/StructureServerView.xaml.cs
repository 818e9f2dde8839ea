/*
 * Server structure view, with a tree of groups and a grid of items that handles the routed
 * commands for copying and pasting items and groups and for opening the item properties dialog.
 * Copy only records the selected view models in fields, and Copy() is called on them at paste
 * time, so edits made between copy and paste are carried into the copies. Each paste records the
 * target group with ChangedCollector. Selecting a tree node scrolls the surrounding scroll viewer
 * toward that node.
 */
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Services.ChangedMonitor;
using ZENBERA.Shared.Structure.Wpf.ViewModel;
using ZENBERA.Shared.Structure.Wpf.ViewModel.Server;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZENBERA.Shared.Structure.Wpf.View.Server
{
	public partial class StructureServerView : UserControl
	{
		/// <summary>
		/// Items recorded by the last item copy, null until then; each paste makes fresh copies, so
		/// one copy can be pasted many times.
		/// </summary>
		List<DaItemViewModel> _itemsForCopy = null;
		/// <summary>
		/// Group recorded by the last group copy, null until then.
		/// </summary>
		DaGroupViewModel _groupForCopy = null;

		public StructureServerView()
		{
			InitializeComponent();
		}

		private void ExecutedItemCopy(object sender, ExecutedRoutedEventArgs e)
		{
			_itemsForCopy = ItemsDataGrid.SelectedItems.OfType<DaItemViewModel>().ToList();
		}

		private void CanExecuteItemCopy(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ItemsDataGrid.SelectedItems.Count > 0;
		}

		private void ExecutedGroupCopy(object sender, ExecutedRoutedEventArgs e)
		{
			_groupForCopy = StructureTreeView.SelectedItem as DaGroupViewModel;
		}

		private void CanExecuteGroupCopy(object sender, CanExecuteRoutedEventArgs e)
		{
			// Only a group that has an Owner can be copied.
			e.CanExecute = StructureTreeView.SelectedItem is DaGroupViewModel g && g.Owner != null;
		}

		private void ExecutedItemPaste(object sender, ExecutedRoutedEventArgs e)
		{
			if (_itemsForCopy != null)
			{
				// Items go into the group the grid is bound to, not into the tree's selected
				// group.
				if (ItemsDataGrid.DataContext is DaGroupViewModel group)
				{
					foreach (var item in _itemsForCopy)
					{
						var newItem = item.Copy();
						// Copy may return null, and such items are skipped.
						if (newItem != null)
							group.Items.Add(newItem);
					}
					// The group is recorded once after the loop, even when no item was added.
					ChangedCollector.Instance.Add(group);
				}
			}
		}

		private void CanExecuteItemPaste(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = _itemsForCopy != null && _itemsForCopy.Count > 0;
		}

		private void ExecutedGroupPaste(object sender, ExecutedRoutedEventArgs e)
		{
			if (_groupForCopy != null)
			{
				if (StructureTreeView.SelectedItem is DaGroupViewModel group)
				{
					// The OPC provider stays stopped and start suppression stays on while the copy
					// is built and linked in, and both are turned back on afterward.
					OpcProvider.Stop();
					OpcServer.StartSuppression = true;
					var newGroup = _groupForCopy.Copy();
					if (newGroup != null)
					{
						// The copy is linked into the view-model tree and into the underlying
						// DAGroup model, and then UpdateSource is called on it.
						newGroup.Owner = group;
						group.Groups.Add(newGroup);
						group.Model.Groups.Add(newGroup.Model);
						newGroup.UpdateSource();

						ChangedCollector.Instance.Add(group);
					}
					OpcServer.StartSuppression = false;
					OpcProvider.Start();
				}
			}
		}

		private void CanExecuteGroupPaste(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = _groupForCopy != null;
		}

		/// <summary>
		/// Opens the properties dialog on the selected row; the edits are copied back to the item
		/// only when the dialog returns true, so Cancel leaves the item unchanged.
		/// </summary>
		void ExecutedItemProperties(object? sender, ExecutedRoutedEventArgs? e)
		{
			if (ItemsDataGrid.SelectedItem is DaItemViewModel item)
			{
				var vm = new ItemPropertiesViewModel(item);
				if (new ItemPropertiesView(vm) { Owner = Application.Current.MainWindow }.ShowDialog() == true)
				{
					vm.CopyTo(item);
				}
			}
		}

		void CanExecuteItemProperties(object? sender, CanExecuteRoutedEventArgs? e)
		{
			e.CanExecute = ItemsDataGrid.SelectedItem is DaItemViewModel;
		}

		/// <summary>
		/// A double click does the same thing as the item properties command.
		/// </summary>
		private void ItemsDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (ItemsDataGrid.SelectedItem is DaItemViewModel item)
			{
				var vm = new ItemPropertiesViewModel(item);
				if (new ItemPropertiesView(vm) 
					{ Owner = Application.Current.MainWindow }.ShowDialog() == true)
				{
					vm.CopyTo(item);
				}
			}
		}

		/// <summary>
		/// Scrolls only when the node's top lies above the viewport (negative Y) or below its
		/// visible height; for example, a node at Y 450 in a viewer 400 high moves the offset down
		/// by 450.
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
