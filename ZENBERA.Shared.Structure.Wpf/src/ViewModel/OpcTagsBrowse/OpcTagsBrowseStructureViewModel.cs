/*
 * Root of the server-tag browse dialog. The constructor lists the server's top-level branches,
 * expanded, and building them loads the whole branch hierarchy. It gathers checked tags from all
 * branches or converts the first branch into an OpcServerGroup, searches every branch, and its
 * save and cancel commands only call actions that the hosting view sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Search.Wpf.ViewModel;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using Opc.Da;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.OpcTagsBrowse;

public sealed class OpcTagsBrowseStructureViewModel : NotifyPropertyChanged
{
	private OpcServer _server;

	public ObservableCollection<OpcTagsBrowseGroupViewModel> Groups { get; }

	public SearchViewModel SearchEngine { get; }

	public OpcTagsBrowseItemViewModel SelectedItem { get; set; }

	public ICommand SaveCommand { get; }

	public ICommand CancelCommand { get; }

	public Action SaveAction { get; set; }

	public Action CancelAction { get; set; }

	public OpcTagsBrowseStructureViewModel(OpcServer server)
	{
		_server = server;
		Groups = new ObservableCollection<OpcTagsBrowseGroupViewModel>();
		SearchEngine = new SearchViewModel(Search);
		// A null result from the browser leaves the tree empty instead of failing.
		BrowseElement[] groups = OpcBrowser.GetGroups(_server.Instance, null);
		if (groups != null)
		{
			foreach (BrowseElement opcElement in groups)
			{
				OpcTagsBrowseGroupViewModel group = new OpcTagsBrowseGroupViewModel(opcElement, _server, null)
				{
					IsExpanded = true
				};
				Groups.Add(group);
			}
		}
		SaveCommand = new DelegateCommand(ExecuteSave, CanSave);
		CancelCommand = new DelegateCommand(ExecuteCancel, CanCancel);
	}

	/// <summary>
	/// Order follows the branches; within each branch, its own checked tags come before those of
	/// its subgroups.
	/// </summary>
	public List<OpcTagsBrowseItemViewModel> GetVariables()
	{
		List<OpcTagsBrowseItemViewModel> list = new List<OpcTagsBrowseItemViewModel>();
		foreach (OpcTagsBrowseGroupViewModel group in Groups)
		{
			list.AddRange(group.GetVariables());
		}
		return list;
	}

	/// <summary>
	/// Only the first top-level branch is converted and the others are ignored; with no branches
	/// the result is null.
	/// </summary>
	public OpcServerGroup GetStructure()
	{
		return Groups.FirstOrDefault()?.GetGroup();
	}

	private void Search(string searchQuery, ISearchResultCollection collection)
	{
		foreach (OpcTagsBrowseGroupViewModel group in Groups)
		{
			group.Search(searchQuery, collection);
		}
	}

	private void ExecuteSave(object parameter)
	{
		SaveAction?.Invoke();
	}

	private bool CanSave(object parameter)
	{
		return true;
	}

	private void ExecuteCancel(object parameter)
	{
		CancelAction?.Invoke();
	}

	private bool CanCancel(object parameter)
	{
		return true;
	}
}
