using DataAccess.CommonBinding;
using DataAccess.Interfaces;
using DataAccess.OpcConnection;

using OpcCom;

using Opc;
using Opc.Da;

using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;


namespace DataAccess.OpcClient
{
    /// <summary>
    /// Интерфейс клиент доступа к источникам данных по протоколу OPC Classic
    /// </summary>
    public sealed class OpcClientConnection : IDataAccessClient
    {
        /// <summary>
        /// Параметры подключения к OPC серверу
        /// </summary>
        private OpcConnectionDetails _opcConnection;

        /// <summary>
        /// Инициализатор перечислителя серверов OPC
        /// </summary>
        private ServerEnumerator? _opcEnumerator;

        /// <summary>
        /// OPC сервер доступа к данным
        /// </summary>
        private Opc.Da.Server? _server;

        /// <summary>
        /// OPC сервер доступа к данным
        /// </summary>
        public Opc.Da.Server? Server => _server;

        /// <summary>
        /// Текущее имя OPC сервера
        /// </summary>
        public string Name => _server.Name;

        /// <summary>
        /// Интерфейс клиент доступа к источникам данных по протоколу OPC Classic
        /// </summary>
        /// <param name="opcConnection">Параметры подключения к OPC серверу</param>
        public OpcClientConnection(OpcConnectionDetails opcConnection)
        {
            _opcConnection = opcConnection;
            _opcEnumerator = new ServerEnumerator();
            _server = _opcEnumerator.CreateServer(Opc.Specification.COM_DA_20, _opcConnection.ClsId, _opcConnection.Host, null) as Opc.Da.Server;
        }
        
        /// <summary>
        /// Признак выполнения подключения к OPC серверу
        /// </summary>
        public bool Connect()
        {
            if (!_server.IsConnected)
            {
                try
                {
                    _server.Connect();
                }
                catch (Exception ex)
                {
                    ConnectWithCurrentProcessCredentials();
                }
            }

            return _server.IsConnected;
        }

        /// <summary>
        /// Признак выполнения подключения к OPC серверу с текущей учетной записью
        /// </summary>
        private void ConnectWithCurrentProcessCredentials()
        {
            if (!_server.IsConnected)
            {
                try
                {
                    _server.Connect(new ConnectData(
                        CredentialCache.DefaultNetworkCredentials));
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Выполнение отключения от OPC сервера
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (_server.IsConnected)
                {
                    _server.Disconnect();
                }
            } 
            catch (Exception e) 
            {
            }
        }

        /// <summary>
        /// Выполнение закрытия текущего сервера OPC
        /// </summary>
        public void Close()
        {
            try
            {
                _server.Dispose();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Получение массив групп по текущему каналу
        /// </summary>
        /// <param name="browseElement">Родительский элемент группы</param>
        public BrowseElement[] GetGroups(BrowseElement browseElement)
        {
            BrowseElement[] result = null;
            if (_server.IsConnected)
            {
                try
                {
                    ItemIdentifier? item = null;
                    if (browseElement != null)
                    {
                        item = new ItemIdentifier(
                            browseElement.ItemPath, 
                            browseElement.ItemName);
                    }
                    result = _server.Browse(item, 
                        new BrowseFilters { BrowseFilter = browseFilter.branch }, out _);
                }
                catch (Exception ex)
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Получение массив тегов по текущей группе
        /// </summary>
        /// <param name="browseElement">Родительский элемент группы</param>
        public BrowseElement[] GetVariables(BrowseElement browseElement)
        {
            BrowseElement[] result = null;
            if (_server.IsConnected)
            {
                try
                {
                    ItemIdentifier? item = null;
                    if (browseElement != null)
                    {
                        item = new ItemIdentifier(
                            browseElement.ItemPath, 
                            browseElement.ItemName);
                    }
                    result = _server.Browse(item, 
                        new BrowseFilters { BrowseFilter = browseFilter.item }, out _);
                }
                catch (Exception ex)
                {
                }
            }
            return result;
        }
        
        /// <summary>
        /// Получение массива свойств выбранного тега
        /// </summary>
        /// <param name="browseElement">Родительский блок тегов</param>
        public ItemProperty[] GetProperties(BrowseElement browseElement)
        {
            if (_server.IsConnected)
            {
                var item = new ItemIdentifier(
                    browseElement.ItemPath, 
                    browseElement.ItemName);

                var properties = _server.GetProperties(
                    new ItemIdentifier[1] { item }, 
                    new PropertyID[1] { new PropertyID(1) }, 
                    true)[0];
                    
                return properties.OfType<ItemProperty>().ToArray();
            }
            return null;
        }

        public async Task<bool> CheckDataAccessSourceAsync(CheckSourceAssets assets)
        {
            if (_server.IsConnected)
            {
                var item = new ItemIdentifier(null, assets.Source);

                try
                {
                    var result = await Task.Run(() => GetProperties(item)).WaitAsync(TimeSpan.FromMilliseconds(assets.Timeout));
                    var propertyValues = result[0].OfType<ItemProperty>().ToArray();

                    return propertyValues.Length > 0;
                }
                catch (TimeoutException ex)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Получение коллекций свойств выбранного элемента OPC
        /// </summary>
        /// <param name="opcItem">Идентификатор элемента OPC</param>
        private ItemPropertyCollection[] GetProperties(ItemIdentifier opcItem)
        {
            return _server.GetProperties(
                new ItemIdentifier[1] { opcItem }, 
                new PropertyID[1] { new PropertyID(1) }, 
                true);
        }
    }
}
