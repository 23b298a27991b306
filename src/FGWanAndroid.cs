/*
 * Bridges the game's PlatformSDK interface to an Android plugin by name-based calls, and handles
 * the plugin's string replies. InitSDK gives the plugin this object's GameObject name, and the
 * private On...Result methods take the comma-separated replies. Login, Pay and Logout each store
 * their callback in a field before calling the plugin, and the matching result handler later
 * invokes it. InitSDK has to run first so that replies have a target.
 */
using System;
using Game.Context;
using Game.Extension;
using Game.Extension.Utils;
using UnityEngine;

public class FGWanAndroid : PlatformSDK
{
    /// <summary>
    /// Each field holds only the latest request's callback, so a second Login, Pay or Logout before
    /// the reply replaces the earlier one.
    /// </summary>
    private Action<HashParameters> loginCallback;
    private Action<HashParameters> payCallback;
    private Action<HashParameters> logoutCallback;

    public override bool InitSDK()
    {
        // The plugin is given the GameObject's name rather than a reference, so renaming the
        // object after this call would break the routing of replies.
        AndroidPlugin.Call("SetUnityListener", _CachedGameObject.name);
        return true;
    }

    public override void Login(Action<HashParameters> callback)
    {
        loginCallback = callback;
        AndroidPlugin.Call("Login");
    }

    public override void Pay(string productName, int productId, int num, Action<HashParameters> callback)
    {
        payCallback = callback;
        // The server ID gets an "S" prefix, so a _LastServerID of 12 is sent as "S12". productId
        // is sent as a string, while num stays an int.
        AndroidPlugin.Call("Pay", productName, productId.ToString(), "S" + GlobalConfigs._LastServerID, num);
    }

    public override void SubmitRoleInfo(string serverId, string serverName, string roleId, string roleName, string roleLevel)
    {
        AndroidPlugin.Call("SubmitRoleInfo", serverId, serverName, roleId, roleName, roleLevel);
    }

    public override void Logout(Action<HashParameters> callback)
    {
        logoutCallback = callback;
        AndroidPlugin.Call("Logout");
    }

    public override void SwitchAccount()
    {
        AndroidPlugin.Call("ChangeAccount");
    }

    /// <summary>
    /// A successful reply reads "TRUE,token,account", so "TRUE,abc,u1" switches to account u1 with
    /// token abc. Any other first field is logged as a failure.
    /// </summary>
    private void OnSwitchAccountResult(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("The parameters of OnSwitchAccountResult is null.");
            return;
        }
        string[] array = param.SplitString(',');
        if (array == null || array.Length == 0)
        {
            Debug.LogError("The parameters of OnSwitchAccountResult is invalid:" + param);
            return;
        }
        string result = array[0];
        if (result.IsStringEqual("TRUE"))
        {
            string token = array[1];
            string platformAcc = array[2];
            GlobalMonoSingleton<AppManager>._Get.WriteLog("Switch account PlatformAcc:" + platformAcc);
            TSingleton<CoreContext>._Get.SwitchAccount(platformAcc, token);
            return;
        }
        Debug.LogError("# Switch account failed.");
    }

    /// <summary>
    /// Success replies read "TRUE,appId,token,account" and failures read "FALSE,code,message". Any
    /// other first field falls through to the format error at the end.
    /// </summary>
    private void OnLoginResult(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("The parameters of OnLoginResult is null.");
            return;
        }
        string[] array = param.SplitString(',');
        if (array == null || array.Length == 0)
        {
            Debug.LogError("The parameters of OnLoginResult is invalid:" + param);
            return;
        }
        string result = array[0];
        if (result.IsStringEqual("TRUE"))
        {
            string appId = array[1];
            string token = array[2];
            string platformAccount = array[3];
            GlobalMonoSingleton<AppManager>._Get.WriteLog("AppId:" + appId + ", PlatformAcc:" + platformAccount);
            // "phone" is a fixed constant and is not taken from the reply.
            HashParameters parameters = HashParameters.Build(
                "appId", appId,
                "PlatformAccount", platformAccount,
                "phone", 10086,
                "token", token
            );
            Debug.Log("<Platform login:>username(PlatformAccount):" + platformAccount);
            GeneralUtils.Invoke(ref loginCallback, parameters, true);
            return;
        }
        if (result.IsStringEqual("FALSE"))
        {
            // Only CANCEL_LOGIN acts. It starts login again with the stored callback, or returns
            // to the LAUNCH state when none is stored. The other codes fall through to the log
            // line.
            switch ((FGWAN_ERROR_CODE)array[1].ToInt())
            {
            case FGWAN_ERROR_CODE.APP_INFO_ERROR:
                break;
            case FGWAN_ERROR_CODE.NET_EXCEPTION:
                break;
            case FGWAN_ERROR_CODE.NO_USER_LOGIN:
                break;
            case FGWAN_ERROR_CODE.TIME_OUT:
                break;
            case FGWAN_ERROR_CODE.CANCEL_LOGIN:
                if (loginCallback != null)
                {
                    Login(loginCallback);
                }
                else
                {
                    TSingleton<CoreContext>._Get.ExitLevel(HashParameters.Build("state", "LAUNCH"));
                }
                break;
            }
            // The third field is logged for every FALSE reply, including a cancelled login that is
            // being retried.
            GlobalMonoSingleton<AppManager>._Get.WriteLog("# Login platform failed: " + array[2]);
            return;
        }
        Debug.LogError("The parameters' format of OnLoginResult is  is invalid:" + param);
    }

    private void OnPayResult(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("The parameters of OnPayResult is null.");
            return;
        }
        // "result" is true only when the whole reply is "TRUE". Any other non-empty text reports a
        // failed payment to the callback.
        HashParameters state = HashParameters.Build("result", param.IsStringEqual("TRUE"));
        GeneralUtils.Invoke(ref payCallback, state, true);
    }

    private void OnLogoutResult(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("The parameters of OnLogoutResult is null.");
            return;
        }
        // Any reply other than "TRUE" is dropped without a log, and the stored callback is not
        // invoked.
        if (param.IsStringEqual("TRUE"))
        {
            GeneralUtils.Invoke(ref logoutCallback, null, true);
        }
    }
}
