/*
 * A leaf tag entry that wraps an agent variable. Its name comes from the item, and its Path comes
 * from the item's value source, which GetBinding turns into a TagBinding. Selecting the entry
 * makes the owning group selected and records it there.
 */
using System;
using ZENBERA.Shared.Structure;
using Shared.MvvmHelpers;

namespace DataAccess.MqBinding.Wpf.ViewModel
{
    public sealed class MqTagsItemViewModel : MqTagsBaseItemViewModel
    {
        private DAItem _variable;

        private bool _isSelected;

        public bool IsChecked { get; set; }

        public string Path { get; private set; }

        public Type ValueType
        {
            get
            {
                // Without a variable the type falls back to string. Otherwise it is the runtime
                // type of the current value. The setter ignores assignments.
                if (_variable == null)
                    return typeof(string);
                return _variable.Value.GetValue().GetType();
            }
            set { }
        }

        public DAItem Variable { get { return _variable; } }

        public override bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetValue(ref _isSelected, value);
                // The owner call sets the group's IsSelected, which expands the ancestors so this
                // item can be seen.
                if (_isSelected && Owner != null)
                    Owner.SelectItem(this);
            }
        }
        public Action<Action> DispatcherInvoke { get; set; }
        public MqTagsItemViewModel(DAItem item, MqTagsGroupViewModel owner) : base(item.Name, owner)
        {
            _variable = item;
            Path = item.Value.Source;
        }
    }
}
