/*
 * Serves a tree of process-variable groups to clients through a message router, and forwards value
 * changes to a trend publisher. Run takes the root group, reads router and broker settings from
 * options, wires the router's events and starts it. Each received message is dispatched by topic
 * to a handler that deserializes the request, resolves group paths, addresses or ids against the
 * tree, and writes the result into the request object's own response fields. That object is
 * serialized back into the same message, which is then returned. A failed request has its topic
 * switched to the error topic and a serialized error placed in the body, while static variable
 * add, remove and clear events attach or detach the value-change handler that publishes trend
 * records.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using System.Linq;
using System.Threading.Tasks;

using Trainer.MQ;
using Trainer.MQ.Error;
using Trainer.MQ.Info;
using Trainer.MQ.Messages;

using ZENBERA.Shared.Structure;
using ZENBERA.Shared.Requests;

namespace ZENBERA.Server
{
    /// <summary>
    /// One instance owns the router taken at Run, the root group it serves and the broker settings
    /// that decide whether value changes are published.
    /// </summary>
    public sealed class DAServer
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Read only inside Run through CurrentValue, so a settings change takes effect at the next
        /// Run and not on a running router.
        /// </summary>
        private readonly IOptionsMonitor<Router> _routerOptions;

        /// <summary>
        /// Also read only inside Run; the snapshot taken there gates every later publish in
        /// VariableValueChangedHandlerAsync.
        /// </summary>
        private readonly IOptionsMonitor<ZENBERA.RabbitMQ.Trends.ConnectionDetails.RabbitMqConnectionDetails> _rabbitMqOptions;

        /// <summary>
        /// Used both to declare the two trend destinations in Run and to publish each changed
        /// value.
        /// </summary>
        private readonly ZENBERA.RabbitMQ.Trends.Publish.Interfaces.ITrendsPublish _trendsPublish;

        /// <summary>
        /// Root of the served tree; every group path and address must start with its Name. It is
        /// assigned even when Run receives null, which then returns early.
        /// </summary>
        public DAServerGroup Structure { get; private set; }

        /// <summary>
        /// Null until Run gets a non-null structure; Stop leaves it assigned, so IsRun after Stop
        /// reflects the router's own IsRun.
        /// </summary>
        public Router RouterComponent { get; private set; }

        /// <summary>
        /// Snapshot taken in Run; while it is null or disabled, value changes are not published.
        /// </summary>
        public ZENBERA.RabbitMQ.Trends.ConnectionDetails.RabbitMqConnectionDetails RabbitMq { get; private set; }

        /// <summary>
        /// False before Run has assigned a router, otherwise whatever the router reports.
        /// </summary>
        public bool IsRun => RouterComponent != null && RouterComponent.IsRun;

        /// <summary>
        /// Re-raised from the router with the router's own sender and arguments, so subscribers
        /// here need no reference to the router.
        /// </summary>
        public event System.EventHandler AcceptedClientsNumberChanged;

        public event System.EventHandler RunEvent;

        public event System.EventHandler StopEvent;

        public DAServer(
            ILogger<DAServer> logger,
            IOptionsMonitor<Router> routerOptions,
            IOptionsMonitor<ZENBERA.RabbitMQ.Trends.ConnectionDetails.RabbitMqConnectionDetails> rabbitMqOptions,
            ZENBERA.RabbitMQ.Trends.Publish.Interfaces.ITrendsPublish trendsPublish)
        {
            // Each dependency is checked before it is stored, so a constructed instance never
            // holds a null logger, option monitor or publisher.
            if (logger == null)
                throw new System.ArgumentNullException("DAServer argument 'logger' must be not null");

            _logger = logger;

            if (routerOptions == null)
                throw new System.ArgumentNullException("DAServer argument 'routerOptions' must be not null");

            _routerOptions = routerOptions;

            if (rabbitMqOptions == null)
                throw new System.ArgumentNullException("DAServer argument 'rabbitMqOptions' must be not null");

            _rabbitMqOptions = rabbitMqOptions;

            if (trendsPublish == null)
                throw new System.ArgumentNullException("DAServer argument 'trendsPublish' must be not null");

            _trendsPublish = trendsPublish;

            // These are static events, so hooking them here rather than in Run means variables
            // added after construction but before Run already get the value-change handler. This
            // instance then stays referenced by them.
            DAItem.AddedVariableEvent += AddedVariableHandler;
            DAItem.RemovedVariableEvent += RemovedVariableHandler;
            DAItem.ClearListVariablesEvent += ClearListVariablesHandler;
        }

        /// <summary>
        /// Call once with the root group; a null root stores null in Structure and returns without
        /// taking options or starting any router.
        /// </summary>
        public void Run(DAServerGroup structure)
        {
            Structure = structure;
            if (Structure == null)
                return;

            // Both settings are taken now; RouterComponent is the options object itself, so its
            // Run and Stop act on that instance.
            RouterComponent = _routerOptions.CurrentValue;
            RabbitMq = _rabbitMqOptions.CurrentValue;

            // All handlers are attached before Run so that messages and lifecycle events raised
            // during start-up are not missed.
            RouterComponent.InfoThrowed += Router_InfoThrowed;
            RouterComponent.ErrorThrowed += Router_ErrorThrowed;
            RouterComponent.MessageReceived += Router_MessageReceived;
            RouterComponent.AcceptedClientsNumberChanged += AcceptedClientsNumberChangedHandler;
            RouterComponent.RunEvent += RunEventHandler;
            RouterComponent.StopEvent += StopEventHandler;

            RouterComponent.Run();

            // The two names declared here must stay identical to the strings passed to
            // PublishAsync in VariableValueChangedHandlerAsync. The calls are not awaited, so Run
            // returns before the declarations finish.
            if (RabbitMq != null && RabbitMq.IsEnabled)
            {
                _trendsPublish.PublishDeclareAsync("new-current-trend-variable-value");
                _trendsPublish.PublishDeclareAsync("new-archive-trend-variable-value");
            }

            _logger.LogInformation("Run(): Router {0} запущен", RouterComponent.Connection.GetSocketAddress());
        }

        /// <summary>
        /// Does nothing if Run never assigned a router.
        /// </summary>
        public void Stop()
        {
            if (RouterComponent != null)
            {
                // Message, info and error handlers are detached before the router stops, so
                // nothing new is dispatched to the tree handlers during shutdown.
                RouterComponent.InfoThrowed -= Router_InfoThrowed;
                RouterComponent.ErrorThrowed -= Router_ErrorThrowed;
                RouterComponent.MessageReceived -= Router_MessageReceived;
                RouterComponent.Stop();

                // Lifecycle handlers are detached only after Stop, so a StopEvent the router
                // raises while stopping is still forwarded to this class's subscribers.
                RouterComponent.AcceptedClientsNumberChanged -= AcceptedClientsNumberChangedHandler;
                RouterComponent.RunEvent -= RunEventHandler;
                RouterComponent.StopEvent -= StopEventHandler;

                _logger.LogInformation("Stop(): Router {0} остановлен", RouterComponent.Connection.GetSocketAddress());
            }
        }

        /// <summary>
        /// Topics not listed here get no response at all. Being async void, it returns to the
        /// router at the first await, so several requests can be in progress at once and their
        /// responses may go out in a different order.
        /// </summary>
        private async void RouterMessageHandlerAsync(RouterMessage e)
        {
            switch (e.PublicTopic)
            {
                case PubTopics.GetValue:
                case PubTopics.DataPointsInteractive:
                    await GetValueResponse(e);
                    break;

                case PubTopics.GetStatus:
                case PubTopics.StatusInteractive:
                    await GetStatusResponse(e);
                    break;

                case PubTopics.SetValue:
                    await SetValueResponse(e);
                    break;

                case PubTopics.GetGroups:
                    await GetGroupsResponse(e);
                    break;

                case PubTopics.GetVariables:
                    await GetVariablesResponse(e);
                    break;

                case PubTopics.GetVariableProperties:
                    await GetVariablePropertiesResponse(e);
                    break;

                case PubTopics.GetValueByAddress:
                    await GetValueByAddressResponse(e);
                    break;
            }
        }

        /// <summary>
        /// Lists the child groups of the group named by a path array. For each child it tells
        /// whether that child has subgroups and, if asked, includes the child's variables. The
        /// answer is written into the request and sent back in the same message.
        /// </summary>
        private async System.Threading.Tasks.Task GetGroupsResponse(RouterMessage message)
        {
            // Stays NO_ERRORS on every successful path; only the fall-through branches below set a
            // real code, and those reach the shared error tail at the end.
            ZENBERA.Errors.DaError error = new(ZENBERA.Errors.ErrorCodes.NO_ERRORS);

            GetGroupsRequest request = MQMessage.GetEntity<GetGroupsRequest>(message, GetGroupsRequest.SharedKnownTypes);
            if (request != null && request.Request != null)
            {
                // An empty path means "start above the root": the answer is the single root entry
                // rather than its children.
                if (request.Request.Length == 0)
                {
                    // For a root named Root with two subgroups this yields Groups = ["Root"] and
                    // HasGroups = [true].
                    request.Groups = new string[] { Structure.Name };
                    request.HasGroups = new bool[1];
                    request.HasGroups[0] = Structure.Groups.Count > 0;
                    if (request.ResponseWithVariables)
                    {
                        // Jagged array with one row per listed group, here the single root row
                        // holding the root's own items.
                        request.Variables = new DAItem[1][];
                        request.Variables[0] = Structure.Items.ToArray();
                    }

                    MQMessage messageResponse = await MQMessage.GetMessageAsync(PubTopics.GetGroups, request);
                    if (messageResponse != null)
                    {
                        message.Body = messageResponse.Body;
                        _logger.LogTrace("GetGroupsResponse(): Ответ {@Request}", request);
                    }
                    RouterComponent.Response(message);
                    return;
                }
                else
                {
                    // Segment 0 must name the root itself, so ["Root","Pumps"] asks for the
                    // children of Pumps, while ["Pumps"] is rejected.
                    if (request.Request[0].Equals(Structure.Name))
                    {
                        DAServerGroup group = Structure;
                        // Walks from index 1 because index 0 is the root; every remaining segment,
                        // including the last, must be a group.
                        for (int i = 1; i < request.Request.Length; i++)
                        {
                            // GroupsDictionary acts as a lookup cache filled on demand, so
                            // repeated paths skip the linear scan below.
                            if (group.GroupsDictionary.ContainsKey(request.Request[i]))
                            {
                                group = group.GroupsDictionary[request.Request[i]];
                            }
                            else
                            {
                                // Fallback linear scan by name; OfType keeps only DAServerGroup
                                // children, so a child of another type can never match.
                                DAServerGroup childGroup = group.Groups.OfType<DAServerGroup>().FirstOrDefault(e => e.Name.Equals(request.Request[i]));
                                if (childGroup == null)
                                {
                                    group = null;
                                    error = new(ZENBERA.Errors.ErrorCodes.INDEK_OUT_OF_RANGE__GROUPS);
                                    _logger.LogError("GetGroupsResponse(): Ошибка в запросе {0}. Отсутствует группа {1}", request.Request, request.Request[i]);
                                    break;
                                }
                                else
                                {
                                    // The key was just found absent, and the found group is cached
                                    // so the next request for this path segment takes the
                                    // dictionary branch.
                                    group.GroupsDictionary.Add(request.Request[i], childGroup);
                                    group = childGroup;
                                }
                            }
                        }
                        // Item is null only when the loop broke on a missing segment; that case
                        // leaves the INDEK_OUT_OF_RANGE__GROUPS error set and falls to the tail.
                        if (group != null)
                        {
                            // Children of Pumps named A (with subgroups) and B (without) give
                            // Groups = ["A","B"] and HasGroups = [true,false].
                            request.Groups = group.Groups.Select(e => e.Name).ToArray();
                            request.HasGroups = new bool[group.Groups.Count];
                            if (request.ResponseWithVariables)
                            {
                                request.Variables = new DAItem[group.Groups.Count][];
                            }
                            // Groups, HasGroups and Variables are parallel arrays indexed by child
                            // position, so they must be filled in the same order as Groups.
                            for (int i = 0; i < group.Groups.Count; i++)
                            {
                                request.HasGroups[i] = group.Groups[i].Groups.Count > 0;
                                if (request.ResponseWithVariables)
                                {
                                    request.Variables[i] = group.Groups[i].Items.ToArray();
                                }
                            }

                            MQMessage messageResponse = await MQMessage.GetMessageAsync(PubTopics.GetGroups, request);
                            if (messageResponse != null)
                            {
                                message.Body = messageResponse.Body;
                                _logger.LogTrace("GetGroupsResponse(): Ответ {@Request}", request);
                            }
                            RouterComponent.Response(message);
                            return;
                        }
                    }
                    else
                    {
                        error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__GROUPS);
                        _logger.LogError("GetGroupsResponse(): Ошибка в запросе {0}. Отсутствует группа {1}", request.Request, request.Request[0]);
                    }
                }
            }
            else
            {
                error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__GROUPS);
                _logger.LogError("GetGroupsResponse(): Ошибка в запросе {0}", request?.Request);
            }

            // Shared error tail: it is reached only by rejected requests, because every success
            // branch responds and returns early.
            if (error.Code != ZENBERA.Errors.ErrorCodes.NO_ERRORS)
            {
                MQMessage messageError = await MQMessage.GetMessageAsync(PubTopics.Error, error);
                if (messageError != null)
                {
                    // The topic is switched so the client can tell an error from a normal reply.
                    // If the error cannot be serialized, the message goes back with its original
                    // topic and body.
                    message.PublicTopic = PubTopics.Error;
                    message.Body = messageError.Body;
                }
            }

            RouterComponent.Response(message);

            return;
        }

        /// <summary>
        /// Same path walk as GetGroupsResponse, but answers with the names of the variables held
        /// directly in the target group.
        /// </summary>
        private async System.Threading.Tasks.Task GetVariablesResponse(RouterMessage message)
        {
            ZENBERA.Errors.DaError error = new(ZENBERA.Errors.ErrorCodes.NO_ERRORS);

            GetVariablesRequest request = MQMessage.GetEntity<GetVariablesRequest>(message);
            if (request != null && request.Request != null)
            {
                if (request.Request.Length == 0)
                {
                    // An empty path lists the root's own variable names.
                    request.Response = Structure.Items.Select(e => e.Name).ToArray();

                    MQMessage messageResponse = await MQMessage.GetMessageAsync(PubTopics.GetVariables, (object)request);
                    if (messageResponse != null)
                    {
                        message.Body = messageResponse.Body;
                        _logger.LogTrace("GetVariablesResponse(): Ответ {@Request}", request);
                    }
                    RouterComponent.Response(message);
                    return;
                }
                else
                {
                    if (request.Request[0].Equals(Structure.Name))
                    {
                        DAServerGroup group = Structure;
                        // Every segment after the root is treated as a group; the variables are
                        // those of the last group reached.
                        for (int i = 1; i < request.Request.Length; i++)
                        {
                            if (group.GroupsDictionary.ContainsKey(request.Request[i]))
                            {
                                group = group.GroupsDictionary[request.Request[i]];
                            }
                            else
                            {
                                DAServerGroup childGroup = group.Groups.OfType<DAServerGroup>().FirstOrDefault(e => e.Name.Equals(request.Request[i]));
                                if (childGroup == null)
                                {
                                    group = null;
                                    error = new(ZENBERA.Errors.ErrorCodes.INDEK_OUT_OF_RANGE__GROUPS);
                                    _logger.LogError("GetVariablesResponse(): Ошибка в запросе {0}. Отсутствует группа {1}", request.Request, request.Request[i]);
                                    break;
                                }
                                else
                                {
                                    group.GroupsDictionary.Add(request.Request[i], childGroup);
                                    group = childGroup;
                                }
                            }
                        }
                        if (group != null)
                        {
                            // Only names are returned; values and properties come from the other
                            // handlers.
                            request.Response = group.Items.Select(e => e.Name).ToArray();

                            MQMessage messageResponse = await MQMessage.GetMessageAsync(PubTopics.GetVariables, (object)request);
                            if (messageResponse != null)
                            {
                                message.Body = messageResponse.Body;
                                _logger.LogTrace("GetVariablesResponse(): Ответ {@Request}", request);
                            }
                            RouterComponent.Response(message);
                            return;
                        }
                    }
                    else
                    {
                        // A first segment that does not match the root uses a variables-specific
                        // format error, while a missing deeper group uses the groups index error
                        // set in the loop.
                        error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VARIABLES);
                        _logger.LogError("GetVariablesResponse(): Ошибка в запросе {0}. Отсутствует группа {1}", request.Request, request.Request[0]);
                    }
                }
            }
            else
            {
                error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VARIABLES);
                _logger.LogError("GetVariablesResponse(): Ошибка в запросе {0}", request?.Request);
            }

            if (error.Code != ZENBERA.Errors.ErrorCodes.NO_ERRORS)
            {
                MQMessage messageError = await MQMessage.GetMessageAsync(PubTopics.Error, error);
                if (messageError != null)
                {
                    message.PublicTopic = PubTopics.Error;
                    message.Body = messageError.Body;
                }
            }

            RouterComponent.Response(message);

            return;
        }

        /// <summary>
        /// Resolves a path whose last segment is a variable name and returns that variable's DAItem
        /// as the response. For example, ["Root","Pumps","P1"] walks to group Pumps and then looks
        /// up item P1 there.
        /// </summary>
        private async System.Threading.Tasks.Task GetVariablePropertiesResponse(RouterMessage message)
        {
            ZENBERA.Errors.DaError error = new(ZENBERA.Errors.ErrorCodes.NO_ERRORS);

            GetVariablePropertiesRequest request = MQMessage.GetEntity<GetVariablePropertiesRequest>(message, GetVariablePropertiesRequest.SharedKnownTypes);
            if (request != null && request.Request != null)
            {
                // At least two segments are required, the root and a variable, so ["Root"] alone
                // is rejected as a format error.
                if (request.Request.Length > 1)
                {
                    if (request.Request[0].Equals(Structure.Name))
                    {
                        DAServerGroup group = Structure;
                        // Stops before the last segment, which names the variable rather than a
                        // group; with two segments the loop never runs and the variable is looked
                        // up in the root.
                        for (int i = 1; i < request.Request.Length - 1; i++)
                        {
                            if (group.GroupsDictionary.ContainsKey(request.Request[i]))
                            {
                                group = group.GroupsDictionary[request.Request[i]];
                            }
                            else
                            {
                                DAServerGroup childGroup = group.Groups.OfType<DAServerGroup>().FirstOrDefault(e => e.Name.Equals(request.Request[i]));
                                if (childGroup == null)
                                {
                                    group = null;
                                    error = new(ZENBERA.Errors.ErrorCodes.INDEK_OUT_OF_RANGE__GROUPS);
                                    _logger.LogError("GetVariablePropertiesResponse(): Ошибка в запросе {0}. Отсутствует группа {1}", request.Request, request.Request[i]);
                                    break;
                                }
                                else
                                {
                                    group.GroupsDictionary.Add(request.Request[i], childGroup);
                                    group = childGroup;
                                }
                            }
                        }
                        if (group != null)
                        {
                            string requestVariableName = request.Request[request.Request.Length - 1];

                            // Variables are found by a linear scan on Name with no cache, and the
                            // first match wins.
                            DAItem itemVariable = group.Items.FirstOrDefault(e => e.Name.Equals(requestVariableName));
                            if (itemVariable != null)
                            {
                                // The DAItem object itself becomes the response and is serialized
                                // with all of its properties.
                                request.Response = itemVariable;

                                MQMessage messageResponse = await MQMessage.GetMessageAsync(PubTopics.GetVariableProperties, request);
                                if (messageResponse != null)
                                {
                                    message.Body = messageResponse.Body;
                                    _logger.LogTrace("GetVariablePropertiesResponse(): Ответ {@Request}", request);
                                }
                                RouterComponent.Response(message);
                                return;
                            }
                            else
                            {
                                // A missing variable in an existing group gets its own error code,
                                // distinct from a missing group.
                                error = new(ZENBERA.Errors.ErrorCodes.INDEK_OUT_OF_RANGE__VARIABLE);
                                _logger.LogError("GetVariablePropertiesResponse(): Ошибка в запросе {0}. Отсутствует переменная {1}", request.Request, requestVariableName);
                            }
                        }
                    }
                    else
                    {
                        error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VARIABLE_PROPERTIES);
                        _logger.LogError("GetVariablePropertiesResponse(): Ошибка в запросе {0}. Отсутствует группа {1}", request.Request, request.Request[0]);
                    }
                }
                else
                {
                    error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VARIABLE_PROPERTIES);
                    _logger.LogError("GetVariablePropertiesResponse(): Ошибка в запросе {0}", request.Request);
                }
            }
            else
            {
                error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VARIABLE_PROPERTIES);
                _logger.LogError("GetVariablePropertiesResponse(): Ошибка в запросе {0}", request?.Request);
            }

            if (error.Code != ZENBERA.Errors.ErrorCodes.NO_ERRORS)
            {
                MQMessage messageError = await MQMessage.GetMessageAsync(PubTopics.Error, error);
                if (messageError != null)
                {
                    message.PublicTopic = PubTopics.Error;
                    message.Body = messageError.Body;
                }
            }

            RouterComponent.Response(message);

            return;
        }

        /// <summary>
        /// Reads current values by numeric variable id through DAItem.GetVariable, which looks up
        /// the whole set of registered variables without walking any path.
        /// </summary>
        private async System.Threading.Tasks.Task GetValueResponse(RouterMessage message)
        {
            ZENBERA.Errors.DaError error = new(ZENBERA.Errors.ErrorCodes.NO_ERRORS);

            GetValueRequest request = MQMessage.GetEntity<GetValueRequest>(message, GetValueRequest.SharedKnownTypes);
            if (request != null && request.Request != null)
            {
                if (request.Request.Length != 0)
                {
                    // The response array has the same length as the request and is index-aligned
                    // with it.
                    request.Response = new Shared.Data.SimpleValue[request.Request.Length];

                    for (int i = 0; i < request.Request.Length; i++)
                    {
                        uint id = request.Request[i];
                        DAItem daVariable = DAItem.GetVariable(id);
                        // An unknown id leaves a null at its index and is only logged, so [5,9]
                        // with 9 unknown answers [value of 5, null] and still counts as a success.
                        if (daVariable != null)
                        {
                            request.Response[i] = daVariable.ToSimple();
                        }
                        else
                        {
                            _logger.LogError("GetValueResponse(): Отсутствует переменная c Id = {0}", id);
                        }
                    }
                    // The ids are cleared before serializing, so the reply carries only the value
                    // array; clients must match by position.
                    request.Request = null;

                    MQMessage messageResponse = await MQMessage.GetMessageAsync(PubTopics.GetValue, request);
                    if (messageResponse != null)
                    {
                        message.Body = messageResponse.Body;
                    }
                    RouterComponent.Response(message);
                    return;
                }
                else
                {
                    // An empty id array is a format error, while a null request or null array gets
                    // the same code through the outer branch.
                    error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VALUE);
                    _logger.LogError("GetValueResponse(): Пустой запрос");
                }
            }
            else
            {
                error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VALUE);
                _logger.LogError("GetValueResponse(): Ошибка в запросе");
            }

            if (error.Code != ZENBERA.Errors.ErrorCodes.NO_ERRORS)
            {
                MQMessage messageError = await MQMessage.GetMessageAsync(PubTopics.Error, error);
                if (messageError != null)
                {
                    message.PublicTopic = PubTopics.Error;
                    message.Body = messageError.Body;
                }
            }

            RouterComponent.Response(message);

            return;
        }

        /// <summary>
        /// Reads values by dotted addresses instead of ids. Each address is resolved on its own,
        /// and unresolved entries are left null at their index.
        /// </summary>
        private async System.Threading.Tasks.Task GetValueByAddressResponse(RouterMessage message)
        {
            ZENBERA.Errors.DaError error = new(ZENBERA.Errors.ErrorCodes.NO_ERRORS);

            GetValueByAddressRequest request = MQMessage.GetEntity<GetValueByAddressRequest>(message, GetValueByAddressRequest.SharedKnownTypes);
            if (request != null && request.Request != null)
            {
                if (request.Request.Length != 0)
                {
                    request.Response = new Shared.Data.SimpleValueWithTypeCode[request.Request.Length];

                    for (int i = 0; i < request.Request.Length; i++)
                    {
                        // An address such as Root.Pumps.P1.Speed splits into root Root, groups
                        // Pumps and P1, and variable Speed.
                        string[] sourceSplit = request.Request[i]?.Split('.') ?? System.Array.Empty<string>();
                        // An address with no dot has no variable part and is skipped for this
                        // entry only.
                        if (sourceSplit.Length > 1)
                        {
                            if (sourceSplit[0].Equals(Structure.Name))
                            {
                                DAServerGroup group = Structure;
                                // Walks the middle segments as groups; for Root.Speed the loop
                                // does not run and Speed is looked up in the root.
                                for (int j = 1; j < sourceSplit.Length - 1; j++)
                                {
                                    if (group.GroupsDictionary.ContainsKey(sourceSplit[j]))
                                    {
                                        group = group.GroupsDictionary[sourceSplit[j]];
                                    }
                                    else
                                    {
                                        DAServerGroup childGroup = group.Groups.OfType<DAServerGroup>().FirstOrDefault(e => e.Name.Equals(sourceSplit[j]));
                                        if (childGroup == null)
                                        {
                                            group = null;
                                            _logger.LogError("GetValueByAddressResponse(): Ошибка в запросе {0}. Отсутствует группа {1}", sourceSplit, sourceSplit[j]);
                                            break;
                                        }
                                        else
                                        {
                                            group.GroupsDictionary.Add(sourceSplit[j], childGroup);
                                            group = childGroup;
                                        }
                                    }
                                }
                                // A missing group has already been logged inside the loop; the
                                // entry stays null and the next address is processed.
                                if (group != null)
                                {
                                    string requestVariableName = sourceSplit[sourceSplit.Length - 1];

                                    DAItem itemVariable = group.Items.FirstOrDefault(e => e.Name.Equals(requestVariableName));
                                    if (itemVariable != null)
                                    {
                                        // Unlike GetValueResponse, each entry also carries its
                                        // type code, since the client addressed it by name and has
                                        // no id to go by.
                                        request.Response[i] = itemVariable.ToSimpleWithTypeCode();
                                    }
                                    else
                                    {
                                        _logger.LogError("GetValueByAddressResponse(): Ошибка в запросе {0}. Отсутствует переменная {1}", sourceSplit, requestVariableName);
                                    }
                                }
                            }
                            else
                            {
                                _logger.LogError("GetValueByAddressResponse(): Ошибка в запросе {0}. Отсутствует группа {1}", sourceSplit, sourceSplit[0]);
                            }
                        }
                        else
                        {
                            _logger.LogError("GetValueByAddressResponse(): Ошибка в запросе {0}", sourceSplit);
                        }
                    }

                    // Failures of single addresses never set error, so the whole response goes out
                    // on the normal topic with null gaps.
                    MQMessage messageResponse = await MQMessage.GetMessageAsync(PubTopics.GetValueByAddress, request);
                    if (messageResponse != null)
                    {
                        message.Body = messageResponse.Body;
                    }
                    RouterComponent.Response(message);
                    return;
                }
                else
                {
                    error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VALUE);
                    _logger.LogError("GetValueByAddressResponse(): Пустой запрос");
                }
            }
            else
            {
                error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VALUE);
                _logger.LogError("GetValueByAddressResponse(): Ошибка в запросе");
            }

            if (error.Code != ZENBERA.Errors.ErrorCodes.NO_ERRORS)
            {
                MQMessage messageError = await MQMessage.GetMessageAsync(PubTopics.Error, error);
                if (messageError != null)
                {
                    message.PublicTopic = PubTopics.Error;
                    message.Body = messageError.Body;
                }
            }

            RouterComponent.Response(message);

            return;
        }

        /// <summary>
        /// Writes values by id. On success nothing is added to the message, so it goes back with
        /// the body it arrived with as the acknowledgement.
        /// </summary>
        private async System.Threading.Tasks.Task SetValueResponse(RouterMessage message)
        {
            ZENBERA.Errors.DaError error = new(ZENBERA.Errors.ErrorCodes.NO_ERRORS);

            SetValueRequest request = MQMessage.GetEntity<SetValueRequest>(message, SetValueRequest.SharedKnownTypes);
            if (request != null && request.Request != null)
            {
                // Each entry is handled on its own: a null entry, unknown id or failed conversion
                // is logged and skipped, and the rest are still applied.
                if (request.Request.Length != 0)
                {
                    for (int i = 0; i < request.Request.Length; i++)
                    {
                        Shared.Data.SimpleValue item = request.Request[i];
                        if (item != null)
                        {
                            DAItem daVariable = DAItem.GetVariable(item.Id);
                            if (daVariable != null)
                            {
                                // A conversion failure from SetValueRequest is caught per entry
                                // and logged only at trace level. The client still gets the
                                // unchanged acknowledgement.
                                try
                                {
                                    /// Преобразование значения
                                    daVariable.SetValueRequest(item);
                                    _logger.LogTrace("SetValue(): {Source}, {Value}", daVariable.Value.Source, item.Value);
                                }
                                catch (System.Exception ex)
                                {
                                    _logger.LogTrace("SetValue(): {Source}, {Value}. Ошибка преобразования {Message}", daVariable.Value.Source, item.Value, ex.Message);
                                }
                            }
                            else
                            {
                                _logger.LogError("SetValueResponse(): Отсутствует переменная с Id = {0}", item);
                            }
                        }
                        else
                        {
                            _logger.LogError("SetValueResponse(): Ошибка в запросе");
                        }
                    }
                }
                else
                {
                    // Only an empty or missing array produces an error reply; per-entry failures
                    // never do.
                    error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VALUE_PARAMETERS);
                    _logger.LogError("SetValueResponse(): Пустой запрос");
                }
            }
            else
            {
                error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__VALUE_PARAMETERS);
                _logger.LogError("SetValueResponse(): Ошибка в запросе");
            }

            if (error.Code != ZENBERA.Errors.ErrorCodes.NO_ERRORS)
            {
                MQMessage messageError = await MQMessage.GetMessageAsync(PubTopics.Error, error);
                if (messageError != null)
                {
                    message.PublicTopic = PubTopics.Error;
                    message.Body = messageError.Body;
                }
            }

            RouterComponent.Response(message);

            return;
        }

        /// <summary>
        /// Reports the router's accepted client count and running state, filled into the request
        /// itself.
        /// </summary>
        private async System.Threading.Tasks.Task GetStatusResponse(RouterMessage message)
        {
            ZENBERA.Errors.DaError error = new(ZENBERA.Errors.ErrorCodes.NO_ERRORS);

            GetStatusRequest request = MQMessage.GetEntity<GetStatusRequest>(message);
            // Only the request object must deserialize; GetStatusRequest carries no path or id
            // array to check.
            if (request != null)
            {
                request.AcceptedClientsNumber = RouterComponent.AcceptedClientsNumber;
                // Read through IsRun, so a stopped router reports false while RouterComponent is
                // still assigned.
                request.IsRun = IsRun;

                MQMessage messageResponse = await MQMessage.GetMessageAsync(PubTopics.GetStatus, (object)request);
                if (messageResponse != null)
                {
                    message.Body = messageResponse.Body;
                }
                RouterComponent.Response(message);
                return;
            }
            else
            {
                error = new(ZENBERA.Errors.ErrorCodes.INVALID_REQUEST_FORMAT__STATUS_INFO);
                _logger.LogError("GetStatusResponse(): Ошибка в запросе");
            }

            if (error.Code != ZENBERA.Errors.ErrorCodes.NO_ERRORS)
            {
                MQMessage messageError = await MQMessage.GetMessageAsync(PubTopics.Error, error);
                if (messageError != null)
                {
                    message.PublicTopic = PubTopics.Error;
                    message.Body = messageError.Body;
                }
            }

            RouterComponent.Response(message);

            return;
        }


        private void Router_ErrorThrowed(object sender, MQError e)
        {
            _logger.LogError("Router: {Message}", e.ToString());
        }

        private void Router_InfoThrowed(object sender, MQInfo e)
        {
            _logger.LogInformation("Router: {Message}", e.ToString());
        }

        /// <summary>
        /// Returns as soon as the async handler reaches its first await; the handler does the reply
        /// itself.
        /// </summary>
        private void Router_MessageReceived(object sender, RouterMessage e)
        {
            _logger.LogTrace("Router: Получено сообщение {0}", e.PublicTopic);

            RouterMessageHandlerAsync(e);
        }

        /// <summary>
        /// These forwarders stay attached across Stop, so a StopEvent raised while stopping still
        /// reaches StopEvent subscribers.
        /// </summary>
        private void AcceptedClientsNumberChangedHandler(object sender, System.EventArgs e)
        {
            AcceptedClientsNumberChanged?.Invoke(sender, e);
        }

        private void StopEventHandler(object sender, System.EventArgs e)
        {
            StopEvent?.Invoke(sender, e);
        }

        private void RunEventHandler(object sender, System.EventArgs e)
        {
            RunEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// Detaches the value-change handler from every variable in the cleared list, matching the
        /// attachment done in AddedVariableHandler.
        /// </summary>
        private void ClearListVariablesHandler(object sender, System.Collections.Generic.IEnumerable<Shared.Structure.DAItem> e)
        {
            foreach (DAItem item in e)
            {
                item.Value.ValueChanged -= VariableValueChangedHandlerAsync;
            }
        }

        /// <summary>
        /// Counterpart of AddedVariableHandler; both rely on e.Value being present.
        /// </summary>
        private void RemovedVariableHandler(object sender, DAItem e)
        {
            e.Value.ValueChanged -= VariableValueChangedHandlerAsync;
        }

        /// <summary>
        /// Every added variable's value object gets the trend handler, even before Run; publishing
        /// stays off until Run sets an enabled RabbitMq snapshot.
        /// </summary>
        private void AddedVariableHandler(object sender, DAItem e)
        {
            e.Value.ValueChanged += VariableValueChangedHandlerAsync;
        }

        /// <summary>
        /// The sender is the value object rather than the DAItem, which is why Source and the trend
        /// flags are read from it.
        /// </summary>
        private async void VariableValueChangedHandlerAsync(object sender, System.EventArgs e)
        {
            Shared.Data.DABaseValue variableValue = sender as Shared.Data.DABaseValue;
            // String-typed values are never published, and nothing is published while the broker
            // snapshot is null (before Run) or disabled.
            if (variableValue != null && variableValue.GetTypeCode() != System.TypeCode.String && RabbitMq != null && RabbitMq.IsEnabled && _trendsPublish != null)
            {
                // The two flags are independent; when both are set the same record is published
                // twice, first to current and then, after that completes, to archive.
                if (variableValue.IsEnabledRegistrationOfCurrentTrend)
                {
                    // Low and High are sent alongside the value as strings, and the type code lets
                    // the receiver parse all three back; Timestamp is the Ticks of the value's
                    // Time.
                    await _trendsPublish.PublishAsync(new ZENBERA.RabbitMQ.Trends.Contracts.TrendsVariableValue
                    {
                        Timestamp = variableValue.Time.Ticks,
                        Source = variableValue.Source,
                        Value = variableValue.GetValueStringRepresentation(),
                        Low = variableValue.GetLowStringRepresentation(),
                        High = variableValue.GetHighStringRepresentation(),
                        ValueTypeCode = variableValue.GetTypeCode()
                    }, "new-current-trend-variable-value");
                }

                if (variableValue.IsEnabledRegistrationOfArchiveTrend)
                {
                    await _trendsPublish.PublishAsync(new ZENBERA.RabbitMQ.Trends.Contracts.TrendsVariableValue
                    {
                        Timestamp = variableValue.Time.Ticks,
                        Source = variableValue.Source,
                        Value = variableValue.GetValueStringRepresentation(),
                        Low = variableValue.GetLowStringRepresentation(),
                        High = variableValue.GetHighStringRepresentation(),
                        ValueTypeCode = variableValue.GetTypeCode()
                    }, "new-archive-trend-variable-value");
                }
            }
        }
    }
}
