/*
 * Runs the data server twice over one variable group and checks, through the broker, which value
 * changes become trend records. A disabled server and then an enabled one share one publisher and
 * one broker connection. Before each Run the static variable registry is rebuilt from the group,
 * and each server is stopped once its checks are done. Only the double variable with both trend
 * flags on should reach the current and archive exchanges, with its source, value text, ticks and
 * type code intact.
 */
using System;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Trainer.MQ;
using Trainer.MQ.Connection;
using ZENBERA.RabbitMQ.Trends.ConnectionDetails;
using ZENBERA.RabbitMQ.Trends.Publish;
using ZENBERA.Server;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Structure;

namespace ZENBERA.RabbitMQ.Trends.Tests
{
    public class DAServerTrendsTests
    {
        /// <summary>
        /// A fixed options monitor: every read returns the value given to the constructor, and
        /// change listeners are never registered.
        /// </summary>
        private sealed class Current<T> : IOptionsMonitor<T>
        {
            public Current(T value) => CurrentValue = value;
            public T CurrentValue { get; }
            public T Get(string name) => CurrentValue;
            public IDisposable OnChange(Action<T, string> listener) => null;
        }

        /// <summary>
        /// The router port is a parameter so the two runs in the test (17820, 17821) each open
        /// their own port.
        /// </summary>
        private static DAServer Server(TrendsPublishRabbitMQ publish, bool isEnabled, ushort port)
        {
            var rabbitMq = new RabbitMqConnectionDetails { IsEnabled = isEnabled, HostAddress = "127.0.0.1", VirtualHost = "/" };
            return new DAServer(NullLogger<DAServer>.Instance, new Current<Router>(new Router(new Trainer.MQ.Connection.ConnectionDetails(Protocols.TCP, port))),
                new Current<RabbitMqConnectionDetails>(rabbitMq), publish);
        }

        private static void Register(DAServerGroup group)
        {
            // As DAHostedServer does after loading a structure: the registry is rebuilt from the group.
            DAItem.Clear();
            DAItem.InitIdService(group.GetAllItems());
        }

        [Fact]
        public void ChangedTrendVariableReachesBothDestinationsOnlyWhenEnabled()
        {
            using var broker = new Broker();
            string current = broker.Bind("new-current-trend-variable-value");
            string archive = broker.Bind("new-archive-trend-variable-value");
            // Joined as the service's Program joins them, from the same settings.
            var details = new RabbitMqConnectionDetails { HostAddress = "127.0.0.1", VirtualHost = "/" };
            var factory = Broker.Factory(details.Port);
            using var connection = new DefaultRabbitMQPersistentConnection(factory, NullLogger<DefaultRabbitMQPersistentConnection>.Instance, details.RetryCount);
            var publish = new TrendsPublishRabbitMQ(connection, NullLogger<TrendsPublishRabbitMQ>.Instance);

            var level = new DaDoubleValue { IsEnabledRegistrationOfCurrentTrend = true, IsEnabledRegistrationOfArchiveTrend = true };
            level.SetSource("Plant.Level");
            var text = new DaStringValue("Plant.Text", DateTime.Now, "a");
            var group = new DAServerGroup { Name = "Plant" };
            group.Items.Add(new DAItem { Name = "Level", Value = level });
            group.Items.Add(new DAItem { Name = "Text", Value = text });

            // IsEnabled is false, so the level change below must publish nothing; that is checked
            // with a 1 s wait on the current queue.
            var disabled = Server(publish, false, 17820);
            Register(group);
            disabled.Run(group);
            level.SetValue(DateTime.Now, 1.0);
            disabled.Stop();
            Assert.Null(broker.Get(current, 1000));

            var enabled = Server(publish, true, 17821);
            Register(group);
            enabled.Run(group);
            // The string changes before the level. If strings were published, the per-queue reads
            // below would meet the string record first, and the last check finds nothing left
            // over.
            text.SetValue(DateTime.Now, "b");
            level.SetValue(new DateTime(2026, 1, 2), 42.5);

            // Both exchanges get the same record, each through its own bound queue.
            foreach (string queue in new[] { current, archive })
            {
                var record = broker.Get(queue);
                Assert.Equal("Plant.Level", record.Source);
                Assert.Equal("42.5", record.Value);
                // Timestamp is compared as Ticks of the DateTime passed to SetValue, not the time
                // of publishing.
                Assert.Equal(new DateTime(2026, 1, 2).Ticks, record.Timestamp);
                Assert.Equal(TypeCode.Double, record.ValueTypeCode);
            }
            // String variables are never published.
            Assert.Null(broker.Get(current, 500));
            enabled.Stop();
        }
    }
}
