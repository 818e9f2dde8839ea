/*
 * Browse node for one branch of an OPC server's address space. Construction walks all child
 * branches at once and recursively, but the branch's tags are fetched only once, on first
 * selection or search. Checked tags are collected depth-first, the loaded tree can be turned into
 * an OpcServerGroup, and selecting a tag expands every ancestor and selects its branch.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Search.Interfaces;
using Opc.Da;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.OpcTagsBrowse;

public sealed class OpcTagsBrowseGroupViewModel : OpcTagsBrowseBaseItemViewModel
{
	private OpcServer _server;

	private bool _isSelected;

	/// <summary>
	/// Set after the first fetch even when the server returned nothing, so a branch is never
	/// browsed for tags twice.
	/// </summary>
	private bool _isGettedVariables;

	private BrowseElement _opcElement;

	private OpcTagsBrowseItemViewModel _selectedItem;

	public ObservableCollection<OpcTagsBrowseGroupViewModel> Groups { get; }

	public ObservableCollection<OpcTagsBrowseItemViewModel> Items { get; }

	public override bool IsSelected
	{
		get
		{
			return _isSelected;
		}
		set
		{
			SetValue(ref _isSelected, value, "IsSelected");
			if (_isSelected)
			{
				GetVariablesFromOpcServer();
			}
		}
	}

	public OpcTagsBrowseItemViewModel SelectedItem
	{
		get
		{
			return _selectedItem;
		}
		set
		{
			SetValue(ref _selectedItem, value, "SelectedItem");
		}
	}

	public OpcTagsBrowseGroupViewModel(BrowseElement opcElement, OpcServer server, OpcTagsBrowseGroupViewModel owner)
		: base(opcElement.Name)
	{
		_opcElement = opcElement;
		_server = server;
		Owner = owner;
		Groups = new ObservableCollection<OpcTagsBrowseGroupViewModel>();
		Items = new ObservableCollection<OpcTagsBrowseItemViewModel>();
		if (!opcElement.HasChildren)
		{
			return;
		}
		BrowseElement[] groups = OpcBrowser.GetGroups(_server.Instance, _opcElement);
		if (groups == null)
		{
			return;
		}
		foreach (BrowseElement childElement in groups)
		{
			OpcTagsBrowseGroupViewModel group = new OpcTagsBrowseGroupViewModel(childElement, _server, this);
			Groups.Add(group);
		}
	}

	/// <summary>
	/// Builds the names from the root down; for example, root Plant with child Line1 gives [Plant,
	/// Line1].
	/// </summary>
	public List<string> GetPath()
	{
		if (Owner == null)
		{
			return new List<string> { Name };
		}
		List<string> path = Owner.GetPath();
		path.Add(Name);
		return path;
	}

	/// <summary>
	/// A branch whose tags were never loaded adds nothing.
	/// </summary>
	public List<OpcTagsBrowseItemViewModel> GetVariables()
	{
		List<OpcTagsBrowseItemViewModel> list = new List<OpcTagsBrowseItemViewModel>();
		foreach (OpcTagsBrowseItemViewModel item in Items)
		{
			if (item.IsChecked)
			{
				list.Add(item);
			}
		}
		foreach (OpcTagsBrowseGroupViewModel group in Groups)
		{
			list.AddRange(group.GetVariables());
		}
		return list;
	}

	/// <summary>
	/// Copies every loaded tag, checked or not; branches never loaded come out with no items.
	/// </summary>
	public OpcServerGroup GetGroup()
	{
		OpcServerGroup opcServerGroup = new OpcServerGroup
		{
			Name = Name
		};
		foreach (OpcTagsBrowseItemViewModel item in Items)
		{
			opcServerGroup.Items.Add(item.Variable);
		}
		foreach (OpcTagsBrowseGroupViewModel group in Groups)
		{
			opcServerGroup.Groups.Add(group.GetGroup());
		}
		return opcServerGroup;
	}

	/// <summary>
	/// Loads the tags of every branch it visits, so a search browses the whole server. Matching is
	/// case-sensitive, and deeper branches report before the branch's own tags.
	/// </summary>
	public void Search(string searchQuery, ISearchResultCollection collection)
	{
		foreach (OpcTagsBrowseGroupViewModel group in Groups)
		{
			group.Search(searchQuery, collection);
		}
		GetVariablesFromOpcServer();
		foreach (OpcTagsBrowseItemViewModel item in Items)
		{
			if (item.Name.Contains(searchQuery))
			{
				collection.Add(item);
			}
		}
	}

	private void GetVariablesFromOpcServer()
	{
		if (_isGettedVariables || !_opcElement.HasChildren)
		{
			return;
		}
		BrowseElement[] variables = OpcBrowser.GetVariables(_server.Instance, _opcElement);
		if (variables != null)
		{
			foreach (BrowseElement opcElement in variables)
			{
				OpcTagsBrowseItemViewModel item = new OpcTagsBrowseItemViewModel(opcElement, _server, this);
				Items.Add(item);
			}
		}
		_isGettedVariables = true;
	}

	/// <summary>
	/// Reached from a tag's IsSelected setter. Selecting the branch also triggers the one-time tag
	/// fetch, which does nothing once the tags are loaded.
	/// </summary>
	public void SelectItem(OpcTagsBrowseItemViewModel selectItem)
	{
		ExpandToTop();
		IsSelected = true;
		SelectedItem = selectItem;
	}

	public void ExpandToTop()
	{
		Owner?.ExpandToTop();
		IsExpanded = true;
	}
}
