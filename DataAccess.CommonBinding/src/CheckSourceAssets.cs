/*
 * Holds a source string with a timeout that the constructor sets to 5,000.
 */
namespace DataAccess.CommonBinding
{
    public sealed class CheckSourceAssets
    {
        private const int CheckSourceTimeout = 5_000;

        public string Source { get; set; }
        public int Timeout { get; set; }

        public CheckSourceAssets()
        {
            Timeout = CheckSourceTimeout;
        }
    }
}
