/*
 * Turns the SDK's init reply into settings and holds them for the rest of the SDK. parseToBaseInfo
 * is the only member that fills the fields from the reply. It parses the JSON with LitJson, keeps
 * the whole tree in InitNetRes and checks status. On status "1" it copies server URLs, switches
 * and optional blocks into the properties, builds the page URLs from sdkPageUrl, and stores the
 * CDN list and ralroroId through OBRARAUtils. A limit flag of "1" or "2" stops parsing early and
 * builds a one-button dialog whose confirm handler, onClickConfirm, asks LTBaseDataCollector's
 * InitNetWork to run init again. The properties themselves only store and return their fields.
 */
using System;
using System.Linq;
using LitJson;

namespace ltbasesdk
{
    public class LTInitDataInfo
    {
        /// <summary>
        /// The URL fields start as null and are set only by a parse that gets past the required
        /// keys. String fields declared with a "0" default keep it when the reply omits their key.
        /// </summary>
        private string billingUrl;

        private string statisticsUrl;

        private string userCentreUrl;

        private string sdkPageUrl;

        private string userCoreUrl;

        private string heartbeatUrl;

        /// <summary>
        /// Holds the raw heartBeatInterval text from the reply; nothing here converts it to a
        /// number or checks its unit.
        /// </summary>
        private string heartbeatTime;

        private string mobileSwitch;

        private string emailSwitch;

        private string analysisAppinfoRes;

        /// <summary>
        /// Stays "0" unless the reply's initInfo block carries sdkLogSwitch.
        /// </summary>
        private string logSwitch = "0";

        private bool tipExitGame;

        private string tipExitGameText;

        /// <summary>
        /// Starts at -1 and is replaced only when initInfo has advertismentSwitch. So -1 means no
        /// value has been parsed, unless the server itself sent -1, and a sent 0 does replace it.
        /// </summary>
        private int adOpen = -1;

        private string sessionId;

        private string personalCenterUrl;

        private string gscFrontUrl;

        private int noticeSwitch;

        private string noticeContent;
        
        /// <summary>
        /// activateCodeSwitch, openActivateWin, protocolSwitch, identityAuth and payIdentityAuth
        /// start at 0. Each is replaced only when its key is present, by Int32.Parse of the reply's
        /// string value.
        /// </summary>
        private int activateCodeSwitch;
        
        private int openActivateWin;
        
        private string noticeUrl;
        
        private string activateTokenId;
        
        private string activateCode;
        
        private int protocolSwitch;
        
        

        private int identityAuth;

        private int payIdentityAuth;

        private string accountIndex;

        private string accountLoginUrl;

        private string accountSwittchLoginUrl;

        private string accountBindUrl;

        private string accountUpgradeUrl;

        private string accountMenuUrl;

        private string accountPromptUrl;

        private string accountQuestionUrl;

        private string pcenterIndexUrl;
        
        private string pushServerUrl;

        private string identityAuthUrl;

        private string payUpgradeUrl;

        private string cdkPromptUrl;

        private string experienceOverUrl;

        private string ucenterPrivacy;

        /// <summary>
        /// Filled from the reply's forceBindUIShowSwitch key rather than a key of its own name, and
        /// stays "0" when that key is absent.
        /// </summary>
        private string payUpgradeSwitch = "0";

        /// <summary>
        /// The whole parsed reply, assigned before status is checked. It also holds replies that
        /// end in failure, including limited ones.
        /// </summary>
        private JsonData initNetRes;

        private string sandBoxSwitch = "0";

        private string forceTouristBindSwitch = "0";

        /// <summary>
        /// JSON text of the reply's cdn block, the same text parseToBaseInfo writes under
        /// "sp_cdnPathlList_Key".
        /// </summary>
        private string cdnPathList;

        /// <summary>
        /// Set to "2" when initInfo has no userVersion, which matches the fallback in
        /// getUserVersionInteger.
        /// </summary>
        private string userVersion;

        private string agreementSwitch = "0";

        private string agreementVersion = "0";

        private string initIP;

        private string pcenterQrcodeIndexUrl;

        /// <summary>
        /// "0" until parsed from the reply's limit block. A value of "1" or "2" makes
        /// parseToBaseInfo stop with a dialog and return false.
        /// </summary>
        private string isLimit = "0";

