/*
 * Sends queued messages from a background loop through a bound publisher socket, each as a
 * two-frame multipart message holding a topic and a body. SendMessage adds to the shared queue,
 * and HandleMessages binds the socket and drains the queue until cancelled. While the queue is
 * empty, it sends a heartbeat once the heartbeat period has passed since the last successful send,
 * then sleeps. Send failures go to OnErrorThrowed and do not stop the loop.
 */
using System.Threading;
using ZENBERA.Errors;
using Newtonsoft.Json;
using NetMQ;
using NetMQ.Sockets;
using System;
using Trainer.MQ.Connection;
using Trainer.MQ.Error;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
    /// <summary>
    /// With opt-in serialization, SendHighWatermark is the only member declared here that is read
    /// from or written to JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class Publisher
        : MQBaseSingleQueue<MQMessage>
    {
        /// <summary>
        /// Starts at DateTime.MinValue, so the first idle pass sends a heartbeat at once; it is
        /// updated only after a successful send.
        /// </summary>
        private DateTime _lastPublicationTime;
        private System.Text.Encoding _encoding;
        private const UInt16 DefaultPublisherPort = 17771;

        [JsonProperty]
        public int SendHighWatermark { get; set; }

        /// <summary>
        /// Chains through the two-argument constructor, so this default also gets a send high
        /// watermark of 1000 and no encoding.
        /// </summary>
        public Publisher() : this(new ConnectionDetails(Protocols.Tcp, DefaultPublisherPort))
        {
            ;
        }

        public Publisher(ConnectionDetails connection)
            : this(connection, DefaultSendHighWatermark)
        {
            
        }

        public Publisher(ConnectionDetails connection, int sendHighWatermark)
            : base (connection)
        {
            SendHighWatermark = sendHighWatermark;
        }

        public Publisher(ConnectionDetails connection, System.Text.Encoding encoding)
            : this(connection, DefaultSendHighWatermark)
        {
            _encoding = encoding;
        }

        public Publisher(ConnectionDetails connection, int sendHighWatermark, System.Text.Encoding encoding) 
            : this(connection, sendHighWatermark)
        {
            _encoding = encoding;
        }

        public void SendMessage(MQMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException($"Publisher->SendMessage argument 'message' must be not null");
            }

            // Messages added after handling has completed are dropped without any error.
            if (!IsHandleMessagesCompleted)
                _messages.Add(message);
        }

        protected override void HandleMessages(CancellationToken cancellationToken)
        {
            using (var publisherSocket = new PublisherSocket())
            {
                publisherSocket.Options.SendHighWatermark = SendHighWatermark;

                var address = Connection.GetSocketAddress();

                // With an empty address the socket is never bound, and the loop is skipped
                // straight to the base call.
                if (!string.IsNullOrEmpty(address))
                {
                    publisherSocket.Bind(address);

                    while (!cancellationToken.IsCancellationRequested)
                    {
                        if (_messages.TryTake(out var message))
                        {
                            // Null entries are skipped, and SendMessage never adds them.
                            if (message == null)
                                continue;

                            try
                            {
                                var publisherMessage = GetPubMessage(message);

                                publisherSocket.SendMultipartMessage(publisherMessage);
                                _lastPublicationTime = DateTime.Now;
                            }
                            catch (Exception ex)
                            {
                                var error = new MQErrorMessageException(ErrorCodes.ReceiverException, Connection, message, ex.Message);
                                OnErrorThrowed(error);
                            }
                        }
                        else
                        {
                            // Example: with a 1000 ms period and the last send at time t, at
                            // t+1500 ms the shifted time t+500 ms is later than t, so a heartbeat
                            // goes out.
                            if (DateTime.Now.AddMilliseconds(-HearthbeatPeriodInMilliseconds) > _lastPublicationTime)
                            {
                                try
                                {
                                    var pubMessage = new NetMQMessage(4);
                                    pubMessage.Append(PubTopics.Hearthbeat.ToString());
                                    // The empty second frame gives heartbeats the same
                                    // topic-plus-body shape as data messages.
                                    pubMessage.Append(string.Empty);
                                    publisherSocket.SendMultipartMessage(pubMessage);

                                    _lastPublicationTime = DateTime.Now;
                                }
                                catch (Exception ex)
                                {
                                    var error = new MQErrorException(ErrorCodes.ConnectionError, Connection, ex.Message);
                                    OnErrorThrowed(error);
                                }
                            }

                            Thread.Sleep(NoTasksSuspendInMilliseconds);
                        }
                    }
                }
            }

            // Runs after the socket has been disposed, whether or not it was ever bound.
            base.HandleMessages(cancellationToken);
        }

        private NetMQMessage GetPubMessage(MQMessage pubMessage)
        {
            NetMQMessage res = new NetMQMessage(4);
            res.Append(pubMessage.PublicTopic.ToString());

            // The encoding chosen at construction, if any, turns the body into bytes; otherwise
            // the single-argument Append is used.
            if (_encoding != null)
                res.Append(pubMessage.Body, _encoding);
            else
                res.Append(pubMessage.Body);

            return res;
        }
    }
}
