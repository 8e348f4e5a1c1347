/*
 * Relays the result of each SDK operation (init, login, account switch, logout, payment, gift
 * code, notices, agreement, binding) to the game by calling the DravaNorListener singleton or a
 * listener stored on LTBaseDataCollector. Most handlers write a log line first, some record an
 * analytics event through LTStatisticsEntry, LTBaseDataCollector.SendSDKCustomPoint or
 * LTBaseSDK.LTBaseSDKSendGameInfoLog, and many then forward a small JSON string built with
 * LitJson. The login-result handlers clear the static LTBaseDataCollector.isExecuteLogin flag, and
 * the payment handlers clear isIsExecutePay. The login and switch success paths read user, init
 * and local data already held by the LTBaseDataCollector singleton, so that data must be filled
 * before they run; they then start the account and statistics heartbeats.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections.Generic;
using dravanor;
using ltbasesdk_statistics;

namespace ltbasesdk
{ 
    /// <summary>
    /// Static relay between the publishing SDK's native results and the game's listener; each
    /// handler logs, records analytics where it applies, then forwards a JSON message or a plain
    /// call to DravaNorListener.
    /// </summary>
    public class LTBaseUnionCallBack
    {
       /// <summary>
        ///  退出游戏回调
       /// </summary>
       public static void exitGame()
       {

         // Starts the "exit" report, then holds the calling thread for 500 ms with Delay, and only
         // after that tells the listener the exit succeeded.
         LTBaseDataReportToServer mLTBaseDataReportToServer = new LTBaseDataReportToServer();
         mLTBaseDataReportToServer.StartDataReport("exit");
         Delay(500);
 
         DravaNorListener.GetInstance().onExitSuccess("");
       }


    /// <summary>
    /// Busy-waits on Environment.TickCount until the absolute difference from the starting tick
    /// reaches milliSecond, without yielding, so the calling thread does nothing else for that
    /// time; a value of zero or less returns at once because the first comparison is already false.
    /// </summary>
    public static void Delay(int milliSecond)
    {
        int startTick = System.Environment.TickCount;
        while (Math.Abs(System.Environment.TickCount - startTick) < milliSecond)
        {

        }
    }


        /// <summary>
        ///  SDK 初始化成功
        /// </summary>
        public static void  InitSucess()
        {
            // Success is recorded as event 3002 through LTStatisticsEntry and forwarded with an
            // empty string payload, whereas InitFail records a custom point on LTBaseDataCollector
            // instead.
            LTStatisticsEntry.GetInstance().sendSdkEventLog("3002","sdk-init-succes",null);
            LTBaseSdkLog.Log(" LTBaseUnionCallBack InitSuccess");
            DravaNorListener.GetInstance().onInitSuccess("");
        }

        /// <summary>
        ///  SDK 初始化失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public static void  InitFail(int code,string message)
        {
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_init_fail", "初始化失败", "初始化", "初始化", " 初始化失败  code: "+code.ToString()+" message:"+message);
            LTBaseSdkLog.Log(" LTBaseUnionCallBack InitFail code = " +code.ToString() + " message = "+message);
            // The game receives the failure as {"code":<int>,"msg":<string>}; for example code
            // 1001 and message "timeout" give {"code":1001,"msg":"timeout"}, and the login fail,
            // login cancel, switch fail and gift fail messages use the same shape.
            JsonData jsonData = new JsonData();
            jsonData["code"] = code;
            jsonData["msg"] = message; 
            DravaNorListener.GetInstance().onInitFailed(jsonData.ToJson());

        }

        /// <summary>
        ///  SDK 登录成功
        /// </summary>
        /// <param name="userInfo"></param>
        public static void LoginSuccess(string tokenId,string userInfo)
        {

            // Cleared before anything else, so the in-progress login flag is already reset even if
            // a later step in this method throws.
            LTBaseDataCollector.isExecuteLogin = false;
            LTBaseSdkLog.Log("LoginSuccess");
            LTBaseSdkLog.Log(" LTBaseUnionCallBack LoginSuccess userInfo = "+userInfo);
            // Keeps the raw userInfo string on the collector; every value forwarded below is read
            // from the collector's UserInfo and InitDataInfo objects, not from this string.
            LTBaseDataCollector.GetInstance().RenturnLoginUserInfo = userInfo;
            LTBaseSdkLog.Log("LTAccountEntry, LTAccountLogin  checkActivateCodeSwitch == "+LTBaseDataCollector.GetInstance().checkActivateCodeSwitch()+" isLimit = "+LTBaseDataCollector.GetInstance().UserInfo.UserLoginIsLimit);


            // A non-null RoleInfo is swapped for a fresh LTRoleInfo so role data from the previous
            // session is not carried into the new login; a null RoleInfo stays null.
            if( LTBaseDataCollector.GetInstance().RoleInfo != null)
            {
                LTBaseDataCollector.GetInstance().RoleInfo = null;
                LTBaseDataCollector.GetInstance().RoleInfo = new LTRoleInfo();
            }

            JsonData JsonDataUserInfo = null;

            // A userInfo string that LitJson cannot parse only has its JsonException message
            // logged; the method still builds and forwards the login result.
            try
            {
                   JsonDataUserInfo  = JsonMapper.ToObject(userInfo);

                   if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("phone"))
                   {
                        string phoneAccount = LTBaseDataCollector.GetInstance().UserInfo.UserPhone;
                        JsonDataUserInfo["userName"]  = phoneAccount;
                   }
                   else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("email"))
                   {
                        string email  = LTBaseDataCollector.GetInstance().UserInfo.UserEmail;
                        JsonDataUserInfo["userName"] = email;
                    }

            }
            catch (JsonException e)
            {
                   LTBaseSdkLog.Log(e.Message);
            }

            // Collects the forwarded values into an LTGameUserData; Token is the session id from
            // InitDataInfo, not the tokenId argument.
            LTGameUserData mLTGameUserData =  new  LTGameUserData();
            mLTGameUserData.Channelid       =  LTBaseDataCollector.GetInstance().DataLocalInfo.ChannelID;
            mLTGameUserData.Logintype       =  LTBaseDataCollector.GetInstance().UserInfo.UserLoginType;
            mLTGameUserData.Nickname        =  LTBaseDataCollector.GetInstance().UserInfo.UserNick;
            mLTGameUserData.Headimg         =  LTBaseDataCollector.GetInstance().UserInfo.UserHeadUrl;
            mLTGameUserData.Token           =  LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;

            //userId 2.0处理
            if (LTBaseDataCollector.GetInstance().InitDataInfo.getUserVersionInteger()==2){
                  // When the init data reports user version 2 the Uid is UserID; any other value,
                  // for example 1, selects UserID_V1 instead.
                  mLTGameUserData.Uid  = LTBaseDataCollector.GetInstance().UserInfo.UserID;
            }else{
                  mLTGameUserData.Uid  = LTBaseDataCollector.GetInstance().UserInfo.UserID_V1;
            }

            mLTGameUserData.Username        =  LTBaseDataCollector.GetInstance().UserInfo.UserName;
            
           // ReturnJson is assigned only when the user's return JSON exists; otherwise the
           // LTGameUserData property keeps its unset value.
           if (LTBaseDataCollector.GetInstance().UserInfo.getUserReturnJson() != null) {
                mLTGameUserData.ReturnJson      =  LTBaseDataCollector.GetInstance().UserInfo.getUserReturnJson().ToString();
            }

            mLTGameUserData.UserDeviceType  = LTBaseDataCollector.GetInstance().UserInfo.UserDeviceType;
            mLTGameUserData.UserSnid        = LTBaseDataCollector.GetInstance().UserInfo.UserSnid;

            // The service id prefers the "serviceId" entry of the SDK extension params and falls
            // back to the locally configured DataLocalInfo.ServiceID when OBRARAUtils.isEmpty
            // reports the entry as empty.
            string  sdkExtServiceId         = LTBaseDataCollector.GetInstance().UserInfo.getSdkExtParamInfo("serviceId");
            if(OBRARAUtils.isEmpty(sdkExtServiceId)){
                sdkExtServiceId             = LTBaseDataCollector.GetInstance().DataLocalInfo.ServiceID;
            }
            mLTGameUserData.UserServiceId      =  sdkExtServiceId;
            try
            {
                 // Any exception from the float view's login notice hook is logged and swallowed,
                 // so the game still receives onLoginSuccess.
                 LTBaseFloatView.GetInstance().loginNoticeListener();

            }catch(Exception e)
            {
                LTBaseSdkLog.Log("LTBaseSDKLog LTBaseUnionCallBack LoginSuccess e = "+e.ToString());
            }

            // SwitchingLoginSuccess builds this same key set: Uid, Token, Username, Logintype,
            // ReturnJson, DeviceType, Snid, ServiceId and an empty msg.
            JsonData jsonData = new JsonData();
            jsonData["Uid"]         = mLTGameUserData.Uid;
            jsonData["Token"]       = mLTGameUserData.Token;
            jsonData["Username"]    = mLTGameUserData.Username;
            jsonData["Logintype"]   = mLTGameUserData.Logintype;
            jsonData["ReturnJson"]  = mLTGameUserData.ReturnJson;
            jsonData["DeviceType"]  = mLTGameUserData.UserDeviceType;
            jsonData["Snid"]        = mLTGameUserData.UserSnid;
            jsonData["ServiceId"]   = mLTGameUserData.UserServiceId;
            jsonData["msg"]        =  "";  
            // The game is notified before event 32 is logged and before the heartbeats are
            // started.
            DravaNorListener.GetInstance().onLoginSuccess(jsonData.ToJson());

            // Event 32 carries the login type and the identity card number taken from UserInfo.
            Dictionary<string,object> map = new Dictionary<string,object>();
            map.Add("loginType",LTBaseDataCollector.GetInstance().UserInfo.UserLoginType);
            map.Add("cardNo",LTBaseDataCollector.GetInstance().UserInfo.IdentityId);
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("32", "sdkclient_USERLOGIN_COMPLETE", map); //thirtyTwo

            // Starts the account heartbeat, then creates the statistics heartbeat object only if
            // the collector has none, so later logins reuse the same LTStatisticsHeartBeat and
            // only call CreateStatisticsHeartBeat on it again.
            LTBaseDataCollector.GetInstance().getLTAccountHeartBeat().startHeartbeat(true);
            if(LTBaseDataCollector.GetInstance().getLTStatisticsHeartBeat() == null)
              {
                LTBaseDataCollector.GetInstance().setLTStatisticsHeartBeat(new LTStatisticsHeartBeat());
              }
            LTBaseDataCollector.GetInstance().getLTStatisticsHeartBeat().CreateStatisticsHeartBeat();

            // Clears the prompt flag held by LTBaseNativeNoticeManage; LoginFail clears the flag
            // on ObraRaWebview instead.
            LTBaseNativeNoticeManage.ISPromptstart = false;
            // Hides the loading indicator as the last step; SwitchingLoginSuccess does not call
            // hideloading.
            LTBaseDataCollector.GetInstance().hideloading();
        }


        /// <summary>
        ///  SDK 登录失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public static void LoginFail(int code, string message)
        {
            LTBaseDataCollector.isExecuteLogin = false;
            // The failure is recorded through sendAccountLoginFail, with the message passed as
            // both of its text arguments.
            LTStatisticsEntry.GetInstance().sendAccountLoginFail(Convert.ToString(code),message,message);


            LTBaseSdkLog.Log(" LTBaseUnionCallBack LoginFail code = " +code.ToString() +" message = "+message);
            JsonData jsonData = new JsonData();
            jsonData["code"] = code;
            jsonData["msg"] = message;
            DravaNorListener.GetInstance().onLoginFailed(jsonData.ToJson());
            ObraRaWebview.ISPromptstart = false;
            LTBaseDataCollector.GetInstance().hideloading();
        }

        /// <summary>
        ///  SDK 登录取消
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public static void  LoginCancel(int code,string message)
        {
            // Records the cancel with the same sendAccountLoginFail call as LoginFail, but
            // forwards onLoginCancel and clears the prompt flag on LTBaseNativeNoticeManage rather
            // than on ObraRaWebview.
            LTBaseDataCollector.isExecuteLogin = false;
            LTBaseSdkLog.Log(" LTBaseUnionCallBack LoginCancel code = " +code.ToString() + " message = "+message);
            LTStatisticsEntry.GetInstance().sendAccountLoginFail(Convert.ToString(code),message,message);

            JsonData jsonData = new JsonData();
            jsonData["code"] = code;
            jsonData["msg"] = message;
            DravaNorListener.GetInstance().onLoginCancel(jsonData.ToJson());

            LTBaseNativeNoticeManage.ISPromptstart = false;
            LTBaseDataCollector.GetInstance().hideloading();
        }

        /// <summary>
        ///   SDK 登出成功
        /// </summary>
        public static void LogoutSuccess()
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack LogoutSuccess ");
            // Starts the "logout" report; unlike exitGame, there is no Delay after it.
            LTBaseDataReportToServer mLTBaseDataReportToServer = new LTBaseDataReportToServer();
            mLTBaseDataReportToServer.StartDataReport("logout");
        
            LTStatisticsEntry.GetInstance().sendAccountLogout();

            // Existing UserInfo and RoleInfo objects are replaced with empty ones so the next
            // login starts from blank account data; either one stays null if it was null.
            if (LTBaseDataCollector.GetInstance().UserInfo != null)
            {
                 LTBaseDataCollector.GetInstance().UserInfo = null;
                 LTBaseDataCollector.GetInstance().UserInfo = new LTUserInfo();
            }
            
            if(LTBaseDataCollector.GetInstance().RoleInfo != null)
            {
                LTBaseDataCollector.GetInstance().RoleInfo = null;
                LTBaseDataCollector.GetInstance().RoleInfo = new LTRoleInfo();
            }

            LTBaseFloatView.GetInstance().logoutNoticeListener();
            // The game learns of the logout only after the report, the logout statistic, the reset
            // of the account objects and the float view's logout hook.
            DravaNorListener.GetInstance().onLogoutSuccess("");
        }

        /// <summary>
        /// SDK 登出失败
        /// </summary>
        /// <param name="code"></param>
        public static void LogoutFail(int code)
        {
            // A failed logout is only logged; nothing is forwarded to DravaNorListener and no
            // account state is cleared.
            LTBaseSdkLog.Log("LTBaseUnionCallBack >> LogoutFail  code = "+code.ToString());
        }


        /// <summary>
        /// SDK 支付结果未知
        /// </summary>
        public static void  PaymentOrderSuccess()
        {
            LTBaseSdkLog.Log("LTBaseUnionCallBack >> PaymentOrderSuccess  ");
            // Reports an unknown payment outcome through onPayUnknown, and clears the in-progress
            // payment flag before any other step.
            LTBaseDataCollector.isIsExecutePay = false;

            // With a current ChargeInfo the message carries its PropId and OrderId, for example
            // {"pbid":"p1","orderID":"o9"}; without one, both keys are sent as empty strings.
            if (LTBaseDataCollector.GetInstance().ChargeInfo != null)
            {
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_rolepay_unknown", "支付结果未知", "支付", "支付", " 返回给研发支付结果未知  order:" + LTBaseDataCollector.GetInstance().ChargeInfo.OrderId);

                JsonData jsonData = new JsonData();
                jsonData["pbid"] = LTBaseDataCollector.GetInstance().ChargeInfo.PropId;
                jsonData["orderID"] = LTBaseDataCollector.GetInstance().ChargeInfo.OrderId;
                DravaNorListener.GetInstance().onPayUnknown(jsonData.ToJson());
                return;
            }
            
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_rolepay_unknown", "支付结果未知", "支付", "支付", " 返回给研发支付结果未知 ");
            JsonData jsonData1 = new JsonData();
            jsonData1["pbid"] = "";
            jsonData1["orderID"] = "";
            DravaNorListener.GetInstance().onPayUnknown(jsonData1.ToJson());
        }

        /// <summary>
        /// SDK 支付成功
        /// </summary>
        public static void PaymentSuccess()
        {

            LTBaseSdkLog.Log("LTBaseUnionCallBack >> PaymentSuccess  ");
            LTBaseDataCollector.isIsExecutePay = false;


            // Same branch as the unknown-result path: ChargeInfo supplies pbid and orderID when
            // present, and the analytics text embeds the order id.
            if (LTBaseDataCollector.GetInstance().ChargeInfo !=null)
            {
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_rolepay_success", "支付成功", "支付", "支付", " 支付成功 order:" + LTBaseDataCollector.GetInstance().ChargeInfo.OrderId);

                JsonData jsonData = new JsonData();
                jsonData["pbid"] = LTBaseDataCollector.GetInstance().ChargeInfo.PropId;
                jsonData["orderID"] = LTBaseDataCollector.GetInstance().ChargeInfo.OrderId;
                DravaNorListener.GetInstance().onPaySuccess(jsonData.ToJson());

                return;
            }

           
            //这里是有可能出现支付已支付，但是没拿到订单信息的情况，
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_rolepay_success", "支付成功", "支付", "支付", " 支付成功 order:null");
            // The fallback message keeps the same two keys, with empty strings for both.
            JsonData jsonData1 = new JsonData();
            jsonData1["pbid"] = "";
            jsonData1["orderID"] = "";
            DravaNorListener.GetInstance().onPaySuccess(jsonData1.ToJson());
        }

        /// <summary>
        /// SDK 支付失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="ssid"></param>
        /// <param name="pbid"></param>
        public static void  PaymentFail(int code,string ssid,string pbid)
        {
            LTBaseSdkLog.Log("LTBaseUnionCallBack >> PaymentFail   code = "+code.ToString()+"  ssid = "+ssid+" pbid = "+pbid);

            LTBaseDataCollector.isIsExecutePay = false;
            // orderId feeds only the analytics text; an absent ChargeInfo leaves it empty.
            string orderId="";
            if(LTBaseDataCollector.GetInstance().ChargeInfo != null)
            {
                orderId = LTBaseDataCollector.GetInstance().ChargeInfo.OrderId;
            }
 
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_rolepay_fail", "支付失败", "支付", "支付", " 返回给研发支付失败code:"+code.ToString()+" order:"+  orderId);
            // The game gets code, pbid and orderID, with orderID taken from the ssid argument
            // rather than from ChargeInfo, so it can differ from the order id recorded in the
            // analytics point above.
            JsonData jsonData = new JsonData();
            jsonData["code"] = code;
            jsonData["pbid"] = pbid;
            jsonData["orderID"] = ssid;

            DravaNorListener.GetInstance().onPayFailed(jsonData.ToJson());
        }

        /// <summary>
        /// Overload without order details: pbid and orderID come from ChargeInfo when one is
        /// present, otherwise both are empty, so for example code 2 with no charge gives
        /// {"code":2,"pbid":"","orderID":""}.
        /// </summary>
        public static void PaymentFail(int code)
        {
            LTBaseSdkLog.Log("LTBaseUnionCallBack >> PaymentFail  code = "+code.ToString());
            LTBaseDataCollector.isIsExecutePay = false;
            if (LTBaseDataCollector.GetInstance().ChargeInfo != null)
            {
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_rolepay_fail", "支付失败", "支付", "支付", " 返回给研发支付失败code:"+code.ToString()+" order:"+LTBaseDataCollector.GetInstance().ChargeInfo.OrderId);
                JsonData jsonData = new JsonData();
                jsonData["code"] = code;
                jsonData["pbid"] = LTBaseDataCollector.GetInstance().ChargeInfo.PropId;
                jsonData["orderID"] = LTBaseDataCollector.GetInstance().ChargeInfo.OrderId;
                DravaNorListener.GetInstance().onPayFailed(jsonData.ToJson());
                return;
            }

      
            JsonData jsonData1 = new JsonData();
            jsonData1["code"] = code;
            jsonData1["pbid"] = "";
            jsonData1["orderID"] = "";
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_rolepay_fail", "支付失败", "支付", "支付", " 返回给研发支付失败code:"+code.ToString()+" order:"+"");
            DravaNorListener.GetInstance().onPayFailed(jsonData1.ToJson());

        }
        

        /// <summary>
        /// SDK 切换账号授权登录失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public static void SwitchingLoginFail(int code, string message)
        {

            // Unlike LoginFail, no analytics event is sent and the loading indicator is not
            // hidden; only the login flag and LTBaseNativeNoticeManage's prompt flag are cleared.
            LTBaseDataCollector.isExecuteLogin = false;
            LTBaseSdkLog.Log("SwitchingLoginFail code:" + code.ToString());
            LTBaseSdkLog.Log(" LTBaseUnionCallBack SwitchingLoginFail code = " +code.ToString() +" message = "+message);
            
            JsonData jsonData = new JsonData();
            jsonData["code"] = code;
            jsonData["msg"] = message;

            DravaNorListener.GetInstance().onSwitchAccountFailed(jsonData.ToJson());
            LTBaseNativeNoticeManage.ISPromptstart = false;
        }

        /// <summary>
        /// SDK 切换账号授权成功
        /// </summary>
        /// <param name="tokenId"></param>
        /// <param name="userInfo"></param>
        public static void SwitchingLoginSuccess(string tokenId, string  userInfo)
        {
            // The "switch" report starts before the login flag is cleared. The rest mirrors
            // LoginSuccess, except that the float view notice hook and hideloading are not called
            // and the listener gets onSwitchAccountSuccess.
            LTBaseDataReportToServer mLTBaseDataReportToServer = new LTBaseDataReportToServer();
            mLTBaseDataReportToServer.StartDataReport("switch");

            LTBaseDataCollector.isExecuteLogin = false;
            LTBaseSdkLog.Log("SwitchingLoginSuccess");
            LTBaseSdkLog.Log(" LTBaseUnionCallBack SwitchingLoginSuccess userInfo = "+userInfo);
            LTBaseDataCollector.GetInstance().RenturnLoginUserInfo = userInfo;

            if( LTBaseDataCollector.GetInstance().RoleInfo !=null)
            {
                LTBaseDataCollector.GetInstance().RoleInfo = null;
                LTBaseDataCollector.GetInstance().RoleInfo = new LTRoleInfo();
            }

            JsonData JsonDataUserInfo = null;

            try
            {
                JsonDataUserInfo  = JsonMapper.ToObject(userInfo);

                if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("phone"))
                {
                    string phoneAccount = LTBaseDataCollector.GetInstance().UserInfo.UserPhone;
                    JsonDataUserInfo["userName"] = phoneAccount;
                }
                else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("email"))
                {
                    string email = LTBaseDataCollector.GetInstance().UserInfo.UserEmail;
                    JsonDataUserInfo["userName"] = email;
                }
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            LTGameUserData mLTGameUserData =  new  LTGameUserData();
            mLTGameUserData.Channelid       = LTBaseDataCollector.GetInstance().DataLocalInfo.ChannelID;
            mLTGameUserData.Logintype       = LTBaseDataCollector.GetInstance().UserInfo.UserLoginType;
            mLTGameUserData.Nickname        = LTBaseDataCollector.GetInstance().UserInfo.UserNick;
            mLTGameUserData.Headimg         =  LTBaseDataCollector.GetInstance().UserInfo.UserHeadUrl;
            mLTGameUserData.Token           =  LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;

            //userId 2.0处理
            if (LTBaseDataCollector.GetInstance().InitDataInfo.getUserVersionInteger()==2){
                  // Same version switch as in LoginSuccess: 2 selects UserID, and any other
                  // version selects UserID_V1.
                  mLTGameUserData.Uid  = LTBaseDataCollector.GetInstance().UserInfo.UserID;
            }else{
                  mLTGameUserData.Uid  = LTBaseDataCollector.GetInstance().UserInfo.UserID_V1;
            }

            mLTGameUserData.Username        =  LTBaseDataCollector.GetInstance().UserInfo.UserName;

            if (LTBaseDataCollector.GetInstance().UserInfo.getUserReturnJson() != null)
            {
                mLTGameUserData.ReturnJson      =  LTBaseDataCollector.GetInstance().UserInfo.getUserReturnJson().ToString();
            }

            mLTGameUserData.UserDeviceType  = LTBaseDataCollector.GetInstance().UserInfo.UserDeviceType;
            mLTGameUserData.UserSnid        = LTBaseDataCollector.GetInstance().UserInfo.UserSnid;

            string  sdkExtServiceId = LTBaseDataCollector.GetInstance().UserInfo.getSdkExtParamInfo("serviceId");
            if(OBRARAUtils.isEmpty(sdkExtServiceId)){
                sdkExtServiceId     = LTBaseDataCollector.GetInstance().DataLocalInfo.ServiceID;
            }
            mLTGameUserData.UserServiceId =  sdkExtServiceId;
            
            JsonData jsonData = new JsonData();
            jsonData["Uid"]         = mLTGameUserData.Uid;
            jsonData["Token"]       = mLTGameUserData.Token;
            jsonData["Username"]    = mLTGameUserData.Username;
            jsonData["Logintype"]   = mLTGameUserData.Logintype;
            jsonData["ReturnJson"]  = mLTGameUserData.ReturnJson;
            jsonData["DeviceType"]  = mLTGameUserData.UserDeviceType;
            jsonData["Snid"]        = mLTGameUserData.UserSnid;
            jsonData["ServiceId"]   = mLTGameUserData.UserServiceId;
            jsonData["msg"]         =  "";  

            // As in LoginSuccess, the game is notified first, and event 32 is then logged under
            // the same name for a switch as for a first login.
            DravaNorListener.GetInstance().onSwitchAccountSuccess(jsonData.ToJson());

            Dictionary<string,object> map = new Dictionary<string,object>();
            map.Add("loginType",LTBaseDataCollector.GetInstance().UserInfo.UserLoginType);
            map.Add("cardNo",LTBaseDataCollector.GetInstance().UserInfo.IdentityId);
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("32", "sdkclient_USERLOGIN_COMPLETE", map); //thirtyTwo


            // Heartbeat handling matches LoginSuccess, so switching accounts calls
            // startHeartbeat(true) again and runs CreateStatisticsHeartBeat on the existing or
            // newly created statistics heartbeat.
            LTBaseDataCollector.GetInstance().getLTAccountHeartBeat().startHeartbeat(true);
            if(LTBaseDataCollector.GetInstance().getLTStatisticsHeartBeat() == null)
              {
                LTBaseDataCollector.GetInstance().setLTStatisticsHeartBeat(new LTStatisticsHeartBeat());
              }
            LTBaseDataCollector.GetInstance().getLTStatisticsHeartBeat().CreateStatisticsHeartBeat();
            LTBaseNativeNoticeManage.ISPromptstart = false;

        }




        /// <summary>
        ///  SDK 礼包兑换码  兑换成功
        /// </summary>
        /// <param name="giftid"></param>
        /// <param name="extendParams"></param>
        public static void GiftCodeSuccess(string giftid, string extendParams)
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack GiftCodeSuccess giftid = "+giftid+" extendParams = "+extendParams);
            // Forwards both strings unchanged as {"giftid":...,"extendParams":...}; no analytics
            // event is recorded for gift codes.
            JsonData jsonData = new JsonData();
            jsonData["giftid"] = giftid;
            jsonData["extendParams"] = extendParams;

            DravaNorListener.GetInstance().onGiftExchangeSuccess(jsonData.ToJson());
        }


        /// <summary>
        ///  SDK 礼包兑换码  兑换失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public static void GiftCodeFail(int code, string message)
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack GiftCodeFail code = " + code.ToString() + " message = "+message);
            JsonData jsonData = new JsonData();
            jsonData["code"] = code;
            jsonData["msg"] = message;

            DravaNorListener.GetInstance().onGiftExchangeFail(jsonData.ToJson());
        }

        /// <summary>
        ///  SDK 拿图片地址   成功
        /// </summary>
        /// <param name="cdnPath"></param>
        public static void getPathSuccess(JsonData cdnPath)
        {
            // cdnPath must be non-null, because its ToJson is called for the log line; it is then
            // passed on as a JsonData object rather than as a serialized string.
            LTBaseSdkLog.Log(" LTBaseUnionCallBack getPathSuccess cdnPath = "+cdnPath.ToJson());
           DravaNorListener.GetInstance().GetPathSuccess(cdnPath);
        }
        /// <summary>
        ///  SDK 拿图片地址   失败
        /// </summary>
        /// <param name="code"></param>
        public static void getPathFail(int code)
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack getPathFail code = "+code.ToString());
            // The failure code is passed to the listener as a raw int, not wrapped in JSON.
            DravaNorListener.GetInstance().GetPathFail(code);
        }
         /// <summary>
        ///  SDK 活动详情 关闭
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="data"></param>
        public static void sdkActivityDetilsClose(string activityId,string data)
        {
            // This and the following activity, notice and QR code handlers each log one line and
            // pass their arguments unchanged to the matching DravaNorListener method.
            LTBaseSdkLog.Log(" LTBaseUnionCallBack sdkActivityDetilsClose activityId = "+activityId+"  data ==== "+data);
            DravaNorListener.GetInstance().SDKActivityDetilsClose(activityId,data);
        }
         /// <summary>
        ///  SDK 活动详情 开始
        /// </summary>
        /// <param name="activityId"></param>
        public static void sdkActivityDetilsStart(string activityId)
        {
             LTBaseSdkLog.Log(" LTBaseUnionCallBack sdkActivityDetilsStart activityId = "+activityId);
            DravaNorListener.GetInstance().SDKActivityDetilsStart(activityId);
        }
         /// <summary>
        ///   SDK 活动详情 无
        /// </summary>
        /// <param name="activityId"></param>
        public static void sdkNoActivityDetils(string activityId)
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack sdkNoActivityDetils activityId = "+activityId);
            DravaNorListener.GetInstance().SDKNoActivityDetils(activityId);
        }
         /// <summary>
        ///   SDK 活动通知 关闭
        /// </summary>
        /// <param name="data"></param>
        public static void sdkActivityNoticeClose(string data)
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack sdkActivityNoticeClose data = "+data);
            DravaNorListener.GetInstance().SDKActivityNoticeClose(data);
        }
         /// <summary>
        ///   SDK 活动通知 开始
        /// </summary>
        public static void sdkActivityNoticeStart()
        {
              LTBaseSdkLog.Log(" LTBaseUnionCallBack sdkActivityNoticeStart ");
            DravaNorListener.GetInstance().SDKActivityNoticeStart();
        }
         /// <summary>
        ///  SDK 登录通知 关闭
        /// </summary>
        public static void sdkLoginNoticeClose()
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack sdkLoginNoticeClose ");
            DravaNorListener.GetInstance().SDKLoginNoticeClose();
        }
         /// <summary>
        ///   SDK 登录通知 开始
        /// </summary>
        public static void sdkLoginNoticeStart()
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack SDKLoginNoticeStart ");
            DravaNorListener.GetInstance().SDKLoginNoticeStart();
        }
         /// <summary>
        ///   SDK 活动通知 无
        /// </summary>
        public static void sdkNoActivityNotice()
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack SDKNoActivityNotice ");
            DravaNorListener.GetInstance().SDKNoActivityNotice();
        }
         /// <summary>
        ///  SDK 登录通知 无
        /// </summary>
        public static void sdkNoLoginNotice()
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack SDKNoLoginNotice ");
            DravaNorListener.GetInstance().SDKNoLoginNotice();
        }

        /// <summary>
        ///  SDK 二维码 关闭
        /// </summary>
        public static void sdkQRcodeClose()
        {
            LTBaseSdkLog.Log(" LTBaseUnionCallBack sdkQRcodeClose ");
            DravaNorListener.GetInstance().SdkQRcodeClose();
        }


        /// <summary>
        ///  SDK 拿公告 成功
        /// </summary>
        /// <param name="data"></param>
        public static void getNoticeSuccess(String data)
        {
              // The notice payload is forwarded as received, and only the handler name is logged,
              // not the data.
              LTBaseSdkLog.Log(" LTBaseUnionCallBack getNoticeSuccess ");
            DravaNorListener.GetInstance().GetNoticeSuccess(data);
        }
        /// <summary>
        ///  SDK 拿公告 失败
        /// </summary>
        /// <param name="code"></param>
        public static void getNoticeFail(int code)
        {
               LTBaseSdkLog.Log(" LTBaseUnionCallBack getNoticeFail ");
                 JsonData jsonData = new JsonData();
            // The code is turned into a string before it goes into the JSON, so the game gets for
            // example {"code":"500"} rather than the numeric form used by the other failure
            // messages.
            jsonData["code"] = code.ToString();
            DravaNorListener.GetInstance().GetNoticeFail(jsonData.ToJson());
        }

        /// <summary>
        /// SDK 用户协议相关信息回調
        /// </summary>
        /// <param name="isOpen">true  用户主动点击打开协议  false 用户关闭协议</param>
        /// <param name="isAgree">是否同意协议</param>
        /// <param name="agreeDetails">同意协议详情（isOpen为false时回传，如果该字段值为true则用户同意了对应的勾选项）</param>
        public static void AgreementListener(bool isOpen, bool isAgree, JsonData agreeDetails)
        {
            LTBaseSdkLog.Log(" AgreementListener isOpen:" + isOpen + " isAgree:" + isAgree);
            // With no agreement listener registered on the collector, the call is only logged, and
            // neither event 5012 nor 5013 is sent.
            if (LTBaseDataCollector.GetInstance().AgreementListener != null)
            {
                // Opening logs event 5012 and calls UserAgreementOpen; closing logs event 5013 and
                // passes isAgree and agreeDetails to UserAgreementResult. Both events are sent
                // with an empty parameter map.
                if (isOpen)
                {
                    Dictionary<string, object> parmaMap = new Dictionary<string, object>();
                    LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("5012", "sdkclient_PRIVACY_AGREEMENT_START", parmaMap);

                    LTBaseDataCollector.GetInstance().AgreementListener.UserAgreementOpen();
                }
                else
                {
                    Dictionary<string, object> parmaMap = new Dictionary<string, object>();
                    LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("5013", "sdkclient_PRIVACY_AGREEMENT_CLOSE", parmaMap);
                    LTBaseDataCollector.GetInstance().AgreementListener.UserAgreementResult(isAgree, agreeDetails);
                }
            }
        }

        /// <summary>
        /// This relay and BindHuoBIGSResult below pass status and result unchanged to the listener
        /// and write no log line.
        /// </summary>
        public static void CheckBindHuoBIGSResult(string status, string result)
        {
            DravaNorListener.GetInstance().CheckBindHuoBIGSResult(status, result);
        }
        public static void BindHuoBIGSResult(string status, string result)
        {
            DravaNorListener.GetInstance().BindHuoBIGSResult(status, result);
        }


        /// <summary>
        /// SDK 绑定监听回调
        /// </summary>
        /// <param name="isSuccess">true  绑定成功  false 绑定失败</param>
        /// <param name="code"></param>
        /// <param name="value">绑定失败详情/绑定成功用户信息</param>
        public static void AccountBindListener(bool isSuccess, int code , string value)
        {
            LTBaseSdkLog.Log(" AccountBindListener isSuccess:" + isSuccess+ " code:"+code+ " value:"+value);

            // Without a registered bind listener the result is only logged; otherwise isSuccess
            // chooses LTBaseBindSuccess or LTBaseBindFail, and both receive the same code and
            // value.
            if (LTBaseDataCollector.GetInstance().MLTBaseAccountBindListener != null)
            {
                if (isSuccess)
                {
                    LTBaseDataCollector.GetInstance().MLTBaseAccountBindListener.LTBaseBindSuccess(code,value);
                }
                else
                {
                    LTBaseDataCollector.GetInstance().MLTBaseAccountBindListener.LTBaseBindFail(code,value);
                }
            }
          
        }
    }

}
