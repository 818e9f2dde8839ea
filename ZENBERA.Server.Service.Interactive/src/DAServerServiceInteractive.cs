/*
 * Polls a data acquisition server over a message queue and turns its replies into typed events. A
 * timer fires every ScanRate milliseconds. On each tick it asks the request manager for an
 * optional value request, always sends a status request, and each request goes out serialized
 * through the Requester with a fixed timeout. Replies arrive through the requester's
 * MessageReceived event, are routed by public topic, deserialized and raised again as events, and
 * disconnects are passed on. Run creates the requester, so it has to be called before the timer or
 * the send methods use it.
 */
using ZENBERA.Errors;
using ZENBERA.Shared.Requests;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Trainer.MQ;
using Trainer.MQ.Connection;
using Trainer.MQ.Messages;

namespace ZENBERA.Server.Service.Interactive
{
    /// <summary>
    /// Интерактивный сервис
    /// </summary>
    public sealed class DAServerServiceInteractive
    {
        #region [Private fields]

        /// <summary>
        /// Timeout value put on every outgoing RequestMessage, by both GetValueAsync and
        /// GetStatusAsync.
        /// </summary>
        private const int DefaultRequestTimeout = 10000;
        /// <summary>
        /// Логгер
        /// </summary>
        private ILogger _logger;
        /// <summary>
        /// Опции роутинга MQ
        /// </summary>
        private readonly IOptionsMonitor<Router> _routerOptions;
        /// <summary>
        /// MQ-запросчик
        /// </summary>
        private Requester _requester;
        /// <summary>
        /// Таймер сканирования
        /// </summary>
        private Timer _scanTimer;

        #endregion

        #region [Public properties]

        /// <summary>
        /// Имя сервиса
        /// </summary>
        public static readonly string ServiceName = "MQ Server";

        /// <summary>
        /// Период сканирования
        /// </summary>
        public const int ScanRate = 500;

        /// <summary>
        /// Детали соединения
        /// </summary>
        public ConnectionDetails RequesterConnectionDetails { get; private set; }

        /// <summary>
        /// Запущен ли ввод-вывод
        /// </summary>
        public bool IsRun => _requester != null && _requester.IsRun;

        /// <summary>
        /// Подключен ли Requester
        /// </summary>
        public bool IsConnected => _requester != null && _requester.IsConnected;

        /// <summary>
        /// Менеджер запросов значений
        /// </summary>
        public GetValueRequestManager GetValueRequestManagerInstance { get; private set; }

        #endregion

        /// <summary>
        /// Событие, возникающее при получении ответа на запрос по проекту
        /// </summary>
        public event EventHandler<GetValueRequest> GetValueResponseReceived;

        /// <summary>
        /// Событие, возникающее при получении ответа на запрос по статусу
        /// </summary>
        public event EventHandler<GetStatusRequest> GetStatusResponseReceived;

        /// <summary>
        /// Событие, возникающее при разрыве соединения
        /// </summary>
        public event EventHandler Disconnected;

        #region [Constructor]

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="logger">Логгер</param>
        /// <param name="routerOptions">Опции роутинга MQ</param>
        public DAServerServiceInteractive(ILogger<DAServerServiceInteractive> logger, IOptionsMonitor<Router> routerOptions)
        {
            // Both dependencies are required, and these checks throw before any manager or timer
            // is created.
            _logger = logger ?? throw new ArgumentNullException($"{nameof(DAServerServiceInteractive)} argument '{nameof(logger)}' must be not null");
            _routerOptions = routerOptions ?? throw new ArgumentNullException($"{nameof(DAServerServiceInteractive)} argument '{nameof(routerOptions)}' must be not null");
            // The manager is created only here, so the same instance is reused across every Run
            // and Stop cycle.
            GetValueRequestManagerInstance = new GetValueRequestManager();
            // The timer is created stopped. Its interval is ScanRate, 500 ms, and AutoReset
            // defaults to true, so after Start it raises Elapsed every half second on a
            // thread-pool thread.
            _scanTimer = new Timer { Interval = ScanRate };
            _scanTimer.Elapsed += ScanTimerElapsedHandler;
        }

