/*
 * Shared base for the nodes of the server-tag browse tree. It holds the shown name, the expansion
 * and selection state, and the parent branch, which is null for top-level branches.
 */
using ZENBERA.Shared.Search.Interfaces;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.OpcTagsBrowse;

public abstract class OpcTagsBrowseBaseItemViewModel : NotifyPropertyChanged, ISelectable
{
	private string _name = string.Empty;

	private bool _isExpanded;

	private bool _isSelected;

	public string Name
	{
		get
		{
			return _name;
		}
		set
		{
			_name = value;
			OnPropertyChanged("Name");
		}
	}

	public bool IsExpanded
	{
		get
		{
			return _isExpanded;
		}
		set
		{
			SetValue(ref _isExpanded, value, "IsExpanded");
		}
	}

	/// <summary>
	/// Virtual so that branches can load their tags on selection and tags can reveal themselves.
	/// </summary>
	public virtual bool IsSelected
	{
		get
		{
			return _isSelected;
		}
		set
		{
			SetValue(ref _isSelected, value, "IsSelected");
		}
	}

	public OpcTagsBrowseGroupViewModel Owner { get; set; }

	public OpcTagsBrowseBaseItemViewModel(string name)
	{
		Name = name;
	}

	public OpcTagsBrowseBaseItemViewModel(string name, OpcTagsBrowseGroupViewModel owner)
	{
		Name = name;
		Owner = owner;
	}
}
