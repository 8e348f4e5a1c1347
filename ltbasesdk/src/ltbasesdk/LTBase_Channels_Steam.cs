/*
 * Connects the SDK's channel interface to Steam. Init creates Steam callbacks for auth-session
 * tickets and microtransaction authorization, enables the Steam manager, builds the Apple,
 * Facebook, Google and Twitter login helpers and reports init success. An OK auth ticket goes to
 * LTBaseDataCollector.loginCheck, and an authorized microtransaction reports order success and
 * then passes the app id and order id, with the notify_url kept by Analysis_ChargrInfo, to
 * LTBase_PayResultVerify. Channel_Extend saves the caller's listener and starts a third-party
 * login, bind or Apple authorization, whose nested listener either calls a per-platform verify
 * method or reports failure straight away. loginVerify sends the credentials to a login or bind
 * request, and every outcome ends in a UnionCallBack method that hides loading and hands a
 * status/data/reset JSON string under "LoginValue" to the saved listener.
 */
using LitJson;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ltbasesdk
{
    /// <summary>
    /// Steam implementation of LTBaseInterfaceClass; CloseFloatFrame, OnDestroy, OnEnable,
    /// ShowFloatFrame and Update only log, and the three is...Enable queries always return true.
    /// </summary>
    public class LTBase_Channels_Steam : LTBaseInterfaceClass
    {
        /// <summary>
        /// Order fields are filled by Analysis_ChargrInfo; of these,
        /// OnMicroTxnAuthorizationResponse reads only notify_url, as the address that pay
        /// verification is sent to.
        /// </summary>
        private string steamOrderid = "";
        private string steamTransid = "";
        private string notify_url = "";
        private int _mTime = 600;
        private byte[] m_Ticket;
        private HAuthTicket m_HAuthTicket;
        private uint m_pcbTicket;
        /// <summary>
        /// Both handles are created in Init and kept in fields, because a Steamworks.NET Callback
        /// object that is no longer referenced can be collected, and its handler then stops being
        /// called.
        /// </summary>
        protected Callback<GetAuthSessionTicketResponse_t> m_GetAuthSessionTicketResponse;
        protected Callback<MicroTxnAuthorizationResponse_t> m_MicroTxnAuthorizationResponse;
        /// <summary>
        /// Copies the three order strings from data. When data is null the values from the previous
        /// order stay in place, and the method returns true either way.
        /// </summary>
        public override bool Analysis_ChargrInfo(JsonData data)
        {
            // The null-conditional call keeps this log line from throwing when data is null; the
            // null case is then handled by the if below.
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  Analysis_ChargrInfo data:" + data?.ToJson());
            if (data != null)
            {
                steamOrderid = data["steamOrderid"].ToString();
                steamTransid = data["steamTransid"].ToString();
                notify_url = data["notify_url"].ToString();
            }
            return true;
        }

        public override void CloseFloatFrame()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  CloseFloatFrame");
        }

        public override string getSnid()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  getSnid");
            // Returns the same constant string on every call, whatever the Steam state.
            return "2293";
        }

        public override void Goto_UserCenter()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  Goto_UserCenter");
            // Account UI is handled by LTAccount rather than by Steam.
            LTAccount.UserCenter();
        }

        /// <summary>
        /// Init order matters: the Steam callbacks are set up first, then the Steam manager, then
        /// the login helpers that Channel_Extend depends on, and init success is reported last.
        /// </summary>
        public override void Init()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  Init");
            #region Setup Steam Callbacks
            // Callback.Create registers each handler as soon as it is called, so both handlers
            // exist before the Steam manager is enabled and before Pay calls Register on the
            // second handle.
            m_GetAuthSessionTicketResponse = Callback<GetAuthSessionTicketResponse_t>.Create(OnGetAuthSessionTicketResponse);
            m_MicroTxnAuthorizationResponse = Callback<MicroTxnAuthorizationResponse_t>.Create(OnMicroTxnAuthorizationResponse);
            #endregion
            CreateSteamManager();
            // The persona name is read only when SteamManager reports Initialized, because Steam
            // API calls need an initialized API; otherwise this step is skipped without any error.
            if (SteamManager.Initialized)
            {
                string steamName = SteamFriends.GetPersonaName();
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_Channels_Steam Init SteamManager.Initialized true name : " + steamName);
            }
            // Every Channel_Extend path checks its helper for null, so a third-party login or bind
            // requested before Init does nothing and produces no callback.
            mLTBase_AppleLogin = new LTBase_AppleLogin();
            mLTBase_FacebookLogin = new LTBase_FacebookLogin();
            mLTBase_GoogleLogin = new LTBase_GoogleLogin();
            mLTBase_TwitterLogin = new LTBase_TwitterLogin();
            // Success is reported even when SteamManager.Initialized is false, because only the
            // persona-name log depends on that flag.
            LTBaseUnionCallBack.InitSucess();
        }
        /// <summary>
        /// CreateSteamManager's null test on this field passes every time, because no code in this
        /// class assigns it.
        /// </summary>
        GameObject gameObject;

        /// <summary>
        /// Enables SteamManager.Instance, which Init then checks through SteamManager.Initialized.
        /// </summary>
        private void CreateSteamManager()
        {
            if (gameObject == null)
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_Channels_Steam InitCreateSteamManager gameObject: " + gameObject?.ToString());
                SteamManager.Instance.enabled = true;
            }
        }

        public override bool isLogoutEnable()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  isLogoutEnable");
            return true;
        }

        public override bool isSwitchAccountEnable()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  isSwitchAccountEnable");
            return true;
        }

        public override bool isUserCenterEnable()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  isUserCenterEnable");
            return true;
        }

        /// <summary>
        /// Login is delegated to LTAccount, and the method returns true once that call returns,
        /// whatever the login outcome.
        /// </summary>
        public override bool Login()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  Login");
            LTAccount.Login();
            return true;
        }

        public override void logout()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  logout");
            // Logout is delegated to LTAccount; no Steam state is cleared here.
            LTAccount.logout();
        }

        public override void OnDestroy()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  OnDestroy");
        }

        public override void OnEnable()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  OnEnable");
        }

        /// <summary>
        /// Registers OnMicroTxnAuthorizationResponse on the handle that Init created, so Init must
        /// run first or the handle is null and this line throws; it then logs Steam logon and
        /// overlay state and returns true without checking either one.
        /// </summary>
        public override bool Pay()
        {
            m_MicroTxnAuthorizationResponse.Register(OnMicroTxnAuthorizationResponse);
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  Pay BLoggedOn" + SteamUser.BLoggedOn());
            LTBaseSdkLog.LogWarning("IsOverlayEnabled() : " + SteamUtils.IsOverlayEnabled());
            return true;
        }

        public override void ShowFloatFrame()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  ShowFloatFrame");
        }

        public override void SwitchAccount()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  SwitchAccount");
            // The data collector's isExecuteLogin flag is cleared before LTAccount.SwitchAccount
            // runs, so the switch starts with that flag false.
            LTBaseDataCollector.isExecuteLogin = false;
            LTAccount.SwitchAccount();
        }

        public override void Update()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  Update");
        }
        //过滤脏词
        public override string FilterDirtyWords(string words)
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  FilterDirtyWords words:" + words);
            // The input comes back unchanged, because this channel does no word filtering.
            return words;
        }

        /// <summary>
        /// The Steam id is the CSteamID's decimal string form, and the language is Steam's own
        /// game-language name as returned (for example "english"), with no conversion.
        /// </summary>
        public override JsonData channelsPayJson()
        {
            return new JsonData
            {
                ["steamid"] = SteamUser.GetSteamID().ToString(),//登录的id
                ["language"] = SteamApps.GetCurrentGameLanguage()//游戏语言
            };
        }

        /// <summary>
        /// 转换成sdk对象
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string TransferLanguage(string str)
        {
            string reultlang = "";
            switch (str)
            {
                case "arabic": reultlang = "ar"; break;
                case "bulgarian": reultlang = "bg"; break;
                case "schinese":
                    reultlang = "zh-CN";
                    break;
                case "tchinese": reultlang = "zh-TW"; break;
                case "czech": reultlang = "cs"; break;
                case "danish": reultlang = "da"; break;
                case "dutch": reultlang = "nl"; break;
                case "english":
                    reultlang = "en";
                    break;
                case "finnish": reultlang = "fi"; break;
                case "french":
                    reultlang = "fr";
                    break;
                case "german": reultlang = "de"; break;
                case "greek": reultlang = "el"; break;
                case "hungarian":
                    reultlang = "hu";
                    break;
                case "italian": reultlang = "it"; break;
                case "japanese":
                    reultlang = "ja";
                    break;
                case "koreana": reultlang = "ko"; break;
                case "norwegian": reultlang = "no"; break;
                case "polish": reultlang = "pl"; break;
                case "portuguese": reultlang = "pt"; break;
                case "brazilian":
                    reultlang = "pt-BR";
                    break;
                case "romanian": reultlang = "ro"; break;
                case "russian":
                    reultlang = "ru";
                    break;
                case "spanish": reultlang = "es"; break;
                case "latam": reultlang = "es-419"; break;
                case "swedish":
                    reultlang = "sv";
                    break;
                case "thai": reultlang = "th"; break;
                case "turkish":
                    reultlang = "tr";
                    break;
                case "ukrainian": reultlang = "uk"; break;
                case "vietnamese":
                    reultlang = "vn";
                    break;
            }
            return reultlang;
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        /// <returns></returns>
        public override bool Exit()
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Steam  Exit start");
            LTBaseUnionCallBack.exitGame();
            return true;
        }

        private void ExitDialog()
        {
            new LTMessageBoxUI(new DialogInfo
            {
                openType = OpenMessageType.Middle,
                warnInfo = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_dialog_connection_server_disconnected"),
                onMiddle = onExitClickConfirm,
            });
        }

        private void onExitClickConfirm()
        {
            LTBaseUnionCallBack.exitGame();
        }

        /// <summary>
        /// Handles Steam's reply to an auth-session ticket request. With k_EResultOK, the
        /// HAuthTicket handle's string form is sent as "ticket" to loginCheck together with
        /// userplatForm; any other result reports LOGIN_FAIL with an empty message.
        /// </summary>
        private void OnGetAuthSessionTicketResponse(GetAuthSessionTicketResponse_t pCallback)
        {
            Debug.Log("[" + GetAuthSessionTicketResponse_t.k_iCallback
                 + " - GetAuthSessionTicketResponse] - " + pCallback.m_hAuthTicket.ToString()
                 + " -- " + pCallback.m_eResult.ToString());

            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                Dictionary<string, string> dataPramas = new Dictionary<string, string>();
                dataPramas.Add("ticket", pCallback.m_hAuthTicket.ToString());
                LTBaseDataCollector.GetInstance().loginCheck(dataPramas, userplatForm);
            }
            else
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBase_Channels_Steam  Login false");
                LTBaseUnionCallBack.LoginFail(LTLogin.LOGIN_FAIL, "");
            }

        }

        /// <summary>
        /// In Steamworks.NET m_bAuthorized is a byte, so its string form is "0" or "1". A 0 is
        /// recorded as a cancel tracking point and reported as a Charging_Error payment failure; a
        /// 1 reports order success first and only then starts server verification; any other value
        /// matches neither branch and nothing is reported.
        /// </summary>
        private void OnMicroTxnAuthorizationResponse(MicroTxnAuthorizationResponse_t pCallback)
        {
            LTBaseSdkLog.Log("LTBaseSDKLog OnMicroTxnAuthorizationResponse strat");
            Debug.Log("[" + MicroTxnAuthorizationResponse_t.k_iCallback + " - MicroTxnAuthorizationResponse] - "
                + pCallback.m_unAppID.ToString() + " -- " + pCallback.m_ulOrderID.ToString() + " -- " + pCallback.m_bAuthorized.ToString());
            Debug.Log("SteamUtils.BOverlayNeedsPresent()== " + SteamUtils.BOverlayNeedsPresent());
            if (pCallback.m_bAuthorized.ToString().Equals("0"))
            {
                // 埋点点位
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_chanelpay_cancel", "渠道支付取消", "支付", "支付", "渠道支付取消:用户未授权此交易");
                LTBaseSdkLog.Log("LTBaseSDKLog" + "用户未授权此交易");
                LTBaseUnionCallBack.PaymentFail(LTBaseErrorCode.Charging_Error);
            }
            else if (pCallback.m_bAuthorized.ToString().Equals("1"))
            {
                // Success goes to the game before LTBase_PayResultVerify is called, using the
                // notify_url from the latest Analysis_ChargrInfo and the app id and order id as
                // decimal strings (for example app id 480 becomes "480").
                LTBaseUnionCallBack.PaymentOrderSuccess();
                LTBase_PayResultVerify ljPayResultVerify = new LTBase_PayResultVerify();
                ljPayResultVerify.SendPayResultToServer(notify_url, pCallback.m_unAppID.ToString(), pCallback.m_ulOrderID.ToString());
            }

        }

        public void checkTransferorder()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog 开始检查待消耗订单：checkTransferorder");
        }

        IEnumerator DoTimeConsumingTasks(float time)
        {
            while (true)
            {
                Run(this);
                yield return new WaitForSeconds(time);
            }
        }

        private void Run(object state)
        {
        }

        public void DestroyStatisticsHeartBeat()
        {
        }

        /// <summary>
        /// The listener is saved before the name is matched, so it replaces any earlier one and
        /// receives the results of this request. Names ending in Login start a login, names ending
        /// in Bind start a binding, and "appleAuthorize" starts an authorization. An unknown name
        /// only stores the listener, the method always returns null, and funName must not be null
        /// because Equals is called on it.
        /// </summary>
        public override string Channel_Extend(string funName, Dictionary<string, object> value, LTBaseExtendListener listener)
        {
            LTBaseSdkLog.LogWarning("LTBaseSDKLog LTBase_Channels_Global  Channel_Extend funName:" + funName);
            mLTBaseExtendListener = listener;
            if (funName.Equals("GoogleLogin"))
            {
                GoogleLogin(true);
            }
            else if (funName.Equals("FBLogin"))
            {
                FacebookLogin(true);
            }
            else if (funName.Equals("appleLogin"))
            {
                AppleLogin(AppleLoginListener.LOGIN_TYPE_LOGIN);
            }
            else if (funName.Equals("TwitterLogin"))
            {
                TwitterLogin(true);
            }
            else if (funName.Equals("GoogleBind"))
            {
                GoogleLogin(false);
            }
            else if (funName.Equals("FBBind"))
            {
                FacebookLogin(false);
            }
            else if (funName.Equals("appleBind"))
            {
                AppleLogin(AppleLoginListener.LOGIN_TYPE_BINDACCOUNT);
            }
            else if (funName.Equals("TwitterBind"))
            {
                TwitterLogin(false);
            }
            else if (funName.Equals("appleAuthorize"))
            {
                AppleAuthorsize();
            }
            return null;
        }

        /// <summary>
        /// Static value passed as the platform argument to loginCheck in
        /// OnGetAuthSessionTicketResponse.
        /// </summary>
        private static string userplatForm = "";
        /// <summary>
        /// Platform ids sent to the server. SteamBindListener compares the user's platform id
        /// against these to pick the login type and bound list.
        /// </summary>
        private static string userPlatformIdAppleSign = "0493";
        private static string userPlatformIdGoogle = "0494";
        private static string userPlatformIdFacebook = "0231";
        private static string userPlatformIdTwitter = "0507";

        /// <summary>
        /// Receives the Apple helper's result in one of three modes fixed at construction: login,
        /// bind or authorization. Only the exact ids "Success", "Fail" and "Cance" are handled, and
        /// any other id is ignored.
        /// </summary>
        private class AppleLoginListener : LTBaseOtherLoginListener
        {
            public static int LOGIN_TYPE_LOGIN = 0;
            public static int LOGIN_TYPE_BINDACCOUNT = 1;
            public static int LOGIN_TYPE_AUTHORSIZE = 2;

            int loginType;
            LTBase_Channels_Steam mLTBase_Channels_Steam;

            public AppleLoginListener(LTBase_Channels_Steam steam, int type)
            {
                mLTBase_Channels_Steam = steam;
                loginType = type;
            }
            public void loginListener(string id, Dictionary<string, object> arg)
            {
                if ("Success".Equals(id))
                {
                    // On success arg must hold string values for "state", "code" and "idToken"; a
                    // missing key makes the Dictionary indexer throw KeyNotFoundException.
                    string state = (string)arg["state"];
                    string code = (string)arg["code"];
                    string idToken = (string)arg["idToken"];
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global AppleLoginListener state:" + state);
                    // Login and bind both go through AppleLoginVerify with the mode turned into
                    // its isLogin flag; the remaining mode, authorization, is handled in the else
                    // branch below.
                    if (loginType == LOGIN_TYPE_LOGIN)
                    {
                        mLTBase_Channels_Steam.AppleLoginVerify(true, code, idToken);
                    }
                    else if (loginType == LOGIN_TYPE_BINDACCOUNT)
                    {
                        mLTBase_Channels_Steam.AppleLoginVerify(false, code, idToken);
                    }
                    else
                    {
                        // Authorization does not contact the server here: code and token are
                        // renamed to authorizationCode and identityToken and reported with status
                        // "0".
                        JsonData jsondata = new JsonData();
                        try
                        {
                            jsondata["authorizationCode"] = code;
                            jsondata["identityToken"] = idToken;
                        }
                        catch (JsonException e)
                        {
                            LTBaseSdkLog.Log(e.Message);
                        }
                        mLTBase_Channels_Steam.UnionCallBackAuthorsize("0", "appleLogin", jsondata);
                    }
                    return;
                }
                else if ("Fail".Equals(id))
                {
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global AppleLoginListener Fail:");
                    // Failure keeps the mode: login reports LOGIN_FAIL, bind reports a bind
                    // failure, and authorization reports status "1" with an empty param object.
                    if (loginType == LOGIN_TYPE_LOGIN)
                    {
                        mLTBase_Channels_Steam.UnionCallBackLoginFail(LTLogin.LOGIN_FAIL, "");
                    }
                    else if (loginType == LOGIN_TYPE_BINDACCOUNT)
                    {
                        mLTBase_Channels_Steam.UnionCallBackBindFail(LTLogin.LOGIN_FAIL, "");
                    }
                    else
                    {
                        mLTBase_Channels_Steam.UnionCallBackAuthorsize("1", "appleLogin", null);
                    }
                }
                else if ("Cance".Equals(id))
                {
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global AppleLoginListener Cance:");
                    // A cancel maps to LOGIN_CANCEL, so the login and bind reports carry reset
                    // "1"; authorization reports the same status "1" as a failure, so the two
                    // cannot be told apart there.
                    if (loginType == LOGIN_TYPE_LOGIN)
                    {
                        mLTBase_Channels_Steam.UnionCallBackLoginFail(LTLogin.LOGIN_CANCEL, "");
                    }
                    else if (loginType == LOGIN_TYPE_BINDACCOUNT)
                    {
                        mLTBase_Channels_Steam.UnionCallBackBindFail(LTLogin.LOGIN_CANCEL, "");
                    }
                    else
                    {
                        mLTBase_Channels_Steam.UnionCallBackAuthorsize("1", "appleLogin", null);
                    }
                }
            }
        }

        /// <summary>
        /// Routes the Twitter helper's result: isLogin true means login and false means bind, for
        /// success, failure and cancel alike.
        /// </summary>
        private class TwitterLoginListener : LTBaseOtherLoginListener
        {
            bool isLogin;
            LTBase_Channels_Steam mLTBase_Channels_Steam;

            public TwitterLoginListener(LTBase_Channels_Steam steam, bool login)
            {
                mLTBase_Channels_Steam = steam;
                this.isLogin = login;
            }
            public void loginListener(string id, Dictionary<string, object> arg)
            {
                if ("Success".Equals(id))
                {
                    string state = (string)arg["state"];
                    string code = (string)arg["code"];
                    string idToken = (string)arg["idToken"];
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global TwitterLoginListener state:" + state);
                    // The code and idToken read above become oauth_verifier and oauth_token in
                    // TwitterLoginVerify.
                    mLTBase_Channels_Steam.TwitterLoginVerify(isLogin, code, idToken);
                    return;
                }
                else if ("Fail".Equals(id))
                {
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global TwitterLoginListener Fail:");
                    if (isLogin)
                    {
                        mLTBase_Channels_Steam.UnionCallBackLoginFail(LTLogin.LOGIN_FAIL, "");
                    }
                    else
                    {
                        mLTBase_Channels_Steam.UnionCallBackBindFail(LTLogin.LOGIN_FAIL, "");
                    }
                }
                else if ("Cance".Equals(id))
                {
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global TwitterLoginListener Cance:");
                    if (isLogin)
                    {
                        mLTBase_Channels_Steam.UnionCallBackLoginFail(LTLogin.LOGIN_CANCEL, "");
                    }
                    else
                    {
                        mLTBase_Channels_Steam.UnionCallBackBindFail(LTLogin.LOGIN_CANCEL, "");
                    }
                }
            }
        }

        /// <summary>
        /// Facebook success reads only "state" and "idToken", and the token is sent to the server
        /// as accessToken.
        /// </summary>
        private class FacebookLoginListener : LTBaseOtherLoginListener
        {
            bool isLogin;
            LTBase_Channels_Steam mLTBase_Channels_Steam;

            public FacebookLoginListener(LTBase_Channels_Steam steam, bool login)
            {
                mLTBase_Channels_Steam = steam;
                this.isLogin = login;
            }
            public void loginListener(string id, Dictionary<string, object> arg)
            {
                if ("Success".Equals(id))
                {
                    string state = (string)arg["state"];
                    string idToken = (string)arg["idToken"];
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global FacebookLoginListener state:" + state);
                    mLTBase_Channels_Steam.FacebookLoginVerify(isLogin, idToken);
                    return;
                }
                else if ("Fail".Equals(id))
                {
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global FacebookLoginListener Fail:");
                    if (isLogin)
                    {
                        mLTBase_Channels_Steam.UnionCallBackLoginFail(LTLogin.LOGIN_FAIL, "");
                    }
                    else
                    {
                        mLTBase_Channels_Steam.UnionCallBackBindFail(LTLogin.LOGIN_FAIL, "");
                    }
                }
                else if ("Cance".Equals(id))
                {
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global FacebookLoginListener Cance:");
                    if (isLogin)
                    {
                        mLTBase_Channels_Steam.UnionCallBackLoginFail(LTLogin.LOGIN_CANCEL, "");
                    }
                    else
                    {
                        mLTBase_Channels_Steam.UnionCallBackBindFail(LTLogin.LOGIN_CANCEL, "");
                    }
                }
            }
        }

        /// <summary>
        /// Google success still casts "code", so that key must be present, even though
        /// GoogleLoginVerify sends only idToken.
        /// </summary>
        private class GoogleLoginListener : LTBaseOtherLoginListener
        {
            bool isLogin;
            LTBase_Channels_Steam mLTBase_Channels_Steam;

            public GoogleLoginListener(LTBase_Channels_Steam steam, bool login)
            {
                mLTBase_Channels_Steam = steam;
                this.isLogin = login;
            }
            public void loginListener(string id, Dictionary<string, object> arg)
            {
                if ("Success".Equals(id))
                {
                    string state = (string)arg["state"];
                    string code = (string)arg["code"];
                    string idToken = (string)arg["idToken"];
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global GoogleLoginListener state:" + state);
                    mLTBase_Channels_Steam.GoogleLoginVerify(isLogin, code, idToken);
                    return;
                }
                else if ("Fail".Equals(id))
                {
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global GoogleLoginListener Fail:");
                    if (isLogin)
                    {
                        mLTBase_Channels_Steam.UnionCallBackLoginFail(LTLogin.LOGIN_FAIL, "");
                    }
                    else
                    {
                        mLTBase_Channels_Steam.UnionCallBackBindFail(LTLogin.LOGIN_FAIL, "");
                    }
                }
                else if ("Cance".Equals(id))
                {
                    LTBaseSdkLog.LogWarning("LTBaseSDKLogLTBase_Channels_Global GoogleLoginListener Cance:");
                    if (isLogin)
                    {
                        mLTBase_Channels_Steam.UnionCallBackLoginFail(LTLogin.LOGIN_CANCEL, "");
                    }
                    else
                    {
                        mLTBase_Channels_Steam.UnionCallBackBindFail(LTLogin.LOGIN_CANCEL, "");
                    }
                }
            }
        }

        /// <summary>
        /// Builds {"status":"0","data":userinfo,"reset":"0"}, hides loading and passes the JSON
        /// string under "LoginValue", with an empty id, to the listener saved by Channel_Extend. If
        /// no listener was saved, the result is dropped, and token is not included.
        /// </summary>
        public void UnionCallBackLoginSuccess(string token, string userinfo)
        {
            JsonData jsondata = new JsonData();
            // The assignments are wrapped because LitJson's string-key setter can throw
            // JsonException; on a new JsonData the first string key turns it into an object, so
            // the later keys succeed.
            try
            {
                jsondata["status"] = "0";
                jsondata["data"] = userinfo;
                jsondata["reset"] = "0";
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            LTBaseDataCollector.GetInstance().hideloading();
            if (mLTBaseExtendListener != null)
            {
                Dictionary<string, object> outvalue = new Dictionary<string, object>();
                outvalue.Add("LoginValue", jsondata.ToJson());
                mLTBaseExtendListener.extendListener("", outvalue);
            }
        }
        /// <summary>
        /// Maps the code to JSON and also notifies LTBaseUnionCallBack. LOGIN_CANCEL gives status
        /// "1" and reset "1" and calls LoginCancel. The five listed failure codes give status "1"
        /// and reset "3". Any other code gives status "0" and reset "3", and both of these call
        /// LoginFail.
        /// </summary>
        public void UnionCallBackLoginFail(int code, string message)
        {
            JsonData jsondata = new JsonData();
            try
            {
                if (code == LTLogin.LOGIN_CANCEL)
                {
                    jsondata["status"] = "1";
                    jsondata["data"] = message;
                    jsondata["reset"] = "1";
                    LTBaseUnionCallBack.LoginCancel(code, message);
                }
                else if (code == LTLogin.LOGIN_KICKED
                        || code == LTLogin.LOGIN_FAIL
                        || code == LTLogin.LOGIN_VERIFY_FAIL
                        || code == LTLogin.LOGIN_SYSTEM_ERROR
                        || code == LTLogin.LOGIN_NO_FINISH)
                {
                    jsondata["status"] = "1";
                    jsondata["data"] = message;
                    jsondata["reset"] = "3";
                    LTBaseUnionCallBack.LoginFail(code, message);
                }
                else
                {
                    jsondata["status"] = "0";
                    jsondata["data"] = message;
                    jsondata["reset"] = "3";
                    LTBaseUnionCallBack.LoginFail(code, message);
                }

            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            LTBaseDataCollector.GetInstance().hideloading();
            if (mLTBaseExtendListener != null)
            {
                Dictionary<string, object> outvalue = new Dictionary<string, object>();
                outvalue.Add("LoginValue", jsondata.ToJson());
                mLTBaseExtendListener.extendListener("", outvalue);
            }
        }

        /// <summary>
        /// Sends the same JSON shape as a login success, then tells LTBaseUnionCallBack that the
        /// bind succeeded, passing code 0 and the token.
        /// </summary>
        public void UnionCallBackBindSuccess(string token, string userinfo)
        {
            JsonData jsondata = new JsonData();
            try
            {
                jsondata["status"] = "0";
                jsondata["data"] = userinfo;
                jsondata["reset"] = "0";
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            LTBaseDataCollector.GetInstance().hideloading();
            if (mLTBaseExtendListener != null)
            {
                Dictionary<string, object> outvalue = new Dictionary<string, object>();
                outvalue.Add("LoginValue", jsondata.ToJson());
                mLTBaseExtendListener.extendListener("", outvalue);
            }

            LTBaseUnionCallBack.AccountBindListener(true, 0, token);
        }

        /// <summary>
        /// Every bind failure gets status "1"; reset is "1" only for LOGIN_CANCEL and "3" for every
        /// other code. After the listener is called, AccountBindListener receives false with the
        /// original code and message.
        /// </summary>
        public void UnionCallBackBindFail(int code, string message)
        {
            JsonData jsondata = new JsonData();
            try
            {
                if (code == LTLogin.LOGIN_CANCEL)
                {
                    jsondata["status"] = "1";
                    jsondata["data"] = message;
                    jsondata["reset"] = "1";
                }
                else if (code == LTLogin.LOGIN_SYSTEM_ERROR || code == LTLogin.LOGIN_KICKED || code == LTLogin.LOGIN_NO_FINISH)
                {
                    jsondata["status"] = "1";
                    jsondata["data"] = message;
                    jsondata["reset"] = "3";
                }
                else
                {
                    jsondata["status"] = "1";
                    jsondata["data"] = message;
                    jsondata["reset"] = "3";
                }

            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            LTBaseDataCollector.GetInstance().hideloading();
            if (mLTBaseExtendListener != null)
            {
                Dictionary<string, object> outvalue = new Dictionary<string, object>();
                outvalue.Add("LoginValue", jsondata.ToJson());
                mLTBaseExtendListener.extendListener("", outvalue);
            }

            LTBaseUnionCallBack.AccountBindListener(false, code, message);
        }

        /// <summary>
        /// Status and type are copied as given. A null jparams is replaced with an empty JsonData,
        /// so "param" is always present in the JSON passed to the listener.
        /// </summary>
        public void UnionCallBackAuthorsize(string status, string type, JsonData jparams)
        {
            JsonData jsondata = new JsonData();
            try
            {
                jsondata["status"] = status;
                jsondata["type"] = type;
                if (jparams == null)
                {
                    jsondata["param"] = new JsonData();
                }
                else
                {
                    jsondata["param"] = jparams;
                }
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }
            LTBaseDataCollector.GetInstance().hideloading();
            if (mLTBaseExtendListener != null)
            {
                Dictionary<string, object> outvalue = new Dictionary<string, object>();
                outvalue.Add("LoginValue", jsondata.ToJson());
                mLTBaseExtendListener.extendListener("", outvalue);
            }
        }


        // ========================第三方登录=========================
        LTBase_AppleLogin mLTBase_AppleLogin;
        /// <summary>
        /// Login helpers created in Init; each of them stays null until Init runs.
        /// </summary>
        LTBase_FacebookLogin mLTBase_FacebookLogin;
        LTBase_GoogleLogin mLTBase_GoogleLogin;
        LTBase_TwitterLogin mLTBase_TwitterLogin;
        private LTBaseOtherLoginListener mLTBaseOtherLoginListener;
        /// <summary>
        /// Each new loginVerify call replaces these request objects, so they always hold the most
        /// recent login or bind request.
        /// </summary>
        private LTBaseLoginVerify mLTBaseLoginVerify;
        private LTBaseAccountNetBindAccount mLTBaseAccountNetBindAccount;
        /// <summary>
        /// Set by Channel_Extend and read by every UnionCallBack method to deliver results.
        /// </summary>
        private LTBaseExtendListener mLTBaseExtendListener;

        /// <summary>
        /// twitter登录
        /// </summary>
        /// <param name="isLogin"></param>
        private void TwitterLogin(bool isLogin)
        {
            // A new listener carrying this request's mode is attached before StartLogin, so the
            // result is routed as a login or a bind; when the helper is null (before Init) nothing
            // happens.
            if (mLTBase_TwitterLogin != null)
            {
                mLTBase_TwitterLogin.setLoginListener(new TwitterLoginListener(this, isLogin));
                mLTBase_TwitterLogin.StartLogin();
            }
        }
        /// <summary>
        /// 谷歌登录
        /// </summary>
        /// <param name="isLogin"></param>
        private void GoogleLogin(bool isLogin)
        {
            if (mLTBase_GoogleLogin != null)
            {
                // Same pattern as TwitterLogin: the mode-specific listener is attached, then the
                // login starts, and a null helper means nothing happens.
                mLTBase_GoogleLogin.setLoginListener(new GoogleLoginListener(this, isLogin));
                mLTBase_GoogleLogin.StartLogin();
            }
        }

        /// <summary>
        /// 苹果登录
        /// </summary>
        /// <param name="loginType"></param>
        private void AppleLogin(int loginType)
        {
            if (mLTBase_AppleLogin != null)
            {
                // The int loginType (login or bind) is passed through to AppleLoginListener, which
                // picks the verify call or the failure report from it.
                mLTBase_AppleLogin.setLoginListener(new AppleLoginListener(this, loginType));
                mLTBase_AppleLogin.StartLogin();
            }
        }

        /// <summary>
        /// 苹果授权
        /// </summary>
        private void AppleAuthorsize()
        {
            if (mLTBase_AppleLogin != null)
            {
                // Uses the same Apple helper as login, but the authorization mode makes the
                // listener report the raw code and token instead of verifying them.
                mLTBase_AppleLogin.setLoginListener(new AppleLoginListener(this, AppleLoginListener.LOGIN_TYPE_AUTHORSIZE));
                mLTBase_AppleLogin.StartLogin();
            }
        }

        /// <summary>
        /// Facebook登录
        /// </summary>
        /// <param name="isLogin"></param>
        public void FacebookLogin(bool isLogin)
        {
            if (mLTBase_FacebookLogin != null)
            {
                // A null helper means nothing happens, as with the other platforms; otherwise the
                // listener holds isLogin for success, fail and cancel.
                mLTBase_FacebookLogin.setLoginListener(new FacebookLoginListener(this, isLogin));
                mLTBase_FacebookLogin.StartLogin();
            }
        }

        /// <summary>
        /// 苹果登录验证
        /// </summary>
        /// <param name="isLogin"></param>
        /// <param name="code"></param>
        /// <param name="idToken"></param>
        public void AppleLoginVerify(bool isLogin, string code, string idToken)
        {
            Dictionary<string, string> logindata = new Dictionary<string, string>();
            // Apple credentials go out under "code" and "identityToken", tagged with the Apple
            // platform id.
            logindata.Add("code", code);
            logindata.Add("identityToken", idToken);
            loginVerify(isLogin, userPlatformIdAppleSign, logindata);
        }
        /// <summary>
        /// Facebook登录验证
        /// </summary>
        /// <param name="isLogin"></param>
        /// <param name="idToken"></param>
        public void FacebookLoginVerify(bool isLogin, string idToken)
        {
            Dictionary<string, string> logindata = new Dictionary<string, string>();
            // The Facebook idToken is sent under "accessToken", with the Facebook platform id.
            logindata.Add("accessToken", idToken);
            loginVerify(isLogin, userPlatformIdFacebook, logindata);
        }
        /// <summary>
        /// Google登录验证
        /// </summary>
        /// <param name="isLogin"></param>
        /// <param name="code"></param>
        /// <param name="idToken"></param>
        public void GoogleLoginVerify(bool isLogin, string code, string idToken)
        {
            Dictionary<string, string> logindata = new Dictionary<string, string>();
            // Only the Google idToken is sent; the code parameter is not used.
            logindata.Add("idToken", idToken);
            loginVerify(isLogin, userPlatformIdGoogle, logindata);
        }
        /// <summary>
        /// Twitter登录验证
        /// </summary>
        /// <param name="isLogin"></param>
        /// <param name="code"></param>
        /// <param name="idToken"></param>
        public void TwitterLoginVerify(bool isLogin, string code, string idToken)
        {
            Dictionary<string, string> logindata = new Dictionary<string, string>();
            // Twitter's code and token are sent as the OAuth verifier and token pair, with the
            // Twitter platform id.
            logindata.Add("oauth_verifier", code);
            logindata.Add("oauth_token", idToken);
            loginVerify(isLogin, userPlatformIdTwitter, logindata);
        }
        /// <summary>
        /// 负责登录绑定业务逻辑
        /// </summary>
        /// <param name="isLogin"></param>
        /// <param name="userplatformId"></param>
        /// <param name="logindata"></param>
        private void loginVerify(bool isLogin, string userplatformId, Dictionary<string, string> logindata)
        {
            // With isLogin true, LTBaseLoginVerify is asked for the full response and reports
            // through SteamLoginVerifyListener. Otherwise a bind request goes out with the
            // platform id and "2", reporting through SteamBindListener. Either way the request
            // object replaces the one stored from any earlier call.
            if (isLogin)
            {
                mLTBaseLoginVerify = new LTBaseLoginVerify(userplatformId, new SteamLoginVerifyListener(this, isLogin));
                mLTBaseLoginVerify.setResponseAllData(true);
                mLTBaseLoginVerify.start(logindata);
            }
            else
            {
                mLTBaseAccountNetBindAccount = new LTBaseAccountNetBindAccount(new SteamBindListener(this));
                mLTBaseAccountNetBindAccount.setResponseAllData(true);
                mLTBaseAccountNetBindAccount.sendNetBindStart(userplatformId, "2", logindata);
            }
        }

        /// <summary>
        /// Turns the login-verify outcome into the matching UnionCallBack call after hiding the
        /// loading indicator.
        /// </summary>
        private class SteamLoginVerifyListener : LTBaseLoginVerify.OnCompleteListener
        {
            bool isLogin;
            LTBase_Channels_Steam mLTBase_Channels_Steam;
            public SteamLoginVerifyListener(LTBase_Channels_Steam steam, bool login)
            {
                mLTBase_Channels_Steam = steam;
                this.isLogin = login;
            }
            public void onComplete_Fail(int code, string message)
            {
                LTBaseSdkLog.Log(" LTBaseDataCollector LTBaseLoginVerifyListener onComplete_Fail code = " + code + " message = " + message);
                LTBaseDataCollector.GetInstance().hideloading();
                // Server failure codes go through UnionCallBackLoginFail's mapping, so a code
                // outside its listed set is reported with status "0".
                mLTBase_Channels_Steam.UnionCallBackLoginFail(code, message);
            }

            public void onComplete_Success(string user_token, string userinfo)
            {
                LTBaseSdkLog.Log(" LTBaseDataCollector LTBaseLoginVerifyListener onComplete_Success userinfo = " + userinfo);
                LTBaseDataCollector.GetInstance().hideloading();
                mLTBase_Channels_Steam.UnionCallBackLoginSuccess(user_token, userinfo);
            }
        }

        /// <summary>
        /// Finishes a bind: a failure goes straight to UnionCallBackBindFail, and a success updates
        /// and saves the stored user info before reporting.
        /// </summary>
        private class SteamBindListener : LTBaseAccountNet.IAccount_Net_callback
        {

            LTBase_Channels_Steam mLTBase_Channels_Steam;

            public SteamBindListener(LTBase_Channels_Steam steam)
            {
                mLTBase_Channels_Steam = steam;
            }

            public void Fail(int code, string msg)
            {
                LTBaseSdkLog.Log(" LTBaseDataCollector GlobalBindListener Fail code = " + code + " message = " + msg);
                mLTBase_Channels_Steam.UnionCallBackBindFail(code, msg);
            }

            public void Success(string token, JsonData userinfo)
            {
                // The stored bound-platform list is reused; a null list is replaced with a new
                // JsonData so that Add below can turn it into an array.
                JsonData jbind = LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId;
                if (jbind == null)
                {
                    jbind = new JsonData();
                }
                // LTBaseAccountNetBindAccount has just set the user's platform id to the platform
                // bound, so the login type and bound list follow it. An unknown id changes neither.
                if (!OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().UserInfo.UserPlatformID))
                {
                    if (LTBaseDataCollector.GetInstance().UserInfo.UserPlatformID.Equals(userPlatformIdFacebook))
                    {
                        LTBaseDataCollector.GetInstance().UserInfo.UserLoginOtherType = LTUserInfo.USER_OTHERLOGIN_TYPE_FACEBOOK;
                        jbind.Add(userPlatformIdFacebook);
                        LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId = jbind;
                    }
                    else if (LTBaseDataCollector.GetInstance().UserInfo.UserPlatformID.Equals(userPlatformIdGoogle))
                    {
                        LTBaseDataCollector.GetInstance().UserInfo.UserLoginOtherType = LTUserInfo.USER_OTHERLOGIN_TYPE_GOOGLE;
                        jbind.Add(userPlatformIdGoogle);
                        LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId = jbind;
                    }
                    else if (LTBaseDataCollector.GetInstance().UserInfo.UserPlatformID.Equals(userPlatformIdAppleSign))
                    {
                        LTBaseDataCollector.GetInstance().UserInfo.UserLoginOtherType = LTUserInfo.USER_OTHERLOGIN_TYPE_AppleSign;
                        jbind.Add(userPlatformIdAppleSign);
                        LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId = jbind;
                    }
                    else if (LTBaseDataCollector.GetInstance().UserInfo.UserPlatformID.Equals(userPlatformIdTwitter))
                    {
                        LTBaseDataCollector.GetInstance().UserInfo.UserLoginOtherType = LTUserInfo.USER_OTHERLOGIN_TYPE_TwitterSign;
                        jbind.Add(userPlatformIdTwitter);
                        LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId = jbind;
                    }
                }
                // The user becomes a member even when the platform id matched no branch above.
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;

                // 绑定后保存本地
                LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
                LTBaseSdkLog.Log(" LTBaseDataCollector GlobalBINDVerifyListener onComplete_Success userinfo = " + LTBaseDataCollector.GetInstance().UserInfo);
                // The server's userinfo JsonData is turned into a string here, because
                // UnionCallBackBindSuccess places it as text under "data".
                mLTBase_Channels_Steam.UnionCallBackBindSuccess(token, userinfo.ToJson());

            }
        }
    }
}
