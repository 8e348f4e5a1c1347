/*
 * Turns each SDK result into a log line and a call to Handler under the callback's own name. Error
 * payloads (code, msg) become ErrorMsg, login and account-switch payloads become UserInfo, and pay
 * success or unknown payloads become PayResult. All other arguments pass through unchanged.
 * GetInstance returns the single instance made when the type loads, so a Handler set once serves
 * every later callback. Missing JSON keys read as empty strings, but malformed JSON makes LitJson
 * throw out of the callback before anything is logged or handed on.
 */
using System;
using LitJson;
using ltbasesdk;

namespace dravanor
{
    /// <summary>
    /// The game's end of every SDK result. Each callback turns its JSON into the dravanor type
    /// that fits it and hands the callback's name and values to Handler, which the game sets.
    /// With no handler set a callback is only logged.
    /// </summary>
    public class DravaNorListener
    {
        /// <summary>
        /// Created eagerly by the static initializer, so GetInstance needs no lock or null check.
        /// </summary>
        private static readonly DravaNorListener instance = new DravaNorListener();

        /// <summary>Receives the callback name (the method's own) and its values.</summary>
        public Action<string, object[]> Handler { get; set; }

        public static DravaNorListener GetInstance()
        {
            return instance;
        }

        public void onInitSuccess(string msg) => Raise("onInitSuccess", msg);
        public void onInitFailed(string json) => Raise("onInitFailed", Error(json));
        /// <summary>
        /// Login success and account-switch success share the same UserInfo mapping; their failures
        /// and the cancel share ErrorMsg.
        /// </summary>
        public void onLoginSuccess(string json) => Raise("onLoginSuccess", User(json));
        public void onLoginFailed(string json) => Raise("onLoginFailed", Error(json));
        public void onLoginCancel(string json) => Raise("onLoginCancel", Error(json));
        public void onSwitchAccountSuccess(string json) => Raise("onSwitchAccountSuccess", User(json));
        public void onSwitchAccountFailed(string json) => Raise("onSwitchAccountFailed", Error(json));
        public void onLogoutSuccess(string msg) => Raise("onLogoutSuccess", msg);
        public void onExitSuccess(string msg) => Raise("onExitSuccess", msg);
        /// <summary>
        /// Success and unknown both carry pbid and orderID, so both map to PayResult; a failed
        /// payment carries code and msg instead.
        /// </summary>
        public void onPaySuccess(string json) => Raise("onPaySuccess", Pay(json));
        public void onPayUnknown(string json) => Raise("onPayUnknown", Pay(json));
        public void onPayFailed(string json) => Raise("onPayFailed", Error(json));
        /// <summary>
        /// The gift-exchange success payload is handed on as the raw JSON string, without parsing.
        /// </summary>
        public void onGiftExchangeSuccess(string json) => Raise("onGiftExchangeSuccess", json);
        public void onGiftExchangeFail(string json) => Raise("onGiftExchangeFail", Error(json));
        /// <summary>
        /// The JsonData is passed as is; the game's Show prints it through ToJson.
        /// </summary>
        public void GetPathSuccess(JsonData cdnPath) => Raise("GetPathSuccess", cdnPath);
        public void GetPathFail(int code) => Raise("GetPathFail", code);
        public void SDKActivityDetilsClose(string activityId, string data) => Raise("SDKActivityDetilsClose", activityId, data);
        public void SDKActivityDetilsStart(string activityId) => Raise("SDKActivityDetilsStart", activityId);
        public void SDKNoActivityDetils(string activityId) => Raise("SDKNoActivityDetils", activityId);
        public void SDKActivityNoticeClose(string data) => Raise("SDKActivityNoticeClose", data);
        public void SDKActivityNoticeStart() => Raise("SDKActivityNoticeStart");
        public void SDKLoginNoticeClose() => Raise("SDKLoginNoticeClose");
        public void SDKLoginNoticeStart() => Raise("SDKLoginNoticeStart");
        public void SDKNoActivityNotice() => Raise("SDKNoActivityNotice");
        public void SDKNoLoginNotice() => Raise("SDKNoLoginNotice");
        public void SdkQRcodeClose() => Raise("SdkQRcodeClose");
        public void GetNoticeSuccess(string data) => Raise("GetNoticeSuccess", data);
        public void GetNoticeFail(string json) => Raise("GetNoticeFail", Error(json));
        public void CheckBindHuoBIGSResult(string status, string result) => Raise("CheckBindHuoBIGSResult", status, result);
        public void BindHuoBIGSResult(string status, string result) => Raise("BindHuoBIGSResult", status, result);

        /// <summary>
        /// Logs first, then calls Handler, so the log line appears even when the handler throws.
        /// That exception goes back to whoever called the callback. string.Join prints each value
        /// with ToString, so mapped objects show as their type name in the log.
        /// </summary>
        private void Raise(string name, params object[] values)
        {
            LTBaseSdkLog.Log("DravaNorListener " + name + " " + string.Join(" ", values));
            Handler?.Invoke(name, values);
        }

        /// <summary>LitJson matches names by case, so the login fields are mapped by hand.</summary>
        private static UserInfo User(string json)
        {
            // Example: {"Uid":"7","Token":"t","msg":"ok"} gives uid "7", token "t", errMsg "ok",
            // and "" for every other field.
            JsonData d = JsonMapper.ToObject(json);
            return new UserInfo
            {
                uid = Field(d, "Uid"),
                token = Field(d, "Token"),
                username = Field(d, "Username"),
                logintype = Field(d, "Logintype"),
                returnJson = Field(d, "ReturnJson"),
                deviceType = Field(d, "DeviceType"),
                snid = Field(d, "Snid"),
                serviceId = Field(d, "ServiceId"),
                errMsg = Field(d, "msg"),
            };
        }

        private static ErrorMsg Error(string json)
        {
            JsonData d = JsonMapper.ToObject(json);
            // {"code":1001,"msg":"bad"} gives errCode "1001" and errMsg "bad"; a payload with
            // neither key gives two empty strings.
            return new ErrorMsg { errCode = Field(d, "code"), errMsg = Field(d, "msg") };
        }

        private static PayResult Pay(string json)
        {
            JsonData d = JsonMapper.ToObject(json);
            return new PayResult { pbid = Field(d, "pbid"), orderID = Field(d, "orderID") };
        }

        private static string Field(JsonData d, string key)
        {
            // An absent key or a JSON null gives ""; numbers and booleans become their text, so
            // 1001 becomes "1001".
            return d.Keys.Contains(key) && d[key] != null ? d[key].ToString() : "";
        }
    }
}
