/*
 * Pairs a payload with the connection details it belongs to; it is set once in the constructor,
 * and neither property can be null afterwards.
 */
using System;

using Trainer.MQ.Connection;

namespace ZENBERA.Agent
{
    /// <summary>
    /// Сообщение (уведомление) MQ
    /// </summary>
    /// <typeparam name="T">Тип объекта</typeparam>
    public sealed class MQAgentMessage<T>
    {
        /// <summary>
        /// Параметры подключения сообщения
        /// </summary>
        public ConnectionDetails ConnectionDetails { get; private set; }

        /// <summary>
        /// Объект
        /// </summary>
        public T Body { get; private set; }

        /// <summary>
        /// Rejects null for both arguments. When T is a non-nullable value type, the body check can
        /// never fail.
        /// </summary>
        public MQAgentMessage(ConnectionDetails connectionDetails, T body)
        {
            if (connectionDetails == null)
                throw new ArgumentNullException("MQAgentMessage argument 'connectionDetails' " +
                    "must be not null");
            if (body == null)
                throw new ArgumentNullException("MQAgentMessage argument 'body' must be not null");

            ConnectionDetails = connectionDetails;
            Body = body;
        }
    }
}
