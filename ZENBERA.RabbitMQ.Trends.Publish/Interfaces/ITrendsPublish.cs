/*
 * Publishes trend records of variable values to named destinations of a message broker.
 */
using System.Threading.Tasks;
using ZENBERA.RabbitMQ.Trends.Contracts;

namespace ZENBERA.RabbitMQ.Trends.Publish.Interfaces
{
    public interface ITrendsPublish
    {
        /// <summary>
        /// Declares the destination so that consumers can bind to it before anything is published.
        /// </summary>
        Task PublishDeclareAsync(string name);

        Task PublishAsync(TrendsVariableValue value, string name);
    }
}
