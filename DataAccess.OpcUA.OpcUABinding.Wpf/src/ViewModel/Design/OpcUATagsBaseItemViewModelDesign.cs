/*
 * Abstract base giving tree items a name, set through the constructor, plus plain expanded and
 * selected flags.
 */
using DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel;
using Opc.Ua;

namespace DataAccess.OpcUA.OpcUABinding.Wpf.ViewModel.Design;

public abstract class OpcUATagsBaseItemViewModelDesign
{
    public string Name { get; set; }

    public bool IsExpanded { get; set; }

    /// <summary>
    /// Only this flag is virtual, so derived items can override how selection is stored or handled.
    /// </summary>
    public virtual bool IsSelected { get; set; }


    public OpcUATagsBaseItemViewModelDesign(string name)
    {
        this.Name = name;
    }
}
