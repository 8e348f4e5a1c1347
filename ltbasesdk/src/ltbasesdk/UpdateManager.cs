/*
 * Sends one checkUpdate request with the session id and the game's three version fields. It turns
 * the reply into LTGameUpdateInfo. A missing URL, a throw while sending, an error status, an
 * unparsable reply and a good reply all end in Finish. The isCallBack flag lets Finish run only
 * once per instance. A failed check stores a new, empty LTGameUpdateInfo, so the callback gets
 * that default's update type.
 */
using System;
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// Asks the user centre (palm.platform.ucenter.checkUpdate) whether a newer game version
    /// exists, stores the answer with setUpdateInfo and calls Success exactly once, also when the
    /// check fails (then with "no update"): Success is what marks the base init as done.
    /// </summary>
    public class UpdateManager : LTBaseNetWork
    {
        private const string NOT_TOAST_VERSION_KEY = "lt_not_toast_version";

        private IUpdateCallback mCallback;
        /// <summary>
        /// Set by the first Finish call. If the same instance ran a second check, it would send the
        /// request but store and report nothing.
        /// </summary>
        private bool isCallBack = false;

        public UpdateManager(IUpdateCallback callback)
        {
            mCallback = callback;
        }

        /// <summary>
        /// The version the user asked not to be reminded of again (stored by the update page).
        /// </summary>
        public static string getNotToastVersion()
        {
            return OBRARAUtils.GetString(NOT_TOAST_VERSION_KEY, null);
        }

        public void checkUpdate()
        {
            try
            {
                // A null InitDataInfo throws here. The catch below then finishes the check as no
                // update.
                string url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;
                if (OBRARAUtils.isEmpty(url))
                {
                    LTBaseSdkLog.Log("UpdateManager checkUpdate no ucenter url");
                    Finish(null);
                    return;
                }
                LTGameInfo gameInfo = LTBaseDataCollector.GetInstance().GameInfo;
                JsonData json = new JsonData();
                json["service"] = "palm.platform.ucenter.checkUpdate";
                json["sessionId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId);
                json["gameVersion"] = OBRARAUtils.getNotNull(gameInfo == null ? null : gameInfo.GameVersion);
                json["gameVersionCode"] = OBRARAUtils.getNotNull(gameInfo == null ? null : gameInfo.GameVersionCode);
                json["gameResVersion"] = OBRARAUtils.getNotNull(gameInfo == null ? null : gameInfo.GameResVersion);
                startTask(url, json.ToJson());
            }
            catch (Exception e)
            {
                LTBaseSdkLog.LogError("UpdateManager checkUpdate fail: " + e.Message);
                Finish(null);
            }
        }

        protected override bool Response(string res)
        {
            JsonData data = null;
            try
            {
                if (!OBRARAUtils.isEmpty(res))
                {
                    JsonData response = JsonMapper.ToObject(res);
                    // Only status "1" passes data on. Any other status logs errorCode and
                    // errorDesc, leaving data null.
                    if ("1".Equals((string)response["status"]))
                    {
                        data = response["data"];
                    }
                    else
                    {
                        LTBaseSdkLog.Log("UpdateManager checkUpdate errorCode = " + response["errorCode"] + " errorDesc = " + response["errorDesc"]);
                    }
                }
            }
            catch (Exception e)
            {
                LTBaseSdkLog.LogError("UpdateManager Response parse fail: " + e.Message);
            }
            Finish(data);
            // True for every reply, including an error status or a parse failure, because Finish
            // has already handled each of them.
            return true;
        }

        private void Finish(JsonData data)
        {
            if (isCallBack)
            {
                return;
            }
            // The flag is set before the callback, so a call back into Finish from Success cannot
            // report twice.
            isCallBack = true;
            LTGameUpdateInfo updateInfo = data == null ? new LTGameUpdateInfo() : LTGameUpdateInfo.praseToUpdateInfo(data);
            LTBaseDataCollector.GetInstance().setUpdateInfo(updateInfo);
            LTBaseSdkLog.Log("UpdateManager updateType = " + updateInfo.getUpdateType());
            if (mCallback != null)
            {
                mCallback.Success(updateInfo.getUpdateType());
            }
        }
    }
}
