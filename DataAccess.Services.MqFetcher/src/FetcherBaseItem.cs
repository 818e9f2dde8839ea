/*
 * Base for nodes of the fetched tree, holding a name, the parent group and the shared fetcher
 * structure.
 */
using System;

namespace DataAccess.Services.MqFetcher
{
  public abstract class FetcherBaseItem
  {
    protected FetcherStructure _fetcherStructure;

    public String Name { get; set; }
    public FetcherGroup Owner { get; set; }

    public FetcherBaseItem(String name, FetcherGroup owner, FetcherStructure fetcherStructure)
    {
      Name = name;
      Owner = owner;
      _fetcherStructure = fetcherStructure;
    }
  }
}
