/*
 * A singleton facade that gives the game its SDK entry points: init, login, switch account,
 * logout, payment, role reporting, notices, webviews, config lookups and the QR wallet UI. Most
 * methods log and then hand off to other singletons such as LTBaseDataCollector, LTAccountEntry,
 * LTPayEntry, LTChannelsManage and LTStatisticsEntry. Init runs from LTBase_init into
 * MainLooperInit, unless the server-side limit flag is "2". MainLooperInit sets useCheckLog, fills
 * any missing versions from the manifest, and starts statistics, the channel and the network.
 * While useCheckLog is true, many public calls also send an "sdk-debug" record through
 * sendCheckLog. Login and switch account share the isClickLogin flag as a 3-second debounce, and
 * pay and role reporting first require network init success and a logged-in user.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using ZXing;
using ZXing.QrCode;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;
using ltbasesdk;
using BestHTTP;
using ltbasesdk_statistics;

namespace ltbasesdk
{
    /// <summary>
    /// The constructor is private, so the only instance is the one handed out by GetInstance.
    /// </summary>
    public class LTBaseSDK
    {
        /// <summary>
        /// Lock object used only during the first creation of the instance in GetInstance.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// Lazily created shared instance; it is null until the first GetInstance call.
        /// </summary>
        private static LTBaseSDK _instance;

        /// <summary>
        /// Upper bound for the role report type in LTBaseSDKRoleInfo. Any parsed sendType above 2
        /// is rejected, so "3" is dropped, while "0", "1" and "2" are forwarded.
        /// </summary>
        public const int GAME_ROLE_TYPE_REGISTER = 2;


        /// <summary>
        /// Resource version from the last init call. PrePrivacyProtocolCallBack reads it back
        /// because that callback has no parameters.
        /// </summary>
        private string _gameResVer = "";


        /// <summary>
        /// Version name. When it is still empty at MainLooperInit, the "versionName" key of the
        /// LTManifest ini fills it.
        /// </summary>
        private string _gameVersion = "";


        /// <summary>
        /// Version code. When it is still empty at MainLooperInit, the "versionCode" key of the
        /// LTManifest ini fills it.
        /// </summary>
        private string _gameVersionCode = "";

        /// <summary>
        /// Starts false by bool default and is set only in MainLooperInit. Calls made before init,
        /// such as LTBase_Start, therefore send no check log.
        /// </summary>
        private bool useCheckLog;

        /// <summary>
        /// Debounce flag shared by LTBase_Login and LTBaseSDKSwitchAccount. ResetClick clears it
        /// after 3 seconds.
        /// </summary>
        private bool isClickLogin;

        private LTBaseSDK() {}

        /// <summary>
        /// Double-checked locking. The outer null test skips the lock once the instance exists. The
        /// inner test stops two threads that both passed the outer test from each creating an
        /// instance.
        /// </summary>
        public static LTBaseSDK GetInstance()
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                        _instance = new LTBaseSDK();
                }
            }

            return _instance;
        }

        /// <summary>
        /// SDK广播接收器   app启动就开始通知后台
        /// </summary>
        public  void LTBase_Start()
        {
            LTBaseSdkLog.Log("LTBase_Start");
            // Sets up the BestHTTP manager before any request goes out; onDestroy calls Setup
            // again.
            HTTPManager.Setup();
            // Usually false at this point, because useCheckLog is set only by MainLooperInit.
            if (useCheckLog)
            {
                sendCheckLog("onStart", "");
            }
        }

        /// <summary>
        /// 判断程序安装目录是否在含有中文
        /// </summary>
        private void DetermineInstallationDirectory()
        {

            string CurrentDirectory = System.Environment.CurrentDirectory;
            // A single-character class, so Regex.IsMatch is true as soon as any one character in
            // the path falls inside the range.
            string pattern = "[\u4e00-\u9fbb]";

            bool isZhongwen = Regex.IsMatch(CurrentDirectory, pattern);
        }

        /// <summary>
        /// SDK 初始化接口   其他充值等方法需要在init的回调方法调用后使用
        /// </summary>
        /// <param name="version">游戏版本名称</param>
        /// <param name="versioncode">游戏版本号</param>
        /// <param name="gameResVer">游戏资源版本 暂无</param>
        public  void LTBase_init(string version, string versioncode, string gameResVer)
        {
            // Storing the versions before delegating keeps them non-empty, so MainLooperInit will
            // not replace them with manifest values. Passing an empty string still falls back to
            // the manifest.
            this._gameResVer = gameResVer;
            this._gameVersion = version;
            this._gameVersionCode = versioncode;
            // The single-argument overload assigns _gameResVer again with the same value.
            LTBase_init(_gameResVer);
        }

        /// <summary>
        /// SDK 初始化接口   其他充值等方法需要在 init的回调方法调用后使用 通过manifest文件获取游戏版本信息
        /// </summary>
        /// <param name="gameResVer">游戏资源</param>
  
        public void LTBase_init(string gameResVer)
        {
            this._gameResVer = gameResVer;

            // Base data must be loaded first, because the limit check below reads InitDataInfo.
            LTBaseDataCollector.GetInstance().initBaseData();//初始化SDK基础数据

            // When InitDataInfo is null, the limit check is skipped and init goes ahead.
            if (LTBaseDataCollector.GetInstance().InitDataInfo != null)
            {
                string limit = LTBaseDataCollector.GetInstance().InitDataInfo.IsLimit;
                // The literal is the receiver, so a null IsLimit just compares unequal instead of
                // throwing.
                if ("2".Equals(limit))
                {
                    LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDKInit 初始化被限制了 限制类型为2, 不让进游戏， 在调用初始化也没用");
                    // Returning here skips MainLooperInit entirely. useCheckLog, the versions,
                    // statistics, channels and network init all stay untouched.
                    return;
                }
            }
            MainLooperInit(gameResVer);
        }

        /// <summary>
        /// 在该回调前，游戏SDK初始化未完成， 不能进行登陆登操作
        /// </summary>
        private void OpenPrePrivacyProtocol()
        {
            LTBaseSdkLog.Log("PrePrivacyUrl ==== " + LTBaseDataCollector.GetInstance().DataLocalInfo.PrePrivacyUrl);
            if (!OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().DataLocalInfo.PrePrivacyUrl))
            {
                LTBaseDataCollector.GetInstance().saveSDKCustomPoint("sdkclient_agreementpage_load_success", "协议页面加载成功", "协议", "协议", "");

                ObraRaWebview ltPrePrivacyWebview = new ObraRaWebview();
                ltPrePrivacyWebview.showWebView(LTBaseDataCollector.GetInstance().DataLocalInfo.PrePrivacyUrl, null, PrePrivacyProtocolCallBack);
                // The agreement listener is told right after the webview is opened, not when the
                // user accepts.
                LTBaseUnionCallBack.AgreementListener(true, true, null);
            }
            else
            {
                LTBaseSdkLog.Log(" getPrePrivacyUrl is null !!!");
            }
        }

        /// <summary>
        /// Runs when the pre-privacy page reports acceptance. It records the acceptance point,
        /// saves the persistent agreed flag and then continues init.
        /// </summary>
        private void PrePrivacyProtocolCallBack()
        {
            LTBaseSdkLog.Log("PrePrivacyProtocolCallBack ！！！！！！！！！！！！！");
            LTBaseDataCollector.GetInstance().saveSDKCustomPoint("sdkclient_agreement_accept", "同意隐私协议", "协议", "协议", "");

            //设置已经同意了隐私协议，下次不会再显示了
            OBRARAUtils.SetBoolean("ltbase_sp_localInitagreement_agreen", true);
            // The stored field is used because the webview callback carries no arguments.
            MainLooperInit(_gameResVer);
        }

        /// <summary>
        /// sdk的主looper初始化线程，该方法立即返回，SDK初始化工作在线程中执行
        /// </summary>
        /// <param name="gameResVer">游戏资源版本 暂无</param>
        private void MainLooperInit(string gameResVer)
        {
            LTBaseSdkLog.Log(" LTBaseSDKInit MainLooperInit start ");
            try
            {
                // Any value other than exactly "NO" enables the check log, including null, "no" or
                // a missing key. If reading the ini throws, useCheckLog keeps its previous value.
                string uploadLog = OBRARAUtils.ReadConfigIni("LTManifest", "useCheckLog");
                if (uploadLog != null && "NO".Equals(uploadLog))
                {
                    useCheckLog = false;
                }
                else
                {
                    useCheckLog = true;
                }
                LTBaseSdkLog.Log("useCheckLog == " + useCheckLog);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("e.message ===" + e.Message);
            }

            // Static flag on the webview class, cleared on every pass through init.
            ObraRaWebview.ISPromptstart = false;

            // Values the caller passed take precedence; the manifest is read only when a field is
            // empty or null.
            if (OBRARAUtils.isEmpty(_gameVersion))
            {
                _gameVersion = OBRARAUtils.ReadConfigIni("LTManifest", "versionName");
            }
            if (OBRARAUtils.isEmpty(_gameVersionCode))
            {
                _gameVersionCode = OBRARAUtils.ReadConfigIni("LTManifest", "versionCode");
            }

            LTBaseDataCollector.GetInstance().GameInfo.GameVersion = _gameVersion;
            LTBaseDataCollector.GetInstance().GameInfo.GameVersionCode = this._gameVersionCode;
            // The resource version comes from the parameter, not from _gameResVer. Both hold the
            // same value on every path shown here.
            LTBaseDataCollector.GetInstance().GameInfo.GameResVersion = gameResVer;


            LTBaseSdkLog.Log("LTBaseSDKLog  基础数据设置完毕，初始化日志统计模块，将启动日志添加到数据库 ");

            // The statistics module is initialised before channel and network init, so the event
            // logs they and later calls send have a logger ready.
            LTStatisticsEntry.GetInstance().initStatisticsLog();
            LTBaseSdkLog.Log("  基础数据设置完毕，sdk初始化被调用打点 ");

            LTChannelsManage.GetInstance().init();//初始化渠道相关内容


            // Starts network init in INIT_NET_INIT mode. LTBase_Pay and LTBaseSDKRoleInfo later
            // test isBaseNetInitSuccess on the data collector.
            LTBaseDataCollector.GetInstance().InitNetWork.StartInit(LTInitNetWork.INIT_NET_INIT);

            LTBaseDataCollector.GetInstance ().sendAnalyticsSystemVison (); //3001 上报系统，前台char 

            if (useCheckLog)
            {
                // If a JsonData assignment throws, the error is logged and the fields already set
                // are still sent.
                JsonData dataSet = new JsonData();
                try
                {
                    dataSet["gameType"] = "1";
                    dataSet["gameVer"] = LTBaseDataCollector.GetInstance().GameInfo.GameVersion;
                    dataSet["gameVerCode"] = LTBaseDataCollector.GetInstance().GameInfo.GameVersionCode;
                    dataSet["gameResVer"] = gameResVer;
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }
                sendCheckLog("LTBase_Init", dataSet.ToJson());
            }
        }

        /// <summary>
        /// SDK 退出接口  内部会判断是否能退出游戏、是否要走渠道退出接口
        /// </summary>
        public void LTBase_exit()
        {
            LTBaseSdkLog.Log(" LTBaseSDKExitGame ");
            // True means the channel handled the exit itself. False shows the SDK's own confirm
            // dialog.
            bool isExit = LTChannelsManage.GetInstance().Exit();
            if (!isExit)
            {
                //show SDK exit Dialog
                DialogInfo dialogInfo = new DialogInfo();
                dialogInfo.openType = OpenMessageType.SureandCancle;
                dialogInfo.warnInfo = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_exit_msg");//退出游戏？点击确定退出游戏
                // The dialog's cancel callback is the one that ends the game through
                // LTBaseUnionCallBack.exitGame, and no sure callback is set. The button texts come
                // from the ..._cancel key for sureBtnInfo and the ..._confirm key for
                // cancleBtnInfo.
                dialogInfo.onCancel = onCancel;
                dialogInfo.sureBtnInfo = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_dialog_Exit_cancel");      //取消
                dialogInfo.cancleBtnInfo = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_dialog_Exit_confirm");        //确定
                new LTMessageBoxUI(dialogInfo);
            }
            // The check log is sent whether the channel or the SDK dialog handles the exit.
            if (useCheckLog)
            {
                //使用后台日志
                sendCheckLog("LTBase_ExitGame", "");
            }
        }

        /// <summary>
        /// Dialog callback that tells the game to exit.
        /// </summary>
        private void onCancel()
        {
            LTBaseUnionCallBack.exitGame();
        }



        /// <summary>
        /// 联系客服接口     结合FeedBackOrServiceNoticeManage
        /// </summary>
        public void LTBaseSDKFeedback()
        {
            LTBaseSdkLog.Log("LTBaseSDKFeedback!");
            LTOpServiceEntry.GetInstance().EnterServiceQuestion();
        }

        /// <summary>
        ///  打开ai helpme界面  
        /// </summary>
        public void LTBaseOpenAIhelp()
        {
            LTBaseSdkLog.Log("LTBaseOpenAIhelp!");
            LTAIhelpEntry.GetInstance().ShowAIhelp();
        }

        /**
  * 显示限制规则提示
  */
        public void LimitTipsUI()
        {
            // The null-conditional lets the dialog open with empty text instead of throwing when
            // InitDataInfo is missing.
            LTBaseSdkLog.Log("LimitTipsUI tip = " + LTBaseDataCollector.GetInstance().InitDataInfo?.TipExitGameText);
            new LTMessageBoxUI(new DialogInfo
            {
                openType = OpenMessageType.Middle,
                warnInfo = LTBaseDataCollector.GetInstance().InitDataInfo?.TipExitGameText,
            });
        }

        /**
 * 实时弹窗接口
 */
        public void OpenActivityNotice()
        {
            // Same behaviour as LTBaseOpenActivityNotice, which this call forwards to.
            LTBaseOpenActivityNotice();
        }




        /// <summary>
        /// SDK登录接口  
        /// </summary>
        public void LTBase_Login()
        {
            LTBaseSdkLog.Log(" LTBaseSDK LTBase_Login");
            // A second login or switch-account call within 3 seconds of the last accepted one
            // returns silently. The flag is shared, so a login followed 1 second later by a
            // switch-account call drops the switch.
            if (this.isClickLogin)
            {
                LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDKShowLoginView isClickLogin == true ");
                return;
            }
            else
            {
                this.isClickLogin = true;
                // The coroutine runs on the LTMonoSys MonoBehaviour, which must exist for the flag
                // to reset.
                LTMonoSys.Instance.StartCoroutine(ResetClick(3f));
            }
            sdkLogin();
        }

        /// <summary>
        /// WaitForSeconds runs on scaled time. With Time.timeScale at 0, the flag stays set and
        /// further logins are ignored.
        /// </summary>
        private IEnumerator ResetClick(float seconds)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDKShowLoginView isClickLogin == false ======== ");
            yield return new WaitForSeconds(seconds);
            this.isClickLogin = false;
        }

        /// <summary>
        /// The "3004" event and the login-call point are both sent before checkLogin, so they are
        /// recorded even when login is refused.
        /// </summary>
        private void sdkLogin()
        {
            LTBaseSdkLog.Log(" sdkLogin starts  ");
            //上报 sdk-login-start
            LTStatisticsEntry.GetInstance().sendSdkEventLog("3004", "sdk-login-start", null);

            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_login_call", "游戏调用登录", "注册登录", "注册登录", "游戏调用登录接口");  //3101

            // 初始化没有成功，或者未联网  显示弹框之类
            bool canLogin = LTAccountEntry.GetInstance().checkLogin(LTInitNetWork.INIT_NET_LOGIN);
            // When checkLogin refuses, for example because init failed or there is no network, no
            // login starts and no check log is sent.
            if (!canLogin)
            {
                return;
            }
            LTAccountEntry.GetInstance().LTAccountLogin();

            // Runs after the account login has been started, clearing the cached current user.
            LTBaseDataCollector.GetInstance().clearCurrentUserInfo();  // 清空登录防止通知断线重连
            if (useCheckLog)
            {
                sendCheckLog("LTBase_Login", "");
            }
        }


        /// <summary>
        ///  SDK充值接口
        /// </summary>
        /// <param name="lTProduct">商品信息</param>
        public void LTBase_Pay(LTProduct lTProduct)
        {

            // Each precondition failure writes the same message into StatusInfo and DataInfo, then
            // returns without any callback to the game.
            if (!LTBaseDataCollector.GetInstance().isBaseNetInitSuccess)
            {
                LTBaseDataCollector.GetInstance().StatusInfo = "初始化未成功 请先初始化";
                LTBaseDataCollector.GetInstance().DataInfo = "初始化未成功 请先初始化";
                LTBaseSdkLog.Log("---------" + LTBaseDataCollector.GetInstance().StatusInfo);
                return;
            }

            // Login is checked only after network init, so the init message wins when both fail.
            if (!LTBaseDataCollector.GetInstance().isLogin())
            {
                LTBaseDataCollector.GetInstance().StatusInfo = "当前未登录 请先登录";
                LTBaseDataCollector.GetInstance().DataInfo = "当前未登录 请先登录";
                LTBaseSdkLog.Log("---------" + LTBaseDataCollector.GetInstance().StatusInfo);
                return;
            }

            LTBaseSdkLog.Log(" product = " + (lTProduct == null ? " null " : lTProduct.ToString()));

            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary["detail"] = lTProduct != null ? lTProduct.ToString() : "null";
            // The "3005" pay-start event goes out before the null check, so a null product is
            // still logged with detail "null".
            LTStatisticsEntry.GetInstance().sendSdkEventLog("3005", "sdk-pay-start", dictionary);


            if (lTProduct == null)
            {
                LTBaseSdkLog.Log(" 道具信息为空。");
                return;
            }
            // Static re-entry guard. This method sets it to true and never clears it, so while it
            // stays true every later pay call returns here.
            if (LTBaseDataCollector.isIsExecutePay)
            {
                LTBaseSdkLog.Log("LTBaseSDKLogLTPayFormSdk IsExecute == true");
                return;
            }

            LTBaseDataCollector.isIsExecutePay = true;
            // Fills an empty description with the product name on the caller's own object, so the
            // change is visible to the game.
            if (OBRARAUtils.isEmpty(lTProduct.ProductDesc))
            {
                lTProduct.ProductDesc = lTProduct.ProductName;
            }

            LTPayEntry.GetInstance().LTPayFormSdk(lTProduct.ProductId, lTProduct.Price, lTProduct.CurrencyType, lTProduct.ProductName,
                lTProduct.BuyNum, lTProduct.ProductDesc, lTProduct.GamedDeliverUrl, lTProduct.Currency, lTProduct.BuyNum, lTProduct.Extension,
                lTProduct.Rolelv, lTProduct.RoleVipLv);

            // The Extension field is reported as orderId. This analytics call only writes to the
            // SDK log.
            Dictionary<string, object> analyticContent = new Dictionary<string, object>();
            analyticContent.Add("userId", LTBaseDataCollector.GetInstance().UserInfo.UserID);
            analyticContent.Add("price", lTProduct.Price);
            analyticContent.Add("orderId", lTProduct.Extension);
            // GetInstance() returns this same singleton.
            GetInstance().LTBaseSDKSendAnalyticsInfoLog("PaymentStart", analyticContent);


            if (useCheckLog)
            {
                JsonData dataSet = new JsonData();
                try
                {
                    dataSet["propId"] = lTProduct.ProductId; // 商品ID
                    dataSet["chargeCash"] = lTProduct.Price; // 物品价格
                    dataSet["currencyType"] = lTProduct.CurrencyType; // 物品币种
                    dataSet["propName"] = lTProduct.ProductName; // 商品名称
                    dataSet["propCount"] = lTProduct.BuyNum; //购买数量
                    dataSet["propDes"] = lTProduct.ProductDesc; //商品描述
                    dataSet["Gameurl"] = lTProduct.GamedDeliverUrl; // 游戏回调的URL
                    dataSet["ExtendParams"] = lTProduct.Extension; // 游戏的打的参数
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                sendCheckLog("LTBase_Pay", dataSet.ToJson());
            }
        }

        /// <summary>
        /// Wraps the function name and its already serialised JSON under "function" and "params"
        /// and sends them as game-info log "114" with key "sdk-debug". The params value travels as
        /// a string, not as a nested object.
        /// </summary>
        private void sendCheckLog(string function, string json)
        {
            LTBaseSdkLog.Log("function == " + function + ", json == " + json);

            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("function", function);
            dictionary.Add("params", json);
            LTStatisticsEntry.GetInstance().sendGameInfoLog("114", "sdk-debug", dictionary);
        }

        /// <summary>
        /// Only serialises the map into the local SDK log; nothing is sent over the network here.
        /// </summary>
        public void LTBaseSDKSendAnalyticsInfoLog(string logKey, Dictionary<string, object> logValue)
        {
            LTBaseSdkLog.Log("logKey : " + logKey + "  logValue : " + JsonMapper.ToJson(logValue));
        }

        /// <param name="roleinfo">角色信息</param>
        public void LTBaseSDKRoleInfo(LTRoleInfo roleinfo)
        {

            // Uses the same two preconditions and messages as LTBase_Pay.
            if (!LTBaseDataCollector.GetInstance().isBaseNetInitSuccess)
            {
                LTBaseDataCollector.GetInstance().StatusInfo = "初始化未成功 请先初始化";
                LTBaseDataCollector.GetInstance().DataInfo = "初始化未成功 请先初始化";
                LTBaseSdkLog.Log("---------" + LTBaseDataCollector.GetInstance().StatusInfo);
                return;
            }

            if (!LTBaseDataCollector.GetInstance().isLogin())
            {
                LTBaseDataCollector.GetInstance().StatusInfo = "当前未登录 请先登录";
                LTBaseDataCollector.GetInstance().DataInfo = "当前未登录 请先登录";
                LTBaseSdkLog.Log("---------" + LTBaseDataCollector.GetInstance().StatusInfo);
                return;
            }

            if (roleinfo == null)
            {
                LTBaseSdkLog.Log("角色信息设置错误，对象为空");
                return;
            }

            // Stays 0 if parsing fails, so an invalid type is reported as type 0 instead of being
            // rejected.
            int sendType = 0;
            try
            {
                // int.Parse throws on null, non-numeric or out-of-range text, for example "abc"
                // gives 0. Negative numbers such as "-1" parse and pass the upper-bound check.
                sendType = int.Parse(roleinfo.Sendtype);

            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(e.Message);
            }
            LTBaseSdkLog.Log("LTBaseSDKLog sendType = " + sendType);
            if (sendType > GAME_ROLE_TYPE_REGISTER)
            {
                LTBaseSdkLog.Log("角色信息设置错误，数据上报类型错误 sendType = " + sendType);
                return;
            }

            try
            {
                // Errors from the account module are logged as warnings, and the check log below
                // is still sent.
                LTAccountEntry.GetInstance().LTAccountSetGameInfo(sendType, roleinfo);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.LogWarning(e.Message);
            }
            if (useCheckLog)
            {
                JsonData dataSet = new JsonData();
                try
                {
                    dataSet["sendType"] = sendType;

                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                sendCheckLog("LTBaseSDKRoleInfo", dataSet.ToJson());
            }


        }



        /// <summary>
        /// SDK退出登录
        /// </summary>
        public void LTBaseSDKLogout()
        {
            LTBaseSdkLog.Log(" LTBaseSDKLogout start ");
            LTAccountEntry.GetInstance().LTAccountLogout();
            if (useCheckLog)
            {
                sendCheckLog("LTBase_Logout", "");
            }
        }

        /// <summary>
        /// 切换账号 会发送 poplogin 事件
        /// </summary>
        public void LTBaseSDKSwitchAccount()
        {
            LTBaseSdkLog.Log(" SDKSwitchAccount start ");
            // Same shared debounce as LTBase_Login.
            if (this.isClickLogin)
            {
                LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDKShowLoginView isClickLogin == true ");
                return;
            }
            else
            {
                this.isClickLogin = true;
                LTMonoSys.Instance.StartCoroutine(ResetClick(3f));
            }

            //上报 sdk-switch-start
            LTStatisticsEntry.GetInstance().sendSdkEventLog("3004", "sdk-login-start", null);
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_login_call", "游戏调用登录", "注册登录", "注册登录", "游戏调用切换登录接口");  //3101
            // Unlike sdkLogin, a successful switch does not clear the current user info
            // afterwards.
            bool canLogin = LTAccountEntry.GetInstance().checkLogin(LTInitNetWork.INIT_NET_LOGIN);
            if (!canLogin)
            {
                return;
            }

            LTAccountEntry.GetInstance().LTAccountSwitchAccount();
            if (useCheckLog)
            {
                sendCheckLog("LTBase_SwitchAccount", "");
            }
        }

        /// <summary>
        /// 用户中心
        /// </summary>
        public void LTBaseSDKShowUserCenter()
        {
            LTBaseSdkLog.Log("LTBaseSDKShowUserCenter!!!");
            LTAccountEntry.GetInstance().LTAccountGoCenter();
            if (useCheckLog)
            {
                sendCheckLog("LTBase_GoCenter", "");
            }
        }

        /// <summary>
        /// 获取游戏服务Id
        /// </summary>
        public string LTBase_GetServiceId()
        {
            // Each getter reads its key from "/ltgame.cfg" on every call, with no caching in this
            // class.
            return OBRARAUtils.ReadConfigCfg("/ltgame.cfg", "serviceId");
        }

        /// <summary>
        /// 获取渠道Id
        /// </summary>
        public string LTBase_GetChannelId()
        {
            // Reads "channelId" from the same cfg file.
            return OBRARAUtils.ReadConfigCfg("/ltgame.cfg", "channelId");
        }

        /// <summary>
        /// 获取语言Id
        /// </summary>
        public string LTBase_GetLocaleId()
        {
            // Reads "localeId" from the same cfg file.
            return OBRARAUtils.ReadConfigCfg("/ltgame.cfg", "localeId");
        }

        /// <summary>
        /// 获取槽位
        /// </summary>
        public string LTBase_GetDeviceGroupId()
        {
            // Reads "deviceGroupId" from the same cfg file.
            return OBRARAUtils.ReadConfigCfg("/ltgame.cfg", "deviceGroupId");
        }

        /// <summary>
        /// 获取游戏opid
        /// </summary>
        public string LTBase_GetOpId()
        {
            // Reads "opid" from the same cfg file.
            return OBRARAUtils.ReadConfigCfg("/ltgame.cfg", "opid");
        }

        /// <summary>
        /// 获取渠道名称
        /// </summary>
        public string LTBase_GetChannelName()
        {
            // Reads "channelName" from the same cfg file.
            return OBRARAUtils.ReadConfigCfg("/ltgame.cfg", "channelName");
        }


        /// <summary>
        /// 游戏隐私协议的展示
        /// </summary>
        public void LTBaseOpenAgreement()
        {
            LTBaseSdkLog.Log("LTBaseOpenAgreement!!!!!");
            LTBaseSdkLog.Log("AgreementSwitch ====== " + LTBaseDataCollector.GetInstance().InitDataInfo.AgreementSwitch);
            // Only the exact string "1" opens the agreement; any other value does nothing.
            if (LTBaseDataCollector.GetInstance().InitDataInfo.AgreementSwitch.Equals("1"))
            {
                LTBaseDataCollector.GetInstance().saveSDKCustomPoint("sdkclient_agreementpage_load_success", "协议页面加载成功", "协议", "协议", "");

                ObraRaWebview ltPrePrivacyWebview = new ObraRaWebview();
                // Shows the user-center privacy URL without a completion callback, unlike the
                // pre-privacy flow.
                ltPrePrivacyWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.UcenterPrivacy, null);
                LTBaseUnionCallBack.AgreementListener(true, true, null);
            }
        }


        public string LTBaseGetClientIP()
        {
            LTBaseSdkLog.Log("getClient start");
            // Returns an empty string when init data is missing; InitIP itself is returned
            // unchanged and may be null.
            if (LTBaseDataCollector.GetInstance().InitDataInfo == null)
            {
                return "";
            }
            return LTBaseDataCollector.GetInstance().InitDataInfo.InitIP;
        }


        /// <summary>
        /// 显示闪屏欢迎界面
        /// </summary>
        public void ShowSplashScreen()
        {
            LTBaseSdkLog.Log("ShowSplashScreen");
            // The art is a blank placeholder covering the whole canvas.
            GameObject splash = LTMessageBoxUI.CreateRoot("SplashScreen");
            splash.AddComponent<UnityEngine.UI.RawImage>().texture = new Texture2D(2, 2);
            // The splash removes itself after 2 seconds; nothing waits on it.
            LTMonoSys.Instance.StartCoroutine(HideSplashScreen(splash));
        }

        /// <summary>
        /// Destroys the splash object after 2 seconds of scaled time.
        /// </summary>
        private IEnumerator HideSplashScreen(GameObject splash)
        {
            yield return new WaitForSeconds(2f);
            UnityEngine.Object.Destroy(splash);
        }


        /// <summary>
        /// SDK enter logs
        /// 主动发送日志。
        /// 
        ///  logID    日志ID
        ///  logKey  上传日志的key。
        ///  value   Map格式。需要统计出数值的地方且必须放置"int"类型，否则无法统计出数值。
        /// </summary>

        public void LTBaseSDKSendGameInfoLog(string logID, string logKey, Dictionary<string, object> logValue)
        {
            LTBaseSdkLog.Log(" LTBaseSDKSendGameInfoLog logID:" + logID + " logKey : " + logKey);
            // Dictionary.ToString prints the type name, not the entries, so the log does not show
            // the values.
            if (logValue == null)
            {
                LTBaseSdkLog.Log(" LTBaseSDKSendGameInfoLog_value logID:" + logID + " logKey : " + logKey + " logValue: null");
            }
            else
            {
                LTBaseSdkLog.Log(" LTBaseSDKSendGameInfoLog_value logID:" + logID + " logKey : " + logKey + " logValue: " + logValue.ToString());
            }
            // The map is forwarded even when it is null.
            LTStatisticsEntry.GetInstance().sendGameInfoLog(logID, logKey, logValue);


        }

        private void sendStartAppDayLog()
        {

        }

        /// <summary>
        /// SDK giftcode兑换接口
        /// 使用此方法前，SDK需要初始化成功
        /// 
        /// giftCode     兑换码数据
        /// url         强同步地址
        /// listener    兑换回调接口      660021   000   兑换成功
        ///                              660020   001   兑换码已兑换
        ///                              660001   002   用户未登录
        ///                              660019   003   兑换码不存在
        ///                              660002   004   游戏服id错误
        ///                              660016   005   其它错误
        ///                              660022   006   该类型礼包已达上限兑换器
        ///                              660023   007   角色信息为空
        ///                              660024   008   请更新版本
        ///                              660014   009   网站升级中
        ///                              660000   010   网络错误
        /// </summary>
        public void LTBaseSDKGiftCodeExchange(string giftCode, string url, string extendParams, LTBaseGiftCodeListener listener)
        {
            LTBaseSdkLog.Log("LTBaseSDKGiftCodeExchange, start giftCode == " + giftCode);
            // A null listener stops the call before the pay module, so the game gets no result at
            // all.
            if (listener == null)
            {
                LTBaseSdkLog.Log("回调接口未注册");
                return;
            }
            LTPayEntry.GetInstance().LTPayExchangeGiftCode(giftCode, url, extendParams, listener);
        }

        /// <summary>
        /// 活动详情界面设置
        /// </summary>
        /// <param name="activityId">活动ID</param><param name="roleLevel">角色等级</param><param name="roleVipLevel">角色vip等级</param>
        public void LTBaseOpenAvtivtyDetils(string activityId, string roleLevel, string roleVipLevel, LTBaseSDKActivityDetilsListener listener)
        {
            LTBaseSdkLog.Log("LTBaseSDK, LTBaseOpenAvtivtyDetils  ");
            // Forwards all arguments and the listener to the data collector.
            LTBaseDataCollector.GetInstance().OpenAvtivtyDetils(activityId, roleLevel, roleVipLevel, listener);
        }

        /// <summary>
        /// 活动弹窗接口
        /// </summary>
        public void LTBaseOpenActivityNotice()
        {
            LTBaseSdkLog.Log("LTBaseSDK, LTBaseOpenActivityNotice  ");
            // Opens the game notice rather than the login notice; see LTBaseOpenLoginNotice for
            // the other.
            LTBaseNativeNoticeManage.getInstance().showGameNotice();
        }

        /// <param name="listener">活动界面无活动listener</param>
        public void LTBaseSetSDKNoticeListener(LTBaseSDKNoticeListener listener)
        {
            LTBaseSdkLog.Log("LTBaseSDK, LTBaseSetSDKNoticeListener listener =  " + listener);
            // The listener is stored on the data collector and replaces any earlier one.
            LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener = listener;
        }

        /// <summary>
        /// 特殊公告 登陆公告弹窗
        /// </summary>
        public void LTBaseOpenLoginNotice()
        {
            LTBaseSdkLog.Log("LTBaseSDK, LTBaseOpenLoginNotice  ");
            LTBaseNativeNoticeManage.getInstance().showNotice();
        }

        /// <summary>
        /// 游戏公告查询接口
        /// noticeType  0 游戏公告  1 登陆公告
        /// </summary>
        public void LTBaseSDKGetGameNotice(int noticeType, LTBaseGameNoticeListener listener)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDKGetGameNotice, noticeType : " + noticeType);
            // A new notice object is created for each query.
            LTBaseGameNotice ltGameNotice = new LTBaseGameNotice();
            ltGameNotice.getGameNotice(noticeType, listener);
        }


        /// <summary>
        /// SDK 使用UBI需求统计 提供游戏自身dna统计的dnaID。
        /// </summary>
        /// <param name="dnaId">dna的唯一ID</param>
        public void LTBaseSDKSetUbiDnaId(string dnaId)
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBaseSDKSetUbiDnaId dnaId： " + dnaId);
            Dictionary<string, object> analyticContent = new Dictionary<string, object>();
            // The id is logged under "user_id" in the local analytics log, then cached on the
            // collector for later use.
            analyticContent.Add("user_id", dnaId);
            GetInstance().LTBaseSDKSendAnalyticsInfoLog("ubiOpen", analyticContent);
            //设置缓存的dnaID
            LTBaseDataCollector.GetInstance().UbiDnaId = (dnaId);
        }


        /// <summary>
        /// 获取第三方库的更新路径列表接口。
        /// </summary>
        public void LTBaseSDKgetUpdateCDNPath(LTBaseUpdatePCDNPathListener listener)
        {
            // A null listener makes the call return with no callback.
            if (listener == null)
            {
                return;
            }
            getUpdateCDNPath(listener);
        }


        /// <summary>
        /// Tries three sources in order: the server's InitDataInfo, the persisted
        /// "sp_cdnPathlList_Key" value, then the local data. A value of 3 characters or fewer
        /// counts as empty, so "[]" or "{}" falls through to the next source. The last source is
        /// used even if short.
        /// </summary>
        private void getUpdateCDNPath(LTBaseUpdatePCDNPathListener listener)
        {
            string CdnPathList = LTBaseDataCollector.GetInstance().InitDataInfo?.CdnPathList;
            if (OBRARAUtils.isEmpty(CdnPathList) || CdnPathList.Length <= 3)
            {
                CdnPathList = OBRARAUtils.GetString("sp_cdnPathlList_Key", "");
                if (OBRARAUtils.isEmpty(CdnPathList) || CdnPathList.Length <= 3)
                {
                    CdnPathList = LTBaseDataCollector.GetInstance().DataLocalInfo?.CdnPathList;
                }
            }

            LTBaseSdkLog.Log(" LTBaseSDKgetUpdateCDNPath 33 CdnPathList = " + CdnPathList);
            if (OBRARAUtils.isEmpty(CdnPathList))
            {
                // Error 501 covers both a missing path list and malformed JSON.
                listener.getPathFail(501);
            }
            else
            {
                JsonData data;
                try
                {
                    // Only JsonException is caught; any other exception type propagates to the
                    // caller.
                    data = JsonMapper.ToObject(CdnPathList);
                }
                catch (JsonException)
                {
                    listener.getPathFail(501);
                    return;
                }
                // Called outside the try block, so an exception thrown by the listener reaches the
                // caller instead of becoming error 501.
                listener.getPathSuccess(data);
            }
        }

        public void onDestroy()
        {
            // The statistics module and the data collector are torn down first; HTTPManager.Setup
            // runs afterwards, and the check log is sent last.
            LTStatisticsEntry.GetInstance().destoryStatistics();
            LTBaseDataCollector.GetInstance().onDestroy();
            HTTPManager.Setup();
            if (useCheckLog)
            {
                sendCheckLog("onDestroy", "");
            }
        }

        /// <summary>
        /// SDK Question打包工具方法
        /// </summary>
        /// <param name="QuestionId">调查问卷统一的ID</param>
        /// <param name="roleLv">角色等级</param>
        /// <param name="roleVipLv">角色Vip等级</param>
        /// <param name="value">调查表里的其他非必须参数信息</param>
        public void LTBaseOpenQuestionnaire(string QuestionId, string roleLv, string roleVipLv, Dictionary<string, string> value)
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBaseOpenQuestionnaire QuestionId:" + QuestionId);

            // A new questionnaire object is created for each call.
            LTBaseQuestion ltBaseQuestion = new LTBaseQuestion();
            ltBaseQuestion.openQuestion(QuestionId, roleLv, roleVipLv, value);

        }

        /// <summary>
        /// 下单异常时提示弹框
        /// </summary>
        public void LTBaseShowOrderErrorTip()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBaseShowOrderErrorTip start");
            // The debug point is recorded before the dialog opens.
            LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("SDK_OrderErrorTip", "下单异常提示框", "", "", "");
            //弹出确认按钮
            string orderErrTipContent = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_game_errortip_order_tip");
            DialogInfo dialogInfo = new DialogInfo();
            dialogInfo.openType = OpenMessageType.Middle;
            dialogInfo.warnInfo = orderErrTipContent;
            // The dialog's single middle button reports a logout success to the game.
            dialogInfo.onMiddle = onClickConfirm;
            new LTMessageBoxUI(dialogInfo);
        }
        private void onClickConfirm()
        {
            LTBaseUnionCallBack.LogoutSuccess();
        }

        public void LTBaseSDKOpenWebview(string url)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDK, LTBaseSDKOpenWebview url:" + url);
            // An empty or null url is ignored and no webview opens.
            if (!OBRARAUtils.isEmpty(url))
            {
                ObraRaWebview webview = new ObraRaWebview();
                webview.showWebView(url, null);
            }
        }

        /// <summary>
        /// 设置休斯顿的设备id       
        /// </summary>
        /// <param name="devicesid">设备id</param>
        public void LTBaseSetHoustonDevices_id(string devicesid)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSetHoustonDevices_id devicesid:" + devicesid);
            // The device id is also reused as the UBI dna id, which writes a ubiOpen log entry and
            // caches it before the device id is stored.
            LTBaseSDKSetUbiDnaId(devicesid);
            LTBaseDataCollector.GetInstance().setmHoustonDevicesId(devicesid);
        }

        /// <summary>
        /// 获取服务码    返回一个字符串    如果为null则说明没有拿到
        /// </summary>
        public  string LTBaseSDKgetServicecode()
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDKgetServicecode statrt");
            return LTBaseDataCollector.GetInstance().getServicecode();
        }

        /// <summary>
        /// 设置游戏的进度
        /// </summary>
        /// <param name="events"> 进度事件int 类型</param>  0  ： 游戏首次下载进入14个隐私协议的界面  1: 游戏启动 2: 注册成功
        public void LTBaseSendGameProcess(int events)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDK, LTBaseSendGameProcess event = " + events);

            // Failures from consumeGameEvent are caught and written with Unity's Debug.Log, not
            // the SDK log.
            try
            {
                LTBaseDataCollector.GetInstance().consumeGameEvent(events);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        /// <summary>
        /// 开启悬浮窗
        /// </summary>
        public void LTBaseSDKFloatViewFunction()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBaseSDKFloatViewFunction ");
            // Opens the floating view through the account module, then sends the matching check
            // log.
            LTAccountEntry.GetInstance().LTFloatViewFunction();
            if (useCheckLog)
            {
                sendCheckLog("LTBase_FloatViewFunction", "");
            }
        }



        /// <summary>
        /// 关闭悬浮窗
        /// </summary>
        public void LTBaseSDKCloseFloatViewFunction()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBaseSDKCloseFloatViewFunction ");
            // Closes the floating view through the account module, then sends the matching check
            // log.
            LTAccountEntry.GetInstance().LTCloseFloatViewFunction();
            if (useCheckLog)
            {
                sendCheckLog("LTBase_FloatViewFunctionClose", "");
            }
        }

        public string getsnId()
        {
            // The snid comes from the channel manager and is logged before being returned.
            string snId = LTChannelsManage.GetInstance().getSnid();
            LTBaseSdkLog.Log("LTBaseSDKLog snid=" + snId);
            return snId;
        }

        /// <summary>
        /// 非官方包 过滤脏词
        /// </summary>
        /// <param name="word"> 过滤词</param>
        /// <returns>返回过滤词</returns>
        public string LTBaseFilterDirtyWords(string word)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDK, LTBaseFilterDirtyWords word = " + word);
            // Filtering is entirely up to the active channel manager.
            return LTChannelsManage.GetInstance().FilterDirtyWords(word);
        }

        public bool isLogoutEnable()
        {
            // Official builds always report logout as available; other builds ask the channel. The
            // two methods below follow the same rule.
            if (LTBaseDataCollector.isRalroRoOfficial)
            {
                return true;
            }
            else
            {
                return LTChannelsManage.GetInstance().isLogoutEnable();
            }
        }

        public bool isSwitchAccountEnable()
        {
            if (LTBaseDataCollector.isRalroRoOfficial)
            {
                return true;
            }
            else
            {
                return LTChannelsManage.GetInstance().isSwitchAccountEnable();
            }
        }

        public bool isUserCenterEnable()
        {
            if (LTBaseDataCollector.isRalroRoOfficial)
            {
                return true;
            }
            else
            {
                return LTChannelsManage.GetInstance().isUserCenterEnable();

            }
        }


        public void LTBaseSetChannelBindAccountListener(LTBaseAccountBindListener listener)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDK, LTBaseSetChannelBindAccountListener listener = ");
            // Stores the listener on the data collector, replacing any earlier one.
            LTBaseDataCollector.GetInstance().MLTBaseAccountBindListener = listener;
        }

        public void LTBaseUpdateLocale(string language)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseUpdateLocale   start ");

            // An empty or null language keeps the previous locale.
            if (!OBRARAUtils.isEmpty(language))
            {
                LTBaseSdkLog.Log("LTBaseSDKLogLTBaseUpdateLocale   language " + language);
                LTBaseDataCollector.GetInstance().UserLocale = language;
            }
        }

        /// <summary>
        /// Defaults to "Canvas"; an empty or null name keeps the previous canvas name.
        /// </summary>
        public void LTBaseSetGameCanvasName(string canvasname = "Canvas")
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSetGameCanvasName   canvasname " + canvasname);
            if (!OBRARAUtils.isEmpty(canvasname))
            {
                LTBaseDataCollector.GetInstance().CanvasName = canvasname;
            }
        }

        public void LTBaseShowQRcode(string QrCodeStr, LTBaseQRcodeListener lTBaseQRcodeListener)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseShowQRcode   QrCodeStr = " + QrCodeStr);
            // The dialog title comes from the LTTipsInfo ini key.
            PocketBuffWalletUI.GetInstance().ShowUI(QrCodeStr, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_PocketBuffwallet_PayTitle"), lTBaseQRcodeListener);
        }

        public void LTBaseCloseQRcode()
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseCloseQRcode ");
            // Closes the wallet UI as if its close button had been clicked.
            PocketBuffWalletUI.GetInstance().OnCloseClick();
        }

        public void LTMethodName_CheckBindHuoBIGS()
        {
            // The two flags are set opposite to each other before query(), so exactly one of
            // check-bind and bind is true when the query starts.
            PocketBuffWalletLogic.GetInstance().isHuobiGSCheckBind = true;
            PocketBuffWalletLogic.GetInstance().isHuobiGSBind = false;
            PocketBuffWalletLogic.GetInstance().query();
        }

        public void LTMethodName_BindHuoBIGS()
        {
            // Bind mode sets the flags the other way round from the check above before the same
            // query.
            PocketBuffWalletLogic.GetInstance().isHuobiGSBind = true;
            PocketBuffWalletLogic.GetInstance().isHuobiGSCheckBind = false;
            PocketBuffWalletLogic.GetInstance().query();
        }

        /// <summary>
        /// 特殊公告 登陆公告弹窗,根据角色服务器公告
        /// </summary>
        /// <param name="roleServerId"></param>
        public void LTBaseOpenLoginNotice(string roleServerId)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogLTBaseSDK, LTBaseOpenLoginNotice roleServerId： " + roleServerId);
            // Passes the role's server id so the login notice can be chosen for that server.
            LTBaseNativeNoticeManage.getInstance().showNotice(roleServerId);
        }
    }
}
