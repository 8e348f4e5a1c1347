/*
 * Holds the SDK's shared constants: URL markers, server paths, stored-setting key names, login and
 * bind channel tags, device-info keys, config file names, thread-pool sizes and defaults. Most are
 * const, so their values are copied into the code that uses them at compile time; a few are static
 * fields that can change at run time.
 */
namespace ltbasesdk
{
    public class LTBaseConstant
    {
        /// <summary>
        /// urlOpenBrowserAnchor ends with '=' and leaves its value open, while the other two
        /// markers hold a complete name=value pair.
        /// </summary>
        public const string urlCloseAnchor = "event=close";
        public const string urlOpenBrowserAnchor = "event_open_browser=";
        public const string urlOpenUrlAnchor = "event=openurl";
        /// <summary>
        /// Begins with '/', as do SDKCFGNAME and the two file names after it, so joining it to a
        /// directory needs no separator; a directory that already ends in '/' would give a double
        /// slash.
        /// </summary>
        public const string DATABASE_NAME = "/ralroro_sdk.db";
        /// <summary>
        /// As a const this number is fixed into callers when they are compiled, so raising it takes
        /// effect only in code rebuilt against the new value.
        /// </summary>
        public const int DATABASE_VERSION = 5;
        public const string LTLogTag = "LTBaseSDKLog";
        public const string LTBASESDK_META_DATA_SEND_ANALYTICS_CUSTOMAOS = "ltbase_send_analytics";
        /// <summary>
        /// These paths start with '/' and carry no host, so a base address must be joined in front
        /// before a request can be made.
        /// </summary>
        public const string LTBASESDK_GSC_NOTICE_URL = "/api/sdk/notice/status.htm";
        public const string LTBASESDK_GSC_NOTICE_GETACTIVITY_URL = "/api/sdk/inner/activity/get.htm";
        public const string LTBASESDK_AIHELP_URL = "/sdk3.0/customer-service-center/index.html";
        /// <summary>
        /// The keys below are only names under which values are stored; each must stay unique, or
        /// two settings would overwrite each other.
        /// </summary>
        public const string LT_SP_KEY_LOGINNOTICE_VERSION = "sp_loginNotice_version_Key";
        public const string GAME_NOTICE_TYPE_ACTIVITY_KEY = "activity";
        public const string GAME_NOTICE_TYPE_LOGIN_KEY = "login";
        public const string LTBASESDK_SP_localInit_agreement_isagree = "ltbase_sp_localInitagreement_agreen";
        public const string LT_STATISTICS_SDK_LOGDEVICEID = "lt_sdk_logdeviceid";
        public const string LTBASESDK_META_DATA_localInit_agreement = "ltbase_localInit_agreement";
        public const string LT_SP_KEY_AGREEMWNT_VERSION = "sp_agreement_version_Key";
        public const string LT_SP_KEY_AGREEMWNT_Status = "sp_agreement_status_Key";
        public const string LT_SP_KEY_AGREEMWNT_Data = "sp_agreement_data_Key";
        public const string LT_SP_KEY_ImplicitLogon = "ltbase_sp_ImplicitLogon";
        public const string LT_SP_KEY_PersonalizedDiscounts = "ltbase_sp_personalizedDiscounts_Key";
        public const string LT_SP_KEY_MarketingPurposes = "ltbase_sp_marketingPurposes_Key";
        public const string File_ImplicitLogon_newver = "RandomDeviceId";
        /// <summary>
        /// Unlike the const members, these static fields are read at run time and any code can
        /// reassign them; SDKVERSIN and SDKVER start equal but are separate fields, so changing one
        /// leaves the other as it was.
        /// </summary>
        public static int LOGIN_USER_LIMIT_CDK = 3;
        public static int GAME_ROLE_TYPE_LOGIN = 1;
        public static string SDKVERSIN = "2.1.1";
        public static string SDKVER = "2.1.1";
        public static string GWSDKVER = "10556.001";

