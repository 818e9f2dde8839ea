/*
 * Holds the editable tag tree for one server. The given root group is wrapped, expanded and shown
 * as the first top-level node, and groups added through a properties dialog go under it, since
 * only the root group is saved.
 * Search passes the query to every top-level group, and each group fills the shared result
 * collection.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using ZENBERA.Shared.Structure.Wpf.View.Server;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server;

public sealed class DaStructureViewModel : NotifyPropertyChanged
{
	public ObservableCollection<DaGroupViewModel> Groups { get; }

	public SearchViewModel SearchEngine { get; }

	public DaItemViewModel SelectedItem { get; set; }

	public ICommand AddGroupCommand { get; }

	public DaStructureViewModel(DAServerGroup group)
	{
		Groups = new ObservableCollection<DaGroupViewModel>();
		SearchEngine = new SearchViewModel(Search);
		DaGroupViewModel daGroupViewModel = new DaGroupViewModel(group, null)
		{
			IsExpanded = true
		};
		Groups.Add(daGroupViewModel);
		AddGroupCommand = new DelegateCommand(ExecuteAddGroup, CanAddGroup);
	}

	private void Search(string searchQuery, ISearchResultCollection collection)
	{
		foreach (DaGroupViewModel group in Groups)
		{
			group.Search(searchQuery, collection);
		}
	}

	/// <summary>
	/// The new group and its view model stay detached until the dialog returns true. Only then is
	/// the edited name copied in and the group added under the root group; any other result
	/// discards both.
	/// </summary>
	private void ExecuteAddGroup(object parameter)
	{
		DAServerGroup group = new DAServerGroup
		{
			Name = "Новая группа"
		};
		DaGroupViewModel daGroupViewModel = new DaGroupViewModel(group, null);
		GroupPropertiesViewModel groupPropertiesViewModel = new GroupPropertiesViewModel(daGroupViewModel);
		if (new ServerGroupPropertiesView(groupPropertiesViewModel)
		{
			Owner = System.Windows.Application.Current.MainWindow
		}.ShowDialog() == true)
		{
			groupPropertiesViewModel.CopyTo(daGroupViewModel);
			daGroupViewModel.Owner = Groups[0];
			Groups[0].Groups.Add(daGroupViewModel);
			Groups[0].Model.Groups.Add(group);
		}
	}

	private bool CanAddGroup(object parameter)
	{
		return true;
	}
}
