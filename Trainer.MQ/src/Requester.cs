/*
 * Sends queued request messages over a NetMQ request socket one at a time and waits up to each
 * message's own timeout for the reply before taking the next one. Request adds a message to the
 * inherited queue. The overridden HandleMessages connects the socket and starts a poller so that a
 * monitor can raise Connected and Disconnected. It then loops until cancellation, encoding each
 * message as a topic frame and a body frame and passing decoded two-frame replies to
 * OnMessageReceived. A missed reply reports a lost connection and chains RestartHandleMessages,
 * which pauses for ServerBrokenSuspendInMilliseconds and runs HandleMessages again with the same
 * token.
 */
using ZENBERA.Errors;

using Newtonsoft.Json;

using NetMQ;
using NetMQ.Sockets;
using NetMQ.Monitoring;

using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Trainer.MQ.Connection;
using Trainer.MQ.Error;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
    /// <summary>
    /// With opt-in serialization, the only member of this class that is serialized is
    /// ServerBrokenSuspendInMilliseconds, because it is the only one marked JsonProperty.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class Requester : MQBaseSingleQueueReceivedNotification<RequestMessage, MQMessage>
    {
        /// <summary>
        /// Default value of time (in milliseconds) to suspend client on communication errors
        /// </summary>
        private const int DefaultServerBrokenSuspendInMilliseconds = 30 * 1000;

        /// <summary>
        /// Only the two-argument constructor sets this field; while it is null, body frames use
        /// NetMQ's default string conversion.
        /// </summary>
        private Encoding _encoding = null;

        /// <summary>
        /// Time (in milliseconds) to suspend client on communication errors
        /// </summary>
        [JsonProperty]
        public int ServerBrokenSuspendInMilliseconds { get; set; }

        /// <summary>
        /// Connected to socket, detected by NetMQMonitor
        /// </summary>
        public bool IsConnected { get; set; }

        public Requester(ConnectionDetails connection) : base(connection)
        {
            // 30 * 1000 gives 30000 ms, a 30-second pause after a lost connection.
            ServerBrokenSuspendInMilliseconds = DefaultServerBrokenSuspendInMilliseconds;
        }

        public Requester( ConnectionDetails connection, Encoding encoding) : this(connection)
        {
            _encoding = encoding;
        }

        /// <summary>
        /// Send message to server
        /// </summary>
        /// <param name="message">Message for send to server</param>
        public void Request(RequestMessage message)
        {
            // A message is dropped without any signal to the caller when handling has completed or
            // the queue has already reached QueueLimit.
            if (!IsHandleMessagesCompleted && _messages.Count < QueueLimit)
            {
                PutMessage(message);
            }
        }

        /// <summary>
        /// Stop requester, change connection, restart requester
        /// </summary>
        /// <param name="connection">New connection</param>
        public void Restart(ConnectionDetails connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("Requester->Reconnect argument 'connection' must be not null");
            }

            // Connection is replaced between Stop and Run, so the next HandleMessages reads the
            // new socket and monitor addresses at its start.
            Stop();
            Connection = connection;
            Run();
        }

        protected override void HandleMessages(CancellationToken cancellationToken)
        {
            string socketAddress = Connection.GetSocketAddress();
            // With no socket address, no socket is opened and only the base handling runs.
            if (string.IsNullOrEmpty(socketAddress))
            {
                base.HandleMessages(cancellationToken);
                return;
            }

            using (RequestSocket socket = new RequestSocket())
            using (NetMQPoller poller = new NetMQPoller())
            using (NetMQMonitor monitor = new NetMQMonitor(socket, Connection.GetMonitorAddress() + "/" + Guid.NewGuid(), SocketEvents.Connected | SocketEvents.Disconnected))
            {
                // The monitor raises its events through the poller, so they start only after
                // RunAsync below.
                monitor.AttachToPoller(poller);

                // The identity is the current tick count as UTF-16 bytes, so each newly created
                // socket gets a time-based identity.
                socket.Options.Identity = Encoding.Unicode.GetBytes(DateTime.Now.Ticks.ToString());
                socket.Connect(socketAddress);

                // The handlers are attached before the poller starts, so the first Connected event
                // is not missed.
                monitor.Connected += ConnectedHandler;
                monitor.Disconnected += DisconnectedHandler;

                poller.RunAsync();

                while (!cancellationToken.IsCancellationRequested)
                {
                    // TryTake does not block; an empty queue falls through to the sleep below.
                    if(_messages.TryTake(out RequestMessage requestMessage))
                    {
                        if(requestMessage == null)
                        {
                            continue;
                        }

                        try
                        {
                            NetMQMessage requestNetMQMessage = GetRequestMessage(requestMessage);

                            socket.SendMultipartMessage(requestNetMQMessage);

                            NetMQMessage receiveMessage = null;

                            // A request socket must alternate sends and receives, so after a
                            // missed reply this socket cannot send again and the loop ends instead
                            // of continuing. For example, a RequestTimeout of 5000 waits five
                            // seconds.
                            if (!socket.TryReceiveMultipartMessage(TimeSpan.FromMilliseconds(requestMessage.RequestTimeout), ref receiveMessage))
                            {
                                // If the token was cancelled during the wait, the timeout is
                                // treated as a normal stop, and no error is reported.
                                if (!cancellationToken.IsCancellationRequested) //Not stopped manualy
                                {
                                    MQError error = new MQErrorMessage(ErrorCodes.ServiceConnectionLost, this.Connection, requestMessage);
                                    OnErrorThrowed(error);

                                    // The restart is chained onto _handleMessagesTask and stored
                                    // back into it, so it starts only after that task completes.
                                    // LongRunning asks for a dedicated thread for the wait and the
                                    // new loop.
                                    this._handleMessagesTask = _handleMessagesTask.ContinueWith((_) =>
                                    {
                                        RestartHandleMessages(cancellationToken);
                                    }, TaskContinuationOptions.LongRunning);
                                }
                                else
                                {
                                    base.HandleMessages(cancellationToken);
                                }
                                // Returning here leaves the using blocks, so the socket, poller
                                // and monitor are disposed without the explicit cleanup that
                                // follows the loop.
                                return;
                            }

                            if (receiveMessage != null)
                            {
                                MQMessage responseMessage = GetResponseMessage(receiveMessage);
                                // GetResponseMessage returns null for any reply that does not have
                                // exactly two frames, and such replies are dropped.
                                if (responseMessage != null)
                                {
                                    OnMessageReceived(responseMessage);
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            // After an exception, only the error is reported, and the loop goes on
                            // with the next queued message on the same socket.
                            MQError error = new MQErrorMessageException(ErrorCodes.ServiceConnectionLost, this.Connection, requestMessage, ex.Message);
                            OnErrorThrowed(error);
                        }
                    }
                    else
                    {
                        Thread.Sleep(NoTasksSuspendInMilliseconds);
                    }
                }
                
                // The socket is disconnected, the poller stopped and the monitor handlers removed
                // before the using blocks dispose these objects.
                socket.Disconnect(socketAddress);
                poller.Stop();
                monitor.Connected -= ConnectedHandler;
                monitor.Disconnected -= DisconnectedHandler;
                monitor.DetachFromPoller();
            }

            base.HandleMessages(cancellationToken);
        }

        private void RestartHandleMessages(CancellationToken cancellationToken)
        {
            // After the pause, HandleMessages runs again with the same token and builds a new
            // socket, poller and monitor.
            WaitUntilCanceled(cancellationToken, ServerBrokenSuspendInMilliseconds);

            HandleMessages(cancellationToken);
        }

        /// <summary>
        /// Encode message for serve request
        /// </summary>
        /// <param name="sendMessage">Message for send</param>
        /// <returns>NetMQMessage</returns>
        private NetMQMessage GetRequestMessage(MQMessage sendMessage)
        {
            NetMQMessage message = new NetMQMessage();
            // Frame 0 is the topic text and frame 1 is the body; GetResponseMessage reads replies
            // in the same layout.
            message.Append(sendMessage.PublicTopic.ToString());

            if(_encoding != null)
            {
                message.Append(sendMessage.Body, _encoding);
            }
            else
            {
                message.Append(sendMessage.Body);
            }
            return message;
        }

        /// <summary>
        /// Decode message from serve request
        /// </summary>
        /// <param name="receiveMessage">Receive message from serve</param>
        /// <returns>MQMessage</returns>
        private MQMessage GetResponseMessage(NetMQMessage receiveMessage)
        {
            string receivedPublicTopic = string.Empty;
            string receivedBody = string.Empty;

            // Only two-frame replies are decoded; a reply with one or three frames yields null.
            if (receiveMessage.FrameCount == 2)
            {
                // The topic is read with the default conversion even when _encoding is set,
                // matching how GetRequestMessage appends it.
                receivedPublicTopic = receiveMessage[0].ConvertToString();

                if (_encoding != null)
                {
                    receivedBody = receiveMessage[1].ConvertToString(_encoding);
                }
                else
                {
                    receivedBody = receiveMessage[1].ConvertToString();
                }

                return MQMessage.GetMessage(receivedPublicTopic, receivedBody);
            }

            return null;
        }

        /// <summary>
        /// Notifications handler for NetMQMonitor - Disconnection
        /// </summary>
        private void DisconnectedHandler(object sender, NetMQMonitorSocketEventArgs e)
        {
            // The flag is cleared before the event is raised, so handlers that read IsConnected
            // see the new state; this runs on the poller's thread.
            IsConnected = false;

            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifications handler for NetMQMonitor - Connection
        /// </summary>
        private void ConnectedHandler(object sender, NetMQMonitorSocketEventArgs e)
        {
            // The flag is set before the event is raised, so subscribers that read IsConnected see
            // true.
            IsConnected = true;

            Connected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notification about connection to server
        /// </summary>
        public event EventHandler Connected;

        /// <summary>
        /// Notification about disconnection from server
        /// </summary>
        public event EventHandler Disconnected;

    }
}
