/*
 * Sends account requests as JSON to the user-centre server and turns the replies into callbacks
 * and shared user state. Each request class derives from LTBaseAccountNet, builds a body with a
 * service name and the session id, and calls startTask. The reply comes back through its Response
 * override, which usually calls base.Response first and continues only on true. base.Response
 * checks the status/errorCode/errorDesc envelope and any login limit, and it reports failures
 * through IAccount_Net_callback. ByAccessTokenCallback consumes a finished login: it fills the
 * LTBaseDataCollector singleton's UserInfo and saves it, then either opens a webview or reports
 * LoginSuccess. The shared state is that singleton, two static Data_Response callbacks and the
 * stored "ltbase_sp_ImplicitLogon" entry.
 */
using LitJson;
using ltbasesdk_statistics;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ltbasesdk
{
    /// <summary>
    /// Receives the outcome of an account request. Fail hands an error object to
    /// LTAccount.Login_autom; Success updates the shared user info and then either opens one
    /// webview or reports LoginSuccess.
    /// </summary>
    public class ByAccessTokenCallback : LTBaseAccountNet.IAccount_Net_callback
    {

        /// <summary>
        /// Set in Success to the JSON text of the accepted reply.
        /// </summary>
        String Returninfo;

        /// <summary>
        /// Runs in this order: log, custom point, hide the loading indicator, game-info log "31",
        /// then forward. For example, Fail(-3, "x") passes
        /// {"errorCode":"-3","errorDesc":"x","status":"0"} to Login_autom.
        /// </summary>
        public void Fail(int code, string msg)
        {
            LTBaseSdkLog.Log("mByAccessTokenCallback Fail  code = " + code + " msg:" + msg);


            LTBaseDataCollector.GetInstance ().SendSDKCustomPoint ("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " 用户登录-token登录失败 :  code: " + code + " msg:" + msg);

			LTBaseDataCollector.GetInstance ().hideloading();


		    // The "detail" entry repeats the code and message in one string for the game-info log.
		    Dictionary<string, object> sDKEvent = new Dictionary<string, object>();
            sDKEvent.Add("detail", " code: " + code + " msg:" + msg);
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("31", "sdkclient_USERLOGIN_FAIL", sDKEvent);

            JsonData returnJsonData = null;

            try
            {
                // Building the error object cannot normally throw. The catch leaves returnJsonData null,
                // and Login_autom then gets null.
                returnJsonData = new JsonData();
                // code + "" stores the code as text, which matches the string-typed errorCode the
                // server sends.
                returnJsonData["errorCode"] = code + "";
                returnJsonData["errorDesc"] = msg;
                returnJsonData["status"] = "0";

			}
			catch (JsonException ex)
			{
				LTBaseSdkLog.Log(ex.Message);
			}

            LTAccount.Login_autom(returnJsonData);

        }

        /// <summary>
        /// Parses userinfo into UserInfo, and a JsonException from that parse ends the login with
        /// ACCOUNT_DataError. Otherwise it sets the password, login flag and user type, restores
        /// returnJson from the local database when the reply lacks it, and saves the record. It
        /// then opens the first webview that applies, or reports success.
        /// </summary>
        public void Success(string token, JsonData userinfo)
        {
			LTBaseSdkLog.Log("mLogin_Net_callback_login Success  token = " + token + " userinfo =  " + userinfo);

			LTBaseDataCollector.GetInstance ().hideloading();
            JsonData replyJson = null;

			try
			{

				// replyJson is the same object as userinfo, so a null userinfo throws at the later
				// Keys access, outside this catch.
				replyJson = userinfo;
                // Everything after this reads the fields this parse wrote into the shared
                // UserInfo.
                LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server(userinfo);
            }
			catch (JsonException ex)
			{
				LTBaseSdkLog.Log(ex.Message);

				LTBaseDataCollector.GetInstance ().SendSDKCustomPoint ("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " token登录 数据解析失败 data: " + userinfo);

				LTBaseUnionCallBack.LoginFail(LTBaseErrorCode.ACCOUNT_DataError, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_LoginFail_Login_Error"));
				return;
			}

			LTBaseDataCollector.GetInstance ().SendSDKCustomPoint ("sdkclient_autologin_success", "自动登录成功", "自动登录", "自动登录", " 用户登录-token成功登录 ");

			// The password is taken from LTAccountLogin.mPwd, not from the reply.
			LTBaseDataCollector.GetInstance().UserInfo.UserPwd = LTAccountLogin.mPwd;
			// The flag is 0 when getOtherLoginisAuth() is true and 1 otherwise.
			if (LTBaseDataCollector.GetInstance().getOtherLoginisAuth())
			{
				LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 0;
			}
			else
			{
				LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 1;
			}

			// "speedy" maps to Tourist; "common", "phone" and "email" map to Member; any other
			// value maps to OtherUser. CurrentUserType must be non-null here, because Equals is
			// called on it.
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

			// If the reply has no "returnJson" key, the value stored locally for the same UserID
			// is copied into UserInfo, but only when it is non-empty. The "" + concatenation turns
			// a null value into a string before the emptiness check.
			if (!replyJson.Keys.Contains("returnJson"))
            {
                LTUserInfo userInfo_DB = LTUserInfoDatabase.getUserInfo_id(LTBaseDataCollector.GetInstance().UserInfo.UserID);

				LTBaseSdkLog.Log("mLogin_Net_callback_login  uid = " + LTBaseDataCollector.GetInstance().UserInfo.UserID);

				if (userInfo_DB != null && !OBRARAUtils.isEmpty("" + userInfo_DB.UserReturnJson))
                {
					LTBaseSdkLog.Log("mLogin_Net_callback_login  returnJson = " + userInfo_DB.UserReturnJson + "  ,uid = " + userInfo_DB.UserID);

					LTBaseDataCollector.GetInstance().UserInfo.UserReturnJson = userInfo_DB.UserReturnJson;
                }
                
            }

            // The save comes after the returnJson restore, so the stored record keeps that value.
            LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);

            Returninfo = replyJson.ToJson();



            // These cases are checked in priority order: CDK limit, then phone binding, then
            // identity auth. Each opens a webview and returns without LoginSuccess. Example: no
            // CDK limit, UserBindPhoneisNeed 0, UserIdentity "0" and IdentityAuth 1 opens
            // IdentityAuthUrl.
            if (LTBaseDataCollector.GetInstance().UserInfo.UserLoginIsLimit == LTBaseConstant.LOGIN_USER_LIMIT_CDK)
            {

                ObraRaWebview ltWebview = new ObraRaWebview(null, null);
                ltWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.CdkPromptUrl, null, null);

                return;

            }

			//绑定手机号
			else if (LTBaseDataCollector.GetInstance().UserInfo.UserBindPhoneisNeed == 1)
			{
                ObraRaWebview ltWebview = new ObraRaWebview(null, null);
                ltWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountBindUrl, null, null);

                return;
			}
			else
			{
				// The identity check applies only when UserIdentity is "0" or "-1" and
				// IdentityAuth is nonzero.
				if (LTBaseDataCollector.GetInstance().UserInfo.UserIdentity.Equals("0") || LTBaseDataCollector.GetInstance().UserInfo.UserIdentity.Equals("-1"))
				{
					if (LTBaseDataCollector.GetInstance().InitDataInfo.IdentityAuth != 0)
					{

						//官网点击实名认证
						ObraRaWebview ltWebview = new ObraRaWebview(null, null);
                        ltWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.IdentityAuthUrl, null, null);

                        return;
					}
				}
			}


			// This line is reached only when no webview case applied. It reports the session id
			// together with the JSON text of the reply.
			LTBaseUnionCallBack.LoginSuccess(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId, replyJson.ToJson());
        }
    }

    /// <summary>
    /// Base class for account requests. It holds the callback, the URL fields and failMsg, and
    /// provides the shared envelope check that subclasses call from their own Response.
    /// </summary>
    public class LTBaseAccountNet : LTBaseNetWork
    {
        /// <summary>
        /// Subclasses set this from configuration before sending. base.Response then replaces it
        /// with the reply's errorDesc once the reply parses, so subclass catch blocks report the
        /// server text whenever there is one.
        /// </summary>
        protected String failMsg;
        /// <summary>
        /// Set by Login_Quick_net before sending, and by the create-device-id reply.
        /// </summary>
        protected String RandomDeviceId;

        public IAccount_Net_callback mCallback;

        /// <summary>
        /// Url is where startTask sends the request. DefineUrl is the user-centre URL that IsUrl
        /// checks, so a non-empty DefineUrl passes even when Url holds a different address.
        /// </summary>
        protected String Url;
        protected String DefineUrl;

        /// <summary>
        /// Set by LTBaseAccountNetLogin.Login when a Login_Net_callback is registered. Response
        /// reads it once and clears it to choose between LimitLoginWeb and LimitLogin.
        /// </summary>
        protected Boolean isWebStart = false;

        /// <summary>
        /// DefineUrl stays null when InitDataInfo is not yet available; IsUrl retries the lookup
        /// later.
        /// </summary>
        public LTBaseAccountNet(IAccount_Net_callback callback)
        {
            mCallback = callback;
            if (LTBaseDataCollector.GetInstance().InitDataInfo != null)
            {
                DefineUrl = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;
            }
            
        }

        /// <summary>
        /// Returns true only when DefineUrl is non-empty. When it is empty, it reloads DefineUrl
        /// from InitDataInfo but still returns false and reports SDK_Error_Url for this call; a
        /// later call can pass once the reload found a value.
        /// </summary>
        protected Boolean IsUrl()
        {
            if (OBRARAUtils.isEmpty(DefineUrl))
            {
                if (LTBaseDataCollector.GetInstance().InitDataInfo != null)
                {
                    DefineUrl = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;
                }
           
                if (mCallback != null)
                {
                    mCallback.Fail(LTBaseErrorCode.SDK_Error_Url, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_net_usercenterurl_error"));
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps the limit text shown in the dialog, so that onClickLoginLimitConfirm can send it
        /// after the dialog closes.
        /// </summary>
        private String _mLimitDes = "";

        /// <summary>
        /// Returns true only when status is "1" and no blocking limit applies. On every false
        /// return, a failure has been sent to mCallback when it is set; for a dialog limit it is
        /// sent later, when the dialog is confirmed. Example:
        /// {"status":"0","errorCode":"1002","errorDesc":"bad"} gives Fail(1002, "bad") and false.
        /// </summary>
        protected override Boolean Response(String data)
        {

            LTBaseSdkLog.Log("Response 1");
            JsonData jsonRecev = null;
            // A null or empty body fails with -3 before any parsing.
            if (data == null || data.Length <= 0)
			{

				LTBaseDataCollector.GetInstance().SendSDKCustomPoint ("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " 数据解析失败 返回数据为null ");

                //Response网络返回的数据为null

                if (mCallback != null)
                {
                    mCallback.Fail(-3, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_http_error_nodata"));
                }
                return false;
            }

            String status = null;
            String errorCode = null;
            try
            {
                jsonRecev = JsonMapper.ToObject(data);
                // A missing field, a field that is not a string, or a non-numeric errorCode throws
                // here or further down. The catch blocks below turn each of these into
                // ACCOUNT_DataError.
                failMsg = (String)jsonRecev["errorDesc"];
                status = (String)jsonRecev["status"];
                errorCode = (String)jsonRecev["errorCode"];

                if ("1".Equals(status))
                {

                    JsonData resultJson = jsonRecev["data"];
                    //限制功能
                    if(resultJson.Keys.Contains("limit")){
                        JsonData limitJsonData = resultJson["limit"];
                        String isLimit = (String)limitJsonData["isLimit"];
                        String limitDesc = (String)limitJsonData["limitDesc"];
                        // The flag is cleared first, so the next response takes the dialog path
                        // unless Login sets the flag again.
                        if(isWebStart)
                        {
                            isWebStart = false;
                            if (LimitLoginWeb(isLimit, limitDesc)) {
                                LTBaseDataCollector.GetInstance().SendSDKCustomPoint ("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " 登录限制了data： " + data);
                                return false;
                            }
                        }
                        else
                        {

                            if (LimitLogin(isLimit, limitDesc))
                            {
                                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " 登录限制了data： " + data);
                                return false;
                            }

                        }

                    }

                }

                else {


					LTBaseDataCollector.GetInstance().SendSDKCustomPoint ("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " 服务端返回失败： " + data);

                    if (mCallback != null)
                    {  
						// errorCode must be integer text. Otherwise int.Parse throws, and the
						// general catch reports ACCOUNT_DataError instead of the server's code.
						mCallback.Fail(int.Parse(errorCode),failMsg);
					
					}

					return false;
					 

                }


                return true;
            }
            catch (JsonException ex)
            {
                LTBaseSdkLog.Log(ex.Message);

				LTBaseDataCollector.GetInstance().SendSDKCustomPoint ("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " 服务端返回数据解析失败data： " + data);

                if (mCallback != null)
                {
                    mCallback.Fail(LTBaseErrorCode.ACCOUNT_DataError, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_http_error_nodata"));
                }
				return false;
			}
			catch (System.Exception e)
			{
				LTBaseSdkLog.Log(e.Message);

				LTBaseDataCollector.GetInstance().SendSDKCustomPoint ("sdkclient_autologin_fail", "自动登录失败", "自动登录", "自动登录", " 服务端返回数据解析失败data： "+ data);

                if (mCallback != null)
                {
                    mCallback.Fail(LTBaseErrorCode.ACCOUNT_DataError, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_http_error_nodata"));
                }
				return false;
			}
        }

		/// <summary>
		/// Shows no dialog. For "1" it fails with 10 and the limit text right away and returns
		/// true; any other value returns false.
		/// </summary>
		private Boolean LimitLoginWeb(String islimit, String LimitDes)
		{
			if ("1".Equals(islimit))
			{
				if (mCallback != null)
				{

					mCallback.Fail(10,LimitDes);
				}
				return true;
			}
			return false;
		}

        /// <summary>
        /// For "1" it logs 5010, shows a dialog and returns true, and the Fail(10) waits for the
        /// dialog's confirm. For "2" it logs 5006 and shows a notice, but returns false so the
        /// login goes on. Other values, and any exception here, return false.
        /// </summary>
        private Boolean LimitLogin(String islimit, String LimitDes ) {

            LTBaseSdkLog.Log("LTBaseSDKLog LimitLogin islimit: " + islimit + " LimitDes:" + LimitDes);
            try
            {
                if ("1".Equals(islimit))
                {
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("5010", "sdkclient_LOGINLIMIT_TIP_START", dict);
                    _mLimitDes = LimitDes;
                    new LTMessageBoxUI(new DialogInfo()
                    {
                        openType = OpenMessageType.Middle,
                        warnInfo = LimitDes,
                        onMiddle = onClickLoginLimitConfirm
                    });
                    // Returning true tells Response to stop. The Fail(10) to the caller is sent
                    // later from onClickLoginLimitConfirm when the player closes the dialog.
                    return true;
                }

                else if ("2".Equals(islimit))
                {
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("5006", "sdkclient_JUVENILE_TIP", dict);
                    _mLimitDes = LimitDes;
                    new LTMessageBoxUI(new DialogInfo()
                    {
                        openType = OpenMessageType.Middle,
                        warnInfo = LimitDes,
                        onMiddle = onClickJuvenileTipConfirm
                    });
                    return false;
                }

            }
            catch (Exception ex)
            {
                LTBaseSdkLog.Log(ex.Message);
               
            }

            return false;
        }

        /// <summary>
        /// Sends the failure deferred by LimitLogin, using the text stored in _mLimitDes. An
        /// exception from the callback is only logged.
        /// </summary>
        public void onClickLoginLimitConfirm()
        {
            try
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("5011", "sdkclient_JUVENILE_TIP_CLOSE", dict);

                if (mCallback != null)
                {
                    mCallback.Fail(10, _mLimitDes);
                }
            }
            catch (Exception ex)
            {
                LTBaseSdkLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Only logs 5007. No callback is needed, because the login was already allowed to
        /// continue.
        /// </summary>
        public void onClickJuvenileTipConfirm()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("5007", "sdkclient_JUVENILE_TIP_CLOSE", dict);
        }

        /// <summary>
        /// Success carries an id or token plus the reply JSON. The userinfo argument can be null:
        /// the create-device-id request passes null.
        /// </summary>
        public interface IAccount_Net_callback
        {
            void Fail(int code, String msg);
            void Success(String token, JsonData userinfo);
        }

    }

    /// <summary>
    /// Binds a third-party account to the current user. Its Response parses the reply itself and
    /// does not call base.Response.
    /// </summary>
    public class LTBaseAccountNetBindAccount : LTBaseAccountNet
    {

        private String message;
        private String reset;
        private String mUserPlatFormID;

		/// <summary>
		/// When true, failures carry the raw response text instead of the errorDesc message.
		/// </summary>
		private bool isResponseAllData;

        public LTBaseAccountNetBindAccount(IAccount_Net_callback callback) : base(callback)
        {

        }

		public void setResponseAllData(bool isResponseAllData)
		{
			this.isResponseAllData = isResponseAllData;
		}

		/// <summary>
		/// Returns true whenever the body is non-empty. mCallback is called without a null check,
		/// so a callback is required. On status "1", the reply is loaded into UserInfo and
		/// UserLoginType becomes "thirdHiddenLogin". Example: with isResponseAllData false,
		/// {"status":"0","errorCode":"7","errorDesc":"x"} gives Fail(7, "x").
		/// </summary>
		protected override Boolean Response(String data)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseAccountNetBindAccount  data== " + data);
            LTBaseDataCollector.GetInstance().hideloading();

           
            // This default message is used for an empty body, and also for code 13 when parsing
            // stops before errorDesc is read.
            message = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_net_logincheck_fail");
            if (OBRARAUtils.isEmpty(data))
            {
                mCallback.Fail(-1, message);
                return false;
            }

      

            try
            {
				JsonData jsonReceive = JsonMapper.ToObject(data);
                String status = (String)jsonReceive["status"];
                reset = (String)jsonReceive["errorCode"];
                message = (String)jsonReceive["errorDesc"];
                if ("1".Equals(status))
                {
                    LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server(jsonReceive);

                    LTBaseDataCollector.GetInstance().UserInfo.UserIsLTUser = 1;                    
                    String loginType = LTBaseDataCollector.GetInstance().UserInfo.UserLoginType;
                    // The platform id comes from the value passed to sendNetBindStart, not from
                    // the reply.
                    LTBaseDataCollector.GetInstance().UserInfo.UserPlatformID = mUserPlatFormID;

					LTBaseDataCollector.GetInstance().UserInfo.UserLoginType = "thirdHiddenLogin";

					mCallback.Success(LTBaseDataCollector.GetInstance().UserInfo.UserToken, jsonReceive);
                }else{

					if (isResponseAllData)
					{
						mCallback.Fail(int.Parse(reset), data);

					}
					else
					{

						mCallback.Fail(int.Parse(reset), message);
					}


                }

            }catch (Exception e) when (e is JsonException || e is FormatException || e is KeyNotFoundException)
			{
				LTBaseSdkLog.Log("LTBaseSDKLogLTBaseAccountNetBindAccount, e == " + e.StackTrace);
                
				if (isResponseAllData)
				{
					mCallback.Fail(13, data);

				}
				else 
                {

					mCallback.Fail(13, message);
				}

			}

            return true;

        }

        /// <summary>
        /// If the URL check fails, the callback first receives SDK_Error_Url from IsUrl and then
        /// code 14 from here. logindata must be non-null, because the foreach over it is outside
        /// the JsonException catch.
        /// </summary>
        public void sendNetBindStart(String userPlatformID, String usertype, Dictionary<string, string> logindata)
        {
            Url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;
            mUserPlatFormID = userPlatformID;

            if (!IsUrl())
            {

                String mesg = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_net_usercenterurl_error");

                mCallback.Fail(14, mesg);
                return;
            }

            JsonData json = new JsonData();
            JsonData childjson = new JsonData();
            try
            {

                // LocaleID "05" selects the hurryBindThirdUser service; every other locale uses
                // BindThirdUserServer.
                if ("05".Equals(LTBaseDataCollector.GetInstance().DataLocalInfo.LocaleID))
                {
					json["service"] = "palm.platform.ucenter.hurryBindThirdUser";
				}
                else {

					json["service"] = "palm.platform.ucenter.BindThirdUserServer";
				}

				json["sessionId"] = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;
				json["userPlatformId"] = userPlatformID;
				// Each login-data pair becomes a string field of the nested sdkParams object.
				foreach (KeyValuePair<string, string> kvp in logindata)
				{
					childjson[kvp.Key] = kvp.Value;
				}
				json["sdkParams"] = childjson;

				json["activateTokenId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.ActivateTokenId);

				json["userType"] = usertype;
				// The current UserID is sent as originalUserId.
				json["originalUserId"] = LTBaseDataCollector.GetInstance().UserInfo.UserID;
				LTBaseSdkLog.Log("LTBaseAccountNetBindAccount, jsonstr == " + json.ToJson());
            }
            catch (JsonException e)
            {
                // A JSON build error ends the call without sending a request and without any
                // callback.
                return;
            }

            startTask(Url, json.ToJson());
        }

    }

    /// <summary>
    /// Sends the current role and server info for the user. The reply is handled only by the base
    /// envelope check.
    /// </summary>
    public class LTBaseAccountNetBindGame : LTBaseAccountNet
    {
        public LTBaseAccountNetBindGame(IAccount_Net_callback callback) : base(callback)
        {

        }

        protected override Boolean Response(String data)
        {

            return base.Response(data);
        }

        private void sendNetBindGame()
        {
            // The request goes to UserCoreUrl, while IsUrl checks DefineUrl, which holds
            // UserCentreUrl.
            Url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCoreUrl;
            if (!IsUrl())
            {
                return;
            }
            JsonData json = new JsonData();
            try
            {
                json["service"] = "palm.platform.ucenter.userRoleInfo";
                json["sessionId"] = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;
                json["userId"] = LTBaseDataCollector.GetInstance().UserInfo.UserID;
                json["roleId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleId);
                json["roleName"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleName);
                json["serverId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.GameServerId);

                // The four ids are joined with no separator; for example "1" + "2" + "3" + "05"
                // gives "12305".
                string pcode = LTBaseDataCollector.GetInstance().DataLocalInfo.ServiceID + LTBaseDataCollector.GetInstance().DataLocalInfo.ChannelID
                    + LTBaseDataCollector.GetInstance().DataLocalInfo.DeviceGroupID + LTBaseDataCollector.GetInstance().DataLocalInfo.LocaleID;

                json["pCode"] = OBRARAUtils.getNotNull(pcode);

                LTBaseSdkLog.Log("LTBaseAccountNetBindGame, jsonstr == " + json.ToJson());
            }
            catch (JsonException e)
            {
                return;
            }
            startTask(Url, json.ToJson());
        }
        public void bindGame()
        {
            sendNetBindGame();
        }
    }

    /// <summary>
    /// Asks the server for a new random device id, stores it locally if none is stored yet, and
    /// returns it through Success(id, null).
    /// </summary>
    public class LTBaseAccountNetCreateRandomDeviceId : LTBaseAccountNet
    {

        private const String LOGINFLAG_Service_CreateRandomDeviceId = "palm.platform.ucenter.createRandomDeviceId";
        /// <summary>
        /// Hides the base field but holds the same callback, because the constructor passes it both
        /// ways.
        /// </summary>
        private IAccount_Net_callback mCallback;

        public LTBaseAccountNetCreateRandomDeviceId(IAccount_Net_callback callback) : base(callback)
        {
            mCallback = callback;
        }

        /// <summary>
        /// When base.Response returns false, the failure has already been reported, so this returns
        /// true without parsing. A JsonException on the data fields reports failMsg, which by then
        /// holds the server's errorDesc.
        /// </summary>
        protected override Boolean Response(String data)
        {

            Boolean isdone = base.Response(data);
            if (!isdone)
            {
                return true;
            }

            try
            {
                JsonData dataJson = JsonMapper.ToObject(data)["data"];
                RandomDeviceId = (String)dataJson["randomDeviceId"];

                SaveQuickUserToSDcar(RandomDeviceId);

                if (mCallback != null)
                {
                    mCallback.Success(RandomDeviceId, null);

                }
            }
            catch (JsonException ex)
            {
                LTBaseSdkLog.Log("LTBaseAccountNetCreateRandomDeviceId Response e = " + ex.Message);

                if (mCallback != null)
                {
                    mCallback.Fail(LTBaseErrorCode.ACCOUNT_DataError, failMsg);

                }

            }
            return true;
          
        }

        public void CreateRandomDeviceId()
        {
            Url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;
            String sessionId = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;

            LTBaseSdkLog.Log("login url ===== " + Url);
            LTBaseSdkLog.Log("sessionid ===== " + sessionId);

            if (!IsUrl())
            {
                return;
            }

            // base.Response overwrites this preset message once a reply parses.
            failMsg = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_paramserror");
            string cjson_params = new JsonData
            {
                ["service"] = LOGINFLAG_Service_CreateRandomDeviceId,
                ["sessionId"] = sessionId
            }.ToJson();

            startTask(Url, cjson_params);
        }

        /// <summary>
        /// Writes {"RandomDeviceId":id} under "ltbase_sp_ImplicitLogon" only when nothing is stored
        /// yet; an existing entry is kept as it is.
        /// </summary>
        private void SaveQuickUserToSDcar(String randomDeviceId)
        {
            JsonData deviceIdJson = new JsonData();

            try
            {

                deviceIdJson["RandomDeviceId"] = randomDeviceId;

            }
            catch (JsonException ex)
            {
                LTBaseSdkLog.Log("JsonException === " + ex.Message);
                
            }
			String spuUserdata = OBRARAUtils.GetString("ltbase_sp_ImplicitLogon", "");

			LTBaseSdkLog.Log(" SPUtil userdata :" + spuUserdata);
			if (OBRARAUtils.isEmpty(spuUserdata))
			{
				OBRARAUtils.SetString("ltbase_sp_ImplicitLogon", deviceIdJson.ToJson());
			}
			else
			{
				LTBaseSdkLog.Log("已经存在了随机设备ID");
			}
        }

    }

    /// <summary>
    /// Login by name and password. mLogin_Net_callback is static, so once it is set, every later
    /// instance sends its parsed replies to it instead of filling UserInfo. Nothing here clears it.
    /// </summary>
    public class LTBaseAccountNetLogin : LTBaseAccountNet
    {
        private const String LOGINFLAG_Service_Login = "palm.platform.ucenter.login";
        private static Login_Net_callback mLogin_Net_callback;

        public LTBaseAccountNetLogin(IAccount_Net_callback callback) : base(callback)
        {

        }

        public void setLoginNetCallback(Login_Net_callback callback)
        {
            mLogin_Net_callback = callback;
        }

        /// <summary>
        /// Runs only when base.Response returns true. With the static callback set, it adds the
        /// stored returnJson when the reply lacks one and sends the whole JSON to Data_Response,
        /// skipping UserInfo and statistics. Otherwise it parses into UserInfo, records statistics
        /// and calls Success.
        /// </summary>
        protected override Boolean Response(String data)
        {
            LTBaseSdkLog.Log("LTBaseAccountNetLogin Response 1");

			LTBaseDataCollector.GetInstance().hideloading();

			Boolean isdone = base.Response(data);

            LTBaseSdkLog.Log("LTBaseAccountNetLogin Response 2");
			if (!isdone)
            {
                return true;
            }
            JsonData jsonRecev = null;
            String uId = null;
            try
            {
                jsonRecev = JsonMapper.ToObject(data);
                JsonData dataJson = jsonRecev["data"];
                String Logintype = (String)dataJson["loginType"];
                uId = (String)dataJson["userId"];
                if(mLogin_Net_callback != null)
                {
                    LTUserInfo userInfo_DB = LTUserInfoDatabase.getUserInfo_id(uId);
                    // This checks the top-level keys of the reply, and it needs a local record for
                    // the same userId.
                    if (!jsonRecev.Keys.Contains("returnJson") && userInfo_DB != null)
                    {
						jsonRecev["returnJson"] = userInfo_DB.UserReturnJson;
                    }
                    mLogin_Net_callback.Data_Response(jsonRecev.ToJson());
                    return true;
                }

                LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server(jsonRecev);
                LTBaseSdkLog.Log(" LTBaseAccountNetLogin userInfo returnJson = " + LTBaseDataCollector.GetInstance().UserInfo.UserReturnJson);

				// A loginType ending in "Register" records a register event and a login event; one
				// ending in "Login" records only a login event. For example, "phoneRegister"
				// records both and "commonLogin" records one; any other suffix records nothing.
				if (Logintype.EndsWith("Register"))
				{
                    LTStatisticsEntry.GetInstance().sendAccountRegister();
                    LTStatisticsEntry.GetInstance().sendAccountLogin();
                }
                else if (Logintype.EndsWith("Login"))
				{
					LTStatisticsEntry.GetInstance().sendAccountLogin();

				}
                mCallback.Success(uId, jsonRecev);
			}
			catch (JsonException ex)
			{
				LTBaseSdkLog.Log("LTBaseAccountNetLogin Response e = " + ex.Message);

				mCallback.Fail(LTBaseErrorCode.ACCOUNT_DataError, failMsg);

			}
			return true;
		}

        /// <summary>
        /// Checks the URL, then a non-empty name and password (each failing with 12). It then
        /// presets failMsg, builds the body, sets isWebStart, shows loading and sends. Exceptions
        /// are only logged.
        /// </summary>
        public void Login(String userName, String userPwd, Boolean isWeb = false)
        {
            try
            {
                // This local Url shadows the field, so startTask receives this value.
                String Url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;

                if (!IsUrl())
                {
                    return;
                }

                if (userName == null || userName.Length <= 0)
                {
                    mCallback.Fail(12, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_regist_account_error"));
                    return;
                }

                if (userPwd == null || userPwd.Length <= 0)
                {
                    mCallback.Fail(12, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_regist_pwd_error"));
                    return;
                }

                failMsg = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_dialog_login_login_fail");

                String sessionId = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;
                string cjson_params = new JsonData
                {
                    ["service"] = LOGINFLAG_Service_Login,
                    ["sessionId"] = sessionId,
                    ["userPwd"] = userPwd,
                    ["loginName"] = userName,
                    ["activateTokenId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.ActivateTokenId)
                }.ToJson();

                // isWebStart records whether a Data_Response listener is registered, so Response
                // picks the limit handling that matches.
                if (mLogin_Net_callback != null)
                {
                    isWebStart = true;
                }
                else
                {
                    isWebStart = false;
                }

                LTBaseSdkLog.Log("Login  loginName = " + userName);
                LTBaseDataCollector.GetInstance().startloading();
                startTask(Url, cjson_params); 
            }
            catch (Exception ex)
            {
                LTBaseSdkLog.Log(ex.Message);
                
            }
        }

		public interface Login_Net_callback
        {
            void Data_Response(String data);
        }
    }

    /// <summary>
    /// Quick login by device id. When no id is given, it first creates one through a nested request
    /// object and then logs in with it.
    /// </summary>
    public class LTBaseAccountNetLoginQuick : LTBaseAccountNet
    {
        private const String LOGINFLAG_Service_Login_Quick = "palm.platform.ucenter.speedyLogin";

        /// <summary>
        /// Static and separate from the one in LTBaseAccountNetLogin; once it is set, it receives
        /// every later quick-login reply.
        /// </summary>
        private static Login_Quick_Net_callback mLogin_Net_callback;

        public LTBaseAccountNetLoginQuick(IAccount_Net_callback callback) : base(callback)
        {

        }

        public void setLoginNetCallback(Login_Quick_Net_callback callback)
        {
            mLogin_Net_callback = callback;
        }



        public void Login_Quick(String mDeviceId)
        {
            if (!OBRARAUtils.isEmpty(mDeviceId))
            {
                Login_Quick_net(mDeviceId);
            }
            else
            {

                // The new object wraps the original callback. Its Success starts Login_Quick_net
                // on itself, and that login's reply reaches the original callback through the
                // wrapper's mCallback.
                new LTBaseAccountNetCreateRandomDeviceId(new LTBaseAccountNetCreateRandomDeviceId_callback(mCallback)).CreateRandomDeviceId();
            }
        }

        /// <summary>
        /// This callback is itself a quick-login client, so Login_Quick_net runs on this object,
        /// which holds the original caller's callback.
        /// </summary>
        public class LTBaseAccountNetCreateRandomDeviceId_callback : LTBaseAccountNetLoginQuick, IAccount_Net_callback
        {
            public LTBaseAccountNetCreateRandomDeviceId_callback(IAccount_Net_callback callback) : base(callback)
            {

            }

            /// <summary>
            /// Any failure while creating the id reaches the caller as code -6, with the message
            /// kept.
            /// </summary>
            public void Fail(int code, String msg)
            {
                LTBaseSdkLog.Log("LTBaseAccountNetCreateRandomDeviceId Response msg = " + msg);
                mCallback.Fail(-6, msg);
            }

            public void Success(String token, JsonData userinfo)
            {
                LTBaseSdkLog.Log("LTBaseAccountNetCreateRandomDeviceId Success token = " + token);
                Login_Quick_net(token);
            }
        }

        /// <summary>
        /// Unlike the name login, Data_Response here gets the raw body even when base.Response
        /// returned false. In that case base has already sent a failure to mCallback as well.
        /// </summary>
        protected override Boolean Response(String data)
        {
            LTBaseSdkLog.Log(" LTBaseAccountNetLoginQuick !!!!!!!");


			Boolean isdone = base.Response(data);
            if (mLogin_Net_callback != null)
            {
                mLogin_Net_callback.Data_Response(data);
                return true;
            }

            if (!isdone)
            {
                return true;
            }

            JsonData jsonRecev = null;
            String uId = null;
            try
            {
                jsonRecev = JsonMapper.ToObject(data);
                JsonData dataJson = jsonRecev["data"];
                uId = (String)dataJson["userId"];
				String Logintype =(String) dataJson["loginType"];

				// This stores the device id only for a "speedyRegister" reply, using the
				// RandomDeviceId set before sending.
				SaveQuickUserToSDcar(Logintype, RandomDeviceId);
				LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server(jsonRecev);
                
				// Register types record only a register event, not the extra login event that the
				// name login sends. The four listed login types record a login event, and any
				// other loginType falls back to the suffix test.
				if ("commonRegister".Equals(Logintype))
				{
                    LTStatisticsEntry.GetInstance().sendAccountRegister();

                }
                else if ("speedyRegister".Equals(Logintype))
				{
                    LTStatisticsEntry.GetInstance().sendAccountRegister();

				}
                else if ("speedyLogin".Equals(Logintype) || "commonLogin".Equals(Logintype) || "phoneLogin".Equals(Logintype) || "emailLogin".Equals(Logintype))
				{
					LTStatisticsEntry.GetInstance().sendAccountLogin();

				}
				else
                {
					if (Logintype.EndsWith("Register"))
					{
                        LTStatisticsEntry.GetInstance().sendAccountRegister();

                    }
                    else if (Logintype.EndsWith("Login"))
					{
						LTStatisticsEntry.GetInstance().sendAccountLogin();

					}

				}
                mCallback.Success(uId, jsonRecev);
            }
            catch (JsonException ex)
            {
                LTBaseSdkLog.Log(" Account_Net Response e = " + ex.Message);
                mCallback.Fail(LTBaseErrorCode.ACCOUNT_DataError, failMsg);

            }
            return true;
        }


        /// <summary>
        /// RandomDeviceId is set before the URL check, so the reply handler can store the id that
        /// was sent.
        /// </summary>
        public void Login_Quick_net(String mDeviceId)
        {
            String Url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;
            String sessionId = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;
            RandomDeviceId = mDeviceId;
            if (!IsUrl())
            {
                return;
            }
            LTBaseSdkLog.Log("login url ===== " + Url);
            LTBaseSdkLog.Log("sessionid ===== " + sessionId);
            failMsg = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_dialog_login_login_fail");
            string cjson_params = new JsonData
            {
                ["service"] = LOGINFLAG_Service_Login_Quick,
                ["sessionId"] = sessionId,
                ["deviceId"] = mDeviceId,
                ["activateTokenId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.ActivateTokenId)
            }.ToJson();



            startTask(Url, cjson_params);
        }

        /// <summary>
        /// Unlike the create-device-id version, this overwrites any stored value, but only for
        /// "speedyRegister".
        /// </summary>
        private void SaveQuickUserToSDcar(String logintype, String randomDeviceId)
        {
			if (logintype == null || !logintype.Equals("speedyRegister"))
				return;
			JsonData deviceIdJson = new JsonData();

			try
			{
                deviceIdJson["RandomDeviceId"] = randomDeviceId;
            }
            catch (JsonException ex)
            {
				LTBaseSdkLog.Log(ex.Message);
				
            }
			OBRARAUtils.SetString("ltbase_sp_ImplicitLogon", deviceIdJson.ToJson());
        }

		/// <summary>
		/// Returns the cached DeviceUniqueId first. Otherwise it reads the stored JSON only on the
		/// main thread, so a call from another thread with no cache returns null. A parsed id is
		/// cached and returned, and a parse failure returns null.
		/// </summary>
		public static String GetUserRandomDeviceId()
		{
			String spuUserdata = null;
			if (!OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().DeviceUniqueId))
			{
				return LTBaseDataCollector.GetInstance().DeviceUniqueId;
			}
			if (LTBaseDataCollector.IsMainThread)
			{
				spuUserdata = OBRARAUtils.GetString("ltbase_sp_ImplicitLogon", "");
			}

            LTBaseSdkLog.Log(" SPUtil userdata :" + spuUserdata);
			LTBaseSdkLog.Log(" userdata :" + spuUserdata);
			if (!OBRARAUtils.isEmpty(spuUserdata))
			{
				try
				{
					JsonData deviceIdJson = JsonMapper.ToObject(spuUserdata);
					String RandomDeviceId = (String)deviceIdJson["RandomDeviceId"];

					LTBaseDataCollector.GetInstance().DeviceUniqueId = RandomDeviceId;
					return RandomDeviceId;

				}
				catch (JsonException ex)
				{
				}
			}
			return null;

		}

		/// <summary>
		/// Receives the raw reply body of a quick login in place of the normal callback handling.
		/// </summary>
		public interface Login_Quick_Net_callback
        {
            void Data_Response(String data);
        }
    }
}
