/*
 * Connects a Unity embedded browser to the SDK. Each instance places a browser prefab under the
 * SDK canvas and registers JS-callable functions in InitData. After each page load it pushes a
 * pageInit payload describing SDK, user, game and device state. Pages call a registered function
 * with an object holding "id" and "data"; most handlers decode data, act on the
 * LTBaseDataCollector singleton, the local user database or platform services, then answer through
 * the page's pcCallback with the same id. Nested callback classes keep the browser and id so
 * asynchronous logins, device-id creation, session reloads and channel logins can answer later.
 * URL markers on navigation, fetch errors and CloseWebview end a view and notify its listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using LitJson;
using ltbasesdk;
using ltbasesdk_statistics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

public class ObraRaWebview
{
    /// <summary>
    /// Lets an owner learn when CloseWebview runs. The call comes after the notice listener and
    /// before the navigation-bar close action, while the browser object still exists.
    /// </summary>
    public interface RalroRo_Webview_Base_Close_callback
    {
        void Close_Webview();
    }

    /// <summary>
    /// Failure callback for the password login that invokeSdkUserLogin starts. Only Fail answers
    /// the page here. Success only logs; the page's other route back is the data-response callback
    /// attached to the same login object.
    /// </summary>
    public class AccountNetLoginCallBack : LTBaseAccountNet.IAccount_Net_callback
    {
        /// <summary>
        /// The page's callback id. It is passed back unchanged as the first pcCallback argument so
        /// the page can match the reply to its request.
        /// </summary>
        string m_callback;
        /// <summary>
        /// The browser that sent the request. Any reply goes to this browser even if other webviews
        /// have been opened since.
        /// </summary>
        Browser m_browser;

        public AccountNetLoginCallBack(Browser browser, String callback)
        {
            m_browser = browser;
            m_callback = callback;
        }

        /// <summary>
        /// Builds a nested failure envelope and sends it encoded. For example, code 5 with msg "x"
        /// gives an outer status "0" whose data object holds errorCode 5, errorDesc "x", status "0"
        /// and a data string. A JsonException while building is swallowed, and then the page gets
        /// no reply for that id.
        /// </summary>
        public void Fail(int code, string msg)
        {
            LTBaseSdkLog.Log(" invokeSdkUserLogin  LTBaseAccount_Net_Login Fail code = " + code + " msg = " + msg);
            JsonData json = new JsonData();
            JsonData jsondataDesc = new JsonData();
            try
            {
                jsondataDesc["errorCode"] = code;
                jsondataDesc["errorDesc"] = msg;
                jsondataDesc["status"] = "0";
                // The inner data is stored as the JSON text of a fresh JsonData. It is a string
                // value, not a nested object.
                jsondataDesc["data"] = new JsonData().ToJson();
                json["status"] = "0";
                json["data"] = jsondataDesc;

                // WebViewDataEnCode wraps the whole serialized envelope. The page must decode it
                // before parsing, like every other encoded pcCallback reply in this class.
                m_browser.CallFunction("pcCallback", m_callback, OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
            }
            catch (JsonException e)
            {
            }
        }

        public void Success(string token, JsonData userinfo)
        {
            LTBaseSdkLog.Log(" invokeSdkUserLogin  mAccount_Net_Login Success ");
        }
    }

    /// <summary>
    /// Same failure envelope as AccountNetLoginCallBack, for the quick login that
    /// invokeSdkUserLogin uses for tourist accounts with their stored random device id.
    /// </summary>
    public class AccountNetLoginQuickCallBack : LTBaseAccountNet.IAccount_Net_callback
    {
        string m_callback;
        Browser m_browser;

        public AccountNetLoginQuickCallBack(Browser browser, String callback)
        {
            m_browser = browser;
            m_callback = callback;
        }

        /// <summary>
        /// Reports quick-login failure with outer and inner status "0", the error code and message,
        /// and an empty data string. A JsonException leaves the request unanswered.
        /// </summary>
        public void Fail(int code, string msg)
        {
            LTBaseSdkLog.Log(" invokeSdkUserLogin  LTBaseAccount_Net_Quick Fail=   code == " + code + "  msg == " + msg);
            JsonData json = new JsonData();
            JsonData jsondataDesc = new JsonData();
            try
            {
                jsondataDesc["errorCode"] = code;
                jsondataDesc["errorDesc"] = msg;
                jsondataDesc["status"] = "0";
                jsondataDesc["data"] = new JsonData().ToJson();
                json["status"] = "0";
                json["data"] = jsondataDesc;

                m_browser.CallFunction("pcCallback", m_callback, OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
            }
            catch (JsonException e)
            {
            }
        }

        public void Success(string token, JsonData userinfo)
        {
            LTBaseSdkLog.Log(" invokeSdkUserLogin  mAccount_Net_Quick Success ");
        }
    }

    /// <summary>
    /// Same failure envelope again, for the access-token login that invokeSdkUserLogin picks for
    /// token-based member login types and for any non-tourist, non-member account.
    /// </summary>
    public class LoginByAccessTokenCallBack : LTBaseAccountNet.IAccount_Net_callback
    {
        string m_callback;
        Browser m_browser;

        public LoginByAccessTokenCallBack(Browser browser, String callback)
        {
            m_browser = browser;
            m_callback = callback;
        }

        /// <summary>
        /// Access-token failures reach the page in the same shape as password and quick-login
        /// failures, so the page can handle all three paths alike.
        /// </summary>
        public void Fail(int code, string msg)
        {
            LTBaseSdkLog.Log(" invokeSdkUserLogin  mLTBaseLoginByAccessToken Fail=   code == " + code + "  msg == " + msg);
            JsonData json = new JsonData();
            JsonData jsondataDesc = new JsonData();
            try
            {
                jsondataDesc["errorCode"] = code;
                jsondataDesc["errorDesc"] = msg;
                jsondataDesc["status"] = "0";
                jsondataDesc["data"] = new JsonData().ToJson();
                json["status"] = "0";
                json["data"] = jsondataDesc;


                m_browser.CallFunction("pcCallback", m_callback, OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
            }
            catch (JsonException e)
            {
            }
        }

        public void Success(string token, JsonData userinfo)
        {
            LTBaseSdkLog.Log(" invokeSdkUserLogin  mLTBaseLoginByAccessToken Success ");
        }
    }

    /// <summary>
    /// Answers invokeSdkReloadSessionId after LTInitNetWork finishes a fresh init. Only success
    /// replies to the page. On failure a custom statistics point is recorded with the flag, and the
    /// page's request stays unanswered.
    /// </summary>
    public class ReloadSessionIdCallBack : IinitNetCallback
    {
        string m_callback;
        Browser m_browser;

        public ReloadSessionIdCallBack(Browser browser, String callback)
        {
            m_browser = browser;
            m_callback = callback;
        }

        public void InitFail(int flag)
        {
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_init_fail", "初始化失败", "初始化", "初始化",
                " 初始化失败  flag: " + flag);
        }

        /// <summary>
        /// Reads SessionId from InitDataInfo after init reports success and sends it as
        /// {"sessionId": value}, encoded.
        /// </summary>
        public void InitSuccess(int flag)
        {
            LTBaseSdkLog.Log(" LTJsWebviewBase  >>  LTInitNet  ");
            try
            {
                JsonData Data = new JsonData();
                Data["sessionId"] = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;
                m_browser.CallFunction("pcCallback", m_callback, OBRARAUtils.WebViewDataEnCode(Data.ToJson())).Done();
            }
            catch (JsonException e)
            {
            }
        }
    }

    /// <summary>
    /// Receives the raw response of a quick login and forwards it to the page.
    /// </summary>
    public class AccountNetLoginQuickData_Response : LTBaseAccountNetLoginQuick.Login_Quick_Net_callback
    {
        string m_callback;
        Browser m_browser;

        public AccountNetLoginQuickData_Response(Browser browser, String callback)
        {
            m_browser = browser;
            m_callback = callback;
        }

        /// <summary>
        /// An empty response becomes {"status":"1","data":""}. Any other response becomes status
        /// "0", with the response text as a string value that the page must parse itself. The reply
        /// is sent before the log line, so a logging problem cannot hold it back.
        /// </summary>
        public void Data_Response(string data)
        {
            JsonData json = new JsonData();
            try
            {
                if (OBRARAUtils.isEmpty(data))
                {
                    json["status"] = "1";
                    json["data"] = "";
                }
                else
                {
                    json["status"] = "0";
                    json["data"] = data;
                }

                m_browser.CallFunction("pcCallback", m_callback, OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
                LTBaseSdkLog.Log(" invokeSdkUserLogin t_Quick dataJson  =  " + json.ToJson());
            }
            catch (JsonException e)
            {
            }
        }
    }

    /// <summary>
    /// Forwards raw password-login responses with the same status convention as
    /// AccountNetLoginQuickData_Response: "1" for empty, "0" with the text otherwise.
    /// </summary>
    public class AccountNetLoginData_Response : LTBaseAccountNetLogin.Login_Net_callback
    {
        string m_callback;
        Browser m_browser;

        public AccountNetLoginData_Response(Browser browser, String callback)
        {
            m_browser = browser;
            m_callback = callback;
        }

        /// <summary>
        /// Example: data "{...}" gives {"status":"0","data":"{...}"}, encoded. Null or empty data
        /// gives {"status":"1","data":""}.
        /// </summary>
        public void Data_Response(string data)
        {
            JsonData json = new JsonData();
            try
            {
                if (OBRARAUtils.isEmpty(data))
                {
                    json["status"] = "1";
                    json["data"] = "";
                }
                else
                {
                    json["status"] = "0";
                    json["data"] = data;
                }

                m_browser.CallFunction("pcCallback", m_callback, OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
                LTBaseSdkLog.Log(" invokeSdkUserLogin dataJson  =  " + json.ToJson());
            }
            catch (JsonException e)
            {
            }
        }
    }

    /// <summary>
    /// Forwards raw access-token login responses with the same envelope as the other two
    /// data-response callbacks.
    /// </summary>
    public class LoginByAccessTokenData_Response : LTBaseLoginByAccessToken.LTBaseLoginByAccessToken_callback
    {
        string m_callback;
        Browser m_browser;

        public LoginByAccessTokenData_Response(Browser browser, String callback)
        {
            m_browser = browser;
            m_callback = callback;
        }

        public void Data_Response(string data)
        {
            JsonData json = new JsonData();
            try
            {
                if (OBRARAUtils.isEmpty(data))
                {
                    json["status"] = "1";
                    json["data"] = "";
                }
                else
                {
                    json["status"] = "0";
                    json["data"] = data;
                }

                m_browser.CallFunction("pcCallback", m_callback, OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
                LTBaseSdkLog.Log(" invokeSdkUserLogin mLTBaseLoginByAccessToken dataJson  =  " + json.ToJson());
            }
            catch (JsonException e)
            {
            }
        }
    }

    /// <summary>
    /// Answers invokeSdkGetFastLoginDeviceId when a new random device id had to be requested over
    /// the network.
    /// </summary>
    public class CreateRandomDeviceIdCallBack : LTBaseAccountNet.IAccount_Net_callback
    {
        string m_callback;
        Browser m_browser;

        public CreateRandomDeviceIdCallBack(Browser browser, String callback)
        {
            m_browser = browser;
            m_callback = callback;
        }

        /// <summary>
        /// On failure the page gets {"deviceId":""}. Like the cached-id path in
        /// invokeSdkGetFastLoginDeviceId, this reply is not passed through WebViewDataEnCode.
        /// </summary>
        public void Fail(int code, string msg)
        {
            JsonData json = new JsonData();
            try
            {
                json["deviceId"] = "";
            }
            catch (JsonException e)
            {
            }

            m_browser.CallFunction("pcCallback", m_callback, json.ToJson()).Done();
        }

        /// <summary>
        /// On success the token argument is the new device id and is sent as {"deviceId": token},
        /// unencoded. userinfo is ignored.
        /// </summary>
        public void Success(string token, JsonData userinfo)
        {
            JsonData json = new JsonData();
            try
            {
                json["deviceId"] = token;
            }
            catch (JsonException e)
            {
            }

            m_browser.CallFunction("pcCallback", m_callback, json.ToJson()).Done();
        }
    }

    /// <summary>
    /// Listener handed to LTChannelsManage.Channel_Extend for third-party login, bind and authorize
    /// actions. It carries the page's callback id so the channel's later result reaches the right
    /// request.
    /// </summary>
    public class LTBaseExtendListenerOtherLogin : LTBaseExtendListener
    {
        Browser mBrowser;
        string funid;

        public LTBaseExtendListenerOtherLogin(Browser browser, String id)
        {
            mBrowser = browser;
            funid = id;
        }

        /// <summary>
        /// The id parameter is ignored; funid decides which page request is answered. A null arg
        /// sends an encoded empty string. Otherwise the LoginValue entry is sent as text, and a
        /// dictionary without that key makes the indexer throw before anything is sent.
        /// </summary>
        public void extendListener(string id, Dictionary<string, object> arg)
        {
            if (arg == null)
            {
                mBrowser.CallFunction("pcCallback", funid, OBRARAUtils.WebViewDataEnCode("")).Done();
                return;
            }

            mBrowser.CallFunction("pcCallback", funid, OBRARAUtils.WebViewDataEnCode(arg["LoginValue"].ToString())).Done();
        }
    }

    /// <summary>
    /// Compared with LTBaseNativeNoticeManage.ISPromptPostFlow in Browser_FetchError to decide
    /// whether a closed login notice should continue into a login or an account switch.
    /// </summary>
    public const int PromptPostFlow_Login = 1;
    public const int PromptPostFlow_SwitchLogin = 2;

    /// <summary>
    /// Compared with this class's own static ISPromptPostFlow in invokeSdkActivateNotify, which
    /// then fires the held login or switch-login success.
    /// </summary>
    public const int CallBack_Type_Login = 3;
    public const int CallBack_Type_SwitchLogin = 4;

    public static bool ISPromptOver = false;
    /// <summary>
    /// Shared by all instances. invokeSdkActivateNotify resets it to 0 after dispatching, so a
    /// pending success fires only once.
    /// </summary>
    public static int ISPromptPostFlow = 0;
    public static bool ISPromptstart = false;

    /// <summary>
    /// Chooses the switching-login callbacks over the plain login ones in Fail and Success. It is
    /// set through SetisSwittch and, on a fetch error, from the suffix of mUrl.
    /// </summary>
    private bool isSwittch = false;
    /// <summary>
    /// Holds the userId from the last invokeSdkLoginFinished, passed as the token argument to
    /// Success.
    /// </summary>
    private string UserToken;
    /// <summary>
    /// A second parse of the login result kept apart from the one loaded into UserInfo. Success
    /// removes its "password" entry before serializing it for the game.
    /// </summary>
    public JsonData TempLoginData;
    public string Logintype;
    /// <summary>
    /// These three login objects are recreated on every invokeSdkUserLogin call, so the fields
    /// always refer to the latest request's objects.
    /// </summary>
    protected LTBaseAccountNetLogin mAccount_Net_Login = null;
    protected LTBaseAccountNetLoginQuick mAccount_Net_Quick = null;
    protected LTBaseLoginByAccessToken mLTBaseLoginByAccessToken = null;
    /// <summary>
    /// Set only by the notice overload of showWebView. Browser_FetchError compares it with
    /// LTBaseParam notice types, and CloseWebview passes it to NoticeClose.
    /// </summary>
    private int NoticestartType;
    /// <summary>
    /// A non-null listener marks this instance as a notice view. Browser_FetchError then runs the
    /// notice-closing path instead of the login or error-page paths, and CloseWebview calls
    /// NoticeClose.
    /// </summary>
    private SDKNoticeListener mSDKNoticeListener;
    /// <summary>
    /// Handles a phone or email unbind reported by the page. The decoded data is {userId,
    /// unBindType}. When userId matches the current user, "phone" clears UserPhone and "email"
    /// clears UserEmail, and the user is saved. Any other type changes nothing. The page gets
    /// "true" whenever parsing succeeds, match or not.
    /// </summary>
    private void invokeSdkUserUnBindNotify(JSONNode args)
    {
        LTBaseSdkLog.Log("invokeSdkUserUnBindNotify");
        var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
        try
        {
            var jsonData = JsonMapper.ToObject(data);
            var userId = (string) jsonData["userId"];
            var unBindType = (string) jsonData["unBindType"];
            // The following else-if belongs to the inner if, so both branches need the user match.
            // Example: the current userId with "email" clears UserEmail and saves; another userId
            // with "email" only gets the reply.
            if (userId.Equals(LTBaseDataCollector.GetInstance().UserInfo.UserID))
            if ("phone".Equals(unBindType))
            {
                
                LTBaseDataCollector.GetInstance().UserInfo.UserPhone = "";
                LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
            }
            else if ("email".Equals(unBindType))
            {
                LTBaseDataCollector.GetInstance().UserInfo.UserEmail = "";
                LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
            }

            // The callback id is read after the updates, inside the try, so a JsonException from
            // parsing leaves the page without any reply.
            var callback = args[0]["id"].AsJSON;

            browser.CallFunction("pcCallback", callback, OBRARAUtils.WebViewDataEnCode("true")).Done();
        }
        catch (JsonException e)
        {
        }
    }

    /// <summary>
    /// Starts a third-party login chosen by the decoded data string. GoogleLogin, FBLogin,
    /// appleLogin and TwitterLogin each call Channel_Extend with the same name and a listener that
    /// answers later with the channel's LoginValue. Matching is exact and case-sensitive, so
    /// "googlelogin" falls through. Any unknown name gets an immediate encoded "false".
    /// </summary>
    private void invokeSdkThirdLogin(JSONNode args)
    {
        LTBaseSdkLog.Log("invokeSdkThirdLogin");
        // Unlike most handlers, data is read with a string cast of the node rather than AsJSON
        // before decoding.
        var data = (string) args[0]["data"];
        var callback = args[0]["id"].AsJSON;
        var msg = OBRARAUtils.WebViewDataDeCode(data);


        LTBaseSdkLog.Log(" invokeSdkThirdLogin  arg0=   " + msg);
        if ("GoogleLogin".Equals(msg))
        {
            LTChannelsManage.GetInstance().Channel_Extend("GoogleLogin", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));
            return;
        }

        if ("FBLogin".Equals(msg))
        {
            LTBaseSdkLog.Log(" invokeSdkThirdLogin fb arg0=   " + msg);
            LTChannelsManage.GetInstance().Channel_Extend("FBLogin", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));
            return;
        }

        if ("appleLogin".Equals(msg))
        {
            LTChannelsManage.GetInstance().Channel_Extend("appleLogin", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));
            return;
        }

        if ("TwitterLogin".Equals(msg))
        {
            LTChannelsManage.GetInstance().Channel_Extend("TwitterLogin", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));
            return;
        }

        LTBaseSdkLog.Log(" invokeSdkThirdLogin  else false   ");
        browser.CallFunction("pcCallback", callback, OBRARAUtils.WebViewDataEnCode("false")).Done();
    }

    /// <summary>
    /// Starts a bind of a third-party account. The decoded data is {userId, type}. Each login-style
    /// type maps to a bind action: GoogleLogin to GoogleBind, FBLogin to FBBind, appleLogin to
    /// appleBind, TwitterLogin to TwitterBind. The channel listener answers later; an unknown type
    /// gets "false" at once. There is no try block here, so a JsonMapper failure leaves the handler
    /// before any reply.
    /// </summary>
    private void invokeSdkBindThirdUser(JSONNode args)
    {
        LTBaseSdkLog.Log("invokeSdkBindThirdUser");
        var data = args[0]["data"].AsJSON;
        var callback = args[0]["id"].AsJSON;
        var msg = OBRARAUtils.WebViewDataDeCode(data);
        LTBaseSdkLog.Log("invokeSdkBindThirdUser data:" + msg);

        var jsondata = JsonMapper.ToObject(msg);
        var Userid = (string) jsondata["userId"];
        var Type = (string) jsondata["type"];

        if ("GoogleLogin".Equals(Type))
        {
            LTChannelsManage.GetInstance().Channel_Extend("GoogleBind", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));
            return;
        }

        if ("FBLogin".Equals(Type))
        {
            LTChannelsManage.GetInstance().Channel_Extend("FBBind", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));
            return;
        }

        if ("appleLogin".Equals(Type))
        {
            LTChannelsManage.GetInstance().Channel_Extend("appleBind", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));
            return;
        }

        if ("TwitterLogin".Equals(Type))
        {
            LTChannelsManage.GetInstance().Channel_Extend("TwitterBind", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));
            return;
        }

        browser.CallFunction("pcCallback", callback, OBRARAUtils.WebViewDataEnCode("false")).Done();
    }

    /// <summary>
    /// Only appleLogin starts a channel action (appleAuthorize), answered later by the listener.
    /// Every other value is acknowledged with an immediate encoded "true" and nothing else happens.
    /// </summary>
    private void invokeSdkCallOtherLoginAuthorize(JSONNode args)
    {
        LTBaseSdkLog.Log("invokeSdkCallOtherLoginAuthorize");
        var callback = args[0]["id"].AsJSON;
        var data = args[0]["data"].AsJSON;
        var msg = OBRARAUtils.WebViewDataDeCode(data);

        LTBaseSdkLog.Log($"invokeSdkCallOtherLoginAuthorize  data = {msg}");
        // Trim removes surrounding double quotes, so both appleLogin and the JSON string form
        // "appleLogin" match.
        if ("appleLogin".Equals(msg.Trim('"')))
        {
            LTChannelsManage.GetInstance().Channel_Extend("appleAuthorize", null,
                new LTBaseExtendListenerOtherLogin(browser, callback));

            return;
        }

        browser.CallFunction("pcCallback", callback, OBRARAUtils.WebViewDataEnCode("true")).Done();
    }

    /// <summary>
    /// Reads one value from an SDK config file for the page. The decoded data is {fileName, key}.
    /// fileName is compared with one of two config-name constants after dropping the constant's
    /// first character, so the page names the file without that leading character. A matching name
    /// reads that file through ReadConfigCfg. Both values are needed; an unknown file name, a
    /// missing key or a parse failure leaves configValue null.
    /// </summary>
    private void invokeSdkGetConfigMessage(JSONNode args)
    {
        LTBaseSdkLog.Log(" invokeSdkGetConfigMessage...");
        var callback = args[0]["id"].AsJSON;

        var data = args[0]["data"].AsJSON;
        var msg = OBRARAUtils.WebViewDataDeCode(data);
        LTBaseSdkLog.Log($"invokeSdkGetConfigMessage  data = {msg}");

        string configValue = null;
        try
        {
            var jsondata = JsonMapper.ToObject(msg);
            string filename = null;
            string key = null;
            // A key must be present and non-null before the cast, so a JSON null for fileName or
            // key acts like an absent one.
            if (jsondata.Keys.Contains("fileName"))
                if (jsondata["fileName"] != null)
                    filename = (string) jsondata["fileName"];
            if (jsondata.Keys.Contains("key"))
                if (jsondata["key"] != null)
                    key = (string) jsondata["key"];
            if (!OBRARAUtils.isEmpty(filename) && !OBRARAUtils.isEmpty(key))
            {
                if (LTBaseConstant.SDKCFGNAME.Substring(1).Equals(filename))
                    configValue = OBRARAUtils.ReadConfigCfg(LTBaseConstant.SDKCFGNAME, key);
                else if (LTBaseConstant.SDKPROPCFG.Substring(1).Equals(filename))
                    configValue = OBRARAUtils.ReadConfigCfg(LTBaseConstant.SDKPROPCFG, key);
            }
        }
        catch (JsonException e)
        {
            LTBaseSdkLog.Log($"invokeSdkGetConfigMessage  JsonException  = {e.StackTrace}");
        }

        LTBaseSdkLog.Log("LTBaseSDKLog invokeSdkGetConfigMessage  configValue: " + configValue);
        // The reply is sent after the try in every case. On a parse failure it carries the null
        // configValue, whatever WebViewDataEnCode makes of it.
        browser.CallFunction("pcCallback", callback, OBRARAUtils.WebViewDataEnCode(configValue)).Done();
    }

    /// <summary>
    /// Driver ids matched against the payload's driverid in Pay using Contains. Checks run in a
    /// fixed order and the first match wins, so a driverid containing several of these ids takes
    /// the earliest branch.
    /// </summary>
    public const string DRIVERID_ALIPAY_SDK = "2103910000140134";
    public const string DRIVERID_NEWALIPAY_SDK = "2103910005140000";
    public const string DRIVERID_SMS = "2104310001110000";
    public const string DRIVERID_WXPAY = "2105440000140000";

    public const string DRIVERID_TWDGD = "2108680000140000";
    public const string DRIVERID_UPAY = "2108820000140000";
    public const string DRIVERID_Google = "2103390000140123";
    public const string DRIVERID_WXPAY_H5 = "2105440001120000";
    public const string DRIVERID_QQPAY_H5 = "2105440003120000";
    public const string DRIVERID_JDPAY = "2110980000120000";
    public const string DRIVERID_XSOLLA = "2110980000120000";


    /// <summary>
    /// The Browser component of the instantiated prefab. Every registered function, pcCallback
    /// reply, zoom change and navigation goes through it.
    /// </summary>
    private Browser browser;
    /// <summary>
    /// Guards Pay. It is set before any parsing and cleared only by the constructor, so each
    /// instance runs Pay to completion at most once; later calls return at the top.
    /// </summary>
    private bool IsCharging = false;
    /// <summary>
    /// Set when Pay finds a tag for the driver id.
    /// </summary>
    private bool IsThirdPay = false;
    /// <summary>
    /// The close button under UINavigationBar. showNavigationBar shows or hides it after each load,
    /// and its click runs CloseWebview.
    /// </summary>
    private GameObject closebtnObj;
    private string did;
    /// <summary>
    /// Root object of this webview. CloseWebview and the failure paths of Browser_FetchError
    /// destroy it. The constructor records it as PreviousObj, and showSpecifyWebview records it as
    /// OutsideWebview while an inner view covers it.
    /// </summary>
    private GameObject instance;
    /// <summary>
    /// The loading component on the canvas object, shared by every instance on that canvas.
    /// startloading and hideloading only switch its enabled flag.
    /// </summary>
    private RalroRoLoading mRalroRoLoading;
    /// <summary>
    /// Optional routing data from the constructor. When non-null, callJS_pageInit adds it to the
    /// payload as routerParams.
    /// </summary>
    private string mRouterParams;
    /// <summary>
    /// Owner callback run by CloseWebview. Set by the constructor or
    /// setWebview_Base_Close_callback.
    /// </summary>
    protected RalroRo_Webview_Base_Close_callback mClose_callback;

    ///外部传入 公告宽高所占页面宽高的比例
    private float GameObjectWidthProportion = 0f;

    /// <summary>
    /// Paired with the width proportion. showWebView resizes the view only when both are above
    /// zero, so the default 0 keeps the prefab's own layout.
    /// </summary>
    private float GameObjectHeightProportion = 0f;

    /// <summary>
    /// Read by showNavigationBar once a page loads. Browser_FetchError clears it so the close
    /// button is hidden on failure.
    /// </summary>
    public bool isShowNavigationBar = false;

    /// <summary>
    /// Extra action run by CloseWebview after the owner callback.
    /// </summary>
    private Action navigationBarCloseAction = null;
    /// <summary>
    /// Applied when a URL is shown and again on every navigation state change, so later pages in
    /// the same view keep this zoom.
    /// </summary>
    private float mWebviewZoom = 0.0f;

    /// <summary>
    /// Action from the login overload of showWebView. invokeSdkPrivacySettingSet runs it only after
    /// the page accepts the privacy agreement.
    /// </summary>
    private Action mOnClickListener_Agreement = null;

    /// <summary>
    /// Login result forwarded to the page as loginResultData in pageInit. When null, a default
    /// {errorCode:"", errorDesc:"", status:"1"} is sent instead.
    /// </summary>
    private JsonData mloginResultData = null;
    /// <summary>
    /// H5 payers created by Pay are kept on the instance, and Pay passes this instance to them.
    /// </summary>
    private LTOfficialPayWXpayH5 mLTOfficialPayWXpayH5;
    private LTOfficialPayQQPay mLTOfficialPayQQPay;

    /// <summary>
    /// Sets the view's size as fractions of the screen. For example, 0.82 and 0.82 on a 1920x1080
    /// screen leave the view inset by 172.8 px left and right and 97.2 px top and bottom once
    /// showWebView applies them.
    /// </summary>
    public void adjustmentProportion(float width, float height)
    {
        GameObjectWidthProportion = width;
        GameObjectHeightProportion = height;
    }

    /// <summary>
    /// Stores an action that CloseWebview runs when this view closes.
    /// </summary>
    public void SetNavigationBarCloseEvent(Action action)
    {
        navigationBarCloseAction = action;
    }

    /// <summary>
    /// Zoom level applied by showWebView and on each navigation change. Set it before showWebView
    /// for the first page to use it.
    /// </summary>
    public float WebviewZoom
    {
        get { return mWebviewZoom; }
        set { mWebviewZoom = value; }
    }

    /// <summary>
    /// Handles a navigation URL carrying event=openurl. The text after the first marker is trimmed
    /// of '|' characters, percent-decoded and parsed as {url, type}. Type "2" opens the url through
    /// showSpecifyWebview, type "3" opens it in the system browser, and any other type does
    /// nothing. If the marker appears twice, only the text between the first two markers is used.
    /// </summary>
    private void openUrlAnalysis(string url)
    {
        LTBaseSdkLog.Log(" openUrlAnalysis  url == " + url);
        var result = url.Split(new[] {"event=openurl"}, StringSplitOptions.None);
        string Opendetail = null;
        try
        {
            // Trimming '|' removes separators around the JSON. For example, event=openurl|{...}|
            // becomes {...} before decoding.
            Opendetail = Uri.UnescapeDataString(result[1].Trim('|'));
            LTBaseSdkLog.Log(" openUrlAnalysis Opendetail = " + Opendetail);
            var jdMetaData = JsonMapper.ToObject(Opendetail);
            var gameDesUrl = (string) jdMetaData["url"];
            var gameDesNav = (string) jdMetaData["type"];
            LTBaseSdkLog.Log(" analysisUrlData gameDesUrl = " + gameDesUrl);
            if (gameDesNav.Equals("2"))
            {
                //应用内打开网页
                showSpecifyWebview(gameDesUrl);
            }
            else if (gameDesNav.Equals("3"))
            {
                //手机应用打开网页
                OBRARAUtils.openBrower(gameDesUrl);

            }
        }
        catch (JsonException e)
        {
            LTBaseSdkLog.Log(e.Message);
        }
    }

    /// <summary>
    /// Opens a URL from a page. Addresses outside the SDK's own pages go to the system browser. SDK
    /// pages open in a new inner ObraRaWebview at zoom 3, sized to 82 percent of the screen, with
    /// its close button shown. This view is then recorded as OutsideWebview and its mouse input
    /// disabled, until the inner view's CloseWebview turns it back on.
    /// </summary>
    private void showSpecifyWebview(string url)
    {
        if (!IsSdkPage(url))
        {
            OBRARAUtils.openBrower(url);
            return;
        }

        // Constructing the inner view sets PreviousObj to the inner view's object. The next lines
        // then point OutsideWebview at this outer one.
        var mfloatingView = new ObraRaWebview {WebviewZoom = 3.0f};
        mfloatingView.adjustmentProportion(0.82f, 0.82f);
        mfloatingView.isShowNavigationBar = true;
        mfloatingView.showWebView(url);
        LTBaseDataCollector.GetInstance().OutsideWebview = instance;
        CloseOutsideWebviewObjClick(LTBaseDataCollector.GetInstance().OutsideWebview);
    }

    /// <summary>
    /// Whether url is one of the SDK's own pages (the scheme and host of the init's sdkPageUrl; none before init).
    /// Only those open in an inner webview, which hands the page the SDK's functions; a page asking
    /// for any other address gets the system browser.
    /// </summary>
    private static bool IsSdkPage(string url)
    {
        // Uri.Authority holds the host plus any non-default port, so a page on the same host but
        // another port or scheme fails the check and goes to the system browser.
        return Uri.TryCreate(url, UriKind.Absolute, out var page)
               && Uri.TryCreate(LTBaseDataCollector.GetInstance().InitDataInfo?.SdkPageUrl, UriKind.Absolute, out var sdk)
               && page.Scheme == sdk.Scheme && page.Authority == sdk.Authority;
    }

    /// <summary>
    /// URL last shown by the login overload of showWebView. Browser_FetchError uses its suffix to
    /// tell a failed first-login or switch-login page from other pages. The notice overload leaves
    /// it unchanged.
    /// </summary>
    private string mUrl = "";

    /// <summary>
    /// Builds the view in a fixed order. It finds the canvas by name, instantiates the prefab,
    /// reads the Browser and close button, gets or adds the shared loading component, and then runs
    /// InitData, which needs browser already set. Event handlers come after, and the close callback
    /// and router params are stored last; navigation and load events only fire once a URL is set.
    /// </summary>
    public ObraRaWebview(RalroRo_Webview_Base_Close_callback callback = null, string routerParams = null)
    {
        // GameObject.Find returns null when no active object has that name, so the canvas named by
        // the collector must exist before construction.
        var go = GameObject.Find(LTBaseDataCollector.GetInstance().CanvasName);
        instance = UnityEngine.Object.Instantiate(Resources.Load("Browser (GUI)")) as GameObject;
        // Passing false keeps local values instead of world position, so the prefab takes its
        // layout from the canvas.
        instance.transform.SetParent(go.transform, false);
        LTBaseDataCollector.GetInstance().PreviousObj = instance;

        browser = instance.GetComponent<Browser>();
        closebtnObj = instance.transform.Find("UINavigationBar/CloseButton").gameObject;
        var closebtn = closebtnObj.GetComponent<Button>();
        // Unity's implicit bool is false for a missing or destroyed component, so the listener is
        // only added when a Button exists.
        if (closebtn)
            closebtn.onClick.AddListener(() => { CloseWebview(); });

        // The loading component lives on the canvas, so all webviews on that canvas share one
        // spinner.
        mRalroRoLoading = go.GetComponent<RalroRoLoading>();
        if (mRalroRoLoading == null) mRalroRoLoading = go.AddComponent<RalroRoLoading>();
        InitData();

        IsCharging = false;
        IsThirdPay = false;

        browser.onFetchError += Browser_FetchError;

        // Runs on each navigation state change. It first reapplies zoom, then checks the URL for
        // three markers in order: event=close closes the view, event_open_browser= opens the rest
        // of the URL in the system browser, and event=openurl goes to openUrlAnalysis. The first
        // match wins, so a URL holding both event=close and event=openurl only closes.
        browser.onNavStateChange += () =>
        {
            browser.Zoom = mWebviewZoom;
            var url = browser.Url;
            if (url.IndexOf("event=close") != -1)
            {
                CloseWebview();
                return;
            }

            if (url.IndexOf("event_open_browser=") != -1)
            {
                // The marker has no regex metacharacters, so Regex.Split acts as a plain split.
                // Everything after the first marker is percent-decoded and opened; an exception
                // during decoding leaves decode null, and that null is still passed on.
                var result = Regex.Split(url, "event_open_browser=");
                string decode = null;
                try
                {
                    decode = Uri.UnescapeDataString(result[1]);
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                OBRARAUtils.openBrower(decode);
                return;
            }

            if (url.IndexOf("event=openurl") != -1) openUrlAnalysis(url);
        };

        this.mClose_callback = callback;
        this.mRouterParams = routerParams;
    }

    void Browser_onLoad(JSONNode obj)
    {
        LTBaseSdkLog.Log(" ObraRaWebview Browser_onLoad  obj == " + obj.AsJSON);
    }

    /// <summary>
    /// Handles a page that failed to load. It clears the collector's login and pay in-progress
    /// flags and hides the close button. Then there are three outcomes: a notice view closes its
    /// notice and may continue a pending login; a failed first-login or switch-login page reports a
    /// network failure and destroys the view; any other page is replaced with the packaged local
    /// error page.
    /// </summary>
    void Browser_FetchError(JSONNode obj)
    {
        LTBaseSdkLog.Log(" ObraRaWebview Browser_FetchError  obj == " + obj.AsJSON);
        if (LTBaseDataCollector.isExecuteLogin)
        {
            LTBaseDataCollector.isExecuteLogin = false;
        }

        if (LTBaseDataCollector.isIsExecutePay)
        {
            LTBaseDataCollector.isIsExecutePay = false;
        }

        isShowNavigationBar = false;
        showNavigationBar();


        // For notices, the type decides what follows. A user-opened login notice tells the game
        // listener it closed. An SDK login notice continues into the login or account switch that
        // was waiting, through the official account or the channel depending on isRalroRoOfficial.
        // An SDK game notice reports an activity-notice close. In every case the spinner is hidden
        // and the object destroyed.
        if (mSDKNoticeListener != null)
        {
            LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("Browser_FetchError", "公告异常404", "Browser_FetchError",
                "公告异常404", "reason: " + obj.AsJSON);
            var gameinfo = new Dictionary<string, object>();
            LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("4012", "sdkclient_LOGIN_NOTICE_CLOSE", gameinfo);
            if (NoticestartType == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_USER)
            {
                LTBaseSdkLog.Log("游戏登录公告展示类型 用户主动触发 关闭");
                if (LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener != null)
                    LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKLoginNoticeClose();
            }
            else if (NoticestartType == LTBaseParam.LTBASESDK_LOGIN_NOTICE_TYPE_SDK)
            {
                LTBaseSdkLog.Log("游戏登录公告展示类型 SDK弹出 关闭 ActivateCodeSwitch = " +
                                 LTBaseDataCollector.GetInstance().InitDataInfo.ActivateCodeSwitch);
                // This reads LTBaseNativeNoticeManage's flag, not this class's static
                // ISPromptPostFlow. Only PromptPostFlow_Login and PromptPostFlow_SwitchLogin lead
                // to a login call; any other value just closes.
                if (LTBaseNativeNoticeManage.ISPromptPostFlow == ObraRaWebview.PromptPostFlow_Login)
                {
                    LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_loginnotice_close", "关闭登录公告", "公告", "公告",
                        "登录login");

                    if (LTBaseDataCollector.isRalroRoOfficial)
                    {
                        LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_userlogin_start", "登录开始", "注册登录",
                            "注册登录", "调用官方登录接口开始");
                        LTAccount.Login();
                    }
                    else
                    {
                        LTBaseDataCollector.isRalroRoOfficial = false;
                        LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_userlogin_start", "登录开始", "注册登录",
                            "注册登录", " 调用渠道登录接口开始");
                        LTChannelsManage.GetInstance().Login();
                    }
                }
                else if (LTBaseNativeNoticeManage.ISPromptPostFlow == ObraRaWebview.PromptPostFlow_SwitchLogin)
                {
                    LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_loginnotice_close", "关闭登录公告", "公告",
                        "公告", "切换账号SwitchAccount");
                    if (LTBaseDataCollector.isRalroRoOfficial)
                    {
                        LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_userlogin_start", "登录开始", "注册登录",
                            "注册登录", " 调用官方切换接口开始");
                        LTAccount.SwitchAccount();
                    }
                    else
                    {
                        LTBaseDataCollector.isRalroRoOfficial = false;
                        LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_userlogin_start", "登录开始", "注册登录",
                            "注册登录", " 调用渠道切换接口开始");

                        LTChannelsManage.GetInstance().SwitchAccount();
                    }
                }


            }
            else if (NoticestartType == LTBaseParam.LTBASESDK_GAME_NOTICE_TYPE_SDK)
            {
                LTBaseSdkLog.Log("游戏公告展示类型. data = ");
                if (LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener != null)
                    LTBaseDataCollector.GetInstance().LtBaseSDKNoticeListener.LTBaseSDKActivityNoticeClose(null);
            }

            hideloading();
            UnityEngine.Object.Destroy(instance);
            return;
        }

        // The mUrl suffix sets isSwittch before Fail, so Fail picks the matching union callback.
        // For example, mUrl ending in /login/login_switch leads to SwitchingLoginFail with
        // NetWorkError and the configured no-data tip.
        if (mUrl.EndsWith("/login/login_first"))
        {
            LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("Browser_FetchError", "首登页面异常404错误", "Browser_FetchError",
                "首登页面异常404错误", obj.AsJSON);
            isSwittch = false;
            Fail(LTBaseErrorCode.NetWorkError, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_http_error_nodata"));
            hideloading();
            UnityEngine.Object.Destroy(instance);
        }
        else if (mUrl.EndsWith("/login/login_switch"))
        {
            LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("Browser_FetchError", "首登页面异常404错误", "Browser_FetchError",
                "首登页面异常404错误", obj.AsJSON);
            isSwittch = true;
            Fail(LTBaseErrorCode.NetWorkError, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_http_error_nodata"));
            hideloading();
            UnityEngine.Object.Destroy(instance);
        }
        else
        {
            // For other pages the browser object and its registered functions stay alive, and only
            // the page is swapped for the packaged error page.
            browser.QueuePageReplacer(() => { browser.Url = "localGame://longtubase_html/ralroro_error.html"; }, -1000);
        }
    }

    /// <summary>
    /// Replaces the owner callback that CloseWebview runs.
    /// </summary>
    public void setWebview_Base_Close_callback(RalroRo_Webview_Base_Close_callback callback)
    {
        this.mClose_callback = callback;
    }

    void Start()
    {
    }

    /// <summary>
    /// Shows a login or general page. The agreement action and login result are stored before the
    /// URL is set, because callJS_pageInit reads mloginResultData once the page has loaded. mUrl is
    /// set before browser.Url so a fetch error on this load sees the new address. Three actions are
    /// queued for load: hide the spinner, send pageInit, and set close-button visibility.
    /// </summary>
    public void showWebView(string url, JsonData loginResultData = null, Action action = null)
    {
        this.mOnClickListener_Agreement = action;
        this.mloginResultData = loginResultData;


        startloading();
        LTBaseSdkLog.Log("WebView login showWebView url= " + url);
        LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_loadh5url", "打开H5页面", "其他", "其他", "url:" + url);
        // Only these two suffixes get their own statistics points. Other URLs are covered by the
        // generic load point above.
        if (url.EndsWith("/login/login_first"))
        {
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_firstloginpage_load", "打开首登页面", "注册登录",
                "注册登录", "url:" + url);
        }
        else if (url.EndsWith("/login/login_switch"))
        {
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_switchloginpage_load", "打开切换登录页面", "注册登录",
                "注册登录", "url:" + url);
        }

        mUrl = url;
        browser.Url = url;
        browser.WhenLoaded(() => { hideloading(); });
        browser.WhenLoaded(() => { callJS_pageInit(); });
        browser.WhenLoaded(() => { showNavigationBar(); });
        browser.Zoom = mWebviewZoom;


        // The offsets center the view. With width 1920 and proportion 0.8, offsetMin.x is
        // (1920-1536)/2 = 192 and offsetMax.x is (1536-1920)/2 = -192, an equal inset on both
        // sides; heights work the same way.
        if (GameObjectWidthProportion > 0f && GameObjectHeightProportion > 0f)
        {
            browser.GetComponent<RectTransform>().offsetMin = new Vector2(
                (Screen.width - Screen.width *
                    GameObjectWidthProportion) / 2,
                (Screen.height -
                 Screen.height * GameObjectHeightProportion) / 2);
            browser.GetComponent<RectTransform>().offsetMax = new Vector2(
                (Screen.width *
                 GameObjectWidthProportion - Screen.width) / 2,
                (Screen.height * GameObjectHeightProportion -
                 Screen.height)
                / 2);
        }
    }

    /// <summary>
    /// Asks the page to run its own pageBack and closes this view once that call's promise
    /// resolves. The registered "pageBack" function does the same on the page's request.
    /// </summary>
    private void pageBack()
    {
        browser.CallFunction("pageBack").Then(
                ret => { CloseWebview(); })
            .Done();
    }

    /// <summary>
    /// Shows a notice page. Storing type and listener turns on the notice behavior in
    /// Browser_FetchError and CloseWebview. This overload does not set mUrl or zoom, so zoom stays
    /// at the value applied in the constructor's navigation handler.
    /// </summary>
    public void showWebView(int type, string url, SDKNoticeListener listener)
    {
        NoticestartType = type;
        mSDKNoticeListener = listener;
        startloading();
        LTBaseSdkLog.Log("WebView login showWebView url= " + url);
        LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_notice_open", "打开公告", "公告", "公告",
            "type:" + type + " url:" + url);
        browser.Url = url;
        browser.WhenLoaded(() => { hideloading(); });
        browser.WhenLoaded(() => { callJS_pageInit(); });
        browser.WhenLoaded(() => { showNavigationBar(); });
        if (GameObjectWidthProportion > 0f && GameObjectHeightProportion > 0f)
        {
            browser.GetComponent<RectTransform>().offsetMin = new Vector2(
                (Screen.width - Screen.width *
                    GameObjectWidthProportion) / 2,
                (Screen.height -
                 Screen.height * GameObjectHeightProportion) / 2);
            browser.GetComponent<RectTransform>().offsetMax = new Vector2(
                (Screen.width *
                 GameObjectWidthProportion - Screen.width) / 2,
                (Screen.height * GameObjectHeightProportion -
                 Screen.height)
                / 2);
        }
    }

    /// <summary>
    /// Sends the page its startup data. When offline it only records a network-error point and
    /// sends nothing. Otherwise it builds sdkData, userData, gameData, deviceData, initData,
    /// cpuInfo, deviceAndroidId, loginResultData, optional routerParams and functionData, and calls
    /// the page's pageInit with the plain JSON text, not encoded like pcCallback replies.
    /// </summary>
    protected void callJS_pageInit()
    {
        LTBaseSdkLog.Log("OBRARAUtils.IsConnected()    " + OBRARAUtils.IsConnected());
        if (OBRARAUtils.IsConnected() == false)
        {
            LTBaseSdkLog.Log("状态:与目标网络无连接！");
            LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("SDK_NetError", "网络异常", "SDK_NetError", "网络异常",
                "状态:与目标网络无连接！断网");
        }
        else
        {
            LTBaseSdkLog.Log(" LTJsWebviewBase  callJS_pageInit ");
            // Each section object is attached to jsonData only after it is filled, and both catch
            // blocks fall through to the send. An exception partway through therefore drops that
            // section and every later one, while the earlier sections are still sent.
            var dicHeader = LTBaseDataCollector.GetInstance().getNetHeader();
            var jsonData = new JsonData();
            var json_sdkData = new JsonData();
            try
            {
                var productName = Application.productName; //游戏名称
                json_sdkData["devicePlatformId"] = "0";
                json_sdkData["opid"] = dicHeader["opid"];
                json_sdkData["advertising"] = dicHeader["advertising_id"];
                json_sdkData["oService"] = dicHeader["oService"];
                json_sdkData["deviceGroupId"] = dicHeader["deviceGroupId"];
                json_sdkData["localeId"] = dicHeader["localeId"];
                json_sdkData["oChannel"] = dicHeader["oChannel"];
                json_sdkData["version"] = dicHeader["version"];
                json_sdkData["gameType"] = dicHeader["gameType"];
                json_sdkData["ucenterEntryUrl"] =
                    OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl);
                json_sdkData["ucenterCoreUrl"] =
                    OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.UserCoreUrl);
                json_sdkData["bcenterUrl"] =
                    OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.BillingUrl);
                json_sdkData["statisUrl"] =
                    OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.StatisticsUrl);
                json_sdkData["sdkLogSwitch"] =
                    OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.LogSwitch);
                // This and the other switch and URL values without getNotNull go in as they are.
                // Only the getNotNull-wrapped init fields are normalized first.
                json_sdkData["protocolSwitch"] = LTBaseDataCollector.GetInstance().InitDataInfo.ProtocolSwitch;
                json_sdkData["gscFrontUrl"] =
                    OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.GscFrontUrl);
                json_sdkData["actionId"] = "01";
                json_sdkData["nativeLanguage"] = getCurrentLocale();
                Debug.LogWarning("nativeLanguage === " + getCurrentLocale());
                json_sdkData["olocalcode"] = OBRARAUtils.getNotNull(OBRARAUtils.getLocale());
                json_sdkData["screenOrientation"] = "landscape";
                json_sdkData["pushServerUrl"] = LTBaseDataCollector.GetInstance().InitDataInfo.PushServerUrl;
                json_sdkData["identityAuthUrl"] = LTBaseDataCollector.GetInstance().InitDataInfo.IdentityAuthUrl;
                json_sdkData["identityAuth"] = LTBaseDataCollector.GetInstance().InitDataInfo.IdentityAuth;
                json_sdkData["debug"] = "false";
                json_sdkData["forceBindUIShowSwitch"] = LTBaseDataCollector.GetInstance().InitDataInfo.PayUpgradeSwitch;

                json_sdkData["sandBoxSwitch"] = LTBaseDataCollector.GetInstance().InitDataInfo.SandBoxSwitch;
                json_sdkData["forceTouristBindSwitch"] =
                    LTBaseDataCollector.GetInstance().InitDataInfo.ForceTouristBindSwitch;
                json_sdkData["forceIdentityAuthBindSwitch"] =
                    LTBaseDataCollector.GetInstance().InitDataInfo.PayIdentityAuth;
                json_sdkData["promptNotistyle"] = LTBaseDataCollector.GetInstance().DataLocalInfo.PromptNotistyle;

                jsonData["sdkData"] = json_sdkData;

                var json_userData = new JsonData();
                json_userData["sessionId"] = dicHeader["sessionId"];
                json_userData["oUser"] = dicHeader["oUser"];
                json_userData["userName"] = dicHeader["userName"];
                json_userData["palmId"] = dicHeader["palmId"];
                json_userData["userPhone"] = dicHeader["userPhone"];
                json_userData["userEmail"] = dicHeader["userEmail"];
                json_userData["currentUserLoginType"] = LTBaseDataCollector.GetInstance().CurrentUserLoginType;
                // loginForceBindUIShowSwitch and bindChannelIds are added only when UserInfo
                // exists. bindChannelIds is forced to array type so a missing list reaches the
                // page as [] rather than null.
                if (LTBaseDataCollector.GetInstance().UserInfo != null)
                    json_userData["loginForceBindUIShowSwitch"] =
                        LTBaseDataCollector.GetInstance().UserInfo.SpeedyLoginforceBindUIShowSwitch;
                if (LTBaseDataCollector.GetInstance().UserInfo != null)
                    if (LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId != null)
                    {
                        json_userData["bindChannelIds"] =
                            LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId;
                        json_userData["bindChannelIds"].SetJsonType(JsonType.Array);
                    }
                    else
                    {
                        json_userData["bindChannelIds"] = new JsonData();
                        json_userData["bindChannelIds"].SetJsonType(JsonType.Array);
                    }

                jsonData["userData"] = json_userData;


                var json_gameData = new JsonData();
                json_gameData["gameName"] = productName;
                json_gameData["oServer"] = dicHeader["oServer"];
                json_gameData["oRole"] = dicHeader["oRole"];
                json_gameData["oRoleName"] =
                    OBRARAUtils.getHeaderValue(LTBaseDataCollector.GetInstance().RoleInfo.RoleName);
                jsonData["gameData"] = json_gameData;


                var json_deviceData = new JsonData();
                var json_deviceData_p = new JsonData();
                json_deviceData_p["os.version"] = Application.version;
                json_deviceData_p["android.os.Build.VERSION.INCREMENTAL"] = "0";
                json_deviceData_p["android.os.Build.VERSION.SDK_INT"] = "0";
                json_deviceData_p["android.os.Build.DEVICE"] = "0";
                json_deviceData_p["android.os.Build.MODEL"] = "0";
                json_deviceData["properties"] = json_deviceData_p;
                var main_mInfo_p_info_mac = OBRARAUtils.getHeaderValue(LTBaseDataCollector.GetInstance().MapPhoneInfo[
                    "p_info_mac"]);
                // device is the MAC header value followed by the fixed suffix |0|0. The same MAC
                // value is also sent alone as mac.
                json_deviceData["device"] = main_mInfo_p_info_mac + "|0|0";
                json_deviceData["deviceIM"] =
                    OBRARAUtils.getHeaderValue(LTBaseDataCollector.GetInstance().MapPhoneInfo["p_info_imei"]);
                json_deviceData["workNetType"] = "0";
                json_deviceData["networkSubType"] = "0";
                json_deviceData["oUa"] = LTBaseDataCollector.GetInstance().getOriginalOuaID();
                json_deviceData["mac"] = main_mInfo_p_info_mac;
                json_deviceData["idfa"] = "0";
                json_deviceData["device_IDFV"] = "0";
                json_deviceData["deviceUniqueId"] = dicHeader["deviceUniqueID"];
                json_deviceData["osVersion"] =
                    OBRARAUtils.getHeaderValue(LTBaseDataCollector.GetInstance().MapPhoneInfo[
                        "p_info_firmwareos"]); 
                json_deviceData["ISEmulator"] =
                    OBRARAUtils.getHeaderValue(LTBaseDataCollector.GetInstance().MapPhoneInfo["p_info_isemulator"]);
                json_deviceData["sdkheaderversion"] = "2.0";
                jsonData["deviceData"] = json_deviceData;

                jsonData["initData"] = LTBaseDataCollector.GetInstance().InitDataInfo.InitNetRes;
                jsonData["cpuInfo"] = LTBaseDataCollector.GetInstance().MapPhoneInfo["p_info_cpuinfo"];
                jsonData["deviceAndroidId"] =
                    OBRARAUtils.getHeaderValue(LTBaseDataCollector.GetInstance().MapPhoneInfo["p_info_androidid"]);

                // The default result carries status "1" with empty error fields, so a page opened
                // without a login result still gets a loginResultData object.
                if (mloginResultData == null)
                {
                    var loginResultData_d = new JsonData();
                    loginResultData_d["errorCode"] = "";
                    loginResultData_d["errorDesc"] = "";
                    loginResultData_d["status"] = "1";
                    jsonData["loginResultData"] = loginResultData_d;
                }
                else
                {
                    jsonData["loginResultData"] = mloginResultData;
                }

                if (mRouterParams != null) jsonData["routerParams"] = mRouterParams;

                // The names the page is told it may call. This list is kept by hand apart from the
                // RegisterFunction calls in InitData, so a new handler the page should know about
                // must be added in both places.
                var jsonData_function = new JsonData();
                jsonData_function.Add("invokeSdkGameUpdateInfo");
                jsonData_function.Add("invokeSdkSetUpdatePrompt");
                jsonData_function.Add("invokeSdkOpenBrowser");
                jsonData_function.Add("invokeSdkEncryptData");
                jsonData_function.Add("invokeSdkDecodeData");
                jsonData_function.Add("invokeSdkNativeToast");
                jsonData_function.Add("invokeSdkCloseWebiew");
                jsonData_function.Add("invokeSdkQuitApp");
                jsonData_function.Add("invokeSdkGetCurrentUser");
                jsonData_function.Add("invokeSdkGetActivateInfo");
                jsonData_function.Add("invokeSdkCloseKeyboard");
                jsonData_function.Add("invokeSdkClipboardCopy");
                jsonData_function.Add("invokeSdkOPenKeyboard");
                jsonData_function.Add("invokeSdkUploadImg");
                jsonData_function.Add("invokeSdkClearAppcache");
                jsonData_function.Add("invokeSdkIdentityAuthBindNotify");
                jsonData_function.Add("invokeSdkReloadSessionId");
                jsonData_function.Add("invokeSdkDelUserByUserName");
                jsonData_function.Add("invokeSdkPageLoadNotify");
                jsonData_function.Add("invokeSdkLogOut");
                jsonData_function.Add("invokeSdkSwitchAccount");
                jsonData_function.Add("invokeSdkLoginFinished");
                jsonData_function.Add("invokeSdkLoginSuccess");
                jsonData_function.Add("invokeSdkGetFastLoginDeviceId");
                jsonData_function.Add("invokeSdkGetLoginedUsers");
                jsonData_function.Add("invokeSdkDelUser");
                jsonData_function.Add("invokeSdkUserModifyNickNameNotify");
                jsonData_function.Add("invokeSdkUserModifyPasswordNotify");
                jsonData_function.Add("invokeSdkUserBindNotify");
                jsonData_function.Add("invokeSdkUserUpgradeNotify");
                jsonData_function.Add("invokeSdkUserLogin");
                jsonData_function.Add("invokeSdkUserUnBindNotify");
                jsonData_function.Add("invokeSdkRegisterNotify");
                jsonData_function.Add("invokeSdkGetOrderInfo");
                jsonData_function.Add("invokeSdkOpenNativePay");
                jsonData_function.Add("invokeSdkPayResult");
                jsonData_function.Add("invokeSdkGetPromptInfo");
                jsonData_function.Add("invokeSdkActivateNotify");
                jsonData_function.Add("invokeSdkDownloadGame");
                jsonData_function.Add("invokeSdkUnreadMessageStatus");
                jsonData_function.Add("invokeSdkGetStaticSource");
                jsonData_function.Add("invokeSdkOpenWebview");
                jsonData_function.Add("invokeSdkThirdLogin");
                jsonData_function.Add("invokeSdkUserBillingStatus");
                jsonData_function.Add("invokeSdkUbiPrivacySettingGet");
                jsonData_function.Add("invokeSdkUbiPrivacySettingSet");
                jsonData_function.Add("invokeSdkUbiDnaId");
                jsonData_function.Add("invokeSdkBindThirdUser");
                jsonData_function.Add("invokeSdkPrivacySetNotify");
                jsonData_function.Add("invokeSdkPrivacySettingSet");
                jsonData_function.Add("invokeSdkPrivacySettingGet");
                jsonData_function.Add("invokeSdkCallOtherLoginAuthorize");
                jsonData_function.Add("invokeSdkReportEvent");
                jsonData_function.Add("invokeSdkGetConfigMessage");
                jsonData["functionData"] = jsonData_function;
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log("LTJsWebviewBase callJS == " + e.Message);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("LTJsWebviewBase callJS == " + e.Message);
            }

            LTBaseSdkLog.Log(" Init = " + jsonData.ToJson());

            // Connectivity is checked again at send time, so if the connection drops while the
            // payload is being built, nothing is sent.
            if (browser != null && OBRARAUtils.IsConnected()) browser.CallFunction("pageInit", jsonData.ToJson());
        }
    }

    private void Update()
    {
        // Input.GetKey is true on every frame the key is held, so each such frame sends another
        // myMethod call with an empty argument.
        if (Input.GetKey(KeyCode.H)) browser.CallFunction("myMethod", "").Done();
    }

    /// <summary>
    /// Uses the locale the user chose, kept in the collector. When that is empty, falls back to the
    /// device's current language.
    /// </summary>
    private string getCurrentLocale()
    {
        if (OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().UserLocale))
            return OBRARAUtils.GetCurrentLocalLanguage();

        return LTBaseDataCollector.GetInstance().UserLocale;
    }

    /// <summary>
    /// Starts a native payment from an encrypted payload. The payload is decrypted with
    /// LTBaseSdkDes and parsed as {driverid, data}. The first matching driver-id constant decides
    /// the branch: some set a tag string, the WeChat H5 branch (outside one channel) and the QQ H5
    /// branch create a payer and hand it the data and this instance. A non-empty tag marks
    /// IsThirdPay. Any exception is logged and ends the call.
    /// </summary>
    private void Pay(string dataNativePay)
    {
        if (IsCharging)
        {
            LTBaseSdkLog.Log("Charging.......return.......");
            return;
        }

        LTBaseSdkLog.Log("Charging.......");
        // Set before decryption, so even a payload that fails to parse blocks later Pay calls on
        // this instance.
        IsCharging = true;
        var data = "";

        if (dataNativePay != null)
            data = LTBaseSdkDes.LTBASE_Decrypt(dataNativePay);
        else
            OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_prasecharginfoerror");
        try
        {
            var jsonD = JsonMapper.ToObject(data);
            var jsonData = jsonD["data"];
            did = (string) jsonD["driverid"];
            LTBaseSdkLog.Log("Charging.......did  === " + did);
            if (jsonData != null && did != null)
            {
                var tag = "";


                if (did.Contains(DRIVERID_ALIPAY_SDK))
                {
                    tag = "com.ralroro.sdk.base.Pay.Official.chargtype.LTOfficialPayAlipaySDK";
                }
                else if (did.Contains(DRIVERID_SMS))
                {
                }
                else if (did.Contains(DRIVERID_WXPAY))
                {
                }else if (did.Contains(DRIVERID_JDPAY))
                {
                }
                else if (did.Contains(DRIVERID_TWDGD))
                {
                }
                else if (did.Contains(DRIVERID_UPAY))
                {
                }
                else if (did.Contains(DRIVERID_Google))
                {
                }
                else if (did.Contains(DRIVERID_WXPAY_H5))
                {
                    // The channel id decides between setting the cloud tag and starting the local
                    // H5 payer. Only the tag path reaches IsThirdPay.
                    if (LTBaseDataCollector.GetInstance().getSDKChannelsID().Equals("10533"))
                    {
                        tag = "com.ralroro.sdk.base.Pay.Official.chargtype.LTOfficialPayWXpayH5Cloud";
                    }
                    else
                    {
                        mLTOfficialPayWXpayH5 = new LTOfficialPayWXpayH5();
                        mLTOfficialPayWXpayH5.Pay(jsonData, this);
                    }
                }
                else if (did.Contains(DRIVERID_QQPAY_H5))
                {
                    mLTOfficialPayQQPay = new LTOfficialPayQQPay();
                    mLTOfficialPayQQPay.Pay(jsonData, this);
                }
                else if (did.Contains(DRIVERID_NEWALIPAY_SDK))
                {
                    tag = "com.ralroro.sdk.base.Pay.Official.chargtype.LTOfficialPayNewAlipaySDK";
                }
                
                if (!OBRARAUtils.isEmpty(tag))
                {
                    IsThirdPay = true;
                }
                else
                {
                    OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_prasecharginfoerror");
                }
            }
        }
        catch (Exception E)
        {
            LTBaseSdkLog.Log(E.Message);
        }
    }

    /// <summary>
    /// Turns a page pay result into a union callback. The data is parsed as {payResult, orderId?},
    /// and an orderId is copied into ChargeInfo when present. payResult "1" calls PaymentFail(103),
    /// "0" calls PaymentSuccess, and anything else, including missing or unparseable data, calls
    /// PaymentOrderSuccess. Example: {"payResult":"2","orderId":"A"} stores A and reports order
    /// success.
    /// </summary>
    private void SendResult(string data)
    {
        LTBaseSdkLog.Log($"SendResult == {data}");
        JsonData jsonData;
        string payResult = null;
        string orderId = null;
        try
        {
            jsonData = JsonMapper.ToObject(data);
            payResult = (string) jsonData["payResult"];
            if (jsonData.Keys.Contains("orderId"))
            {
                orderId = (string) jsonData["orderId"];
                if (LTBaseDataCollector.GetInstance().ChargeInfo != null)
                {
                    LTBaseDataCollector.GetInstance().ChargeInfo.OrderId = orderId;
                }
            }
        }
        catch (JsonException e)
        {
        }

        if (payResult != null && payResult.Equals("1"))
        {
            LTBaseUnionCallBack.PaymentFail(103);
        }
        else if (payResult != null && payResult.Equals("0"))
        {
            LTBaseUnionCallBack.PaymentSuccess();
        }
        else
        {
            
            LTBaseUnionCallBack.PaymentOrderSuccess();
        }
            
    }

    /// <summary>
    /// Registers every function the page may call. The constructor calls this once per instance,
    /// after browser is set. The dev tools open only when the LTManifest value browserShowDevTools
    /// is exactly "YES". Most handlers follow the same pattern: read args[0].id, decode
    /// args[0].data with WebViewDataDeCode, act, then reply through pcCallback with an encoded
    /// result.
    /// </summary>
    public void InitData()
    {
        var brower_showdev =
            OBRARAUtils.ReadConfigIni("LTManifest", "browserShowDevTools");
        LTBaseSdkLog.Log("browserShowDevTools == " + brower_showdev);
        if (brower_showdev != null && "YES".Equals(brower_showdev)) browser.ShowDevTools();

        // Returns the current charge as {orderId, goodsName, cost, goodsId, currency, propCount}.
        // A JsonException while filling is logged, and the partly filled object is still sent.
        browser.RegisterFunction("invokeSdkGetOrderInfo", (args) =>
        {
            LTBaseSdkLog.Log("invokeSdkGetOrderInfo jk[0]" + args[0].AsJSON);
            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.LogWarning("id  ====  " + callback);

            var jsonObject = new JsonData();
            try
            {
                jsonObject["orderId"] = LTBaseDataCollector.GetInstance().ChargeInfo.OrderId;
                jsonObject["goodsName"] = LTBaseDataCollector.GetInstance().ChargeInfo.PropName;
                jsonObject["cost"] = LTBaseDataCollector.GetInstance().ChargeInfo.CurrencyPrice;
                jsonObject["goodsId"] = LTBaseDataCollector.GetInstance().ChargeInfo.PropId;
                jsonObject["currency"] = LTBaseDataCollector.GetInstance().ChargeInfo.CurrencyType;
                jsonObject["propCount"] = LTBaseDataCollector.GetInstance().ChargeInfo.PropCount;
                LTBaseSdkLog.Log("LTOfficialPayWebView, invokeSdkGetOrderInfo getCombinePrice == " +
                                 LTBaseDataCollector.GetInstance().ChargeInfo.CombinePrice);
                LTBaseSdkLog.Log(
                    "LTOfficialPayWebView, invokeSdkGetOrderInfo PayOrder == " + jsonObject.ToJson()
                );
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log("LTOfficialPayWebView, invokeSdkGetOrderInfo  :: e == " + e.Message);
            }


            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(jsonObject.ToJson())).Done();
        });

        // Quotes are trimmed because the decoded payload may arrive as a JSON string. The page
        // gets "true" as soon as Pay returns, whatever Pay did; the real payment outcome comes
        // later through invokeSdkPayResult or the pay callbacks.
        browser.RegisterFunction("invokeSdkOpenNativePay", args =>
        {
            var callback = args[0]["id"].AsJSON;

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON).Trim('"');

            LTBaseSdkLog.Log("invokeSdkOpenNativePay  data = " + data);
            Pay(data);
            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Passes the decoded result to SendResult, then acknowledges with "true" even when
        // SendResult could not parse it.
        browser.RegisterFunction("invokeSdkPayResult", args =>
        {
            var callback = args[0]["id"].AsJSON;

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

            LTBaseSdkLog.Log("invokeSdkPayResult  data = " + data);

            SendResult(data);
            
            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // The page-callable form of pageBack: it calls the page's own pageBack and closes this
        // view when that promise resolves.
        browser.RegisterFunction("pageBack", args =>
        {
            browser.CallFunction("pageBack").Then(
                    ret => { CloseWebview(); })
                .Done();
        });

        // Echoes the raw data string straight back to the caller's callback, without decoding or
        // re-encoding it.
        browser.RegisterFunction("invokeSdkLoginResult", args =>
        {
            var call = args[0]["id"].AsJSON;
            var data = args[0]["data"].AsJSON;
            LTBaseSdkLog.LogWarning("JS Call Unity");
            browser.CallFunction("pcCallback", call, data).Done();
        });

        // Opens another page on request. The decoded data holds type, closeCurrentWebview, url and
        // navbarView. The nested conditions reduce to one case: only a type of exactly "webview"
        // opens anything. Then the URL-decoded url goes through showSpecifyWebview, which sends
        // non-SDK addresses to the system browser. navbarView only changes the logged tabflag.
        // closeCurrentWebview "1" closes this view afterward. Every outcome, including exceptions,
        // replies "true".
        browser.RegisterFunction("invokeSdkOpenWebview", args =>
        {
            var callback = args[0]["id"].AsJSON;
            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
            LTBaseSdkLog.Log("invokeSdkOpenWebview  data = " + data);

            try
            {
                var jsonData = JsonMapper.ToObject(data);
                var navigationbar_type = "";
                if (jsonData.Keys.Contains("type")) navigationbar_type = jsonData["type"].ToString();
                // Read before any branching and without a key check, so a payload lacking
                // closeCurrentWebview throws here. The catch then replies "true" without opening
                // or closing anything.
                var closeWebView = jsonData["closeCurrentWebview"].ToString();
                if (OBRARAUtils.isEmpty(navigationbar_type) || !navigationbar_type.Equals("coffeeForum"))
                    if (OBRARAUtils.isEmpty(navigationbar_type) || !navigationbar_type.Equals("aihelp"))
                        if (!OBRARAUtils.isEmpty(navigationbar_type) && navigationbar_type.Equals("webview"))
                        {
                            var webUrl = WebUtility.UrlDecode(jsonData["url"].ToString());
                            var navbarView = jsonData["navbarView"].ToString();

                            var tabflag = true;
                            if (navbarView.Equals("0"))
                                tabflag = false;

                            LTBaseSdkLog.Log(
                                "LTBaseSDKLog LTJsWebviewBase invokeSdkOpenWebview webUrl = " + webUrl +
                                ", tabflag=" + tabflag
                            );

                            showSpecifyWebview(webUrl);
                        }

                if (closeWebView.Equals("1")) CloseWebview();

                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("invokeSdkOpenWebview  e = " + e);
                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
            }
        });

        // Exits through the collector without replying to the page.
        browser.RegisterFunction("invokeSdkQuitApp", args =>
        {
            LTBaseSdkLog.Log("invokeSdkQuitApp");
            LTBaseDataCollector.GetInstance().exitGame();
        });

        // Only logs the decoded data and acknowledges with "true". The login itself is completed
        // by invokeSdkLoginFinished.
        browser.RegisterFunction("invokeSdkLoginSuccess", args =>
        {
            var callback = args[0]["id"].AsJSON;
            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
            LTBaseSdkLog.Log($"invokeSdkLoginSuccess  arg0 = {data}");
            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Completes a login made inside the page. It clears isOpenloginWebView, then parses the
        // result twice: once to fill UserInfo through praseToBaseInfo_Web, once as TempLoginData
        // for Success. Any parse or fill exception replies "true", closes the view and reports
        // ACCOUNT_DataError through Fail. On success the user type follows CurrentUserType: speedy
        // is Tourist, common, phone and email are Member, everything else is OtherUser.
        browser.RegisterFunction("invokeSdkLoginFinished", args =>
        {
            var callback = args[0]["id"].AsJSON;
            var data = args[0]["data"].AsJSON;
            LTBaseSdkLog.Log($"invokeSdkLoginFinished");
            var msg = OBRARAUtils.WebViewDataDeCode(data);
            LTBaseDataCollector.GetInstance().isOpenloginWebView = false;
            LTBaseSdkLog.Log("invokeSdkLoginFinished invokeSdkLoginFinished");
            JsonData JsonLoginResult = null;
            try
            {
                JsonLoginResult = JsonMapper.ToObject(msg);
                TempLoginData = JsonMapper.ToObject(msg);
                Logintype = (string) JsonLoginResult["loginType"];
                UserToken = (string) JsonLoginResult["userId"];

                LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Web(JsonLoginResult);
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log($"LTAccountLoginWebview JsonException e = {e.Message}");

                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
                CloseWebview();

                this.Fail(LTBaseErrorCode.ACCOUNT_DataError,
                    OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_http_error_nodata"));


                return;
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log($"LTAccountLoginWebview Exception e = {e.Message}");

                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
                CloseWebview();

                Fail(LTBaseErrorCode.ACCOUNT_DataError,
                    OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_http_error_nodata"));

                return;
            }

            LTBaseSdkLog.Log("LTAccountLoginWebview  closeDialog");
            if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("speedy"))
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Tourist;
            else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals(
                         "common"))
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
            else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals(
                         "phone"))
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
            else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals(
                         "email"))
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
            else
                LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_OtherUser;

            // A tourist result without deviceId keeps the device id stored for the same user,
            // because invokeSdkUserLogin later needs UserRandomDeviceId for quick login. Example:
            // the DB holds the user with id D and the result has no deviceId, so
            // UserRandomDeviceId becomes D.
            if (LTBaseDataCollector.GetInstance().UserInfo.UserType == LTUserInfo.USER_TYPE_Tourist &&
                !JsonLoginResult.Keys.Contains("deviceId"))
            {
                var preinfo =
                    LTUserInfoDatabase.getUserInfo_id(LTBaseDataCollector.GetInstance().UserInfo.UserID);
                if (preinfo != null)
                    LTBaseDataCollector.GetInstance().UserInfo.UserRandomDeviceId =
                        preinfo.UserRandomDeviceId;
            }

            LTBaseSdkLog.Log(
                " invokeSdkLoginFinished  = " + LTBaseDataCollector.GetInstance().UserInfo.ToString()
            );


            LTBaseSdkLog.Log(" LTAccountLoginWebview  close_LoginWeb ");

            // The page is answered before CloseWebview destroys the object, and Success runs last
            // so the game hears of the login after the view is gone.
            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();

            CloseWebview();
            Success(UserToken, TempLoginData);
        });

        // Returns the device id used for quick login. A cached id is sent at once as {"deviceId":
        // id}, unencoded. When none is cached, a network request creates one and
        // CreateRandomDeviceIdCallBack answers in the same unencoded shape.
        browser.RegisterFunction("invokeSdkGetFastLoginDeviceId", args =>
        {
            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.Log("invokeSdkGetFastLoginDeviceId");
            var deviceId = LTBaseAccountNetLoginQuick.GetUserRandomDeviceId();
            LTBaseSdkLog.Log("invokeSdkGetFastLoginDeviceId DeviceId : " + deviceId);
            if (OBRARAUtils.isEmpty(deviceId))
            {
                new LTBaseAccountNetCreateRandomDeviceId(
                    new CreateRandomDeviceIdCallBack(browser, callback)
                ).CreateRandomDeviceId();
            }
            else
            {
                var json = new JsonData();
                try
                {
                    json["deviceId"] = deviceId;
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                browser.CallFunction("pcCallback", callback, json.ToJson()).Done();
            }
        });

        // Lists the users stored on the device in the page's user shape through JSpraseToBaseInfo.
        // The array type is set before adding, so an empty list is sent as [] rather than null.
        browser.RegisterFunction("invokeSdkGetLoginedUsers", args =>
        {
            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.LogWarning("invokeSdkGetLoginedUsers");
            LTBaseSdkLog.LogWarning("invokeSdkGetLoginedUsers id == " + callback);
            var listinfo = LTUserInfoDatabase.getUserInfoList(false, false);

            var jsons = new JsonData();
            jsons.SetJsonType(JsonType.Array);
            foreach (var userinfo in listinfo) jsons.Add(JSpraseToBaseInfo(userinfo));
            LTBaseSdkLog.Log("invokeSdkGetLoginedUsers = " + jsons.ToJson());

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(jsons.ToJson())
            ).Done();
        });


        // Deletes a stored user by userId. Empty data gets an immediate unencoded "true". A parse
        // failure is logged and still gets the encoded "true", so the reply does not show whether
        // anything was deleted.
        browser.RegisterFunction("invokeSdkDelUser", args =>
        {
            LTBaseSdkLog.Log("invokeSdkDelUser");

            var callback = args[0]["id"].AsJSON;
            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
            LTBaseSdkLog.Log(" invokeSdkDelUser  arg0=   " + data);

            if (OBRARAUtils.isEmpty(data))
            {
                browser.CallFunction("pcCallback", callback,
                    "true").Done();
                return;
            }

            try
            {
                var json = JsonMapper.ToObject(data);
                LTBaseSdkLog.Log(" userData =   " + json["userId"]);

                LTUserInfoDatabase.deleteforid((string) json["userId"]);
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(" invokeSdkDelUser  e =   " + e.Message);
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Updates the nickname only when userId matches the current user, then saves. Stored
        // records of other users are left alone, and the page gets "true" either way.
        browser.RegisterFunction("invokeSdkUserModifyNickNameNotify",
            args =>
            {
                LTBaseSdkLog.Log("invokeSdkUserModifyNickNameNotify");

                var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

                try
                {
                    var jsonUserData = JsonMapper.ToObject(data);
                    if (LTBaseDataCollector.GetInstance().UserInfo.UserID != null &&
                        LTBaseDataCollector.GetInstance().UserInfo.UserID.Equals((string) jsonUserData["userId"]))
                    {
                        LTBaseDataCollector.GetInstance().UserInfo.UserNick = (string) jsonUserData["nickName"];
                        LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
                    }
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                LTBaseSdkLog.Log(" invokeSdkUserModifyNickNameNotify end  onCallBack");

                var callback = args[0]["id"].AsJSON;
                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
            }
        );

        // Stores a changed password for the current user only, matched by userId, and saves. Other
        // users' stored records are not touched.
        browser.RegisterFunction("invokeSdkUserModifyPasswordNotify",
            args =>
            {
                LTBaseSdkLog.Log("invokeSdkUserModifyPasswordNotify");
                var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

                try
                {
                    var jsonUserData = JsonMapper.ToObject(data);
                    if (LTBaseDataCollector.GetInstance().UserInfo.UserID != null &&
                        LTBaseDataCollector.GetInstance().UserInfo.UserID.Equals((string) jsonUserData["userId"]))
                    {
                        LTBaseDataCollector.GetInstance().UserInfo.UserPwd = (string) jsonUserData["password"];
                        LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
                    }
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                var callback = args[0]["id"].AsJSON;
                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
            }
        );

        // Overwrites both bound phone and bound email of the current user from bindPhone and
        // bindEmail, then saves. Both values are replaced together, so the page must send the one
        // it keeps as well.
        browser.RegisterFunction("invokeSdkUserBindNotify",
            args =>
            {
                LTBaseSdkLog.Log("invokeSdkUserBindNotify");
                var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
                LTBaseSdkLog.Log(" invokeSdkUserBindNotify  start ");
                try
                {
                    var jsonUserData = JsonMapper.ToObject(data);
                    if (LTBaseDataCollector.GetInstance().UserInfo.UserID != null &&
                        LTBaseDataCollector.GetInstance().UserInfo.UserID.Equals((string) jsonUserData["userId"]))
                    {
                        LTBaseDataCollector.GetInstance().UserInfo.UserPhone =
                            (string) jsonUserData["bindPhone"];
                        LTBaseDataCollector.GetInstance().UserInfo.UserEmail =
                            (string) jsonUserData["bindEmail"];
                        LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
                    }
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                var callback = args[0]["id"].AsJSON;
                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
            }
        );

        // Applies an account upgrade from the page. When userId is the current user, UserInfo is
        // updated; otherwise the stored record with that id is, if it exists. Only present keys
        // are copied, a password is copied only when non-empty, and bindChannelIds is replaced by
        // the payload value or by a fresh JsonData when absent or empty. Either way the user
        // becomes Member and is saved. Only the stored-record branch also calls
        // setUserOtherLoginType.
        browser.RegisterFunction("invokeSdkUserUpgradeNotify",
            args =>
            {
                LTBaseSdkLog.Log("invokeSdkUserUpgradeNotify");
                var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
                LTBaseSdkLog.Log(" invokeSdkUserUpgradeNotify  start ,uid = " +
                                 LTBaseDataCollector.GetInstance().UserInfo.UserID);
                try
                {
                    var jsonUserData = JsonMapper.ToObject(data);
                    LTBaseSdkLog.Log(" invokeSdkUserUpgradeNotify  ,uid = " + jsonUserData["userId"]);
                    if (LTBaseDataCollector.GetInstance().UserInfo.UserID != null &&
                        LTBaseDataCollector.GetInstance().UserInfo.UserID.Equals((string) jsonUserData["userId"]))
                    {
                        if (jsonUserData.Keys.Contains("userName"))
                            LTBaseDataCollector.GetInstance().UserInfo.UserName = (string) jsonUserData["userName"];
                        if (jsonUserData.Keys.Contains("password") &&
                            !OBRARAUtils.isEmpty((string) jsonUserData["password"]))
                            LTBaseDataCollector.GetInstance().UserInfo.UserPwd = (string) jsonUserData["password"];
                        if (jsonUserData.Keys.Contains("loginType"))
                            LTBaseDataCollector.GetInstance().UserInfo.UserLoginType =
                                (string) jsonUserData["loginType"];
                        if (jsonUserData.Keys.Contains("originalUserType"))
                            LTBaseDataCollector.GetInstance().UserInfo.OriginalUserType =
                                (string) jsonUserData["originalUserType"];
                        if (jsonUserData.Keys.Contains("currentUserType"))
                            LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType =
                                (string) jsonUserData["currentUserType"];
                        if (jsonUserData.Keys.Contains("email"))
                            LTBaseDataCollector.GetInstance().UserInfo.UserEmail = (string) jsonUserData["email"];
                        if (jsonUserData.Keys.Contains("bindChannelIds"))
                        {
                            // The null-conditional handles a JSON null value, so both null and an
                            // empty text form count as no channels.
                            if (!string.IsNullOrEmpty(jsonUserData["bindChannelIds"]?.ToString()))
                            {
                                var UserBindPlatformID =
                                    jsonUserData["bindChannelIds"]; //已绑定的渠道
                                LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId = UserBindPlatformID;
                            }
                            else
                            {
                                LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId = new JsonData();
                            }
                        }
                        else
                        {
                            LTBaseDataCollector.GetInstance().UserInfo.UserBindPlatformId = new JsonData();
                        }

                        // Any upgrade notice makes the current user a Member, whatever the
                        // previous type.
                        LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
                        LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
                    }
                    else
                    {
                        var userid = (string) jsonUserData["userId"];
                        LTBaseSdkLog.Log(" invokeSdkUserUpgradeNotify  ,uid = " + userid);
                        if (userid != null)
                        {
                            var info = LTUserInfoDatabase.getUserInfo_id(userid);
                            if (info != null)
                            {
                                if (jsonUserData.Keys.Contains("userName"))
                                    info.UserName = (string) jsonUserData["userName"];
                                if (jsonUserData.Keys.Contains("password") &&
                                    !OBRARAUtils.isEmpty((string) jsonUserData["password"]))
                                    info.UserPwd = (string) jsonUserData["password"];
                                if (jsonUserData.Keys.Contains("loginType"))
                                    info.UserLoginType = (string) jsonUserData["loginType"];
                                if (jsonUserData.Keys.Contains("originalUserType"))
                                    info.OriginalUserType =
                                        (string) jsonUserData["originalUserType"];
                                if (jsonUserData.Keys.Contains("currentUserType"))
                                    info.CurrentUserType = (string) jsonUserData["currentUserType"];
                                if (jsonUserData.Keys.Contains("email"))
                                    info.UserEmail = (string) jsonUserData["email"];
                                if (jsonUserData.Keys.Contains("bindChannelIds"))
                                {
                                    if (!string.IsNullOrEmpty(jsonUserData["bindChannelIds"]?.ToString()))
                                    {
                                        var UserBindPlatformID =
                                            jsonUserData["bindChannelIds"]; //已绑定的渠道
                                        info.UserBindPlatformId =
                                            UserBindPlatformID;
                                    }
                                    else
                                    {
                                        info.UserBindPlatformId =
                                            new JsonData();
                                    }
                                }
                                else
                                {
                                    info.UserBindPlatformId = new JsonData();
                                }

                                info.setUserOtherLoginType();
                                info.UserType = LTUserInfo.USER_TYPE_Member;
                                LTUserInfoDatabase.save(info);
                            }
                        }
                    }
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                var callback = args[0]["id"].AsJSON;
                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
            }
        );

        // Logs a stored account back in by userId. Empty raw data, a missing userId or no stored
        // record each reply {"status":"1","data":""}. Otherwise three login objects are built,
        // each with a failure callback and a data-response callback bound to this request's id.
        // The stored account's type then picks which one starts: tourist quick login, member
        // password login, or access-token login.
        browser.RegisterFunction("invokeSdkUserLogin", args =>
        {
            LTBaseSdkLog.Log("invokeSdkUserLogin");
            var data = args[0]["data"].AsJSON;
            var data_tmp = OBRARAUtils.WebViewDataDeCode(data);
            string userId = null;
            var callBack = args[0]["id"].AsJSON;

            LTBaseSdkLog.Log($" invokeSdkUserLogin  arg0 =   {data_tmp}");

            // The raw encoded data is tested here, before decoding, so a payload that decodes to
            // empty text still goes on to parsing.
            if (OBRARAUtils.isEmpty(data))
            {
                var json = new JsonData();
                try
                {
                    json["status"] = "1";
                    json["data"] = "";
                    browser.CallFunction("pcCallback", callBack,
                        OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
                }
                catch (JsonException e)
                {
                }

                return;
            }

            LTBaseSdkLog.Log(" invokeSdkUserLogin  arg0 111=   ");
            try
            {
                var json = JsonMapper.ToObject(data_tmp);
                userId = (string) json["userId"];
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            LTBaseSdkLog.Log(" invokeSdkUserLogin  userid 111=   " + userId);

            if (OBRARAUtils.isEmpty(userId))
            {
                var json = new JsonData();
                try
                {
                    json["status"] = "1";
                    json["data"] = "";
                    browser.CallFunction("pcCallback", callBack,
                        OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }

                return;
            }

            LTBaseSdkLog.Log(" invokeSdkUserLogin  LTBaseAccount_Net_Login 111=   ");
            mAccount_Net_Login =
                new LTBaseAccountNetLogin(new AccountNetLoginCallBack(browser, callBack));
            mAccount_Net_Quick =
                new LTBaseAccountNetLoginQuick(
                    new AccountNetLoginQuickCallBack(browser, callBack)
                );
            mLTBaseLoginByAccessToken =
                new LTBaseLoginByAccessToken(new LoginByAccessTokenCallBack(browser, callBack));

            mAccount_Net_Quick.setLoginNetCallback(
                new AccountNetLoginQuickData_Response(browser, callBack)
            );
            mAccount_Net_Login.setLoginNetCallback(
                new AccountNetLoginData_Response(browser, callBack)
            );
            mLTBaseLoginByAccessToken.setLoginByAccessCallback(
                new LoginByAccessTokenData_Response(browser, callBack)
            );

            var mUserInfo = LTUserInfoDatabase.getUserInfo_id(userId);

            LTBaseSdkLog.Log(" invokeSdkUserLogin mUserInfo  =  " + mUserInfo);
            if (mUserInfo == null)
            {
                var json = new JsonData();
                try
                {
                    json["status"] = "1";
                    json["data"] = "";
                    browser.CallFunction("pcCallback", callBack,
                        OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
                }
                catch (JsonException e)
                {
                }

                return;
            }

            // Tourists log in with their stored random device id; members are sorted by login-type
            // prefix; all other user types use the stored access token.
            if (mUserInfo.UserType == LTUserInfo.USER_TYPE_Tourist)
            {
                //快速登录
                mAccount_Net_Quick.Login_Quick(mUserInfo.UserRandomDeviceId);
            }
            else if (mUserInfo.UserType == LTUserInfo.USER_TYPE_Member)
            {
                LTBaseSdkLog.Log("  mUserInfo = " + mUserInfo);
                LTBaseSdkLog.Log("  mUserInfo.getCurrentUserType() = " + mUserInfo.CurrentUserType + " logintype = " +
                                 mUserInfo.UserLoginType);
                // The order of prefix checks matters. phoneVerifyCodeLogin and
                // phoneVerifyCodeRegister also start with "phone", so they must be caught here
                // before the password branch. Example: phoneVerifyCodeLogin uses the access token,
                // plain phoneLogin uses UserPhone and UserPwd.
                if (mUserInfo.UserLoginType.StartsWith("accessToken") ||
                    mUserInfo.UserLoginType.StartsWith("thirdHidden") ||
                    mUserInfo.UserLoginType.StartsWith("phoneVerifyCodeLogin") ||
                    mUserInfo.UserLoginType.StartsWith("phoneVerifyCodeRegister") ||
                    mUserInfo.UserLoginType.StartsWith("QRLogin"))
                {
                    LTBaseSdkLog.Log("  LTBaseLoginByAccessToken mUserInfo thirdHidden getUserLoginToken LoginByAccessToken");
                    LTBaseSdkLog.Log(
                        $"  LTBaseLoginByAccessToken mUserInfo thirdHidden getUserLoginToken = {mUserInfo.UserLoginToken}");
                    mLTBaseLoginByAccessToken.LoginByAccessToken(mUserInfo.UserLoginToken);
                }
                else if (mUserInfo.UserLoginType.StartsWith("phone"))
                {
                    mAccount_Net_Login.Login(mUserInfo.UserPhone, mUserInfo.UserPwd, true);
                }
                else if (mUserInfo.UserLoginType.StartsWith("email"))
                {
                    mAccount_Net_Login.Login(mUserInfo.UserEmail, mUserInfo.UserPwd, true);
                }
                else
                {
                    // Any other member login type signs in with the user name and stored password.
                    mAccount_Net_Login.Login(mUserInfo.UserName, mUserInfo.UserPwd, true);
                }
            }
            else
            {
                LTBaseSdkLog.Log("  LTBaseLoginByAccessToken mUserInfo else getUserLoginToken LoginByAccessToken ");
                LTBaseSdkLog.Log($"  LTBaseLoginByAccessToken mUserInfo else getUserLoginToken = {mUserInfo.UserLoginToken}");
                mLTBaseLoginByAccessToken.LoginByAccessToken(mUserInfo.UserLoginToken);
            }
        });

        browser.RegisterFunction("invokeSdkUserUnBindNotify", invokeSdkUserUnBindNotify);

        // Stores a registration or login reported by the page. It fills UserInfo, sets the user
        // type by the same mapping as invokeSdkLoginFinished, sets the login flag for three listed
        // channels, and saves. It then sends a register statistic for a loginType ending in
        // Register, or a login statistic for one ending in Login or accessToken. Example:
        // phoneVerifyCodeRegister sends the register statistic. A parse failure skips all of this,
        // but the page still gets "true".
        browser.RegisterFunction("invokeSdkRegisterNotify", args =>
        {
            LTBaseSdkLog.Log("invokeSdkRegisterNotify");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
            LTBaseSdkLog.Log(" invokeSdkRegisterNotify  arg0");
            try
            {
                var JsonLoginResult = JsonMapper.ToObject(data);
                // This declares a local, so the Logintype field set by invokeSdkLoginFinished is
                // left unchanged.
                var Logintype = (string) JsonLoginResult["loginType"];
                LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Web(JsonLoginResult);

                if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("speedy"))
                    LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Tourist;
                else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals(
                             "common"))
                    LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
                else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals(
                             "phone"))
                    LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
                else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals(
                             "email"))
                    LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_Member;
                else
                    LTBaseDataCollector.GetInstance().UserInfo.UserType = LTUserInfo.USER_TYPE_OtherUser;

                var channelID = LTBaseDataCollector.GetInstance().getSDKChannelsID();
                if (!OBRARAUtils.isEmpty(channelID))
                {
                    if (channelID.Equals("10521") || channelID.Equals("10522") || channelID.Equals("10523"))
                    {
                        //华为快游戏 点击强制绑定 关闭后悬浮球不能打开 快速注册登录后就开启
                        LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 1;
                    }
                }

                LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
                
                if (Logintype.EndsWith("Register"))
                {
                    LTStatisticsEntry.GetInstance().sendAccountRegister();
                }
                else if (Logintype.EndsWith("Login") || Logintype.EndsWith("accessToken"))
                {
                    LTStatisticsEntry.GetInstance().sendAccountLogin();
                }
                
            }
            catch (JsonException e)
            {
            }

            var callback = args[0]["id"].AsJSON;
            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Only logs; the page gets no reply.
        browser.RegisterFunction("invokeSdkUnreadMessageStatus", args =>
        {
            LTBaseSdkLog.Log("invokeSdkUnreadMessageStatus");
        });

        browser.RegisterFunction("invokeSdkThirdLogin", invokeSdkThirdLogin);

        browser.RegisterFunction("invokeSdkBindThirdUser", invokeSdkBindThirdUser);

        // Hides the collector's loading view and closes this one. No reply is sent, since the
        // browser is being destroyed.
        browser.RegisterFunction("invokeSdkCloseWebiew", args =>
        {
            LTBaseSdkLog.Log("invokeSdkCloseWebiew");
            LTBaseDataCollector.GetInstance().hideloading();
            CloseWebview();
        });

        // Encrypts the raw data (not decoded) after trimming quotes. Empty input gets an unencoded
        // empty string; otherwise the ciphertext is sent encoded.
        browser.RegisterFunction("invokeSdkEncryptData", args =>
        {
            LTBaseSdkLog.Log("invokeSdkEncryptData");
            var callback = args[0]["id"].AsJSON;
            var data = args[0]["data"].AsJSON.Trim('"');
            LTBaseSdkLog.LogWarning("id  ====  " + callback);
            if (OBRARAUtils.isEmpty(data))
            {
                browser.CallFunction("pcCallback", callback, "").Done();
                return;
            }

            var key = LTBaseSdkDes.LTBASE_Encrypt(data);

            LTBaseSdkLog.Log("key  ===  " + key);
            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(key)).Done();
        });

        // Decrypts the raw quote-trimmed data. Empty input is not passed to the decrypter and gets
        // an encoded empty string.
        browser.RegisterFunction("invokeSdkDecodeData", args =>
        {
            LTBaseSdkLog.Log("invokeSdkDecodeData");

            var callback = args[0]["id"].AsJSON;
            var data = args[0]["data"].AsJSON.Trim('"');

            var key = "";

            if (!OBRARAUtils.isEmpty(data))
                key = LTBaseSdkDes.LTBASE_Decrypt(data);

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(key)).Done();
        });

        // Only logs the message as a warning and acknowledges. No toast is shown on screen here.
        browser.RegisterFunction("invokeSdkNativeToast", args =>
        {
            LTBaseSdkLog.Log("invokeSdkNativeToast");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.LogWarning(data);
            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Opens the decoded, quote-trimmed address with Application.OpenURL. Unlike
        // showSpecifyWebview, no SDK-page check is made.
        browser.RegisterFunction("invokeSdkOpenBrowser", args =>
        {
            LTBaseSdkLog.Log("invokeSdkOpenBrowser");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON).Trim('"');
            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.Log("invokeSdkOpenBrowser url = " + data);


            Application.OpenURL(data);

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Copies non-empty decoded text to the system clipboard and replies "true". Empty text
        // replies "false" and leaves the clipboard alone.
        browser.RegisterFunction("invokeSdkClipboardCopy", args =>
        {
            LTBaseSdkLog.Log("invokeSdkClipboardCopy");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON).Trim('"');
            var callback = args[0]["id"].AsJSON;
            if (!OBRARAUtils.isEmpty(data))
            {
                GUIUtility.systemCopyBuffer = data;
                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("true")).Done();
            }
            else
            {
                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode("false")).Done();
            }
        });

        // Fills the page's own object with update info (type, version, versionCode, description,
        // fileSize, updateUrl, product name), overwriting keys of the same name, and sends it
        // back.
        browser.RegisterFunction("invokeSdkGameUpdateInfo", args =>
        {
            LTBaseSdkLog.Log("invokeSdkGameUpdateInfo");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

            var callback = args[0]["id"].AsJSON;

            JsonData jsonData = null;
            try
            {
                jsonData = JsonMapper.ToObject(data);
                jsonData["updateType"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getUpdateType();
                jsonData["version"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getNewVersionName();
                jsonData["versionCode"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getNewVersionCode();
                jsonData["description"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getHtmlData();
                jsonData["fileSize"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getFileSize();
                jsonData["updateUrl"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getUpdateUrl();
                jsonData["name"] = Application.productName;
            }
            catch (JsonException e)
            {
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(jsonData.ToJson())
            ).Done();
        });

        // When the page sets prompt false, the version is stored under lt_not_toast_version. A
        // true prompt leaves the stored value as it was.
        browser.RegisterFunction("invokeSdkSetUpdatePrompt", args =>
        {
            LTBaseSdkLog.Log("invokeSdkSetUpdatePrompt");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

            var callback = args[0]["id"].AsJSON;

            LTBaseSdkLog.Log(" LTJsWebviewBase invokeSdkSetUpdatePrompt arg0 = " + data);
            try
            {
                var jsondata = JsonMapper.ToObject(data);
                var version = (string) jsondata["version"];
                var prompt = (bool) jsondata["prompt"];
                LTBaseSdkLog.Log(" LTJsWebviewBase invokeSdkSetUpdatePrompt prompt = " + prompt);
                if (!prompt) OBRARAUtils.SetString("lt_not_toast_version", version);
            }
            catch (JsonException e)
            {
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Only logs; no reply is sent and no cache is cleared here.
        browser.RegisterFunction("invokeSdkClearAppcache", args => { LTBaseSdkLog.Log("invokeSdkClearAppcache"); });

        // Returns the activation code and token id held in InitDataInfo, as set by
        // invokeSdkActivateNotify.
        browser.RegisterFunction("invokeSdkGetActivateInfo", args =>
        {
            LTBaseSdkLog.Log("invokeSdkGetActivateInfo");

            var callback = args[0]["id"].AsJSON;

            var json = new JsonData();
            try
            {
                json["activateCode"] = LTBaseDataCollector.GetInstance().InitDataInfo.ActivateCode;
                json["activateTokenId"] = LTBaseDataCollector.GetInstance().InitDataInfo.ActivateTokenId;
            }
            catch (JsonException e)
            {
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
        });

        // Returns the current user in the page's user shape built by JSpraseToBaseInfo, encoded.
        browser.RegisterFunction("invokeSdkGetCurrentUser", args =>
        {
            LTBaseSdkLog.Log("invokeSdkGetCurrentUser");
            var callback = args[0]["id"].AsJSON;

            var userinfo = JSpraseToBaseInfo(LTBaseDataCollector.GetInstance().UserInfo);
            var data = userinfo.ToJson();
            LTBaseSdkLog.Log("invokeSdkGetCurrentUser  userinfo = " + data);
            browser.CallFunction("pcCallback", callback, OBRARAUtils.WebViewDataEnCode(data)).Done();
        });

        // Copies identity status, id number and real name to UserInfo when userId matches the
        // current user. Unlike the other notify handlers, nothing is saved to the user database
        // here.
        browser.RegisterFunction("invokeSdkIdentityAuthBindNotify", args =>
        {
            LTBaseSdkLog.Log("invokeSdkIdentityAuthBindNotify");
            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

            var callback = args[0]["id"].AsJSON;

            try
            {
                var json = JsonMapper.ToObject(data);

                if (((string) json["userId"]).Equals(LTBaseDataCollector.GetInstance().UserInfo.UserID))
                {
                    LTBaseDataCollector.GetInstance().UserInfo.UserIdentity = (string) json["identityAuthStatus"];
                    LTBaseDataCollector.GetInstance().UserInfo.UserIdentityIdNum = (string) json["identityAuthIdNum"];
                    LTBaseDataCollector.GetInstance().UserInfo.UserIdentityRealName =
                        (string) json["identityAuthRealName"];
                }
            }
            catch (JsonException e)
            {
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Runs a new LTInitNetWork init. ReloadSessionIdCallBack answers with the new session id
        // only if the init succeeds.
        browser.RegisterFunction("invokeSdkReloadSessionId", args =>
        {
            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.Log("invokeSdkReloadSessionId");
            var mInitNet = new LTInitNetWork(new ReloadSessionIdCallBack(browser, callback));
            mInitNet.StartInit(LTInitNetWork.INIT_NET_INIT);
        });

        // Only acknowledges with "true".
        browser.RegisterFunction("invokeSdkDelUserByUserName", args =>
        {
            LTBaseSdkLog.Log("invokeSdkDelUserByUserName");

            var callback = args[0]["id"].AsJSON;

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Reports page crashes. Unlike most handlers, data is parsed raw without
        // WebViewDataDeCode. A status of "false" sends event 11003 with the current URL and the
        // page's error type and info. Other statuses only get the reply.
        browser.RegisterFunction("invokeSdkPageLoadNotify", args =>
        {
            LTBaseSdkLog.Log("invokeSdkPageLoadNotify");
            var data = args.AsJSON;

            var callback = args[0]["id"].AsJSON;
            var jsonData = args[0]["data"].AsJSON;

            try
            {
                var json = JsonMapper.ToObject(jsonData);
                var status = (string) json["status"];
                var errorType = (string) json["errorType"];
                var errorInfo = (string) json["errorInfo"];


                if (status.Equals("false"))
                {
                    //发送错误上报
                    var gameinfo = new Dictionary<string, object>();
                    gameinfo["pageUrl"] = browser != null ? browser.Url : "";
                    gameinfo["waitTime"] = "";
                    gameinfo["errorType"] = errorType;
                    gameinfo["errorInfo"] = errorInfo;
                    LTBaseSDK.GetInstance().LTBaseSDKSendGameInfoLog("11003", "sdk-crash-page", gameinfo);
                }
            }
            catch (JsonException e)
            {
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Starts logout and account switch through LTAccountEntry. Neither handler replies to the
        // page.
        browser.RegisterFunction("invokeSdkLogOut", args =>
        {
            LTAccountEntry.GetInstance().LTAccountLogout();
            LTBaseSdkLog.Log("invokeSdkLogOut");
        });

        browser.RegisterFunction("invokeSdkSwitchAccount", args =>
        {
            LTAccountEntry.GetInstance().LTAccountSwitchAccount();
            LTBaseSdkLog.Log("invokeSdkSwitchAccount");
        });

        // Reads the stored privacy agreement. Status and version are plain strings; privacyData is
        // parsed from the stored JSON text. If that text fails to parse, the exception is logged
        // and the reply still carries version and status, just without privacyData.
        browser.RegisterFunction("invokeSdkPrivacySettingGet", args =>
        {
            LTBaseSdkLog.Log("invokeSdkPrivacySettingGet");
            var callback = args[0]["id"].AsJSON;
            var json = new JsonData();
            try
            {
                var status = "";
                var version = "";
                var data = "";
                status = OBRARAUtils.GetString("sp_agreement_status_Key", status);
                version = OBRARAUtils.GetString("sp_agreement_version_Key", version);

                data = OBRARAUtils.GetString("sp_agreement_data_Key", data);
                json["privacyVersion"] = version;
                json["privacyStatus"] = status;
                json["privacyData"] = JsonMapper.ToObject(
                    data
                );
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(" JSONException e: " + e.Message);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(" Exception e: " + e.Message);
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(json.ToJson())).Done();
        });

        // Stores the two marketing consent choices, each defaulting to "0" when its key is
        // missing. It then passes the whole object to callbackUbiGDPR and AgreementListener. The
        // page gets "true" even when parsing fails.
        browser.RegisterFunction("invokeSdkUbiPrivacySettingSet", args =>
        {
            LTBaseSdkLog.Log("invokeSdkUbiPrivacySettingSet");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.Log($" invokeSdkUbiPrivacySettingSet  start arg0 ：{data}");
            var personalizedDiscounts = "0";
            var marketingPurposes = "0";
            try
            {
                var jsonData = JsonMapper.ToObject(data);
                if (jsonData.Keys.Contains("personalizedDiscounts"))
                    personalizedDiscounts = jsonData["personalizedDiscounts"].ToString();
                if (jsonData.Keys.Contains("marketingPurposes")) marketingPurposes = jsonData["marketingPurposes"].ToString();

                OBRARAUtils.SetString("ltbase_sp_personalizedDiscounts_Key", personalizedDiscounts);
                OBRARAUtils.SetString("ltbase_sp_marketingPurposes_Key", marketingPurposes);
                LTBaseDataCollector.GetInstance().callbackUbiGDPR(jsonData);
                LTBaseUnionCallBack.AgreementListener(false, true, jsonData);
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(" JSONException e: " + e.Message);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(" Exception e: " + e.Message);
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Returns the two stored consent values, defaulting to "0". Any exception replies with an
        // unencoded empty string instead.
        browser.RegisterFunction("invokeSdkUbiPrivacySettingGet", args =>
        {
            LTBaseSdkLog.Log(" invokeSdkUbiPrivacySettingGet  start ");

            var callback = args[0]["id"].AsJSON;
            try
            {
                var personalizedDiscounts = "0";
                var marketingPurposes = "0";
                var jsonObject = new JsonData();
                personalizedDiscounts = OBRARAUtils.GetString("ltbase_sp_personalizedDiscounts_Key", "0");
                marketingPurposes = OBRARAUtils.GetString("ltbase_sp_marketingPurposes_Key", "0");
                jsonObject["personalizedDiscounts"] = personalizedDiscounts;
                jsonObject["marketingPurposes"] = marketingPurposes;


                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode(jsonObject.ToJson())).Done();
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(" JSONException e: " + e.Message);
                browser.CallFunction("pcCallback", callback,
                    "").Done();
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(" Exception e: " + e.Message);
                browser.CallFunction("pcCallback", callback,
                    "").Done();
            }
        });

        // Builds one object with notice, game update, exit prompt, activation and privacy sections
        // for the page's start-up prompts. hasPromp and privacyStatus are "1" or "0" from their
        // checks. Any exception replies with an unencoded empty string.
        browser.RegisterFunction("invokeSdkGetPromptInfo", args =>
        {
            LTBaseSdkLog.Log(" invokeSdkGetPromptInfo  start ");

            var callback = args[0]["id"].AsJSON;
            try
            {
                var jsonObject = new JsonData();
                var noticeInfoJson = new JsonData();
                noticeInfoJson["switch"] = LTBaseDataCollector.GetInstance().InitDataInfo.NoticeSwitch + "";
                noticeInfoJson["content"] = LTBaseDataCollector.GetInstance().InitDataInfo.NoticeContent;


                //游戏更新
                var gameUpdate = new JsonData();
                gameUpdate["updateType"] =
                    Convert.ToString(LTBaseDataCollector.GetInstance().getUpdateInfo().getUpdateType());
                gameUpdate["version"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getNewVersionName();
                gameUpdate["versionCode"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getNewVersionCode();
                gameUpdate["description"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getHtmlData();
                gameUpdate["fileSize"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getFileSize();
                gameUpdate["updateUrl"] = LTBaseDataCollector.GetInstance().getUpdateInfo().getUpdateUrl();

                //退出提示
                var promptInfo = new JsonData();
                promptInfo["message"] = LTBaseDataCollector.GetInstance().InitDataInfo.TipExitGameText;
                promptInfo["type"] = "0";
                promptInfo["hasPromp"] = LTBaseDataCollector.GetInstance().InitDataInfo.isTipExitGame() ? "1" : "0";


                //激活码参数
                var activateCodeJson = new JsonData();
                activateCodeJson["switch"] =
                    Convert.ToString(LTBaseDataCollector.GetInstance().InitDataInfo.ActivateCodeSwitch);
                activateCodeJson["openActivateWin"] =
                    Convert.ToString(LTBaseDataCollector.GetInstance().InitDataInfo.OpenActivateWin);
                //隐私政策读取
                var privacyInfoJson = new JsonData();
                privacyInfoJson["privacyStatus"] =
                    LTBaseDataCollector.GetInstance().isOpenAgreement() == true ? "1" : "0";
                privacyInfoJson["privacyVersion"] = LTBaseDataCollector.GetInstance().InitDataInfo.AgreementVersion;

                jsonObject["noticeInfo"] = noticeInfoJson;
                jsonObject["gameUpdateInfo"] = gameUpdate;
                jsonObject["promptInfo"] = promptInfo;
                jsonObject["activateCode"] = activateCodeJson;
                jsonObject["privacyInfo"] = privacyInfoJson;


                LTBaseSdkLog.Log("  promptInfo.toString()  = " + jsonObject.ToJson());
                browser.CallFunction("pcCallback", callback,
                    OBRARAUtils.WebViewDataEnCode(jsonObject.ToJson())).Done();
            }
            catch (Exception e)
            {
                browser.CallFunction("pcCallback", callback,
                    "").Done();
            }
        });

        // Handles acceptance of the privacy agreement. Status "1" stores version, status and
        // privacyData, runs the GDPR callback only when privacyLocale ends in "12", notifies
        // AgreementListener, and runs the agreement action from showWebView. Any other status,
        // including a parse failure that leaves it empty, clears only the stored version.
        browser.RegisterFunction("invokeSdkPrivacySettingSet", args =>
        {
            LTBaseSdkLog.Log("invokeSdkPrivacySettingSet");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.Log("invokeSdkPrivacySettingSet data = " + data);
            var version = "";
            var status = "";
            var localeId = "";
            JsonData jsonData = null;
            JsonData jsonData_data = null;
            try
            {
                jsonData = JsonMapper.ToObject(data);
                version = (string) jsonData["privacyVersion"];
                status = (string) jsonData["privacyStatus"];
                if (jsonData.Keys.Contains("privacyLocale"))
                    localeId = (string) jsonData["privacyLocale"];
                if (jsonData.Keys.Contains("privacyData"))
                    jsonData_data = jsonData["privacyData"];
                else
                    jsonData_data = new JsonData();
            }
            catch (JsonException e)
            {
            }

            if (status.Equals("1"))
            {
                OBRARAUtils.SetString("sp_agreement_version_Key", version);
                OBRARAUtils.SetString("sp_agreement_status_Key", status);
                OBRARAUtils.SetString("sp_agreement_data_Key", jsonData_data.ToJson());


                if (localeId.EndsWith("12"))
                {
                    LTBaseDataCollector.GetInstance().callbackUbiGDPR(jsonData_data);
                }

                LTBaseUnionCallBack.AgreementListener(false, true, jsonData_data);


                if (this.mOnClickListener_Agreement != null)
                {
                    this.mOnClickListener_Agreement();
                }
            }
            else
            {
                OBRARAUtils.SetString("sp_agreement_version_Key", "");
            }


            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Sends the acceptPrivacyPolicy analytics event only when status is "1". The data field is
        // read but does not change the outcome.
        browser.RegisterFunction("invokeSdkPrivacySetNotify", args =>
        {
            LTBaseSdkLog.Log("invokeSdkPrivacySetNotify");
            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.Log("invokeSdkPrivacySetNotify data = " + data);
            string status = null;
            try
            {
                var jsonData = JsonMapper.ToObject(data);
                status = (string) jsonData["status"];
                var jsonObject_data = jsonData["data"];
            }
            catch (JsonException e)
            {
            }

            if (!OBRARAUtils.isEmpty(status) && status.Equals("1"))
            {
                //发送统计
                var gameinfo = new Dictionary<string, object>();
                LTBaseSDK.GetInstance().LTBaseSDKSendAnalyticsInfoLog("acceptPrivacyPolicy", gameinfo);
            }


            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Returns whether the current user has paid before, as UserIsPayedUser, or "0" when there
        // is no current user.
        browser.RegisterFunction("invokeSdkUserBillingStatus", args =>
        {
            LTBaseSdkLog.Log("invokeSdkUserBillingStatus");

            var callback = args[0]["id"].AsJSON;
            var jsonObject = new JsonData();
            try
            {
                //                3.6.21增加第01次付费标识
                if (LTBaseDataCollector.GetInstance().UserInfo != null)
                    jsonObject["status"] = LTBaseDataCollector.GetInstance().UserInfo.UserIsPayedUser;
                else
                    jsonObject["status"] = "0";
            }
            catch (JsonException e)
            {
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(jsonObject.ToJson())).Done();
        });

        browser.RegisterFunction("invokeSdkUbiDnaId", args =>
        {
            LTBaseSdkLog.Log("invokeSdkUbiDnaId");

            var callback = args[0]["id"].AsJSON;
            var jsonObject = new JsonData();
            try
            {
                jsonObject["dnaId"] = LTBaseDataCollector.GetInstance().UbiDnaId;
            }
            catch (JsonException e)
            {
            }


            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode(jsonObject.ToJson())).Done();
        });

        // Stores the activation code and token, turns off the activation window and the login
        // limit, then releases any login held for activation. When the static ISPromptPostFlow is
        // CallBack_Type_SwitchLogin or CallBack_Type_Login, it is reset to 0 and the matching
        // success callback fires once with the stored session id and RenturnLoginUserInfo.
        browser.RegisterFunction("invokeSdkActivateNotify", args =>
        {
            LTBaseSdkLog.Log("invokeSdkActivateNotify");

            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);

            var callback = args[0]["id"].AsJSON;
            LTBaseSdkLog.Log(" invokeSdkActivateNotify data = " + data);
            try
            {
                var jsonObject = JsonMapper.ToObject(data);
                LTBaseDataCollector.GetInstance().InitDataInfo.ActivateCode =
                    OBRARAUtils.getJsonString(jsonObject, "activateCode");
                LTBaseDataCollector.GetInstance().InitDataInfo.ActivateTokenId =
                    OBRARAUtils.getJsonString(jsonObject, "activateTokenId");
                LTBaseDataCollector.GetInstance().InitDataInfo.OpenActivateWin = 0;
                LTBaseDataCollector.GetInstance().UserInfo.UserLoginIsLimit = 0;

                if (ISPromptPostFlow == CallBack_Type_SwitchLogin)
                {
                    ISPromptPostFlow = 0;
                    LTBaseUnionCallBack.SwitchingLoginSuccess(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId,
                        LTBaseDataCollector.GetInstance().RenturnLoginUserInfo);
                }
                else if (ISPromptPostFlow == CallBack_Type_Login)
                {
                    ISPromptPostFlow = 0;
                    LTBaseUnionCallBack.LoginSuccess(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId,
                        LTBaseDataCollector.GetInstance().RenturnLoginUserInfo);
                }
            }
            catch (JsonException e)
            {
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        // Reports the result of a PC payment. Decoded "1" calls PaymentFail(103); anything else
        // calls PaymentOrderSuccess, as in the inline note. Both hide the collector's loading
        // view, and the page gets no pcCallback reply.
        browser.RegisterFunction("invokeSdkPCPayStatus", args =>
        {
            LTBaseSdkLog.Log("invokeSdkPCPayStatus");
//            {
//                "id": "155234321",
//                "data": "0"  0未支付，1支付失败，其他表示支付成功， else 支付成功
//            }
            var callbackId = args[0]["id"].AsJSON;
            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON).Trim('"');
            LTBaseSdkLog.Log($"invokeSdkPCPayStatus  data = {data}");

            if ("1".Equals(data))
            {
                LTBaseDataCollector.GetInstance().hideloading();
                LTBaseUnionCallBack.PaymentFail(103, "", "");
            }
            else
            {
                LTBaseDataCollector.GetInstance().hideloading();
                LTBaseUnionCallBack.PaymentOrderSuccess();
            }
        });

        browser.RegisterFunction("invokeSdkCallOtherLoginAuthorize", invokeSdkCallOtherLoginAuthorize);

        // Sends a game statistics event. The event id comes from "event", the name from "eventKey"
        // (or the literal eventKey when absent), and "data" is converted to a map. A parse failure
        // logs the stack trace, and the page still gets "true".
        browser.RegisterFunction("invokeSdkReportEvent", args =>
        {
            LTBaseSdkLog.Log("invokeSdkReportEvent");
            var callback = args[0]["id"].AsJSON;
            var data = OBRARAUtils.WebViewDataDeCode(args[0]["data"].AsJSON);
            LTBaseSdkLog.Log($"invokeSdkReportEvent  data = {data}");
            try
            {
            var jsonData = JsonMapper.ToObject(data);
            var eventName = "eventKey";
            if (jsonData.Keys.Contains("eventKey"))
                eventName = (string) jsonData["eventKey"];
            
            var eventId = (string) jsonData["event"];
                
            var dicEventInfo = OBRARAUtils.JsonObjectToHashMap(jsonData["data"]);

            LTStatisticsEntry.GetInstance().sendGameInfoLog(eventId,  eventName,dicEventInfo);
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log($"invokeSdkReportEvent  JsonException  = {e.StackTrace}");
            }

            browser.CallFunction("pcCallback", callback,
                OBRARAUtils.WebViewDataEnCode("true")).Done();
        });

        browser.RegisterFunction("invokeSdkGetConfigMessage", invokeSdkGetConfigMessage);
    }

    /// <summary>
    /// Sends a login failure to the game, routed to SwitchingLoginFail or LoginFail by isSwittch.
    /// </summary>
    public void Fail(int code, string msg)
    {
        LTBaseSdkLog.Log(" Fail  start ");

        if (isSwittch)
            LTBaseUnionCallBack.SwitchingLoginFail(code, msg);
        else
            LTBaseUnionCallBack.LoginFail(code, msg);
    }

    /// <summary>
    /// Lets the owner mark this view as a switch-account view before showing it, so Fail and
    /// Success use the switching callbacks.
    /// </summary>
    public void SetisSwittch(bool Swittch)
    {
        isSwittch = Swittch;
    }

    /// <summary>
    /// Finishes a successful login. UserLoginFlag is 0 when the collector reports other-login auth,
    /// 1 for thirdHidden users, otherwise 0. It then updates the other-login type, saves UserInfo,
    /// and removes "password" from userinfo before serializing it for the game. The removal only
    /// changes the passed JsonData, after the save. isSwittch picks SwitchingLoginSuccess or
    /// LoginSuccess, both with the current session id.
    /// </summary>
    public void Success(string token, JsonData userinfo)
    {
        LTBaseSdkLog.Log(" Success  start ");
        if (LTBaseDataCollector.GetInstance().getOtherLoginisAuth())
        {
            LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 0;
        }
        else if (LTBaseDataCollector.GetInstance().UserInfo.CurrentUserType.Equals("thirdHidden"))
        {
            LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 1;
        }
        else
        {
            LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 0;
        }

        LTBaseDataCollector.GetInstance().UserInfo.setUserOtherLoginType();
        LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
        ((IDictionary) userinfo).Remove("password");
        LTBaseSdkLog.Log("invokeSdkLoginFinished 展示顶部欢迎条 LTBaseDataCollector.isRalroRoOfficial：" +
                         LTBaseDataCollector.isRalroRoOfficial + " isRalroRoOfficialLogin:" +
                         LTBaseDataCollector.GetInstance().IsRalroRoOfficialLogin);
        if (LTBaseDataCollector.isRalroRoOfficial || LTBaseDataCollector.GetInstance().IsRalroRoOfficialLogin)
        {
            LTBaseSdkLog.Log("invokeSdkLoginFinished 展示顶部欢迎条 ");
            var userType = LTBaseDataCollector.GetInstance().UserInfo.UserType;
        }

        if (isSwittch)
            LTBaseUnionCallBack.SwitchingLoginSuccess(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId,
                userinfo.ToJson());
        else
            LTBaseUnionCallBack.LoginSuccess(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId,
                userinfo.ToJson());
    }

    private void GoBack()
    {
        browser.GoBack();
    }

    private void GoForward()
    {
        browser.GoForward();
    }

    /// <summary>
    /// Closes this view in a fixed order: notice listener, owner callback, navigation-bar action,
    /// re-enabling input on a covered outer webview, hiding the spinner, and destroying the object
    /// last so the earlier steps can still use it.
    /// </summary>
    public void CloseWebview()
    {
        LTBaseSdkLog.Log("LTBaseSDKLog invokeSdkCloseWebiewinvokeSdkCloseWebiew NoticestartType = " + NoticestartType);
        if (mSDKNoticeListener != null)
        {
            mSDKNoticeListener.NoticeClose(NoticestartType, null);
        }

        if (mClose_callback != null)
        {
            mClose_callback.Close_Webview();
        }

        if (this.navigationBarCloseAction != null)
        {
            this.navigationBarCloseAction();
        }

        // If this view was opened over another one by showSpecifyWebview, this gives mouse input
        // back to the outer view and clears OutsideWebview.
        OpenOutsideWebviewObjClick(LTBaseDataCollector.GetInstance().OutsideWebview);
        hideloading();
        UnityEngine.Object.Destroy(instance);
    }

    /// <summary>
    /// Converts a stored user into the object pages expect. It is shared by
    /// invokeSdkGetLoginedUsers and invokeSdkGetCurrentUser. info must be non-null, since only
    /// JsonException is caught. The email goes out as both bindEmail and email. An explicit
    /// UserThirdType wins; otherwise thirdType is mapped from UserLoginOtherType, and an unknown
    /// value gives "".
    /// </summary>
    public static JsonData JSpraseToBaseInfo(LTUserInfo info)
    {
        var jsonObject = new JsonData();

        try
        {
            LTBaseSdkLog.Log("JSpraseToBaseInfo_info:" + info);
            jsonObject["userId"] = info.UserID;
            jsonObject["userIdV1"] = info.UserID_V1;
            jsonObject["userIdV2"] = info.UserID_V2;
            jsonObject["userVersion"] = LTBaseDataCollector.GetInstance().InitDataInfo.UserVersion;

            jsonObject["userName"] = info.UserName;
            jsonObject["userPlatformId"] = info.UserPlatformID;
            jsonObject["nickName"] = info.UserNick;

            jsonObject["loginType"] = info.UserLoginType;
            jsonObject["bindPhone"] = info.UserPhone;
            jsonObject["bindEmail"] = info.UserEmail;
            jsonObject["email"] = info.UserEmail;

            jsonObject["bindTokenId"] = info.UserToken;
            jsonObject["needBindPhone"] = info.UserBindPhoneisNeed;
            jsonObject["isLimit"] = info.UserLoginIsLimit;
            jsonObject["limitDesc"] = info.UserLoginLimitDesc;
            jsonObject["loginTime"] = info.UserLoginTime;

            jsonObject["deviceId"] = info.UserRandomDeviceId;
            jsonObject["returnJson"] = info.UserReturnJson;
            jsonObject["originalUserType"] = OBRARAUtils.getNotNull(info.OriginalUserType);
            jsonObject["currentUserType"] = OBRARAUtils.getNotNull(info.CurrentUserType);
            jsonObject["identityAuthStatus"] = info.UserIdentity;
            jsonObject["identityAuthIdNum"] = info.UserIdentityIdNum;
            jsonObject["identityAuthRealName"] = info.UserIdentityRealName;
            jsonObject["loginForceBindUIShowSwitch"] = info.SpeedyLoginforceBindUIShowSwitch;

            jsonObject["deviceType"] = OBRARAUtils.getNotNull(info.UserDeviceType);
            jsonObject["snid"] = OBRARAUtils.getNotNull(info.UserSnid);
            jsonObject["sdkExtParam"] = OBRARAUtils.getNotNull(info.SdkExtParam);

            jsonObject["viewName"] = OBRARAUtils.getNotNull(info.ViewName);
            jsonObject["viewType"] = OBRARAUtils.getNotNull(info.ViewType);


            // bindChannelIds is always typed as an array, so a user with no bound channels gives
            // [].
            if (info.UserBindPlatformId != null)
            {
                jsonObject["bindChannelIds"] = info.UserBindPlatformId;
                jsonObject["bindChannelIds"].SetJsonType(JsonType.Array);
            }
            else
            {
                jsonObject["bindChannelIds"] = new JsonData();
                jsonObject["bindChannelIds"].SetJsonType(JsonType.Array);
            }


            if (OBRARAUtils.isEmpty(info.UserThirdType))
            {
                if (info.UserLoginOtherType == LTUserInfo.USER_OTHERLOGIN_TYPE_GOOGLE)
                    jsonObject["thirdType"] = "GoogleLogin";
                else if (info.UserLoginOtherType == LTUserInfo.USER_OTHERLOGIN_TYPE_FACEBOOK)
                    jsonObject["thirdType"] = "FBLogin";
                else if (info.UserLoginOtherType == LTUserInfo.USER_OTHERLOGIN_TYPE_AppleSign)
                    jsonObject["thirdType"] = "appleLogin";
                else if (info.UserLoginOtherType == LTUserInfo.USER_OTHERLOGIN_TYPE_TwitterSign)
                    jsonObject["thirdType"] = "TwitterLogin";
                else if (info.UserLoginOtherType == LTUserInfo.USER_OTHERLOGIN_TYPE_QQ)
                    jsonObject["thirdType"] = "QQ";
                else if (info.UserLoginOtherType == LTUserInfo.USER_OTHERLOGIN_TYPE_WECHAT)
                    jsonObject["thirdType"] = "Wechat";
                else if (info.UserLoginOtherType == LTUserInfo.USER_OTHERLOGIN_TYPE_WEIBO)
                    jsonObject["thirdType"] = "Weibo";
                else
                    jsonObject["thirdType"] = "";
            }
            else
            {
                jsonObject["thirdType"] = info.UserThirdType;
            }
        }
        catch (JsonException e)
        {
        }

        return jsonObject;
    }

    private void startloading()
    {
        // The null check covers a loading component that could not be found or added.
        if (mRalroRoLoading != null) mRalroRoLoading.enabled = true;
    }

    private void hideloading()
    {
        if (mRalroRoLoading != null) mRalroRoLoading.enabled = false;
    }

    /// <summary>
    /// Shows the close button only when isShowNavigationBar is set. It runs after each page load
    /// and after a fetch error.
    /// </summary>
    void showNavigationBar()
    {
        if (isShowNavigationBar)
        {
            closebtnObj.SetActive(true);
        }
        else
        {
            closebtnObj.SetActive(false);
        }
    }


    /// <summary>
    /// Stops the outer webview from taking mouse input while an inner view covers it. OnDeselect
    /// drops any focus it held. obj must carry a PointerUIGUI component.
    /// </summary>
    private void CloseOutsideWebviewObjClick(GameObject obj)
    {
        if (obj != null)
        {
            var pointerUIGUI = obj.GetComponent<PointerUIGUI>();
            pointerUIGUI.enableMouseInput = false;
            pointerUIGUI.OnDeselect(null);
        }
    }


    /// <summary>
    /// Reverses CloseOutsideWebviewObjClick and clears OutsideWebview, so a later close does not
    /// touch the same object again.
    /// </summary>
    private void OpenOutsideWebviewObjClick(GameObject obj)
    {
        if (obj != null)
        {
            var pointerUIGUI = obj.GetComponent<PointerUIGUI>();
            pointerUIGUI.enableMouseInput = true;
            pointerUIGUI.OnDeselect(null);
            LTBaseDataCollector.GetInstance().OutsideWebview = null;
        }
    }

    /// <summary>
    /// Payment outcome entry point: hides the collector's loading view and reports order success to
    /// the game. ssid and pbid are only logged.
    /// </summary>
    public void PaymentOrderSuccess(string ssid, string pbid)
    {
        LTBaseSdkLog.Log(" PaymentOrderSuccess ssid = " + ssid + ", pbid =" + pbid);
        LTBaseDataCollector.GetInstance().hideloading();
        LTBaseUnionCallBack.PaymentOrderSuccess();
    }

    /// <summary>
    /// Hides the collector's loading view and reports Charging_Fail to the game with the given ssid
    /// and pbid.
    /// </summary>
    public void PayFail(string ssid, string pbid)
    {
        LTBaseSdkLog.Log(" PaymentOrderSuccess ssid = " + ssid + ", pbid =" + pbid);
        LTBaseDataCollector.GetInstance().hideloading();
        LTBaseUnionCallBack.PaymentFail(LTBaseErrorCode.Charging_Fail, ssid, pbid);
    }
    public void LoginSuccess(string data)
    {
    }


    public void LoginCancel()
    {
    }


    public void LoginFail(int error, string ErrorDescription)
    {
    }
}
