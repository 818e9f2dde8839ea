/*
 * Keeps variable bindings grouped by descriptor Id, both globally and per scan rate, and builds
 * cached arrays of Ids to request for each scan rate. AddVariable and RemoveVariable change the
 * global map first and touch the scan rate's map only if that change succeeded. A successful
 * change to a rate's map drops its cached array, so the next CreateRequest rebuilds it. Building a
 * request and AddVariable's per-rate step both run under _requestLock. Clear empties all three
 * maps.
 */
using ZENBERA.Shared.Requests;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DataAccess.CommonBinding;

namespace ZENBERA.Agent
{
    /// <summary>
    /// Содержит механизм для формирования запросов на получение значений переменных.
    /// </summary>
    public sealed class GetValueRequestManager
    {
        /// <summary>
        /// Global map of Id to its bindings across all scan rates; IsEmpty and GetVariables read
        /// it.
        /// </summary>
        private ConcurrentDictionary<uint, List<TagBinding>> _variablesById;
        /// <summary>
        /// Per scan rate, a map of the same shape; its keys become that rate's request.
        /// </summary>
        private ConcurrentDictionary<int, ConcurrentDictionary<uint, List<TagBinding>>> _variablesByScanRate;
        /// <summary>
        /// Cached Id arrays per scan rate, removed by AddVariable or RemoveVariable whenever they
        /// change that rate's map.
        /// </summary>
        private ConcurrentDictionary<int, uint[]> _requestsByScanRate;
        /// <summary>
        /// Serializes building a cached array with AddVariable's per-rate add and cache removal;
        /// RemoveVariable does not take it.
        /// </summary>
        private readonly object _requestLock = new object();
        
        /// <summary>
        /// Если равно true, то на данный момент список переменных пуст, иначе - false.
        /// </summary>
        public bool IsEmpty
        {
            get { return _variablesById.Count == 0; }
        }

        /// <summary>
        /// Создает экземпляр класса.
        /// </summary>
        public GetValueRequestManager()
        {
            _variablesById = new ConcurrentDictionary<uint, List<TagBinding>>();
            _variablesByScanRate = new ConcurrentDictionary<int, ConcurrentDictionary<uint, List<TagBinding>>>();
            _requestsByScanRate = new ConcurrentDictionary<int, uint[]>();
        }

        /// <summary>
        /// Создает запрос для получения значения переменных.
        /// </summary>
        /// <param name="scanRate">Частота опроса.</param>
        /// <returns>Запрос.</returns>
        public GetValueRequest CreateRequest(int scanRate)
        {
            if (_requestsByScanRate.ContainsKey(scanRate) == false)
            {
                if (_variablesByScanRate.ContainsKey(scanRate))
                {
                    ConcurrentDictionary<uint, List<TagBinding>> variablesById;
                    if (_variablesByScanRate.TryGetValue(scanRate, out variablesById))
                    {
                        lock (_requestLock)
                        {
                            // Each list is keyed by the Id of its bindings, so the first binding
                            // gives the key; for example, a rate map {5:[a,b], 9:[c]} yields the
                            // Ids 5 and 9 in enumeration order.
                            uint[] request = variablesById.Values.Select(bindings => bindings.First().Descriptor.Id).ToArray();

                            // TryAdd keeps an array that is already cached rather than replacing
                            // it.
                            _requestsByScanRate.TryAdd(scanRate, request);
                        }
                    }
                }
            }

            uint[] cachedRequest;
            // The request wraps the cached array itself, so every request for this rate shares one
            // array instance.
            if (_requestsByScanRate.ContainsKey(scanRate) && _requestsByScanRate.TryGetValue(scanRate, out cachedRequest))
            {
                return new GetValueRequest()
                {
                    Request = cachedRequest
                };
            }

            // Reached when no map exists for this scan rate; a rate map with no entries instead
            // yields an empty array.
            return null;
        }

