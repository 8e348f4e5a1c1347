/*
 * StartLogin reads two prop.cfg values through ReadProp, builds an authenticate URL from the
 * consumer key and callback, and shows it in TwitterLoginPage, a page instantiated from a
 * Resources prefab under the game canvas. The page listens to the embedded browser's load and
 * fetch-error events and parses the query of the first URL that starts with the redirect. It then
 * destroys itself and reports once through the adapter. The close button also goes through Finish,
 * which clears instance, so later events and clicks do nothing. The adapter maps the three
 * outcomes onto the listener strings the Google and Facebook logins use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

namespace ltbasesdk
{
    /// <summary>
    /// Twitter sign-in (OAuth 1.0a authorize page): prop.cfg LTBase_twitter_consumerKey and
    /// LTBase_twitter_RedirectUrl. No Twitter page class exists, so a plain "Browser (GUI)" page
    /// watches for the redirect and reads its oauth_token / oauth_verifier. Reports "Success" with
    /// {state, code = oauth_verifier, idToken = oauth_token}, "Fail" or "Cance".
    /// </summary>
    public class LTBase_TwitterLogin
    {
        public LTBaseOtherLoginListener mLTBaseOtherLoginListener;

        private static string twitterLoginUrl = "https://api.twitter.com/oauth/authenticate?oauth_consumer_key=";

        private string twitter_consumerKey;
        private string twitter_RedirectUrl;

        public LTBase_TwitterLogin()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBase_TwitterLogin init start");
            twitter_consumerKey = LTBase_GoogleLogin.ReadProp("LTBase_twitter_consumerKey");
            twitter_RedirectUrl = LTBase_GoogleLogin.ReadProp("LTBase_twitter_RedirectUrl");
        }

        public void setLoginListener(LTBaseOtherLoginListener listener)
        {
            mLTBaseOtherLoginListener = listener;
        }

        public void StartLogin()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBase_TwitterLogin StartLogin start");
            // The adapter is made before the config check, so missing configuration goes through
            // TwitterLoginFail and logs like a page failure.
            TwitterLoginListener listener = new TwitterLoginListener(mLTBaseOtherLoginListener);
            if (OBRARAUtils.isEmpty(twitter_consumerKey) || OBRARAUtils.isEmpty(twitter_RedirectUrl))
            {
                LTBaseSdkLog.LogError("LTBaseSDKLog LTBase_TwitterLogin 参数为空，返回失败");
                listener.TwitterLoginFail();
                return;
            }
            // The state never goes into the URL; it stays local and is handed back only on
            // success.
            string state = Guid.NewGuid().ToString("N");
            string url = twitterLoginUrl + Uri.EscapeDataString(twitter_consumerKey) + "&oauth_callback=" + Uri.EscapeDataString(twitter_RedirectUrl);
            LTBaseSdkLog.Log("LTBase_TwitterLogin url ===== " + url);
            // 0.3 and 0.82 become the width and height fractions used in Show.
            new TwitterLoginPage(twitter_RedirectUrl, state, listener).Show(url, 0.3f, 0.82f);
        }

        private class TwitterLoginListener : LTBaseTwitterLoginListener
        {
            private LTBaseOtherLoginListener mOtherLoginListener;

            public TwitterLoginListener(LTBaseOtherLoginListener listener)
            {
                mOtherLoginListener = listener;
            }

            public void TwitterLoginCancel()
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_TwitterLogin TwitterLoginCancel");
                if (mOtherLoginListener != null)
                {
                    mOtherLoginListener.loginListener("Cance", null);
                }
            }

            public void TwitterLoginFail()
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_TwitterLogin TwitterLoginFail");
                if (mOtherLoginListener != null)
                {
                    mOtherLoginListener.loginListener("Fail", null);
                }
            }

            public void TwitterLoginSuccess(string state, string code, string idToken)
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_TwitterLogin TwitterLoginSuccess");
                Dictionary<string, object> loginDic = new Dictionary<string, object>();
                loginDic["state"] = state;
                loginDic["code"] = code;
                loginDic["idToken"] = idToken;
                if (mOtherLoginListener != null)
                {
                    mOtherLoginListener.loginListener("Success", loginDic);
                }
            }
        }

        /// <summary>
        /// The sign-in page under the game canvas. A load (or failed fetch) of a URL starting with
        /// the redirect ends it: oauth_token and oauth_verifier give success, "denied" a cancel,
        /// anything else a failure. The close button is a cancel.
        /// </summary>
        private class TwitterLoginPage
        {
            /// <summary>
            /// instance doubles as the "still open" flag: Finish destroys it and sets it to null,
            /// and both handlers check it first.
            /// </summary>
            private GameObject instance;
            private Browser browser;
            private string redirectUri;
            private string mState;
            private LTBaseTwitterLoginListener mListener;

            public TwitterLoginPage(string redirect, string state, LTBaseTwitterLoginListener listener)
            {
                redirectUri = redirect;
                mState = state;
                mListener = listener;
                GameObject canvas = GameObject.Find(LTBaseDataCollector.GetInstance().CanvasName);
                instance = UnityEngine.Object.Instantiate(Resources.Load("Browser (GUI)")) as GameObject;
                // worldPositionStays is false, so the prefab keeps its local layout under the
                // canvas.
                instance.transform.SetParent(canvas.transform, false);
                // The close button is found by path inside the prefab; its click calls
                // Finish(null), which reports a cancel.
                GameObject closebtnObj = instance.transform.Find("UINavigationBar/CloseButton").gameObject;
                closebtnObj.SetActive(true);
                Button closeBtn = closebtnObj.GetComponent<Button>();
                if (closeBtn)
                {
                    closeBtn.onClick.AddListener(() => Finish(null));
                }
                browser = instance.GetComponent<Browser>();
                // Both events share one handler, so a redirect whose page fails to load still ends
                // the login with the tokens in its URL.
                browser.onLoad += CheckRedirect;
                browser.onFetchError += CheckRedirect;
            }

            public void Show(string url, float width, float height)
            {
                // Clearing all cookies first means an earlier session does not carry over, and the
                // user signs in again.
                browser.CookieManager.ClearAll();
                browser.Url = url;
                browser.Zoom = 3f;
                RectTransform rect = browser.GetComponent<RectTransform>();
                if (rect != null)
                {
                    // Example: on a 1920x1080 screen with 0.3 and 0.82, offsetMin is (672, 97.2)
                    // and offsetMax is (-672, -97.2), a centred 576 by 885.6 box when the anchors
                    // span the parent.
                    rect.offsetMin = new Vector2((Screen.width - Screen.width * width) / 2, (Screen.height - Screen.height * height) / 2);
                    rect.offsetMax = new Vector2((Screen.width * width - Screen.width) / 2, (Screen.height * height - Screen.height) / 2);
                }
            }

            private void CheckRedirect(JSONNode obj)
            {
                string url = (string)obj["url"];
                LTBaseSdkLog.Log("LTBase_TwitterLogin page url == " + url);
                // Pages before the redirect, such as the sign-in form, return here, and so does
                // any event after Finish has cleared instance.
                if (instance == null || OBRARAUtils.isEmpty(url) || !url.StartsWith(redirectUri))
                {
                    return;
                }
                Dictionary<string, string> query = new Dictionary<string, string>();
                int start = url.IndexOf('?');
                int end = url.IndexOf('#');
                string queryString = start < 0 ? "" : (end > start ? url.Substring(start + 1, end - start - 1) : url.Substring(start + 1));
                foreach (string pair in queryString.Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    // eq > 0 skips pieces with no '=' or an empty name, so a bare "denied" is
                    // dropped; a repeated key keeps its last value.
                    if (eq > 0)
                    {
                        // '+' becomes a space before unescaping, as in form encoding, so "a+b%2B"
                        // becomes "a b+".
                        query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                    }
                }
                Finish(query);
            }

            /// <summary>null is the user's close.</summary>
            private void Finish(Dictionary<string, string> query)
            {
                if (instance == null)
                {
                    return;
                }
                // Destroying and clearing instance before reporting makes a second load or click
                // during the callback return at the guard.
                UnityEngine.Object.Destroy(instance);
                instance = null;
                string token;
                string verifier;
                // A "denied" key means cancel even when tokens are present.
                if (query == null || query.ContainsKey("denied"))
                {
                    mListener.TwitterLoginCancel();
                }
                else if (query.TryGetValue("oauth_token", out token) && query.TryGetValue("oauth_verifier", out verifier)
                    && !OBRARAUtils.isEmpty(token) && !OBRARAUtils.isEmpty(verifier))
                {
                    // mState is the GUID made in StartLogin, returned unchanged.
                    mListener.TwitterLoginSuccess(mState, verifier, token);
                }
                else
                {
                    mListener.TwitterLoginFail();
                }
            }
        }
    }
}
