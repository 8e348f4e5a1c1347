/*
 * Checks the SDK's pay flows, Steam and the SDK's own pay page, plus gift code exchange, through
 * its public calls. Every pay test logs in and reports a role first, because pay stops early
 * before init or login. The server's output lines are queued in served so Served can count
 * requests of one kind. The server's orders, notifies and stat logs show what actually arrived
 * there.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using dravanor;
using ltbasesdk;
using Steamworks;
using LTProduct = ltbasesdk.LTProduct;
using LTRoleInfo = ltbasesdk.LTRoleInfo;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>Pay (Steam and the SDK's own pay page) and gift codes, through LTBaseSDK.</summary>
    public class PayTests : GameTest
    {
        /// <summary>
        /// A ConcurrentQueue lets the server add lines while the test reads and counts them.
        /// </summary>
        private readonly ConcurrentQueue<string> served = new ConcurrentQueue<string>();

        public PayTests()
        {
            Server.Output = served.Enqueue;
        }

        private static LTProduct Gems()
        {
            return new LTProduct { ProductId = "p1", ProductName = "Gems", Price = "6.00", CurrencyType = "USD", BuyNum = "1" };
        }

        private static void LoginWithRole()
        {
            Current.LogIn();
            // A Sendtype "2" role report gives pay and gift codes the role and game server they
            // need.
            Sdk.LTBaseSDKRoleInfo(new LTRoleInfo { Sendtype = "2", RoleId = "r1", RoleName = "hero", GameServerId = "s1" });
        }

        private int Served(string what)
        {
            return served.Count(l => l.Contains(what));
        }

        [Fact]
        public void PayOrdersThroughSteamWhoseUnpaidAnswerFailsIt()
        {
            Game(() =>
            {
                LoginWithRole();
                Sdk.LTBase_Pay(Gems());
                // Without SteamOverlay.AuthorizeNext the Steam order is never paid, so pay fails
                // with Charging_Error.
                Assert.Equal(LTBaseErrorCode.Charging_Error.ToString(), ((ErrorMsg)Current.Take("onPayFailed")[0]).errCode);
            });
            Assert.True(ServerSees(s => s.StatLogs.Any(l => l.Id == "3005") && s.Orders.Count == 1));
            Assert.Contains("\"steamid\"", Server.State.With(s => s.Orders.Values.Single().ChannelInfo));
        }

        [Fact]
        public void AuthorizedPayIsUnknownAndReportedToTheOrdersNotifyUrlAndASecondPayWaitsForTheResult()
        {
            string order = Game(() =>
            {
                LoginWithRole();
                // Only the next Steam pay is authorized, so the result stays unknown and is left
                // to the notify.
                SteamOverlay.AuthorizeNext();
                Sdk.LTBase_Pay(Gems());
                // This second pay comes while the first is still open and gets no callback of its
                // own.
                Sdk.LTBase_Pay(Gems());
                Output = ((PayResult)Current.Take("onPayUnknown")[0]).orderID;
                Current.Frames(0.5);
                Assert.False(Current.Has("onPayUnknown") || Current.Has("onPayFailed"));
                // Once the first pay has a result, a new pay is accepted and creates a second
                // order, though it fails.
                Sdk.LTBase_Pay(Gems());
                Current.Take("onPayFailed");
            });
            Assert.True(ServerSees(s => s.Orders.Count == 2 && s.Orders[order].Notifies.Count == 1));
            // The order reported as unknown is the smaller key, meaning the first of the two
            // orders.
            Assert.Equal(order, Server.State.With(s => s.Orders.Keys.Min()));
            Assert.NotEqual("", Server.State.With(s => s.Orders[order].Notifies[0]["steamOrderId"]));
        }

        [Fact]
        public void PayBeforeInitOrLoginOrWithoutAProductGoesNoFurther()
        {
            Game(() =>
            {
                Sdk.LTBase_Pay(Gems());
                // Before init, pay only sets the collector's status text and sends nothing.
                Assert.Equal("初始化未成功 请先初始化", LTBaseDataCollector.GetInstance().StatusInfo);
                Current.Init();
                Sdk.LTBase_Pay(Gems());
                Assert.Equal("当前未登录 请先登录", LTBaseDataCollector.GetInstance().StatusInfo);
                Sdk.LTBase_Login();
                Current.Take("onLoginSuccess");
                Sdk.LTBase_Pay(null);
                Current.Frames(1);
                Assert.False(Current.Has("onPayFailed") || Current.Has("onPayUnknown"));
            });
            // A null product logs one 3005 stat containing "null" and creates no order; the two
            // earlier refusals logged no 3005.
            Assert.True(ServerSees(s => s.StatLogs.Any(l => l.Id == "3005" && l.Val.Contains("null"))));
            Assert.True(Server.State.With(s => s.Orders.Count == 0 && s.StatLogs.Count(l => l.Id == "3005") == 1));
        }

        [Fact]
        public void GiftCodeExchangeGivesTheGiftThenTheServersCodesAndTheSdksOwnWithoutARequest()
        {
            string results = Game(() =>
            {
                LoginWithRole();
                string[] codes = { "WELCOME2024", "WELCOME2024", "NOPE" };
                for (int i = 0; i < codes.Length; i++)
                {
                    Sdk.LTBaseSDKGiftCodeExchange(codes[i], "http://127.0.0.1/deliver", "ext1", new GiftListener());
                    // Waiting for each result before the next exchange keeps Results in call
                    // order.
                    Assert.True(Current.Until(() => GiftListener.Results.Count > i));
                }
                Sdk.LTBaseSDKGiftCodeExchange("", "http://127.0.0.1/deliver", "ext1", new GiftListener());
                Sdk.LTBaseSDKGiftCodeExchange("GOLD100", "", "ext1", new GiftListener());
                Sdk.LTBaseSDKGiftCodeExchange("GOLD100", "http://127.0.0.1/deliver", "ext1", null);
                Current.Frames(1);
                Output = string.Join("|", GiftListener.Results);
            });
            // WELCOME2024 succeeds with gift 9001, its repeat fails 660020 and NOPE fails 660019.
            // The empty code gives 111 and the empty deliver URL 112, and the null listener adds
            // nothing.
            Assert.Equal("success 9001 ext1|fail 660020|fail 660019|fail 111|fail 112", results);
            // Only the three exchanges with a code and a URL reached the server.
            Assert.Equal(3, Served(" 0008 "));
            Assert.Equal("9001", Server.State.With(s => s.UsedGiftCodes.Single().GiftId));
        }

        [Fact]
        public void OfficialPayOpensThePayPageWhoseResultsReachTheGame()
        {
            Game(() =>
            {
                // The channel class that LTBase_Channels_Info names cannot be made: the SDK's own pay.
                LTBase_Channels_Info.ClassName = "NoSuchChannel";
                LoginWithRole();
                Assert.True(LTBaseDataCollector.isRalroRoOfficial);
                string[] results = { "{\"payResult\":\"0\"}", "\"1\"", "\"0\"" };
                for (int i = 0; i < results.Length; i++)
                {
                    Sdk.LTBase_Pay(Gems());
                    // Earlier pay pages stay loaded, so the wait is for one more loaded pay page
                    // than before: at i of 2 it waits for a third.
                    Assert.True(Current.Until(() => UnityEngine.Object.FindObjectsOfType<Browser>().Count(b => b.IsLoaded && b.Url.EndsWith("/pcenter/index")) > i));
                    string order = LTBaseDataCollector.GetInstance().ChargeInfo.OrderId;
                    Assert.Contains("\"orderId\":\"" + order + "\"", Current.Answer(Current.CallPage("invokeSdkGetOrderInfo")));
                    // The first result is sent through invokeSdkPayResult and the other two
                    // through invokeSdkPCPayStatus; they give success, failure 103 and unknown.
                    Current.CallPage(i == 0 ? "invokeSdkPayResult" : "invokeSdkPCPayStatus", results[i]);
                }
                Assert.NotEqual("", ((PayResult)Current.Take("onPaySuccess")[0]).orderID);
                Assert.Equal("103", ((ErrorMsg)Current.Take("onPayFailed")[0]).errCode);
                Current.Take("onPayUnknown");
                // The pay page's native pay, with the SDK's own envelope, opens the H5 pay page; its close leaves the result unknown.
                Sdk.LTBase_Pay(Gems());
                Assert.True(Current.Until(() => UnityEngine.Object.FindObjectsOfType<Browser>().Count(b => b.IsLoaded && b.Url.EndsWith("/pcenter/index")) > 3));
                // The envelope is the driver id and H5 pay URL, encrypted with LTBaseSdkDes as the
                // native pay call expects.
                string envelope = LTBaseSdkDes.LTBASE_Encrypt("{\"driverid\":\"" + ObraRaWebview.DRIVERID_WXPAY_H5 + "\",\"data\":{\"url\":\"" + Input + "/h5/pay/index\"}}");
                Assert.Equal("true", Current.Answer(Current.CallPage("invokeSdkOpenNativePay", "\"" + envelope + "\"")));
                Current.Page("/h5/pay/index");
                Current.Click("CloseButton");
                Assert.Equal(LTBaseDataCollector.GetInstance().ChargeInfo.OrderId, ((PayResult)Current.Take("onPayUnknown")[0]).orderID);
            }, Server.BaseUrl);
            // Four orders: three from the loop and one from the pay that went on to the H5 page.
            Assert.Equal(4, Server.State.With(s => s.Orders.Count));
        }

        [Fact]
        public void QRCodeChargePageGetsTheOrderWithTheGamesExtendParamsAndDeliverUrl()
        {
            Game(() =>
            {
                LoginWithRole();
                // The game's extend params and deliver URL go straight to the QR code charge page,
                // which gets them in its init data.
                new LTChargeGetChargeInfo().start_PCQRcodeChargeInfo("p1", "Gems", "1", "6.00", "USD", "ext-qr", "http://game/deliver", "", "", null, "5", "0");
                string init = Current.PageCall("pageInit", "/pcenter/scan_pay");
                Assert.Contains("ext-qr", init);
                Assert.Contains("http://game/deliver", init);
            });
        }

        private class GiftListener : LTBaseGiftCodeListener
        {
            /// <summary>
            /// Static, because every exchange is given a new listener and all of their results need
            /// to be read together.
            /// </summary>
            public static readonly List<string> Results = new List<string>();

            public void GiftCodeSuccess(string giftid, string extendParams) => Results.Add("success " + giftid + " " + extendParams);

            public void GiftCodeFail(int code, string msg) => Results.Add("fail " + code);
        }
    }
}
