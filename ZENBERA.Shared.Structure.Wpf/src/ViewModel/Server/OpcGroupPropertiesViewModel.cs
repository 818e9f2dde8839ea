/*
 * Adds OPC connection settings to the group edit buffer. The constructor lets the group copy in
 * its name, update rate, host, ProgId and CLSID, and the browse command fills host and ProgId from
 * a chosen server. The CLSID is resolved again from ProgId on host after each browse and on every
 * save.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ZENBERA.Shared.Structure.Wpf.View.OpcBrowse;
using ZENBERA.Shared.Wpf.Commands;
using OpcCom;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server;

public sealed class OpcGroupPropertiesViewModel : GroupPropertiesViewModel
{
	private int _updateRate = 1000;

	private string _host = "localhost";

	private string _progId = string.Empty;

	private Guid _clsId = Guid.Empty;

	public int UpdateRate
	{
		get
		{
			return _updateRate;
		}
		set
		{
			_updateRate = value;
			OnPropertyChanged("UpdateRate");
		}
	}

	public string Host
	{
		get
		{
			return _host;
		}
		set
		{
			_host = value;
			OnPropertyChanged("Host");
		}
	}

	public string ProgId
	{
		get
		{
			return _progId;
		}
		set
		{
			_progId = value;
			OnPropertyChanged("ProgId");
		}
	}

	public Guid CLSID
	{
		get
		{
			return _clsId;
		}
		set
		{
			_clsId = value;
			OnPropertyChanged("CLSID");
		}
	}

	public ICommand OpcBrowseCommand { get; }

	public OpcGroupPropertiesViewModel(OpcGroupViewModel group)
		: base(group)
	{
		group.CopyTo(this);
		OpcBrowseCommand = new DelegateCommand(ExecuteOpcBrowse, CanOpcBrowse);
	}

	/// <summary>
	/// Any failure to resolve leaves CLSID as Guid.Empty instead of throwing.
	/// </summary>
	private void UpdateCLSID()
	{
		try
		{
			CLSID = new ServerEnumerator().CLSIDFromProgID(ProgId, Host, null);
		}
		catch
		{
			CLSID = Guid.Empty;
		}
	}

	/// <summary>
	/// A group whose server cannot be resolved can still be saved, but only after the user
	/// confirms; answering No returns before the save action runs.
	/// </summary>
	protected override void ExecuteSave(object parameter)
	{
		UpdateCLSID();
		if (CLSID == Guid.Empty && System.Windows.MessageBox.Show("OPC-сервер не обнаружен. Сохранить?", "Сохранить", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
		{
			return;
		}
		base.ExecuteSave(parameter);
	}

	private void ExecuteOpcBrowse(object parameter)
	{
		ViewModel.OpcBrowse.OpcBrowseViewModel opcBrowseViewModel = new ViewModel.OpcBrowse.OpcBrowseViewModel();
		// Only a confirmed dialog with a selected server changes the settings; otherwise the old
		// host and ProgId stay.
		if (new OpcBrowseView(opcBrowseViewModel)
		{
			Owner = System.Windows.Application.Current.MainWindow
		}.ShowDialog() == true && opcBrowseViewModel.SelectedServer != null)
		{
			Host = opcBrowseViewModel.SelectedServer.Host;
			ProgId = opcBrowseViewModel.SelectedServer.ProgId;
			UpdateCLSID();
		}
	}

	private bool CanOpcBrowse(object parameter)
	{
		return true;
	}
}
