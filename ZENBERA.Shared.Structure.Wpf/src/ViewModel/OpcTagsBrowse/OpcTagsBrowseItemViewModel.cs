/*
 * Browse node for one server tag. The constructor reads the tag's properties, builds a binding to
 * its item name with the OPC type taken from them, and wraps the binding in a new OpcItem. That
 * item's value is replaced by one of the bound type when the type is known.
 */
using System;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.OPC;
using Opc.Da;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.OpcTagsBrowse;

public sealed class OpcTagsBrowseItemViewModel : OpcTagsBrowseBaseItemViewModel
{
	private OpcItem _variable;

	private OpcServer _server;

	private BrowseElement _opcElement;

	private bool _isSelected;

	public bool IsChecked { get; set; }

	public string Path { get; private set; }

	/// <summary>
	/// Reports the runtime type of the current value, or string when there is no variable.
	/// </summary>
	public Type ValueType
	{
		get
		{
			if (_variable == null)
			{
				return typeof(string);
			}
			return _variable.Value.GetValue().GetType();
		}
		set
		{
		}
	}

	public OpcItem Variable => _variable;

	/// <summary>
	/// Selecting a tag asks its owning branch to expand up to the root and select it.
	/// </summary>
	public override bool IsSelected
	{
		get
		{
			return _isSelected;
		}
		set
		{
			SetValue(ref _isSelected, value, "IsSelected");
			if (_isSelected && Owner != null)
			{
				Owner.SelectItem(this);
			}
		}
	}

	public OpcTagsBrowseItemViewModel(BrowseElement opcElement, OpcServer server, OpcTagsBrowseGroupViewModel owner)
		: base(opcElement.Name, owner)
	{
		_opcElement = opcElement;
		_server = server;
		Path = _opcElement.ItemName;
		ItemProperty[] properties = OpcBrowser.GetProperties(_server.Instance, opcElement);
		OpcBinding opcBinding = new OpcBinding
		{
			Source = opcElement.ItemName
		};
		opcBinding.SetOpcType(properties);
		_variable = new OpcItem
		{
			Name = opcElement.Name
		};
		_variable.SetBinding(opcBinding);
		if (!string.IsNullOrEmpty(opcBinding.TypeValue) && _variable.Value.NewValueByType(Type.GetType(opcBinding.TypeValue)) is DABaseValue value)
		{
			_variable.Value = value;
		}
	}
}
