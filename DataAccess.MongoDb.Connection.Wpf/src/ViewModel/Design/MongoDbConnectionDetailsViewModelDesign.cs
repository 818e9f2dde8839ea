/*
 * Supplies a fixed copy of the connection view model's bindable members: host localhost, port
 * 27017, three sample database names with the first one selected, and a stock command. None of it
 * talks to a server or raises change notifications.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;

namespace DataAccess.MongoDb.Connection.Wpf.ViewModel.Design
{
    public sealed class MongoDbConnectionDetailsViewModelDesign
    {
        /// <summary>
        /// Recomputed from HostAddress and Port on each read, so it follows later changes to
        /// either, though nothing announces those changes to bindings.
        /// </summary>
        public string Address => DataAccess.MongoDb.Connection.MongoDBConnectionDetails.GetAddress(HostAddress, Port);

        /// <summary>
        /// Хост сервера
        /// </summary>
        public string HostAddress { get; set; } = null!;

        /// <summary>
        /// Порт подключения к серверу
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// База данных
        /// </summary>
        public string DatabaseName { get; set; } = null!;

        public ObservableCollection<string> ExistDatabases { get; } = null!;

        public ICommand RefreshDatabasesCommand { get; private set; } = null!;

        [ExcludeFromCodeCoverage]
        public MongoDbConnectionDetailsViewModelDesign()
        {
            HostAddress = "localhost";
            Port = 27017;

            ExistDatabases = new ObservableCollection<string>()
            {
                "Database1",
                "Database2",
                "Database3"
            };

            // The list was filled just above, so this picks "Database1" and never yields null.
            DatabaseName = ExistDatabases.FirstOrDefault()!;

            RefreshDatabasesCommand = Shared.MvvmHelpers.ViewCommand.ClampCan;
        }
    }
}
