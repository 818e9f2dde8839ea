// Reads trend records back from the local broker (guest/guest on 127.0.0.1:5672, started by .ci/run).
using System;
using System.Text.Json;
using System.Threading;
using RabbitMQ.Client;
using ZENBERA.RabbitMQ.Trends.Contracts;

namespace ZENBERA.RabbitMQ.Trends.Tests
{
    /// <summary>
    /// Owns one connection and one channel to the local broker. Tests bind queues and poll records
    /// through it, and disposing it closes the connection.
    /// </summary>
    internal sealed class Broker : IDisposable
    {
        private readonly IConnection _connection;
        private readonly IModel _channel;

        /// <summary>
        /// The port is a parameter so a test can aim a factory at a closed port first and set its
        /// Port to 5672 later; the returned factory stays settable after creation.
        /// </summary>
        public static ConnectionFactory Factory(int port = 5672) => new ConnectionFactory
        {
            HostName = "127.0.0.1", Port = port, UserName = "guest", Password = "guest", VirtualHost = "/",
            DispatchConsumersAsync = true, AutomaticRecoveryEnabled = true,
        };

        public Broker() => _channel = (_connection = Factory().CreateConnection()).CreateModel();

        /// <summary>Binds a new exclusive queue to the destination, declared as the publisher declares it.</summary>
        public string Bind(string exchange)
        {
            _channel.ExchangeDeclare(exchange, ExchangeType.Fanout, durable: true, autoDelete: false);
            // QueueDeclare with no arguments makes a server-named queue, so each Bind gets a fresh
            // queue of its own.
            string queue = _channel.QueueDeclare().QueueName;
            // A fanout exchange ignores the routing key, so binding with an empty key receives
            // every message published to the exchange.
            _channel.QueueBind(queue, exchange, string.Empty);
            return queue;
        }

        public void DeclareDirect(string exchange) => _channel.ExchangeDeclare(exchange, ExchangeType.Direct, durable: true, autoDelete: false);

        public TrendsVariableValue Get(string queue, int timeoutMs = 5000)
        {
            // Polls every 50 ms. With the default 5000 ms that is up to 100 tries before giving up
            // with null.
            for (int waited = 0; waited < timeoutMs; waited += 50, Thread.Sleep(50))
            {
                // autoAck removes the message on fetch, so each record can be read only once.
                BasicGetResult result = _channel.BasicGet(queue, autoAck: true);
                if (result != null)
                    return JsonSerializer.Deserialize<TrendsVariableValue>(result.Body.Span);
            }
            return null;
        }

        public void Dispose() => _connection.Dispose();
    }
}
