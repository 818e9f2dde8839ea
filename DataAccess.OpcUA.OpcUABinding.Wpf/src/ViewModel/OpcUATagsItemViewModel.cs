/*
 * Represents one variable in the tag tree. Its path comes from the node's identifier and its value
 * type comes from the server. Selecting the item forwards the selection to its owning group, which
 * is where GetSelectedItem looks for the dialog's result.
 */
using DataAccess.OpcUA.OpcUAClient;
using Opc.Ua;
using Opc.Ua.Client.Controls;
using System;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel
{
    public sealed class OpcUATagsItemViewModel : OpcUATagsBaseItemViewModel
    {
        private ReferenceDescription _itemReference;
        private OpcUAClientConnection _client;
        private bool _isSelected;

        public string Path { get; private set; }
        public Type ValueType { get; private set; }

        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetValue(ref _isSelected, value, nameof(IsSelected));
                if (_isSelected && 
                    Owner != null)
                {
                    // The group becomes selected and stores this item, which keeps the group's
                    // selection in step with the tree's.
                    Owner.SelectItem(this);
                }
            }
        }

        public OpcUATagsItemViewModel(ReferenceDescription itemReference, OpcUAClientConnection client, OpcUATagsGroupViewModel owner)
            : base(itemReference.DisplayName.Text, owner)
        {
            _itemReference = itemReference;
            _client = client;

            // Only the identifier part of the NodeId is used, so a numeric identifier 2258 becomes
            // "2258".
            Path = _itemReference.NodeId.Identifier.ToString();

            try
            {
                // If this call throws, the error is reported and ValueType stays null.
                ValueType = _client.GetSystemType((NodeId)itemReference.NodeId);
            }
            catch (Exception e)
            {
                ClientUtils.HandleException(_client.OpcConnection.ServerUrl, e);
            }
        }
    }
}
