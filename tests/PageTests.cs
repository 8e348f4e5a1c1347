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
    public class PageTests : JobTest
    {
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
                Sdk.LTBaseOpenAgreement();
                SeePage(Sdk.LTBaseSDKShowUserCenter, "/h5/ucenter/menu");
                Assert.False(Open("/ucenter/privacy"), "the agreement is off");
                SeePage(() => Sdk.LTBaseSDKOpenWebview(Input + "/h5/pcenter/index"), "/h5/pcenter/index");
                SeePage(Sdk.LTBaseSDKFeedback, "/h5/question/question_index");
                SeePage(() => Sdk.LTBaseOpenQuestionnaire("Q1", "3", "1", new Dictionary<string, string>()), "question_index?questionId=Q1");
                SeePage(() => Sdk.LTBaseSDKOpenWebview("http://127.0.0.1:1/gone"), "ralroro_error.html");
                Sdk.LTBaseOpenAIhelp();
                Assert.Contains(Input + "/sdk3.0/customer-service-center/index.html?", Current.OpenedUrls.Single());
                Assert.Contains("&userid=" + uid + "&", Current.OpenedUrls.Single());
            }, Server.BaseUrl);
        }

        [Fact]
        public void AgreementOpensWhenTheInitAnswerTurnsItOn()
        {
            Server.State.With(s => s.Settings.Agreement = "1");
            Game(() =>
            {
                Current.Init();
                Current.Page("/h5/login/login_prompt");
                SeePage(Sdk.LTBaseOpenAgreement, "/h5/ucenter/privacy");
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
                Assert.Equal("hello", LTBaseSdkDes.LTBASE_Decrypt(secret));
                Assert.Equal("hello", Current.Answer(Current.CallPage("invokeSdkDecodeData", "\"" + secret + "\"")));
                Current.CallPage("invokeSdkOpenBrowser", "\"https://example.org/help?x=1\"");
                Assert.Equal("https://example.org/help?x=1", Current.OpenedUrls.Single());
                Assert.Equal("true", Current.Answer(Current.CallPage("invokeSdkClipboardCopy", "\"copied text\"")));
                Assert.Equal("copied text", UnityEngine.GUIUtility.systemCopyBuffer);
                string other = "{\"type\":\"webview\",\"url\":\"" + Uri.EscapeDataString(Input + "/h5/ucenter/privacy")
                    + "\",\"navbarView\":\"1\",\"closeCurrentWebview\":\"0\"}";
                Assert.Equal("true", Current.Answer(Current.CallPage("invokeSdkOpenWebview", other)));
                Current.Page("/h5/ucenter/privacy");
                Current.Click("CloseButton");
                Assert.False(Open("/h5/ucenter/privacy"));
                Current.CallPage("invokeSdkQuitApp");
                Current.Take("onExitSuccess");
            }, Server.BaseUrl);
        }
    }
}
