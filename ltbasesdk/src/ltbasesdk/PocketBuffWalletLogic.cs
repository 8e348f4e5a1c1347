/*
 * Reads and drives the wallet bind state against the user centre. query picks its mode from two
 * public flags, and the check flag wins when both are set. A check is a single request; a bind
 * shows a QR popup and chains poll coroutines. Each bind gets an id from lastBindId, stored in
 * bindId. Every reply, poll and QR close compares the id it captured with bindId, so work from an
 * earlier or cancelled bind is dropped. finishBind and QRcodeClose both clear bindId. WalletNet
 * sends each request and turns the reply into (ok, data, desc).
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

namespace ltbasesdk
{
    /// <summary>
    /// Wallet bind state. Check asks palm.platform.ucenter.walletBindStatus and reports
    /// CheckBindHuoBIGSResult. Bind asks palm.platform.ucenter.walletBind; when not bound yet it
    /// shows the bind QR code and polls the status every 3 s (a coroutine on LTMonoSys, main
    /// thread) until bound ("1"), the QR is closed ("0") or a request fails ("-1"); the result
    /// goes to BindHuoBIGSResult. stopHeartbeat ends the polling.
    /// </summary>
    public class PocketBuffWalletLogic
    {
        private const string SERVICE_STATUS = "palm.platform.ucenter.walletBindStatus";
        private const string SERVICE_BIND = "palm.platform.ucenter.walletBind";
        private const float POLL_SECONDS = 3f;

        private static PocketBuffWalletLogic instance = null;
        private static readonly object _lock = new object();

        /// <summary>
        /// The caller sets these before calling query. When neither is true, query does nothing.
        /// </summary>
        public bool isHuobiGSCheckBind = false;
        public bool isHuobiGSBind = false;

        /// <summary>Id of the running bind; 0 when none. Bumped to cancel a bind.</summary>
        private int bindId = 0;
        /// <summary>
        /// lastBindId starts at 0 and is pre-incremented, so the first id is 1 and no bind takes
        /// the "none" value 0.
        /// </summary>
        private int lastBindId = 0;

        private PocketBuffWalletLogic()
        {
        }

        public static PocketBuffWalletLogic GetInstance()
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new PocketBuffWalletLogic();
                    }
                }
            }
            return instance;
        }

        public void query()
        {
            LTBaseSdkLog.Log("PocketBuffWalletLogic query check = " + isHuobiGSCheckBind + " bind = " + isHuobiGSBind);
            if (isHuobiGSCheckBind)
            {
                new WalletNet(SERVICE_STATUS, onCheckResponse).send();
            }
            else if (isHuobiGSBind)
            {
                // Cancels any running bind first. Its pending replies and polls then see a
                // different bindId and stop.
                stopHeartbeat();
                int id = ++lastBindId;
                bindId = id;
                LTBaseDataCollector.GetInstance().startloading();
                // The lambda captures id so the reply can be matched against bindId when it
                // arrives.
                new WalletNet(SERVICE_BIND, (ok, data, desc) => onBindResponse(id, ok, data, desc)).send();
            }
        }

        public void stopHeartbeat()
        {
            // Setting 0 when no bind runs changes nothing; the log line marks only real cancels.
            if (bindId != 0)
            {
                LTBaseSdkLog.Log("PocketBuffWalletLogic stopHeartbeat bindId = " + bindId);
            }
            bindId = 0;
        }

        private void onCheckResponse(bool ok, JsonData data, string desc)
        {
            if (ok)
            {
                // The status is "" when data has no bindStatus. The whole data object goes to the
                // game as JSON.
                LTBaseUnionCallBack.CheckBindHuoBIGSResult(bindStatus(data), data.ToJson());
            }
            else
            {
                LTBaseUnionCallBack.CheckBindHuoBIGSResult("-1", desc);
            }
        }

        private void onBindResponse(int id, bool ok, JsonData data, string desc)
        {
            // Loading is hidden before the id check, so the loading that query showed is cleared
            // even when the reply is stale.
            LTBaseDataCollector.GetInstance().hideloading();
            if (id != bindId)
            {
                return;
            }
            if (!ok)
            {
                finishBind("-1", desc);
                return;
            }
            // Already bound: the result "1" goes out at once, and no QR code is shown.
            if ("1".Equals(bindStatus(data)))
            {
                finishBind("1", data.ToJson());
                return;
            }
            string qrCode = readString(data, "qrCode");
            if (OBRARAUtils.isEmpty(qrCode))
            {
                finishBind("-1", "no qrCode");
                return;
            }
            // The QR listener gets the id as well. Closing the popup of a bind that has been
            // replaced is then ignored.
            PocketBuffWalletUI.GetInstance().ShowUI(qrCode, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_PocketBuffwallet_PayTitle"), new QRcodeListener(this, id));
            // The first status poll runs 3 s after the QR appears. LTMonoSys.Instance makes its
            // host object on first use.
            LTMonoSys.Instance.StartCoroutine(poll(id));
        }

        private IEnumerator poll(int id)
        {
            yield return new WaitForSeconds(POLL_SECONDS);
            // The id is checked after the wait. A bind stopped or replaced during those 3 s sends
            // no further request.
            if (id == bindId)
            {
                new WalletNet(SERVICE_STATUS, (ok, data, desc) => onPollResponse(id, ok, data, desc)).send();
            }
        }

        private void onPollResponse(int id, bool ok, JsonData data, string desc)
        {
            if (id != bindId)
            {
                return;
            }
            if (!ok)
            {
                finishBind("-1", desc);
            }
            else if ("1".Equals(bindStatus(data)))
            {
                finishBind("1", data.ToJson());
            }
            else
            {
                // Any status other than "1", including a missing one, schedules the next poll. A
                // new poll starts only after the previous reply, so a bind has at most one status
                // request in flight.
                LTMonoSys.Instance.StartCoroutine(poll(id));
            }
        }

        /// <summary>
        /// Ends the running bind: polling stops first, so that closing the QR here is not taken
        /// for the user's close.
        /// </summary>
        private void finishBind(string status, string result)
        {
            // showing is read before stopHeartbeat clears bindId. Trace with bindId 2: showing is
            // true and bindId becomes 0. OnCloseClick then reaches QRcodeClose, which sees 2 ≠ 0
            // and returns, so only this status is reported.
            bool showing = bindId != 0;
            stopHeartbeat();
            // If the bind fails before any QR was shown, OnCloseClick finds no popup and returns
            // without calling anything.
            if (showing)
            {
                PocketBuffWalletUI.GetInstance().OnCloseClick();
            }
            LTBaseUnionCallBack.BindHuoBIGSResult(status, result);
        }

        private static string bindStatus(JsonData data)
        {
            return readString(data, "bindStatus");
        }

        private static string readString(JsonData data, string key)
        {
            // Returns "" for null data, a non-object, a missing key or a null value. ToString also
            // accepts numbers.
            if (data == null || !data.IsObject || !data.Keys.Contains(key) || data[key] == null)
            {
                return "";
            }
            return data[key].ToString();
        }

        private class QRcodeListener : LTBaseQRcodeListener
        {
            private PocketBuffWalletLogic mLogic;
            private int mId;

            public QRcodeListener(PocketBuffWalletLogic logic, int id)
            {
                mLogic = logic;
                mId = id;
            }

            public void QRcodeClose()
            {
                // Ignores the close of a popup whose bind has already ended or been replaced.
                if (mId != mLogic.bindId)
                {
                    return;
                }
                LTBaseSdkLog.Log("PocketBuffWalletLogic QRcodeClose, bind stopped");
                mLogic.stopHeartbeat();
                // "0" means the user closed the QR popup. OnCloseClick has already destroyed it
                // and notified the game through sdkQRcodeClose.
                LTBaseUnionCallBack.BindHuoBIGSResult("0", "");
            }
        }

        /// <summary>
        /// One ucenter request {service, sessionId, userId}; the callback gets (ok, data, desc).
        /// </summary>
        private class WalletNet : LTBaseNetWork
        {
            private string mService;
            private Action<bool, JsonData, string> mCallback;

            public WalletNet(string service, Action<bool, JsonData, string> callback)
            {
                mService = service;
                mCallback = callback;
            }

            public void send()
            {
                try
                {
                    LTBaseDataCollector collector = LTBaseDataCollector.GetInstance();
                    string url = collector.InitDataInfo == null ? null : collector.InitDataInfo.UserCentreUrl;
                    // With no URL or no login, the callback runs at once inside send, with ok
                    // false and an empty desc.
                    if (OBRARAUtils.isEmpty(url) || !collector.isLogin())
                    {
                        mCallback(false, null, "");
                        return;
                    }
                    JsonData json = new JsonData();
                    json["service"] = mService;
                    json["sessionId"] = OBRARAUtils.getNotNull(collector.InitDataInfo.SessionId);
                    json["userId"] = OBRARAUtils.getNotNull(collector.UserInfo.UserID);
                    startTask(url, json.ToJson());
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.LogError("PocketBuffWalletLogic " + mService + " not sent: " + e.Message);
                    mCallback(false, null, "");
                }
            }

            protected override bool Response(string res)
            {
                LTBaseSdkLog.Log("PocketBuffWalletLogic " + mService + " response = " + res);
                JsonData data = null;
                string desc = "";
                try
                {
                    if (!OBRARAUtils.isEmpty(res))
                    {
                        JsonData response = JsonMapper.ToObject(res);
                        // Only status "1" yields data; any other status only fills desc from
                        // errorDesc. A status "1" reply whose data is not an object, or any parse
                        // exception, still gives ok false.
                        if ("1".Equals((string)response["status"]))
                        {
                            data = response["data"];
                        }
                        else
                        {
                            desc = response.Keys.Contains("errorDesc") ? OBRARAUtils.getNotNull((string)response["errorDesc"]) : "";
                        }
                    }
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.Log("PocketBuffWalletLogic " + mService + " parse fail: " + e.Message);
                }
                bool ok = data != null && data.IsObject;
                mCallback(ok, data, desc);
                return ok;
            }
        }
    }
}
