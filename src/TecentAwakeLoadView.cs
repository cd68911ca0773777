/*
 * Handles the QQ and WeChat login buttons. Each one sends a JSON TencentLogin to the Android side
 * through BillingAndroid.CallAndroid, naming the object and method that should receive the reply.
 * LoginCallback parses the reply, shows success only when ret is 0, and destroys the view in both
 * cases. On other platforms nothing is sent, so no callback arrives and the view stays.
 */
using UnityEngine;
using VelnoLia;
using VelnoLia.TunnelRush;

using AssemblyCSharp.ToTheFuture.Scripts;
using AssemblyCSharp.ToTheFuture.Scripts.Utility;

public class TecentAwakeLoadView : MonoBehaviour {
    public static TecentAwakeLoadView instance;

    void Awake() {
        instance = this;
    }

    public void QQLogin() {
        MyDebug.print("QQLogin");
        AndroidLogin(Constants.login_type_qq);
    }

    public void WexinLogin() {
        MyDebug.print("WexinLogin");
        AndroidLogin(Constants.login_type_weixin);
    }

    public void LoginCallback(string json) {
        MyDebug.print("LoginCallback : " + json);
        TencentLogin login = JsonUtility.FromJson<TencentLogin>(json);
        if (login.ret == 0) {
            GameManager.ShowInfo(LanguageManager.login_success);
        } else {
            GameManager.ShowInfo(LanguageManager.login_failed);
        }
        // The view is removed after any reply.
        DestroyImmediate(this.gameObject);
    }

    /// <summary>
    /// ret is left unset, so it is serialized as 0.
    /// </summary>
    private void AndroidLogin(int type) {
        TencentLogin login = new TencentLogin();
        login.loginObj = Constants.login_callback_obj;
        login.loginFun = Constants.login_callback_fun;
        login.type = type;
        if (Application.platform == RuntimePlatform.Android) {
            BillingAndroid.CallAndroid("login", JsonUtility.ToJson(login));
        }
    }

    private void IosLogin(int type) {
    }
}
