/*
 * One broker connection shared by every publisher of the process; TryConnect opens it again when
 * it is missing or closed.
 */
using System;
using RabbitMQ.Client;

namespace ZENBERA.RabbitMQ.Trends.Publish.Interfaces
{
    public interface IRabbitMQPersistentConnection : IDisposable
    {
        bool IsConnected { get; }

        bool TryConnect();

        IModel CreateModel();
    }
}