        /// <summary>
        /// In-memory copy of the value that setRalroroIdSave also writes to PlayerPrefs under
        /// "ltbase_sp_RalroRoID".
        /// </summary>
        private string ralroroId;


        /// <summary>
        /// Filled from initInfo's customerServiceSwitch, and only when that key is present.
        /// </summary>
        private string float_customer;

        public string BillingUrl
        {
            get
            {
                return billingUrl;
            }
            set
            {
                billingUrl = value;
            }
        }

        public string StatisticsUrl
        {
            get
            {
                return statisticsUrl;
            }
            set
            {
                statisticsUrl = value;
            }
        }

        public string UserCentreUrl
        {
            get
            {
                return userCentreUrl;
            }
            set
            {
                userCentreUrl = value;
            }
        }


        public string UserCoreUrl
        {
            get
            {
                return userCoreUrl;
            }
            set
            {
                userCoreUrl = value;
            }
        }

        public string HeartbeatUrl
        {
            get
            {
                return heartbeatUrl;
            }
            set
            {
                heartbeatUrl = value;
            }
        }

        public string HeartbeatTime
        {
            get
            {
                return heartbeatTime;
            }
            set
            {
                heartbeatTime = value;
            }
        }

        public string MobileSwitch
        {
            get
            {
                return mobileSwitch;
            }
            set
            {
                mobileSwitch = value;
            }
        }

        public string EmailSwitch
        {
            get
            {
                return emailSwitch;
            }
            set
            {
                emailSwitch = value;
            }
        }

        public string AnalysisAppinfoRes
        {
            get
            {
                return analysisAppinfoRes;
            }
            set
            {
                analysisAppinfoRes = value;
            }
        }

        public string LogSwitch
        {
            get
            {
                return logSwitch;
            }
            set
            {
                logSwitch = value;
            }
        }

        /// <summary>
        /// Returns the same field as the TipExitGame getter.
        /// </summary>
        public bool isTipExitGame()
        {

            return tipExitGame;

        }

        public bool TipExitGame
        {
            get
            {
                return tipExitGame;
            }
            set
            {
                tipExitGame = value;
            }
        }

        /// <summary>
        /// When init is limited, parseToBaseInfo puts the limit description here, the same text it
        /// passes to the dialog.
        /// </summary>
        public string TipExitGameText
        {
            get
            {
                return tipExitGameText;
            }
            set
            {
                tipExitGameText = value;
            }
        }

        public int AdOpen
        {
            get
            {
                return adOpen;
            }
            set
            {
                adOpen = value;
            }
        }

        public string SessionId
        {
            get
            {
                return sessionId;
            }
            set
            {
                sessionId = value;
            }
        }

        public string PersonalCenterUrl
        {
            get
            {
                return personalCenterUrl;
            }
            set
            {
                personalCenterUrl = value;
            }
        }

        public string GscFrontUrl
        {
            get
            {
                return gscFrontUrl;
            }
            set
            {
                gscFrontUrl = value;
            }
        }

