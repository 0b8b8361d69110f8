// Stand-in for the OPC UA stack (Opc.Ua): the value types, status codes and endpoint/configuration
// classes the OPC UA window uses. Names and status code numbers follow the OPC UA specification; the
// wire format is the stand-in's own (see Channel.cs), not the OPC UA binary protocol.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Opc.Ua
{
    /// <summary>
    /// Holds only the codes this program uses, so GetBrowseName gives null for any other code,
    /// whereas the library knows every code the specification defines.
    /// </summary>
    public static class StatusCodes
    {
        public const uint Good = 0x00000000;
        public const uint Bad = 0x80000000;
        public const uint BadUnexpectedError = 0x80010000;
        public const uint BadCommunicationError = 0x80050000;
        public const uint BadDecodingError = 0x80070000;
        public const uint BadTimeout = 0x800A0000;
        public const uint BadServiceUnsupported = 0x800B0000;
        public const uint BadNothingToDo = 0x800F0000;
        public const uint BadIdentityTokenInvalid = 0x80200000;
        public const uint BadIdentityTokenRejected = 0x80210000;
        public const uint BadSessionIdInvalid = 0x80250000;
        public const uint BadSessionClosed = 0x80260000;
        public const uint BadSubscriptionIdInvalid = 0x80280000;
        public const uint BadNodeIdInvalid = 0x80330000;
        public const uint BadNodeIdUnknown = 0x80340000;
        public const uint BadNotSupported = 0x803D0000;
        public const uint BadSecurityModeRejected = 0x80540000;
        public const uint BadTooManySessions = 0x80560000;
        public const uint BadNotConnected = 0x808A0000;

        /// <summary>Symbolic name of a code, or null when it is not one of the codes above.</summary>
        public static string GetBrowseName(uint code)
        {
            foreach (FieldInfo field in typeof(StatusCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.IsLiteral && (uint)field.GetValue(null) == code)
                {
                    return field.Name;
                }
            }
            return null;
        }
    }

    public struct StatusCode : IEquatable<StatusCode>
    {
        public StatusCode(uint code)
        {
            Code = code;
        }

        public uint Code { get; }

        public static bool IsGood(StatusCode code)
        {
            return (code.Code & 0xC0000000) == 0;
        }

        public static bool IsBad(StatusCode code)
        {
            return (code.Code & 0x80000000) != 0;
        }

        public static implicit operator StatusCode(uint code)
        {
            return new StatusCode(code);
        }

        public static explicit operator uint(StatusCode code)
        {
            return code.Code;
        }

        public static bool operator ==(StatusCode a, StatusCode b)
        {
            return a.Code == b.Code;
        }

        public static bool operator !=(StatusCode a, StatusCode b)
        {
            return a.Code != b.Code;
        }

        public bool Equals(StatusCode other)
        {
            return Code == other.Code;
        }

        public override bool Equals(object obj)
        {
            return obj is StatusCode && Equals((StatusCode)obj);
        }

        public override int GetHashCode()
        {
            return Code.GetHashCode();
        }

        public override string ToString()
        {
            return StatusCodes.GetBrowseName(Code) ?? string.Format("0x{0:X8}", Code);
        }
    }

    public class ServiceResult
    {
        public static readonly ServiceResult Good = new ServiceResult(StatusCodes.Good);

        public ServiceResult(StatusCode code, string additionalInfo = null, ServiceResult innerResult = null)
        {
            StatusCode = code;
            AdditionalInfo = additionalInfo;
            InnerResult = innerResult;
        }

        public StatusCode StatusCode { get; }

        public string AdditionalInfo { get; }

        public ServiceResult InnerResult { get; }

        public static bool IsBad(ServiceResult result)
        {
            return result != null && StatusCode.IsBad(result.StatusCode);
        }

        public static bool IsGood(ServiceResult result)
        {
            return result == null || StatusCode.IsGood(result.StatusCode);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(AdditionalInfo) ? StatusCode.ToString() : StatusCode + " " + AdditionalInfo;
        }
    }

    public class ServiceResultException : Exception
    {
        public ServiceResultException(uint statusCode, string message)
            : this(new ServiceResult(statusCode, message))
        {
        }

        public ServiceResultException(uint statusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            Result = new ServiceResult(statusCode, message,
                innerException == null ? null : new ServiceResult(StatusCodes.BadUnexpectedError, innerException.Message));
        }

        public ServiceResultException(ServiceResult result)
            : base(result.ToString())
        {
            Result = result;
        }

        public ServiceResult Result { get; }

        public uint StatusCode
        {
            get { return Result.StatusCode.Code; }
        }
    }

    public static class Utils
    {
        public const string UriSchemeOpcTcp = "opc.tcp";

        /// <summary>The URI, or null when the text is not an absolute URI.</summary>
        public static Uri ParseUri(string uri)
        {
            Uri result;
            return Uri.TryCreate(uri, UriKind.Absolute, out result) ? result : null;
        }
    }

    public enum MessageSecurityMode
    {
        Invalid = 0,
        None = 1,
        Sign = 2,
        SignAndEncrypt = 3
    }

    public enum ApplicationType
    {
        Server = 0,
        Client = 1,
        ClientAndServer = 2,
        DiscoveryServer = 3
    }

    public enum ServerState
    {
        Running = 0,
        Failed = 1,
        NoConfiguration = 2,
        Suspended = 3,
        Shutdown = 4,
        Test = 5,
        CommunicationFault = 6,
        Unknown = 7
    }

    public enum NodeClass
    {
        Unspecified = 0,
        Object = 1,
        Variable = 2,
        Method = 4,
        ObjectType = 8,
        VariableType = 16,
        ReferenceType = 32,
        DataType = 64,
        View = 128
    }

    public static class Attributes
    {
        public const uint NodeId = 1;
        public const uint NodeClass = 2;
        public const uint BrowseName = 3;
        public const uint DisplayName = 4;
        public const uint Description = 5;
        public const uint Value = 13;
    }

    public class EndpointDescription
    {
        public string EndpointUrl { get; set; }

        public MessageSecurityMode SecurityMode { get; set; }

        public string SecurityPolicyUri { get; set; }
    }

    public class EndpointDescriptionCollection : List<EndpointDescription>
    {
    }

    public class ApplicationConfiguration
    {
        public string ApplicationName { get; set; }

        public ApplicationType ApplicationType { get; set; }
    }

    public class EndpointConfiguration
    {
        /// <summary>How long one request waits for its answer, in milliseconds.</summary>
        public int OperationTimeout { get; set; }

        public static EndpointConfiguration Create()
        {
            return new EndpointConfiguration { OperationTimeout = 10000 };
        }

        /// <summary>
        /// Ignores the application configuration here and returns the defaults, while the library
        /// takes limits such as the operation timeout from the configuration's transport quotas.
        /// </summary>
        public static EndpointConfiguration Create(ApplicationConfiguration applicationConfiguration)
        {
            return Create();
        }
    }

    public class ConfiguredEndpointCollection : List<ConfiguredEndpoint>
    {
    }

    public class ConfiguredEndpoint
    {
        public ConfiguredEndpoint(ConfiguredEndpointCollection collection, EndpointDescription description, EndpointConfiguration configuration)
        {
            Description = description;
            Configuration = configuration ?? EndpointConfiguration.Create();
            if (collection != null)
            {
                collection.Add(this);
            }
        }

        public EndpointDescription Description { get; }

        public EndpointConfiguration Configuration { get; }

        public Uri EndpointUrl
        {
            get { return Utils.ParseUri(Description.EndpointUrl); }
        }
    }

    public interface IUserIdentity
    {
        string DisplayName { get; }
    }

    /// <summary>Anonymous, or a user name with its password.</summary>
    public class UserIdentity : IUserIdentity
    {
        public UserIdentity()
        {
        }

        public UserIdentity(string username, string password)
        {
            UserName = username;
            Password = password;
        }

        public string UserName { get; }

        public string Password { get; }

        public string DisplayName
        {
            get { return UserName ?? "Anonymous"; }
        }
    }
}
