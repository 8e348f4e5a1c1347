/*
 * Reads the app id and redirect from prop.cfg when constructed; StartLogin checks them, builds a
 * dialog URL with a fresh state and opens it in LTBaseFacebookLoginWebview. The private adapter
 * turns that webview's three callbacks into loginListener calls. It captures the listener current
 * at StartLogin, so a later setLoginListener does not reach a login already open. Missing
 * configuration reports "Fail" at once without opening a page.
 */
using System.Collections.Generic;

namespace ltbasesdk
{
    /// <summary>
    /// Facebook sign-in in the SDK's Facebook login page (token flow): prop.cfg
    /// LTBase_facebook_appId and LTBase_facebook_RedirectUrl. Reports "Success" with
    /// {state, code, idToken = access token}, "Fail" or "Cance" to the LTBaseOtherLoginListener.
    /// </summary>
    public class LTBase_FacebookLogin
    {
        /// <summary>
        /// Read when StartLogin runs; left null, every result is dropped without a call.
        /// </summary>
        public LTBaseOtherLoginListener mLTBaseOtherLoginListener;

        private static string facebookLoginUrl = "https://www.facebook.com/dialog/oauth?client_id=";

        private string facebook_appId;
        private string facebook_RedirectUrl;

        public LTBase_FacebookLogin()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBase_FacebookLogin init start");
            // ReadProp gives "" for a missing key or file, which StartLogin then rejects.
            facebook_appId = LTBase_GoogleLogin.ReadProp("LTBase_facebook_appId");
            facebook_RedirectUrl = LTBase_GoogleLogin.ReadProp("LTBase_facebook_RedirectUrl");
        }

        public void setLoginListener(LTBaseOtherLoginListener listener)
        {
            mLTBaseOtherLoginListener = listener;
        }

        public void StartLogin()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBase_FacebookLogin StartLogin start");
            // Both values are required: the id goes into the dialog URL and the redirect into both
            // the URL and the webview constructor.
            if (OBRARAUtils.isEmpty(facebook_appId) || OBRARAUtils.isEmpty(facebook_RedirectUrl))
            {
                LTBaseSdkLog.LogError("LTBaseSDKLog LTBase_FacebookLogin 参数为空，返回失败");
                if (mLTBaseOtherLoginListener != null)
                {
                    mLTBaseOtherLoginListener.loginListener("Fail", null);
                }
                return;
            }
            // Format "N" gives 32 hex digits without dashes, so the state needs no escaping; this
            // class does not store it.
            string state = System.Guid.NewGuid().ToString("N");
            // Only the id and redirect are escaped; the scope's comma is already written as %2C.
            string url = facebookLoginUrl + System.Uri.EscapeDataString(facebook_appId) + "&redirect_uri=" + System.Uri.EscapeDataString(facebook_RedirectUrl)
                + "&response_type=token&scope=public_profile%2Cemail&state=" + state;

            // The adapter is built around the listener of this moment.
            LTBaseFacebookLoginWebview loginWebview = new LTBaseFacebookLoginWebview(facebook_RedirectUrl, null, new FacebookLoginListener(mLTBaseOtherLoginListener));
            loginWebview.adjustmentProportion(0.3f, 0.82f);
            loginWebview.isShowNavigationBar = true;
            LTBaseSdkLog.Log("LTBaseFacebookLoginWebview url ===== " + url);
            loginWebview.showWebView(url, null, null);
        }

        private class FacebookLoginListener : LTBaseFacebookLoginListener
        {
            private LTBaseOtherLoginListener mOtherLoginListener;

            public FacebookLoginListener(LTBaseOtherLoginListener listener)
            {
                mOtherLoginListener = listener;
            }

            public void FacebookLoginCance()
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_FacebookLogin FacebookLoginCance");
                if (mOtherLoginListener != null)
                {
                    // "Cance" is the exact status string the listener receives, matching the
                    // Google and Twitter adapters.
                    mOtherLoginListener.loginListener("Cance", null);
                }
            }

            public void FacebookLoginFail()
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_FacebookLogin FacebookLoginFail");
                if (mOtherLoginListener != null)
                {
                    mOtherLoginListener.loginListener("Fail", null);
                }
            }

            public void FacebookLoginSuccess(string state, string idToken)
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_FacebookLogin FacebookLoginSuccess");
                Dictionary<string, object> loginDic = new Dictionary<string, object>();
                loginDic["state"] = state;
                // The token flow returns no authorization code, so "code" is an empty string; the
                // keys match the other logins' dictionaries, so the receiver reads one shape.
                loginDic["code"] = "";
                loginDic["idToken"] = idToken;
                if (mOtherLoginListener != null)
                {
                    mOtherLoginListener.loginListener("Success", loginDic);
                }
            }
        }
    }
}