        public int NoticeSwitch
        {
            get
            {
                return noticeSwitch;
            }
            set
            {
                noticeSwitch = value;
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

        public int ActivateCodeSwitch
        {
            get
            {
                return activateCodeSwitch;
            }
            set
            {
                activateCodeSwitch = value;
            }
        }

        public int OpenActivateWin
        {
            get
            {
                return openActivateWin;
            }
            set
            {
                openActivateWin = value;
            }
        }

        public string NoticeUrl
        {
            get
            {
                return noticeUrl;
            }
            set
            {
                noticeUrl = value;
            }
        }

        public string ActivateTokenId
        {
            get
            {
                return activateTokenId;
            }
            set
            {
                activateTokenId = value;
            }
        }

        public string ActivateCode
        {
            get
            {
                return activateCode;
            }
            set
            {
                activateCode = value;
            }
        }

        public int ProtocolSwitch
        {
            get
            {
                return protocolSwitch;
            }
            set
            {
                protocolSwitch = value;
            }
        }

        public int IdentityAuth
        {
            get
            {
                return identityAuth;
            }
            set
            {
                identityAuth = value;
            }
        }

        public int PayIdentityAuth
        {
            get
            {
                return payIdentityAuth;
            }
            set
            {
                payIdentityAuth = value;
            }
        }

        /// <summary>
        /// parseToBaseInfo sets this to the same "/ucenter/menu" page as AccountMenuUrl.
        /// </summary>
        public string AccountIndex
        {
            get
            {
                return accountIndex;
            }
            set
            {
                accountIndex = value;
            }
        }

        public string AccountLoginUrl
        {
            get
            {
                return accountLoginUrl;
            }
            set
            {
                accountLoginUrl = value;
            }
        }

        public string AccountSwittchLoginUrl
        {
            get
            {
                return accountSwittchLoginUrl;
            }
            set
            {
                accountSwittchLoginUrl = value;
            }
        }

        public string AccountBindUrl
        {
            get
            {
                return accountBindUrl;
            }
            set
            {
                accountBindUrl = value;
            }
        }

        public string AccountUpgradeUrl
        {
            get
            {
                return accountUpgradeUrl;
            }
            set
            {
                accountUpgradeUrl = value;
            }
        }

        public string AccountMenuUrl
        {
            get
            {
                return accountMenuUrl;
            }
            set
            {
                accountMenuUrl = value;
            }
        }

        public string AccountPromptUrl
        {
            get
            {
                return accountPromptUrl;
            }
            set
            {
                accountPromptUrl = value;
            }
        }

        public string AccountQuestionUrl
        {
            get
            {
                return accountQuestionUrl;
            }
            set
            {
                accountQuestionUrl = value;
            }
        }

        public string PcenterIndexUrl
        {
            get
            {
                return pcenterIndexUrl;
            }
            set
            {
                pcenterIndexUrl = value;
            }
        }
        
        public string PushServerUrl
        {
            get
            {
                return pushServerUrl;
            }
            set
            {
                pushServerUrl = value;
            }
        }

        public string IdentityAuthUrl
        {
            get
            {
                return identityAuthUrl;
            }
            set
            {
                identityAuthUrl = value;
            }
        }

        public string PayUpgradeUrl
        {
            get
            {
                return payUpgradeUrl;
            }
            set
            {
                payUpgradeUrl = value;
            }
        }

        public string CdkPromptUrl
        {
            get
            {
                return cdkPromptUrl;
            }
            set
            {
                cdkPromptUrl = value;
            }
        }

        public string ExperienceOverUrl
        {
            get
            {
                return experienceOverUrl;
            }
            set
            {
                experienceOverUrl = value;
            }
        }

        public string UcenterPrivacy
        {
            get
            {
                return ucenterPrivacy;
            }
            set
            {
                ucenterPrivacy = value;
            }
        }

        public string PayUpgradeSwitch
        {
            get
            {
                return payUpgradeSwitch;
            }
            set
            {
                payUpgradeSwitch = value;
            }
        }



        public JsonData InitNetRes
        {
            get
            {
                return initNetRes;
            }
            set
            {
                initNetRes = value;
            }
        }

        public string SandBoxSwitch
        {
            get
            {
                return sandBoxSwitch;
            }
            set
            {
                sandBoxSwitch = value;
            }
        }

        public string ForceTouristBindSwitch
        {
            get
            {
                return forceTouristBindSwitch;
            }
            set
            {
                forceTouristBindSwitch = value;
            }
        }

        public string CdnPathList
        {
            get
            {
                return cdnPathList;
            }
            set
            {
                cdnPathList = value;
            }
        }

        public string UserVersion
        {
            get
            {
                return userVersion;
            }
            set
            {
                userVersion = value;
            }
        }

        //获取用户中心版本  默认第二版
        public int getUserVersionInteger()
        {
            // When OBRARAUtils.isEmpty reports the text empty, the result is 2, matching the
            // default parseToBaseInfo stores. Otherwise int.Parse converts it, so "3" gives 3.
            // Text such as "v2" throws FormatException and a value beyond int range throws
            // OverflowException; callers must expect both.
            if (OBRARAUtils.isEmpty(userVersion))
            {
                return 2;
            }
            else
            {
                return int.Parse(userVersion);

            }
        }

        public string AgreementSwitch
        {
            get
            {
                return agreementSwitch;
            }
            set
            {
                agreementSwitch = value;
            }
        }

        public string AgreementVersion
        {
            get
            {
                return agreementVersion;
            }
            set
            {
                agreementVersion = value;
            }
        }

        public string InitIP
        {
            get
            {
                return initIP;
            }
            set
            {
                initIP = value;
            }
        }

        public string PcenterQrcodeIndexUrl
        {
            get
            {
                return pcenterQrcodeIndexUrl;
            }
            set
            {
                pcenterQrcodeIndexUrl = value;
            }
        }

        public string SdkPageUrl
        {
            get
            {
                return sdkPageUrl;
            }
            set
            {
                sdkPageUrl = value;
            }
        }

        public string IsLimit
        {
            get
            {
                return isLimit;
            }
            set
            {
                isLimit = value;
            }
        }

        public string Float_customer
        {
            get
            {
                return float_customer;
            }
            set
            {
                float_customer = value;
            }
        }

        /// <summary>
        /// Returns true only when the reply parses, has status "1", every required key is present
        /// and no limit flag applies. All exceptions are caught, so every failure returns false
        /// rather than throwing. Fields are written as reading goes, so a false return after an
        /// exception can leave some properties taken from this reply and the rest from before.
        /// </summary>
        public bool parseToBaseInfo(string response)
        {
            // A null or empty reply returns false before any state changes, including the
            // collector's status and data text.
            if (response == null || response.Length <= 0)
            {
                return false;
            }
            LTBaseSdkLog.Log("parseToBaseInfo!!!!");
            // The collector strings are reset to their bare labels first; if parsing fails before
            // they are filled, they keep just the label.
            LTBaseDataCollector.GetInstance().StatusInfo = "初始化回调状态: ";
            LTBaseDataCollector.GetInstance().DataInfo = "初始化回调数据: ";
            try
            {
                // JsonMapper.ToObject throws JsonException on malformed text, which is caught
                // below. InitNetRes is assigned before any key is read, so it keeps this reply
                // even when later reads fail.
                JsonData jsonObjectResponse = JsonMapper.ToObject(response);
                this.InitNetRes = jsonObjectResponse;
                // errorCode, status and errorDesc are read without a Keys.Contains check, so each
                // must be present as a JSON string. A missing key or another value type throws and
                // ends in a false return.
                string errorCode = (string)jsonObjectResponse["errorCode"];
                string status = (string)jsonObjectResponse["status"];
                string errorDesc = (string)jsonObjectResponse["errorDesc"];
                LTBaseSdkLog.Log("errorcode = " + errorCode);
                LTBaseSdkLog.Log("status = " + status);
                LTBaseSdkLog.Log("errorDesc = " + errorDesc);
                LTBaseDataCollector.GetInstance().StatusInfo = "初始化回调状态: errorcode = " + errorCode + "  status = " + status + "  errorDesc = " + errorDesc;
                LTBaseSdkLog.Log("---------" + LTBaseDataCollector.GetInstance().StatusInfo);
                // Status is compared as the text "1". Any other value, such as "0", goes to the
                // failure branch.
                if (status.Equals("1"))
                {
                    LitJson.JsonData dataobject = jsonObjectResponse["data"];
                    string sessionId = (string)jsonObjectResponse["data"]["sessionId"];
                    LTBaseSdkLog.Log("sessionId = " + (string.IsNullOrEmpty(sessionId) ? sessionId : "***"));
                    LTBaseDataCollector.GetInstance().DataInfo = "初始化回调数据: sessionId = " + sessionId;
                    // initInfo is required, and so are the URL and interval keys read right after
                    // it. The keys checked with Keys.Contains below are optional and leave their
                    // field's current value when missing.
                    LitJson.JsonData optionsObject = jsonObjectResponse["data"]["initInfo"];
                    string ucenterUrl = (string)optionsObject["ucenterEntryUrl"];
                    string sdkPageUrl = (string)optionsObject["sdkPageUrl"];
                    string bcenterUrl = (string)optionsObject["bcenterUrl"];
                    string coreUrl = (string)optionsObject["ucenterCoreUrl"];
                    string ucenterHeartbeatUrl = (string)optionsObject["ucenterHeartbeatUrl"];
                    string gscFrontUrl = (string)optionsObject["gscFrontUrl"];
                    string statisUrl = (string)optionsObject["statisUrl"];

                    string heartBeatInterval = (string)optionsObject["heartBeatInterval"];

                    if (optionsObject.Keys.Contains("sdkLogSwitch"))
                    {
                        LogSwitch = (string)optionsObject["sdkLogSwitch"];
                    }

                    if (optionsObject.Keys.Contains("protocolSwitch"))
                    {
                        // Int32.Parse rejects text such as "1.0" or "" with a FormatException.
                        // That fails the whole parse after the switches before it were already
                        // updated.
                        ProtocolSwitch = Int32.Parse((string)optionsObject["protocolSwitch"]);
                    }

                    if (optionsObject.Keys.Contains("advertismentSwitch"))
                    {
                        AdOpen = Int32.Parse((string)optionsObject["advertismentSwitch"]);
                    }
                    if (optionsObject.Keys.Contains("forceBindUIShowSwitch"))
                    {
                        PayUpgradeSwitch = (string)optionsObject["forceBindUIShowSwitch"];
                    }

                    if (optionsObject.Keys.Contains("sandBoxSwitch"))
                    {
                        SandBoxSwitch = (string)optionsObject["sandBoxSwitch"];
                    }
                    if (optionsObject.Keys.Contains("forceTouristBindSwitch"))
                    {
                        ForceTouristBindSwitch = (string)optionsObject["forceTouristBindSwitch"];
                    }

                    // pushServerUrl is read without a presence check, so it is required, unlike
                    // its neighbours.
                    PushServerUrl = (string)optionsObject["pushServerUrl"];
                    LTBaseSdkLog.Log("ucenterCoreUrl = " + coreUrl);
                    LTBaseSdkLog.Log("ucenterEntryUrl = " + ucenterUrl);
                    LTBaseSdkLog.Log("sdkPageUrl = " + sdkPageUrl);
                    LTBaseSdkLog.Log("bcenterUrl = " + bcenterUrl);
                    LTBaseSdkLog.Log("gscFrontUrl = " + gscFrontUrl);
                    LTBaseSdkLog.Log("ucenterHeartbeatUrl = " + ucenterHeartbeatUrl);

                    // Every page URL is sdkPageUrl with a fixed path appended and no slash
                    // handling. A base of "base" gives "base/login/login_first", while a base
                    // ending in "/" gives a doubled slash.
                    SdkPageUrl = sdkPageUrl;
                    String sdkPageHttpPath = sdkPageUrl;

                    AccountLoginUrl = sdkPageHttpPath + "/login/login_first";
                    AccountQuestionUrl = sdkPageHttpPath + "/question/question_index";
                    AccountSwittchLoginUrl = sdkPageHttpPath+"/login/login_switch";
                    PcenterIndexUrl = sdkPageHttpPath + "/pcenter/index";
                    AccountPromptUrl = sdkPageHttpPath + "/login/login_prompt";
                    UcenterPrivacy = sdkPageHttpPath + "/ucenter/privacy";

                    AccountMenuUrl = sdkPageHttpPath+"/ucenter/menu";
                    // AccountIndex receives the same "/ucenter/menu" page as AccountMenuUrl.
                    AccountIndex = sdkPageHttpPath + "/ucenter/menu";
                    AccountUpgradeUrl = sdkPageHttpPath + "/login/upgrade_tip";
                    CdkPromptUrl = sdkPageHttpPath+"/login/prompt_cdkey";
                    AccountBindUrl = sdkPageHttpPath + "/login/login_bindphone";
                    IdentityAuthUrl = sdkPageHttpPath + "/login/identity_authentication";
                    PayUpgradeUrl = sdkPageHttpPath + "/pcenter/upgrade";
                    //新增体验服过期标题url
                    ExperienceOverUrl = sdkPageHttpPath + "/ucenter/experience_over";

                    //扫码支付
                    pcenterQrcodeIndexUrl = sdkPageHttpPath + "/pcenter/scan_pay";


                    // These values are assigned only after every required initInfo read above
                    // succeeded. A failure in those reads leaves these properties unchanged.
                    SessionId = sessionId;
                    UserCentreUrl = ucenterUrl;
                    BillingUrl = bcenterUrl;
                    GscFrontUrl = gscFrontUrl;
                    HeartbeatUrl = ucenterHeartbeatUrl;
                    StatisticsUrl = statisUrl;
                    HeartbeatTime = heartBeatInterval;
                    UserCoreUrl = coreUrl;

                    // limit is a required block. isLimit is read through OBRARAUtils.getJsonString
                    // rather than a direct cast.
                    JsonData limitData = jsonObjectResponse["data"]["limit"];

                    IsLimit = OBRARAUtils.getJsonString(limitData, "isLimit");

                    //是否有限制
                    if (IsLimit.Equals("1"))
                    {
                        // limitDesc must be present when the flag is "1". The method returns
                        // before notice, activateCode, security, userVersion, cdn, agreement, ip
                        // and ralroroId are read, so those keep their earlier values.
                        string limitDesc = (string)limitData["limitDesc"];
                        LTBaseSdkLog.Log("限制初始化 原因 " + limitDesc);
                        TipExitGameText = limitDesc;
                        // The dialog has a single middle button whose handler is onClickConfirm,
                        // which starts init again.
                        DialogInfo loginInfo = new DialogInfo()
                        {
                            openType = OpenMessageType.Middle,
                            warnInfo = limitDesc,
                            onMiddle = onClickConfirm
                        };
                        LTMessageBoxUI ltDialog = new LTMessageBoxUI(loginInfo);

                        return false;

                    }
                    else if (IsLimit.Equals("2"))
                    {
                        // Flag "2" is handled exactly like "1": the description is stored, the
                        // same dialog is built with onClickConfirm, and false is returned.
                        string limitDesc = (string)limitData["limitDesc"];
                        LTBaseSdkLog.Log("限制初始化 原因 " + limitDesc);
                        TipExitGameText = limitDesc;

                        DialogInfo loginInfo = new DialogInfo()
                        {
                            openType = OpenMessageType.Middle,
                            warnInfo = limitDesc,
                            onMiddle = onClickConfirm
                        };
                        LTMessageBoxUI ltDialog = new LTMessageBoxUI(loginInfo);

                        return false;
                    }


                    // notice is a required block. When it has a switch key, content must also be
                    // present; both values are only logged here.
                    JsonData noticeData = jsonObjectResponse["data"]["notice"];

                    if (noticeData.Keys.Contains("switch"))
                    {
                        string noticeswitch = (string)noticeData["switch"];
                        string content = (string)noticeData["content"];
                        LTBaseSdkLog.Log("noticeswitch === " + noticeswitch);
                        LTBaseSdkLog.Log("content ==== " + content);

                        if (noticeswitch.Equals("1"))
                        {
                        }

                    }


                    // activateCode, security and cdn are optional sub-blocks, and each key inside
                    // them is optional too.
                    JsonData dataObject = jsonObjectResponse["data"];

                    if (dataObject.Keys.Contains("activateCode"))
                    {
                        JsonData code = dataObject["activateCode"];
                        if (code.Keys.Contains("switch"))
                        {
                            ActivateCodeSwitch = Int32.Parse((string)code["switch"]);
                        }
                        if (code.Keys.Contains("openActivateWin"))
                        {
                            OpenActivateWin = Int32.Parse((string)code["openActivateWin"]);
                        }
                    }

                    if (dataObject.Keys.Contains("security"))
                    {
                        JsonData security = dataObject["security"];
                        if (security.Keys.Contains("identityAuth"))
                        {
                            IdentityAuth = Int32.Parse((string)security["identityAuth"]);
                        }
                        if (security.Keys.Contains("payIdentityAuth"))
                        {
                            PayIdentityAuth = Int32.Parse((string)security["payIdentityAuth"]);
                        }

                    }

                    //处理用户版本开关参数
                    if (optionsObject.Keys.Contains("userVersion"))
                    {
                        // A missing userVersion becomes "2" rather than staying as it was, so each
                        // successful parse sets this property.
                        UserVersion = (string)optionsObject["userVersion"];
                    }
                    else
                    {
                        //不返回的默认第二套
                        UserVersion = "2";
                    }

                    if (dataObject.Keys.Contains("cdn"))
                    {
                        JsonData cdn = dataObject["cdn"];
                        // The cdn block is serialized back to JSON text and saved through
                        // OBRARAUtils.SetString. When the block is absent, both CdnPathList and
                        // the saved value keep whatever they held before.
                        CdnPathList = cdn.ToJson();
                        OBRARAUtils.SetString("sp_cdnPathlList_Key", CdnPathList);
                    }
                    //处理用户协议信息
                    JsonData agreementData = jsonObjectResponse["data"]["agreement"];

                    // agreement is a required block, but its switch and version keys are optional,
                    // and each keeps "0" or its earlier value when missing.
                    if (agreementData.Keys.Contains("switch"))
                    {
                        string agreementSwitch = (string)agreementData["switch"];
                        LTBaseSdkLog.Log("agreementswitch === " + agreementSwitch);
                        AgreementSwitch = agreementSwitch;
                    }
                    if (agreementData.Keys.Contains("version"))
                    {
                        string agreementVersion = (string)agreementData["version"];
                        LTBaseSdkLog.Log("agreementversion ==== " + agreementVersion);
                        AgreementVersion = agreementVersion;
                    }
                    // ip is required, and InitIP is replaced on every parse that reaches this
                    // point.
                    string ip = (string)jsonObjectResponse["data"]["ip"];
                    LTBaseSdkLog.Log("ip ==== " + ip);
                    InitIP = ip;
                    // Float_customer stays null, or keeps its earlier value, when
                    // customerServiceSwitch is absent.
                    if (optionsObject.Keys.Contains("customerServiceSwitch"))
                    {
                        Float_customer = (string)optionsObject["customerServiceSwitch"];
                        LTBaseSdkLog.Log("Float_customer ==== " + Float_customer);
                    }
                    // When the reply has no ralroroId, the value stored earlier is read back and
                    // saved again, so the field survives restarts.
                    if (dataObject.Keys.Contains("ralroroId"))
                    {
                        setRalroroIdSave((string)dataObject["ralroroId"]);
                    }
                    else
                    {
                        setRalroroIdSave(OBRARAUtils.PlayerPrefsGetString(
                             "ltbase_sp_RalroRoID"
                           ));
                    }
                    // Reached only when every required key was read and no limit flag applied.
                    return true;
                }
                else
                {
                    // Only InitNetRes and the collector's status text reflect this reply; every
                    // other field keeps its earlier value.
                    LTBaseSdkLog.Log("praseToBaseInfo is status = " + status + " errorCode = " + errorCode);
                    return false;
                }

            }
            catch (JsonException e)
            {
                // Both catch blocks only log the message and return false. Callers therefore see
                // the same result for malformed text, missing keys, wrong value types or
                // unparsable numbers.
                LTBaseSdkLog.Log(e.Message);
                return false;

            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(e.Message);
                return false;
            }
        }

        //MessageBox按确定实现
        private void onClickConfirm()
        {
            // A new init request with LTInitNetWork.INIT_NET_INIT starts only when the collector
            // has an InitNetWork and its isInitNeting() reports false. Any exception is logged and
            // not rethrown.
            try
            {
                if (LTBaseDataCollector.GetInstance().InitNetWork != null)
                {
                    if (!LTBaseDataCollector.GetInstance().InitNetWork.isInitNeting())
                    {
                        LTBaseDataCollector.GetInstance().InitNetWork.StartInit(LTInitNetWork.INIT_NET_INIT);
                    }

                }
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(e.Message);
            }
        }
        private void TestSure()
        {
        }

        /// <summary>
        /// Returns the in-memory value. After a successful parse it equals what was just written to
        /// PlayerPrefs.
        /// </summary>
        public string getRalroroId()
        {
            return ralroroId;
        }

        /// <summary>
        /// Sets the field in memory only; use setRalroroIdSave to persist it as well.
        /// </summary>
        public void setRalroroId(string ralroroId)
        {
            this.ralroroId = ralroroId;
        }

        /// <summary>
        /// Writes under the same "ltbase_sp_RalroRoID" key that parseToBaseInfo reads back when
        /// the reply lacks the ID.
        /// </summary>
        public void setRalroroIdSave(string ralroroId)
        {
            this.ralroroId = ralroroId;
            OBRARAUtils.PlayerPrefsSetString("ltbase_sp_RalroRoID", getRalroroId());
        }

        /// <summary>
        /// Stores msg under the key urlType through OBRARAUtils.PlayerPrefsSetString. Reading it
        /// back needs the exact same key string.
        /// </summary>
        public void setInitUrlSave(String urlType, String msg)
        {
            OBRARAUtils.PlayerPrefsSetString(urlType, msg);
        }
    }
}
