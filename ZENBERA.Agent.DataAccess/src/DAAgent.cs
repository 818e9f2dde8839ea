/*
 * Sends data-access requests through a message-queue requester and turns the replies into events.
 * Each request method serializes its request under a topic and sends it. The requester's
 * MessageReceived handler sorts replies by the same topic into handlers that deserialize them and
 * raise the matching event. A timer can poll values: on each tick the request manager builds a
 * value request, which is sent and announced through GetValueRequestPrepared. Run and Stop attach
 * and detach the requester's events.
 */
using ZENBERA.Shared.Requests;
using System;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Trainer.MQ;
using Trainer.MQ.Connection;
using Trainer.MQ.Error;
using Trainer.MQ.Info;
using Trainer.MQ.Messages;

namespace ZENBERA.Agent
{
    /// <summary>
    /// Агент DA.
    /// </summary>
    public sealed class DAAgent
    {
        /// <summary>
        /// Used as the RequestTimeout of every outgoing request.
        /// </summary>
        private const int DefaultRequestTimeout = 10000;

        private Requester _requester;
        /// <summary>
        /// Measures from sending a value read to receiving its reply; the lock is there because
        /// sends and replies can run on different threads.
        /// </summary>
        private Stopwatch _stopWatch = new Stopwatch();
        private readonly object _stopWatchLock = new object();
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so scan requests are sent
        /// from there.
        /// </summary>
        private Timer _scanTimer;

        /// <summary>
        /// Детали подключения агента.
        /// </summary>
        public MqConnectionDetails RequesterConnectionDetails { get; private set; }

        /// <summary>
        /// Если значение true, сервер запущен, иначе - false.
        /// </summary>
        public bool IsRun
        {
            get
            {
                return _requester != null ? _requester.IsRun : false;
            }
        }

        /// <summary>
        /// Менеджер передачи запросов на получение значения данных.
        /// </summary>
        public GetValueRequestManager GetValueRequestManagerInstance { get; private set; }


        /// <summary>
        /// Время (в мс) выполнения метода GetValueAsync(DA.Shared.Requests.GetValueRequest request).
        /// </summary>
        public long ElapsedTimeOfReadProcessInMs { get; private set; }

        /// <summary>
        /// Частота опроса (в мс).
        /// </summary>
        private int ScanRate { get; set; }

        #region Events
        /// <summary>
        /// Событие, возникшее при обработке сообщения об ошибке.
        /// </summary>
        public event EventHandler<MQError> RequestErrorReceived;

        /// <summary>
        /// Событие, возникшее при обработке сообщения информации.
        /// </summary>
        public event EventHandler<MQInfo> RequestInfoReceived;


        /// <summary>
        /// Событие, возникшее при обработке запроса настроек.
        /// </summary>
        public event EventHandler SettingsReceived;


        /// <summary>
        /// Событие, возникшее при обработке запроса информации о группах переменных.
        /// </summary>
        public event EventHandler<GetGroupsRequest> GroupsReceived;

        /// <summary>
        /// Событие, возникшее при обработке запроса информации о переменных.
        /// </summary>
        public event EventHandler<GetVariablesRequest> VariablesReceived;

        /// <summary>
        /// Событие, возникшее при обработке запроса информации о свойствах переменной.
        /// </summary>
        public event EventHandler<GetVariablePropertiesRequest> VariablePropertiesReceived;

        /// <summary>
        /// Событие, возникающее при обработке ответа с значением.
        /// </summary>
        public event EventHandler<GetValueRequest> GetValueResponseReceived;

        /// <summary>
        /// Событие, возникающее при обработке ответа с значением переменной по адресу.
        /// </summary>
        public event EventHandler<GetValueByAddressRequest> GetValueByAddressResponseReceived;

        /// <summary>
        /// Событие, возникающее при получении записанного значения. 
        /// </summary>
        public event EventHandler<SetValueRequest> SetValueResponseReceived;


        /// <summary>
        /// Событие возникнет в момент передачи запроса на получения значений.
        /// Детали запроса можно получить в параметре события. 
        /// </summary>
        public event EventHandler<GetValueRequest> GetValueRequestPrepared;

