/*
 * Design-time base for tree entries: a name plus selection and expansion flags as plain
 * auto-properties without change notification.
 */
using ZENBERA.Shared.Search.Interfaces;

namespace DataAccess.MqBinding.Wpf.ViewModel.Design
{
    public abstract class MqTagsBaseItemViewModelDesign : ISelectable
    {
        public string Name {  get; set; }
        public bool IsSelected { get; set; }
        public bool IsExpanded { get; set; }

        public MqTagsBaseItemViewModelDesign(string name)
        {
            Name = name;
        }
    }
}
