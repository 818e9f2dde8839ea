/*
 * Wraps a message-queue Requester so the host can ask a data-access service for groups, variables,
 * variable properties and values, and can write values, getting every reply back as a .NET event.
 * Each public request method serializes its argument into an MQMessage, puts the body in a
 * RequestMessage tagged with a PubTopics value and hands it to the requester. Replies come back
 * through _requester_MessageReceived, which picks a handler by the same topic, deserializes the
 * body and raises the matching event. A timer ticking every 100 ms drives cyclic reads: each of
 * ten scan rates keeps its last firing time, and a rate that is due asks
 * GetValueRequestManagerInstance for a read request. Run must come first, since every sending path
 * checks that the requester is running.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using System.Collections.Generic;

using Trainer.MQ;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;
using Trainer.MQ.Info;
using Trainer.MQ.Error;

using Serilog;

using ZENBERA.Errors;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Requests;

namespace ZENBERA.Agent
{
    /// <summary>
    /// DA агент для управления ПЛК
    /// </summary>
    public sealed class DAAgent
    {
        /// <summary>
        /// Milliseconds given to the requester as the timeout of every request this agent sends;
        /// all six request methods share this value.
        /// </summary>
        private const Int32 DefaultRequestTimeout = 10000;

        /// <summary>
        /// Scan rates in milliseconds run from ScanRateMinimum to ScanRateMaximum in steps of
        /// ScanRateIncrement, which gives ten rates: 100, 200, … 1000. ScanRateMinimum is also the
        /// timer interval, so no rate is served more often than once per tick.
        /// </summary>
        private const Int32 ScanRateIncrement = 100;
        private const Int32 ScanRateMaximum = 1000;
        private const Int32 ScanRateMinimum = 100;

        /// <summary>
        /// Параметры подключения requester
        /// </summary>
        public ConnectionDetails RequesterConnectionDetails { get; private set; }

        /// <summary>
        /// Признак запуска requester
        /// </summary>
        public Boolean IsRun
        {
            get
            {
                // Returns false rather than throwing when there is no requester; otherwise it
                // mirrors the requester's own run state.
                return _requester != null ? _requester.IsRun : false;
            }
        }

        /// <summary>
        /// Признак подключения requster
        /// </summary>
        public Boolean IsConnected
        {
            get
            {
                // Same guard as IsRun; reports the requester's connection state, or false when
                // there is no requester.
                return _requester != null ? _requester.IsConnected : false;
            }
        }

        /// <summary>
        /// Менеджер запросов на чтение значений ПЛК
        /// </summary>
        public GetValueRequestManager GetValueRequestManagerInstance { get; private set; }

        #region Класс requester

        /// <summary>
        /// Клиент (DA requester) для запросов данных ПЛК
        /// </summary>
        private Requester _requester;

        #endregion

        #region Таймер циклического опроса DataAccess

        /// <summary>
        /// Таймер циклического опроса ПЛК
        /// </summary>
        private Timer _scanTimer;

        /// <summary>
        /// Словарь, содержащий значения rate и последнее время обработки для каждого
        /// из таких объектов ПЛК
        /// </summary>
        private Dictionary<Int32, DateTime> _requestsLastTime;

        #endregion

        /// <summary>
        /// Builds the requester, the rate table and the scan timer but starts nothing; Run must be
        /// called to subscribe to the requester and begin traffic. Throws ArgumentNullException
        /// when the connection details are null.
        /// </summary>
        public DAAgent(ConnectionDetails requesterConnectionDetails)
        {
            if (requesterConnectionDetails == null)
                throw new ArgumentNullException("DAAgent argument 'requesterConnectionDetails' " +
                    "must be not null");

            // The manager is public so the host can register what each scan rate should read;
            // ScanTimerElapsedHandler only asks it for a ready request.
            GetValueRequestManagerInstance = new GetValueRequestManager();

            RequesterConnectionDetails = requesterConnectionDetails;
            // The requester is told to use UTF-8 as its text encoding for messages.
            _requester = new Requester(RequesterConnectionDetails, System.Text.Encoding.UTF8);

            // Every rate starts at DateTime.MinValue, so on the first tick the elapsed time is
            // huge and all ten rates fire at once.
            _requestsLastTime = new Dictionary<int, DateTime>();
            for (Int32 rate = ScanRateMinimum; rate <= ScanRateMaximum; rate = rate + ScanRateIncrement)
                _requestsLastTime.Add(rate, DateTime.MinValue);

            // The timer is created stopped; Run or StartScan starts it. System.Timers.Timer raises
            // Elapsed on a thread-pool thread, so ScanTimerElapsedHandler does not run on the
            // caller's thread.
            _scanTimer = new Timer();
            _scanTimer.Interval = ScanRateMinimum;
            _scanTimer.Elapsed += ScanTimerElapsedHandler;
        }

        /// <summary>
        /// Запуск агента
        /// </summary>
        public void Run(Boolean scanStart = true)
        {
            // Handlers are attached only when the requester is not yet running, so calling Run
            // twice neither subscribes twice nor restarts the requester.
            if (!_requester.IsRun)
            {
                // Subscriptions are made before _requester.Run(), so events the requester raises
                // while starting, such as RunEvent or Connected, already reach the forwarding
                // handlers.
                _requester.InfoThrowed += _requester_InfoThrowed;
                _requester.ErrorThrowed += _requester_ErrorThrowed;
                _requester.MessageReceived += _requester_MessageReceived;

                _requester.Connected += ConnectedHandler;
                _requester.Disconnected += DisconnectedHandler;

                _requester.RunEvent += RunEventHandler;
                _requester.StopEvent += StopEventHandler;

                _requester.Run();

                Log.Information("DAAgent -> Run(): Requester {0} запущен", 
                    _requester.Connection.GetSocketAddress());

                // Passing false starts the requester without cyclic reads; StartScan can begin
                // them later.
                if (scanStart)
                    _scanTimer.Start();
            }
        }
        
        /// <summary>
        /// Остановка агента и его отписка от событий
        /// </summary>
        public void Stop()
        {
            // Does nothing when the requester is not running, which keeps Stop from detaching
            // handlers twice.
            if (_requester.IsRun)
            {
                // The timer is stopped first so that no tick builds and sends a value request
                // while the requester is shutting down.
                _scanTimer.Stop();

                // Reply, error and info handlers are detached before Stop, so nothing the
                // requester delivers during shutdown is forwarded. The Connected, Disconnected,
                // RunEvent and StopEvent handlers stay attached until Stop returns, so lifecycle
                // events raised inside Stop still reach the host.
                _requester.InfoThrowed -= _requester_InfoThrowed;
                _requester.ErrorThrowed -= _requester_ErrorThrowed;
                _requester.MessageReceived -= _requester_MessageReceived;

                _requester.Stop();

                _requester.Connected -= ConnectedHandler;
                _requester.Disconnected -= DisconnectedHandler;

                _requester.RunEvent -= RunEventHandler;
                _requester.StopEvent -= StopEventHandler;

                Log.Information("DAAgent -> Stop(): Requester {0} остановлен", 
                    _requester.Connection.GetSocketAddress());
            }
        }

        #region Сканирование значений

        /// <summary>
        /// Запуск циклического сканирования
        /// </summary>
        public void StartScan()
        {
            // The timer starts only while the requester runs; otherwise the call is ignored.
            // StopScan has no such check and can be called at any time.
            if (_requester.IsRun)
                _scanTimer.Start();
        }

        /// <summary>
        /// Остановка циклического сканирования
        /// </summary>
        public void StopScan()
        {
            _scanTimer.Stop();
        }

        #endregion

        #region Методы обработки запросов и ответов на них

        /// <summary>
        /// Отправка запроса groups
        /// </summary>  
        public async void GetGroupsAsync(GetGroupsRequest request)
        {
            // This is async void: the caller gets control back at the first await and cannot await
            // or observe completion. The reply arrives later through GroupsReceived. When the
            // requester is not running, the request is dropped without notice.
            if (_requester.IsRun)
            {
                // The request object is serialized under its topic and only its Body is sent.
                // Setting the same topic in PublicTopic lets _requester_MessageReceived route the
                // reply.
                var mqMessage = await MQMessage.GetMessageAsync(PubTopics.GetGroups, request);

                var requestMessage = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GetGroups,
                    Body = mqMessage.Body
                };
                // No result of Request is used; the answer arrives as a MessageReceived event from
                // the requester.
                _requester.Request(requestMessage);

                Log.Verbose("DAAgent -> GetGroupsAsync(): Отправлен запрос {@RequestMessage}",
                    requestMessage);
            }
        }

        /// <summary>
        /// Отправка запроса variables
        /// </summary>  
        public async void GetVariablesAsync(GetVariablesRequest request)
        {
            if (_requester.IsRun)
            {
                // Same steps as GetGroupsAsync under the GetVariables topic; the reply raises
                // VariablesReceived.
                var mqMessage = await MQMessage.GetMessageAsync(PubTopics.GetVariables, request as Object);

                var requestMessage = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GetVariables,
                    Body = mqMessage.Body
                };
                _requester.Request(requestMessage);

                Log.Verbose("DAAgent -> GetVariablesAsync(): Отправлен запрос {@RequestMessage}",
                    requestMessage);
            }
        }

        /// <summary>
        /// Отправка запроса variable_properties
        /// </summary>  
        public async void GetVariablePropertiesAsync(GetVariablePropertiesRequest request)
        {
            if (_requester.IsRun)
            {
                // Same steps under the GetVariableProperties topic; the reply raises
                // VariablePropertiesReceived.
                var mqMessage = await MQMessage.GetMessageAsync(PubTopics.GetVariableProperties, request);

                var requestMessage = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GetVariableProperties,
                    Body = mqMessage.Body
                };
                _requester.Request(requestMessage);

                Log.Verbose("DAAgent -> GetVariablePropertiesAsync(): Отправлен запрос {@RequestMessage}",
                    requestMessage);
            }
        }

        /// <summary>
        /// Отправка запроса value
        /// </summary>  
        public async void GetValueAsync(GetValueRequest request)
        {
            if (_requester.IsRun)
            {
                // Called by the host and also by ScanTimerElapsedHandler for each due scan rate,
                // so cyclic reads and one-off reads share this topic and the
                // GetValueResponseReceived event.
                var mqMessage = await MQMessage.GetMessageAsync(PubTopics.GetValue, request);

                var requestMessage = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GetValue,
                    Body = mqMessage.Body
                };
                _requester.Request(requestMessage);

                Log.Verbose("DAAgent -> GetValueAsync(): Отправлен запрос {@RequestMessage}",
                    requestMessage);
            }
        }

        /// <summary>
        /// Отправка запроса value by device & address
        /// </summary>  
        public async void GetValueByAddressAsync(GetValueByAddressRequest request)
        {
            if (_requester.IsRun)
            {
                // Reads by device and address; the reply raises GetValueByAddressResponseReceived.
                var mqMessage = await MQMessage.GetMessageAsync(PubTopics.GetValueByAddress, request);

                var requestMessage = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.GetValueByAddress,
                    Body = mqMessage.Body
                };
                _requester.Request(requestMessage);

                Log.Verbose("DAAgent -> GetValueByAddressAsync(): Отправлен запрос {@RequestMessage}",
                    requestMessage);
            }
        }

        /// <summary>
        /// Отправка запроса записи value
        /// </summary>  
        public async void SetValueAsync(SetValueRequest request)
        {
            if (_requester.IsRun)
            {
                // Sends a write; the service's reply to it raises SetValueResponseReceived.
                var mqMessage = await MQMessage.GetMessageAsync(PubTopics.SetValue, request);

                var requestMessage = new RequestMessage()
                {
                    RequestTimeout = DefaultRequestTimeout,
                    PublicTopic = PubTopics.SetValue,
                    Body = mqMessage.Body
                };
                _requester.Request(requestMessage);

                Log.Verbose("DAAgent -> SetValueAsync(): Отправлен запрос {@RequestMessage}",
                    requestMessage);
            }
        }

        #endregion

        #region Обработчики сообщений requester

        /// <summary>
        /// Обработка groups response
        /// </summary>  
        private async Task GetGroupsHandlerAsync(MQMessage message)
        {
            // Reply bodies are deserialized back into the request type, with SharedKnownTypes
            // listing extra types the deserializer may accept. When GetEntityAsync yields null, no
            // event is raised and the reply is dropped.
            var source = await MQMessage.GetEntityAsync<GetGroupsRequest>(message,
                GetGroupsRequest.SharedKnownTypes);
            if (source != null)
                OnGroupsReceived(source);
        }

        /// <summary>
        /// Обработка variables response
        /// </summary>  
        private async Task GetVariablesHandlerAsync(MQMessage message)
        {
            // This handler calls the overload without a known-types list; apart from that it
            // follows the same null check as the others.
            var source = await MQMessage.GetEntityAsync<GetVariablesRequest>(message);
            if (source != null)
                OnVariablesReceived(source);
        }

        /// <summary>
        /// Обработка variable_properties response
        /// </summary>  
        private async Task GetVariablePropertiesHandlerAsync(MQMessage message)
        {
            var source = await MQMessage.GetEntityAsync<GetVariablePropertiesRequest>(message,
                GetVariablePropertiesRequest.SharedKnownTypes);
            if (source != null)
                OnVariablePropertiesReceived(source);
        }

        /// <summary>
        /// Обработка value response
        /// </summary>  
        private async Task GetValueResponseHandlerAsync(MQMessage message)
        {
            var source = await MQMessage.GetEntityAsync<GetValueRequest>(message,
                GetValueRequest.SharedKnownTypes);
            if (source != null)
            {
                OnGetValueResponseReceived(source);
            }
        }

        /// <summary>
        /// Обработка value by device & address response
        /// </summary>  
        private async Task GetValueByAddressResponseHandlerAsync(MQMessage message)
        {
            var source = await MQMessage.GetEntityAsync<GetValueByAddressRequest>(message,
                GetValueByAddressRequest.SharedKnownTypes);
            if (source != null)
                OnGetValueByAddressResponseReceived(source);
        }

        /// <summary>
        /// Обработка set value response
        /// </summary>  
        private async Task SetValueResponseHandlerAsync(MQMessage message)
        {
            var source = await MQMessage.GetEntityAsync<SetValueRequest>(message,
                SetValueRequest.SharedKnownTypes);
            if (source != null){
                OnSetValueResponseReceived(source);
            }
        }

        /// <summary>
        /// Обработка error response
        /// </summary>  
        private async Task ErrorResponseHandlerAsync(MQMessage message)
        {
            var source = await MQMessage.GetEntityAsync<DaError>(message);
            if (source != null)
                _requester_ErrorThrowed(this, new MQErrorMessage(source.Code, RequesterConnectionDetails, message));
        }

        /// <summary>
        /// Обработка ответа requester
        /// </summary>
        private async void _requester_MessageReceived(object sender, MQMessage message)
        {
            // This is async void because it is an event handler. Each topic handler is awaited, so
            // the event for a reply is raised only after its body has been deserialized.
            Log.Verbose("DAAgent -> MessageReceived(): Получен ответ {@MQMessage}",
                message);

            // Routes by PublicTopic, the same topic the request was sent with; a message with any
            // other topic is logged above and otherwise ignored.
            switch(message.PublicTopic)
            {
                case PubTopics.GetGroups:
                    await GetGroupsHandlerAsync(message);
                    break;
                case PubTopics.GetVariables:
                    await GetVariablesHandlerAsync(message);
                    break;
                case PubTopics.GetVariableProperties:
                    await GetVariablePropertiesHandlerAsync(message);
                    break;
                case PubTopics.GetValue:
                    await GetValueResponseHandlerAsync(message);
                    break;
                case PubTopics.GetValueByAddress:
                    await GetValueByAddressResponseHandlerAsync(message);
                    break;
                case PubTopics.SetValue:
                    await SetValueResponseHandlerAsync(message);
                    break;
                case PubTopics.Error:
                    await ErrorResponseHandlerAsync(message);
                    break;
            }
        }

        /// <summary>
        /// Обработка ошибок requester
        /// </summary>  
        private void _requester_ErrorThrowed(object sender, MQError error) {
            // Logs the error and then passes the same MQError object on to RequestErrorReceived
            // listeners.
            Log.Error("DAAgent -> ErrorThrowed(): Сообщение об ошибке {error}",
                error.ToString());

            OnRequestErrorReceived(error);
        }

        /// <summary>
        /// Обработка информационных сообщений requester
        /// </summary>  
        private void _requester_InfoThrowed(object sender, MQInfo info) {
            // Info messages are logged at Information level and forwarded unchanged to
            // RequestInfoReceived.
            Log.Information("DAAgent -> InfoThrowed(): Сообщение об ошибке {info}",
                info.ToString());

            OnRequestInfoReceived(info);
        }

        #endregion

        #region Обработчик событий subscriber

        /// <summary>
        /// Обработка значения, изменившегося в subscriber
        /// </summary>  
        private void Subscriber_ValueReceived(object sender, MQAgentMessage<DABaseValue> value)
        {
            // Adds nothing of its own; the message with its connection details and DABaseValue
            // body goes straight to ValueReceived.
            OnValueReceived(value);
        }

        #endregion

        #region Обработчики циклического опроса ПЛК

        /// <summary>
        /// Циклическое сканирование по таймеру
        /// </summary>
        private void ScanTimerElapsedHandler(object sender, ElapsedEventArgs e)
        {
            // The keys are copied into a new list because the loop writes to the dictionary
            // through its indexer. Enumerating the live Keys collection while doing so can
            // invalidate the enumerator.
            foreach (var rate in new List<Int32>(_requestsLastTime.Keys))
            {
                // A rate is due when at least that many milliseconds have passed since it last
                // fired, measured by the timer's SignalTime. Example: rate 300 last fired at time
                // T; a tick at T+200 ms gives 200 < 300 and is skipped, while a tick at T+300 ms
                // gives 300 and fires. Ticks come every 100 ms, so rate 100 is due on every tick.
                if ((e.SignalTime - _requestsLastTime[rate]).TotalMilliseconds >= rate)
                {
                    // The time is recorded before the request is built, so a rate with nothing to
                    // scan still waits its full period before it is checked again.
                    _requestsLastTime[rate] = e.SignalTime;

                    // Получение запроса на чтение элементов ПЛК для текущего rate
                    var getValueRequest = GetValueRequestManagerInstance.CreateRequest(rate);

                    // Запрос считается созданным, если в нем есть списки групп или переменных
                    // для сканирования
                    if (getValueRequest != null)
                        GetValueAsync(getValueRequest);
                }
            }
        }

        #endregion

        #region События requester:  Connected, Disconnected, Run, Stop

        /// <summary>
        /// Обработка события requester Connected
        /// </summary>  
        private void ConnectedHandler(object sender, EventArgs arg)
        {
            // The requester's sender is passed through unchanged, so listeners of Connected,
            // Disconnected, RunEvent and StopEvent receive the requester as sender. The reply and
            // error events use the agent itself as sender.
            Connected?.Invoke(sender, arg);
        }

        /// <summary>
        /// Обработка события requester Disconnected
        /// </summary>  
        private void DisconnectedHandler(object sender, EventArgs arg)
        {
            Disconnected?.Invoke(sender, arg);
        }

        /// <summary>
        /// Обработка события requester Stop
        /// </summary>  
        private void StopEventHandler(object sender, EventArgs arg)
        {
            StopEvent?.Invoke(sender, arg);
        }

        /// <summary>
        /// Обработка события requester Run
        /// </summary>  
        private void RunEventHandler(object sender, EventArgs arg)
        {
            RunEvent?.Invoke(sender, arg);
        }

        #endregion

        #region События о получении ответа от requester, события об изменении данных MQ topic

        /// <summary>
        /// Событие о получении ошибки от DA requester
        /// </summary>
        public event EventHandler<MQError> RequestErrorReceived;

        /// <summary>
        /// Raised for each MQInfo the requester reports, after it has been logged.
        /// </summary>
        public event EventHandler<MQInfo> RequestInfoReceived;

        /// <summary>
        /// Событие об изменении данных MQ topic
        /// </summary>
        public event EventHandler<MQAgentMessage<DABaseValue>> ValueReceived;

        /// <summary>
        /// Событие о получении groups response от requester
        /// </summary>
        public event EventHandler<GetGroupsRequest> GroupsReceived;

        /// <summary>
        /// Событие о получении variables response от requester
        /// </summary>
        public event EventHandler<GetVariablesRequest> VariablesReceived;

        /// <summary>
        /// Событие о получении variable_properties response от requester
        /// </summary>
        public event EventHandler<GetVariablePropertiesRequest> VariablePropertiesReceived;

        /// <summary>
        /// Событие о получении variables value response от requester
        /// </summary>
        public event EventHandler<GetValueRequest> GetValueResponseReceived;

        /// <summary>
        /// Событие о получении value by device address response от requester
        /// </summary>
        public event EventHandler<GetValueByAddressRequest> GetValueByAddressResponseReceived;

        /// <summary>
        /// Событие о получении set value response от requester
        /// </summary>
        public event EventHandler<SetValueRequest> SetValueResponseReceived;

        #endregion

        #region События requester: Connected, Disconnected, Run, Stop

        /// <summary>
        /// Событие о подключении requester к DataAccess
        /// </summary>
        public event EventHandler Connected;

        /// <summary>
        /// Событие об отключении requester от DataAccess
        /// </summary>
        public event EventHandler Disconnected;

        /// <summary>
        /// Событие о запуске requester
        /// </summary>
        public event EventHandler RunEvent;

        /// <summary>
        /// Событие об остановке requester
        /// </summary>
        public event EventHandler StopEvent;

        #endregion

        #region Методы вызова событий DAAgent

        private void OnRequestErrorReceived(MQError error)
        {
            // With no subscribers the invoke is skipped, so the error is only logged.
            RequestErrorReceived?.Invoke(this, error);
        }

        private void OnRequestInfoReceived(MQInfo info)
        {
            RequestInfoReceived?.Invoke(this, info);
        }

        private void OnValueReceived(MQAgentMessage<DABaseValue> value)
        {
            ValueReceived?.Invoke(this, value);
        }

        /// <summary>
        /// Метод вызова события GroupsReceived
        /// </summary>
        private void OnGroupsReceived(GetGroupsRequest value)
        {
            GroupsReceived?.Invoke(this, value);
        }

        /// <summary>
        /// Метод вызова события VariablesReceived
        /// </summary>
        private void OnVariablesReceived(GetVariablesRequest value)
        {
            VariablesReceived?.Invoke(this, value);
        }

        /// <summary>
        /// Метод вызова события VariablePropertiesReceived
        /// </summary>
        private void OnVariablePropertiesReceived(GetVariablePropertiesRequest value)
        {
            VariablePropertiesReceived?.Invoke(this, value);
        }

        /// <summary>
        /// Метод вызова события GetValueResponseReceived
        /// </summary>
        private void OnGetValueResponseReceived(GetValueRequest value)
        {
            GetValueResponseReceived?.Invoke(this, value);
        }

        /// <summary>
        /// Метод вызова события GetValueByAddressResponseReceived
        /// </summary>
        private void OnGetValueByAddressResponseReceived(GetValueByAddressRequest value)
        {
            GetValueByAddressResponseReceived?.Invoke(this, value);
        }

        /// <summary>
        /// Метод вызова события SetValueResponseReceived
        /// </summary>
        private void OnSetValueResponseReceived(SetValueRequest value)
        {
            SetValueResponseReceived?.Invoke(this, value);
        }
        #endregion

        #region Методы расширения класса DAAgent

        /// <summary>
        /// Наличие обработчиков события GroupsReceived
        /// </summary>
        public bool HasGroupsReceivedHandlers {
            get {
                // True when at least one handler is subscribed to GroupsReceived, because the
                // event field stays null when it has no subscribers.
                return GroupsReceived != null;
            }
        }
        #endregion
    }
}