        #endregion Events
        /// <summary>
        /// Создает экземпляр класса.
        /// </summary>
        /// <param name="requesterConnectionDetails"></param>
        public DAAgent(MqConnectionDetails requesterConnectionDetails)
        {
            if (requesterConnectionDetails == null)
            {
                throw new ArgumentNullException("DAAgent argument 'requesterConnectionDetails' must be not null");
            }


            GetValueRequestManagerInstance = new GetValueRequestManager();
            RequesterConnectionDetails = requesterConnectionDetails;
            // The requester is created here but not started; Run starts it.
            _requester = new Requester(RequesterConnectionDetails, Encoding.UTF8);

            // The default scan rate is 1000 ms until Run(int) sets another, and the timer does not
            // start here.
            ScanRate = 1000;
            _scanTimer = new Timer() { Interval = ScanRate };
            _scanTimer.Elapsed += ScanTimerElapsedHandler;
        }

        /// <summary>
        /// Выполняет запуск агента.
        /// </summary>
        /// <param name="scanRate"></param>
        /// <returns></returns>
        public bool Run(int scanRate)
        {
            // Example: 50 or 6000 throws, while 250 is accepted.
            if (scanRate < 100 || scanRate > 5000)
            {
                throw new ArgumentException("scanRate must be from 100 to 5000 ms");
            }

            ScanRate = scanRate;
            // The interval is set before starting, so the first tick comes one scanRate after Run.
            _scanTimer.Interval = ScanRate;

            // If the requester is already running, the timer is not started here; StartScan does
            // that.
            return Run(true);
        }

        public bool Run(bool scanStart  = false)
        {
            // Handlers are attached only when the requester is not running, so repeated Run calls
            // do not attach them twice.
            if (_requester.IsRun == false)
            {
                _requester.InfoThrowed += _requester_InfoThrowed;
                _requester.ErrorThrowed += _requester_ErrorThrowed;
                _requester.MessageReceived += _requester_MessageReceived;
                _requester.Run();

                if (scanStart)
                {
                    _scanTimer.Start();
                }
            }

            // Returns the requester's state after the attempt, not whether this call started it.
            return _requester.IsRun;
        }

        /// <summary>
        /// Выполняет останов агента.
        /// </summary>
        public void Stop()
        {
            if (_requester.IsRun)
            {
                // The timer stops first, so no new scan ticks fire while the requester shuts down.
                _scanTimer.Stop();
                _requester.InfoThrowed -= _requester_InfoThrowed;
                _requester.ErrorThrowed -= _requester_ErrorThrowed;
                _requester.MessageReceived -= _requester_MessageReceived;
                _requester.Stop();
            }
        }

        public void StartScan()
        {
            // Scanning starts only while the requester runs; StopScan works in any state.
            if (_requester.IsRun)
            {
                _scanTimer.Start();
            }
        }

        public void StopScan()
        {
            _scanTimer.Stop();
        }

        /// <summary>
        /// Выполняет асинхронное получение списка групп переменных сервера.
        /// Обработка результатов осуществляется в обработчике события GroupsReceived
        /// </summary>
        public async Task GetGroupsAsync(GetGroupsRequest request)
        {
            // While the requester is stopped the request is dropped and no event follows.
            if (_requester.IsRun)
            {
                // The request object itself is serialized as the body, and the reply comes back
                // under the same topic.
                var messageBody = await MQMessage.GetMessageAsync(PubTopics.GET_GROUPS, request);

                var message = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GET_GROUPS,
                    Body = messageBody.Body
                };

                _requester.Request(message);
            }
        }

