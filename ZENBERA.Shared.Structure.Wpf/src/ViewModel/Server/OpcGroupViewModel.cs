/*
 * Ties a group of the tag tree to an OPC server identified by host and CLSID, and keeps that
 * server's read and write bindings in step with the group's items. Each change follows one
 * pattern: look the server up in OpcProvider, stop it, add or remove bindings keyed by the group's
 * update rate, then start it again. A properties edit moves the group to the new server through
 * OpcProvider.ChangeServer.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Structure.Services.OpcFetcher;
using ZENBERA.Shared.Structure.Wpf.View.OpcTagsBrowse;
using ZENBERA.Shared.Structure.Wpf.ViewModel.OpcTagsBrowse;
using Opc.Da;
using static ZENBERA.Shared.Services.ChangedMonitor.ChangedCollector;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server;

public sealed class OpcGroupViewModel : DaGroupViewModel
{
	private OpcServerGroup _model;

	public override bool IsOpcGroup => true;

	public OpcGroupViewModel(OpcServerGroup model, DaGroupViewModel owner)
		: base(model, owner)
	{
		_model = model;
		// With an empty CLSID no server is known, so the group is built without bindings; only the
		// group's direct items are bound here.
		if (_model.CLSID != Guid.Empty)
		{
			OpcServer opcServer = OpcProvider.AddServer(_model.Host, _model.CLSID);
			if (opcServer == null)
			{
				opcServer = OpcProvider.GetServer(_model.Host, _model.CLSID);
			}
			if (opcServer != null)
			{
				opcServer.Stop();
				foreach (OpcItem item in _model.Items)
				{
					opcServer.AddReadBinding((uint)_model.UpdateRate, item.Binding);
					opcServer.AddWriteBinding(item.Binding);
				}
				opcServer.Start();
			}
		}
	}

	/// <summary>
	/// The copy's constructor binds the copied items to the server again.
	/// </summary>
	public override DaGroupViewModel Copy()
	{
		if (_model.Copy() is OpcServerGroup model)
		{
			return new OpcGroupViewModel(model, null);
		}
		return null;
	}

	public void CopyTo(OpcServerGroup model)
	{
		model.UpdateRate = _model.UpdateRate;
		model.Host = _model.Host;
		model.ProgId = _model.ProgId;
		model.CLSID = _model.CLSID;
	}

	public void CopyTo(OpcGroupPropertiesViewModel group)
	{
		group.Name = Name;
		group.UpdateRate = _model.UpdateRate;
		group.Host = _model.Host;
		group.ProgId = _model.ProgId;
		group.CLSID = _model.CLSID;
	}

	/// <summary>
	/// Old host and CLSID are captured before the model is overwritten, so ChangeServer gets both
	/// the new and the previous server identity.
	/// </summary>
	public void CopyFrom(OpcGroupPropertiesViewModel group)
	{
		string oldHost = _model.Host;
		Guid oldClsId = _model.CLSID;
		if (group.UpdateRate != _model.UpdateRate)
		{
			OpcServer oldServer = OpcProvider.GetServer(_model.Host, _model.CLSID);
			if (oldServer != null)
			{
				oldServer.Stop();
				foreach (OpcItem item in _model.Items)
				{
					oldServer.RemoveReadBinding((uint)_model.UpdateRate, item.Binding);
					oldServer.AddReadBinding((uint)group.UpdateRate, item.Binding);
				}
				oldServer.Start();
			}
		}
		Name = group.Name;
		_model.UpdateRate = group.UpdateRate;
		_model.Host = group.Host;
		_model.ProgId = group.ProgId;
		_model.CLSID = group.CLSID;
		OpcProvider.ChangeServer(_model.Host, _model.CLSID, oldHost, oldClsId);
	}

	/// <summary>
	/// Groups and items cannot be added by hand here; items come from browsing and subgroups from
	/// auto-creation.
	/// </summary>
	protected override bool CanAddGroup(object parameter)
	{
		return false;
	}

	protected override bool CanAddItem(object parameter)
	{
		return false;
	}

	protected override void ExecuteAddOpcItems(object parameter)
	{
		OpcServer server = OpcProvider.GetServer(_model.Host, _model.CLSID);
		if (server == null)
		{
			return;
		}
		AddOpcItemsView addOpcItemsView = new AddOpcItemsView(server)
		{
			Owner = System.Windows.Application.Current.MainWindow
		};
		if (addOpcItemsView.ShowDialog() != true)
		{
			return;
		}
		// The server is stopped once for the whole batch. Only browse items that carry a variable
		// are added, each to both the view tree and the model, with read and write bindings.
		server.Stop();
		foreach (OpcTagsBrowseItemViewModel browseItem in addOpcItemsView.ViewModel.GetVariables())
		{
			if (browseItem.Variable != null)
			{
				OpcItemViewModel item = new OpcItemViewModel(browseItem.Variable, this);
				Items.Add(item);
				_model.Items.Add(browseItem.Variable);
				server.AddReadBinding((uint)_model.UpdateRate, browseItem.Variable.Binding);
				server.AddWriteBinding(browseItem.Variable.Binding);
			}
		}
		server.Start();
		Instance.Add(this);
	}

	protected override bool CanAddOpcItems(object parameter)
	{
		return true;
	}

	protected override void AutoCreateOpcItemsExecute(object parameter)
	{
		if (_model.CLSID == Guid.Empty)
		{
			return;
		}
		OpcServer server = OpcProvider.GetServer(_model.Host, _model.CLSID);
		if (server == null)
		{
			return;
		}
		// The structure is fetched before the server stops. StartSuppression stays raised while
		// the new groups are built, although each new group's constructor stops and starts the
		// server to bind its items; the flag is lowered before the final start.
		OpcFetcherStructure opcFetcherStructure = new OpcFetcherStructure(server);
		opcFetcherStructure.Fetch();
		server.Stop();
		OpcServer.StartSuppression = true;
		foreach (OpcServerGroup group in opcFetcherStructure.GetStructure(_model))
		{
			OpcGroupViewModel groupViewModel = new OpcGroupViewModel(group, this);
			Groups.Add(groupViewModel);
			_model.Groups.Add(group);
		}
		OpcServer.StartSuppression = false;
		server.Start();
		Instance.Add(this);
	}

	protected override bool CanAutoCreateOpcItems(object parameter)
	{
		return _model.CLSID != Guid.Empty;
	}

	/// <summary>
	/// The group changes only when the dialog returns true.
	/// </summary>
	protected override void ExecuteShowProperties(object parameter)
	{
		OpcGroupPropertiesViewModel opcGroupPropertiesViewModel = new OpcGroupPropertiesViewModel(this);
		if (new View.Server.OpcGroupPropertiesView(opcGroupPropertiesViewModel)
		{
			Owner = System.Windows.Application.Current.MainWindow
		}.ShowDialog() == true)
		{
			CopyFrom(opcGroupPropertiesViewModel);
		}
	}

	protected override bool CanImportCSV(object parameter)
	{
		return false;
	}

	protected override bool CanExportCSV(object parameter)
	{
		return false;
	}

	protected override void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		switch (e.Action)
		{
		case NotifyCollectionChangedAction.Add:
		{
			if (e.NewItems == null)
			{
				break;
			}
			// Only items without an owner are adopted: they get this group as owner and join the
			// group model. Bindings are added only when the CLSID is set and the server is found,
			// so an ownerless item added to a group with an empty CLSID joins the model unbound.
			foreach (OpcItemViewModel item in e.NewItems.OfType<OpcItemViewModel>().Where((OpcItemViewModel itemViewModel) => itemViewModel.Owner == null))
			{
				item.Owner = this;
				_model.Items.Add(item.Model);
				if (_model.CLSID == Guid.Empty)
				{
					continue;
				}
				OpcServer server = OpcProvider.GetServer(_model.Host, _model.CLSID);
				if (server != null && item.Model is OpcItem opcItem)
				{
					server.Stop();
					server.AddReadBinding((uint)_model.UpdateRate, opcItem.Binding);
					server.AddWriteBinding(opcItem.Binding);
					server.Start();
				}
			}
			break;
		}
		case NotifyCollectionChangedAction.Remove:
			// Each removed item's model leaves the group model and DAItem's variables. When the
			// group's server is found, its read binding, keyed by the current update rate, and its
			// write binding are removed.
			if (e.OldItems != null)
			{
				OpcServer server = OpcProvider.GetServer(_model.Host, _model.CLSID);
				if (server != null)
				{
					server.Stop();
					foreach (OpcItemViewModel item in e.OldItems.OfType<OpcItemViewModel>())
					{
						_model.Items.Remove(item.Model);
						DAItem.RemoveVariable(item.Model);
						if (item.Model is OpcItem opcItem)
						{
							server.RemoveReadBinding((uint)_model.UpdateRate, opcItem.Binding);
							server.RemoveWriteBinding(opcItem.Binding);
						}
					}
					server.Start();
					Instance.Add(this);
				}
				else
				{
					foreach (OpcItemViewModel item in e.OldItems.OfType<OpcItemViewModel>())
					{
						_model.Items.Remove(item.Model);
						DAItem.RemoveVariable(item.Model);
					}
					Instance.Add(this);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Stops this group's server once around the recursive removal of all bindings below the group.
	/// </summary>
	public override void RemoveBindings()
	{
		OpcServer server = OpcProvider.GetServer(_model.Host, _model.CLSID);
		if (server != null)
		{
			server.Stop();
			RemoveBindings(server);
			server.Start();
		}
	}

	private void RemoveBindings(OpcServer server)
	{
		// When the given server differs by host or CLSID, the group handles its own server through
		// the public overload. For example, a child on another host stops and restarts its own
		// server while the parent's server stays stopped.
		if (!server.Host.Equals(_model.Host) || !server.CLSID.Equals(_model.CLSID))
		{
			RemoveBindings();
			return;
		}
		foreach (DaItemViewModel item in Items)
		{
			if (item.Model is OpcItem opcItem)
			{
				server.RemoveReadBinding((uint)_model.UpdateRate, opcItem.Binding);
				server.RemoveWriteBinding(opcItem.Binding);
			}
			DAItem.RemoveVariable(item.Model);
		}
		foreach (DaGroupViewModel group in Groups)
		{
			if (group is OpcGroupViewModel opcGroupViewModel)
			{
				opcGroupViewModel.RemoveBindings(server);
			}
			else
			{
				group.RemoveBindings();
			}
		}
	}
}
