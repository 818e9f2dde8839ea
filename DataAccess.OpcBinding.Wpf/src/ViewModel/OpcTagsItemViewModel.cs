/*
 * One OPC tag leaf. At construction it stores the element's ItemName as Path and reads the tag's
 * properties from the connection to set ValueType. Selecting it calls back into the owning group,
 * which marks the group selected and makes this item the group's SelectedItem.
 */
using Opc.Da;
using DataAccess.OpcClient;
using System;

namespace DataAccess.OpcBinding.Wpf.ViewModel
{
    public sealed class OpcTagsItemViewModel : OpcTagsBaseItemViewModel
    {
        private OpcClientConnection _client;

        private Opc.Da.BrowseElement _opcElement;

        private bool _isSelected;

        public string Path { get; private set; }

        public Type ValueType { get; private set; }

        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetValue(ref _isSelected, value);
                // An item without an owner only records the flag.
                if (_isSelected && Owner != null)
                {
                    Owner.SelectItem(this);
                }
            }
        }

        public OpcTagsItemViewModel(Opc.Da.BrowseElement opcElement, OpcClientConnection client, OpcTagsGroupViewModel owner) : base(opcElement.Name, owner)
        {
            _opcElement = opcElement;
            _client = client;

            Path = _opcElement.ItemName;

            var properties = _client.GetProperties(opcElement);
            SetOpcType(properties);
        }

        private void SetOpcType(System.Collections.Generic.IEnumerable<Opc.Da.ItemProperty> properties)
        {
            // Looks for the property whose ID code is 1. ValueType falls back to string when that
            // property is missing or its value is not a Type.
            var prop = System.Linq.Enumerable.FirstOrDefault(properties, e => e.ID.Code == 1);
            if (prop != null)
            {
                if (prop.Value is Type t)
                {
                    ValueType = t;
                    return;
                }
            }
            ValueType = typeof(string);
        }
    }
}
