/*
 * Declares the integer-backed enums shared by the comms layer: operation result codes, reboot
 * levels, authentication and privacy methods, login states and kinds of debug message. Each member
 * is written as the previous value plus one, so the values run without gaps except where noted.
 */
using System.Windows.Forms;

namespace Comms
{
    internal enum Result : int
    {
        SUCCESS = 0,
        BAD_OBJECT = 0 + 1,
        AUTH_FAILURE = 1 + 1,
        NO_ACCESS = 2 + 1,
        BAD_VALUE = 3 + 1,
        NEED_REBOOT = 4 + 1,
        CANCELLED = 5 + 1,
        TIMEOUT = 6 + 1,
        PROTOCOL_ERROR = 7 + 1,
        HARDWARE_ERROR = 8 + 1,
        TOO_BIG = 9 + 1,
        PASSWORD_CHANGE = 10 + 1,
        UNIMPLEMENTED = 11 + 1,
        RETRY = 12 + 1,
        /// <summary>
        /// OK and Pass are aliases with the value 0, the same as SUCCESS, so a stored 0 cannot show
        /// which of the three names was used.
        /// </summary>
        OK = SUCCESS,
        Pass = SUCCESS,
    }

    internal enum RebootLevel : int
    {
        NO_RELOGIN = 0,
        COLD = 0 + 1,
        WARM = 1 + 1,
        HOT = 2 + 1,
    }

    internal enum AuthenticationMethod : int
    {
        AUTH_NONE = 0,
        AUTH_MD5 = 0 + 1,
        AUTH_SHA = 1 + 1,
    }

    internal enum PrivacyMethod : int
    {
        PRIV_NONE = 0,
        PRIV_DES = 0 + 1,
        /// <summary>
        /// This evaluates to 4, so the values 2 and 3 have no name in this enum.
        /// </summary>
        PRIV_AES = 2 + 2
    }

    internal enum LoginStatus : int
    {
        LOGIN_ONLINE = 0,
        LOGIN_CONNECTING = 0 + 1,
        LOGIN_OFFLINE = 1 + 1,
        LOGIN_FAILED = 2 + 1,
        LOGIN_TIMEDOUT = 3 + 1,
    }

    internal enum CommsDebugLevel : int
    {
        RX_MESSAGE_PRE = 0,
        TX_MESSAGE_PRE = 0 + 1,
        DECODE_DEBUG = 1 + 1,
        ENCODE_DEBUG = 2 + 1,
    }
}
