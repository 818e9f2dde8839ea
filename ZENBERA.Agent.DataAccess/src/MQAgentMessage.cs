using System;
using Trainer.MQ.Connection;

namespace ZENBERA.Agent
{
    /// <summary>
    /// Сообщение о событии MQ-агента .
    /// </summary>
    public sealed class MQAgentMessage<T>
    {
        /// <summary>
        /// Детали подключения к агенту.
        /// </summary>
        public MqConnectionDetails ConnectionDetails { get; private set; }

        /// <summary>
        /// Тело сообщения.
        /// </summary>
        public T Body { get; private set; }

        /// <summary>
        /// Создает экземпляр класса.
        /// </summary>
        /// <param name="connectionDetails">Детали подключения к агенту.</param>
        /// <param name="body">Тело сообщения.</param>
        public MQAgentMessage(MqConnectionDetails connectionDetails, T body)
        {
            if (connectionDetails == null)
            {
                throw new ArgumentNullException("MQAgentMessage argument 'connectionDetails' must be not null");
            }

            if (body == null)
            {
                throw new ArgumentNullException("MQAgentMessage argument 'body' must be not null");
            }

            ConnectionDetails = connectionDetails;
            Body = body;
        }
    }
}