        /// <summary>
        /// Добавляет переменную в список.
        /// </summary>
        /// <param name="scanRate">Частота опроса.</param>
        /// <param name="variable">Переменная.</param>
        public void AddVariable(int scanRate, TagBinding variable)
        {
            // If the binding is null or already stored under its Id, nothing else changes, so
            // adding the same binding again under another scan rate does not register it for that
            // rate.
            if (AddVariableHelper(variable, _variablesById))
            {
                if (_variablesByScanRate.ContainsKey(scanRate) == false)
                {
                    var variablesById = new ConcurrentDictionary<uint, List<TagBinding>>();
                    // TryAdd lets another thread win the race to create the map; the winner's map
                    // is fetched below.
                    _variablesByScanRate.TryAdd(scanRate, variablesById);
                }

                lock (_requestLock)
                {
                ConcurrentDictionary<uint, List<TagBinding>> variablesById;
                if (_variablesByScanRate.ContainsKey(scanRate) && 
                    _variablesByScanRate.TryGetValue(scanRate, out variablesById) && 
                    AddVariableHelper(variable, variablesById))
                {
                    // Dropping the cached array makes the next CreateRequest include the new Id.
                    if (_requestsByScanRate.ContainsKey(scanRate))
                    {
                        uint[] request;
                        _requestsByScanRate.TryRemove(scanRate, out request);
                    }
                }
                }
            }
        }

        private bool AddVariableHelper(TagBinding variable, ConcurrentDictionary<uint, List<TagBinding>> variablesById)
        {
            if (variable != null)
            {

                if (variablesById.ContainsKey(variable.Descriptor.Id) == false)
                {
                    // If another thread adds a list first, TryAdd fails and that list is used.
                    variablesById.TryAdd(variable.Descriptor.Id, new List<TagBinding>());
                }

                List<TagBinding> bindings = null;
                if (variablesById.TryGetValue(variable.Descriptor.Id, out bindings))
                {
                    // Locks the list itself. RemoveVariableHelper can take this list out of the
                    // map between the fetch and the lock, so the check below compares references
                    // and retries with the current list.
                    lock (bindings)
                    {
                        List<TagBinding> current;
                        if (variablesById.TryGetValue(variable.Descriptor.Id, out current) == false || current != bindings)
                        {
                            return AddVariableHelper(variable, variablesById);
                        }
                        // A binding already in the list makes the call return false.
                        if (bindings.Contains(variable) == false)
                        {
                            bindings.Add(variable);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Удаляет переменную из списка.
        /// </summary>
        /// <param name="scanRate">Частота опроса.</param>
        /// <param name="variable">Переменная.</param>
        public void RemoveVariable(int scanRate, TagBinding variable)
        {
            // Mirrors AddVariable: first the global map, then the rate's map, then the cached
            // array is dropped so the next request omits the Id.
            if (RemoveVariableHelper(variable, _variablesById))
            {
                ConcurrentDictionary<uint, List<TagBinding>> variablesById;
                if (_variablesByScanRate.ContainsKey(scanRate) && 
                    _variablesByScanRate.TryGetValue(scanRate, out variablesById) &&
                    RemoveVariableHelper(variable, variablesById))
                {
                    if (_requestsByScanRate.ContainsKey(scanRate))
                    {
                        uint[] request;
                        _requestsByScanRate.TryRemove(scanRate, out request);
                    }
                }
            }
        }

        private bool RemoveVariableHelper(TagBinding variable, ConcurrentDictionary<uint, List<TagBinding>> variablesById)
        {
            if (variable != null && variablesById.ContainsKey(variable.Descriptor.Id))
            {
                List<TagBinding> bindings = null;
                if (variablesById.TryGetValue(variable.Descriptor.Id, out bindings))
                {
                    lock (bindings)
                    {
                        if (bindings.Contains(variable))
                        {
                            // When the last binding goes, the whole list leaves the map rather
                            // than staying empty. A thread holding this list then sees the
                            // reference check in AddVariableHelper fail.
                            if (bindings.Count <= 1)
                            {
                                List<TagBinding> bindings2;
                                variablesById.TryRemove(variable.Descriptor.Id, out bindings2);
                            }
                            else
                            {
                                bindings.Remove(variable);
                            }
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Возвращает привязки переменных с указанным идентификатором.
        /// </summary>
        /// <param name="id">Идентификатор переменной.</param>
        /// <returns>Список привязок или null, если переменная не найдена.</returns>
        public List<TagBinding> GetVariables(uint id)
        {
            List<TagBinding> result = null;
            // Returns the stored list, not a copy; the helpers change it while holding a lock on
            // it.
            if(_variablesById.ContainsKey(id))
            {
                _variablesById.TryGetValue(id, out result);
            }
            return result;
        }

        /// <summary>
        /// Удаляет все чтения в запросе.
        /// </summary>
        public void Clear()
        {
            // The three clears run one after another, not as a single atomic step.
            _variablesById.Clear();
            _variablesByScanRate.Clear();
            _requestsByScanRate.Clear();
        }
    }
}
