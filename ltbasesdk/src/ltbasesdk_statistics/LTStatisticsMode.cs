/*
 * Builds statistics logs as JSON and routes each one by its numeric id: some are only written to
 * the local store, some are written and then posted, and some are posted straight away.
 * sendStrategyLog picks the route and copies the id, key and payload into instance fields, which
 * the later send steps read, so one instance must finish a send before starting the next. Sending
 * marks the gathered rows DATA_SENDING and posts pages through LTStatisticsNetWork. The nested
 * listeners then either delete those rows or set them back to DATA_ADD.
 */
using System.Collections.Generic;
using LitJson;
using ltbasesdk;
using UnityEngine;
using System;


namespace ltbasesdk_statistics
{
    //日志业务处理
    public class LTStatisticsMode
    {
        /// <summary>
        /// These ids are compared in sendStrategyLog. Ids not listed there, such as 4 for logout,
        /// go through the mType, DetermineLegalLog and DetermineSpecialLogs checks instead.
        /// </summary>
        private static int InitLogId = 0;//初始化
        private static int HeartBeatLogId = 1;//心跳
        private static int DeviceExceptionLogId = 11;//设备异常日志
        private static int LogonFailLogId = 15;//登录验证失败日志
        private static int SdkDebugLogId = 114;//debug
        private static int AnalyticsLogId = 115;//各种分析 thinkking

        //SDK初始化日志
        private static int SDK_INIT_START = 3001;
        private static int SDK_INIT_SUCCES = 3002;
        private static int SDK_UPDATE_START = 3003;

        /// <summary>
        /// Row states in the local store: DATA_ADD means stored and waiting, DATA_SENDING means
        /// handed to a request.
        /// </summary>
        private const string DATA_ADD = "0";
        private const string DATA_SENDING = "1";


        /// <summary>
        /// mRep holds the last page built by sendHttpData. mLogKey, mLogVal and mLogID are set by
        /// sendStrategyLog and read by sendStatisticsRequest, sendStatistics and the send loops,
        /// instead of being passed as arguments.
        /// </summary>
        private string mRep;
        private string mLogKey;
        private string mLogVal;
        /// <summary>
        /// Holds the row identifiers returned by getStatisticsLogsInfo for the current send. The
        /// same array goes to the listener of every page, so all pages update or delete the same
        /// rows.
        /// </summary>
        private string[] mStatisticsDataFlag;
        private int mLogID;

        private LTStatisticsData mStatisticsData;
        public LTStatisticsMode()
        {
            // The statistics URL is static and shared. It is seeded from DataLocalInfo only while
            // it is still empty, so a URL already set by SendModeInitStatistics is kept.
            mStatisticsData = new LTStatisticsData();
            if (OBRARAUtils.isEmpty(LTStatisticsData.getStatisticsUrl()) && LTBaseDataCollector.GetInstance().DataLocalInfo != null)
            {

                LTStatisticsData.setStatisticsUrl(LTBaseDataCollector.GetInstance().DataLocalInfo.StatisticsURL);
            }
        }

        public void initModeStatisticsLog()
        {
            LTBaseSdkLog.Log("LTStatisticsLog initStatisticsLog LT_STATISTICS_ID_SDK_LAUCH  LT_STATISTICS_ID_SDK_INIT_START start");
            // initValidLogsInfo runs before any row is written. The launch and sdk-init-start rows
            // below share one payload, and so one loguuid.
            mStatisticsData.initValidLogsInfo();
            JsonData obj = new JsonData();
            // If a field assignment throws, the error is only logged, and obj is still written
            // with whatever fields were already set.
            try
            {
                obj["time"] = OBRARAUtils.getTimeDate();
                obj["timestamp"] = OBRARAUtils.getTimeInMillis();
                obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            }
            catch (JsonException e)
            {
                //jsonexception 在json生成时会产生非法json异常
                LTBaseSdkLog.Log("LTStatisticsLog" + e.Message);
            }
            // Both rows are stored as DATA_ADD. Nothing is posted from this method.
            LTStatisticsDBOption.GetInstance().addStatisticsInfo(InitLogId.ToString(), "lauch", obj.ToJson(), DATA_ADD);
            LTStatisticsDBOption.GetInstance().addStatisticsInfo(SDK_INIT_START.ToString(), "sdk-init-start", obj.ToJson(), DATA_ADD);
            LTBaseSdkLog.Log("LTStatisticsLog initStatisticsLog LT_STATISTICS_ID_SDK_LAUCH  LT_STATISTICS_ID_SDK_INIT_START end");

        }

