/*
 * Checks the SDK's web pages and the calls those pages make back into it, all through the SDK's
 * public calls. Open looks through the live Browser objects for a URL part, and SeePage uses it to
 * confirm a page closes itself once it has had pageInit. Page calls are sent with CallPage and
 * their answers read back with Answer, while system-browser opens are read from OpenedUrls.
 * Several tests pass Server.BaseUrl as Input so that page URLs can point at the test server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dravanor;
using ltbasesdk;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>The SDK's web pages and the page calls they rest on, through LTBaseSDK.</summary>
    public class PageTests : GameTest
    {
        /// <summary>
        /// A page counts as open while any live Browser's URL contains the part, so a page that
        /// closed but was not destroyed would still count.
        /// </summary>
        private static bool Open(string pathPart) => UnityEngine.Object.FindObjectsOfType<Browser>().Any(b => b.Url.Contains(pathPart));

        /// <summary>Opens a page; it gets pageInit, and its own close call closes it.</summary>
        private static void SeePage(Action open, string page)
        {
            Current.PageCalls.Clear();
            open();
            Current.PageCall("pageInit", page);
            Current.CallPage("invokeSdkCloseWebiew");
            Assert.False(Open(page));
        }

        [Fact]
        public void EachPageOpensWithPageInitAndClosesFromThePage()
        {
            Game(() =>
            {
                string uid = Current.LogIn();
                // With the agreement setting off, this call opens no page; that is checked once
                // the user center has closed.
                Sdk.LTBaseOpenAgreement();
                SeePage(Sdk.LTBaseSDKShowUserCenter, "/h5/ucenter/menu");
                Assert.False(Open("/ucenter/privacy"), "the agreement is off");
                SeePage(() => Sdk.LTBaseSDKOpenWebview(Input + "/h5/pcenter/index"), "/h5/pcenter/index");
                SeePage(Sdk.LTBaseSDKFeedback, "/h5/question/question_index");
                SeePage(() => Sdk.LTBaseOpenQuestionnaire("Q1", "3", "1", new Dictionary<string, string>()), "question_index?questionId=Q1");
                // Nothing listens on port 1, so the webview falls back to the SDK's error page.
                SeePage(() => Sdk.LTBaseSDKOpenWebview("http://127.0.0.1:1/gone"), "ralroro_error.html");
                Sdk.LTBaseOpenAIhelp();
                // Single holds because customer service is the first and only URL sent to the
                // system browser in this run.
                Assert.Contains(Input + "/sdk3.0/customer-service-center/index.html?", Current.OpenedUrls.Single());
                Assert.Contains("&userid=" + uid + "&", Current.OpenedUrls.Single());
            }, Server.BaseUrl);
        }

        [Fact]
        public void AgreementOpensWhenTheInitAnswerTurnsItOn()
        {
            // An Agreement of "1" in the init answer makes init open the login prompt page.
            Server.State.With(s => s.Settings.Agreement = "1");
            Game(() =>
            {
                Current.Init();
                Current.Page("/h5/login/login_prompt");
                SeePage(Sdk.LTBaseOpenAgreement, "/h5/ucenter/privacy");
            });
        }

        /// <summary>The game's agreement listener: keeps the details it is given.</summary>
        private class AgreementListener : LTBaseUserAgreementListener
        {
            /// <summary>
            /// Kept static because the SDK calls back on the instance it holds, and the body reads
            /// the result after the call returns.
            /// </summary>
            public static LitJson.JsonData Details;

            public void UserAgreementOpen()
            {
            }

            public void UserAgreementResult(bool isAgree, LitJson.JsonData agreeDetails) => Details = agreeDetails;
        }

        [Fact]
        public void AnAcceptedAgreementIsReplayedAsItsObjectAfterInitAndAfterAFailedInit()
        {
            Server.State.With(s => s.Settings.Agreement = "1");
            Action replay = () =>
            {
                // The accepted version "1" and its data are stored beforehand, so init replays
                // them as an object to the listener instead of asking again.
                LTBaseDataCollector.GetInstance().isRepeatAgreementCallBack = true;
                LTBaseDataCollector.GetInstance().AgreementListener = new AgreementListener();
                OBRARAUtils.SetString("sp_agreement_version_Key", "1");
                OBRARAUtils.SetString("sp_agreement_data_Key", "{\"marketingPurposes\":\"1\"}");
                Sdk.LTBase_Start();
                Sdk.LTBase_init("1.0.0", "1", "");
                Assert.True(Current.Until(() => AgreementListener.Details != null), "no agreement replayed");
                Output = (string)AgreementListener.Details["marketingPurposes"];
            };
            Assert.Equal("1", Game(replay));
            // The second run refuses init, and the stored agreement must still be replayed.
            Server.State.With(s => s.Settings.InitRefused = true);
            Assert.Equal("1", Game(replay));
        }

        [Fact]
        public void UpdatePromptShowsTheUpdateAndAVersionDeclinedThereIsNotOfferedAgain()
        {
            Server.State.With(s => { s.Settings.LatestVersion = "2.0.0"; s.Settings.UpdateDescription = "New maps."; s.Settings.UpdateFileSize = null; });
            Game(() =>
            {
                Sdk.LTBase_Start();
                Sdk.LTBase_init("1.0.0", "1", "");
                Current.Page("/h5/login/login_prompt");
                string update = Current.Answer(Current.CallPage("invokeSdkGameUpdateInfo", "{}"));
                // With an update size of null, the update info still has update type 2, version
                // 2.0.0 and the description.
                Assert.Contains("\"updateType\":2,\"version\":\"2.0.0\"", update);
                Assert.Contains("\"description\":\"New maps.\"", update);
                Current.CallPage("invokeSdkSetUpdatePrompt", "{\"version\":\"2.0.0\",\"prompt\":false}");
            });
            Game(() =>
            {
                Current.Init();
                // The update type for a version declined on the prompt page changes from 2 to 3 in
                // the next run.
                Assert.Equal(3, LTBaseDataCollector.GetInstance().getUpdateInfo().getUpdateType());
            });
        }

        [Fact]
        public void PageCallsAnswerThroughPcCallback()
        {
            Game(() =>
            {
                Current.Init();
                Sdk.LTBaseSDKOpenWebview(Input + "/h5/ucenter/menu");
                Current.Page("/h5/ucenter/menu");
                // Before any login, the page sees an empty list of logged-in users.
                Assert.Equal("[]", Current.Answer(Current.CallPage("invokeSdkGetLoginedUsers")));
                Current.CallPage("invokeSdkCloseWebiew");
                Sdk.LTBase_Login();
                string uid = ((UserInfo)Current.Take("onLoginSuccess")[0]).uid;
                Sdk.LTBaseSDKShowUserCenter();
                Current.Page("/h5/ucenter/menu");
                Assert.Contains("{\"userId\":\"" + uid + "\"", Current.Answer(Current.CallPage("invokeSdkGetCurrentUser")));
                Assert.StartsWith("[{\"userId\":\"" + uid + "\"", Current.Answer(Current.CallPage("invokeSdkGetLoginedUsers")));
                Assert.Equal(Sdk.LTBase_GetServiceId(),
                    Current.Answer(Current.CallPage("invokeSdkGetConfigMessage", "{\"fileName\":\"ltgame.cfg\",\"key\":\"serviceId\"}")));
                string secret = Current.Answer(Current.CallPage("invokeSdkEncryptData", "\"hello\""));
                // Encryption on the page and LTBaseSdkDes give the same result, and decoding
                // through the page gives back the text.
                Assert.Equal("hello", LTBaseSdkDes.LTBASE_Decrypt(secret));
                Assert.Equal("hello", Current.Answer(Current.CallPage("invokeSdkDecodeData", "\"" + secret + "\"")));
                Current.CallPage("invokeSdkOpenBrowser", "\"https://example.org/help?x=1\"");
                Assert.Equal("https://example.org/help?x=1", Current.OpenedUrls.Single());
                Assert.Equal("true", Current.Answer(Current.CallPage("invokeSdkClipboardCopy", "\"copied text\"")));
                Assert.Equal("copied text", UnityEngine.GUIUtility.systemCopyBuffer);
                // The target URL is escaped with EscapeDataString, which is why the replace below
                // swaps the escaped base URL and not the plain one.
                string other = "{\"type\":\"webview\",\"url\":\"" + Uri.EscapeDataString(Input + "/h5/ucenter/privacy")
                    + "\",\"navbarView\":\"1\",\"closeCurrentWebview\":\"0\"}";
                Assert.Equal("true", Current.Answer(Current.CallPage("invokeSdkOpenWebview", other)));
                Current.Page("/h5/ucenter/privacy");
                Current.Click("CloseButton");
                Assert.False(Open("/h5/ucenter/privacy"));
                // A page of another site opens in the system browser, not in a webview with the SDK's functions.
                Current.CallPage("invokeSdkOpenWebview", other.Replace(Uri.EscapeDataString(Input), "https%3A%2F%2Fexample.org"));
                // Last is needed because the system browser was already opened once earlier in
                // this test.
                Assert.Equal("https://example.org/h5/ucenter/privacy", Current.OpenedUrls.Last());
                Assert.False(Open("example.org"));
                Current.CallPage("invokeSdkUbiPrivacySettingSet", "{\"personalizedDiscounts\":\"1\",\"marketingPurposes\":\"0\"}");
                Assert.Equal("{\"personalizedDiscounts\":\"1\",\"marketingPurposes\":\"0\"}", Current.Answer(Current.CallPage("invokeSdkUbiPrivacySettingGet")));
                string upgrade = "{\"userId\":\"" + uid + "\",\"userName\":\"upgraded\",\"bindChannelIds\":[\"0494\"]}";
                Assert.Equal("true", Current.Answer(Current.CallPage("invokeSdkUserUpgradeNotify", upgrade)));
                // The upgrade notice renames the user in the local database.
                Assert.Equal("upgraded", LTUserInfoDatabase.getUserInfo_id(uid).UserName);
                Current.CallPage("invokeSdkQuitApp");
                Current.Take("onExitSuccess");
            }, Server.BaseUrl);
        }
    }
}
