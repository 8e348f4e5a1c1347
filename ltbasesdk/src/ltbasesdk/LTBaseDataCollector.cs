/*
 * Keeps the SDK's shared session state in one instance that is created on first use. The
 * constructor gathers device details, sets the storage paths and records the main thread.
 * initBaseData then recreates the data holders and reads ltgame.cfg and floatingbar.cfg from
 * streaming assets. After network init, InitCallbackSuccess starts the update check; its
 * UpdateCallback marks the network ready and calls showPromptWebview, which shows a prompt web
 * view or goes straight to login or account switch, as ObraRaWebview.ISPromptPostFlow selects. The
 * request headers, the service code and the source info string are all built from mMapPhoneInfo,
 * so the constructor's initMapPhoneInfo must run before any of them. getNetHeader fills one shared
 * header map under a lock and hands out copies. The remaining methods report analytics points,
 * decide on agreement and notice prompts, and start login verification.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

using LitJson;
using ltbasesdk_statistics;

namespace ltbasesdk
{
    /// <summary>
    /// The constructor records the thread that runs it as the main thread. So the first GetInstance
    /// call decides which thread IsMainThread treats as main.
    /// </summary>
    public class LTBaseDataCollector
    {

        public static bool isRalroRoOfficial = true;

        /// <summary>
        /// showPromptWebview reads and clears this flag. When no prompt is due and the flag is
        /// true, it resets it to false first and then runs the login or switch flow chosen by
        /// ObraRaWebview.ISPromptPostFlow, so one setting triggers at most one such run.
        /// </summary>
        public static bool isExecuteLogin = false;

        public static bool isIsExecutePay = false;

        /// <summary>
        /// Passed to UpdateManager by initUpdateManager. On success it marks the base network as
        /// initialized and then moves on to the prompt-or-login step.
        /// </summary>
        public class UpdateCallback : IUpdateCallback
        {
            public void Success(int UpdateFlag)
            {
                LTBaseSdkLog.Log(" initUpdateManager Success UpdateFlag:" + UpdateFlag);
                // Set before showPromptWebview, so anything that checks isBaseNetInitSuccess
                // during the prompt or login flow started next sees true.
                LTBaseDataCollector.GetInstance().isBaseNetInitSuccess = true;
                LTBaseDataCollector.GetInstance().showPromptWebview();
            }
        }

        /// <summary>
        /// This private callback is attached in one place: the prompt web view that opens at once,
        /// when PrompNotiDelayed is 0. When that view closes, the callback marks the prompt
        /// finished and resumes the flow recorded in ISPromptPostFlow.
        /// </summary>
        private class CloseCallback : ObraRaWebview.RalroRo_Webview_Base_Close_callback
        {
            public void Close_Webview()
            {
                LTBaseSdkLog.Log("Close_Webview ");
                ObraRaWebview.ISPromptOver = true;
                // Flow values other than login and switch-login match no case, so closing the
                // prompt then starts nothing further.
                switch (ObraRaWebview.ISPromptPostFlow)
                {
                    //自动登录
                    case ObraRaWebview.PromptPostFlow_Login:
                        LTAccountEntry.GetInstance().LTAccountLogin();
                        break;
                    case ObraRaWebview.PromptPostFlow_SwitchLogin:
                        //发送顶号通知
                        LTAccountEntry.GetInstance().LTAccountSwitchAccount();
                        break;
                }

            }
        }

        private string ubiDnaId;


        private GameObject previousObj;

        private bool isRalroRoOfficialLogin = false;

        private string renturnLoginUserInfo;

        private LTBaseSDKNoticeListener ltBaseSDKNoticeListener;

        public bool isOpenloginWebView = false;

        private LTBaseUserAgreementListener agreementListener;

        private string deviceUniqueId;

        /// <summary>
        /// Set to false by initBaseData. UpdateCallback.Success is the only place in this class
        /// that sets it back to true.
        /// </summary>
        public bool isBaseNetInitSuccess = false;

        private LTInitDataLocalInfo mLTInitDataLocalInfo;

        private int gameRoleLoginType;

        private bool isShowAutoLoginUi = true;

        /// <summary>
        /// Starts as true, then initBaseData replaces it with the ltbase_isguestupgrade value from
        /// the LTConfig ini, read through Convert.ToBoolean. That method returns false for null and
        /// throws FormatException for text other than true or false.
        /// </summary>
        private bool isGuestUpgrade = true;

        /// <summary>
        /// Device fields keyed by p_info_* names, built by initMapPhoneInfo in the constructor.
        /// fillNetHeader, getOriginalOuaID, getNetSourceInfo and getServicecode index this map
        /// without checks, so every key they read must be present.
        /// </summary>
        private Dictionary<string, string> mMapPhoneInfo;

        /// <summary>
        /// One dictionary reused by every header request. fillNetHeader creates it lazily, and
        /// netHeaderLock guards it.
        /// </summary>
        private Dictionary<string, string> mNetHeaderMap = null;

        public LTBaseLoginVerify mLTBaseLoginVerify;

        /// <summary>
        /// Set only through setmHoustonDevicesId and sent as the houstonDeviceId header. Until it
        /// is set, it is null when passed to getHeaderValue.
        /// </summary>
        private string mHoustonDevicesId;

        private LTBaseAccountBindListener mLTBaseAccountBindListener;

        private string userLocale;

        private GameObject outsideWebview;

        /// <summary>
        /// Name of the scene GameObject that startloading looks up to host the loading component.
        /// The default is "Canvas".
        /// </summary>
        private string canvasName = "Canvas";

        /// <summary>
        /// Created by startloading on the canvas object the first time. After that it is only
        /// enabled or disabled, never recreated.
        /// </summary>
        private RalroRoLoading mRalroRoLoading;

        /// <summary>
        /// Filled in the constructor by getLogDeviceID, so it holds the id saved in PlayerPrefs or
        /// a newly generated one.
        /// </summary>
        public string _LogDeviceID = "";

        /// <summary>
        /// ManagedThreadId of the thread that ran the constructor. It stays 0 until an instance is
        /// built, and IsMainThread compares against it.
        /// </summary>
        private static int mainThreadId = 0;


        /// <summary>
        /// Creates the shared instance on the first call and returns the same object afterwards.
        /// That first call also runs all of the constructor's storage, database path and device
        /// setup.
        /// </summary>
        public static LTBaseDataCollector GetInstance()
        {
            if (_instance == null)
            {
                LTBaseSdkLog.Log(" LTBaseDataCollector GetInstance _instance ");
                _instance = new LTBaseDataCollector();
            }
            return _instance;
        }

        private static LTBaseDataCollector _instance = null;

        private LTInitDataInfo initDataInfo;

        private LTInitNetWork initNetWork;

        private LTBaseAccountNetLogin baseAccountNetLogin;

        private LTBaseAccountNetRegister baseAccountNetRegister;

        private LTBaseAccountNetLoginQuick baseAccountNetLoginQuick;

        private LTBaseAccountNetCreateRandomDeviceId baseAccountNetCreateRandomDeviceId;

        private LTUserInfo userInfo;

        private LTRoleInfo roleInfo;

        private LTChargeInfo chargeInfo;

        private LTGameInfo gameInfo;

        private LTInitDataLocalInfo dataLocalInfo;

        private string statusInfo;

        private string dataInfo;

        private Action callbackFunc;

        private int currentUserLoginType = 1;

        private string limitDesc;

        private string noticeContent;

        private LTInitFloatViewInfo localFloatViewInitData;

        private LTAccountHeartBeat mLTAccountHeartBeat;
        private LTStatisticsHeartBeat mLTStatisticsHeartBeat;
        private Dictionary<string, LTPropInfo> propsMap;
        /// <summary>
        /// Stays null until setUpdateInfo is called. checkOpenPrompt treats null as "no update
        /// pending".
        /// </summary>
        private LTGameUpdateInfo mUpdateInfo;
        /// <summary>
        /// Set by isOpenAgreement after it replays the saved agreement to the listener. While it is
        /// true, no further replay happens.
        /// </summary>
        public bool isCallBackAgreement = false;
        /// <summary>
        /// Must be true before isOpenAgreement replays the saved agreement data when the agreement
        /// version has not changed.
        /// </summary>
        public bool isRepeatAgreementCallBack = false;
        private LTBaseNativeNoticeDetiles mDetiles;
        private UpdateManager mUpdateManager;

        /// <summary>
        /// Sets up local JSON storage, points both statistics databases at files under
        /// persistentDataPath, gathers device info, and records the current thread as main.
        /// initMapPhoneInfo has to come before anything that reads mMapPhoneInfo, including
        /// getNetHeader.
        /// </summary>
        public LTBaseDataCollector()
        {
            LTBaseSdkLog.Log(" LTBaseDataCollector init ");
            //缓存用户信息目录
            OBRARAUtils.InitLocalDataPersistentStorage("DataStorage", "LocalJson");
            //初始化统计路径 
            LTStatisticsDB.DB_Name = "Data Source=" + Application.persistentDataPath + "/" + "LTBase_Statistics_Info_v1.db";
            // DB_Name holds a connection string with the "Data Source=" prefix. DB_Path is the
            // bare path of the same file, LTBase_Statistics_Info_v1.db.
            LTStatisticsDB.DB_Path = Application.persistentDataPath + "/" + "LTBase_Statistics_Info_v1.db";
            //初始化统计部分路径
            DbAccess.appDBPath = "Data Source=" + Application.persistentDataPath + "/" + "ralroro_sdk.db";
            //初始化设备设备信息
            initMapPhoneInfo();
            // initMapPhoneInfo has already computed and cached mHeaderCpuInfo for its
            // p_info_cpuinfo entry, so this call just returns the cached string.
            getHeaderCpuInfo();
            _LogDeviceID = getLogDeviceID();
            LTBaseSdkLog.LogWarning("_LogDeviceID = " + _LogDeviceID);
            // Caps the process-wide .NET thread pool at 50 worker threads and 1000 completion-port
            // threads. SetMaxThreads returns false and changes nothing if either value is below
            // the processor count or the current minimum.
            ThreadPool.SetMaxThreads(50, 1000);
            // Recorded after all other setup. IsMainThread reads this value.
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Needs an active GameObject named CanvasName in the scene, because the result of
        /// GameObject.Find is used without a null check. Later calls reuse the component created
        /// the first time.
        /// </summary>
        public void startloading()
        {
            LTBaseSdkLog.Log(" LTBaseDataCollector startloading start ");
            if (mRalroRoLoading == null)
            {
                var canvas = GameObject.Find(LTBaseDataCollector.GetInstance().CanvasName);
                mRalroRoLoading = canvas.AddComponent<RalroRoLoading>();
            }

            // Showing the overlay only means enabling the component. hideloading disables the same
            // component and does not destroy it.
            if (mRalroRoLoading != null)
            {
                mRalroRoLoading.enabled = true;
            }
        }

        /// <summary>
        /// Does nothing before the first startloading, because the component is created only there.
        /// </summary>
        public void hideloading()
        {
            LTBaseSdkLog.Log(" LTBaseDataCollector hideloading start ");
            if (mRalroRoLoading != null)
            {
                mRalroRoLoading.enabled = false;
            }
        }

        /// <summary>
        /// 是否在主线程（Unity初始化时的线程）
        /// </summary>
        public static bool IsMainThread
        {
            get
            {
                //检查记录的线程ID是否与当前线程相同
                return Thread.CurrentThread.ManagedThreadId == mainThreadId;
            }
        }
        /// <summary>
		/// 初始化基础业务数据：
		/// </summary>
		public void initBaseData()
        {
            //SDK初始化基础状态
            isBaseNetInitSuccess = false;
            /** 初始化网络管理类 **/
            InitNetCallback netCallback = new InitNetCallback();
            // Every data holder is replaced with a new object, so the user, role, game info and
            // props of a previous session are dropped. The order matters: parseLocalData fills the
            // DataLocalInfo created just below, and it reads InitDataInfo.
            InitNetWork = new LTInitNetWork(netCallback);
            /** 初始化 基础数据存储类 **/
            InitDataInfo = new LTInitDataInfo();
            // Created here, so parseLocalData skips its own fallback creation of DataLocalInfo.
            DataLocalInfo = new LTInitDataLocalInfo();
            /** 缓存用户基本信息 **/
            userInfo = new LTUserInfo();
            /** 缓存角色信息 **/
            roleInfo = new LTRoleInfo();
            /** 游戏内角色信息 **/
            GameInfo = new LTGameInfo();
            // getLTPropInfo reads this map. It stays empty until setPropsMap replaces it.
            propsMap = new Dictionary<string, LTPropInfo>();
            /** 解析参数 **/

            parseLocalData();
            //解析浮框的参数
            parseLocalFloatViewData();
            // Keeps an existing account heartbeat when initBaseData runs again, instead of
            // creating a second object.
            if (GetInstance().getLTAccountHeartBeat() == null)
            {
                GetInstance().setLTAccountHeartBeat(new LTAccountHeartBeat());
            }

            // Pushes the device language through LTBaseUpdateLocale only when no locale has been
            // set yet.
            if (OBRARAUtils.isEmpty(UserLocale))
            {
                LTBaseSDK.GetInstance().LTBaseUpdateLocale(OBRARAUtils.GetCurrentLocalLanguage());
            }
            //先读一次用户是否为永久，在外网SDK，海外SDK当前都为false，不调接口
            isGuestUpgrade = Convert.ToBoolean(OBRARAUtils.ReadConfigIni("LTConfig", "ltbase_isguestupgrade"));
        }


        /// <summary>
        /// Cache for getHeaderCpuInfo. The empty string means "not computed yet".
        /// </summary>
        string mHeaderCpuInfo = "";

        /// <summary>
        /// 解析本地json数据
        /// </summary>
        public void parseLocalData()
        {
            // Covers calls made outside initBaseData, when DataLocalInfo may not exist yet.
            // InitDataInfo gets no such guard and must already be set.
            if (DataLocalInfo == null)
            {
                DataLocalInfo = new LTInitDataLocalInfo();
            }
            // The saved RalroRo id is loaded whether or not the config file exists. fillNetHeader
            // later sends it as RalroRoID.
            InitDataInfo.setRalroroId(OBRARAUtils.PlayerPrefsGetString("ltbase_sp_RalroRoID"));
            // When ltgame.cfg is absent, DataLocalInfo keeps whatever values it already had, and
            // only a log line is written.
            string configFilePath = Application.streamingAssetsPath + "/ltgame.cfg";
            if (File.Exists(configFilePath))
            {
                Configcfg configCfg = new Configcfg(configFilePath);
                // Every key is read through the keyVal indexer without a presence check, so the
                // file is expected to contain all of them.
                string initUrl = configCfg.keyVal["initUrl"];
                string serviceId = configCfg.keyVal["serviceId"];
                string channelId = configCfg.keyVal["channelId"];
                string channelName = configCfg.keyVal["channelName"];
                string localeId = configCfg.keyVal["localeId"];
                string opid = configCfg.keyVal["opid"];
                string deviceGroupId = configCfg.keyVal["deviceGroupId"];
                string initStatisticsUrl = configCfg.keyVal["initStatisticsUrl"];
                string initGscUrl = configCfg.keyVal["initGscUrl"];
                string sdkH5Url = configCfg.keyVal["sdkH5Url"];
                string cdnDomains = configCfg.keyVal["cdnDomains"];
                string sourceDomain = configCfg.keyVal["sourceDomain"];
                //判断隐私协议前置提示是否开启
                string noticeSwitch = configCfg.keyVal["LTLoginFrontNoticeSwitch"];
                // The privacy URL is the configured sdkH5Url base with /ucenter/privacy appended.
                // An empty base leaves PrePrivacyUrl as it was.
                if (!OBRARAUtils.isEmpty(sdkH5Url))
                {
                    DataLocalInfo.PrePrivacyUrl = sdkH5Url + "/ucenter/privacy";
                }
                else
                {
                    LTBaseSdkLog.Log("sdkH5Url is null !!!");
                }
                DataLocalInfo.InitUrl = initUrl;
                DataLocalInfo.ServiceID = serviceId;
                DataLocalInfo.ChannelID = channelId;
                DataLocalInfo.LocaleID = localeId;
                DataLocalInfo.OpID = opid;
                DataLocalInfo.DeviceGroupID = deviceGroupId;
                DataLocalInfo.StatisticsURL = initStatisticsUrl;
                DataLocalInfo.GscURL = initGscUrl;
                // cdnDomains is a pipe-separated list and sourceDomain a single domain.
                // cdnDataFormat packs both into one JSON string.
                DataLocalInfo.CdnPathList = cdnDataFormat(cdnDomains, sourceDomain);
                // An empty switch value keeps whatever LTLoginFrontNoticeSwitch already holds,
                // instead of overwriting it with "".
                if (!OBRARAUtils.isEmpty(noticeSwitch))
                {
                    DataLocalInfo.LTLoginFrontNoticeSwitch = noticeSwitch;
                }
                LTBaseSdkLog.Log("parseLocalData DataLocalInfo === " + DataLocalInfo.ToString());
            }
            else
            {
                LTBaseSdkLog.Log("configFile 文件不存在");
            }
        }

        /// <summary>
        /// 解析本地浮框数据
        /// </summary>
        public void parseLocalFloatViewData()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog初始化parseLocalFloatViewData");
            // The same float view object is reused across calls. If a later parse fails partway,
            // fields read earlier stay in it.
            if (localFloatViewInitData == null)
            {
                localFloatViewInitData = new LTInitFloatViewInfo();
            }

            string configFilePath = Application.streamingAssetsPath + "/floatingbar.cfg";
            // A missing floatingbar.cfg turns the floating bar off instead of raising an error.
            if (!File.Exists(configFilePath))
            {
                LTBaseSdkLog.Log("LTBaseSDKLogfloatingbar.cfg 文件不存在");
                localFloatViewInitData.IsUseFloatView = false;
                return;
            }
            try
            {
                // Each setting is looked up by its own key in /floatingbar.cfg, with the path
                // given relative to streaming assets.
                localFloatViewInitData.UserCenter = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "userCenter");
                localFloatViewInitData.Notice = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "notice");
                localFloatViewInitData.SwitchAccount = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "switchAccount");
                localFloatViewInitData.Logout = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "logout");
                localFloatViewInitData.Customer = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "customer");
                localFloatViewInitData.Forum = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "forum");
                //新增 定义浮框是左边或者右边显示标志
                localFloatViewInitData.LeftOrRight = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "leftOrRight");
                //设置默认边距
                localFloatViewInitData.Margin = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "margin");
                //设置默认高度
                localFloatViewInitData.TopSize = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "topSize");
                //定义间隔
                localFloatViewInitData.Spacing = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "spacing");
                //定义方向了
                localFloatViewInitData.ViewOrientation = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "viewOrientation");
                //记录是否降浮框打开了
                localFloatViewInitData.IsUseFloatView = true;
                //协议
                localFloatViewInitData.Agreement = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "agreement");
                //二维码
                localFloatViewInitData.Scan = OBRARAUtils.ReadConfigCfg("/floatingbar.cfg", "scanCode");
                // Reaching this point means every lookup above returned without throwing,
                // including the agreement and scanCode lookups made after IsUseFloatView was set
                // to true.
                LTBaseSdkLog.Log("LTBaseSDKLogparseLocalFloatViewData=" + localFloatViewInitData.ToString());
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("LTBaseSDKLogparseLocalFloatViewData, e == " + e.Message);
                // An exception from any lookup turns the floating bar off, even one thrown after
                // IsUseFloatView was already set to true. Values read before the failure stay in
                // the object.
                localFloatViewInitData.IsUseFloatView = false;
                return;
            }


        }


        //数据cdn数据格式化
        private string cdnDataFormat(string cdnDomain, string sourceCdnDomain)
        {
            // Builds {"sourceDomain": ..., "domainList": ...} with LitJson. The domain list is the
            // pipe-separated input rejoined with commas, so "a.cdn|b.cdn" becomes the single
            // string "a.cdn,b.cdn", not a JSON array.
            JsonData json = new JsonData();
            json["sourceDomain"] = sourceCdnDomain;
            StringBuilder sb = new StringBuilder();
            // cdnDomain must not be null, because Split is called on it. An empty string splits
            // into one empty element, which gives an empty domainList.
            string[] cndValue = cdnDomain.Split('|');
            for (int i = 0; i < cndValue.Length; i++)
            {
                sb.Append(cndValue[i]);
                // The comma goes only between elements, so a single domain gets no trailing
                // separator.
                if (i < cndValue.Length - 1)
                {
                    sb.Append(",");
                }
            }
            json["domainList"] = sb.ToString();
            return json.ToJson();
        }

        /// <summary>
        /// clearCurrentUserInfo swaps in a new LTUserInfo through this setter. isLogin treats a
        /// null value here as logged out.
        /// </summary>
        public LTUserInfo UserInfo
        {
            get
            {
                return userInfo;
            }
            set
            {
                userInfo = value;
            }
        }

        public LTInitDataInfo InitDataInfo
        {
            get
            {
                return initDataInfo;
            }
            set
            {
                initDataInfo = value;
            }
        }

        public LTInitNetWork InitNetWork
        {
            get
            {
                return initNetWork;
            }
            set
            {
                initNetWork = value;
            }
        }

        public LTBaseAccountNetLogin BaseAccountNetLogin
        {
            get
            {
                return baseAccountNetLogin;
            }
            set
            {
                baseAccountNetLogin = value;
            }
        }

        public LTRoleInfo RoleInfo
        {
            get
            {
                return roleInfo;
            }
            set
            {
                roleInfo = value;
            }
        }

        public LTChargeInfo ChargeInfo
        {
            get
            {
                return chargeInfo;
            }
            set
            {
                chargeInfo = value;
            }
        }

        public LTInitDataLocalInfo DataLocalInfo
        {
            get
            {
                return dataLocalInfo;
            }
            set
            {
                dataLocalInfo = value;
            }
        }

        public LTInitFloatViewInfo LocalFloatViewInitData
        {
            get
            {
                return localFloatViewInitData;
            }
            set
            {
                localFloatViewInitData = value;
            }
        }

        public LTBaseAccountNetRegister BaseAccountNetRegister
        {
            get
            {
                return baseAccountNetRegister;
            }
            set
            {
                baseAccountNetRegister = value;
            }
        }

        public LTGameInfo GameInfo
        {
            get
            {
                return gameInfo;
            }
            set
            {
                gameInfo = value;
            }
        }



        public string StatusInfo
        {
            get
            {
                return statusInfo;
            }
            set
            {
                statusInfo = value;
            }
        }

        public string DataInfo
        {
            get
            {
                return dataInfo;
            }
            set
            {
                dataInfo = value;
            }
        }

        public LTBaseAccountNetLoginQuick BaseAccountNetLoginQuick
        {
            get
            {
                return baseAccountNetLoginQuick;
            }
            set
            {
                baseAccountNetLoginQuick = value;
            }
        }

        public LTBaseAccountNetCreateRandomDeviceId BaseAccountNetCreateRandomDeviceId
        {
            get
            {
                return baseAccountNetCreateRandomDeviceId;
            }
            set
            {
                baseAccountNetCreateRandomDeviceId = value;
            }
        }

        public Action CallbackFunc
        {
            get
            {
                return callbackFunc;
            }
            set
            {
                callbackFunc = value;
            }
        }

        public int GameRoleLoginType
        {
            get
            {
                return gameRoleLoginType;
            }
            set
            {
                gameRoleLoginType = value;
            }
        }

        public string LimitDesc
        {
            get
            {
                return limitDesc;
            }
            set
            {
                limitDesc = value;
            }
        }

        public string NoticeContent
        {
            get
            {
                return noticeContent;
            }
            set
            {
                noticeContent = value;
            }
        }

        /// <summary>
        /// Starts at 1. Nothing in this class changes it except this setter.
        /// </summary>
        public int CurrentUserLoginType
        {
            get
            {
                return currentUserLoginType;
            }
            set
            {
                currentUserLoginType = value;
            }
        }

        /// <summary>
        /// 设备id，方便data查看
        /// </summary>
        public string DeviceUniqueId
        {
            get
            {
                return deviceUniqueId;
            }
            set
            {
                deviceUniqueId = value;
            }
        }

        /// <summary>
        /// 用户是否为永久
        /// </summary>
        public bool IsGuestUpgrade
        {
            get
            {
                return isGuestUpgrade;
            }
            set
            {
                isGuestUpgrade = value;
            }
        }

        public bool IsShowAutoLoginUi
        {
            get
            {
                return isShowAutoLoginUi;
            }
            set
            {
                isShowAutoLoginUi = value;
            }
        }

        public LTBaseUserAgreementListener AgreementListener
        {
            get
            {
                return agreementListener;
            }
            set
            {
                agreementListener = value;
            }
        }

        public LTBaseSDKNoticeListener LtBaseSDKNoticeListener
        {
            get
            {
                return ltBaseSDKNoticeListener;
            }
            set
            {
                ltBaseSDKNoticeListener = value;
            }
        }

        public string RenturnLoginUserInfo
        {
            get
            {
                return renturnLoginUserInfo;
            }
            set
            {
                renturnLoginUserInfo = value;
            }
        }

        public bool IsRalroRoOfficialLogin
        {
            get
            {
                return isRalroRoOfficialLogin;
            }
            set
            {
                isRalroRoOfficialLogin = value;
            }
        }

        public string UbiDnaId
        {
            get
            {
                return ubiDnaId;
            }
            set
            {
                ubiDnaId = value;
            }
        }

        /// <summary>
        /// 初始化手机设备相关数据
        /// </summary>
        public Dictionary<string, string> MapPhoneInfo
        {
            get
            {
                return mMapPhoneInfo;
            }
            set
            {
                mMapPhoneInfo = value;
            }
        }

        public LTBaseAccountBindListener MLTBaseAccountBindListener
        {
            get
            {
                return mLTBaseAccountBindListener;
            }
            set
            {
                mLTBaseAccountBindListener = value;
            }
        }

        /// <summary>
        /// Null or empty means no locale has been chosen. initBaseData then pushes the device
        /// language, and fillNetHeader falls back to GetCurrentLocalLanguage for the olanguage
        /// header.
        /// </summary>
        public string UserLocale
        {
            get
            {
                return userLocale;
            }
            set
            {
                userLocale = value;
            }
        }

        public GameObject PreviousObj
        {
            get
            {
                return previousObj;
            }
            set
            {
                previousObj = value;
            }
        }

        /// <summary>
        /// onDestroy stops the heartbeat stored here, if there is one. initBaseData creates it when
        /// it is missing.
        /// </summary>
        public LTAccountHeartBeat getLTAccountHeartBeat()
        {
            return mLTAccountHeartBeat;
        }

        public void setLTAccountHeartBeat(LTAccountHeartBeat mLTAccountHeartBeat)
        {
            this.mLTAccountHeartBeat = mLTAccountHeartBeat;
        }

        /// <summary>
        /// 存储SimpleLTStatisticsHeartBeat 对象
        /// </summary>
        /// <param name="heartBeat"></param>
        public void setLTStatisticsHeartBeat(LTStatisticsHeartBeat heartBeat)
        {
            this.mLTStatisticsHeartBeat = heartBeat;
        }
        /// <summary>
        /// 获取SimpleLTStatisticsHeartBeat 对象
        /// </summary>
        /// <returns></returns>
        public LTStatisticsHeartBeat getLTStatisticsHeartBeat()
        {
            return mLTStatisticsHeartBeat;
        }

        public Dictionary<string, LTPropInfo> getPropsMap()
        {
            return this.propsMap;
        }

        /// <summary>
        /// Keeps the caller's dictionary itself rather than a copy, so later changes the caller
        /// makes to it are seen by getLTPropInfo.
        /// </summary>
        public void setPropsMap(Dictionary<string, LTPropInfo> propsMap)
        {
            this.propsMap = propsMap;
        }

        public string getmHoustonDevicesId()
        {
            return mHoustonDevicesId;
        }

        public void setmHoustonDevicesId(string mHoustonDevicesId)
        {
            this.mHoustonDevicesId = mHoustonDevicesId;
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing. propsMap itself must be non-null,
        /// which holds after initBaseData or after setPropsMap with a non-null map.
        /// </summary>
        public LTPropInfo getLTPropInfo(string propId)
        {
            if (propsMap.ContainsKey(propId))
            {
                return propsMap[propId];
            }
            else
            {
                return null;
            }
        }


        public GameObject OutsideWebview
        {
            get
            {
                return outsideWebview;
            }
            set
            {
                outsideWebview = value;
            }

        }

        /// <summary>
        /// Changing this after startloading has created the loading component has no effect on that
        /// overlay, because the canvas is looked up only while the component is still null.
        /// </summary>
        public string CanvasName
        {
            get
            {
                return canvasName;
            }
            set
            {
                canvasName = value;
            }
        }

        public void initMapPhoneInfo()
        {
            // Replaces the map with a new dictionary on each call, so the Add calls below cannot
            // hit duplicate keys. Fields with no platform source are fixed to "0" or "".
            mMapPhoneInfo = new Dictionary<string, string>();
            string mac = OBRARAUtils.GetMacAddress();
            mMapPhoneInfo.Add("p_info_mac", mac);
            mMapPhoneInfo.Add("p_info_model", SystemInfo.deviceModel);
            mMapPhoneInfo.Add("p_info_firmwareos", SystemInfo.operatingSystem);
            mMapPhoneInfo.Add("p_info_screensize", "");
            // getDeviceUDID keeps a generated id in PlayerPrefs, so this value stays the same
            // across launches.
            mMapPhoneInfo.Add("p_info_udid", getDeviceUDID());
            mMapPhoneInfo.Add("p_info_simtype", "0");
            mMapPhoneInfo.Add("p_info_phonenum", "0");
            // The brand field reuses deviceModel, and the serial field below reuses
            // operatingSystem. Consumers therefore receive repeated values.
            mMapPhoneInfo.Add("p_info_brand", SystemInfo.deviceModel);
            // Unity's deviceUniqueIdentifier is stored under p_info_imei. fillNetHeader sends it
            // as deviceIM, and getServicecode and getNetSourceInfo embed it as well.
            mMapPhoneInfo.Add("p_info_imei", SystemInfo.deviceUniqueIdentifier);
            mMapPhoneInfo.Add("p_info_ua", "");
            mMapPhoneInfo.Add("p_info_isemulator", "0");
            mMapPhoneInfo.Add("p_info_phoneinfojson", "0");
            mMapPhoneInfo.Add("p_info_apkmd5", "0");
            mMapPhoneInfo.Add("p_info_apksignkey", "0");
            mMapPhoneInfo.Add("p_info_cpuabi", "0");
            mMapPhoneInfo.Add("p_info_cpuabilist", "0");
            mMapPhoneInfo.Add("p_info_androidid", "0");
            // getHeaderCpuInfo computes and caches its string on this first call, so the
            // constructor's following call gets the same text.
            mMapPhoneInfo.Add("p_info_cpuinfo", getHeaderCpuInfo());
            mMapPhoneInfo.Add("p_info_gpuinfo", SystemInfo.graphicsDeviceName);
            mMapPhoneInfo.Add("p_info_serial", SystemInfo.operatingSystem);

        }

        /// <summary>
        /// Rebuilds the shared header map in place and returns a copy of it, so a caller's
        /// dictionary does not change on a later call. Requests are also sent from timer threads,
        /// so the map is filled under a lock. Any key that isn't overwritten below stays from
        /// earlier use, except "Content-Type", which is removed first.
        /// </summary>
        public Dictionary<string, string> getNetHeader()
        {
            lock (netHeaderLock)
            {
                // The copy is taken while the lock is still held, so a caller never receives the
                // map while another thread is half-way through refilling it.
                return new Dictionary<string, string>(fillNetHeader());
            }
        }

        /// <summary>
        /// Guards mNetHeaderMap. fillNetHeader is reached only through getNetHeader, which takes
        /// this lock first.
        /// </summary>
        private readonly object netHeaderLock = new object();

        /// <summary>
        /// Writes each header by overwriting its key. It reads userInfo, roleInfo, dataLocalInfo,
        /// initDataInfo, GameInfo and mMapPhoneInfo directly, so initBaseData must have created
        /// them before the first request is built.
        /// </summary>
        private Dictionary<string, string> fillNetHeader()
        {
            if (mNetHeaderMap == null)
            {
                mNetHeaderMap = new Dictionary<string, string>();
            }

            if (mNetHeaderMap.ContainsKey("Content-Type"))
            {
                mNetHeaderMap.Remove("Content-Type");
            }
            // The version header joins the SDK, game and resource versions with pipes, in the form
            // sdk|game|resource, each passed through getHeaderValue.
            string version = OBRARAUtils.getHeaderValue(LTBaseConstant.SDKVER)
                 + "|" + OBRARAUtils.getHeaderValue(GameInfo.GameVersion)
                 + "|" + OBRARAUtils.getHeaderValue(GameInfo.GameResVersion);

            mNetHeaderMap["version"] = version;
            mNetHeaderMap["oService"] = OBRARAUtils.getHeaderValue(dataLocalInfo.ServiceID);
            mNetHeaderMap["oChannel"] = OBRARAUtils.getHeaderValue(dataLocalInfo.ChannelID);
            mNetHeaderMap["opid"] = OBRARAUtils.getHeaderValue(dataLocalInfo.OpID);
            mNetHeaderMap["workNetType"] = OBRARAUtils.getHeaderValue("1");
            mNetHeaderMap["networkSubType"] = "";
            // Ids and user name are Base64Encoded before getHeaderValue, while phone and email
            // further down go through the other helper, base64encode.
            mNetHeaderMap["oUser"] = OBRARAUtils.getHeaderValue(OBRARAUtils.Base64Encode(userInfo.UserID));
            mNetHeaderMap["useridV1"] = OBRARAUtils.getHeaderValue(OBRARAUtils.Base64Encode(userInfo.UserID_V1));
            mNetHeaderMap["useridV2"] = OBRARAUtils.getHeaderValue(OBRARAUtils.Base64Encode(userInfo.UserID_V2));
            mNetHeaderMap["palmId"] = "0";
            mNetHeaderMap["oRole"] = OBRARAUtils.getHeaderValue(roleInfo.RoleId);
            mNetHeaderMap["oServer"] = OBRARAUtils.getHeaderValue(roleInfo.GameServerId);
            mNetHeaderMap["roleLevel"] = OBRARAUtils.getHeaderValue(roleInfo.RoleLv);
            mNetHeaderMap["roleVipLevel"] = OBRARAUtils.getHeaderValue(roleInfo.RoleVipLv);
            mNetHeaderMap["actionId"] = "0";
            mNetHeaderMap["gameType"] = "0";
            mNetHeaderMap["deviceGroupId"] = OBRARAUtils.getHeaderValue(dataLocalInfo.DeviceGroupID);
            mNetHeaderMap["localeId"] = OBRARAUtils.getHeaderValue(dataLocalInfo.LocaleID);
            mNetHeaderMap["deviceIM"] = OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_imei"]);
            mNetHeaderMap["deviceSerial"] = OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_serial"]);
            // The same SessionId is sent twice: plain as sessionId and Base64-encoded as oToken.
            string sessionId = OBRARAUtils.getHeaderValue(initDataInfo.SessionId);
            mNetHeaderMap["sessionId"] = sessionId;
            mNetHeaderMap["oToken"] = OBRARAUtils.getHeaderValue(OBRARAUtils.Base64Encode(initDataInfo.SessionId));
            mNetHeaderMap["userName"] = OBRARAUtils.getHeaderValue(OBRARAUtils.Base64Encode(userInfo.UserName));
            mNetHeaderMap["User-Agent"] = OBRARAUtils.getHeaderValue("");
            mNetHeaderMap["advertising_id"] = "";
            mNetHeaderMap["deviceUniqueID"] = "0";
            //base64 加密
            mNetHeaderMap["userPhone"] = OBRARAUtils.getHeaderValue(OBRARAUtils.base64encode(userInfo.UserPhone));
            //base64 加密
            mNetHeaderMap["userEmail"] = OBRARAUtils.getHeaderValue(OBRARAUtils.base64encode(userInfo.UserEmail));
            mNetHeaderMap["deviceIDFV"] = "0";
            // cpuInfo, ISEmulator, gpuinfo, phoneinfojson, cpuabi and cpuabilist are copied
            // straight from mMapPhoneInfo, without going through getHeaderValue.
            mNetHeaderMap["cpuInfo"] = mMapPhoneInfo["p_info_cpuinfo"];
            mNetHeaderMap["deviceAndroidId"] = "0";
            mNetHeaderMap["apkMd5"] = "";
            mNetHeaderMap["signKey"] = "";
            mNetHeaderMap["ISEmulator"] = mMapPhoneInfo["p_info_isemulator"];
            // logDeviceId comes from OBRARAUtils.getLogDeviceId, not from this class's
            // _LogDeviceID field.
            mNetHeaderMap["logDeviceId"] = OBRARAUtils.getLogDeviceId();
            mNetHeaderMap["gpuinfo"] = mMapPhoneInfo["p_info_gpuinfo"];
            mNetHeaderMap["phoneinfojson"] = mMapPhoneInfo["p_info_phoneinfojson"];
            // olanguage prefers the locale the user chose and falls back to the current device
            // language when none is set.
            if (OBRARAUtils.isEmpty(UserLocale))
            {
                mNetHeaderMap["olanguage"] = OBRARAUtils.getHeaderValue(OBRARAUtils.GetCurrentLocalLanguage());
            }
            else
            {
                mNetHeaderMap["olanguage"] = OBRARAUtils.getHeaderValue(UserLocale);
            }

            mNetHeaderMap["olocalcode"] = OBRARAUtils.getHeaderValue(OBRARAUtils.getLocale());
            mNetHeaderMap["houstonDeviceId"] = OBRARAUtils.getHeaderValue(getmHoustonDevicesId());
            mNetHeaderMap["oaid"] = OBRARAUtils.getHeaderValue("");
            mNetHeaderMap["appsflyerid"] = OBRARAUtils.getHeaderValue("");
            mNetHeaderMap["deviceOAID"] = OBRARAUtils.getHeaderValue("");
            mNetHeaderMap["cpuabi"] = mMapPhoneInfo["p_info_cpuabi"];
            mNetHeaderMap["cpuabilist"] = mMapPhoneInfo["p_info_cpuabilist"];
            // gameVersionCode is taken from GameInfo without getHeaderValue. A null there is
            // stored in the map as null.
            mNetHeaderMap["gameVersionCode"] = GetInstance().GameInfo.GameVersionCode;
            mNetHeaderMap["oUa"] = getOriginalOuaID();
            // The device header is the MAC address followed by two fixed zero fields, in the form
            // MAC|0|0.
            string mac = mMapPhoneInfo["p_info_mac"] + "|0|0";
            string device = OBRARAUtils.getHeaderValue(mac);
            mNetHeaderMap["device"] = device;
            mNetHeaderMap["deviceIM"] = OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_imei"]);
            mNetHeaderMap["deviceAndroidId"] = OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_androidid"]);
            // Stored as read: the value parseLocalData loaded from PlayerPrefs into InitDataInfo.
            mNetHeaderMap["RalroRoID"] = InitDataInfo.getRalroroId();
            return mNetHeaderMap;
        }

        public bool checkActivateCodeSwitch()
        {
            // True only when InitDataInfo.OpenActivateWin is exactly 1. InitDataInfo must already
            // exist.
            return InitDataInfo.OpenActivateWin == 1;
        }


        public void exitGame()
        {
            LTBaseUnionCallBack.exitGame();
        }

        public void loginCheck(Dictionary<string, string> logindata, string userplatformId)
        {
            // Shows the loading overlay, then starts verification with the normal login listener.
            // The new verifier replaces any earlier one held in mLTBaseLoginVerify.
            LTBaseSdkLog.LogWarning("loginCheck userplatformId = " + userplatformId);
            startloading();
            mLTBaseLoginVerify = new LTBaseLoginVerify(userplatformId, new LTBaseLoginVerifyListener());
            mLTBaseLoginVerify.start(logindata);
        }

        public void switchloginCheck(Dictionary<string, string> logindata, string userplatformId)
        {
            // Works like loginCheck, except that LTBaseSwitchLoginVerifyListener receives the
            // verification result.
            LTBaseSdkLog.LogWarning("switchloginCheck userplatformId = " + userplatformId);
            startloading();
            mLTBaseLoginVerify = new LTBaseLoginVerify(userplatformId, new LTBaseSwitchLoginVerifyListener());
            mLTBaseLoginVerify.start(logindata);
        }

        // 旧oua基础部分
        public string getOriginalOuaID()
        {
            // A pipe-joined device string of eight fields: the literal 3, then model, OS, screen
            // size, UDID, SIM type, the Base64-encoded phone number and brand. With the empty
            // screen size set in initMapPhoneInfo, the fourth field is empty.
            return "3|" + OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_model"])
                  + "|" + OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_firmwareos"])
                  + "|" + OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_screensize"])
                  + "|" + OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_udid"])
                  + "|" + OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_simtype"])
                  + "|" + OBRARAUtils.getHeaderValue(OBRARAUtils.base64encode(mMapPhoneInfo["p_info_phonenum"]))
                  + "|" + OBRARAUtils.getHeaderValue(mMapPhoneInfo["p_info_brand"]);
        }

        //ori,ouasr,ouaed
        public string getNetSourceInfo()
        {

            LTBaseSdkLog.Log("LTBaseSDKLog getNetSourceInfo mMapPhoneInfo = " + mMapPhoneInfo);
            // Returns "" when device info was never gathered. A missing key or other error inside
            // the try is logged and also yields "".
            if (mMapPhoneInfo == null)
            {
                LTBaseSdkLog.Log("LTBaseSDKLog 初始化设备信息错误。 ");
                return "";
            }


            LTBaseSdkLog.Log("LTBaseSDKLog getNetSourceInfo mMapPhoneInfotoString = " + mMapPhoneInfo.ToString());

            string getNetSourceInfo = "";

            try
            {
                // Field order: mac, two dashes, model, OS, screen size, UDID, brand, IMEI, a fixed
                // 0, SDK version, game version, resource version, then IMEI again.
                getNetSourceInfo = OBRARAUtils.StringTransformation(mMapPhoneInfo["p_info_mac"]) + "|-|-|"
                        + OBRARAUtils.StringTransformation(mMapPhoneInfo["p_info_model"]) + "|"
                        + OBRARAUtils.StringTransformation(mMapPhoneInfo["p_info_firmwareos"]) + "|"
                        + OBRARAUtils.StringTransformation(mMapPhoneInfo["p_info_screensize"] + "|"
                        + OBRARAUtils.StringTransformation(mMapPhoneInfo["p_info_udid"]) + "|"
                        + OBRARAUtils.StringTransformation(mMapPhoneInfo["p_info_brand"]) + "|"
                        + OBRARAUtils.StringTransformation(mMapPhoneInfo["p_info_imei"]) + "|0|"
                        + OBRARAUtils.StringTransformation(LTBaseConstant.SDKVER) + "|"
                        + OBRARAUtils.StringTransformation(GameInfo.GameVersion) + "|"
                        + OBRARAUtils.StringTransformation(GameInfo.GameResVersion) + "|"
                        + OBRARAUtils.StringTransformation(mMapPhoneInfo["p_info_imei"]));
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("LTBaseSDKLog getNetSourceInfo e = " + e.Message);
            }


            return getNetSourceInfo;

        }

        /// <summary>
        /// Logged in means a user object exists and its UserID is not empty.
        /// </summary>
        public bool isLogin()
        {
            if (userInfo == null)
            {
                return false;
            }
            return !OBRARAUtils.isEmpty(userInfo.UserID);
        }


        public LTGameUpdateInfo getUpdateInfo()
        {
            return this.mUpdateInfo;
        }

        public void setUpdateInfo(LTGameUpdateInfo mUpdateInfo)
        {
            this.mUpdateInfo = mUpdateInfo;
        }

        public void onDestroy()
        {
            // Tears down the channels, then the account heartbeat if one was created, then the
            // wallet heartbeat.
            LTChannelsManage.GetInstance().OnDestroy();

            if (mLTAccountHeartBeat != null)
            {
                mLTAccountHeartBeat.stopHeartbeat();
            }
            PocketBuffWalletLogic.GetInstance().stopHeartbeat();
        }

        /// <summary>
        /// Returns true when the notice switch is on (NoticeSwitch 1), when an exit-game tip
        /// applies, or when update info of any type other than LT_UpdateInfo_TYPE_Not exists.
        /// Otherwise isOpenAgreement decides. For example, NoticeSwitch 0 with no exit tip and no
        /// update info leads to isOpenAgreement.
        /// </summary>
        public bool checkOpenPrompt()
        {
            if (InitDataInfo.NoticeSwitch != 1 && !initDataInfo.isTipExitGame())
            {
                if (getUpdateInfo() == null || getUpdateInfo().getUpdateType() == LTGameUpdateInfo.LT_UpdateInfo_TYPE_Not)
                {
                    return GetInstance().isOpenAgreement();
                }
            }
            return true;
        }

        /// <summary>
        /// True only when AgreementSwitch is "1" and the saved agreement version differs from
        /// InitDataInfo.AgreementVersion. The saved version defaults to "0", so saved "0" against
        /// current "2" gives true. A matching version returns false but may first replay the saved
        /// agreement to the listener.
        /// </summary>
        public bool isOpenAgreement()
        {
            if (InitDataInfo.AgreementSwitch.Equals("1"))
            {
                string agreement_ver = OBRARAUtils.GetString("sp_agreement_version_Key", "0");
                LTBaseSdkLog.Log(" agreement_ver = " + agreement_ver + " getAgreementVersion " + InitDataInfo.AgreementVersion);
                if (!agreement_ver.Equals(InitDataInfo.AgreementVersion))
                {
                    return true;
                }
                else
                {
                    LTBaseSdkLog.Log(" 这个版本已经打开过，不在打开，直接返回回调 isRepeatAgreementCallBack:" + isRepeatAgreementCallBack);
                    // The replay happens only when isRepeatAgreementCallBack is set.
                    // isCallBackAgreement then limits it to once, until someone resets that public
                    // flag.
                    if (!isRepeatAgreementCallBack)
                    {
                        return false;
                    }

                    if (isCallBackAgreement)
                    {
                        return false;
                    }

                    // Replays the saved agreement data as JSON, or an empty JsonData when nothing
                    // is saved. If the saved text does not parse, the JsonException is logged,
                    // isCallBackAgreement stays false and the method returns false.
                    string agreementData = OBRARAUtils.GetString("sp_agreement_data_Key", "");
                    JsonData json = null;
                    try
                    {
                        if (!OBRARAUtils.isEmpty(agreementData))
                        {
                            json = JsonMapper.ToObject(agreementData);
                        }
                        else
                        {
                            json = new JsonData();
                        }

                        isCallBackAgreement = true;
                        LTBaseUnionCallBack.AgreementListener(false, true, json);
                    }
                    catch (JsonException e1)
                    {
                        LTBaseSdkLog.Log(e1.Message);
                    }



                }
            }
            // Every case except a new agreement version ends here with false, including when
            // AgreementSwitch is not "1".
            return false;
        }


        public void OpenAvtivtyDetils(string activityId, string roleLevel, string roleVipLevel, LTBaseSDKActivityDetilsListener listener)
        {
            // A new LTBaseNativeNoticeDetiles replaces the previous one on each call. Server id
            // and role id are sent empty when no role info is stored.
            mDetiles = new LTBaseNativeNoticeDetiles(listener);
            string serviceId = "";
            string roleId = "";
            if (RoleInfo != null)
            {
                serviceId = RoleInfo.GameServerId;
                roleId = RoleInfo.RoleId;
            }
            mDetiles.sendGetNotice(activityId, serviceId, roleId, roleLevel, roleVipLevel);
        }

        //清空玩家当前登陆信息
        public void clearCurrentUserInfo()
        {
            // Swaps in new, empty objects rather than clearing fields, so code still holding the
            // old LTUserInfo or LTRoleInfo keeps the old values. A null UserInfo or RoleInfo is
            // left null.
            if (LTBaseDataCollector.GetInstance().UserInfo != null)
            {
                LTBaseDataCollector.GetInstance().UserInfo = null;
                LTBaseDataCollector.GetInstance().UserInfo = new LTUserInfo();
            }
            if (LTBaseDataCollector.GetInstance().RoleInfo != null)
            {
                LTBaseDataCollector.GetInstance().RoleInfo = null;
                LTBaseDataCollector.GetInstance().RoleInfo = new LTRoleInfo();
            }
        }

        /// <summary>
        /// Every path returns true, whichever channel id getSDKChannelsID yields, including "".
        /// </summary>
        public bool getOtherLoginisAuth()
        {
            string sdkChannelsID = getSDKChannelsID();
            LTBaseSdkLog.Log(" Success  sdkChannelsID: " + sdkChannelsID);
            if (OBRARAUtils.isEmpty(sdkChannelsID) == false)
            {
                if (sdkChannelsID.Equals("10521"))
                {
                    return true;
                }
                else if (sdkChannelsID.Equals("10522"))
                {
                    return true;
                }
                else if (sdkChannelsID.Equals("10523"))
                {
                    return true;
                }
                return true;
            }
            return true;
        }

        public string getSDKChannelsID()
        {
            string sdkChannelsID = "";
            try
            {
                // Takes the five characters that start nine from the end of SDKVER; for a
                // 20-character string that is indices 11 through 15. A string shorter than nine
                // characters makes Substring throw ArgumentOutOfRangeException, which is logged,
                // and "" is returned.
                sdkChannelsID = LTBaseConstant.SDKVER.Substring(
               LTBaseConstant.SDKVER.Length - 9, 5);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(e.Message);
            }
            return sdkChannelsID;
        }

        /// <summary>
        /// 初始化的参数
        /// </summary>
        /// <returns></returns>
        public string getPcode()
        {
            // Joins service, channel, device group and locale ids with no separator: "12", "34",
            // "5" and "6" give "123456". String concatenation treats a null part as empty.
            return GetInstance().DataLocalInfo.ServiceID + GetInstance().DataLocalInfo.ChannelID
                + GetInstance().DataLocalInfo.DeviceGroupID + GetInstance().DataLocalInfo.LocaleID;
        }

        /// <summary>
        /// Builds one Base64 string from a long run of getServiceCodeValue fields in a fixed order,
        /// so inserting or moving a field shifts every field after it.
        /// </summary>
        public string getServicecode()
        {
            string info = "";
            string p = getPcode();
            string tag = OBRARAUtils.getServiceCodeValue("0");
            string aphid = OBRARAUtils.getServiceCodeValue("-");
            string imei = OBRARAUtils.getServiceCodeValue("-");
            string obv = OBRARAUtils.getServiceCodeValue(GameInfo.GameVersion);
            string ogv = OBRARAUtils.getServiceCodeValue(GameInfo.GameResVersion);
            string osdkv = OBRARAUtils.getServiceCodeValue(LTBaseConstant.SDKVER);
            string osdkverv = LTBaseConstant.SDKVERSIN;
            string ip = "-";
            // ip starts as "-" but becomes InitIP whenever InitDataInfo exists, even when InitIP
            // is null or empty.
            if (InitDataInfo != null)
            {
                ip = InitDataInfo.InitIP;
            }
            string oRole = "";
            string oRole_name = "";
            string oserver = "";
            if (RoleInfo != null)
            {
                oRole = RoleInfo.RoleId;
                oRole_name = RoleInfo.RoleName;
                oserver = RoleInfo.GameServerId;
            }
            // RoleInfo and InitDataInfo are null-checked, but mMapPhoneInfo, GameInfo and UserInfo
            // are used directly below and must already exist.
            string token = "";
            if (GetInstance().InitDataInfo != null)
            {
                token = GetInstance().InitDataInfo.SessionId;
            }

            // The user agent is Base64-encoded on its own here, and then again as part of the
            // whole joined result.
            string useragent = OBRARAUtils.base64encode(mMapPhoneInfo["p_info_ua"]);
            string CuarryID = "-";
            // The memory field uses integer division, unlike getHeaderCpuInfo. 3800 MB gives
            // "3GB", and anything under 1000 MB becomes 0, which the "#.##" format prints as
            // empty, giving "GB".
            info = OBRARAUtils.base64encode(
                OBRARAUtils.getServiceCodeValue(p).Trim()
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_mac"]).Trim() + aphid + imei
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_model"]).Trim()
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_firmwareos"]).Trim()
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_screensize"]).Trim()
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_udid"]).Trim()
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_brand"]).Trim()
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_simtype"]).Trim()
                + tag + osdkv + obv + ogv
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_imei"]).Trim()
                + OBRARAUtils.getServiceCodeValue("").Trim()
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_phonenum"])
                + OBRARAUtils.getServiceCodeValue(osdkverv) + OBRARAUtils.getServiceCodeValue("-")
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_androidid"])
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_apksignkey"])
                + OBRARAUtils.getServiceCodeValue("-") + OBRARAUtils.getServiceCodeValue("-")
                + OBRARAUtils.getServiceCodeValue(string.Format("{0}GB", (SystemInfo.systemMemorySize / 1000).ToString("#.##")))
                + OBRARAUtils.getServiceCodeValue(SystemInfo.processorCount.ToString())//CPU核心数 
                + OBRARAUtils.getServiceCodeValue(OBRARAUtils.getHeaderValue(""))//后置摄像头分辨率
                + OBRARAUtils.getServiceCodeValue(SystemInfo.processorType)//CPU品牌型号
                + OBRARAUtils.getServiceCodeValue(OBRARAUtils.getHeaderValue(""))//前置摄像头分辨率
                + OBRARAUtils.getServiceCodeValue("-") + aphid
                + OBRARAUtils.getServiceCodeValue(UserInfo.UserID_V1)//useridV1
                + OBRARAUtils.getServiceCodeValue(UserInfo.UserID_V2)//useridV2
                + OBRARAUtils.getServiceCodeValue(OBRARAUtils.getLogDeviceId())//中控设备ID
                + OBRARAUtils.getServiceCodeValue(ip) + OBRARAUtils.getServiceCodeValue(oRole)
                + OBRARAUtils.getServiceCodeValue(oRole_name) + OBRARAUtils.getServiceCodeValue(oserver)
                + OBRARAUtils.getServiceCodeValue(useragent)
                + OBRARAUtils.getServiceCodeValue(mMapPhoneInfo["p_info_cpuabi"])
                + OBRARAUtils.getServiceCodeValue(OBRARAUtils.getHeaderValue(""))
                + OBRARAUtils.getServiceCodeValue(CuarryID)//SIM卡CarryID
                + OBRARAUtils.getServiceCodeValue(osdkverv)
                + OBRARAUtils.getServiceCodeValue(OBRARAUtils.getHeaderValue(""))//adrid
                + OBRARAUtils.getServiceCodeValue(OBRARAUtils.getHeaderValue(""))//discode
                + OBRARAUtils.getServiceCodeValue(InitDataInfo.getRalroroId())
            );


            LTBaseSdkLog.Log("LTBaseSDKLoggetServicecode ret = " + info);
            return info;
        }

        public void consumeGameEvent(int events)
        {
            // Entering the server list opens the floating bar and leaving it closes it. Any other
            // event value is ignored.
            switch (events)
            {
                case LTBaseParam.GAME_PROCESS_EVENT_TYPE_IN_SELECT_SERVERLIST:
                    LTBaseSDK.GetInstance().LTBaseSDKFloatViewFunction();
                    break;
                case LTBaseParam.GAME_PROCESS_EVENT_TYPE_OUT_SELECT_SERVERLIST:
                    LTBaseSDK.GetInstance().LTBaseSDKCloseFloatViewFunction();
                    break;
            }
        }

        public string getDeviceUDID()
        {
            // Returns the id saved under p_info_udid, generating and saving a UUID on first use.
            // The value stays stable until that PlayerPrefs entry is removed.
            string deviceUdid = OBRARAUtils.PlayerPrefsGetString("p_info_udid");
            if (OBRARAUtils.isEmpty(deviceUdid))
            {
                deviceUdid = OBRARAUtils.getUUID();
                OBRARAUtils.PlayerPrefsSetString("p_info_udid", deviceUdid);
            }
            return deviceUdid;
        }
        /// <summary>
        /// 获取设备标志
        /// </summary>
        /// <returns></returns>
        public string getLogDeviceID()
        {
            // Same pattern under its own key, lt_sdk_logdeviceid, so this id is separate from the
            // UDID.
            string deviceLogdeviceid = OBRARAUtils.PlayerPrefsGetString("lt_sdk_logdeviceid");
            if (OBRARAUtils.isEmpty(deviceLogdeviceid))
            {
                deviceLogdeviceid = OBRARAUtils.getUUID();
                OBRARAUtils.PlayerPrefsSetString("lt_sdk_logdeviceid", deviceLogdeviceid);
            }
            return deviceLogdeviceid;
        }

        /// <summary>
        /// 获取init 返回数据  cpuInfo
        /// </summary>
        public string getHeaderCpuInfo()
        {
            // The composed string always contains pipe separators and so is never empty once
            // built. Later calls therefore return the cached value without reading SystemInfo
            // again.
            if (OBRARAUtils.isEmpty(mHeaderCpuInfo))
            {
                string cpuModel = SystemInfo.processorType;//CPU型号名称
                // Memory is divided by 1000, not 1024, keeping up to two decimals: 3800 MB gives
                // "3.8GB" and 512 MB gives "0.51GB".
                string memSize = string.Format("{0}GB", (SystemInfo.systemMemorySize / 1000f).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));//CPU内存大小 GB
                string kernelNum = SystemInfo.processorCount.ToString();//CPU内核个数
                // The field order is memory|cores|0|cpu model, for example "3.8GB|8|0|ARM64".
                // getNetHeader sends this string as "cpuInfo" through p_info_cpuinfo. The value is
                // computed once and then cached in mHeaderCpuInfo.
                mHeaderCpuInfo = string.Format("{0}|{1}|{2}|{3}", memSize, kernelNum, "0", cpuModel);//CPU内存大小 GB
            }
            return mHeaderCpuInfo;
        }


        public void sendAnalyticsSystemVison()
        {
            // Sends the OS description once. The flag ltbase_send_analytics is saved after the
            // first send, and later calls return early.
            string currentApiVersion = SystemInfo.operatingSystem;
            LTBaseSdkLog.Log("currentApiVersion : " + currentApiVersion);
            if (OBRARAUtils.GetBoolean("ltbase_send_analytics", false))
            {
                //保证已经上报 只上报一次sdk版本信息
                LTBaseSdkLog.Log("sendAnalyticsSystemVison 已经发送过 ");
                return;
            }
            string customAosLogKey = currentApiVersion;
            LTBaseSdkLog.Log("sendAnalyticsSystemVison customAosLogKey： " + customAosLogKey);
            Dictionary<string, object> datainfo = new Dictionary<string, object>();
            // The OS string itself is passed as the log key, and the data dictionary is empty.
            LTBaseSDK.GetInstance().LTBaseSDKSendAnalyticsInfoLog(customAosLogKey, datainfo);
            OBRARAUtils.SetBoolean("ltbase_send_analytics", true);
        }
        /// <summary>
        /// 海外init  回调成功
        /// </summary>
        public void InitCallbackSuccess(int flag)
        {
            // Starts the update check first, then requests the device unique id. Only for
            // INIT_NET_LOGIN does it start login directly; for other flags, the prompt flow that
            // UpdateCallback triggers decides what follows.
            initUpdateManager();
            LTAccountGetDeviceUniqueId getDeviceUniqueId = new LTAccountGetDeviceUniqueId();
            getDeviceUniqueId.GetDeviceUniqueId();

            if (flag == LTInitNetWork.INIT_NET_LOGIN)
            {
                LTAccountEntry.GetInstance().LTAccountLogin();
            }
        }


        private void initUpdateManager()
        {
            LTBaseSdkLog.Log(" initUpdateManager start");
            //埋点点击操作事件
            LTStatisticsEntry.GetInstance().sendSdkEventLog("3003", "sdk-update-start", null);
            // A new manager with a fresh UpdateCallback replaces any earlier one on each call.
            mUpdateManager = new UpdateManager(new UpdateCallback());
            mUpdateManager.checkUpdate();

        }
        /// <summary>
        /// 显示公告
        /// </summary>
        public void showPromptWebview()
        {
            LTBaseSdkLog.Log(" showPromptWebview start    ");
            // When a prompt is due and PrompNotiDelayed is 0, the web view opens with
            // CloseCallback, which resumes login or switch on close. With any other delay value it
            // opens without a close callback, and it is skipped entirely while ISPromptstart is
            // set.
            if (checkOpenPrompt())
            {
                if (LTBaseDataCollector.GetInstance().DataLocalInfo.PrompNotiDelayed == 0)
                {
                    ObraRaWebview ralroRo_Webview = new ObraRaWebview(null, null);
                    //拥有回调function 跳进去
                    ralroRo_Webview.setWebview_Base_Close_callback(new CloseCallback());
                    ralroRo_Webview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountPromptUrl, null, null);
                    // ISPromptOver is set right after showWebView returns. CloseCallback sets it
                    // again when the view closes.
                    ObraRaWebview.ISPromptOver = true;
                }
                else
                {
                    LTBaseSdkLog.Log(" 开始执行 执行公告接口 ");
                    if (ObraRaWebview.ISPromptstart)
                    {
                        return;
                    }
                    ObraRaWebview ralroRo_Webview = new ObraRaWebview(null, null);
                    ralroRo_Webview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountPromptUrl, null, null);
                    ObraRaWebview.ISPromptOver = true;
                }
            }
            else
            {
                //进入登录
                LTBaseSdkLog.Log(" showPromptWebview  没有需要弹出提示，LTPromptWebview.ISPromptPostFlow：" + ObraRaWebview.ISPromptPostFlow + " isExecuteLogin:" + isExecuteLogin);
                // With no prompt to show, login or switch runs only when isExecuteLogin was set.
                // The flag is cleared before the switch, so one setting triggers a single run.
                if (isExecuteLogin)
                {
                    isExecuteLogin = false;
                    switch (ObraRaWebview.ISPromptPostFlow)
                    {
                        //自动登录
                        case ObraRaWebview.PromptPostFlow_Login:

                            ObraRaWebview.ISPromptOver = true;
                            LTAccountEntry.GetInstance().LTAccountLogin();

                            break;
                        case ObraRaWebview.PromptPostFlow_SwitchLogin:
                            ObraRaWebview.ISPromptOver = true;
                            //发送顶号通知
                            LTAccountEntry.GetInstance().LTAccountSwitchAccount();

                            break;
                    }
                }
            }

        }
        /// <summary>
        /// 海外ubi删除允许个性化服务掉调的回调
        /// </summary>
        public void callbackUbiGDPR(JsonData json)
        {
            // json must be non-null, because ToJson is called before the try block. Missing keys
            // leave both values at "0".
            LTBaseSdkLog.Log(" callbackUbiGDPR json : " + json.ToJson());
            string personalizedDiscounts = "0";
            string markStr = "0";
            try
            {
                if (json.Keys.Contains("personalizedDiscounts"))
                {
                    personalizedDiscounts = json["personalizedDiscounts"].ToString();
                }
                if (json.Keys.Contains("marketingPurposes"))
                {
                    markStr = json["marketingPurposes"].ToString();
                }
                // The consent values, JSON strings or numbers, are read as integers; one that isn't
                // a number counts as 0. The result is mapped as follows: both 0 gives -1, both 1
                // gives 0, only personalized gives 1, only marketing gives 2. Any other combination
                // stays at -1.
                int pstr = OBRARAUtils.parseInt(personalizedDiscounts);
                int mstr = OBRARAUtils.parseInt(markStr);
                int gdpr = -1;
                if (pstr == 0 && mstr == 0)
                {
                    gdpr = -1;
                }
                else if (pstr == 1 && mstr == 1)
                {
                    gdpr = 0;
                }
                else if (pstr == 1)
                {
                    gdpr = 1;
                }
                else if (mstr == 1)
                {
                    gdpr = 2;
                }
                // The mapped code is sent as detail under event 5001: personalized 1 with
                // marketing 0 sends detail "1", and both 0 sends "-1".
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("actId", "chstatus");
                dic.Add("actName", "选择状态");
                dic.Add("categoryId", "global_GDPR");
                dic.Add("categoryName", "全球版 GDPR协议");
                dic.Add("detail", gdpr.ToString());
                LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("5001", "sdkclient_global_GDPR", dic);



            }
            catch (JsonException e1)
            {
                // Only LitJson's JsonException is caught. Exceptions of other types leave the
                // method.
                LTBaseSdkLog.Log(e1.Message);
            }
        }

        /// <summary>
        /// 上报SDK自定义业务自定义埋点
        /// </summary>
        public void SendSDKCustomPoint(string actId, string actName, string actType, string actTypeName, string detail)
        {
            // Passes the five fields as one dictionary to LTBaseSDKSendGameInfoLog under code 2991
            // and name sdk-custom-point.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("actId", actId);
            dic.Add("actName", actName);
            dic.Add("actType", actType);
            dic.Add("actTypeName", actTypeName);
            dic.Add("detail", detail);
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("2991", "sdk-custom-point", dic);
        }

        /// <summary>
        /// 保存SDK自定义业务自定义埋点
        /// </summary>
        public void saveSDKCustomPoint(string actId, string actName, string actType, string actTypeName, string detail)
        {
            // Same payload, code and name as SendSDKCustomPoint, but handed to
            // LTStatisticsEntry.saveGameInfoLog instead of LTBaseSDK's send method.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("actId", actId);
            dic.Add("actName", actName);
            dic.Add("actType", actType);
            dic.Add("actTypeName", actTypeName);
            dic.Add("detail", detail);
            LTStatisticsEntry.GetInstance().saveGameInfoLog("2991", "sdk-custom-point", dic);
        }

        /// <summary>
        /// 上报SDK自定义业务Debug埋点
        /// </summary>
        public void SendSDKCustomDBUG(string actId, string actName, string actType, string actTypeName, string detail)
        {
            // Same five-field payload, reported under code 2990 and name sdk-custom-debug. The
            // keys are fixed literals in a new dictionary, so Add cannot fail on duplicates.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("actId", actId);
            dic.Add("actName", actName);
            dic.Add("actType", actType);
            dic.Add("actTypeName", actTypeName);
            dic.Add("detail", detail);
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("2990", "sdk-custom-debug", dic);
        }

    }
}
