/*
 * Provides a sample tag whose path repeats its name and whose value type defaults to decimal.
 */
using System;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel.Design
{
    public sealed class OpcUATagsItemViewModelDesign : OpcUATagsBaseItemViewModelDesign
    {
        public string Path { get; private set; }
        public Type ValueType { get; set; }

        public OpcUATagsItemViewModelDesign(string name)
            : base(name)
        {
            Path = name;
            ValueType = typeof(decimal);
        }
    }
}