        /// <summary>
        /// Выполняет асинхронное получение списка переменных сервера.
        /// Обработка результатов осуществляется в обработчике события VariablesReceived
        /// </summary>
        public async void GetVariablesAsync(GetVariablesRequest request)
        {
            // Like the other request methods, this one only sends; the reply arrives later through
            // VariablesReceived.
            if (_requester.IsRun)
            {
                var messageBody = await MQMessage.GetMessageAsync(PubTopics.GET_VARIABLES, (object)request);

                var message = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GET_VARIABLES,
                    Body = messageBody.Body
                };

                _requester.Request(message);
            }
        }

        /// <summary>
        /// Выполняет асинхронное получение свойств группы переменной.
        /// Обработка результатов осуществляется в обработчике события VariablePropertiesReceived
        /// </summary>
        public async Task GetVariablePropertiesAsync(GetVariablePropertiesRequest request)
        {
            if (_requester.IsRun)
            {
                var messageBody = await MQMessage.GetMessageAsync(PubTopics.GET_VARIABLE_PROPERTIES, request);

                var message = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GET_VARIABLE_PROPERTIES,
                    Body = messageBody.Body
                };

                _requester.Request(message);
            }
        }

        /// <summary>
        /// Выполняет асинхронное чтение значения группы переменных (данных).
        /// Обработка результатов осуществляется в обработчике события <see cref="GetValueResponseReceived"/>.
        /// </summary>
        /// <param name="request">Запрос.</param>
        public async void GetValueAsync(GetValueRequest request)
        {
            if (_requester.IsRun)
            {
                var messageBody = await MQMessage.GetMessageAsync(PubTopics.GET_VALUE, request);

                var message = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GET_VALUE,
                    Body = messageBody.Body
                };

                // The stopwatch restarts just before sending. If another read is sent before the
                // reply, timing runs from the later send.
                lock (_stopWatchLock)
                {
                    _stopWatch.Restart();
                }
                _requester.Request(message);
            }
        }

        /// <summary>
        /// Выполняет асинхронное чтение значения группы переменных (данных) по адресу.
        /// Обработка результатов осуществляется в обработчике события <see cref="GetValueByAddressResponseReceived"/>.
        /// </summary>
        /// <param name="request">Запрос.</param>
        public async void GetValueByAddressAsync(GetValueByAddressRequest request)
        {
            if (_requester.IsRun)
            {
                // A read by address uses its own topic, so its reply raises
                // GetValueByAddressResponseReceived, not GetValueResponseReceived.
                var messageBody = await MQMessage.GetMessageAsync(PubTopics.GET_VALUE_BY_ADDRESS, request);

                var message = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GET_VALUE_BY_ADDRESS,
                    Body = messageBody.Body
                };

                _requester.Request(message);
            }
        }

        /// <summary>
        /// Выполняет запись значения переменной. 
        /// Обработка результатов осуществляется в обработчике события <see cref="SetValueResponseReceived"/>.
        /// </summary>
        /// <param name="request">Запрос.</param>
        public async void SetValueAsync(SetValueRequest request)
        {
            if (_requester.IsRun)
            {
                // The write request goes out under SET_VALUE, and its reply raises
                // SetValueResponseReceived.
                var messageBody = await MQMessage.GetMessageAsync(PubTopics.SET_VALUE, request);

                var message = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.SET_VALUE,
                    Body = messageBody.Body
                };

                _requester.Request(message);
            }
        }


        private async Task GetGroupsHandlerAsync(MQMessage message)

        {
            // A null result from deserialization raises no event, so that reply is lost silently.
            var msgBody = await MQMessage.GetEntityAsync<GetGroupsRequest>(message, GetGroupsRequest.SharedKnownTypes);

            if (msgBody != null)
            {
                OnGroupsReceived(msgBody);
            }
        }

        private async Task GetVariablesHandlerAsync(MQMessage message)

        {
            // Unlike the other reply handlers, this one passes no known-types list to
            // deserialization.
            var msgBody = await MQMessage.GetEntityAsync<GetVariablesRequest>(message);

            if (msgBody != null)
            {
                OnVariablesReceived(msgBody);
            }
        }

        private async Task GetVariablePropertiesHandlerAsync(MQMessage message)

        {
            var msgBody = await MQMessage.GetEntityAsync<GetVariablePropertiesRequest>(message, GetVariablePropertiesRequest.SharedKnownTypes);

            if (msgBody != null)
            {
                OnVariablePropertiesReceived(msgBody);
            }
        }

        private async Task GetValueResponseHandlerAsync(MQMessage message)
        {
            var msgBody = await MQMessage.GetEntityAsync<GetValueRequest>(message, GetValueRequest.SharedKnownTypes);
            // The stopwatch stops even when the reply cannot be deserialized, so each GET_VALUE
            // reply updates the elapsed time. Example: a reply arriving 230 ms after the send
            // records 230.
            lock (_stopWatchLock)
            {
                _stopWatch.Stop();
                ElapsedTimeOfReadProcessInMs = _stopWatch.ElapsedMilliseconds;
            }

            if (msgBody != null)
            {
                OnGetValueResponseReceived(msgBody);
            }
        }

        private async Task GetValueByAddressResponseHandlerAsync(MQMessage message)
        {
            // This reply is deserialized with the known types of GetValueByAddressRequest.
            var msgBody = await MQMessage.GetEntityAsync<GetValueByAddressRequest>(message, GetValueByAddressRequest.SharedKnownTypes);

            if (msgBody != null)
            {
                OnGetValueByAddressResponseReceived(msgBody);
            }
        }

        private async Task SetValueResponseHandlerAsync(MQMessage message)
        {
            // The confirmation of a write comes back as a SetValueRequest.
            var msgBody = await MQMessage.GetEntityAsync<SetValueRequest>(message, SetValueRequest.SharedKnownTypes);

            if (msgBody != null)
            {
                OnSetValueResponseReceived(msgBody);
            }

        }

        #region AgentRequester event handlers

        private async void _requester_MessageReceived(object sender, MQMessage message)

        {
            // Replies are routed by the topic they were requested under. Topics with no case are
            // ignored.
            switch (message.PublicTopic)
            {
                case PubTopics.GET_GROUPS:
                    await GetGroupsHandlerAsync(message);
                    break;
                case PubTopics.GET_VARIABLES:
                    await GetVariablesHandlerAsync(message);
                    break;
                case PubTopics.GET_VARIABLE_PROPERTIES:
                    await GetVariablePropertiesHandlerAsync(message);
                    break;
                case PubTopics.GET_VALUE:
                    await GetValueResponseHandlerAsync(message);
                    break;
                case PubTopics.GET_VALUE_BY_ADDRESS:
                    await GetValueByAddressResponseHandlerAsync(message);
                    break;
                case PubTopics.SET_VALUE:
                    await SetValueResponseHandlerAsync(message);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Requester errors are forwarded unchanged to RequestErrorReceived.
        /// </summary>
        private void _requester_ErrorThrowed(object sender, MQError error)
        {
            OnRequestErrorReceived(error);
        }

        /// <summary>
        /// Requester information is forwarded unchanged to RequestInfoReceived.
        /// </summary>
        private void _requester_InfoThrowed(object sender, MQInfo info)
        {
            OnRequestInfoReceived(info);
        }

        #endregion AgentRequester event handlers


        private void ScanTimerElapsedHandler(object sender, ElapsedEventArgs e)
        {
            // The scan rate is passed to the request manager.
            var request = GetValueRequestManagerInstance.CreateRequest(ScanRate);
            
            // When CreateRequest returns null nothing is sent, but GetValueRequestPrepared below
            // is still raised with null.
            if(request != null)
            {
                GetValueAsync(request);
            }
            GetValueRequestPrepared?.Invoke(this, request);
        }

        #region Event initiators

        private void OnRequestErrorReceived(MQError error)
        {
            // Each event is raised on whichever thread delivered the reply, error or tick, not on
            // a UI thread.
            RequestErrorReceived?.Invoke(this, error);
        }

        private void OnRequestInfoReceived(MQInfo info)
        {
            RequestInfoReceived?.Invoke(this, info);
        }


        private void OnSettingsReceived()
        {
            SettingsReceived?.Invoke(this, EventArgs.Empty);
        }


        private void OnGroupsReceived(GetGroupsRequest value)
        {
            GroupsReceived?.Invoke(this, value);
        }

        private void OnVariablesReceived(GetVariablesRequest value)
        {
            VariablesReceived?.Invoke(this, value);
        }

        private void OnVariablePropertiesReceived(GetVariablePropertiesRequest value)
        {
            VariablePropertiesReceived?.Invoke(this, value);
        }

        /// <summary>
        /// Subscribers get the deserialized reply, which has the same type as the request that was
        /// sent.
        /// </summary>
        private void OnGetValueResponseReceived(GetValueRequest value)
        {
            GetValueResponseReceived?.Invoke(this, value);
        }

        private void OnGetValueByAddressResponseReceived(GetValueByAddressRequest value)
        {
            GetValueByAddressResponseReceived?.Invoke(this, value);
        }

        private void OnSetValueResponseReceived(SetValueRequest value)
        {
            SetValueResponseReceived?.Invoke(this, value);
        }
       
        #endregion Event initiators

        #region Properties with events
        public bool HasGroupsReceivedHandlers
        {
            // True when at least one handler is attached to GroupsReceived.
            get { return GroupsReceived != null; }
        }

        #endregion Properties with events
    }
}