        /// <summary>
        /// 日志系统初始化日志上报
        /// </summary>
        public void SendModeInitStatistics(string statisticsUrl)
        {
            // A null or empty URL makes the whole call do nothing. A non-empty URL replaces the
            // shared URL before the launch log is sent.
            if (!string.IsNullOrEmpty(statisticsUrl) && statisticsUrl.Length > 0)
            {
                LTStatisticsData.setStatisticsUrl(statisticsUrl);
                JsonData obj = new JsonData();

                obj["time"] = OBRARAUtils.getTimeDate();
                obj["timestamp"] = OBRARAUtils.getTimeInMillis();
                obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志

                // Id 0 is posted at once by sendStrategyLog, but it is not in that method's
                // store-first list, so this call writes no row.
                sendStrategyLog(InitLogId.ToString(), "lauch", obj.ToJson());
            }

        }


        /// <summary>
        /// 发送sdk登录日志
        /// </summary>
        public void sendModeSDK_LAUCH()
        {
            // Only stores a launch row as DATA_ADD; nothing is posted here.
            JsonData obj = new JsonData();

            obj["time"] = OBRARAUtils.getTimeDate();
            obj["timestamp"] = OBRARAUtils.getTimeInMillis();
            obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            LTStatisticsDBOption.GetInstance().addStatisticsInfo(InitLogId.ToString(), "lauch", obj.ToJson(), DATA_ADD);

        }
        /// <summary>
        /// 发送心跳统计日志
        /// </summary>
        public void sendModeHeartBeatLog()
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendHeartBeatLog");
            if (mStatisticsData == null)
            {
                mStatisticsData = new LTStatisticsData();
            }
            JsonData obj = new JsonData();

            obj["time"] = OBRARAUtils.getTimeDate();
            obj["timestamp"] = OBRARAUtils.getTimeInMillis();
            obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            // Id 1 is sent immediately without a stored row. sendStatistics routes it to the
            // heartbeat sender, whose replies go to OnHeaderCompleteListener.
            sendStrategyLog(HeartBeatLogId.ToString(), "heartbeat", obj.ToJson());
        }

