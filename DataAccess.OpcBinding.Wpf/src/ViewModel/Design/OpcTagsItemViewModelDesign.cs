/*
 * A sample tag leaf whose Path copies its name and whose ValueType is fixed to decimal, with no
 * server lookup.
 */
using System;

namespace DataAccess.OpcBinding.Wpf.ViewModel.Design
{
    public sealed class OpcTagsItemViewModelDesign : OpcTagsBaseItemViewModelDesign
    {
        public string Path { get; private set; }

        public Type ValueType { get; set; }

        public OpcTagsItemViewModelDesign(string name) : base(name)
        {
            Path = name;
            ValueType = typeof(decimal);
        }
    }
}
