/*
 * Status codes returned by library calls. Members are numbered implicitly from zero, so
 * AmaxCommandFailed is 0 and AmaxSuccess is 1, and inserting or reordering members changes the
 * numbers.
 */
namespace Advantech.AmaxLib
{
    public enum AmaxErr
    {
        AmaxCommandFailed,
        AmaxSuccess,
        AmaxScanBusy,
        AmaxEsiInfoNotMatch,
        AmaxFunctionNotSupported,
        AmaxParameterNotSupported,
        AmaxNotConnected,
        AmaxTimeout,
        AmaxInvalidParameter,
        AmaxNotSupported,
        AmaxSlaveNotFound,
        AmaxPdoMappingError,
        AmaxNeedDelay,
        AmaxBurnout,
    }

}