        #endregion

        #region [Public methods]

        /// <summary>
        /// Запуск ввода-вывода
        /// </summary>
        public void Run()
        {
            // A repeated Run while the requester is running does nothing. After Stop, a new
            // requester is built.
            if (!IsRun)
            {
                // Connection details are read from CurrentValue at each start, so option changes
                // reach only the next requester created here, not one already running.
                RequesterConnectionDetails = _routerOptions.CurrentValue.Connection.GetInteractive();
                _requester = new Requester(RequesterConnectionDetails, Encoding.UTF8);
                // Handlers are attached before the requester runs, so events raised during or
                // right after startup reach this class.
                _requester.Disconnected += DisconnectedHandler;
                _requester.MessageReceived += MessageReceivedHandler;
                _requester.Run();
                _logger.LogInformation($"{ nameof(DAServerServiceInteractive) } -> { nameof(Run) }(): Requester {{0}} запущен", _requester.Connection.GetSocketAddress());
               // The timer starts only after the requester is running, so the first tick already
               // finds a requester to send through.
               _scanTimer.Start();

            }
        }

        /// <summary>
        /// Остановка ввода-вывода
        /// </summary>
        public void Stop()
        {
            if (IsRun)
            {
                // The timer stops first so that no new tick starts sending while the requester
                // shuts down.
                _scanTimer.Stop();
                // Message handling is detached before Stop, so replies arriving during shutdown
                // raise no events. Disconnected is detached only after Stop, so a disconnect
                // raised by Stop itself would still be forwarded.
                _requester.MessageReceived -= MessageReceivedHandler;
                _requester.Stop();
                _requester.Disconnected -= DisconnectedHandler;
                // The stopped requester is kept in the field, so its address can still be logged
                // and IsRun and IsConnected keep reading its state.
                _logger.LogInformation($"{nameof(DAServerServiceInteractive)} -> {nameof(Stop)}(): Requester {{0}} остановлен", _requester.Connection.GetSocketAddress());
            }
        }

        /// <summary>
        /// Запрос значений в IO-сервер
        /// </summary>
        /// <param name="request">Запрос значений</param>
        public async void GetValueAsync(GetValueRequest request)
        {
            // Being async void, this returns to the caller at the first await and cannot be
            // awaited. The answer comes later through GetValueResponseReceived, not as a result.
            if (_requester.IsRun)
            {
                // The request is wrapped in an MQMessage only to get its serialized Body. The same
                // topic is set on the RequestMessage, so the reply can be routed back by it.
                var message = await MQMessage.GetMessageAsync(PubTopics.DataPointsInteractive, request);
                var requestMessage = new RequestMessage
                {
                    PublicTopic = PubTopics.DataPointsInteractive,
                    Body = message.Body,
                    RequestTimeout = DefaultRequestTimeout
                };
                _requester.Request(requestMessage);
                _logger.LogTrace($"{nameof(DAServerServiceInteractive)} -> {nameof(GetValueAsync)}(): Отправлен запрос {{@RequestMessage}}", requestMessage);
            }
        }

        /// <summary>
        /// Запрос статусов в IO-сервер
        /// </summary>
        /// <param name="request">Запрос статусов</param>
        public async void GetStatusAsync(GetStatusRequest request)
        {
            if (_requester.IsRun)
            {
                // The cast to object makes the serialization call bind with the argument typed as
                // object rather than GetStatusRequest.
                var message = await MQMessage.GetMessageAsync(PubTopics.StatusInteractive, (object)request);
                var requestMessage = new RequestMessage
                {
                    PublicTopic = PubTopics.StatusInteractive,
                    Body = message.Body,
                    RequestTimeout = DefaultRequestTimeout
                };
                _requester.Request(requestMessage);
                _logger.LogTrace($"{nameof(DAServerServiceInteractive)} -> {nameof(GetStatusAsync)}(): Отправлен запрос {{@RequestMessage}}", requestMessage);
            }
        }

        #endregion

        #region [Private methods]

