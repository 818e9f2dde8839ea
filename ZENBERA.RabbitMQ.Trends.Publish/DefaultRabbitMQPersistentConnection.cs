/*
 * Keeps one connection to the broker. TryConnect opens it when it is missing or closed, trying
 * once and then retryCount more times with a growing pause; callers that arrive meanwhile wait and
 * share that outcome rather than retrying again. Failures are logged, never thrown to the caller.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using RabbitMQ.Client;
using ZENBERA.RabbitMQ.Trends.Publish.Interfaces;

namespace ZENBERA.RabbitMQ.Trends.Publish
{
    public sealed class DefaultRabbitMQPersistentConnection : IRabbitMQPersistentConnection
    {
        private readonly IConnectionFactory _connectionFactory;
        private readonly ILogger<DefaultRabbitMQPersistentConnection> _logger;
        private readonly int _retryCount;
        private readonly object _syncRoot = new object();
        private IConnection _connection;
        private bool _disposed;

        public bool IsConnected => _connection != null && _connection.IsOpen && !_disposed;

        public DefaultRabbitMQPersistentConnection(IConnectionFactory connectionFactory, ILogger<DefaultRabbitMQPersistentConnection> logger, int retryCount)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _retryCount = retryCount;
        }

        public bool TryConnect()
        {
            // A caller that had to wait for another thread's attempts takes their outcome.
            bool waited = !Monitor.TryEnter(_syncRoot);
            if (waited)
                Monitor.Enter(_syncRoot);

            try
            {
                for (int attempt = 0; !waited && !IsConnected && !_disposed && attempt <= _retryCount; attempt++)
                {
                    if (attempt > 0)
                        Thread.Sleep(TimeSpan.FromSeconds(Math.Pow(2, attempt)));

                    try
                    {
                        _connection?.Dispose();
                        _connection = _connectionFactory.CreateConnection();
                        _logger.LogInformation("RabbitMQ: connected to {0}", _connection.Endpoint);
                    }
                    catch (Exception ex)
                    {
                        _connection = null;
                        _logger.LogWarning("RabbitMQ: connection attempt {0} of {1} failed: {2}", attempt + 1, _retryCount + 1, ex.Message);
                    }
                }

                return IsConnected;
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }

        public IModel CreateModel()
        {
            if (!IsConnected)
                throw new InvalidOperationException("No RabbitMQ connection is available to create a channel");

            return _connection.CreateModel();
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            try
            {
                _connection?.Dispose();
            }
            catch (Exception ex)
            {
                _logger.LogWarning("RabbitMQ: closing the connection failed: {0}", ex.Message);
            }
        }
    }
}