        /// <summary>
        /// Relative page paths like the API paths above; each needs a host joined in front.
        /// </summary>
        public const string bUrl = "/gameClient/main.do";
        public const string SP_KEY_CDNPATHLIST = "sp_cdnPathlList_Key";
        public const string AccountQuestionUrl = "/question/question_index";
        public const string AccountSwittchLoginUrl = "/login/login_switch";
        public const string PcenterIndexUrl = "/pcenter/index";
        public const string AccountPromptUrl = "/login/login_prompt";
        public const string UCENTER_PRIVACY_Url = "/ucenter/privacy";
        /// <summary>
        /// Holds the same path as AccountIndex, so code comparing a path against these two cannot
        /// tell which one it matched.
        /// </summary>
        public const string AccountIndex = "/ucenter/menu";
        public const string UcenterMennu = "/ucenter/menu";
        public const string AccountLoginUrl = "/login/login_first";
        public const string AccountUpgradeUrl = "/login/upgrade_tip";
        public const string cdkPromptUrl = "/login/prompt_cdkey";
        public const string AccountBindUrl = "/login/login_bindphone";
        public const string IdentityAuthUrl = "/login/identity_authentication";
        public const string PayUpgradeUrl = "/pcenter/upgrade";

        public const string experienceOverUrl = "/ucenter/experience_over";
        public const string QrcodePaymentUrl = "/pcenter/scan_pay";
        public const string LTGAME_GSC_QUESTION_URL = "/api/sdk/question/link.htm";
        public const string LTGAME_GSC_NOTICE_URL = "/api/sdk/notice/list.htm";

        /// <summary>
        /// Kept as strings so the leading zero survives; stored as a number, 0494 would become 494
        /// and no longer equal the text.
        /// </summary>
        public const string userPlatformIdGoogle = "0494";
        public const string userPlatformIdFacebook = "0231";
        public const string userPlatformIdAppleSign = "0493";
        public const string userPlatformIdTwitter = "0507";
        public const string userPlatformIdQQ = "0331";
        public const string userPlatformIdWEIBO = "0332";
        public const string userPlatformIdWECHAT = "0509";

        
        /// <summary>
        /// C# string equality with == is case-sensitive, so these tags must be used exactly as
        /// written: "appleLogin" and "AppleLogin" do not match.
        /// </summary>
        public const string LTBASESDK_THIRD_LOGIN_QQ = "QQ";
        public const string LTBASESDK_THIRD_LOGIN_WECHAT = "Wechat";
        public const string LTBASESDK_THIRD_LOGIN_WEIBO = "Weibo";
        public const string LTBASESDK_OVERSEA_OTHER_LOGIN_GOOGLE = "GoogleLogin";
        public const string LTBASESDK_OVERSEA_OTHER_LOGIN_FACEBOOK = "FBLogin";
        public const string LTBASESDK_OVERSEA_OTHER_LOGIN_AppleSign = "appleLogin";
        public const string LTBASESDK_OVERSEA_OTHER_LOGIN_TwitterSign = "TwitterLogin";

        public const string LTBASESDK_OVERSEA_OTHER_BIND_GOOGLE = "GoogleBind";
        public const string LTBASESDK_OVERSEA_OTHER_BIND_FACEBOOK = "FBBind";
        public const string LTBASESDK_OVERSEA_OTHER_BIND_AppleSign = "appleBind";
        public const string LTBASESDK_OVERSEA_OTHER_BIND_TwitterSign = "TwitterBind";
        /// <summary>
        /// Has no counterpart for the other platforms in this group.
        /// </summary>
        public const string LTBASESDK_OVERSEA_OTHER_AUTHORIZE_APPLE = "appleAuthorize";


