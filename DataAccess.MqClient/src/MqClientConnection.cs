/*
 * Wraps a DAAgent built from MQ connection details as a data-access client. Connecting and closing
 * start and stop the agent. A source check sends a variable-properties request, then waits for the
 * agent's reply event or a timeout, whichever comes first.
 */
using ZENBERA.Agent;
using DataAccess.Interfaces;
using DataAccess.CommonBinding;
using System.Threading.Tasks;
using ZENBERA.Shared.Requests;
using System.Threading;
using System;
using Trainer.MQ.Connection;

namespace DataAccess.MqClient
{
    public sealed class MqClientConnection : IDataAccessClient
    {
        MqConnectionDetails _mqConnection;
        DAAgent _agent;

        public DAAgent Agent => _agent;

        public string Name => _mqConnection.Address;

        public MqClientConnection(MqConnectionDetails mqConnection)
        {
            _mqConnection = mqConnection;
            _agent = new DAAgent(_mqConnection);
        }
        public bool Connect() => _agent.Run(false);
        /// <summary>
        /// Runs the same blocking start on a task so the caller can await it.
        /// </summary>
        public async Task<bool> ConnectAsync() => await Task.Factory.StartNew(() => _agent.Run(false));
        /// <summary>
        /// Returns false without sending when the agent isn't running. Otherwise it returns true
        /// only if a non-null Response arrives within assets.Timeout milliseconds.
        /// </summary>
        public async Task<bool> CheckDataAccessSourceAsync(CheckSourceAssets assets)
        {
            if (_agent.IsRun)
            {
                CancellationTokenSource cancellation = new CancellationTokenSource();
                bool sourceExists = false;
                EventHandler<GetVariablePropertiesRequest> handler = null;
                // Unsubscribes itself so only the first reply counts, and cancels the delay to end
                // the wait early.
                handler = (sender, e) =>
                {
                    _agent.VariablePropertiesReceived -= handler;
                    sourceExists = e.Response != null;
                    cancellation.Cancel();
                };
                // Subscribing before sending keeps a fast reply from being missed.
                _agent.VariablePropertiesReceived += handler;

                await _agent.GetVariablePropertiesAsync(GetVariablePropertiesRequest.GetRequest(assets.Source));

                try
                {
                    // An early reply makes this throw on cancellation, which the empty catch
                    // absorbs.
                    await Task.Delay(TimeSpan.FromMilliseconds(assets.Timeout), cancellation.Token);
                }
                catch
                {
                }
                // Covers the timeout case, where the handler never ran to remove itself.
                _agent.VariablePropertiesReceived -= handler;
                return sourceExists;
            }
            return false;
        }
        public void Disconnect() => _agent.Stop();
        public void Close() => _agent.Stop();
    }
}
