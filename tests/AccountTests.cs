/*
 * Drives the SDK's login and account pages the way a game and its web pages would. Each test body
 * runs through Game, calls the SDK's entry points and answers page functions through Current. A
 * provider page pointed at the local server stands for the provider's redirect. Results are
 * checked in the SDK's callbacks, the bind listener's record, the UI on screen and the server's
 * stored state. Where one test runs the game several times, the persisted data is deleted between
 * runs so that each login starts from nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using dravanor;
using LitJson;
using ltbasesdk;
using UnityEngine;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>Setters, the order error tip, and third-party login and bind from the SDK's pages.</summary>
    public class AccountTests : GameTest
    {
        /// <summary>Login opens the first-launch page instead of logging in a tourist.</summary>
        private void NoAutoLogin()
        {
            // Edits the test folder's copy of the config before the game starts. If the flag text
            // is not there, Replace matches nothing, the file is written back unchanged, and auto
            // login stays on.
            string prop = Path.Combine(Dir, "StreamingAssets", "prop.cfg");
            File.WriteAllText(prop, File.ReadAllText(prop).Replace("auto_login_at_first_lanch=1", "auto_login_at_first_lanch=0"));
        }

        /// <summary>The game's bind listener: records "Success type data" / "Fail type data".</summary>
        private class BindListener : LTBaseAccountBindListener
        {
            /// <summary>
            /// The list is static, so the listener object that the SDK holds and the assertions
            /// read the same list. The tests check its count and order, so it must hold only
            /// entries from the current run.
            /// </summary>
            public static readonly List<string> Heard = new List<string>();

            public void LTBaseBindSuccess(int type, string data) => Heard.Add("Success " + type + " " + data);

            public void LTBaseBindFail(int type, string data) => Heard.Add("Fail " + type + " " + data);
        }

        /// <summary>The provider's page that the SDK opened last (it may have failed to load).</summary>
        private static Browser ProviderPage()
        {
            // Waits for exactly two browsers: the SDK's page and the provider's. If a provider
            // page from an earlier call were still open, the count would be three, this would time
            // out, and the assertion would fail.
            Assert.True(Current.Until(() => Object.FindObjectsOfType<Browser>().Length == 2), "no provider page");
            return Object.FindObjectsOfType<Browser>().Last();
        }

        /// <summary>Logs in through the first-launch page with the provider (its page redirected to redirect).</summary>
        private static UserInfo ThirdLogin(string provider, string redirect)
        {
            Current.Init();
            Sdk.LTBase_Login();
            Current.Page("/login/login_first");
            // The provider goes in as a JSON string literal, quotes included. Answer later matches
            // the returned id against the SDK's pcCallback.
            string id = Current.CallPage("invokeSdkThirdLogin", "\"" + provider + "\"");
            // Pointing the provider page at the local server's redirect URL stands for the
            // provider sending the user back with a token in the query or fragment.
            ProviderPage().Url = "http://127.0.0.1:" + Port + redirect;
            JsonData value = JsonMapper.ToObject(Current.Answer(id));
            Assert.Equal("0", (string)value["status"]);
            // The answer's data is itself JSON text, and its own data member holds the user. Only
            // the string-valued members are copied into flat, which is sent back as the page's
            // login-finished data.
            JsonData user = JsonMapper.ToObject((string)value["data"])["data"], flat = new JsonData();
            foreach (string key in user.Keys.Where(k => user[k].IsString).ToList())
            {
                flat[key] = user[key];
            }
            Current.CallPage("invokeSdkLoginFinished", flat.ToJson());
            return (UserInfo)Current.Take("onLoginSuccess")[0];
        }

        [Fact]
        public void ThirdPartyLoginFromTheLoginPageReachesTheServerAndTheGame()
        {
            NoAutoLogin();
            // The uid leaves the game's process through Output, because the body captures nothing
            // and runs elsewhere.
            string uid = Game(() => Output = ThirdLogin("GoogleLogin", "/oauth/google#id_token=G-TOKEN&state=s1").uid);
            Assert.True(Server.State.With(s => s.Users[uid].ThirdKeys.Contains("0494:G-TOKEN")));
        }

        [Fact]
        public void EachProviderRedirectIsReadAndClosingThePageCancels()
        {
            NoAutoLogin();
            Game(() =>
            {
                ThirdLogin("appleLogin", "/oauth/apple?param=" + System.Uri.EscapeDataString("{\"state\":\"123\",\"code\":\"c1\",\"id_token\":\"A-TOKEN\"}"));
            });
            // Removes the previous run's persisted data so that the next login starts with no
            // saved account.
            Directory.Delete(Path.Combine(Dir, "data"), true);
            Game(() => ThirdLogin("FBLogin", "/oauth/facebook?#access_token=F-TOKEN&state=s2"));
            Directory.Delete(Path.Combine(Dir, "data"), true);
            Game(() => ThirdLogin("TwitterLogin", "/oauth/twitter?oauth_token=T-TOKEN&oauth_verifier=v1"));
            // Each of the three tokens must be on some stored user, not necessarily the same one.
            Assert.True(Server.State.With(s => new[] { "0493:A-TOKEN", "0231:F-TOKEN", "0507:T-TOKEN" }
                .All(k => s.Users.Values.Any(u => u.ThirdKeys.Contains(k)))));
            Directory.Delete(Path.Combine(Dir, "data"), true);
            Game(() =>
            {
                Current.Init();
                Sdk.LTBase_Login();
                Current.Page("/login/login_first");
                Current.CallPage("invokeSdkThirdLogin", "\"GoogleLogin\"");
                ProviderPage();
                // Closing the provider page with its CloseButton, before any redirect, must end in
                // onLoginCancel.
                Current.Click("CloseButton");
                Current.Take("onLoginCancel");
                // A redirect that carries no token (the user denied consent) fails the login.
                foreach (string[] denied in new[] { new[] { "GoogleLogin", "/oauth/google#error=access_denied&state=s1" },
                    new[] { "FBLogin", "/oauth/facebook?#error=access_denied" },
                    new[] { "appleLogin", "/oauth/apple?param=" + System.Uri.EscapeDataString("{\"state\":\"123\",\"error\":\"user_cancelled_authorize\"}") } })
                {
                    Current.CallPage("invokeSdkThirdLogin", "\"" + denied[0] + "\"");
                    ProviderPage().Url = "http://127.0.0.1:" + Port + denied[1];
                    // Take removes the callback it finds, so each denied provider needs its own
                    // onLoginFailed.
                    Current.Take("onLoginFailed");
                }
            });
        }

        [Fact]
        public void SettersReachTheTipsTheCanvasThePagesTheHeadersAndTheBindListener()
        {
            Game(() =>
            {
                Current.LogIn();
                new GameObject("GameCanvas");
                Sdk.LTBaseSetGameCanvasName("GameCanvas");
                // The locale is set before the tip is shown, so the tip's text is the English text
                // asserted next.
                Sdk.LTBaseUpdateLocale("en");
                Sdk.LTBaseShowOrderErrorTip();
                Assert.Equal("The order failed, please log in again",
                    GameObject.Find("GameCanvas").transform.Find("LTMessageBoxUI/Message").GetComponent<UnityEngine.UI.Text>().text);
                // Set before the user center opens, so the page's invokeSdkUbiDnaId answer can
                // carry it.
                Sdk.LTBaseSDKSetUbiDnaId("DNA-1");
                Sdk.LTBaseSetChannelBindAccountListener(new BindListener());
                Sdk.LTBaseSDKShowUserCenter();
                Browser center = Current.Page("/ucenter/menu");
                Assert.Equal("GameCanvas", center.transform.parent.gameObject.name);
                Assert.Contains("DNA-1", Current.Answer(Current.CallPage("invokeSdkUbiDnaId")));
                // A bind that the user cancels is answered to the page and the bind listener, and is no login cancel.
                string cancelled = Current.CallPage("invokeSdkBindThirdUser", "{\"userId\":\"\",\"type\":\"GoogleLogin\"}");
                ProviderPage();
                Current.Click("CloseButton");
                Assert.Contains("\"reset\":\"1\"", Current.Answer(cancelled));
                Assert.Equal("Fail " + LTLogin.LOGIN_CANCEL + " ", BindListener.Heard.Single());
                Assert.False(Current.Has("onLoginCancel"));
                // Set before the second bind and the role info, so the userRoleInfo header that
                // the server records carries this id.
                Sdk.LTBaseSetHoustonDevices_id("HOUSTON-1");
                Current.CallPage("invokeSdkBindThirdUser", "{\"userId\":\"" + LTBaseDataCollector.GetInstance().UserInfo.UserID + "\",\"type\":\"GoogleLogin\"}");
                ProviderPage().Url = "http://127.0.0.1:" + Port + "/oauth/google#id_token=BIND-TOKEN";
                // The bind goes through the server, so the test waits for a second entry; the
                // first entry is the cancelled bind.
                Assert.True(Current.Until(() => BindListener.Heard.Count > 1));
                Assert.StartsWith("Success 0", BindListener.Heard[1]);
                Sdk.LTBaseSDKRoleInfo(new ltbasesdk.LTRoleInfo { Sendtype = "1", RoleId = "r1" });
                // Main ends the process as soon as the body returns, so these frames give the
                // role-info request time to reach the server before the checks below.
                Current.Frames(0.5);
            });
            Assert.True(ServerSees(s => s.Headers.ContainsKey("userRoleInfo")));
            Assert.Equal("HOUSTON-1", Server.State.With(s => s.Headers["userRoleInfo"]["houstonDeviceId"]));
            Assert.True(Server.State.With(s => s.Users.Values.Any(u => u.ThirdKeys.Contains("0494:BIND-TOKEN"))));
        }

        [Fact]
        public void OrderErrorTipButtonLogsOut()
        {
            Game(() =>
            {
                Current.LogIn();
                Sdk.LTBaseShowOrderErrorTip();
                // Click takes the last Button whose child text or name is OK, so the tip's button
                // is found by its label.
                Current.Click("OK");
                Current.Take("onLogoutSuccess");
                Assert.False(LTBaseDataCollector.GetInstance().isLogin());
            });
        }
    }
}
