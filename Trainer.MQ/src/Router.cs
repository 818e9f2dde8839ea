/*
 * Runs a router endpoint that binds a socket on the connection address and loops until cancelled,
 * sending queued replies first, then reading four-frame requests and raising them as received
 * messages, and sleeping briefly when neither is pending. Response passes replies to PutMessage,
 * and the loop drains _messages on its own thread, so sends and receives both happen there. A
 * monitor attached to a poller raises accepted and disconnected events that move a client count up
 * or down and raise a change event. On cancellation the socket is unbound, the monitor is detached
 * and the count is reset to zero before the base handling runs.
 */
using System;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using NetMQ;
using NetMQ.Monitoring;
using NetMQ.Sockets;
using ZENBERA.Errors;
using Trainer.MQ.Connection;
using Trainer.MQ.Error;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class Router : MQBaseSingleQueueReceivedNotification<RouterMessage, RouterMessage>
    {
        #region Constants

        private const ushort DefaultRouterPort = 17772;

        #endregion

        #region Variables

        /// <summary>
        /// When null, frames are converted with NetMQ's default string encoding instead of a chosen
        /// one.
        /// </summary>
        private Encoding _encoding;

        #endregion

        #region Properties

        /// <summary>
        /// Equals accepted minus disconnected events, never below zero, and is reset to zero when
        /// the loop ends.
        /// </summary>
        public int AcceptedClientsNumber { get; private set; }

        #endregion

        #region Events

        public event EventHandler AcceptedClientsNumberChanged;

        #endregion

        #region Constructors

        public Router() : this(new ConnectionDetails(Protocols.TCP, DefaultRouterPort), Encoding.UTF8)
        {
        }

        public Router(Encoding encoding) : this(new ConnectionDetails(Protocols.TCP, DefaultRouterPort), encoding)
        {
        }

        public Router(ConnectionDetails connection) : base(connection)
        {
        }

        /// <summary>
        /// Chains through the connection-only constructor, so base setup runs before the encoding
        /// is stored.
        /// </summary>
        public Router(ConnectionDetails connection, Encoding encoding) : this(connection)
        {
            _encoding = encoding;
        }

        #endregion

        #region Methods

        public void Response(RouterMessage message)
        {
            PutMessage(message);
        }

        protected override void HandleMessages(CancellationToken cancellationToken)
        {
            var address = Connection.GetSocketAddress();
            // An empty address skips binding and the loop entirely and goes straight to the base
            // handling.
            if (!string.IsNullOrEmpty(address))
            {
                using (var socket = new RouterSocket())
                {
                    using (var poller = new NetMQPoller())
                    {
                        // Only accepted and disconnected events are reported, so the count changes
                        // on no other socket event.
                        using (var monitor = new NetMQMonitor(socket, Connection.GetMonitorAddress(), SocketEvents.Accepted | SocketEvents.Disconnected))
                        {
                            // Attaching before RunAsync means the monitor's events are handled on
                            // the poller's thread, not on this loop's thread.
                            monitor.AttachToPoller(poller);

                            socket.Bind(address);
                            monitor.Accepted += AcceptedHandler;
                            monitor.Disconnected += DisconnectedHandler;
                            poller.RunAsync();

                            while (!cancellationToken.IsCancellationRequested)
                            {
                                // An outgoing message always takes priority, so incoming data is
                                // read only on a pass where no reply is waiting.
                                if (_messages.TryTake(out var sendMessage))
                                {
                                    if (sendMessage != null)
                                    {
                                        try
                                        {
                                            var response = GetResponseMessage(sendMessage);
                                            socket.SendMultipartMessage(response);                                            
                                        }
                                        catch (Exception e)
                                        {
                                            // The failure is reported through OnErrorThrowed
                                            // together with the failed message, and the loop
                                            // carries on with the next pass.
                                            MQErrorMessageException mqError = new MQErrorMessageException(ErrorCodes.MessageSendingFail, Connection, sendMessage, e.Message);
                                            OnErrorThrowed(mqError);
                                        }
                                    }
                                }
                                else if (socket.HasIn)
                                {
                                    try
                                    {
                                        // Reads up to four frames (identity, empty delimiter,
                                        // type, body); GetRequestMessage returns null for any
                                        // other count, and the request is then dropped.
                                        var receiveMessage = socket.ReceiveMultipartMessage(4);
                                        var message = GetRequestMessage(receiveMessage);
                                        if (message != null)
                                        {
                                            OnMessageReceived(message);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        MQErrorException mqError = new MQErrorException(ErrorCodes.MessageReceivingFail, Connection, e.Message);
                                        OnErrorThrowed(mqError);
                                    }
                                }
                                else
                                {
                                    // Keeps the idle loop from spinning a core when there is
                                    // nothing to send or read.
                                    Thread.Sleep(NoTasksSuspendInMilliseconds);
                                }
                            }

                            // The poller is stopped before the handlers are removed, so no monitor
                            // event fires after the loop has ended.
                            socket.Unbind(address);
                            poller.Stop();
                            monitor.Accepted -= AcceptedHandler;
                            monitor.Disconnected -= DisconnectedHandler;
                            monitor.DetachFromPoller();
                            StopActions();
                        }
                    }
                }
            }

            base.HandleMessages(cancellationToken);
        }

        private NetMQMessage GetResponseMessage(RouterMessage sendMessage)
        {
            // The first frame is the peer identity, which the router socket uses to pick the
            // client; the empty frame separates it from the topic and body.
            var multipartMessage = new NetMQMessage(4);

            //Router Part
            multipartMessage.Append(sendMessage.Identity, Encoding.GetEncoding("iso-8859-1"));
            multipartMessage.AppendEmptyFrame();
            multipartMessage.Append(sendMessage.PublicTopic.ToString());
            if (_encoding != null)
            {
                multipartMessage.Append(sendMessage.Body, _encoding);
            }
            else
            {
                multipartMessage.Append(sendMessage.Body);
            }

            return multipartMessage;
        }
        
        private RouterMessage GetRequestMessage(NetMQMessage receiveMessage)
        {
            string identity = string.Empty;
            string type = string.Empty;
            string body = string.Empty;

            // Any other frame count yields null, so malformed requests never reach
            // OnMessageReceived.
            if (receiveMessage.FrameCount == 4)
            {
                //Router Part                
                identity = receiveMessage[0].ConvertToString(Encoding.GetEncoding("iso-8859-1"));
                // Frame 1 is the empty delimiter and is skipped.
                type = receiveMessage[2].ConvertToString();
                if (_encoding != null)
                {
                    body = receiveMessage[3].ConvertToString(_encoding);
                }
                else
                {
                    body = receiveMessage[3].ConvertToString();
                }

                return RouterMessage.GetMessage(identity, type, body);
            }

            return null;
        }

        private void StopActions()
        {
            // Zeroes the count once the socket has been unbound and notifies listeners, even if it
            // was already zero.
            AcceptedClientsNumber = 0;
            AcceptedClientsNumberChanged?.Invoke(this, EventArgs.Empty);
        }

        private void DisconnectedHandler(object sender, NetMQMonitorSocketEventArgs e)
        {
            // A disconnect with no matching accept, for example at count 0, would give -1, so the
            // value is clamped back to 0.
            AcceptedClientsNumber--;
            if (AcceptedClientsNumber < 0)
                AcceptedClientsNumber = 0;

            AcceptedClientsNumberChanged?.Invoke(this, EventArgs.Empty);
        }

        private void AcceptedHandler(object sender, NetMQMonitorSocketEventArgs e)
        {
            AcceptedClientsNumber++;
            AcceptedClientsNumberChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
