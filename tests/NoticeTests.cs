/*
 * Checks the SDK's login and activity notices, the game notice list and the activity detail pages
 * through its public calls. Heard stands in for the game's notice listeners and records every
 * callback as a line of text in one static list. Take waits for a matching line and removes it, so
 * each callback is counted once. SeeNotice runs one full open, pageInit and close cycle and checks
 * that no browser is left afterwards. Server settings choose whether notices exist, which server
 * ids are refused, and whether a notice page is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ltbasesdk;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>Login and activity notices, the game notice list and activity details, through LTBaseSDK.</summary>
    public class NoticeTests : GameTest
    {
        /// <summary>The game's notice listeners: each call recorded as its name and values.</summary>
        private class Heard : LTBaseSDKNoticeListener, LTBaseSDKActivityDetilsListener, LTBaseGameNoticeListener
        {
            /// <summary>
            /// The list is static, so lines from every Heard instance in a run end up in the same
            /// place.
            /// </summary>
            private static readonly List<string> all = new List<string>();

            /// <summary>The first call not yet taken whose text starts with start; fails after the timeout.</summary>
            public static string Take(string start)
            {
                // If the line never arrives, the failure message lists everything that was heard,
                // which shows which callback came instead.
                Assert.True(Current.Until(() => all.Any(h => h.StartsWith(start))), "no " + start + "; heard " + string.Join(", ", all));
                string found = all.First(h => h.StartsWith(start));
                all.Remove(found);
                return found;
            }

            /// <summary>
            /// Values are joined with single spaces, so an empty last value leaves a trailing
            /// space, as in "DetilsClose A100 ".
            /// </summary>
            private static void Add(params object[] values) => all.Add(string.Join(" ", values));
            public void LTBaseSDKLoginNoticeStart() => Add("LoginNoticeStart");
            public void LTBaseSDKLoginNoticeClose() => Add("LoginNoticeClose");
            public void LTBaseSDKNoLoginNotice() => Add("NoLoginNotice");
            public void LTBaseSDKActivityNoticeStart() => Add("ActivityNoticeStart");
            public void LTBaseSDKNoActivityNotice() => Add("NoActivityNotice");
            public void LTBaseSDKActivityNoticeClose(string data) => Add("ActivityNoticeClose", data);
            public void LTBaseSDKActivityDetilsStart(string activityId) => Add("DetilsStart", activityId);
            public void LTBaseSDKActivityDetilsClose(string activityId, string data) => Add("DetilsClose", activityId, data);
            public void LTBaseSDKNoActivityDetils(string activityId) => Add("NoDetils", activityId);
            public void getNoticeSuccess(int status, int requestStatus, string res) => Add("NoticeList", status, requestStatus, res);
            public void getNoticeFail(int code) => Add("NoticeFail", code);
        }

        /// <summary>Opens a notice; the listener hears start, the page gets pageInit, and its close is heard.</summary>
        private static void SeeNotice(Action open, string page, string start, string close)
        {
            // Clearing the recorded page calls makes sure PageCall matches this page's pageInit
            // and not one left from an earlier page.
            Current.PageCalls.Clear();
            open();
            Heard.Take(start);
            Current.PageCall("pageInit", page);
            Current.CallPage("invokeSdkCloseWebiew");
            Heard.Take(close);
            // Closing from the page must destroy the browser too, not just report the close.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Browser>());
        }

        [Fact]
        public void NoticesOnTheServerOpenTheirPagesAndLoginGoesOnAfterItsNoticeCloses()
        {
            Server.State.With(s => { s.Settings.LoginNotice = true; s.Settings.ActivityNotice = true; });
            Game(() =>
            {
                Current.Init();
                Sdk.LTBaseSetSDKNoticeListener(new Heard());
                Sdk.LTBase_Login();
                // Login opens the login notice first, and onLoginSuccess stays held back until the
                // page closes itself.
                Current.PageCall("pageInit", "/h5/notice/login");
                Current.Frames(0.5);
                Assert.False(Current.Has("onLoginSuccess"));
                Current.CallPage("invokeSdkCloseWebiew");
                Current.Take("onLoginSuccess");
                SeeNotice(() => Sdk.LTBaseOpenLoginNotice(), "/h5/notice/login", "LoginNoticeStart", "LoginNoticeClose");
                // The same notice is opened with a server id, which is sent as its own request.
                SeeNotice(() => Sdk.LTBaseOpenLoginNotice("s1"), "/h5/notice/login", "LoginNoticeStart", "LoginNoticeClose");
                SeeNotice(Sdk.LTBaseOpenActivityNotice, "/h5/notice/activity", "ActivityNoticeStart", "ActivityNoticeClose");
            });
        }

        [Fact]
        public void WithoutNoticesTheListenerHearsThereAreNone()
        {
            Server.State.With(s => { s.Settings.LoginNotice = false; s.Settings.ActivityNotice = false; });
            Game(() =>
            {
                Current.Init();
                Sdk.LTBaseSetSDKNoticeListener(new Heard());
                Sdk.LTBaseOpenLoginNotice();
                Heard.Take("NoLoginNotice");
                Sdk.LTBaseOpenActivityNotice();
                Heard.Take("NoActivityNotice");
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<Browser>());
            });
        }

        [Fact]
        public void ARefusedNoticeRequestIsNoNoticeLoginGoesOnAndTheNextRequestFetchesAgain()
        {
            // The login-time request, which has an empty server id, and the request for s0 are
            // both refused by the server.
            Server.State.With(s => { s.Settings.LoginNotice = true; s.Settings.NoticeRefusedServers.AddRange(new[] { "", "s0" }); });
            Game(() =>
            {
                Current.Init();
                Sdk.LTBaseSetSDKNoticeListener(new Heard());
                Sdk.LTBase_Login();
                // A refused request counts as having no notice, so login is not held up.
                Current.Take("onLoginSuccess");
                SeeNotice(() => Sdk.LTBaseOpenLoginNotice("s1"), "/h5/notice/login", "LoginNoticeStart", "LoginNoticeClose");
                Sdk.LTBaseOpenLoginNotice("s0");
                // s1 fetched a notice a moment ago, yet the refused s0 request still reports no
                // notice, so results are not reused across requests.
                Heard.Take("NoLoginNotice");
            });
        }

        [Fact]
        public void ARefusedActivityNoticeRequestDoesNotStopTheNextOne()
        {
            Server.State.With(s => { s.Settings.ActivityNotice = true; s.Settings.NoticeRefusedServers.Add("s0"); });
            Game(() =>
            {
                Current.LogIn();
                Sdk.LTBaseSetSDKNoticeListener(new Heard());
                // A Sendtype "0" role report sets the game server id, and the next activity notice
                // request uses that id.
                Sdk.LTBaseSDKRoleInfo(new LTRoleInfo { Sendtype = "0", GameServerId = "s0" });
                Sdk.LTBaseOpenActivityNotice();
                Heard.Take("NoActivityNotice");
                Sdk.LTBaseSDKRoleInfo(new LTRoleInfo { Sendtype = "0", GameServerId = "s1" });
                SeeNotice(Sdk.LTBaseOpenActivityNotice, "/h5/notice/activity", "ActivityNoticeStart", "ActivityNoticeClose");
            });
        }

        [Fact]
        public void LoginGoesOnWhenTheLoginNoticeHasNoPage()
        {
            // A login notice with no page must not block login; LogIn would fail if onLoginSuccess
            // never came.
            Server.State.With(s => { s.Settings.LoginNotice = true; s.Settings.LoginNoticePage = null; });
            Game(() => Current.LogIn());
        }

        [Fact]
        public void GameNoticeListGivesTheServersNoticesOfThatTypeOrTheFailureCode()
        {
            Game(() =>
            {
                Current.Init();
                Sdk.LTBaseSDKGetGameNotice(0, new Heard());
                // Type 0 answers with status 1, request status 1 and a list starting at notice
                // 101; type 1 answers with request status 2 and a list starting at 201.
                Assert.Contains("NoticeList 1 1 [{\"noticeId\":\"101\"", Heard.Take("NoticeList"));
                Sdk.LTBaseSDKGetGameNotice(1, new Heard());
                Assert.Contains("NoticeList 1 2 [{\"noticeId\":\"201\"", Heard.Take("NoticeList"));
                Sdk.LTBaseSDKGetGameNotice(7, new Heard());
                // The server has no notices of type 7, and the game hears the failure with code 0
                // instead.
                Assert.Equal("NoticeFail 0", Heard.Take("NoticeFail"));
            });
        }

        [Fact]
        public void ActivityDetailsOpenTheirPageAndAnUnknownIdLeavesNothingOnScreen()
        {
            Game(() =>
            {
                Current.Init();
                Sdk.LTBaseOpenAvtivtyDetils("A100", "3", "1", new Heard());
                Assert.Equal("DetilsStart A100", Heard.Take("DetilsStart"));
                // The detail page gets the activity id in its query string.
                Current.PageCall("pageInit", "/h5/activity/detail?activityId=A100");
                Current.Click("CloseButton");
                Assert.Equal("DetilsClose A100 ", Heard.Take("DetilsClose"));
                Sdk.LTBaseOpenAvtivtyDetils("Z9", "3", "1", new Heard());
                Assert.Equal("NoDetils Z9", Heard.Take("NoDetils"));
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<Browser>());
                // An unknown id must leave neither a browser nor the SDK's loading object on
                // screen.
                Assert.Null(UnityEngine.GameObject.Find("RalroRoLoading"));
            });
        }
    }
}
