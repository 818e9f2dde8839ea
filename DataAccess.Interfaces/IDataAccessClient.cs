using System.Threading.Tasks;
using DataAccess.CommonBinding;

namespace DataAccess.Interfaces
{
    /// <summary>
    /// Connection to a data access server (OPC DA, OPC UA or MQ) used to browse and check sources.
    /// </summary>
    public interface IDataAccessClient
    {
        string Name { get; }

        bool Connect();

        void Disconnect();

        void Close();

        Task<bool> CheckDataAccessSourceAsync(CheckSourceAssets assets);
    }
}
