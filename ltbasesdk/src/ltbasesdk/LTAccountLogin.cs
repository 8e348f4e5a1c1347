/*
 * Starts account logins by password, stored access token or tourist device id, and handles the
 * password and tourist results that decide what the player sees next. LTAccountLogin wraps three
 * network helpers, each built with its own callback. It keeps the account and password in static
 * fields that Login_Net_callback_login reads later, so they must be set before a password login is
 * sent. Each Success parses the server user data into LTBaseDataCollector's UserInfo, saves it to
 * LTUserInfoDatabase, then opens a web page for an extra step or reports LoginSuccess. Each Fail
 * reports analytics events and passes an error JSON to LTAccount.Login_autom.
 */
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// 类说明：账号系统/登录接口实现类
    /// </summary>
    public class LTAccountLogin
    {
        private LTBaseAccountNetLogin mAccount_Net_Login;
        private LTBaseAccountNetLoginQuick mAccount_Net_Quick;
        /// <summary>
        /// Static so that the callback classes, which hold no reference to this instance, can read
        /// the values. Each later login overwrites them.
        /// </summary>
        public static string mAccount;
        public static string mPwd;
        private LTBaseLoginByAccessToken mAccount_Net_ByAccessToken;
        public LTAccountLogin()
        {
            // Each helper gets a new callback object. The callbacks take no reference to this
            // class and work only through LTBaseDataCollector and the static fields.
            mAccount_Net_Login = new LTBaseAccountNetLogin(new Login_Net_callback_login());
            mAccount_Net_Login.setLoginNetCallback(null);
            mAccount_Net_Quick = new LTBaseAccountNetLoginQuick(new Login_Net_callback_Quick());
            mAccount_Net_Quick.setLoginNetCallback(null);
            mAccount_Net_ByAccessToken = new LTBaseLoginByAccessToken(new ByAccessTokenCallback());
            mAccount_Net_ByAccessToken.setLoginByAccessCallback(null);
        }

        public interface Login_callback
        {
            //成功
            void Login_Success(int flag, string token, JsonData userinfo, bool isRemember, string pwd);
        }


        /// <summary>
        /// Logs in with userinfo.UserLoginToken; username and pwd are only stored in the static
        /// fields. showName is worked out for the log alone. Members get their phone, email or user
        /// name by CurrentUserType. Third-party users other than Facebook, Google, Apple and
        /// Twitter get UserNick, and everyone else keeps an empty name.
        /// </summary>
        public void Login_AutoLogin_accessToken(string username, string pwd, LTUserInfo userinfo)
        {
            string showName = "";
            // 账号登录账号名显示
            mAccount = username;
            mPwd = pwd;
            if (userinfo.UserType == LTUserInfo.USER_TYPE_Member)
            {
                if (userinfo.CurrentUserType.Equals("phone"))
                {
                    showName = userinfo.UserPhone;
                }
                else if (userinfo.CurrentUserType.Equals("email"))
                {
                    showName = userinfo.UserEmail;
                }
                else
                {
                    showName = userinfo.UserName;
                }
            }
            else
            {
                if (userinfo.UserType == LTUserInfo.USER_TYPE_OtherUser && userinfo.UserLoginOtherType != LTUserInfo.USER_OTHERLOGIN_TYPE_FACEBOOK
                                           && userinfo.UserLoginOtherType != LTUserInfo.USER_OTHERLOGIN_TYPE_GOOGLE
                                           && userinfo.UserLoginOtherType != LTUserInfo.USER_OTHERLOGIN_TYPE_AppleSign
                                           && userinfo.UserLoginOtherType != LTUserInfo.USER_OTHERLOGIN_TYPE_TwitterSign)
                {
                    showName = userinfo.UserNick;
                }
            }
            LTBaseSdkLog.Log("showName ==== " + showName);
            LTBaseSdkLog.Log("  username = " + username);
            mAccount_Net_ByAccessToken.LoginByAccessToken(userinfo.UserLoginToken);
        }

        /// <summary>
        /// 自动登录
        /// </summary>
        /// <param name="username"></param>
        /// <param name="pwd"></param>
        public void Login_AutoLogin(string username, string pwd, LTUserInfo userinfo)
        {
            // Sends the saved account and password again as a password login, so the result
            // arrives in Login_Net_callback_login. For third-party users the display name comes
            // from nickName in the saved return JSON. A missing key or a non-string value is
            // caught and logged, leaving the name empty.
            string showName = "";
            // 账号登录账号名显示
            mAccount = username;
            // mPwd must be set before Login is called, because Login_Net_callback_login.Success
            // copies it into UserInfo.UserPwd.
            mPwd = pwd;
            if (userinfo.UserType == LTUserInfo.USER_TYPE_Member)
            {
                if (userinfo.CurrentUserType.Equals("phone"))
                {
                    showName = userinfo.UserPhone;
                }
                else if (userinfo.CurrentUserType.Equals("email"))
                {
                    showName = userinfo.UserEmail;
                }
                else
                {
                    showName = userinfo.UserName;
                }
            }
            else
            {
                if (userinfo.UserType == LTUserInfo.USER_TYPE_OtherUser)
                {
                    JsonData json = userinfo.getUserReturnJson();
                    if (json != null)
                    {
                        try
                        {
                            showName = (string) json["nickName"];
                        }
                        catch (JsonException e)
                        {
                            LTBaseSdkLog.Log(e.Message);
                        }
                        catch (System.Exception e)
                        {
                            LTBaseSdkLog.Log(e.Message);
                        }
                    }
                }
            }

            LTBaseSdkLog.Log("showName ==== " + showName);
            LTBaseSdkLog.Log("  username = " + username);

            mAccount_Net_Login.Login(username, pwd, false);
        }

        /// <summary>
        /// 游客登陆并去验证
        /// </summary>
        /// <param name="userid"></param>
        public void Login_TouristAuth(string userid)
        {
            // With a stored random device id, the tourist logs in with that id. With none, the
            // stored record for userid is deleted and quick login still starts, passing the empty
            // value on. Both paths end in Login_Net_callback_Quick.
            string DeviceId = LTBaseAccountNetLoginQuick.GetUserRandomDeviceId();
            if (!OBRARAUtils.isEmpty(DeviceId))
            {
                TouristAuth(DeviceId);
            }
            else
            {
                LTUserInfoDatabase.deleteforid(userid);
                mAccount_Net_Quick.Login_Quick(DeviceId);
            }
        }

        /// <summary>
        /// 暂时这样提供 兼容预Api
        /// </summary>
        /// <param name="username"></param>
        /// <param name="pwd"></param>
        public void LTBase_Login_SupportPreApi(string username, string pwd)
        {
            // Unlike Login_AutoLogin, this shows the loading indicator first. The password
            // callback hides it on both success and failure.
            mAccount = username;
            mPwd = pwd;
            LTBaseDataCollector.GetInstance().startloading();
            mAccount_Net_Login.Login(username, pwd, false);
        }

        private void TouristAuth(string RandomDeviceId)
        {
            // Only this tourist path records the device id in mAccount.
            mAccount = RandomDeviceId;
            mAccount_Net_Quick.Login_Quick(mAccount);
        }

        public void Login_Tourist()
        {
            string RandomDeviceId = LTBaseAccountNetLoginQuick.GetUserRandomDeviceId();
            // Passes the stored id as it is, even when empty, and leaves the static fields
            // unchanged.
            mAccount_Net_Quick.Login_Quick(RandomDeviceId);
        }
    }

    #region 账号密码登录 账户系统验证

    /// <summary>
    /// Handles the results of password logins started by LTAccountLogin.
    /// </summary>
    public class Login_Net_callback_login : LTBaseAccountNet.IAccount_Net_callback
    {
        public void Fail(int code, string msg)
        {
            LTBaseSdkLog.Log("mLogin_Net_callback_login Fail  code = " + code + " msg:" + msg);

            // A failure is reported to two analytics channels before the error JSON is built.
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_fail", "自动登录失败", "自动登录",
                "自动登录", " 用户登录-账密登录失败 :  code: " + code + " msg:" + msg);
            LTBaseDataCollector.GetInstance().hideloading();

            //数数打点
            System.Collections.Generic.Dictionary<string, object> LTBase_scensor = new System.Collections.Generic.Dictionary<string, object>();
            LTBase_scensor.Add("detail", " code: " + code + " msg:" + msg);
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("31", "sdkclient_USERLOGIN_FAIL", LTBase_scensor);

            // status "0" marks the failure. errorCode carries the numeric code as text, so code
            // 1001 becomes "1001".
            JsonData returnJsonData = null;
            try
            {
                returnJsonData = new JsonData();
                returnJsonData["errorCode"] = code.ToString();
                returnJsonData["errorDesc"] = msg;
                returnJsonData["status"] = "0";
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            // Failures go to LTAccount.Login_autom. LTBaseUnionCallBack.LoginFail is used here
            // only when a success reply cannot be parsed.
            LTAccount.Login_autom(returnJsonData);
        }

        private string Returninfo;

        public void Success(string token, JsonData userinfo)
        {
            LTBaseSdkLog.Log("mLogin_Net_callback_login Success");
            LTBaseDataCollector.GetInstance().hideloading();
            JsonData data = null;
            // userinfo must hold a data object. A JsonException while reading it or parsing it
            // into UserInfo reports a data-error LoginFail, and nothing is saved.
            try
            {
                data = userinfo["data"];
                LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server(userinfo);
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " 账密登录 数据解析失败 data: " + userinfo);
                LTBaseUnionCallBack.LoginFail(LTBaseErrorCode.ACCOUNT_DataError, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_LoginFail_Login_Error"));
                return;
            }

            // 各种自动登录 神策打点
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_success","自动登录成功", "自动登录", "自动登录", " 用户登录-账密成功登录 ");

            // 账密登录需要记录密码 游客登录不需要
            LTBaseDataCollector.GetInstance().UserInfo.UserPwd = LTAccountLogin.mPwd;
            LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 0;
            // The CurrentUserType set by praseToBaseInfo_Server decides the account kind. speedy
            // is a tourist; common, phone and email are members; any other value is OtherUser.
            if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("speedy"))
            {
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Tourist;
            }
            else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("common"))
            {
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
            }
            else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("phone"))
            {
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
            }
            else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("email"))
            {
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
            }
            else
            {
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_OtherUser;
            }

            // When the server reply has no returnJson, the copy saved earlier for the same UserID
            // is carried over, so the record saved below keeps it.
            if (!data.Keys.Contains("returnJson"))
            {
                LTUserInfo dbUserInfo = LTUserInfoDatabase.getUserInfo_id(LTBaseDataCollector.GetInstance().UserInfo.UserID);
                LTBaseSdkLog.Log("mLogin_Net_callback_login  uid = " + LTBaseDataCollector.GetInstance().UserInfo.UserID);
                if (dbUserInfo != null && !OBRARAUtils.isEmpty(dbUserInfo.UserReturnJson.ToString()))
                {
                    LTBaseSdkLog.Log("mLogin_Net_callback_login  returnJson = " + dbUserInfo.UserReturnJson + "  ,uid = " + dbUserInfo.UserID);
                    LTBaseDataCollector.GetInstance().UserInfo.UserReturnJson = dbUserInfo.UserReturnJson;
                }
            }
            // Saved before the gates below, so the record is stored even when the login then waits
            // on a web page.
            LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
            Returninfo = data.ToString();

            // 自动登录 是否校验
            if (LTBaseDataCollector.GetInstance().UserInfo.UserType == LTUserInfo.USER_TYPE_OtherUser)
            {
                // Gates are checked in order and the first match wins. Third-party accounts open
                // AccountUpgradeUrl, a CDK limit opens CdkPromptUrl, and a required phone binding
                // (value 1) opens AccountBindUrl. Each of these returns without calling
                // LoginSuccess here.
                ObraRaWebview show = new ObraRaWebview(null, null);
                show.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountUpgradeUrl, null, null);
                return;
            }
            //CDK展示
            else if (LTBaseDataCollector.GetInstance().UserInfo.UserLoginIsLimit == LTBaseConstant.LOGIN_USER_LIMIT_CDK)
            {
                ObraRaWebview show = new ObraRaWebview(null, null);
                show.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.CdkPromptUrl, null, null);
                return;
            }
            else if (LTBaseDataCollector.GetInstance().UserInfo.UserBindPhoneisNeed == 1)
            {
                ObraRaWebview show = new ObraRaWebview(null, null);
                show.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountBindUrl, null, null);
                return;
            }

            // UserIdentity "0" or "-1" with IdentityAuth enabled opens IdentityAuthUrl instead of
            // finishing. Any other identity, or IdentityAuth 0, falls through to LoginSuccess.
            if (LTBaseDataCollector.GetInstance().UserInfo.UserIdentity.Equals("0") ||
                LTBaseDataCollector.GetInstance().UserInfo.UserIdentity.Equals("-1"))
            {
                //实名认证开启
                if (LTBaseDataCollector.GetInstance().InitDataInfo.IdentityAuth != 0)
                {
                    ObraRaWebview show = new ObraRaWebview(null, null);
                    show.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.IdentityAuthUrl, null, null);
                    return;
                }
            }
            // Reports the session id from init data together with the server's data object as
            // JSON.
            LTBaseUnionCallBack.LoginSuccess(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId, data.ToJson());
        }
    }

    #endregion

    #region  快速登录(游客登录)

    /// <summary>
    /// Handles tourist (quick) login results. Fail mirrors the password handler except for the
    /// logged text.
    /// </summary>
    public class Login_Net_callback_Quick : LTBaseAccountNet.IAccount_Net_callback
    {
        public void Fail(int code, string msg)
        {
            LTBaseSdkLog.Log("mLogin_Net_callback_Quick code = " + code + "  msg =  " + msg);
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_fail", "自动登录失败", "自动登录",
                "自动登录", " 用户登录-游客登录失败 :  code: " + code + " msg:" + msg);
            LTBaseDataCollector.GetInstance().hideloading();

            //数数打点
            System.Collections.Generic.Dictionary<string, object> LTBase_scensor = new System.Collections.Generic.Dictionary<string, object>();
            LTBase_scensor.Add("detail", " code: " + code + " msg:" + msg);
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("31", "sdkclient_USERLOGIN_FAIL", LTBase_scensor);

            JsonData returnJsonData = null;
            try
            {
                returnJsonData = new JsonData();
                returnJsonData["errorCode"] = code.ToString();
                returnJsonData["errorDesc"] = msg;
                returnJsonData["status"] = "0";
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            LTAccount.Login_autom(returnJsonData);
        }

        private string Returninfo;

        public void Success(string token, JsonData userinfo)
        {
            LTBaseDataCollector.GetInstance().hideloading();
            LTBaseSdkLog.Log("mLogin_Net_callback_Quick Success");
            JsonData data = null;
            // A null userinfo skips parsing and saving and leaves data null. The flow still passes
            // through the CDK and upgrade checks to LoginSuccess.
            if (userinfo != null)
            {
                try
                {
                    data = userinfo["data"];
                    LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server(userinfo);
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                    LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_fail", "自动登录失败",
                        "自动登录",
                        "自动登录", " 数据解析失败 data: " + userinfo);
                    LTBaseUnionCallBack.LoginFail(LTBaseErrorCode.ACCOUNT_DataError, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_LoginFail_Login_Error"));
                    return;
                }

                // Tourists keep no password, and the type is forced to tourist whatever
                // CurrentUserType says.
                LTBaseDataCollector.GetInstance().UserInfo.UserPwd = "";
                LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 0;
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Tourist;
                // The page logs a stored tourist in again with its own device id.
                LTBaseDataCollector.GetInstance().UserInfo.UserRandomDeviceId = LTBaseAccountNetLoginQuick.GetUserRandomDeviceId();
                LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
                Returninfo = data.ToString();
            }
            // The success event is reported before the gates below, even when a web page then
            // holds the login back.
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_success","自动登录成功", "自动登录", "自动登录", " 用户登录-游客成功登录 ");

            //CDK展示
            if (LTBaseDataCollector.GetInstance().UserInfo.UserLoginIsLimit == LTBaseConstant.LOGIN_USER_LIMIT_CDK)
            {
                ObraRaWebview show = new ObraRaWebview(null, null);
                show.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.CdkPromptUrl, null, null);
                return;
            }

            // 手动游客转正，必须校验
            if (LTBaseDataCollector.GetInstance().IsGuestUpgrade)
            {
                ObraRaWebview show = new ObraRaWebview(null, null);
                show.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountUpgradeUrl, null, null);
                return;
            }
            // An empty JSON object is sent as the data when userinfo was null.
            LTBaseUnionCallBack.LoginSuccess(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId, data == null ? "{}" : data.ToJson());
        }
    }

    #endregion
}
