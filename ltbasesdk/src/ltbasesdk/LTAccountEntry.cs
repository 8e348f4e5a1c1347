/*
 * Handles the game's account calls: login, switch, logout, user center, role info and the floating
 * view. Login and switch first wait for base network init and may show a prompt page or a login
 * notice before the real login, recording the pending flow in static ISPromptPostFlow fields.
 * After that gate, the call goes to either the official or the channel implementation. checkLogin
 * blocks repeated entry with the static isExecuteLogin flag, which the prompt branches clear
 * again. Role data from LTAccountSetGameInfo is copied into the collector's shared RoleInfo and
 * logged as a game event.
 */
using System;

namespace ltbasesdk
{
    /// <summary>
    /// Singleton that sends each account call either to the official flow (LTAccount) or to the
    /// channel SDK (LTChannelsManage), based on isRalroRoOfficial.
    /// </summary>
    public class LTAccountEntry
    {
        /// <summary>
        /// Created lazily by GetInstance; _lock guards only the first creation.
        /// </summary>
        private static LTAccountEntry instance;
        static object _lock = new object();
    
        private LTAccountEntry()
        {
            
        }
    
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists. The
        /// inner test stops two threads that both saw null from creating two instances.
        /// </summary>
        public static LTAccountEntry GetInstance()
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new LTAccountEntry();
                    }
                }
            }

            return instance;
        }

        //----------------------------Account-----for-channel----------------------
        //官方 线上 渠道 统一账号
        //出支持 退出 登录  进用户中心-----正常的渠道


        /**
   *  退出账号 
   */
        public void LTAccountLogout()
        {
            if (LTBaseDataCollector.isRalroRoOfficial)
            {
                LTAccount.logout();
            }
            else
            {
                LTBaseDataCollector.isRalroRoOfficial = false;
                LTChannelsManage.GetInstance().logout();
            }
        }

        /**
 *  通知账号平台有关游戏信息 
 */
        public void LTAccountSetGameInfo(int type, LTRoleInfo Roleinfo)
        {
            LTBaseSdkLog.Log("LTAccountSetGameInfo, gameservername == " + Roleinfo.GameServerName + ", gameserverid == " +
                             Roleinfo.GameServerId + ", rolename == " + Roleinfo.RoleName + ", roleid == " +
                             Roleinfo.RoleId + ", rolelv == " + Roleinfo.RoleLv + ", roleviplv == " +
                             Roleinfo.RoleVipLv);
            // A type of 0 keeps the previous GameRoleLoginType. Any other value replaces it, even
            // values that send no log below.
            if (type != 0)
            {
                LTBaseDataCollector.GetInstance().GameRoleLoginType = type;
            }

            // Fields are copied one by one into the collector's existing RoleInfo object rather
            // than storing the caller's object. Later reassignments of Roleinfo's properties
            // therefore do not change the stored data.
            LTBaseDataCollector.GetInstance().RoleInfo.GameServerName = Roleinfo.GameServerName;
            LTBaseDataCollector.GetInstance().RoleInfo.GameServerId = Roleinfo.GameServerId;
            LTBaseDataCollector.GetInstance().RoleInfo.RoleName = Roleinfo.RoleName;
            LTBaseDataCollector.GetInstance().RoleInfo.RoleId = Roleinfo.RoleId;
            LTBaseDataCollector.GetInstance().RoleInfo.RoleLv = Roleinfo.RoleLv;
            LTBaseDataCollector.GetInstance().RoleInfo.RoleVipLv = Roleinfo.RoleVipLv;
            LTBaseDataCollector.GetInstance().RoleInfo.Extension = Roleinfo.Extension;
            LTBaseDataCollector.GetInstance().RoleInfo.RoleLaborunion = Roleinfo.RoleLaborunion;

            LTBaseDataCollector.GetInstance().RoleInfo.RoleCreateTime = Roleinfo.RoleCreateTime;
            LTBaseDataCollector.GetInstance().RoleInfo.RoleLevelMTime = Roleinfo.RoleLevelMTime;
            
            System.Collections.Generic.Dictionary<string, object> logValue =
                new System.Collections.Generic.Dictionary<string, object>();
            try
            {
                logValue.Add("state", "2");
                logValue.Add("roleLevel", Roleinfo.RoleLv);
                logValue.Add("roleVipLevel", Roleinfo.RoleVipLv);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            // Type 2 logs a role-register event with code "6". Type 1 logs role-login with "7" and
            // then binds the game through LTBaseAccountNetBindGame. Other types send nothing.
            if (type == 2)
            {
                LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("6", "role-register", logValue);
            }
            else if (type == 1)
            {
                LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("7", "role-login", logValue);
                LTBaseAccountNetBindGame mLTBaseAccountNetBindGame = new LTBaseAccountNetBindGame(null);
                mLTBaseAccountNetBindGame.bindGame();
            }
        }

        /// <summary>
        /// Returns true only when init data already holds a user center URL. The first call sets
        /// isExecuteLogin and neither path clears it, so later calls return false at once until the
        /// flag is reset, as the prompt branches of the login and switch methods do.
        /// </summary>
        public bool checkLogin(int flag)
        {
            if (LTBaseDataCollector.isExecuteLogin)
            {
                LTBaseSdkLog.Log("cfheckLogin IsExecute == true");
                return false;
            }

            LTBaseDataCollector.isExecuteLogin = true;
            // With no user center URL, init is started with the caller's flag, or the flag is
            // handed to an init that is already running. False is returned either way.
            if (OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl))
            {
                LTBaseSdkLog.Log("没有正常取到用户中心地址 flag:" + flag);
                // Errors from the init calls are logged and swallowed; the method still returns
                // false.
                try
                {
                    if (LTBaseDataCollector.GetInstance().InitNetWork != null)
                    {
                        if (!LTBaseDataCollector.GetInstance().InitNetWork.isInitNeting())
                        {
                            LTBaseSdkLog.Log(" InitNetWork.StartInit :" + flag);
                            LTBaseDataCollector.GetInstance().InitNetWork.StartInit(flag);
                        }
                        else
                        {
                            LTBaseSdkLog.Log(" InitNetWork.setflag :" + flag);
                            LTBaseDataCollector.GetInstance().InitNetWork.setflag(flag);
                        }
                    }
                    else
                    {
                        LTBaseSdkLog.Log(" LTBaseDataCollector.GetInstance().InitNetWork == null ");
                    }
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                return false;
            }
            else
            {
                LTBaseSdkLog.Log(" LTBaseDataCollector.getInstance().getNetInitData() getOpenActivateWin = " +
                                 LTBaseDataCollector.GetInstance().InitDataInfo.OpenActivateWin);
                return true;
            }
        }
        /**
         * 通知SDK 切换账号
         */
        public void LTAccountSwitchAccount()
        {
            // Before base network init succeeds, the switch flow is only recorded in
            // ISPromptPostFlow and nothing else happens.
            if (!LTBaseDataCollector.GetInstance().isBaseNetInitSuccess)
            {
                LTBaseSdkLog.Log(" LTAccountEntry isBaseNetInitSuccess:" + LTBaseDataCollector.GetInstance().isBaseNetInitSuccess);
                ObraRaWebview.ISPromptPostFlow = ObraRaWebview.PromptPostFlow_SwitchLogin;
                return;
            }
            // The prompt page comes first when checkOpenPrompt asks for it and ISPromptOver is
            // still false. ISPromptOver is set right after showing the page, so later calls skip
            // this branch and reach the official or channel switch. isExecuteLogin is cleared
            // first so checkLogin can pass again.
            if (LTBaseDataCollector.GetInstance().checkOpenPrompt() && !ObraRaWebview.ISPromptOver)
            {
                LTBaseDataCollector.isExecuteLogin = false;
                ObraRaWebview.ISPromptPostFlow = ObraRaWebview.PromptPostFlow_SwitchLogin;
                ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
                mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountPromptUrl);
                ObraRaWebview.ISPromptOver = true;
            }
            else if (LTBaseDataCollector.isRalroRoOfficial)
            {
                LTBaseDataCollector.GetInstance()
                    .SendSDKCustomPoint("sdkclient_userlogin_start", "登录开始", "注册登录", "注册登录",
                        " 调用官方切换接口开始");
                LTAccount.SwitchAccount();
            }
            else
            {
                LTBaseDataCollector.isRalroRoOfficial = false;
                LTBaseDataCollector.GetInstance()
                    .SendSDKCustomPoint("sdkclient_userlogin_start", "登录开始", "注册登录", "注册登录",
                        " 调用渠道切换接口开始");
                LTChannelsManage.GetInstance().SwitchAccount();
            }
        }

        /**
         * 	通知SDK登录账号
         */
        public void LTAccountLogin()
        {
            LTBaseSdkLog.Log("LTAccountEntry, LTAccountLogin  checkOpenPrompt == " +  LTBaseDataCollector.GetInstance().checkOpenPrompt() + " ISPromptOver = " + ObraRaWebview.ISPromptOver + " ISPromptstart = " + ObraRaWebview.ISPromptstart);
            if (!LTBaseDataCollector.GetInstance().isBaseNetInitSuccess)
            {
                LTBaseSdkLog.Log(" LTAccountEntry isBaseNetInitSuccess:" + LTBaseDataCollector.GetInstance().isBaseNetInitSuccess);
                ObraRaWebview.ISPromptPostFlow = ObraRaWebview.PromptPostFlow_Login;
                return;
            }
            // Uses the same prompt gate as LTAccountSwitchAccount, but records the login flow
            // instead of the switch flow.
            if (LTBaseDataCollector.GetInstance().checkOpenPrompt() && !ObraRaWebview.ISPromptOver)
            {
                LTBaseDataCollector.isExecuteLogin = false;
                ObraRaWebview.ISPromptPostFlow = ObraRaWebview.PromptPostFlow_Login;
                ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
                mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountPromptUrl);
                ObraRaWebview.ISPromptOver = true;
            }
            else
            {
                LTBaseSdkLog.Log("LTAccountEntry, LTAccountLogin  getLoginNoticeStatus == " + LTBaseNativeNoticeManage.getInstance().LoginNoticeStatus + " ISPromptstart = " + LTBaseNativeNoticeManage.ISPromptstart);
                // The login notice comes before the official or channel login only when three
                // things hold: the local LTLoginFrontNoticeSwitch is "1", a notice exists (status
                // is not Notice_Status_Non_Exist), and no notice prompt has started. Its post flow
                // is set to login before the notice is shown.
                if ("1".Equals(LTBaseDataCollector.GetInstance().DataLocalInfo.LTLoginFrontNoticeSwitch) &&
                    LTBaseNativeNoticeManage.getInstance().LoginNoticeStatus != LTBaseNativeNoticeManage.Notice_Status_Non_Exist && !LTBaseNativeNoticeManage.ISPromptstart)
                {
                    LTBaseNativeNoticeManage.ISPromptPostFlow = LTBaseNativeNoticeManage.PromptPostFlow_Login;
                    LTBaseSdkLog.Log(" 登录账号 开始执行 执行登陆公告接口 ");
                    LTBaseNativeNoticeManage.getInstance().showAutomaticNotice();
                }
                else if (LTBaseDataCollector.isRalroRoOfficial)
                {
                    LTBaseDataCollector.GetInstance()
                        .SendSDKCustomPoint("sdkclient_userlogin_start", "登录开始", "注册登录", "注册登录",
                            "调用官方登录接口开始");
                    LTAccount.Login();
                }
                else
                {
                    LTBaseDataCollector.isRalroRoOfficial = false;
                    LTBaseDataCollector.GetInstance()
                        .SendSDKCustomPoint("sdkclient_userlogin_start", "登录开始", "注册登录", "注册登录",
                            " 调用渠道登录接口开始");
                    LTChannelsManage.GetInstance().Login();
                }
            }
        }

        /**
       * 	通知SDK打开个人中心
       */
        public void LTAccountGoCenter()
        {
            if (LTBaseDataCollector.isRalroRoOfficial)
            {
                // The official user center opens nothing when no user is logged in.
                LTAccount.UserCenter();
            }
            else
            {
                LTBaseDataCollector.isRalroRoOfficial = false;
                LTChannelsManage.GetInstance().Goto_UserCenter();
            }
        }

        /// <summary>
        /// Float view calls go straight to LTBaseFloatView, whatever isRalroRoOfficial holds.
        /// </summary>
        public void LTFloatViewFunction()
        {
            LTBaseFloatView.GetInstance().showFloatView();
        }
        
        public void LTCloseFloatViewFunction(){
            LTBaseFloatView.GetInstance().closeFloatView();
        }
    }
}
