/*
 * Stand-in for the OPC UA value types of the core library: status codes (the top bit marks a bad
 * result; the code numbers are this stand-in's own), service results, values with their status
 * and timestamps, and the map between the built-in scalar types, .NET types and data type ids.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Opc.Ua
{
    public readonly struct StatusCode
    {
        public StatusCode(uint code)
        {
            Code = code;
        }

        public uint Code { get; }

        public static bool IsBad(StatusCode code) => (code.Code & 0x80000000) != 0;

        public static implicit operator StatusCode(uint code) => new StatusCode(code);

        public static implicit operator uint(StatusCode code) => code.Code;
    }

    public static class StatusCodes
    {
        public const uint Good = 0;
        public const uint BadUnexpectedError = 0x80000001;
        public const uint BadNotConnected = 0x80000002;
        public const uint BadNodeIdUnknown = 0x80000004;
        public const uint BadAttributeIdInvalid = 0x80000005;
        public const uint BadTypeMismatch = 0x80000006;
        public const uint BadNoContinuationPoints = 0x80000007;
        public const uint BadContinuationPointInvalid = 0x80000008;
        public const uint BadBrowseDirectionInvalid = 0x80000009;
    }

    public sealed class ServiceResult
    {
        public ServiceResult(StatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public StatusCode StatusCode { get; }

        public static bool IsBad(ServiceResult result) => result == null || StatusCode.IsBad(result.StatusCode);
    }

    public class ServiceResultException : Exception
    {
        public ServiceResultException(uint statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public ServiceResultException(Exception e, uint defaultCode)
            : base(e.Message, e)
        {
            StatusCode = (e as ServiceResultException)?.StatusCode ?? defaultCode;
        }

        public uint StatusCode { get; }
    }

    public enum BuiltInType
    {
        Null, Boolean, SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Float, Double, String, DateTime
    }

    public sealed class DataValue
    {
        private Variant _wrappedValue = new Variant(null);

        public DataValue()
        {
        }

        public DataValue(StatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public object Value
        {
            get => _wrappedValue.Value;
            set => _wrappedValue = new Variant(value);
        }

        public Variant WrappedValue => _wrappedValue;

        public StatusCode StatusCode { get; set; }

        public DateTime SourceTimestamp { get; set; }

        public DateTime ServerTimestamp { get; set; }

        /// <summary>The value as T, or the default when the value is missing or of another type.</summary>
        public T GetValue<T>(T defaultValue) => Value is T value ? value : defaultValue;
    }

    public readonly struct Variant
    {
        public Variant(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public TypeInfo TypeInfo => TypeInfo.Construct(Value);
    }

    public sealed class TypeInfo
    {
        private static readonly Dictionary<BuiltInType, Type> _systemTypes = new Dictionary<BuiltInType, Type>
        {
            { BuiltInType.Boolean, typeof(bool) }, { BuiltInType.SByte, typeof(sbyte) }, { BuiltInType.Byte, typeof(byte) },
            { BuiltInType.Int16, typeof(short) }, { BuiltInType.UInt16, typeof(ushort) }, { BuiltInType.Int32, typeof(int) },
            { BuiltInType.UInt32, typeof(uint) }, { BuiltInType.Int64, typeof(long) }, { BuiltInType.UInt64, typeof(ulong) },
            { BuiltInType.Float, typeof(float) }, { BuiltInType.Double, typeof(double) }, { BuiltInType.String, typeof(string) },
            { BuiltInType.DateTime, typeof(DateTime) }
        };

        public TypeInfo(BuiltInType builtInType, int valueRank)
        {
            BuiltInType = builtInType;
            ValueRank = valueRank;
        }

        public BuiltInType BuiltInType { get; }

        /// <summary>-1 for a scalar, 1 for a one-dimensional array.</summary>
        public int ValueRank { get; }

        public static TypeInfo Construct(object value)
        {
            Type type = value?.GetType();
            bool isArray = type != null && type.IsArray;
            return new TypeInfo(GetBuiltInType(isArray ? type.GetElementType() : type), isArray ? 1 : -1);
        }

        public static BuiltInType GetBuiltInType(Type type) =>
            _systemTypes.FirstOrDefault(pair => pair.Value == type).Key;

        /// <summary>The built-in type that a data type id names; Null for an id that names none.</summary>
        public static BuiltInType GetBuiltInType(NodeId dataTypeId) =>
            dataTypeId != null && dataTypeId.NamespaceIndex == 0 && dataTypeId.Identifier is uint id &&
            _systemTypes.ContainsKey((BuiltInType)id)
                ? (BuiltInType)id
                : BuiltInType.Null;

        /// <summary>The data type id of a .NET type (in namespace 0, numbered as BuiltInType); null if none.</summary>
        public static NodeId GetDataTypeId(Type type)
        {
            BuiltInType builtInType = GetBuiltInType(type);
            return builtInType == BuiltInType.Null ? null : new NodeId((uint)builtInType);
        }

        public static Type GetSystemType(BuiltInType builtInType, int valueRank)
        {
            _systemTypes.TryGetValue(builtInType, out Type type);
            return valueRank >= 1 ? type?.MakeArrayType() : type;
        }

        /// <summary>
        /// The .NET type of a data type id. The in-memory server has built-in data types only, so
        /// the factory holds nothing more to look up.
        /// </summary>
        public static Type GetSystemType(NodeId dataTypeId, IEncodeableFactory factory) =>
            GetSystemType(GetBuiltInType(dataTypeId), -1);

        public static object Cast(object value, BuiltInType builtInType) =>
            Convert.ChangeType(value, GetSystemType(builtInType, -1), CultureInfo.InvariantCulture);
    }

    /// <summary>The types a session knows how to decode.</summary>
    public interface IEncodeableFactory
    {
    }
}
