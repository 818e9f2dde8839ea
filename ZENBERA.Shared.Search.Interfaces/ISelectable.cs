namespace ZENBERA.Shared.Search.Interfaces
{
    /// <summary>
    /// A tree node that a search can select.
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
