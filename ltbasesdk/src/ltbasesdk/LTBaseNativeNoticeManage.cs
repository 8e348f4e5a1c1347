/*
 * Singleton that fetches login and activity notice status with LTBaseNativeNoticeNet and shows the
 * matching notice page in an ObraRaWebview. Each show method marks a status Unknown, records the
 * requested type in ShowCurrentType and sends a request of type "login" or "activity".
 * NativeNoticeNetCallback stores the returned flags and page URLs, then calls openNotice with the
 * recorded type. openNotice either tells the game's notice listener that no notice exists or opens
 * the page, and NoticeListener handles the close. For the automatic login notice, that close
 * continues into login or account switch as ISPromptPostFlow chooses. Page URLs and popup settings
 * are static and survive between requests.
 */
using BestHTTP;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ltbasesdk
{
    public class LTBaseNativeNoticeManage
    {
        private static LTBaseNativeNoticeManage instance;
        private LTBaseNativeNoticeNet mLTBaseNativeNoticeNet;
        private ObraRaWebview mLTBaseNativeNoticeView;
        private string roleServerId;

        /// <summary>
        /// Read when an automatic login notice closes. PromptPostFlow_Login continues to login,
        /// PromptPostFlow_SwitchLogin continues to account switch, and any other value continues to
        /// neither.
        /// </summary>
        public static int ISPromptPostFlow = 0;
      
        /// <summary>
        /// Double-checked locking on the static _lock. The callbacks below read the static instance
        /// directly, so a request must have been started through this instance.
        /// </summary>
        public static LTBaseNativeNoticeManage getInstance()
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new LTBaseNativeNoticeManage();
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// Type of the last requested notice, which both network callbacks read to decide what
        /// openNotice shows. It is -1 until the first request, and openNotice ignores negative
        /// types.
        /// </summary>
        public int ShowCurrentType = -1;
        public const int Notice_Status_Unknown =0;//游戏未获取到公告状态;
        public const int Notice_Status_Exist = 1;
        public const int Notice_Status_Non_Exist = 2;//游戏公告不存在
        public const int PromptPostFlow_Login = 1;//登录流程
        public const int PromptPostFlow_SwitchLogin = 2;//切换流程

        /// <summary>
        /// Both start as Exist so the first show call sends a request. A reply then sets Exist or
        /// Non_Exist, while a failed request leaves the Unknown set before sending, which
        /// openNotice treats as no notice.
        /// </summary>
        private int loginNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Exist;
        private int activityNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Exist;
        /// <summary>
        /// Set from the reply's loginNoticePopupType. A value of 1 lets isOpenLoginNotice suppress
        /// a version that was already shown.
        /// </summary>
        private static int loginNoticePopupType = 0;
        private static string loginNoticePageUrl;
        private static string activityNoticePageUrl;
        /// <summary>
        /// Version of the current login notice. It is stored in preferences after the automatic
        /// notice is shown and compared there by isOpenLoginNotice.
        /// </summary>
        private static string loginNoticePopupVersion;

        private static object _lock = new object();
        public static bool ISPromptstart = false;

        public LTBaseNativeNoticeManage()
        {
            this.mLTBaseNativeNoticeNet = new LTBaseNativeNoticeNet(new NativeNoticeNetCallback());
        }

        public int LoginNoticeStatus
        {
            get { return loginNoticeStatus; }
            set { loginNoticeStatus = value; }
        }

        public int ActivityNoticeStatus
        {
            get { return activityNoticeStatus; }
            set { activityNoticeStatus = value; }
        }

        /// <summary>
        /// Shows the activity notice. A cached Non_Exist is answered at once through the listener
        /// without a request. Otherwise the status becomes Unknown, the old activity URL is cleared
        /// and an "activity" request is sent.
        /// </summary>
        public void showGameNotice()
        {
            if (this.activityNoticeStatus == LTBaseNativeNoticeManage.Notice_Status_Non_Exist)
            {
                if(LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener!=null){
                    LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKNoActivityNotice();
                }
                return;
            }
            this.activityNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Unknown;
            activityNoticePageUrl = "";
            startServiceConnection(LTBaseParam.LTBASESDK_GAME_NOTICE_TYPE_SDK);
        }

        /// <summary>
        /// Stores the server id for this request and later ones, since getNoticeNetData always
        /// sends roleServerId.
        /// </summary>
        public void showNotice(string serverId)
        {
            roleServerId = serverId;
            this.showNotice();
        }

        /// <summary>
        /// Shows the login notice at the user's request, with the same cached Non_Exist shortcut as
        /// showGameNotice. Unlike showGameNotice, it keeps the earlier login URL until a reply
        /// replaces it.
        /// </summary>
        public void showNotice()
        {
            if (this.loginNoticeStatus == LTBaseNativeNoticeManage.Notice_Status_Non_Exist)
            {
                if(LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener!=null){
                    LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKNoLoginNotice();
                }
                return;
            }
            this.loginNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Unknown;
            this.startServiceConnection(LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_USER);
        }

        /// <summary>
        /// Automatic login notice. It skips the cached status check and always sends a request, so
        /// this is the path that can refresh a Non_Exist status; any reply updates both statuses.
        /// </summary>
        public void showAutomaticNotice()
        {
            ISPromptstart = true;
            this.loginNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Unknown;
            this.startServiceConnection(LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_SDK);
        }

        /// <summary>
        /// Both login types map to noticeType "login". Every other type, including the game notice
        /// type, maps to "activity".
        /// </summary>
        private void startServiceConnection(int type)
        {
            ShowCurrentType = type;
            LTBaseSdkLog.Log("startServiceConnection type = " + type + " loginNoticePageUrl = " + loginNoticePageUrl);
            if ((type == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_USER) || (type == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_SDK))
            {
                getNoticeNetData("login");
            }
            else
            {
                getNoticeNetData("activity");
            }
        }

        /// <summary>
        /// Called from the network callbacks with ShowCurrentType. For the user and game types, a
        /// missing notice is reported to the listener. For the automatic type, a missing notice, or
        /// one that isOpenLoginNotice declines, goes straight to NoticeClose so the login flow
        /// carries on without showing anything.
        /// </summary>
        private void openNotice(int type)
        {
            LTBaseSdkLog.Log(" LTBaseNativeNoticeManage openNotice type = " + type + " activityNoticeStatus = " + activityNoticeStatus + " loginNoticeStatus = " + loginNoticeStatus);
            if (type < 0)
            {
                return;
            }
            if (type == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_USER)
            {
                if (loginNoticeStatus != LTBaseNativeNoticeManage.Notice_Status_Exist)
                {
                    if(LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener!=null){
                        LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKNoLoginNotice();
                    }
                    return;
                }
            }
            else if (type == LTBaseParam.LTBASESDK_GAME_NOTICE_TYPE_SDK)
            {
                if (activityNoticeStatus != LTBaseNativeNoticeManage.Notice_Status_Exist)
                {
                    if(LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener!=null){
                        LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKNoActivityNotice();
                    }
                    return;
                }
            }
            else if (type == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_SDK)//自动弹出
            {
                if (loginNoticeStatus != LTBaseNativeNoticeManage.Notice_Status_Exist)
                {
                    new NoticeListener().NoticeClose(type, "");
                    return;
                }
                else
                {
                    if (!isOpenLoginNotice())
                    {
                        new NoticeListener().NoticeClose(type, "");
                        return;
                    }
                }
            }

            // A new view is built on each call. The branches below still require Exist and a
            // non-empty URL, so an empty page URL shows nothing and sends no callback.
            this.mLTBaseNativeNoticeView = new ObraRaWebview(null, null);
            LTBaseSdkLog.Log("openNotice type = " + type);
            if (type == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_USER)
            {
                LTBaseSdkLog.Log("openNotice loginNoticePageUrl = " + loginNoticePageUrl);
                if ((this.loginNoticeStatus == LTBaseNativeNoticeManage.Notice_Status_Exist) && (!OBRARAUtils.isEmpty(loginNoticePageUrl)))
                {
                    if (LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener != null)
                    {
                        LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKLoginNoticeStart();
                    }
                    this.mLTBaseNativeNoticeView.adjustmentProportion(0.89f, 0.82f);
                    this.mLTBaseNativeNoticeView.showWebView(type, loginNoticePageUrl, new NoticeListener());
                }
            }
            else if (type == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_SDK)
            {
                LTBaseSdkLog.Log("openNotice loginNoticePageUrl = " + loginNoticePageUrl);
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_loginnotice_open", "打开登录公告", "公告", "公告", "");
                if ((this.loginNoticeStatus == LTBaseNativeNoticeManage.Notice_Status_Exist) && (!OBRARAUtils.isEmpty(loginNoticePageUrl)))
                {
                    this.mLTBaseNativeNoticeView.adjustmentProportion(0.89f, 0.82f);
                    this.mLTBaseNativeNoticeView.showWebView(type, loginNoticePageUrl, new NoticeListener());
                    // Recorded after showing so that, with popup type 1, the same version is not
                    // shown automatically again.
                    OBRARAUtils.SetString("sp_loginNotice_version_Key", loginNoticePopupVersion);
                }
            }
            else
            {
                // Reached for the game notice type and for any other non-negative type that is not
                // a login type.
                LTBaseSdkLog.Log("openNotice activityNoticePageUrl = " + activityNoticePageUrl);
                if ((this.activityNoticeStatus == LTBaseNativeNoticeManage.Notice_Status_Exist) && (!OBRARAUtils.isEmpty(activityNoticePageUrl)))
                {
                    if (LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener != null)
                    {
                        LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKActivityNoticeStart();
                    }
                    this.mLTBaseNativeNoticeView.adjustmentProportion(0.89f, 0.82f);
                    this.mLTBaseNativeNoticeView.showWebView(type, activityNoticePageUrl, new NoticeListener());
                }
            }

        }



        /// <summary>
        /// Close handler passed to every notice view. It logs close event 4012 for every type and
        /// then routes by type.
        /// </summary>
        private class NoticeListener : SDKNoticeListener
        {

            public void NoticeClose(int type, string data)
            {
                LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("4012", "sdkclient_LOGIN_NOTICE_CLOSE", new Dictionary<string, object>());

                if (type == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_USER)
                {
                    LTBaseSdkLog.Log("游戏登录公告展示类型 用户主动触发 关闭");
                    if (LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener != null)
                    {
                        LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKLoginNoticeClose();
                    }
                }
                else if (type == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_SDK)
                {
                    LTBaseSdkLog.Log("游戏登录公告展示类型 SDK弹出 关闭 ActivateCodeSwitch = " + LTBaseDataCollector.GetInstance().InitDataInfo.ActivateCodeSwitch);
                    // Finishes the flow that triggered the automatic notice. openNotice also calls
                    // here directly when no notice is shown, so login or account switch continues
                    // either way.
                    switch (LTBaseNativeNoticeManage.ISPromptPostFlow)
                    {
                        case LTBaseNativeNoticeManage.PromptPostFlow_Login:
                            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_loginnotice_close", "关闭登录公告", "公告", "公告", "登录login");
                            LTAccountEntry.GetInstance().LTAccountLogin();
                            break;
                        case LTBaseNativeNoticeManage.PromptPostFlow_SwitchLogin:
                            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_loginnotice_close", "关闭登录公告", "公告", "公告", "切换账号SwitchAccount");
                            LTAccountEntry.GetInstance().LTAccountSwitchAccount();
                            break;
                    }

                }
                else if (type == LTBaseParam.LTBASESDK_GAME_NOTICE_TYPE_SDK)
                {
                    LTBaseSdkLog.Log("游戏公告展示类型. data = " + data);
                    if (LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener != null)
                    {
                        LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKActivityNoticeClose(data);
                    }
                }
            }
        }

        /// <summary>
        /// Receives the status reply from LTBaseNativeNoticeNet. Both paths end in openNotice for
        /// the type recorded when the request began.
        /// </summary>
        public class NativeNoticeNetCallback : LTBaseNativeNoticeNet.LTBaseNativeNoticeNet_Net_callback
        {
            public void Fail(int code,string desc)
            {
                LTBaseSdkLog.Log("mLTBaseNativeNoticeNet_Net_callback Fail ");
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_getannouncement_fail", "获取公告失败", "公告", "公告", "获取公告失败:  code:" + code + " desc:"+ desc);
                LTBaseSdkLog.Log("LTBaseSDKLogGetData mLTBaseNativeNoticeNet_Net_callback  Fail code = " + code);
                // On failure the statuses keep the Unknown set by the show method. openNotice then
                // reports that no notice exists, or for the automatic type proceeds to the login
                // flow.
                LTBaseNativeNoticeManage.instance.openNotice(LTBaseNativeNoticeManage.instance.ShowCurrentType);
            }

            public void Success(LitJson.JsonData data)
            {
                LTBaseSdkLog.Log("mLTBaseNativeNoticeNet_Net_callback Success ");
                LTBaseSdkLog.Log("LTBaseSDKLog  GetData mLTBaseNativeNoticeNet_Net_callback  Success data = " + data.ToJson());
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_getannouncement_success", "获取公告成功", "公告", "公告", "获取公告成功: data: " + data.ToJson());

                bool hasLoginNotice = false;
                bool hasActivityNotice = false;
                // Fields are read in order. If a lookup or cast throws, values read earlier keep
                // their new contents, later static fields keep those of the previous reply, and
                // the two flags stay false.
                try
                {
                    hasLoginNotice = (bool)data["loginNoticeStatus"];
                    hasActivityNotice = (bool)data["activityNoticeStatus"];
                    LTBaseNativeNoticeManage.loginNoticePageUrl = (string)data["loginNoticePageUrl"];
                    LTBaseNativeNoticeManage.activityNoticePageUrl = (string)data["activityNoticePageUrl"];

                    // The popup type arrives as a string, so "1" becomes 1. A missing or empty key
                    // keeps the previous value, and a non-numeric one throws into the catch.
                    if (data.Keys.Contains("loginNoticePopupType") && !OBRARAUtils.isEmpty((string)data["loginNoticePopupType"]))
                    {
                        loginNoticePopupType = Convert.ToInt32((string)data["loginNoticePopupType"]);
                    }
                    if (data.Keys.Contains("loginNoticePopupVersion"))
                    {
                        loginNoticePopupVersion = (string)data["loginNoticePopupVersion"];
                    }
                }
                catch (Exception e) { LTBaseSdkLog.Log("exception e = " + e.Message); }

                if (hasLoginNotice)
                {
                    LTBaseNativeNoticeManage.getInstance().LoginNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Exist;
                }
                else
                {
                    LTBaseNativeNoticeManage.getInstance().LoginNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Non_Exist;
                }
                if (hasActivityNotice)
                {
                    LTBaseNativeNoticeManage.getInstance().ActivityNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Exist;
                }
                else
                {
                    LTBaseNativeNoticeManage.getInstance().ActivityNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Non_Exist;
                }

                // An empty page URL overrides a true flag, so after this callback Exist comes only
                // with a URL to open.
                if (OBRARAUtils.isEmpty(LTBaseNativeNoticeManage.loginNoticePageUrl))
                {
                    LTBaseNativeNoticeManage.getInstance().LoginNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Non_Exist;
                }
                if (OBRARAUtils.isEmpty(LTBaseNativeNoticeManage.activityNoticePageUrl))
                {
                    LTBaseNativeNoticeManage.getInstance().ActivityNoticeStatus = LTBaseNativeNoticeManage.Notice_Status_Non_Exist;
                }
                LTBaseNativeNoticeManage.instance.openNotice(LTBaseNativeNoticeManage.instance.ShowCurrentType);

                LTBaseSdkLog.Log("LTBaseSDKLogGetData mLTBaseNativeNoticeNet_Net_callback  Success loginNoticeStatus = " + LTBaseNativeNoticeManage.getInstance().LoginNoticeStatus + " activityNoticeStatus =" + LTBaseNativeNoticeManage.getInstance().ActivityNoticeStatus + " loginNoticePageUrl = " + LTBaseNativeNoticeManage.loginNoticePageUrl + " activityNoticePageUrl = " + LTBaseNativeNoticeManage.activityNoticePageUrl + " loginNoticePopupType=" + loginNoticePopupType + " loginNoticePopupVersion=" + loginNoticePopupVersion);
            }
        }



        /// <summary>
        /// Logs event 4010 and sends roleServerId, which stays null until showNotice(string) is
        /// called. LTBaseNativeNoticeNet then falls back to the current role's server id.
        /// </summary>
        public void getNoticeNetData(string type)
        {
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("4010", "sdkclient_GETLOGIN_NOTICE_START", new Dictionary<string, object>());
            mLTBaseNativeNoticeNet.sendGetNotice(type, roleServerId);
        }

        /// <summary>
        /// Returns false only when the popup type is 1 and the stored version equals the current
        /// one. For example, with type 1 and current version "3", a stored "3" gives false. A
        /// stored "0", the default when nothing is stored, gives true, and any other popup type
        /// also gives true.
        /// </summary>
        public bool isOpenLoginNotice()
        {
            if ((LTBaseNativeNoticeManage.loginNoticePopupType == 1) && OBRARAUtils.GetString("sp_loginNotice_version_Key", "0").Equals(loginNoticePopupVersion))
            {
                return false;
            }
            return true;
        }
    }
}
