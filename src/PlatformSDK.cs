/*
 * Abstract base for platform SDK integrations. Subclasses must implement InitSDK. Every other
 * operation (release, login, pay, role submission, logout, account switch) has an empty default
 * body, so a subclass that does not override one leaves that call doing nothing and never invoking
 * its callback.
 */
using Extension.Log;

public abstract class PlatformSDK: MonoExtension
{
    public abstract bool InitSDK();

    protected PlatformSDK()
    {
    }

    // 释放前置与SDK
    public virtual void Release()
    {
    }

    // 登录
    public virtual void Login(System.Action<HashParameters> callback)
    {
    }

    // 充值
    public virtual void Pay(string productName, int productId, int num, System.Action<HashParameters> callback)
    {
    }

    // 提交角色信息
    public virtual void SubmitRoleInfo(string serverId, string serverName, string roleId, string roleName, string roleLevel)
    {
    }

    // 注销登录
    public virtual void Logout(System.Action<HashParameters> callback)
    {
    }

    // 切换帐号
    public virtual void SwitchAccount()
    {
    }

}