        /// <summary>
        /// 发送账户注册统计日志
        /// </summary>
        public void sendModeAccountRegister()
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendAccountRegister");
            if (mStatisticsData == null)
            {
                mStatisticsData = new LTStatisticsData();
            }
            // Reads UserInfo without a null check, so UserInfo must be set before this is called.
            // Id "2" is in both immediate lists of sendStrategyLog, so the row is stored as
            // DATA_ADD and then posted.
            JsonData obj = new JsonData();
            obj["state"] = "2";
            obj["time"] = OBRARAUtils.getTimeDate();
            obj["timestamp"] = OBRARAUtils.getTimeInMillis();
            obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            obj["uid"] = LTBaseDataCollector.GetInstance().UserInfo.UserID;
            obj["useridV1"] = LTBaseDataCollector.GetInstance().UserInfo.UserID_V1;
            obj["useridV2"] = LTBaseDataCollector.GetInstance().UserInfo.UserID_V2;
            obj["loginType"] = LTBaseDataCollector.GetInstance().UserInfo.UserLoginType;
            sendStrategyLog("2", "account-register", obj.ToJson());
        }
        /// <summary>
        /// 发送登录验证成功日志
        /// </summary>
        public void sendModeAccountLogin()
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendAccountLogin");
            if (mStatisticsData == null)
            {
                mStatisticsData = new LTStatisticsData();
            }
            // Builds the same payload as the register log, but with id "3". This id is also stored
            // and then posted at once, and UserInfo must already be set.
            JsonData obj = new JsonData();
            obj["state"] = "2";
            obj["time"] = OBRARAUtils.getTimeDate();
            obj["timestamp"] = OBRARAUtils.getTimeInMillis();
            obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            obj["uid"] = LTBaseDataCollector.GetInstance().UserInfo.UserID;
            obj["useridV1"] = LTBaseDataCollector.GetInstance().UserInfo.UserID_V1;
            obj["useridV2"] = LTBaseDataCollector.GetInstance().UserInfo.UserID_V2;
            obj["loginType"] = LTBaseDataCollector.GetInstance().UserInfo.UserLoginType;
            sendStrategyLog("3", "account-login", obj.ToJson());
        }

        /// <summary>
        /// 发送账户退出统计日志
        /// </summary>
        public void sendModeAccountLogout()
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendAccountLogout");
            if (mStatisticsData == null)
            {
                mStatisticsData = new LTStatisticsData();
            }
            // The logout log has no loginType field. Id "4" is in neither immediate list, so
            // mType, DetermineLegalLog and DetermineSpecialLogs decide whether it is stored or
            // sent.
            JsonData obj = new JsonData();

            obj["time"] = OBRARAUtils.getTimeDate();
            obj["timestamp"] = OBRARAUtils.getTimeInMillis();
            obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            obj["uid"] = LTBaseDataCollector.GetInstance().UserInfo.UserID;
            obj["useridV1"] = LTBaseDataCollector.GetInstance().UserInfo.UserID_V1;
            obj["useridV2"] = LTBaseDataCollector.GetInstance().UserInfo.UserID_V2;
            sendStrategyLog("4", "account-logout", obj.ToJson());
        }

        /// <summary>
        /// 发送登录失败日志
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        /// <param name="errorDetail"></param>
        public void sendModeAccountLoginFail(string errorCode, string errorMessage, string errorDetail)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendAccountLoginFail");
            if (mStatisticsData == null)
            {
                mStatisticsData = new LTStatisticsData();
            }
            JsonData obj = new JsonData();

            obj["time"] = OBRARAUtils.getTimeDate();
            obj["timestamp"] = OBRARAUtils.getTimeInMillis();
            obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            // getNotNull is applied to uid and loginType only; the error strings are stored as
            // passed.
            obj["uid"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID);
            obj["loginType"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserLoginType);
            obj["code"] = errorCode;
            obj["message"] = errorMessage;
            obj["detail"] = errorDetail;


            // Id 15 is posted at once by sendStrategyLog but not stored there. This explicit add
            // gives exactly one row for the failure, written before the send.
            LTStatisticsDBOption.GetInstance().addStatisticsInfo(LogonFailLogId.ToString(), "sdkclient_USERLOGIN_FAIL", obj.ToJson(), DATA_ADD);
            sendStrategyLog(LogonFailLogId.ToString(), "sdkclient_USERLOGIN_FAIL", obj.ToJson());
        }

        /// <summary>
        /// 存储gameinfo情报
        /// </summary>
        /// <param name="logID"></param>
        /// <param name="logKey"></param>
        /// <param name="logValue"></param>
        public void saveModeGameInfo(string logID, string logKey, Dictionary<string, object> logValue)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode saveGameInfo：" + logID + " logkey:" + logKey);

            // Only stores a row. The caller's entries are added after time, timestamp and loguuid,
            // so a key such as "time" in logValue replaces the generated value.
            JsonData obj = new JsonData();

            obj["time"] = OBRARAUtils.getTimeDate();
            obj["timestamp"] = OBRARAUtils.getTimeInMillis();
            obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            if (logValue != null)
            {
                foreach (KeyValuePair<string, object> kv in logValue)
                {
                    // Written and read back by LitJson, so a number or boolean keeps its JSON type.
                    obj[kv.Key] = JsonMapper.ToObject(JsonMapper.ToJson(new[] { kv.Value }))[0];
                }
            }




            // logID is stored as given here; it is not parsed as a number, unlike in
            // sendStrategyLog.
            LTStatisticsDBOption.GetInstance().addStatisticsInfo(logID, logKey, obj.ToJson(), DATA_ADD);
        }

        /// <summary>
        /// sdk 需要上传的日志 暂时只发送到thinkking 无需在别的地方查询
        /// </summary>
        /// <param name="logID"></param>
        /// <param name="logKey"></param>
        /// <param name="logValue"></param>
        public void sendModeSdkEventLog(string logID, string logKey, Dictionary<string, object> logValue)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendSdkEventLog：" + logID + " logkey:" + logKey);

            // Unlike saveModeGameInfo, this method stores nothing itself, and time, timestamp and
            // loguuid can likewise be replaced by the caller's keys.
            JsonData obj = new JsonData();

            obj["time"] = OBRARAUtils.getTimeDate();
            obj["timestamp"] = OBRARAUtils.getTimeInMillis();
            obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
            if (logValue != null)
            {
                foreach (KeyValuePair<string, object> kv in logValue)
                {
                    // Written and read back by LitJson, so a number or boolean keeps its JSON type.
                    obj[kv.Key] = JsonMapper.ToObject(JsonMapper.ToJson(new[] { kv.Value }))[0];
                }
            }
            // sendStrategyLog calls int.Parse, which throws for a non-numeric logID, and nothing
            // in this method catches it. Example: id 115 is stored and then posted; id 4 goes
            // through the type and legality checks.
            sendStrategyLog(logID, logKey, obj.ToJson());
        }



        /// <summary>
        /// 发送gameinfolog日志
        /// </summary>
        /// <param name="logID"></param>
        /// <param name="logKey"></param>
        /// <param name="logValue"></param>
        public void sendModeGameinfoLog(string logID, string logKey, Dictionary<string, object> logValue)
        {
            LTBaseSdkLog.Log("LTStatisticsLog sendGameInfoLog logID ：" + logID + " logkey:" + logKey);
            try
            {
                // The caller's entries go in first, so time, timestamp, loguuid and the user and
                // role fields written below overwrite any caller value stored under the same key.
                JsonData obj = new JsonData();
                if (logValue != null)
                {
                    foreach (KeyValuePair<string, object> kv in logValue)
                    {
                        // Numbers stay numbers, so that the server can count them: LitJson writes any value
                        // (a float too) as JSON and reads it back.
                        obj[kv.Key] = JsonMapper.ToObject(JsonMapper.ToJson(new[] { kv.Value }))[0];
                    }
                }
                obj["time"] = OBRARAUtils.getTimeDate();
                obj["timestamp"] = OBRARAUtils.getTimeInMillis();
                obj["loguuid"] = OBRARAUtils.getUUID();// 用来区分重复发送的心跳日志
                // Missing user or role info gives empty strings rather than absent fields, so the
                // payload carries the same keys either way.
                if (LTBaseDataCollector.GetInstance().UserInfo != null)
                {
                    obj["uid"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID);
                    obj["useridV1"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID_V1);
                    obj["useridV2"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID_V2);
                }
                else
                {
                    obj["uid"] = "";
                    obj["useridV1"] = "";
                    obj["useridV2"] = "";
                }
                if (LTBaseDataCollector.GetInstance().RoleInfo != null)
                {
                    obj["roleId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleId);
                    obj["roleName"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleName);
                    obj["logicDeployNodeCode"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.GameServerId);

                }
                else
                {
                    obj["roleId"] = "";
                    obj["roleName"] = "";
                    obj["logicDeployNodeCode"] = "";
                }

                LTBaseSdkLog.Log("LTStatisticsLog end sendGameInfoLog logID:" + logID + " logKey : " + logKey);
                // The log key and log value are both passed on unchanged to sendStrategyLog, which
                // chooses whether to store or post.
                sendStrategyLog(logID, logKey, obj.ToJson());
            }
            catch (Exception e)
            {
                // Any failure inside the try is logged and swallowed. This includes a non-numeric
                // logID in sendStrategyLog and an exception thrown while a request is being built.
                LTBaseSdkLog.Log("LTStatisticsLogsendGameinfoLog e = " + e.Message);
            }
        }

        /// <summary>
        /// Each call builds a new object, so it replaces the shared special attributes rather than
        /// merging into them. Values stay strings.
        /// </summary>
        public static void setModeSpecialAttributes(Dictionary<string, string> logValue)
        {
            JsonData obj = new JsonData();
            if (logValue != null)
            {
                foreach (KeyValuePair<string, string> kv in logValue)
                {
                    obj[kv.Key] = kv.Value;
                }
            }
            LTStatisticsData.mSpecialAttr = obj.ToJson();
        }

        public static void cleanModeSpecialAttributes()
        {
            // Empties the shared attributes until setModeSpecialAttributes is called again.
            LTStatisticsData.mSpecialAttr = "";
        }

        /// <summary>
        /// 停止心跳上报
        /// </summary>
        public void stopModeHeartBeatLog()
        {
            // Only stops the timer; this method does not clear the collector's reference.
            // analysisStaticsLogs creates a new heartbeat only when that reference is null.
            if (LTBaseDataCollector.GetInstance().getLTStatisticsHeartBeat() != null)
            {
                LTBaseDataCollector.GetInstance().getLTStatisticsHeartBeat().DestroyStatisticsHeartBeat();
            }
        }




        /// <summary>
        /// 按策略入库并发送日志
        /// </summary>
        /// <param name="logID"></param>
        /// <param name="logKey"></param>
        /// <param name="logVal"></param>
        private void sendStrategyLog(string logID, string logKey, string logVal)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendStrategyLog start：" + logID);
            // mType is read once per call. It is checked only for ids outside the immediate list,
            // so mType 9 never blocks ids such as 1 or 15.
            int type = LTStatisticsData.mType;
            // For a non-numeric id, int.Parse throws FormatException before any field is set.
            int iLogID = int.Parse(logID);
            // These fields carry the log on to the later steps, so a second call on the same
            // instance overwrites them.
            mLogKey = logKey;
            mLogVal = logVal;
            mLogID = iLogID;

            LTBaseSdkLog.Log("LTStatisticsLog mLogKey = " + mLogKey + " mLogVal = " + mLogVal + " mLogID = " + mLogID + " type = " + type);

            // The immediate ids are 0, 1, 11, 15, 114, 115, 3001, 3002, 3003, 5001, 2, 3, 7 and 6.
            // They are posted without the mType or legality checks.
            if (iLogID == InitLogId || //初始化日志立即发送
                        iLogID == HeartBeatLogId ||// 心跳日志立即发送
                        iLogID == DeviceExceptionLogId ||//设备异常日志
                        iLogID == LogonFailLogId ||//登录验证失败日志
                        iLogID == SdkDebugLogId ||//debug日志
                        iLogID == AnalyticsLogId || //分析日志
                        iLogID == SDK_INIT_START ||
                        iLogID == SDK_INIT_SUCCES ||
                        iLogID == SDK_UPDATE_START ||
                        iLogID == 5001 ||
                        iLogID == 2 || //2 注册也立即发送
                        iLogID == 3 || //3 登录日志也立即发送
                        iLogID == 7 ||//7 后补日志立即发送
                        iLogID == 6 //6 违规行为立即发送
                        )
            {

                // Of the immediate ids, all except 0, 1, 15 and 114 are first stored as DATA_ADD.
                // Example: id 2 is stored and then sent; id 1 is sent with no new row.
                if (iLogID == DeviceExceptionLogId ||
                    iLogID == AnalyticsLogId ||
                    iLogID == SDK_INIT_START ||
                    iLogID == SDK_INIT_SUCCES ||
                    iLogID == SDK_UPDATE_START ||
                    iLogID == 5001 ||
                    iLogID == 2 || //2 注册也立即发送
                    iLogID == 3 || //3 登录日志也立即发送
                    iLogID == 7 ||//7 后补日志立即发送
                    iLogID == 6 //6 违规行为立即发送
                    )
                {
                    LTStatisticsDBOption.GetInstance().addStatisticsInfo(logID, mLogKey, mLogVal, DATA_ADD);
                }
                // mLogID equals iLogID at this point. sendStatisticsRequest still sends nothing if
                // phone info is missing.
                sendStatisticsRequest(mLogID);
            }
            else if (type == 9) //关闭心跳日志也不发送
            {
                // Example: with mType 9, id 4 is neither stored nor sent, and the heartbeat timer
                // is stopped.
                stopModeHeartBeatLog();
            }
            else
            {
                if (mStatisticsData.DetermineLegalLog(logID))
                {
                    LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode DetermineLegalLog：" + logID);
                    // The result decides the action. 0 stores and sends; 1 stores only; 2 stores,
                    // and sends only when mType is 0. -1 and any other value drop the log.
                    // Example: result 2 with mType 5 leaves an unsent DATA_ADD row.
                    switch (mStatisticsData.DetermineSpecialLogs(logID))
                    {
                        case -1:
                            //非法
                            break;
                        case 0://正常 入库并且发送
                            LTStatisticsDBOption.GetInstance().addStatisticsInfo(logID, mLogKey, mLogVal, DATA_ADD);
                            sendStatisticsRequest(mLogID);
                            break;
                        case 1:
                            //入库但不发送
                            LTStatisticsDBOption.GetInstance().addStatisticsInfo(logID, mLogKey, mLogVal, DATA_ADD);
                            break;
                        case 2:
                            //入库但不发送
                            LTStatisticsDBOption.GetInstance().addStatisticsInfo(logID, mLogKey, mLogVal, DATA_ADD);
                            if (type == 0)//只有在有条件的是发送sdk事件型的日志
                            {
                                sendStatisticsRequest(mLogID);
                            }
                            break;
                    }
                }
                else
                {
                    // A log rejected by DetermineLegalLog is neither stored nor sent.
                    LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode 不允许发送 sendStrategyLog：" + logID);
                    //非法
                }
            }

        }

        private void sendStatisticsRequest(int logId)
        {
            // Without phone info nothing is sent, and any row stored just before stays DATA_ADD.
            if (LTBaseDataCollector.GetInstance().MapPhoneInfo == null) //没有初始化手机信息不发sdk统计日志
            {
                return;

            }
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendStatisticsRequest logId：" + logId);
            // Passes the mLogID field rather than logId; sendStrategyLog set both to the same
            // value.
            mStatisticsDataFlag = mStatisticsData.getStatisticsLogsInfo(mLogID, mLogKey, mLogVal, DATA_ADD);
            //本次发送日志数据库字段置为正在发送中
            if (mStatisticsDataFlag != null)
            {
                // Rows are marked DATA_SENDING before posting, so the listeners can later set them
                // back to DATA_ADD or delete them. If no rows come back, the request is still
                // sent, with a null flag array.
                LTStatisticsDBOption.GetInstance().updataStatisticsInfoMore(mStatisticsDataFlag, DATA_SENDING);
            }
            sendStatistics();
        }
        /// <summary>
        /// 发送日志
        /// </summary>
        private void sendStatistics()
        {
            // The heartbeat id gets OnHeaderCompleteListener. Every other id gets
            // OnCompleteListener, which can also start the heartbeat timer.
            if (mLogID == HeartBeatLogId)
            {
                sendHeartBeatHttpData(mLogID);
            }
            else
            {
                sendHttpData(mLogID);
            }

        }

        /// <summary>
        /// 发送心跳日志
        /// </summary>
        /// <param name="logId"></param>
        private void sendHeartBeatHttpData(int logId)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendHeartBeatHttpData start logId： " + logId);
            int pageIndex = 0;
            // Nothing in the loop body changes SendingLogNumber, so the loop ends only once the
            // value read from mStatisticsData reaches zero. Pages are requested with indexes 0, 1,
            // 2 and so on.
            while (mStatisticsData.SendingLogNumber > 0)
            {
                sendHeadertHttpRequest(mStatisticsData.createStatisticsRequestPacket(pageIndex));
                pageIndex++;
            }
        }

        //发送日志

        private void sendHttpData(int logId)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendHttpData logId：" + logId);
            int pageIndex = 0;
            while (mStatisticsData.SendingLogNumber > 0)
            {
                // mRep keeps the last page built.
                mRep = mStatisticsData.createStatisticsRequestPacket(pageIndex);
                sendHttpRequest(mRep);
                pageIndex++;
            }
        }

        /// <summary>
        /// 发送请求日志标识
        /// </summary>
        /// <param name="sendRes"></param>
        private void sendHeadertHttpRequest(string sendRes)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendHeadertHttpRequest start");
            // Each page gets its own network object and listener, and all of them share
            // mStatisticsDataFlag.
            new LTStatisticsNetWork(new OnHeaderCompleteListener(mStatisticsData, mStatisticsDataFlag)).sendLogs(sendRes, mStatisticsDataFlag);
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="sendRes"></param>
        private void sendHttpRequest(string sendRes)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode sendHttpRequest start");
            new LTStatisticsNetWork(new OnCompleteListener(mStatisticsData, mStatisticsDataFlag)).sendLogs(sendRes, mStatisticsDataFlag);
        }

        /// <summary>
        /// 请求之后 结果处理
        /// </summary>
        class OnCompleteListener : IOnCompleteListener
        {
            /// <summary>
            /// Holds the data object and flag array captured when the request was built, not values
            /// read again when the reply arrives.
            /// </summary>
            private string[] mStatisticsDataFlag;
            private LTStatisticsData mStatisticsData;

            public OnCompleteListener(LTStatisticsData data, string[] dataflag)
            {
                mStatisticsData = data;
                mStatisticsDataFlag = dataflag;
            }

            public void OnCompleteSuccess(string res, string[] dataFlag)
            {
                LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode OnCompleteListener OnCompleteSuccess");
                analysisStaticsLogs(res, dataFlag);
            }

            public void OnCompleteFail(int code, string msg)
            {
                LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode OnCompleteListener OnCompleteFail code:" + code + " msg:" + msg);
                if (mStatisticsDataFlag != null)
                {
                    // A failed request sets the rows back to DATA_ADD, so they are no longer
                    // marked as sending.
                    LTStatisticsDBOption.GetInstance().updataStatisticsInfoMore(mStatisticsDataFlag, DATA_ADD);
                }
            }
            public void analysisStaticsLogs(string res, string[] dataFlag)
            {
                // The first non-empty reply while no heartbeat exists creates one and starts its
                // timer. The timer's first tick comes 100 ms later.
                if (!OBRARAUtils.isEmpty(res) && LTBaseDataCollector.GetInstance().getLTStatisticsHeartBeat() == null)
                {
                    LTBaseDataCollector.GetInstance().setLTStatisticsHeartBeat(new LTStatisticsHeartBeat());
                    LTBaseDataCollector.GetInstance().getLTStatisticsHeartBeat().CreateStatisticsHeartBeat();
                }
                if (res != null)
                {
                    // saveServerLogInfo decides the outcome. False sets the rows back to DATA_ADD,
                    // preferring the dataFlag handed back by the network layer. True deletes the
                    // rows captured at construction.
                    bool saveFlag = mStatisticsData.saveServerLogInfo(res);
                    LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode analysisStaticsLogs saveFlag" + saveFlag + " dataFlag:" + dataFlag);

                    if (!saveFlag)
                    {
                        if (dataFlag != null)
                        {
                            LTStatisticsDBOption.GetInstance().updataStatisticsInfoMore(dataFlag, DATA_ADD);
                        }
                        else if (mStatisticsDataFlag != null)
                        {
                            LTStatisticsDBOption.GetInstance().updataStatisticsInfoMore(mStatisticsDataFlag, DATA_ADD);
                        }
                    }
                    else if (mStatisticsDataFlag != null)
                    {
                        LTStatisticsDBOption.GetInstance().deleteStatisticsInfoMore(mStatisticsDataFlag);
                    }
                }
                else if (dataFlag != null)
                {
                    // A null reply with a flag array sets those rows back to DATA_ADD.
                    LTStatisticsDBOption.GetInstance().updataStatisticsInfoMore(dataFlag, DATA_ADD);
                }
            }
        }

        /// <summary>
        /// 发送日志请求结果处理
        /// </summary>
        class OnHeaderCompleteListener : IOnCompleteListener
        {
            /// <summary>
            /// Handles replies to heartbeat posts. Unlike OnCompleteListener, it never starts a
            /// heartbeat.
            /// </summary>
            private string[] mStatisticsDataFlag;
            private LTStatisticsData mStatisticsData;

            public OnHeaderCompleteListener(LTStatisticsData data, string[] dataflag)
            {
                mStatisticsData = data;
                mStatisticsDataFlag = dataflag;
            }

            public void OnCompleteSuccess(string res, string[] dataFlag)
            {
                LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode OnHeaderCompleteListener OnCompleteSuccess");
                analysisStaticLogsHeader(res, dataFlag);
            }

            public void OnCompleteFail(int code, string msg)
            {
                LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsMode OnHeaderCompleteListener OnCompleteFail code:" + code + " msg:" + msg);
                if (mStatisticsDataFlag != null)
                {
                    LTStatisticsDBOption.GetInstance().updataStatisticsInfoMore(mStatisticsDataFlag, DATA_ADD);
                }
            }

            public void analysisStaticLogsHeader(string res, string[] dataFlag)
            {
                if (res != null)
                {
                    // If a reply arrives and saving succeeds, the captured rows are deleted, as in
                    // analysisStaticsLogs.
                    bool saveFlag = mStatisticsData.saveServerLogInfo(res);
                    if (!saveFlag)
                    {
                        if (dataFlag != null)
                        {
                            LTStatisticsDBOption.GetInstance().updataStatisticsInfoMore(dataFlag, DATA_ADD);
                        }
                        else if (mStatisticsDataFlag != null)
                        {
                            // When saving fails and no dataFlag came back, the captured rows are
                            // deleted here, whereas OnCompleteListener sets them back to DATA_ADD.
                            LTStatisticsDBOption.GetInstance().deleteStatisticsInfoMore(mStatisticsDataFlag);
                        }
                    }
                    else if (mStatisticsDataFlag != null)
                    {
                        LTStatisticsDBOption.GetInstance().deleteStatisticsInfoMore(mStatisticsDataFlag);
                    }
                }
                else if (dataFlag != null)
                {
                    LTStatisticsDBOption.GetInstance().updataStatisticsInfoMore(dataFlag, DATA_ADD);
                }
            }
        }


    }

}