        /// <summary>
        /// Every key below starts with this prefix; for example "p_info_" + "imei" gives
        /// PHONE_INFO_IMEI.
        /// </summary>
        public const string PHONE_INFO_BASESIGN = "p_info_";
        public const string PHONE_INFO_IMEI = "p_info_imei";
        public const string PHONE_INFO_MAC = "p_info_mac";
        public const string PHONE_INFO_UA = "p_info_ua";
        public const string PHONE_INFO_BRAND = "p_info_brand";
        public const string PHONE_INFO_MODEL = "p_info_model";
        public const string PHONE_INFO_ANDROID_VER = "p_info_androidversion";
        public const string PHONE_INFO_SCREENSIZE = "p_info_screensize";
        public const string PHONE_INFO_SERIAL = "p_info_serial";
        public const string PHONE_INFO_ANDROIDID = "p_info_androidid";
        public const string PHONE_INFO_FIRMWAREOS = "p_info_firmwareos";
        public const string PHONE_INFO_UDID = "p_info_udid";
        public const string PHONE_INFO_GOOGLEADID = "p_info_adid";
        public const string PHONE_INFO_CPUINFO = "p_info_cpuinfo";
        public const string PHONE_INFO_SIMTYPE = "p_info_simtype";
        public const string PHONE_INFO_PHONENUM = "p_info_phonenum";
        public const string PHONE_INFO_DEVICETYPE = "p_info_devicetype";
        public const string PHONE_INFO_APKMD5 = "p_info_apkmd5";
        public const string PHONE_INFO_APKSIGNKEY = "p_info_apksignkey";
        public const string PHONE_INFO_ISEMULATOR = "p_info_isemulator";
        public const string PHONE_INFO_PHONEINFOJSON = "p_info_phoneinfojson";
        public const string PHONE_INFO_OAID = "p_info_oaid";
        public const string PHONE_INFO_CPUABI = "p_info_cpuabi";
        public const string PHONE_INFO_CPUABILIST = "p_info_cpuabilist";
        public const string PHONE_INFO_GPUINFO = "p_info_gpuinfo";

        public const string PHONE_INFO_HEADER_EXCODE = "p_info_excode";

        /// <summary>
        /// Config file names, each with a leading '/' for joining onto a directory.
        /// </summary>
        public const string SDKCFGNAME = "/ltgame.cfg";
        public const string SDKPROPCFG= "/prop.cfg";
        public const string SDKFLOATVIEWNAME = "/floatingbar.cfg";
        /// <summary>
        /// The worker minimum and maximum are both 50, so a pool set with these values keeps 50
        /// worker threads; completion-port threads range from 100 to 1000.
        /// </summary>
        public const int LT_THREADIND_MAX_WORKERTHREADS = 50;
        public const int LT_THREADIND_MAX_COMPLETIONPORTTHREADS = 1000;
        public const int LT_THREADIND_MIN_WORKERTHREADS = 50;
        public const int LT_THREADIND_MIN_COMPLETIONPORTTHREADS = 100;
        public const string LT_SP_KEY_RalroRoID = "ltbase_sp_RalroRoID";
        public const string LT_SP_KEY_INITURL = "ltbase_sp_initUrl";
        public const string LT_SP_KEY_STATISURL = "ltbase_sp_statisUrl";
        //清除缓存数据meta-data
        public const string LTBASESDK_CLEARSPDATA_METADATA = "LTBaseClearData";

        /// <summary>
        /// The language and country defaults are stored under two separate keys.
        /// </summary>
        public const string LTBASESDK_META_DATA_Default_Locals_language = "ltbase_Default_Locals_language";

        public const string LTBASESDK_META_DATA_Default_Locals_country = "ltbase_Default_Locals_country";
        public const string LTBASESDK_META_DATA_ISAutoLoginUpgrade = "ltbase_isguestupgrade";
        /// <summary>
        /// The f suffix is needed because a plain 3.0 literal is a double and cannot initialize a
        /// float const; a bare 3 would also work, being converted implicitly.
        /// </summary>
        public const float OtherLoginWebviewZoom = 3f;
    }
}
