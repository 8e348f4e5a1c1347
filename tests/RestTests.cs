/*
 * Runs the SDK's calls inside a game session and checks the result in two places: in the running
 * game (objects on screen, messages taken with Current.Take, the local statistics store) and,
 * after the session ends, in the state the test server recorded (through ServerSees or
 * Server.State.With). Each test puts its steps in a Game callback. Server-side checks follow once
 * that callback has returned. Listener gathers SDK callbacks into one static list that the tests
 * read with Single, so each game session must start with that list empty. ScanQRCode reads back
 * whatever QR code the SDK draws, so a test can compare the shown text or follow the URL it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using dravanor;
using LitJson;
using ltbasesdk;
using ltbasesdk_statistics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using static Tests.GameSession;
using RoleInfo = ltbasesdk.LTRoleInfo;

namespace Tests
{
    /// <summary>Role info, statistics, getters, float view, QR code and wallet, limit tip and splash, onDestroy.</summary>
    public class RestTests : GameTest
    {
        /// <summary>The game's listeners: each records "name values".</summary>
        private class Listener : LTBaseUpdatePCDNPathListener, LTBaseQRcodeListener
        {
            /// <summary>
            /// Static, so every Listener instance appends to the same list and a test can read it
            /// without keeping the instance.
            /// </summary>
            public static readonly List<string> Heard = new List<string>();

            /// <summary>
            /// Records the JSON text of the path, so a test can compare the whole payload as one
            /// string.
            /// </summary>
            public void getPathSuccess(JsonData cdnPath) => Heard.Add("getPathSuccess " + cdnPath.ToJson());

            public void getPathFail(int code) => Heard.Add("getPathFail " + code);

            public void QRcodeClose() => Heard.Add("QRcodeClose");
        }

        /// <summary>
        /// Name, server and level are fixed, and only the report type and role id change. The tests
        /// use the id to find the role's traces on the server.
        /// </summary>
        private static RoleInfo Role(string type, string id)
        {
            return new RoleInfo { Sendtype = type, RoleId = id, RoleName = "Hero", GameServerId = "s1", RoleLv = "5" };
        }

        /// <summary>The text of the QR code on screen, read back from its texture (rows bottom-up).</summary>
        private static string ScanQRCode()
        {
            GameObject image = null;
            // The assignment inside the lambda keeps the object that Until found, so the line
            // after it can use it without a second Find.
            Assert.True(Current.Until(() => (image = GameObject.Find("QRCode")) != null), "no QR code");
            Texture2D texture = (Texture2D)image.GetComponent<RawImage>().texture;
            Color32[] pixels = texture.GetPixels32();
            // One byte per pixel, filled below as an 8-bit grayscale image for ZXing.
            byte[] gray = new byte[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
            {
                // GetPixels32 lists rows from the bottom up, and this flips them into top-down
                // order. For example, with width 4 and height 3, pixel i=0 (bottom-left) lands at
                // (3-1-0)*4+0 = 8, the start of the last row. Only the red channel is kept, which
                // is enough for a black-and-white code.
                gray[(texture.height - 1 - i / texture.width) * texture.width + i % texture.width] = pixels[i].r;
            }
            LuminanceSource source = new RGBLuminanceSource(gray, texture.width, texture.height, RGBLuminanceSource.BitmapFormat.Gray8);
            // PURE_BARCODE tells ZXing the image holds only the code with nothing around it, so
            // the reader skips looking for finder patterns elsewhere.
            Dictionary<DecodeHintType, object> pure = new Dictionary<DecodeHintType, object> { [DecodeHintType.PURE_BARCODE] = true };
            return new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source)), pure).Text;
        }

        [Fact]
        public void RoleInfoOfALoginReachesTheServerAndTheStatistics()
        {
            Game(() =>
            {
                // Role type "1" sent after a full login must show up both as a role record and as
                // statistics log 7 with key role-login.
                Current.LogIn();
                Sdk.LTBaseSDKRoleInfo(Role("1", "r1"));
                // Gives the game a moment to send before the session ends, because the checks
                // below read the server only after it.
                Current.Frames(1);
            });
            Assert.True(ServerSees(s => s.Roles.Any(r => r["roleId"] == "r1" && r["roleName"] == "Hero" && r["serverId"] == "s1")));
            Assert.True(ServerSees(s => s.StatLogs.Any(l => l.Id == "7" && l.Key == "role-login")));
        }

        [Fact]
        public void RoleTypesAndGuards()
        {
            Game(() =>
            {
                // Sent before Init and before login, so neither may reach the server. The last
                // assertion checks that no "before-" value arrives.
                Sdk.LTBaseSDKRoleInfo(Role("1", "before-init"));
                Current.Init();
                Sdk.LTBaseSDKRoleInfo(Role("1", "before-login"));
                Sdk.LTBase_Login();
                Current.Take("onLoginSuccess");
                // A null role must be ignored without stopping the callback, since later calls
                // still have to run.
                Sdk.LTBaseSDKRoleInfo(null);
                Sdk.LTBaseSDKRoleInfo(Role("3", "type-3"));
                // Type 0 sends nothing by itself. Its data appears in the next game log: the
                // "after-type-0" entry must contain "type-0".
                Sdk.LTBaseSDKRoleInfo(Role("0", "type-0"));
                Sdk.LTBaseSDKSendGameInfoLog("4010", "after-type-0", null);
                // Type 2 must produce log 6 with key role-register.
                Sdk.LTBaseSDKRoleInfo(Role("2", "type-2"));
                Current.Frames(1.5);
            });
            Assert.True(ServerSees(s => s.StatLogs.Any(l => l.Id == "6" && l.Key == "role-register" && l.Val.Contains("type-2"))));
            Assert.True(ServerSees(s => s.StatLogs.Any(l => l.Key == "after-type-0" && l.Val.Contains("type-0"))));
            // No role records at all and no log 7, so the type "1" call made before login produced
            // nothing.
            Assert.True(Server.State.With(s => s.Roles.Count == 0 && !s.StatLogs.Any(l => l.Id == "7")));
            Assert.False(Server.State.With(s => s.StatLogs.Any(l => l.Val.Contains("before-") || l.Val.Contains("type-3"))));
        }

        [Fact]
        public void GameLogsAreQueuedUploadedAndLeaveTheStore()
        {
            Game(() =>
            {
                List<string> logged = new List<string>();
                // Collects Unity log messages, because analytics data is checked through the log
                // and not on the server.
                Application.logMessageReceived += (message, stack, type) => logged.Add(message);
                Current.LogIn();
                LTStatisticsEntry.GetInstance().saveGameInfoLog("2991", "saved-key", new Dictionary<string, object> { ["count"] = 3 });
                LTStatisticsEntry.GetInstance().sendSdkEventLog("3003", "event-key", new Dictionary<string, object> { ["count"] = 2 });
                Sdk.LTBaseSDKSendGameInfoLog("4010", "game-key", new Dictionary<string, object> { ["level"] = "7", ["gold"] = 100 });
                Sdk.LTBaseSDKSendAnalyticsInfoLog("analytic-key", new Dictionary<string, object> { ["stage"] = "boss-3" });
                Assert.Contains(logged, m => m.Contains("analytic-key") && m.Contains("boss-3"));
                // Both pending (status "0") and in-flight (status "1") rows are gone only once
                // every upload has succeeded. The store returns null, not an empty list, when it
                // has no rows.
                Assert.True(Current.Until(() => LTStatisticsDBOption.queryStatisticsInfo("0") == null && LTStatisticsDBOption.queryStatisticsInfo("1") == null));
            });
            // Values are sent as JSON: the string "7" stays quoted and the number 100 does not.
            Assert.True(ServerSees(s => s.StatLogs.Any(l => l.Id == "4010" && l.Key == "game-key" && l.Val.Contains("\"level\":\"7\"") && l.Val.Contains("\"gold\":100"))));
            Assert.True(ServerSees(s => s.StatLogs.Any(l => l.Key == "saved-key" && l.Val.Contains("\"count\":3"))
                && s.StatLogs.Any(l => l.Key == "event-key" && l.Val.Contains("\"count\":2"))));
        }

        [Fact]
        public void LogsOutsideTheValidIdsAreDroppedAndAFailedUploadKeepsTheRowsForTheNext()
        {
            Game(() =>
            {
                Current.LogIn();
                Current.Frames(1);
                string url = LTStatisticsData.getStatisticsUrl();
                // Port 1 is not served, so every upload fails from this point until the URL is
                // restored.
                LTStatisticsData.setStatisticsUrl("http://127.0.0.1:1/st");
                // 9999 lies outside the accepted ids, so this log must never be queued or sent.
                Sdk.LTBaseSDKSendGameInfoLog("9999", "invalid-id", null);
                Sdk.LTBaseSDKSendGameInfoLog("4010", "kept", null);
                // After the failed upload, "kept" must be back among the pending rows, with
                // nothing stuck in status "1", so it can go out with the next upload.
                Assert.True(Current.Until(() => LTStatisticsDBOption.queryStatisticsInfo("0")?.Any(r => (string)r["INFOKEY"] == "kept") == true
                    && LTStatisticsDBOption.queryStatisticsInfo("1") == null));
                LTStatisticsData.setStatisticsUrl(url);
                // With the URL restored, this new log starts an upload that must carry "kept" as
                // well, which the server check below confirms.
                Sdk.LTBaseSDKSendGameInfoLog("4012", "next", null);
                Assert.True(Current.Until(() => LTStatisticsDBOption.queryStatisticsInfo("0") == null && LTStatisticsDBOption.queryStatisticsInfo("1") == null));
            });
            Assert.True(ServerSees(s => s.StatLogs.Any(l => l.Key == "kept") && s.StatLogs.Any(l => l.Key == "next")));
            Assert.False(Server.State.With(s => s.StatLogs.Any(l => l.Key == "invalid-id")));
        }

        [Fact]
        public void GettersAnswerFromTheConfigTheInitAndTheChannel()
        {
            Game(() =>
            {
                Current.LogIn();
                // Service, channel, locale, device group and op ids come from the config, the init
                // reply and the channel, in that order.
                Assert.Equal(new[] { "1001", "2293", "01", "1", "1", "steam" }, new[] { Sdk.LTBase_GetServiceId(), Sdk.LTBase_GetChannelId(),
                    Sdk.LTBase_GetLocaleId(), Sdk.LTBase_GetDeviceGroupId(), Sdk.LTBase_GetOpId(), Sdk.LTBase_GetChannelName() });
                // The service code is Base64 text. Its decoded form must hold the logged-in user's
                // id between two '|' separators.
                string code = Encoding.UTF8.GetString(Convert.FromBase64String(Sdk.LTBaseSDKgetServicecode()));
                Assert.Contains("|" + LTBaseDataCollector.GetInstance().UserInfo.UserID + "|", code);
                // The client IP is the address the test server saw, which is loopback here.
                Assert.Equal("127.0.0.1", Sdk.LTBaseGetClientIP());
                Assert.Equal("2293", Sdk.getsnId());
                Assert.True(Sdk.isLogoutEnable() && Sdk.isSwitchAccountEnable() && Sdk.isUserCenterEnable());
                Assert.Equal("a word", Sdk.LTBaseFilterDirtyWords("a word"));
                Sdk.LTBaseSDKgetUpdateCDNPath(new Listener());
                // The listener is called before the call returns, with a JSON array holding the
                // CDN URL from the init reply.
                Assert.Equal("getPathSuccess [\"http://127.0.0.1:" + Port + "/cdn/res\"]", Listener.Heard.Single());
            });
        }

        [Fact]
        public void CdnPathFallsBackToTheStoredListThenToTheConfig()
        {
            // A first session with a successful init leaves the stored data under Dir/data, which
            // the first refused run below relies on.
            Game(() => Current.Init());
            Server.State.With(s => s.Settings.InitRefused = true);
            Action refusedInit = () =>
            {
                // Asked before init and again after the refused init, so one run shows both
                // answers in order.
                Sdk.LTBaseSDKgetUpdateCDNPath(new Listener());
                Sdk.LTBase_init("");
                Current.Frames(1);
                Sdk.LTBaseSDKgetUpdateCDNPath(new Listener());
                // Output is what Game returns, so each run's list of callbacks can be compared as
                // one string.
                Output = string.Join(" | ", Listener.Heard);
            };
            string stored = "getPathSuccess [\"http://127.0.0.1:" + Port + "/cdn/res\"]";
            // With stored data, both calls answer with the stored list, even though init was
            // refused.
            Assert.Equal(stored + " | " + stored, Game(refusedInit));
            // With the stored data gone, only the config remains to fall back on.
            System.IO.Directory.Delete(System.IO.Path.Combine(Dir, "data"), true);
            // Before init the path request fails with 501. After the refused init it answers with
            // an object of source domain and domain list, not an array.
            Assert.Equal("getPathFail 501 | getPathSuccess {\"sourceDomain\":\"127.0.0.1:" + Port + "\",\"domainList\":\"127.0.0.1:" + Port + "/cdn\"}", Game(refusedInit));
        }

        [Fact]
        public void FloatViewShowsAfterLoginAndItsItemsRunTheirCalls()
        {
            Game(() =>
            {
                Current.Init();
                Sdk.LTBaseSDKFloatViewFunction();
                // The float view must not exist before login.
                Assert.Null(GameObject.Find("LTBaseFloatView"));
                Sdk.LTBase_Login();
                Current.Take("onLoginSuccess");
                Assert.Equal("Canvas", GameObject.Find("LTBaseFloatView").transform.parent.gameObject.name);
                // Process 4 must remove the float view, and process 3 must bring it back, because
                // the click on userCenter below needs it.
                Sdk.LTBaseSendGameProcess(4);
                Assert.Null(GameObject.Find("LTBaseFloatView"));
                Sdk.LTBaseSendGameProcess(3);
                Current.Click("userCenter");
                // The user center opens on its menu page, whose logout button must also remove the
                // float view.
                Current.Page("/ucenter/menu");
                Current.Click("logout");
                Current.Take("onLogoutSuccess");
                Assert.Null(GameObject.Find("LTBaseFloatView"));
            });
        }

        [Fact]
        public void QRCodeShowsItsTextAndClosesAndTheWalletBindsWhenScanned()
        {
            Game(() =>
            {
                Current.LogIn();
                Sdk.LTBaseShowQRcode("game text", new Listener());
                // The text drawn in the code must decode back to exactly the text the game passed.
                Assert.Equal("game text", ScanQRCode());
                Sdk.LTBaseCloseQRcode();
                Assert.Null(GameObject.Find("QRCode"));
                // Closing the code notifies the listener exactly once and also sends the game the
                // SdkQRcodeClose message.
                Assert.Equal("QRcodeClose", Listener.Heard.Single());
                Current.Take("SdkQRcodeClose");
                Sdk.LTMethodName_CheckBindHuoBIGS();
                // "0" before any bind, once the user is logged in. The next test shows "-1"
                // without login.
                Assert.Equal("0", Current.Take("CheckBindHuoBIGSResult")[0]);
                Sdk.LTMethodName_BindHuoBIGS();
                string scanned = ScanQRCode();
                Assert.Contains("/wallet/confirm?code=", scanned);
                // Loading the URL from the code stands in for scanning it with a phone, and the
                // server confirms the bind.
                new WebClient().DownloadString(scanned);
                object[] bound = Current.Take("BindHuoBIGSResult");
                Assert.Equal("1", bound[0]);
                Sdk.LTMethodName_CheckBindHuoBIGS();
                // The second value of the bind result must be what a later check returns, so it
                // describes the bound wallet.
                Assert.Equal(bound[1], Current.Take("CheckBindHuoBIGSResult")[1]);
            });
            // Exactly one wallet record must exist on the server, and it must be bound.
            Assert.True(Server.State.With(s => s.Wallets.Values.Single().Bound));
        }

        [Fact]
        public void WalletBindEndsAtZeroWhenTheQRCodeIsClosedAndAtMinusOneWithoutLogin()
        {
            Game(() =>
            {
                Current.Init();
                Sdk.LTMethodName_CheckBindHuoBIGS();
                // "-1" when the user has not logged in.
                Assert.Equal("-1", Current.Take("CheckBindHuoBIGSResult")[0]);
                Sdk.LTBase_Login();
                Current.Take("onLoginSuccess");
                Sdk.LTMethodName_BindHuoBIGS();
                ScanQRCode();
                Current.Click("CloseButton");
                // Closing the code ends the bind with "0" and an empty second value.
                Assert.Equal(new object[] { "0", "" }, Current.Take("BindHuoBIGSResult"));
                Current.Frames(4);
                // No later result may arrive, so closing the code also stops the bind from waiting
                // for confirmation.
                Assert.False(Current.Has("BindHuoBIGSResult"));
            });
        }

        [Fact]
        public void LimitTipShowsTheInitLimitAndTheSplashScreenGoesAfterTwoSeconds()
        {
            // A non-empty limit with its text makes the init reply carry a limit, and init then
            // shows a tip with an OK button.
            Server.State.With(s => { s.Settings.InitLimit = "1"; s.Settings.InitLimitDesc = "closed for maintenance"; });
            Game(() =>
            {
                Sdk.LTBase_init("");
                Assert.True(Current.Until(() => Current.Button("OK") != null));
                Sdk.LimitTipsUI();
                // Two Text objects with the limit text: the one from init and the one LimitTipsUI
                // opened again.
                Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Text>().Count(t => t.text == "closed for maintenance"));
                Sdk.ShowSplashScreen();
                Assert.Equal("Canvas", GameObject.Find("SplashScreen").transform.parent.gameObject.name);
                Current.Frames(1.5);
                // Still shown at 1.5 and gone shortly after, which fits the two seconds in the
                // test's name.
                Assert.NotNull(GameObject.Find("SplashScreen"));
                Assert.True(Current.Until(() => GameObject.Find("SplashScreen") == null, 1));
            });
        }

        [Fact]
        public void OnDestroyStopsTheHeartbeatAndTheWalletPolling()
        {
            Game(() =>
            {
                Current.LogIn();
                Sdk.LTMethodName_BindHuoBIGS();
                // Completes the bind on the server side, so only a wallet check still running
                // could report it to the game.
                new WebClient().DownloadString(ScanQRCode());
                Sdk.onDestroy();
                // The heartbeat's first beat comes 100 ms after it starts: one started just before onDestroy must not beat.
                Sdk.LTBaseSDKRoleInfo(Role("2", "after-destroy"));
                // Started directly on the account heartbeat and stopped at once by the second
                // onDestroy.
                LTBaseDataCollector.GetInstance().getLTAccountHeartBeat().startHeartbeat(true);
                Sdk.onDestroy();
                Current.Frames(4);
                // Four frames later no bind result has reached the game, so onDestroy stopped the
                // wallet polling.
                Assert.False(Current.Has("BindHuoBIGSResult"));
            });
            // No heartbeat may carry the role sent after the first onDestroy.
            Assert.False(Server.State.With(s => s.Heartbeats.Any(h => h["roleId"] == "after-destroy")));
        }
    }
}
