/*
 * Holds one attribute read request together with the DataValue returned for it, so the two travel
 * as a pair; both are set once in the constructor and exposed as get-only properties.
 */
using Opc.Ua;

namespace DataAccess.OpcUA.OpcUAClient
{
    /// <summary>
    /// OpcUaAttributeInfo Class Definition.
    /// </summary>
    public sealed class OpcUaAttributeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpcUaAttributeInfo"/> class with the given request and response.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="response">The response.</param>
        public OpcUaAttributeInfo(ReadValueId request, DataValue response)
        {
            Request = request;
            Response = response;
        }

        /// <summary>
        /// Gets the request.
        /// </summary>
        public ReadValueId Request { get; }

        /// <summary>
        /// Gets the response.
        /// </summary>
        public DataValue Response { get; }
    }
}
