/*
 * Exposes a MongoDBConnectionDetails model to WPF bindings and lists the databases on the server
 * it points at. Each setter writes straight through to the model and raises change notifications.
 * The constructor loads database names into ExistDatabases at once when Address parses as a
 * MongoDB URL. RefreshDatabasesCommand repeats that load and is enabled only under the same check.
 */
using DataAccess.MongoDb.Connection;
using Shared.MvvmHelpers;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Input;

namespace DataAccess.MongoDb.Connection.Wpf.ViewModel
{
    public sealed class MongoDbConnectionDetailsViewModel : ViewModelBase
    {
        private readonly MongoDBConnectionDetails _model;

        public string Address => _model.Address;

        /// <summary>
        /// Хост сервера
        /// </summary>
        public string HostAddress
        {
            get => _model.HostAddress;
            set
            {
                _model.HostAddress = value;
                OnPropertyChanged();
                // The model derives Address from host and port, so bound views see it change only
                // if it is announced here as well.
                OnPropertyChanged(nameof(Address));
            }
        }

        /// <summary>
        /// Порт подключения к серверу
        /// </summary>
        public int Port
        {
            get => _model.Port;
            set
            {
                _model.Port = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Address));
            }
        }

        /// <summary>
        /// База данных
        /// </summary>
        public string DatabaseName
        {
            get => _model.DatabaseName;
            set
            {
                _model.DatabaseName = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<string> ExistDatabases { get; }

        public ICommand RefreshDatabasesCommand { get; private set; }

        [ExcludeFromCodeCoverage]
        public MongoDbConnectionDetailsViewModel(MongoDBConnectionDetails model)
        {
            if (model is null)
            {
                throw new ArgumentNullException($"{nameof(MongoDbConnectionDetailsViewModel)} argument {nameof(model)} must be not null");
            }

            _model = model;

            ExistDatabases = new ObservableCollection<string>();

            RefreshDatabasesCommand = new ViewCommand(RefreshDatabasesAsync, CanRefreshDatabases);

            // The load starts without being awaited, since the method is async void; the
            // constructor returns with an empty list that fills as names arrive.
            if (CanRefreshDatabases())
            {
                RefreshDatabasesAsync();
            }
        }

        public MongoDBConnectionDetails GetModel()
        {
            return _model;
        }

        /// <summary>
        /// Reports only whether Address parses, with any exception from parsing turned into false.
        /// </summary>
        private bool CanRefreshDatabases()
        {
            var builder = new MongoDB.Driver.MongoUrlBuilder();
            var result = true;
            try
            {
                builder.Parse(Address);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        [ExcludeFromCodeCoverage]
        private async void RefreshDatabasesAsync()
        {
            // Clearing first means a failed or unreachable server leaves an empty list instead of
            // names from an earlier address.
            ExistDatabases.Clear();

            // The empty catch swallows every error, so a failure just stops the load and keeps
            // whatever names were added before it.
            try
            {
                var options = MongoDB.Driver.MongoClientSettings.FromConnectionString(Address);
                // Cuts the wait for a reachable server to one second, so a wrong host gives up
                // quickly.
                options.ServerSelectionTimeout = TimeSpan.FromSeconds(1);

                var client = new MongoDB.Driver.MongoClient(options);
                using var cursor = await client.ListDatabaseNamesAsync(CancellationToken.None);
                // The cursor yields names in batches, and each batch is appended in turn until
                // MoveNext reports no more.
                while (cursor.MoveNext(CancellationToken.None))
                {
                    foreach (var databaseName in cursor.Current)
                    {
                        ExistDatabases.Add(databaseName);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
