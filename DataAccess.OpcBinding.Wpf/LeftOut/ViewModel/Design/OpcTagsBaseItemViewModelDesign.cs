/*
 * Design-time tree items share a constructor-set name and expanded and selected flags, both
 * initially false.
 */
namespace DataAccess.OpcBinding.Wpf.ViewModel.Design
{
    public abstract class OpcTagsBaseItemViewModelDesign
    {
        public string Name { get; set; }

        public bool IsExpanded { get; set; } = false;

        /// <summary>
        /// Virtual, unlike IsExpanded, so derived items can override selection handling.
        /// </summary>
        public virtual bool IsSelected { get; set; } = false;

        public OpcTagsBaseItemViewModelDesign(string name)
        {
            Name = name;
        }
    }
}
