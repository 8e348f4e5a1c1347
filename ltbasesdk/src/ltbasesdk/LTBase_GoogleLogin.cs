/*
 * Runs a Google sign-in: the constructor reads the client id and redirect, and StartLogin checks
 * them, builds an authorization URL with a fresh state and opens LTBaseGoogleLoginWebview. A
 * private adapter wraps the listener current at StartLogin and maps the page's three callbacks
 * onto loginListener. ReadProp here is the prop.cfg reader that the Facebook and Twitter logins
 * also call.
 */
using System.Collections.Generic;

namespace ltbasesdk
{
    /// <summary>
    /// Google sign-in in the SDK's Google login page (implicit id_token flow): prop.cfg
    /// LTBase_google_clientId and LTBase_google_RedirectUrl. Reports "Success" with
    /// {state, code, idToken}, "Fail" or "Cance" to the LTBaseOtherLoginListener.
    /// </summary>
    public class LTBase_GoogleLogin
    {
        public LTBaseOtherLoginListener mLTBaseOtherLoginListener;

        private static string googleLoginUrl = "https://accounts.google.com/o/oauth2/v2/auth?client_id=";

        private string google_clientId;
        private string google_RedirectUrl;

        public LTBase_GoogleLogin()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBase_GoogleLogin init start");
            google_clientId = ReadProp("LTBase_google_clientId");
            google_RedirectUrl = ReadProp("LTBase_google_RedirectUrl");
        }

        /// <summary>
        /// A prop.cfg value; "" when the key or the file is missing (ReadConfigCfg gives "error").
        /// </summary>
        internal static string ReadProp(string key)
        {
            // The path is passed as "/prop.cfg"; OBRARAUtils resolves where that file lives.
            string value = OBRARAUtils.ReadConfigCfg("/prop.cfg", key);
            // A null result counts as missing too; Trim strips spaces and line ends, so a value of
            // only spaces becomes "" and fails StartLogin's check.
            return value == null || value.Equals("error") ? "" : value.Trim();
        }

        public void setLoginListener(LTBaseOtherLoginListener listener)
        {
            mLTBaseOtherLoginListener = listener;
        }

        public void StartLogin()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBase_GoogleLogin StartLogin start");
            // A missing id or redirect reports "Fail" at once and opens no page.
            if (OBRARAUtils.isEmpty(google_clientId) || OBRARAUtils.isEmpty(google_RedirectUrl))
            {
                LTBaseSdkLog.LogError("LTBaseSDKLog LTBase_GoogleLogin 参数为空，返回失败");
                if (mLTBaseOtherLoginListener != null)
                {
                    mLTBaseOtherLoginListener.loginListener("Fail", null);
                }
                return;
            }
            // One GUID serves as both nonce and state; OpenID Connect requires a nonce with
            // response_type=id_token.
            string state = System.Guid.NewGuid().ToString("N");
            string url = googleLoginUrl + System.Uri.EscapeDataString(google_clientId) + "&redirect_uri=" + System.Uri.EscapeDataString(google_RedirectUrl)
                + "&response_type=id_token&scope=openid%20email%20profile&nonce=" + state + "&state=" + state;

            // The adapter captures the listener now, so a later setLoginListener does not affect
            // this page.
            LTBaseGoogleLoginWebview loginWebview = new LTBaseGoogleLoginWebview(google_RedirectUrl, null, new GoogleLoginListener(mLTBaseOtherLoginListener));
            loginWebview.adjustmentProportion(0.3f, 0.82f);
            loginWebview.isShowNavigationBar = true;
            LTBaseSdkLog.Log("LTBaseGoogleLoginWebview url ===== " + url);
            loginWebview.showWebView(url, null, null);
        }

        private class GoogleLoginListener : LTBaseGoogleLoginListener
        {
            private LTBaseOtherLoginListener mOtherLoginListener;

            public GoogleLoginListener(LTBaseOtherLoginListener listener)
            {
                mOtherLoginListener = listener;
            }

            public void GoogleLoginCance()
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_GoogleLogin GoogleLoginCance");
                if (mOtherLoginListener != null)
                {
                    // The same "Cance" string the other logins send for a cancel.
                    mOtherLoginListener.loginListener("Cance", null);
                }
            }

            public void GoogleLoginFail()
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_GoogleLogin GoogleLoginFail");
                if (mOtherLoginListener != null)
                {
                    mOtherLoginListener.loginListener("Fail", null);
                }
            }

            public void GoogleLoginSuccess(string state, string code, string idToken)
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_GoogleLogin GoogleLoginSuccess");
                Dictionary<string, object> loginDic = new Dictionary<string, object>();
                loginDic["state"] = state;
                // All three values pass through unchanged, nulls included; the keys match the
                // Facebook and Twitter adapters.
                loginDic["code"] = code;
                loginDic["idToken"] = idToken;
                if (mOtherLoginListener != null)
                {
                    mOtherLoginListener.loginListener("Success", loginDic);
                }
            }
        }
    }
}
