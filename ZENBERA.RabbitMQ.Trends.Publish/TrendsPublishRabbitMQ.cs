/*
 * Publishes trend records through the shared broker connection. Each name is a durable fanout
 * exchange, so every queue that a consumer binds to it gets each record, and records are dropped
 * while none is bound. One channel serves all calls in turn; it is opened again (and its exchanges
 * declared again) after a loss. The work runs on the thread pool and failures are logged, never
 * thrown, because the callers are value-change handlers that do not wait for the broker.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RabbitMQ.Client;
using ZENBERA.RabbitMQ.Trends.Contracts;
using ZENBERA.RabbitMQ.Trends.Publish.Interfaces;

namespace ZENBERA.RabbitMQ.Trends.Publish
{
    public sealed class TrendsPublishRabbitMQ : ITrendsPublish
    {
        private readonly IRabbitMQPersistentConnection _persistentConnection;
        private readonly ILogger<TrendsPublishRabbitMQ> _logger;
        private readonly object _syncRoot = new object();
        private readonly HashSet<string> _declared = new HashSet<string>();
        private IModel _channel;

        public TrendsPublishRabbitMQ(IRabbitMQPersistentConnection persistentConnection, ILogger<TrendsPublishRabbitMQ> logger)
        {
            _persistentConnection = persistentConnection ?? throw new ArgumentNullException(nameof(persistentConnection));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Task PublishDeclareAsync(string name)
            => Task.Run(() => Execute(name, channel => { }));

        public Task PublishAsync(TrendsVariableValue value, string name)
            => Task.Run(() => Execute(name, channel =>
            {
                IBasicProperties properties = channel.CreateBasicProperties();
                properties.ContentType = "application/json";
                channel.BasicPublish(name, string.Empty, properties, JsonSerializer.SerializeToUtf8Bytes(value));
            }));

        private void Execute(string name, Action<IModel> action)
        {
            try
            {
                if (!_persistentConnection.IsConnected && !_persistentConnection.TryConnect())
                {
                    _logger.LogWarning("RabbitMQ: no connection, '{0}' skipped", name);
                    return;
                }

                lock (_syncRoot)
                {
                    if (_channel == null || _channel.IsClosed)
                    {
                        _channel?.Dispose();
                        _declared.Clear();
                        _channel = _persistentConnection.CreateModel();
                    }

                    if (!_declared.Contains(name))
                    {
                        _channel.ExchangeDeclare(name, ExchangeType.Fanout, durable: true, autoDelete: false);
                        _declared.Add(name);
                    }

                    action(_channel);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("RabbitMQ: '{0}' failed: {1}", name, ex.Message);
            }
        }
    }
}
