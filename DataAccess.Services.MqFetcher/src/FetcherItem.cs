/*
 * Leaf node of the fetched tree that wraps one DAItem, takes that item's name and is created by
 * its group's AddItem.
 */
using ZENBERA.Shared.Structure;

namespace DataAccess.Services.MqFetcher
{
  public sealed class FetcherItem : FetcherBaseItem
  {
    private DAItem _variable;
    public DAItem Variable
    {
      get { return _variable; }
    }

    public FetcherItem(DAItem variable, FetcherGroup owner, FetcherStructure fetcherStructure) : base(variable.Name, owner, fetcherStructure)
    {
      _variable = variable;
    }

  }
}
