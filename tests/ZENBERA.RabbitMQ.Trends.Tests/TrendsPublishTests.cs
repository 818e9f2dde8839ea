/*
 * Exercises the trend publisher against the running broker and a port with nothing listening. One
 * publish retries until the factory is redirected to the live broker, one gives up quietly when
 * nothing ever answers, and one goes on after the broker closes its channel over a clashing
 * declare. Each test builds its own persistent connection with an explicit retry count and reads
 * results back through a queue bound by Broker.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using ZENBERA.RabbitMQ.Trends.Contracts;
using ZENBERA.RabbitMQ.Trends.Publish;

namespace ZENBERA.RabbitMQ.Trends.Tests
{
    public class TrendsPublishTests
    {
        private static TrendsPublishRabbitMQ Publisher(DefaultRabbitMQPersistentConnection connection)
            => new TrendsPublishRabbitMQ(connection, NullLogger<TrendsPublishRabbitMQ>.Instance);

        [Fact]
        public async Task RetriesUntilBrokerAnswersThenPublishes()
        {
            using var broker = new Broker();
            string queue = broker.Bind("test-trend-retry");
            var factory = Broker.Factory(port: 17822);
            using var connection = new DefaultRabbitMQPersistentConnection(factory, NullLogger<DefaultRabbitMQPersistentConnection>.Instance, 1);

            // The first attempt meets a closed port; the broker "comes up" during the pause before the retry.
            Task publish = Publisher(connection).PublishAsync(new TrendsVariableValue { Source = "A.B", Value = "1.5", ValueTypeCode = TypeCode.Double }, "test-trend-retry");
            // The factory object is shared with the connection, so changing its Port during this
            // pause sends the next attempt to the live broker.
            await Task.Delay(500);
            factory.Port = 5672;
            await publish;

            Assert.True(connection.IsConnected);
            var received = broker.Get(queue);
            Assert.Equal("A.B", received.Source);
            Assert.Equal("1.5", received.Value);
            Assert.Equal(TypeCode.Double, received.ValueTypeCode);
        }

        [Fact]
        public async Task GivesUpAfterRetriesWithoutThrowing()
        {
            using var connection = new DefaultRabbitMQPersistentConnection(Broker.Factory(port: 17823), NullLogger<DefaultRabbitMQPersistentConnection>.Instance, 1);
            var publisher = Publisher(connection);

            // Neither call should throw although port 17823 has nothing listening; afterwards only
            // the connection state is checked.
            await publisher.PublishDeclareAsync("test-trend-down");
            await publisher.PublishAsync(new TrendsVariableValue { Source = "A" }, "test-trend-down");

            Assert.False(connection.IsConnected);
        }

        [Fact]
        public async Task ReopensChannelAndRedeclaresAfterChannelError()
        {
            using var broker = new Broker();
            using var connection = new DefaultRabbitMQPersistentConnection(Broker.Factory(), NullLogger<DefaultRabbitMQPersistentConnection>.Instance, 0);
            var publisher = Publisher(connection);
            string queue = broker.Bind("test-trend-reopen");
            await publisher.PublishAsync(new TrendsVariableValue { Source = "first" }, "test-trend-reopen");
            Assert.Equal("first", broker.Get(queue).Source);

            // A declare that clashes with an existing exchange of another kind makes the broker close the channel.
            broker.DeclareDirect("test-trend-clash");
            // This declare differs from the direct exchange of that name, so the broker closes the
            // publisher's channel. The next publish is expected to work on a new channel and still
            // reach the earlier queue.
            await publisher.PublishDeclareAsync("test-trend-clash");
            await publisher.PublishAsync(new TrendsVariableValue { Source = "second" }, "test-trend-reopen");

            Assert.Equal("second", broker.Get(queue).Source);
        }
    }
}
