/*
 * Sends a periodic heartbeat for the current session and reacts to limits the server returns.
 * startHeartbeat reads the interval and URL from LTBaseDataCollector's init data and creates a
 * System.Threading.Timer through TimedTask. Each tick runs Run, which builds a JSON body from
 * session, role, user and real-name data, encrypts it with LTBaseSdkDes and posts it with
 * BestHTTP. OnRequestFinished decrypts the reply and passes any data.limit object to
 * HeartbeatLimit, which opens a web page, a message box or a countdown. stopHeartbeat disposes the
 * timer; startHeartbeat must be given true to replace a running one.
 */
using System;
using System.Text;
using System.Threading;
using BestHTTP;
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// 类说明：账号系统/心跳接口实现类
    /// </summary>
    public class LTAccountHeartBeat
    {
        /// <summary>
        /// Non-null only while a heartbeat is scheduled. startHeartbeat and TimedTask use null to
        /// tell that none is running.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Number of requests sent, used only in logs. It grows only after Send returns without
        /// throwing.
        /// </summary>
        private int count;
        private String mUrl;
        /// <summary>
        /// Interval in minutes, taken from init data or defaulted to 5. A value of 0 makes every
        /// Run return at once.
        /// </summary>
        private int mTime;

        /// <summary>
        /// Timer callback, so it runs on a thread-pool thread. The outer catch logs any exception,
        /// so none escapes from the timer callback.
        /// </summary>
        public void Run(System.Object source)
        {
            LTBaseSdkLog.Log("   LTAccountHeartBeat run... count =  " + count + " time = " + mTime);
            try
            {
                //如果时间设置为0分钟
                if (mTime == 0)
                {
                    LTBaseSdkLog.Log("   LTAccountHeartBeat stopHeartbeat, time is 0");
                    return;
                }

                // A tick without init data, a session id or a heartbeat URL sends nothing and
                // waits for the next tick. A heartbeat started before a session exists therefore
                // stays silent until one does.
                if (LTBaseDataCollector.GetInstance().InitDataInfo == null ||
                    OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId))
                {
                    return;
                }

                if (LTBaseDataCollector.GetInstance().InitDataInfo == null ||
                    OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().InitDataInfo.HeartbeatUrl))
                {
                    return;
                }
                // Read again on every tick, so a URL changed in init data after startHeartbeat is
                // used from then on.
                mUrl = LTBaseDataCollector.GetInstance().InitDataInfo.HeartbeatUrl;
                JsonData jsonObject = new JsonData();
                jsonObject["service"] = "palm.platform.ucenter.heartbeat_v2";
                jsonObject["sessionId"] = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;
                jsonObject["roleId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleId);
                jsonObject["roleName"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleName);
                jsonObject["roleLevel"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleLv);
                jsonObject["roleVipLevel"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleVipLv);
                jsonObject["serverId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.GameServerId);
                jsonObject["userId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID);
                jsonObject["pCode"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().getPcode());
                jsonObject["heartbeatType"] = "1";
                jsonObject["sdkClientVersion"] = "2.0";
                jsonObject["gameId"] = "";
                jsonObject["happenTime"] = OBRARAUtils.getTimeDate();
                // isTour comes from UserInfo only when logged in; otherwise an empty string is
                // sent.
                if (LTBaseDataCollector.GetInstance().isLogin())
                {
                    jsonObject["isTour"] = LTBaseDataCollector.GetInstance().UserInfo.isTour();
                }
                else
                {
                    jsonObject["isTour"] = "";
                }
                // 添加实名信息
                JsonData jsonObjectChannelInfo = new JsonData();
                jsonObjectChannelInfo["age"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserAge);
                jsonObjectChannelInfo["isAdult"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserisAdult);
                jsonObjectChannelInfo["identityId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.IdentityId);
                jsonObject["channelInfo"] = jsonObjectChannelInfo;

                string data = null;
                if (jsonObject.Count > 0)
                {
                    data = jsonObject.ToJson();
                    if (OBRARAUtils.isEmpty(data))
                    {
                        LTBaseSdkLog.Log("LTAccountHeartBeat run fail, maybe JSONObject tostring is " + "error");
                        return;
                    }
                }
                else
                {
                    LTBaseSdkLog.Log("LTAccountHeartBeat run fail, json length = 0, maybe tokenId is null");
                    return;
                }

                LTBaseSdkLog.Log("LTAccountHeartBeat 心跳明文数据 data =  " + data);

                // The body is the UTF-8 bytes of the encrypted text, not the plain JSON. Headers
                // are taken from the collector, and the reply is handled in OnRequestFinished.
                HTTPRequest Request = new HTTPRequest(new Uri(mUrl), HTTPMethods.Post, false, true, OnRequestFinished);
                var encryptedData = LTBaseSdkDes.LTBASE_Encrypt(data);
                LTBaseSdkLog.Log("key == " + encryptedData);
                Request.RawData = Encoding.UTF8.GetBytes(encryptedData);
                Request.SetHeaderList(LTBaseDataCollector.GetInstance().getNetHeader());
                Request.Send();
                LTBaseSdkLog.Log("LTAccountHeartBeat count = " + count);
                count++;
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("LTAccountHeartBeat is error, e = " + e.Message);
            }
        }


        /// <summary>
        /// A null response means the request did not complete, so its Exception is logged and
        /// nothing else happens.
        /// </summary>
        protected void OnRequestFinished(HTTPRequest request, HTTPResponse response)
        {
            if (response == null)
            {
                LTBaseSdkLog.Log("response == null url: " + mUrl + "  reason : " + request.Exception);
                return;
            }

            LTBaseSdkLog.Log("fanhui" + response.StatusCode);

            string tempMsg;
            var tmp = response.DataAsText;
            LTBaseSdkLog.Log("Request Finished!Text received DataAsText: " + response.DataAsText);
            if (tmp != null)
            {
                // The reply is encrypted like the request and is decrypted before parsing. An
                // empty result is dropped without parsing.
                tempMsg = LTBaseSdkDes.LTBASE_Decrypt(tmp);
                LTBaseSdkLog.Log("LTAccountHeartBeat 心跳返回数据 res =  " + tempMsg);

                if (OBRARAUtils.isEmpty(tempMsg))
                    return;
                JsonData returnJson = null;
                try
                {
                    // A reply that is not JSON, or that has no data object, throws inside this try
                    // and is only logged. In that case no limit is applied.
                    returnJson = JsonMapper.ToObject(tempMsg);
                    JsonData dataParam = returnJson["data"];
                    if (dataParam.Keys.Contains("limit"))
                    {
                        JsonData limitJSONObject = dataParam["limit"];
                        HeartbeatLimit(limitJSONObject);
                    }
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log("LTAccountHeartBeat is error, e = " + e);
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.Log("LTAccountHeartBeat is error, e = " + e);
                }

                LTBaseSdkLog.Log("LTAccountHeartBeat returnJson=" + returnJson);
            }
        }


        /// <summary>
        /// 启动心跳
        /// </summary>
        /// <param name="isReSend">是否重新启动心跳</param>
        public void startHeartbeat(bool isReSend)
        {
            // If a timer is already running, false leaves it untouched and true stops it first.
            // Repeated calls therefore never create a second timer.
            LTBaseSdkLog.Log(" LTAccountHeartBeat startHeartbeat isReSend:" + isReSend);
            if (timer != null)
            {
                //重新启动
                if (isReSend)
                {
                    stopHeartbeat();
                }
                else
                {
                    return;
                }
            }

            if (LTBaseDataCollector.GetInstance().InitDataInfo != null &&
                !OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().InitDataInfo.HeartbeatUrl))
            {
                mUrl = LTBaseDataCollector.GetInstance().InitDataInfo.HeartbeatUrl;
            }

            if (LTBaseDataCollector.GetInstance().InitDataInfo != null &&
                !OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().InitDataInfo.HeartbeatTime))
            {
                // HeartbeatTime is read as whole minutes. A non-numeric value makes int.Parse
                // throw out of startHeartbeat before any timer is created.
                mTime = int.Parse(LTBaseDataCollector.GetInstance().InitDataInfo.HeartbeatTime);
            }
            else
            {
                mTime = 5; //默认时间5分钟
            }
            TimedTask(mTime);
        }

        /// <summary>
        /// Takes the interval boxed as an object and unboxes it to int. The first tick comes after
        /// 100 ms, then one every t minutes: for the default 5, the period is 5 * 60 * 1000 =
        /// 300000 ms. With t = 0 the period is 0, which System.Threading.Timer treats as a single
        /// call, and that Run returns at once.
        /// </summary>
        protected void TimedTask(System.Object c)
        {
            int t = (int) c;  
            if (timer == null)
                timer = new Timer(Run, this, 100, t * 60 * 1000);
        }

        /// <summary>
        /// /停止心跳
        /// </summary>
        public void stopHeartbeat()
        {
            LTBaseSdkLog.Log("LTAccountHeartBeat stopHeartbeat...");

            if (timer != null)
            {
                // Change(-1, -1) stops further ticks before Dispose. Clearing the field lets a
                // later startHeartbeat schedule a new timer.
                timer.Change(-1, -1);
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// 心跳 返回 数据提示
        /// </summary>
        /// <param name="limitJSONObject"></param>
        public void HeartbeatLimit(JsonData limitJSONObject)
        {
            // Acts on the limit object's status string. Status 2 opens ExperienceOverUrl when one
            // is set, and 4 shows desc in a centred message box. Statuses 3 and 5 show desc with a
            // countdown of 10 that ends in logout or game exit. Any other status does nothing, as
            // does a null one left after a JsonException while reading.
            string status = null;
            string desc = null;
            try
            {
                status = OBRARAUtils.getJsonString(limitJSONObject, "status");
                desc = OBRARAUtils.getJsonString(limitJSONObject, "desc");
            }
            catch (JsonException)
            {
            }

            LTBaseSdkLog.Log(" LTAccountHeartBeat HeartbeatLimit status = " + status + " desc = " + desc);

            if (status != null)
            {
                // 未实名
                if (status.Equals("2"))
                {
                    if (LTBaseDataCollector.GetInstance().InitDataInfo != null &&
                        !OBRARAUtils.isEmpty(LTBaseDataCollector.GetInstance().InitDataInfo.ExperienceOverUrl))
                    {
                        ObraRaWebview show = new ObraRaWebview(null, null);
                        show.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.ExperienceOverUrl, null, null);
                    }
                }
                // 提示框: 在游戏中央弹出
                else if (status.Equals("4"))
                {
                    DialogInfo info = new DialogInfo();
                    info.openType = OpenMessageType.Middle;
                    info.warnInfo = desc;
                    new LTMessageBoxUI(info);
                }
                // 警告 显示倒计时 倒计时到游戏退出
                else if (status.Equals("3"))
                {
                    // Both countdowns take their title from the LTTipsInfo section of the config
                    // ini. The lambda runs when the countdown ends.
                    LTCountdownTips.GetInstance().ShowLTCountdownPopup(OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_warm"),
                        desc,
                        () =>
                        {
                            LTBaseUnionCallBack.LogoutSuccess();
                        }, 10);
                }
                // 强制退出警告
                else if (status.Equals("5"))
                {
                    LTCountdownTips.GetInstance().ShowLTCountdownPopup(OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_warm"),
                        desc,
                        () =>
                        {
                            LTBaseUnionCallBack.exitGame();
                        }, 10);
                }
            }
        }
    }
}
