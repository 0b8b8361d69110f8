/*
 * Enumerations for the RESTful account API: status codes for login, account and password
 * operations with display descriptions, account levels, and whether access control is by IP or
 * MAC. AuthStatus numbers run from 0 to 17 without gaps and are grouped by the operation that
 * returns them.
 */
using System.ComponentModel;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /**************************************************************************/
    /*             Define the Authentication Status and Account Level         */
    /**************************************************************************/
    public enum AuthStatus : int
    {
        //Authentication
        [Description("Initial login successful (password change required)")]
        AUTH_INITIAL_LOGIN = 0,
        [Description("Admin login successful")]
        AUTH_ADMIN_LOGIN = 1,
        [Description("User login successful")]
        AUTH_USER_LOGIN = 2,
        /// <summary>
        /// Expired-password codes are split by level, 3 for Admin and 4 for User, matching the
        /// Admin and User login codes 1 and 2.
        /// </summary>
        [Description("Password expired (Admin)")]
        AUTH_PASSWORD_EXPIRED_ADMIN = 3,
        [Description("Password expired (User)")]
        AUTH_PASSWORD_EXPIRED_USER = 4,
        [Description("Account not found")]
        AUTH_NOT_FOUND = 5,
        [Description("Password incorrect")]
        AUTH_PASSWORD_WRONG = 6,
        [Description("Account locked")]
        AUTH_ACCOUNT_LOCKED = 7,
        [Description("Logout successful")]
        AUTH_LOGOUT_SUCCESS = 8,

        //For account create
        [Description("Account created successfully")]
        AUTH_CREATED_SUCCESS = 9,
        [Description("Account already exists")]
        AUTH_ACCOUNT_EXISTS = 10,
        [Description("Account limit exceeded")]
        AUTH_EXCEEDS_LIMIT = 11,

        //For password change
        [Description("Password changed successfully")]
        AUTH_CHANGED_SUCCESS = 12,
        [Description("Old password incorrect")]
        AUTH_OLD_PASSWORD_WRONG = 13,
        [Description("Account/password rule validation failed")]
        AUTH_RULE_VALID_WRONG = 14,

        //For account delete
        [Description("Account deleted successfully")]
        AUTH_DELETE_SUCCESS = 15,
        [Description("Permission denied")]
        AUTH_PERMISSION_DENIED = 16,

        /// <summary>
        /// This is the highest value. A received number above 17 still casts to AuthStatus, but it
        /// matches no member and has no Description.
        /// </summary>
        [Description("Unknown code")]
        AUTH_UNKNOWN_CODE = 17,
    }

    /// <summary>
    /// Levels start at 1; 0 (Unknown) stands for no known account level.
    /// </summary>
    public enum AccountLevelType : int
    {
        Unknown = 0,
        Admin = 1,
        User = 2,
    }


    /**************************************************************************/
    /*             Define the security Access by IP or MAC                    */
    /**************************************************************************/
    public enum ControledModeEnum
    {
        /// <summary>
        /// IpMode is 0, so a default-initialised ControledModeEnum field means IP mode.
        /// </summary>
        IpMode = 0,
        MacMode = 1,
    }
}
