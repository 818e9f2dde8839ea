/*
 * Edit buffer for a group's name. The constructor copies the name in, and edits stay local until
 * CopyTo writes them back. The save and cancel commands call actions that the hosting view sets,
 * and save also hands the group to the change collector's Instance.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using static ZENBERA.Shared.Services.ChangedMonitor.ChangedCollector;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server;

public class GroupPropertiesViewModel : NotifyPropertyChanged
{
	private string _name = string.Empty;

	private DaGroupViewModel _group;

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

	public Action SaveAction { get; set; }

	public Action CancelAction { get; set; }

	public ICommand SaveCommand { get; }

	public ICommand CancelCommand { get; }

	/// <summary>
	/// Leaves the group unset; the agent subclass takes this path and keeps its own group.
	/// </summary>
	public GroupPropertiesViewModel()
	{
		SaveCommand = new DelegateCommand(ExecuteSave, CanSave);
		CancelCommand = new DelegateCommand(ExecuteCancel, CanCancel);
	}

	public GroupPropertiesViewModel(DaGroupViewModel group)
		: this()
	{
		_group = group;
		Name = group.Name;
	}

	public void CopyTo(DaGroupViewModel group)
	{
		group.Name = Name;
	}

	/// <summary>
	/// Virtual so that a subclass can check, or abort, before the save action runs.
	/// </summary>
	protected virtual void ExecuteSave(object parameter)
	{
		SaveAction?.Invoke();
		Instance.Add(_group);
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
