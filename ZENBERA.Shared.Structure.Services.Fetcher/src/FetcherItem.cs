/*
 * Wraps one variable from a group reply as a leaf of the tree, named after the variable and owned
 * by the group it arrived under.
 */
namespace ZENBERA.Shared.Structure.Services.Fetcher
{
    public sealed class FetcherItem : FetcherBaseItem
    {
        private DAItem _variable;

        #region public members

        public DAItem Variable
        {
            get { return _variable; }
        }

        #endregion public members

        #region constructor

        public FetcherItem(DAItem variable, FetcherGroup owner, FetcherStructure fetcherStructure) : base (variable.Name, owner, fetcherStructure)
        {
            _variable = variable;
        }

        #endregion constructor
    }
}
