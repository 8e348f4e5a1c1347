/*
 * Builds one dataReport JSON body from the collector's init data, current user and current role,
 * and posts it with startTask to InitDataInfo's heartbeat URL. Without init data or a URL, only a
 * log line is written. Response just logs the reply under the type stored in mType.
 */
using System;
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// Reports the end of a session ("exit", "logout", "switch") to the heartbeat URL
    /// (palm.platform.ucenter.dataReport). Fire and forget: the request is started and the call
    /// returns at once; it never throws, and the reply is only logged.
    /// </summary>
    public class LTBaseDataReportToServer : LTBaseNetWork
    {
        private string mType = "";

        public void StartDataReport(string type)
        {
            mType = type;
            try
            {
                LTBaseDataCollector collector = LTBaseDataCollector.GetInstance();
                // url is null when InitDataInfo is missing. SessionId is read from InitDataInfo
                // further down, but only after this check has returned early for an empty url.
                string url = collector.InitDataInfo == null ? null : collector.InitDataInfo.HeartbeatUrl;
                if (OBRARAUtils.isEmpty(url))
                {
                    LTBaseSdkLog.Log("LTBaseDataReportToServer no url, type = " + type);
                    return;
                }
                LTUserInfo user = collector.UserInfo;
                LTRoleInfo role = collector.RoleInfo;
                JsonData json = new JsonData();
                json["service"] = "palm.platform.ucenter.dataReport";
                json["reportType"] = OBRARAUtils.getNotNull(type);
                json["sessionId"] = OBRARAUtils.getNotNull(collector.InitDataInfo.SessionId);
                // A missing user or role still gives all keys; each of their fields is handed to
                // getNotNull as null.
                json["userId"] = OBRARAUtils.getNotNull(user == null ? null : user.UserID);
                json["roleId"] = OBRARAUtils.getNotNull(role == null ? null : role.RoleId);
                json["roleName"] = OBRARAUtils.getNotNull(role == null ? null : role.RoleName);
                json["serverId"] = OBRARAUtils.getNotNull(role == null ? null : role.GameServerId);
                json["pCode"] = OBRARAUtils.getNotNull(collector.getPcode());
                json["happenTime"] = OBRARAUtils.getTimeDate();
                startTask(url, json.ToJson());
            }
            catch (Exception e)
            {
                // Any exception while building or starting the request is logged as an error and
                // not rethrown.
                LTBaseSdkLog.LogError("LTBaseDataReportToServer " + type + " not sent: " + e.Message);
            }
        }

        /// <summary>
        /// mType holds the type of the latest StartDataReport call on this object, so that is the
        /// type this reply is logged with.
        /// </summary>
        protected override bool Response(string res)
        {
            LTBaseSdkLog.Log("LTBaseDataReportToServer " + mType + " response = " + res);
            return true;
        }
    }
}
