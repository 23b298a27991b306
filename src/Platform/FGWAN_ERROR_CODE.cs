/// <summary>
/// The failure codes of the Android account plugin's login result.
/// </summary>
public enum FGWAN_ERROR_CODE
{
    APP_INFO_ERROR = 1,
    NET_EXCEPTION = 2,
    NO_USER_LOGIN = 3,
    TIME_OUT = 4,
    CANCEL_LOGIN = 5,
}
