/*
 * Checks the SDK's start, init, login, account switch, logout and exit through its public calls,
 * each test running its steps inside Game and then checking the server's recorded state. A body
 * that sets Output has that value come back from Game, and a value passed as Game's second
 * argument is read inside the body as Input. That lets one run hand a user id to the next run or
 * to the server checks. Server settings are changed through State.With before a run to steer how
 * the SDK's requests are answered.
 */
using System.Linq;
using dravanor;
using ltbasesdk;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>Start and init, login, switch, logout and exit, through LTBaseSDK.</summary>
    public class LifecycleTests : GameTest
    {
        /// <summary>
        /// The JSON's own braces would make string.Format throw, so callers put the user id in with
        /// Replace("{0}", ...) instead.
        /// </summary>
        private const string AccountLogin = "{\"userId\":\"{0}\",\"userName\":\"player1\",\"password\":\"pass1\",\"loginType\":\"login\","
            + "\"currentUserType\":\"common\",\"originalUserType\":\"common\",\"loginTime\":\"2999-01-01 00:00:00\"}";

        [Fact]
        public void InitReachesTheServerAndTheGame()
        {
            Game(() =>
            {
                Current.Init();
                Assert.Equal("127.0.0.1", Sdk.LTBaseGetClientIP());
                Current.Frames(1);
            });
            // Polls rather than checking once, because the heartbeat can reach the server after
            // the game's run has already returned.
            Assert.True(ServerSees(s => s.Sessions.Count == 1 && s.Heartbeats.Count > 0));
        }

        [Fact]
        public void InitLimitShowsItsDialogWhoseButtonRestartsInit()
        {
            // An InitLimit of "1" makes the init answer carry a limit, so init stops at a dialog
            // instead of succeeding.
            Server.State.With(s => { s.Settings.InitLimit = "1"; s.Settings.InitLimitDesc = "closed for maintenance"; });
            Game(() =>
            {
                Sdk.LTBase_init("");
                Assert.True(Current.Until(() => Current.Button("OK") != null));
                Assert.False(LTBaseDataCollector.GetInstance().isBaseNetInitSuccess);
                Current.Click("OK");
                // Clicking OK runs init again, and the same limit brings the dialog back, so the
                // server records two sessions, one for each init.
                Assert.True(Current.Until(() => Current.Button("OK") != null));
            });
            Assert.True(ServerSees(s => s.Sessions.Count == 2));
        }

        [Fact]
        public void InitRefusedByTheServerFailsTheNextLogin()
        {
            Server.State.With(s => s.Settings.InitRefused = true);
            Game(() =>
            {
                Sdk.LTBase_init("");
                // The game still hears onInitSuccess here, but the collector's flag stays false,
                // and that flag is what makes the next login fail with Login_InitFail.
                Current.Take("onInitSuccess");
                Current.Frames(1);
                Assert.False(LTBaseDataCollector.GetInstance().isBaseNetInitSuccess);
                Sdk.LTBase_Login();
                Assert.Equal(LTBaseErrorCode.Login_InitFail.ToString(), ((ErrorMsg)Current.Take("onLoginFailed")[0]).errCode);
            });
        }

        [Fact]
        public void FirstLaunchLogsInAsTouristAndARestartLogsInAgain()
        {
            string uid = Game(() =>
            {
                Output = Current.LogIn();
            });
            // The first run logs in as a tourist, and the tourist must now be bound to a device id
            // on the server.
            Assert.True(Server.State.With(s => s.Users[uid].DeviceId != ""));
            Game(() =>
            {
                Assert.Equal(Input, Current.LogIn());
                // The login page logs the stored tourist in again, on its own device id.
                Sdk.LTBaseSDKLogout();
                Current.Frames(3);
                Sdk.LTBase_Login();
                Current.Page("/login/login_switch");
                // The answer wraps a JSON string inside JSON, so the quotes around the user id
                // show up backslash-escaped.
                Assert.Contains("\\\"userId\\\":\\\"" + Input + "\\\"", Current.Answer(Current.CallPage("invokeSdkUserLogin", "{\"userId\":\"" + Input + "\"}")));
            }, uid);
            // Exactly one user with a device id means the second launch reused the stored tourist
            // and did not register a new one.
            Assert.Equal(1, Server.State.With(s => s.Users.Values.Count(u => u.DeviceId != "")));
        }

        [Fact]
        public void UserLimitOpensTheActivationCodePromptInsteadOfLoggingIn()
        {
            Server.State.With(s => s.Settings.UserLimit = "3");
            Game(() =>
            {
                Current.Init();
                Sdk.LTBase_Login();
                Current.Page("/h5/login/prompt_cdkey");
                Current.Frames(1);
                Assert.False(Current.Has("onLoginSuccess"));
            });
        }

        [Fact]
        public void AfterLogoutLoginOpensTheLoginPageAndAStoredAccountIsRefusedOnceItsPasswordChanged()
        {
            string player = Server.State.With(s => s.Users.Values.First(u => u.UserName == "player1").UserId);
            Game(() =>
            {
                Current.LogIn();
                Sdk.LTBaseSDKLogout();
                Current.Take("onLogoutSuccess");
                Current.Frames(3);
                Sdk.LTBase_Login();
                Current.Page("/login/login_switch");
                // The stored account logs in through the page's invokeSdkLoginFinished call, and
                // that stores it on the device for the next run.
                Current.CallPage("invokeSdkLoginFinished", AccountLogin.Replace("{0}", Input));
                Assert.Equal(Input, ((UserInfo)Current.Take("onLoginSuccess")[0]).uid);
            }, player);
            Server.State.With(s => s.Users[player].Password = "changed");
            Game(() =>
            {
                Current.Init();
                Sdk.LTBase_Login();
                string init = Current.PageCall("pageInit", "/login/login_switch");
                // Once the server's password differs from the stored one, the page's init data
                // carries code 1004 and no login success follows.
                Assert.Contains("1004", init);
                Assert.False(Current.Has("onLoginSuccess"));
            });
        }

        [Fact]
        public void TapGuardDropsASecondLoginWithinThreeSeconds()
        {
            Game(() =>
            {
                Current.LogIn();
                Sdk.LTBase_Login();
                Current.Frames(2);
                Assert.False(Current.Has("onLoginSuccess"));
                // The waits of 2 and 1.5 add up to 3.5, past the three seconds the guard allows,
                // so this login call goes through.
                Current.Frames(1.5);
                Sdk.LTBase_Login();
                Current.Take("onLoginSuccess");
            });
        }

        [Fact]
        public void SwitchAccountLogsInThroughTheSwitchPageAndReportsTheSession()
        {
            string player = Server.State.With(s => s.Users.Values.First(u => u.UserName == "player1").UserId);
            Game(() =>
            {
                Current.LogIn();
                Current.Frames(3);
                Sdk.LTBaseSDKSwitchAccount();
                Current.Page("/login/login_switch");
                Current.CallPage("invokeSdkLoginFinished", AccountLogin.Replace("{0}", Input));
                Assert.Equal(Input, ((UserInfo)Current.Take("onSwitchAccountSuccess")[0]).uid);
                Current.Frames(0.5);
            }, player);
            // The switch report can arrive after the run ends, so the check polls the server.
            Assert.True(ServerSees(s => s.Reports.Any(r => r["reportType"] == "switch")));
        }

        [Fact]
        public void LogoutAndExitReachTheGameAndTheServer()
        {
            Game(() =>
            {
                Current.LogIn();
                Sdk.LTBaseSDKLogout();
                Current.Take("onLogoutSuccess");
                Assert.False(LTBaseDataCollector.GetInstance().isLogin());
                Sdk.LTBase_exit();
                Current.Take("onExitSuccess");
                Current.Frames(0.5);
            });
            Assert.True(ServerSees(s => s.Reports.Any(r => r["reportType"] == "logout") && s.Reports.Any(r => r["reportType"] == "exit")));
        }
    }
}
