/*
 * Design-time tag entry whose Path copies its name and whose value type starts as decimal.
 */
using System;

namespace DataAccess.MqBinding.Wpf.ViewModel.Design
{
    public sealed class MqTagsItemViewModelDesign : MqTagsBaseItemViewModelDesign
    {
        public bool IsChecked { get; set; }

        public string Path { get; private set; }

        public Type ValueType { get; set; }

        public MqTagsItemViewModelDesign(string name) : base(name)
        {
            Path = name;
            ValueType = typeof(decimal);
        }
    }
}
