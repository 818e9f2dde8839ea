/*
 * Edit buffer for an item's properties. The constructor snapshots the item's editable fields, the
 * view edits these copies, and only CopyTo writes them back. The save and cancel commands only
 * call actions that the hosting view sets, and save also hands the original item to the change
 * collector's Instance.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using static ZENBERA.Shared.Services.ChangedMonitor.ChangedCollector;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server;

public sealed class ItemPropertiesViewModel : NotifyPropertyChanged
{
	private string _name = string.Empty;

	private string _low = string.Empty;

	private string _high = string.Empty;

	private string _description = string.Empty;

	private string _engUnit = string.Empty;

	/// <summary>
	/// Starts as string until the constructor copies in the item's type.
	/// </summary>
	private Type _valueType = typeof(string);

	private bool _isEnabledRegistrationOfCurrentTrend;

	private bool _isEnabledRegistrationOfArchiveTrend;

	private DaItemViewModel _item;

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

	public Type ValueType
	{
		get
		{
			return _valueType;
		}
		set
		{
			_valueType = value;
			OnPropertyChanged("ValueType");
		}
	}

	/// <summary>
	/// False for OPC items, so the view can lock the value type; it is fixed at construction.
	/// </summary>
	public bool IsTypeChangedEnabled { get; private set; }

	/// <summary>
	/// Limits are kept as text, exactly as the item holds them; nothing here parses or checks them.
	/// </summary>
	public string Low
	{
		get
		{
			return _low;
		}
		set
		{
			_low = value;
			OnPropertyChanged("Low");
		}
	}

	public string High
	{
		get
		{
			return _high;
		}
		set
		{
			_high = value;
			OnPropertyChanged("High");
		}
	}

	public string Description
	{
		get
		{
			return _description;
		}
		set
		{
			_description = value;
			OnPropertyChanged("Description");
		}
	}

	public string EngUnit
	{
		get
		{
			return _engUnit;
		}
		set
		{
			_engUnit = value;
			OnPropertyChanged("EngUnit");
		}
	}

	public bool IsEnabledRegistrationOfCurrentTrend
	{
		get
		{
			return _isEnabledRegistrationOfCurrentTrend;
		}
		set
		{
			_isEnabledRegistrationOfCurrentTrend = value;
			OnPropertyChanged("IsEnabledRegistrationOfCurrentTrend");
		}
	}

	public bool IsEnabledRegistrationOfArchiveTrend
	{
		get
		{
			return _isEnabledRegistrationOfArchiveTrend;
		}
		set
		{
			_isEnabledRegistrationOfArchiveTrend = value;
			OnPropertyChanged("IsEnabledRegistrationOfArchiveTrend");
		}
	}

	public Action SaveAction { get; set; }

	public Action CancelAction { get; set; }

	public ICommand SaveCommand { get; }

	public ICommand CancelCommand { get; }

	/// <summary>
	/// Each field is set through its setter, so each raises a change notification during
	/// construction.
	/// </summary>
	public ItemPropertiesViewModel(DaItemViewModel item)
	{
		_item = item;
		Name = item.Name;
		ValueType = item.ValueType;
		IsTypeChangedEnabled = !item.IsOpcItem;
		Low = item.Low;
		High = item.High;
		Description = item.Description;
		EngUnit = item.EngUnit;
		IsEnabledRegistrationOfCurrentTrend = item.IsEnabledRegistrationOfCurrentTrend;
		IsEnabledRegistrationOfArchiveTrend = item.IsEnabledRegistrationOfArchiveTrend;
		SaveCommand = new DelegateCommand(ExecuteSave, CanSave);
		CancelCommand = new DelegateCommand(ExecuteCancel, CanCancel);
	}

	/// <summary>
	/// Writes every buffered field to the given item, which need not be the item the buffer was
	/// read from.
	/// </summary>
	public void CopyTo(DaItemViewModel item)
	{
		item.Name = Name;
		item.ValueType = ValueType;
		item.Low = Low;
		item.High = High;
		item.Description = Description;
		item.EngUnit = EngUnit;
		item.IsEnabledRegistrationOfCurrentTrend = IsEnabledRegistrationOfCurrentTrend;
		item.IsEnabledRegistrationOfArchiveTrend = IsEnabledRegistrationOfArchiveTrend;
	}

	/// <summary>
	/// Runs the save action first, then records the original item with the change collector; the
	/// buffered values are not written back here.
	/// </summary>
	private void ExecuteSave(object parameter)
	{
		SaveAction?.Invoke();
		Instance.Add(_item);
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
