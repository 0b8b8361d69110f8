/*
 * Small shared types: password outcomes and the interface a password form implements, wait and
 * check status codes, and a flexible Modbus query kind. It also holds tree-view column indices,
 * ADAM-5000 TCP module IDs, network user roles, and IMyLogger, a logging contract with six levels
 * from Trace to Fatal.
 */
using NLog;

namespace Advantech.AdamForm
{
    public enum PasswordResult
    {
        /// <summary>
        /// PasswordOK is 0, so a default PasswordResult reads as success.
        /// </summary>
        PasswordOK = 0,
        PasswordInvalid = 1,
        ConectFail = 2,
        PasswordCancel = 3,
        ReachedMaxConnections = 4
    }

    public enum FlexibleModbusAddr_QueryType
    {
        Length = 1,
        Base = 2
    }

    public enum TaskWaitingStatus
    {
        Finished,
        Timeout,
        Failed,
        NoResponse,
        StopWaiting
    }

    public enum FuncCheckStatus
    {
        Finished,
        Timeout,
        Failed,
        InProgress
    }

    public interface PasswordFormBase
    {
        PasswordResult VerifyPassword(string i_szPassword);
    }

    public delegate bool EventHandler_FormEnhancedPswdInit_ApplyPassword(string newPassword, string currentPassword);

    /// <summary>
    /// MaxColumnCount equals 2, the number of columns before it, so it can size arrays of column
    /// data.
    /// </summary>
    public enum ColumnTreeViewColumnDefine
    {
        Name,
        Value,
        MaxColumnCount
    }

    /// <summary>
    /// Fixed 32-bit module codes. Unknown is 0x0000FFFF rather than 0.
    /// </summary>
    public enum Adam5000TCP_ModuleID : uint
    {
        Adam5013 = 0x00001300,
        Adam5017 = 0x00001700,
        Adam5017P = 0x00003750,
        Adam5017H = 0x00003748,
        Adam5017UH = 0x00003755,
        Adam5018 = 0x00001800,
        Adam5018P = 0x00003850,
        Adam5024 = 0x00002400,
        Adam5051 = 0x00005100,
        Adam5052 = 0x00005200,
        Adam5053 = 0x00005300,
        Adam5056 = 0x00005600,
        Adam5060 = 0x00006000,
        Adam5069 = 0x00006900,
        Adam5055 = 0x00005500,
        Adam5080 = 0x00008000,
        Unknown = 0x0000FFFF,
    }

    public enum AdamNetUserType
    {
        root,
        admin,
        user
    }

    public interface IMyLogger
    {
        void Trace(string message);
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Fatal(string message);
    }
}
