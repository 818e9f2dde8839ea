using Newtonsoft.Json;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Trainer.MQ.Connection;
using Trainer.MQ.Error;
using Trainer.MQ.Messages;
using NetMQ;
using ZENBERA.Errors;
using NetMQ.Sockets;

namespace Trainer.MQ
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class Requester : MQBaseSingleQueueReceivedNotification<RequestMessage, MQMessage>
    {
        private const int DefaultServerBrokenSuspendInMilliseconds = 30000;

        private Encoding _encoding;

        /// <summary>
        /// Suspend value in miliseconds before restart after the server does not respond
        /// </summary>
        [JsonProperty]
        public int ServerBrokenSuspendInMilliseconds { get; set; }

        /// <param name="connection">Дойдя до сюда, подразумевается, что соединение уже проверенно и addr == notnull</param>
        public Requester(MqConnectionDetails connection)
            : base(connection)
        {
            ServerBrokenSuspendInMilliseconds = DefaultServerBrokenSuspendInMilliseconds;
        }
        /// <param name="connection">Дойдя до сюда, подразумевается, что соединение уже проверенно и addr == notnull</param>
        /// <param name="encoding">null значение допускается в случае использования побайтового вывода</param>
        public Requester(MqConnectionDetails connection, Encoding encoding)
            : this(connection)
        {
            _encoding = encoding;
        }
        #region Override Private Methods
        /// <summary>
        /// Отправка запроса на сервер, с предварительным помещением в очередь
        /// </summary>
        /// <param name="message">Для задержки времени ожидания ответа, требуется установить свойства message.SendTimeout и message.RequestTimeout. В противном случае, исключения UserException не быдет, т.к. настройки времени отправки и время ожидания ответа могу изменяться из-за нагрузки на сервер.</param>
        public void Request(RequestMessage message)
        {
            if (IsHandleMessagesCompleted==false && _messages.Count < QueueLimit)
            {
                PutMessage(message);
            }
        }
        public void Restart(MqConnectionDetails connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("Requester->Reconnect argument 'connection' must be not null");
            }
            Stop();
            Connection = connection;
            Run();
        }
        protected override void HandleMessages(CancellationToken cancellationToken)
        {
            string addr = Connection.GetSocketAddress();
            if (string.IsNullOrEmpty(addr) == false)
            {
                using (RequestSocket client = new RequestSocket())
                {
                    client.Options.Identity = Encoding.Unicode.GetBytes(DateTime.Now.Ticks.ToString());
                    client.Connect(addr);
                    while (cancellationToken.IsCancellationRequested == false)
                    {
                        RequestMessage message;
                        if (_messages.TryTake(out message))
                        {
                            if (message == null)
                            {
                                continue;
                            }
                            try
                            {
                                NetMQMessage requestMessage = GetRequestMessage(message);
                                client.SendMultipartMessage(requestMessage);
                                NetMQMessage responseMessage = null;

                                bool isReceived = client.TryReceiveMultipartMessage(TimeSpan.FromMilliseconds(message.RequestTimeout), ref responseMessage);

                                if (isReceived)
                                {
                                    if (responseMessage != null)
                                    {
                                        MQMessage mqResponseMessage = GetResponseMessage(responseMessage);
                                        if (mqResponseMessage != null)
                                        {
                                            OnMessageReceived(mqResponseMessage);
                                        }
                                    }
                                }
                                else
                                {
                                    if (cancellationToken.IsCancellationRequested == false)
                                    {
                                        MQErrorMessage mqerr = new MQErrorMessage(ErrorCodes.UserException, Connection, message);
                                        OnErrorThrowed(mqerr);

                                        _handleMessagesTask = _handleMessagesTask.ContinueWith(t => RestartHandleMessages(
                                                                   cancellationToken),
                                                               TaskContinuationOptions.LongRunning);
                                        return;
                                    }
                                    base.HandleMessages(cancellationToken);
                                    return;
                                }
                            }
                            catch (Exception ex)
                            {
                                MQErrorMessageException er = new MQErrorMessageException(ErrorCodes.UserException, Connection, message, ex.Message);
                                OnErrorThrowed(er);
                            }
                        }
                        else
                        {
                            Thread.Sleep(NoTasksSuspendInMilliseconds);
                        }
                    }
                };
            }
            base.HandleMessages(cancellationToken);
        }
        private void RestartHandleMessages(CancellationToken cancellationToken)
        {
            // Как только выбросилось UserErorr (возможно на стороне сервера - необходимо определить и перезапустить сокет
            Thread.Sleep(ServerBrokenSuspendInMilliseconds);
            HandleMessages(cancellationToken);
        }
        #endregion
        #region Private Methods
        // Мне не пришло в голову хорошего название этого метода. Тем более, что метод явно внутренний и не должен
        // использоваться за пределами сборки. Программисту для отправки сообщения прямо из очереди требуется
        // вызвать метод Request
        private NetMQMessage GetRequestMessage(MQMessage sendMessage)
        {
            const int frameCount = 4;
            var requestMessage = new NetMQMessage(frameCount);
            requestMessage.Append(sendMessage.PublicTopic.ToString());
            if (_encoding != null)
            {
                requestMessage.Append(sendMessage.Body, _encoding);
            }
            else
            {
                requestMessage.Append(sendMessage.Body);
            }
            return requestMessage;
        }
        // Мне не пришло в голову хорошего название этого метода. Тем более, что метод явно внутренний и не должен
        // использоваться за пределами сборки.
        private MQMessage GetResponseMessage(NetMQMessage receiveMessage)
        {
            string text = string.Empty;
            if (receiveMessage.FrameCount == 2)
            {
                string topicValue = receiveMessage[0].ConvertToString();
                if (_encoding != null)
                {
                    text = receiveMessage[1].ConvertToString(_encoding);
                }
                else
                {
                    text = receiveMessage[1].ConvertToString();
                }
                MQMessage message = MQMessage.GetMessage(topicValue, text);
                return message;
            }
            return null;
        }
        #endregion
    }
}
