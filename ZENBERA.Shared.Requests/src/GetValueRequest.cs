/*
 * Defines reads by address string and by numeric id, each with its own static binder, plus a
 * manager that tracks subscribed items per scan rate. AddVariable and RemoveVariable keep a global
 * id index and a per-rate index in step. Each of them drops that rate's cached id array whenever
 * the rate's index changes. CreateRequest rebuilds the array lazily on its next call, and
 * GetVariables maps an id back to its items.
 */
using ZENBERA.Shared.Data;
using ZENBERA.Shared.KnownTypesBinder;
using ZENBERA.Shared.Structure;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZENBERA.Shared.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class GetValueByAddressRequest : IDaSerializationBinder
    {
        [JsonProperty]
        public string[] Request { get; set; }

        [JsonProperty]
        public SimpleValueWithTypeCode[] Response { get; set; }

        /// <summary>
        /// Each request class owns a separate static binder instance, and KnownTypes hands that
        /// same instance to every object of the class.
        /// </summary>
        public static JsonKnownTypesBinder SharedKnownTypes { get; } = new JsonKnownTypesBinder();
        public JsonKnownTypesBinder KnownTypes
        {
            get => SharedKnownTypes;
        }


        static GetValueByAddressRequest()
        {
            SharedKnownTypes.AddType(typeof(GetValueByAddressRequest));
            SharedKnownTypes.AddType(typeof(SimpleValueWithTypeCode));
        }
    }


    [JsonObject(MemberSerialization.OptIn)]
    public sealed class GetValueRequest : IDaSerializationBinder
    {
        [JsonProperty]
        public uint[] Request { get; set; }

        [JsonProperty]
        public SimpleValue[] Response { get; set; }

        public static JsonKnownTypesBinder SharedKnownTypes { get; } = new JsonKnownTypesBinder();
        public JsonKnownTypesBinder KnownTypes
        {
            get => SharedKnownTypes;
        }


        static GetValueRequest()
        {
            SharedKnownTypes.AddType(typeof(GetValueRequest));
            SharedKnownTypes.AddType(typeof(SimpleValue));
        }
    }


    public sealed class GetValueRequestManager
    {
        /// <summary>
        /// Global index from item id to every subscribed item with that id, across all scan rates.
        /// </summary>
        ConcurrentDictionary<uint, List<DAItem>> _variablesById;
        /// <summary>
        /// Maps each scan rate to its own id index; a rate's entry stays after its last item is
        /// removed.
        /// </summary>
        ConcurrentDictionary<int, ConcurrentDictionary<uint, List<DAItem>>> _variablesByScanRate;
        /// <summary>
        /// Cached id arrays per scan rate, dropped on every change to that rate and rebuilt by
        /// CreateRequest.
        /// </summary>
        ConcurrentDictionary<int, uint[]> _requestsByScanRate;


        public GetValueRequestManager()
        {
            _variablesById = new ConcurrentDictionary<uint, List<DAItem>>();
            _variablesByScanRate = new ConcurrentDictionary<int, ConcurrentDictionary<uint, List<DAItem>>>();
            _requestsByScanRate = new ConcurrentDictionary<int, uint[]>();
        }

        /// <summary>
        /// Returns null only when nothing was ever added at this rate. Example: after one item with
        /// id 7 is added at rate 1000, the call caches and returns [7]. After that item is removed
        /// the empty rate entry remains, so the next call returns an empty array, not null.
        /// </summary>
        public GetValueRequest CreateRequest(int scanRate)
        {
            if (!_requestsByScanRate.ContainsKey(scanRate))
            {
                if (_variablesByScanRate.ContainsKey(scanRate))
                {
                    if (_variablesByScanRate.TryGetValue(scanRate, out var variables))
                    {
                        // Every list under a key holds items with that key's id, so the first
                        // item's Id is the key itself. The order follows dictionary enumeration
                        // and is not sorted.
                        lock (_requestsByScanRate)
                        {
                            uint[] request = variables.Values.Select(e => e.First().Id).ToArray();
                            _requestsByScanRate.TryAdd(scanRate, request);
                        }
                    }
                }
            }

            if (_requestsByScanRate.ContainsKey(scanRate))
            {
                if (_requestsByScanRate.TryGetValue(scanRate, out var request))
                {
                    return new GetValueRequest
                    {
                        Request = request,
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// The item enters the per-rate index only if it was new to the global index. An item
        /// already subscribed under one rate is therefore not added under a second rate, and a null
        /// item changes nothing.
        /// </summary>
        public void AddVariable(int scanRate, DAItem variable)
        {
            if (AddVariableHelper(variable, _variablesById))
            {
                if (!_variablesByScanRate.ContainsKey(scanRate))
                {
                    var variableById = new ConcurrentDictionary<uint, List<DAItem>>();
                    _variablesByScanRate.TryAdd(scanRate, variableById);
                }

                if (_variablesByScanRate.ContainsKey(scanRate))
                {
                    if (_variablesByScanRate.TryGetValue(scanRate, out var variablesById))
                    {
                        if (AddVariableHelper(variable, variablesById))
                        {
                            lock (_requestsByScanRate)
                            {
                                if (_requestsByScanRate.ContainsKey(scanRate))
                                {
                                    _requestsByScanRate.TryRemove(scanRate, out var requests);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the item was not yet in the list for its id; duplicates are found
        /// with List.Contains, so by the item's equality.
        /// </summary>
        bool AddVariableHelper(DAItem variable, ConcurrentDictionary<uint, List<DAItem>> variablesById)
        {
            if (variable != null)
            {
                if (!variablesById.ContainsKey(variable.Id))
                {
                    variablesById.TryAdd(variable.Id, new List<DAItem>());
                }

                List<DAItem> variables = null;
                if (variablesById.TryGetValue(variable.Id, out variables))
                {
                    // The lists are plain List instances, so the membership check and the add
                    // happen together under a lock on the list.
                    lock (variables)
                    {
                        if (!variablesById.TryGetValue(variable.Id, out var current) || current != variables)
                        {
                            return AddVariableHelper(variable, variablesById);
                        }
                        if (!variables.Contains(variable))
                        {
                            variables.Add(variable);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors AddVariable: the per-rate index is touched only when the global removal
        /// succeeded, and the rate's cache is dropped when the item left that rate.
        /// </summary>
        public void RemoveVariable(int scanRate, DAItem variable)
        {
            if (RemoveVariableHelper(variable, _variablesById))
            {
                if (_variablesByScanRate.ContainsKey(scanRate))
                {
                    if (_variablesByScanRate.TryGetValue(scanRate, out var variablesById))
                    {
                        if (RemoveVariableHelper(variable, variablesById))
                        {
                            lock (_requestsByScanRate)
                            {
                                if (_requestsByScanRate.ContainsKey(scanRate))
                                {
                                    _requestsByScanRate.TryRemove(scanRate, out var requests);
                                }
                            }
                        }
                    }
                }
            }
        }

        bool RemoveVariableHelper(DAItem variable, ConcurrentDictionary<uint, List<DAItem>> variablesById)
        {
            if (variable != null)
            {
                if (variablesById.ContainsKey(variable.Id))
                {
                    List<DAItem> variables = null;
                    if (variablesById.TryGetValue(variable.Id, out variables))
                    {
                        lock (variables)
                        {
                            if (variables.Contains(variable))
                            {
                                // Removing the last item drops the whole id key rather than
                                // leaving an empty list, so CreateRequest's First() never meets an
                                // empty list.
                                if (variables.Count <= 1)
                                {
                                    variablesById.TryRemove(variable.Id, out var removedItems);
                                }
                                else
                                {
                                    variables.Remove(variable);
                                }
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the shared list held in the global index, not a copy, or null when the id is
        /// unknown.
        /// </summary>
        public List<DAItem> GetVariables(uint id)
        {
            List<DAItem> variables = null;

            if (_variablesById.ContainsKey(id))
            {
                _variablesById.TryGetValue(id, out variables);
            }

            return variables;
        }

        /// <summary>
        /// Empties all three indexes, so a following CreateRequest returns null for every rate.
        /// </summary>
        public void Clear()
        {
            _variablesById.Clear();
            _variablesByScanRate.Clear();
            _requestsByScanRate.Clear();
        }
    }
}