        /// <summary>
        /// Обработчик ответа на запрос по проекту
        /// </summary>
        private async Task GetValueResponseHandlerAsync(MQMessage message)
        {
            // Value replies are decoded with GetValueRequest.SharedKnownTypes. A null result
            // raises no event.
            var value = await MQMessage.GetEntityAsync<GetValueRequest>(message, GetValueRequest.SharedKnownTypes);
            if (value != null)
            {
                OnGetValueResponseReceived(value);
            }
        }

        /// <summary>
        /// Обработчик ответа на запрос по статусу
        /// </summary>
        private async Task GetStatusResponseHandlerAsync(MQMessage message)
        {
            // Status replies are decoded without a known-types list. As with values, a null result
            // raises no event.
            var value = await MQMessage.GetEntityAsync<GetStatusRequest>(message);
            if (value != null)
            {
                OnGetStatusResponseReceived(value);
            }
        }

        /// <summary>
        /// Обработчик ответа об ошибке
        /// </summary>
        private async Task ErrorResponseHandlerAsync(MQMessage message)
        {
            var error = await MQMessage.GetEntityAsync<DaError>(message);
            if (error != null)
            {
                _logger.LogError($"{nameof(DAServerServiceInteractive)} -> MessageReceived(): Получена ошибка {{Error}}", error.ToString());
            }
        }

        /// <summary>
        /// Обработчик таймера сканирования
        /// </summary>
        private void ScanTimerElapsedHandler(object sender, ElapsedEventArgs e)
        {
            // The scan period is passed to the manager. A null result skips the value request for
            // this tick, but a status request is still sent on every tick.
            var request = GetValueRequestManagerInstance.CreateRequest(ScanRate);
            if (request != null)
            {
                GetValueAsync(request);
            }

            var statusRequest = new GetStatusRequest();
            GetStatusAsync(statusRequest);
        }

        #endregion

        #region [Event Handlers]

        /// <summary>
        /// Обработчик события "Сообщение получено"
        /// </summary>
        private async void MessageReceivedHandler(object sender, MQMessage message)
        {
            _logger.LogTrace($"{nameof(DAServerServiceInteractive)} -> MessageReceived(): Получен ответ {{@MQMessage}}", message);
            // The reply topic matches the topic the request was sent on. Any other topic is only
            // logged above and then dropped.
            switch (message.PublicTopic)
            {
                case PubTopics.DataPointsInteractive:
                    await GetValueResponseHandlerAsync(message);
                    break;

                case PubTopics.StatusInteractive:
                    await GetStatusResponseHandlerAsync(message);
                    break;

                case PubTopics.Error:
                    await ErrorResponseHandlerAsync(message);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Обработчик события "соединение разорвано"
        /// </summary>
        private void DisconnectedHandler(object sender, EventArgs e)
        {
           // The requester's sender and arguments are passed through unchanged, so subscribers see
           // the requester as sender, not this instance.
           Disconnected?.Invoke(sender, e);
        }

        /// <summary>
        /// Событие, возникающее при получении ответа на запрос по проекту
        /// </summary>
        private void OnGetValueResponseReceived(GetValueRequest value)
        {
            // Sender is this instance, unlike Disconnected, which passes the requester on.
            GetValueResponseReceived?.Invoke(this, value);
        }

        /// <summary>
        /// Событие, возникающее при получении ответа на запрос по статусу
        /// </summary>
        private void OnGetStatusResponseReceived(GetStatusRequest value)
        {
            GetStatusResponseReceived?.Invoke(this, value);
        }

        #endregion

        #region [Public methods/service]

        /// <summary>
        /// Получает службу
        /// </summary>
        /// <returns>Служба</returns>
        public static ServiceController GetServiceController()
        {
            // GetServices lists every service installed on the local machine. Without the Windows
            // service manager (Mono, Linux) a plain stand-in lists none, so no service is found.
            var services = Environment.OSVersion.Platform == PlatformID.Win32NT ? ServiceController.GetServices() : new ServiceController[0];

            // string.Equals here is an ordinal, case-sensitive match on ServiceName. Null is
            // returned when no service matches.
            return System.Linq.Enumerable.FirstOrDefault(services, e => e.ServiceName.Equals(ServiceName));
        }

        #endregion
    }
}
