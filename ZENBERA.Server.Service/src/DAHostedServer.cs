/*
 * Loads a plant structure file and runs the data server on it when the host starts, and shuts
 * everything down when the host stops. The structure is deserialized into a server group, and its
 * items are registered with DAItem. Each OPC item is then bound to its OPC server for reading and
 * writing before the OPC provider restarts. The loaded group is the only state shared between
 * loading and starting: if the file is missing or deserializes to null, _group stays null and the
 * server is not run.
 */
using ZENBERA.Shared.Diagnostics;
using ZENBERA.Shared.JsonHelpers;
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Structure;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Threading;
using System.Threading.Tasks;
using static ZENBERA.Shared.Diagnostics.DiagnosticsModel;
using static ZENBERA.Shared.Structure.DABaseItem;

namespace ZENBERA.Server.Service
{
    public sealed class DAHostedServer : IHostedService
    {
        /// <summary>
        /// The same completed task is returned from both start and stop, because all of their work
        /// runs synchronously.
        /// </summary>
        private readonly Task _completedTask = Task.CompletedTask;
        private readonly ILogger _logger;
        /// <summary>
        /// Not readonly: it is assigned by OpenStructure and is null until a structure file loads.
        /// </summary>
        private DAServerGroup _group;
        private readonly DAServer _server;
        private readonly IOptionsMonitor<ServerSettings> _appSettings;

        #region Constructors

        public DAHostedServer(ILogger<DAHostedServer> logger, IHostApplicationLifetime appLifetime, DAServer server, IOptionsMonitor<ServerSettings> appSettings)
        {
            this._logger = logger;
            appLifetime.ApplicationStarted.Register(OnStarted);
            appLifetime.ApplicationStopping.Register(OnStopping);
            appLifetime.ApplicationStopped.Register(OnStopped);
            this._server = server;
            this._appSettings = appSettings;
        }

        #endregion

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // The path is read once from the current settings, so a later settings change does not
            // reload the structure.
            OpenStructure(_appSettings.CurrentValue.StructurePath);

            if (!_server.IsRun && _group is not null)
                _server.Run(_group);

            return _completedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            _server.Stop();
            IsClosed = true;
            OpcProvider.Stop();
            // The log is flushed last so that messages from the stop steps above are still
            // written.
            Serilog.Log.CloseAndFlush();
            return _completedTask;
        }

        #region Управление сервером

        private void OpenStructure(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
            {
                _group = JsonSerializator.Deserialize<DAServerGroup>(filePath, SharedKnownTypes);

                if (_group is not null)
                {
                    // DAItem's static state is emptied and then rebuilt from every item of the new
                    // group.
                    DAItem.Clear();
                    DAItem.InitIdService(_group.GetAllItems());

                    // The provider is stopped during rebinding and only restarted after every
                    // server has its bindings.
                    OpcProvider.Stop();

                    OpcServer.StartSuppression = true;

                    foreach (var m in _group.GetOpcServerGroups())
                    {
                        // Server groups with an empty CLSID are skipped.
                        if (m.CLSID != Guid.Empty)
                        {
                            OpcServer server = OpcProvider.AddServer(m.Host, m.CLSID);

                            if (server is null)
                                server = OpcProvider.GetServer(m.Host, m.CLSID);

                            if (server is not null)
                            {
                                // Each server is stopped while its bindings change and started
                                // again after the last item; reads poll at the group's UpdateRate.
                                server.Stop();
                                foreach (OpcItem item in m.Items)
                                {
                                    item.ActivateBinding();
                                    server.AddReadBinding((uint)m.UpdateRate, item.Binding);
                                    server.AddWriteBinding(item.Binding);
                                }
                                server.Start();
                            }
                        }
                    }

                    OpcServer.StartSuppression = false;

                    OpcProvider.Start();
                }
            }
        }

        #endregion

        private void OnStarted()
        {
            _logger.LogInformation("DA.Server.Service started");
        }

        private void OnStopping()
        {

        }

        private void OnStopped()
        {
            _logger.LogInformation("DA.Server.Service stopped");
        }
    }
}
