using System;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Outcome of one REST call made through a presenter: Success is false when the call threw,
    /// returned null or returned false; IsSessionExpired is set when the device session is gone.
    /// </summary>
    public class ApiResult<T>
    {
        public bool Success { get; set; }
        public bool IsSessionExpired { get; set; }
        public string ErrorMessage { get; set; }
        public T Data { get; set; }
    }

    /// <summary>
    /// Base of the secure-mode presenters: each talks to one device, found by its MAC address in
    /// the session manager.
    /// </summary>
    public abstract class AdamPresenterBase
    {
        protected DeviceSessionManager SessionManager { get; private set; }
        protected string MacAddress { get; private set; }

        protected void Initialize(DeviceSessionManager sessionManager, string macAddress)
        {
            SessionManager = sessionManager;
            MacAddress = macAddress;
        }

        protected ApiResult<T> ExecuteApiSafe<T>(Func<AdamRestfulClient, T> apiCall)
        {
            var result = new ApiResult<T>();
            try
            {
                T data = SessionManager.ExecuteWithSession(MacAddress, apiCall);
                result.Data = data;
                result.Success = data != null && !(data is bool && !(bool)(object)data);
                if (!result.Success)
                {
                    result.ErrorMessage = "Request failed";
                }
            }
            catch (SessionExpiredException ex)
            {
                result.IsSessionExpired = true;
                result.ErrorMessage = ex.Message;
            }
            catch (SessionInvalidException ex)
            {
                result.IsSessionExpired = true;
                result.ErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
    }
}
