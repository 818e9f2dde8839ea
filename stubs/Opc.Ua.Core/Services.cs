/*
 * Stand-in for the OPC UA service types of the core library: the requests and results of the
 * Browse, Read and Write services, data change notifications, the response checks a client makes,
 * logging, and the client's application configuration, endpoint and identity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Opc.Ua
{
    public enum BrowseDirection
    {
        Forward, Inverse, Both
    }

    [Flags]
    public enum NodeClass
    {
        Unspecified = 0, Object = 1, Variable = 2
    }

    [Flags]
    public enum BrowseResultMask
    {
        All = 63
    }

    public enum TimestampsToReturn
    {
        /// <summary>
        /// Both is 0 in this stub, whereas the library numbers Source 0, Server 1, Both 2, so the
        /// cast integer differs.
        /// </summary>
        Both
    }

    public enum MonitoringMode
    {
        Disabled, Sampling, Reporting
    }

    public enum ApplicationType
    {
        /// <summary>
        /// Client is 0 here, while the library gives Server 0 and Client 1.
        /// </summary>
        Client
    }

    public sealed class LocalizedText
    {
        public LocalizedText(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public sealed class BrowseDescription
    {
        public NodeId NodeId { get; set; }
        public BrowseDirection BrowseDirection { get; set; }
        public NodeId ReferenceTypeId { get; set; }
        public bool IncludeSubtypes { get; set; }
        /// <summary>NodeClass flags of the targets to return; 0 returns all.</summary>
        public uint NodeClassMask { get; set; }
        public uint ResultMask { get; set; }
    }

    public sealed class ReferenceDescription
    {
        public ExpandedNodeId NodeId { get; set; }
        public LocalizedText DisplayName { get; set; }
    }

    public sealed class BrowseResult
    {
        public StatusCode StatusCode { get; set; }
        public ReferenceDescriptionCollection References { get; set; } = new ReferenceDescriptionCollection();
        public byte[] ContinuationPoint { get; set; }
    }

    public sealed class ReadValueId
    {
        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; }
    }

    public sealed class WriteValue
    {
        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; }
        public DataValue Value { get; set; } = new DataValue();
    }

    public sealed class DiagnosticInfo { }

    public sealed class MonitoredItemNotification
    {
        public uint ClientHandle { get; set; }
        public DataValue Value { get; set; }
    }

    public sealed class BrowseDescriptionCollection : List<BrowseDescription> { }
    public sealed class BrowseResultCollection : List<BrowseResult> { }
    public sealed class ReferenceDescriptionCollection : List<ReferenceDescription> { }
    public sealed class ByteStringCollection : List<byte[]> { }
    public sealed class ReadValueIdCollection : List<ReadValueId> { }
    public sealed class DataValueCollection : List<DataValue> { }
    public sealed class WriteValueCollection : List<WriteValue> { }
    public sealed class StatusCodeCollection : List<StatusCode> { }
    public sealed class DiagnosticInfoCollection : List<DiagnosticInfo> { }

    public static class ClientBase
    {
        /// <summary>Throws unless a service returned one result per request.</summary>
        public static void ValidateResponse(IList response, IList request)
        {
            if (response == null || response.Count != request.Count)
            {
                throw new ServiceResultException(StatusCodes.BadUnexpectedError, "The response does not match the request.");
            }
        }

        /// <summary>Diagnostics may be left out; when returned, there is one per request.</summary>
        public static void ValidateDiagnosticInfos(DiagnosticInfoCollection response, IList request)
        {
            if (response != null && response.Count > 0 && response.Count != request.Count)
            {
                throw new ServiceResultException(StatusCodes.BadUnexpectedError, "The diagnostics do not match the request.");
            }
        }
    }

    public static class Utils
    {
        public static void LogError(Exception e, string message) => Trace.TraceError("{0} {1}", message, e);

        public static void SilentDispose(object value)
        {
            try
            {
                (value as IDisposable)?.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>The client's settings, read from its configuration file by ApplicationInstance.</summary>
    public sealed class ApplicationConfiguration
    {
        public string ApplicationName { get; set; }
    }

    public sealed class EndpointDescription
    {
        public string EndpointUrl { get; set; }
    }

    public sealed class EndpointConfiguration
    {
        /// <summary>
        /// This stub ignores the configuration; the library takes its timeouts and message limits
        /// from the configuration's transport quotas.
        /// </summary>
        public static EndpointConfiguration Create(ApplicationConfiguration configuration) => new EndpointConfiguration();
    }

    public sealed class ConfiguredEndpointCollection
    {
    }

    public sealed class ConfiguredEndpoint
    {
        public ConfiguredEndpoint(ConfiguredEndpointCollection collection, EndpointDescription description,
            EndpointConfiguration configuration)
        {
            // The collection and endpoint configuration are dropped here; the library keeps both
            // on the endpoint.
            Description = description;
        }

        public EndpointDescription Description { get; }
    }

    public interface IUserIdentity
    {
    }

    /// <summary>A user name identity; the in-memory server lets any identity in.</summary>
    public sealed class UserIdentity : IUserIdentity
    {
        /// <summary>
        /// The name and password are ignored by this stub; the library keeps them in a user name
        /// token.
        /// </summary>
        public UserIdentity(string userName, string password)
        {
        }
    }
}
