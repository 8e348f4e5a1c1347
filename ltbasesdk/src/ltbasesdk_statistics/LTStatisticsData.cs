/*
 * Builds the JSON request body for statistics uploads and holds the settings the server sends
 * back. saveServerLogInfo writes page size, period, type, upload URL and version into static
 * fields that every instance shares. getStatisticsLogsInfo loads stored log rows from
 * LTStatisticsDBOption into mDataInfo and sets mSendingLogNumber. createStatisticsRequestPacket
 * then refreshes account and role data from LTBaseDataCollector and serialises one page of
 * mDataInfo per call. After one load, the page index passed in must start at 0 and rise by one per
 * call, because getLogsInfo uses up mSendingLogNumber as pages are taken.
 */
using System;
using System.Collections.Generic;
using LitJson;
using ltbasesdk;

namespace ltbasesdk_statistics
{
    public class LTStatisticsData
    {
        /// <summary>
        /// Upload address; setStatisticsUrl replaces it only with non-empty values, and it is also
        /// copied into the device object as lauchServer.url.
        /// </summary>
        private static string mStatisticsUrl;
        private static string mVersion = "1.0";
        /// <summary>
        /// These defaults stay in force until saveServerLogInfo reads a successful reply; pagesize
        /// is required there, while period and type are optional.
        /// </summary>
        public static int mPeriod = 300;
        public static int mType = 0;
        public static int mPageSize = 20;
        public static string mSpecialAttr = "";
        private LogAccountInfo mAccountInfo = new LogAccountInfo();
        private LogRoleInfo mRoleInfo = new LogRoleInfo();
        /// <summary>
        /// Static, so it is shared across instances; null means no log id is legal and an empty
        /// list means every id is.
        /// </summary>
        public static List<string> validLogsInfo;
        /// <summary>
        /// Count of loaded rows not yet placed in a request page; getStatisticsLogsInfo sets it and
        /// getLogsInfo lowers it page by page.
        /// </summary>
        public int mSendingLogNumber;
        private List<LogConfigsInfo> logConfigsInfos;
        /// <summary>
        /// Rows from the last getStatisticsLogsInfo call, in the order they are paged out.
        /// </summary>
        private LogDataInfo[] mDataInfo;

        public LTStatisticsData()
        {
        }

        public static String getStatisticsUrl()
        {
            return mStatisticsUrl;
        }

        /// <summary>
        /// Null or empty input keeps the previous URL.
        /// </summary>
        public static void setStatisticsUrl(String statisticsUrl)
        {
            if (!OBRARAUtils.isEmpty(statisticsUrl))
            {
                mStatisticsUrl = statisticsUrl;
            }
        }

        /// <summary>
        /// Copies the current user from LTBaseDataCollector through getNotNull; with no user, every
        /// field is blanked so values from an earlier call are not sent again.
        /// </summary>
        public void setAccountInfo()
        {
            if (LTBaseDataCollector.GetInstance().UserInfo != null)
            {
                mAccountInfo.accountName = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserName);
                mAccountInfo.userPhone = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserPhone);
                mAccountInfo.userEmail = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserEmail);
                // The user-centre URL is read from InitDataInfo, not from UserInfo.
                mAccountInfo.ucenter = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl);
                mAccountInfo.uid = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID);
                mAccountInfo.uidv1 = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID_V1);
                mAccountInfo.uidv2 = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID_V2);
            }
            else
            {
                mAccountInfo.accountName = "";
                mAccountInfo.userPhone = "";
                mAccountInfo.userEmail = "";
                mAccountInfo.ucenter = "";
                mAccountInfo.uid = "";
                mAccountInfo.uidv1 = "";
                mAccountInfo.uidv2 = "";
            }
        }

        /// <summary>
        /// Same refresh pattern as setAccountInfo, for the current role; the game server name is
        /// sent as logicDeployNodeCode.
        /// </summary>
        public void setRoleInfo()
        {
            if (LTBaseDataCollector.GetInstance().RoleInfo != null)
            {
                mRoleInfo.logicDeployNodeCode = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.GameServerName);
                mRoleInfo.roleId = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleId);
                mRoleInfo.roleName = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleName);
            }
            else
            {
                mRoleInfo.logicDeployNodeCode = "";
                mRoleInfo.roleId = "";
                mRoleInfo.roleName = "";
            }
        }

        public int SendingLogNumber
        {
            get => mSendingLogNumber;
            set => mSendingLogNumber = value;
        }

        /// <summary>
        /// Replaces the static allow list with a fresh copy of
        /// LTStatisticsConstant.DefaultValidLogID, dropping any ids held before.
        /// </summary>
        public void initValidLogsInfo()
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsData initValidLogsInfo");
            validLogsInfo = null;
            validLogsInfo = new List<string>();
            foreach (var logstr in LTStatisticsConstant.DefaultValidLogID)
            {
                validLogsInfo.Add(logstr);
            }
        }

        /// <summary>
        /// Parses the server reply and updates the static settings; it returns false only when the
        /// reply has errorCode and no validLogs key.
        /// </summary>
        public bool saveServerLogInfo(String resInfo)
        {
            var isSucc = true;
            try
            {
                LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsData saveServerLogInfo resInfo:" + resInfo);
                var jsonInfo = JsonMapper.ToObject(resInfo);

                if (!jsonInfo.Keys.Contains("validLogs") && jsonInfo.Keys.Contains("errorCode")) return false;

                //成功的情况下获取参数
                mPageSize = (int)jsonInfo["pagesize"];
                // pagesize is read without a key check just above; a missing key or wrong type
                // throws into the empty catch, keeps the settings already written, and the method
                // still returns true.
                if (jsonInfo.Keys.Contains("period")) mPeriod = (int)jsonInfo["period"];
                if (jsonInfo.Keys.Contains("type")) mType = (int)jsonInfo["type"];

                setStatisticsUrl((string)jsonInfo["url"]);
                mVersion = (string)jsonInfo["version"];
            }
            catch
            {
            }

            return isSucc;
        }

        /// <summary>
        /// count is the zero-based page index handed to getLogsInfo; account and role are refreshed
        /// first so each page carries the current user.
        /// </summary>
        public String createStatisticsRequestPacket(int count)
        {
            setAccountInfo();
            setRoleInfo();
            var requestInfo = new JsonData();
            try
            {
                var account = new JsonData();
                var role = new JsonData();
                requestInfo["device"] = getDeviceObject();

                //account info
                account["accountName"] = mAccountInfo.accountName;
                account["userPhone"] = mAccountInfo.userPhone;
                account["userEmail"] = mAccountInfo.userEmail;
                var accountMap = new JsonData();
                accountMap["url"] = mAccountInfo.ucenter;

                account["ucenter"] = accountMap;

                account["uid"] = mAccountInfo.uid;
                account["useridV1"] = mAccountInfo.uidv1;
                account["useridV2"] = mAccountInfo.uidv2;

                requestInfo["account"] = account;

                //role info
                role["logicDeployNodeCode"] = mRoleInfo.logicDeployNodeCode;
                role["roleId"] = mRoleInfo.roleId;
                role["roleName"] = mRoleInfo.roleName;

                requestInfo["role"] = role;

                requestInfo["specAttr"] = mSpecialAttr;

                //logs info
                requestInfo["logs"] = getLogsInfo(count);

                requestInfo["pagesize"] = mPageSize;
                // period and type are sent as strings, while pagesize stays a number.
                requestInfo["period"] = mPeriod.ToString();
                requestInfo["time"] = OBRARAUtils.getTimeDate();
                requestInfo["type"] = mType.ToString();
                requestInfo["version"] = mVersion;
                requestInfo["signKey"] = "";
                requestInfo["apkMd5"] = "";
            }
            catch (JsonException)
            {
            }

            return requestInfo.ToJson();
        }

        /// <summary>
        /// Loads rows matching infoFlag into mDataInfo and returns their DK_ID values, or null when
        /// there are none. For ids 1 and 114 the caller's own logKey and logVal become an extra
        /// first entry, even when the database returns nothing.
        /// </summary>
        public String[] getStatisticsLogsInfo(int logID, string logKey, string logVal, string infoFlag)
        {
            var log_id = logID;
            String[] mlogID = null;
            List<Dictionary<string, object>> mNodes = null;
            mNodes = LTStatisticsDBOption.queryStatisticsInfo(infoFlag);
            LTBaseSdkLog.Log("LTStatisticsLog getStatisticsLogsInfo logId : " + log_id);
            // When the query returns null and the id is not 1 or 114, nothing is loaded and
            // mDataInfo and mSendingLogNumber keep their old values.
            if (mNodes != null || log_id == 1 ||
                log_id == 114)
            {
                var jsonNum = 0;
                if (mNodes != null)
                {
                    jsonNum = mNodes.Count;
                    if (jsonNum > 0)
                    {
                        mlogID = new string[jsonNum];

                        for (int i = 0; i < jsonNum; i++)
                        {
                            var info = mNodes[i];
                            mlogID[i] = Convert.ToString(info["DK_ID"]);
                        }
                    }
                }

                //BI特殊格式日志
                if (log_id == 1 ||
                    log_id == 114) jsonNum += 1;

                // For id 1 or 114 with 3 stored rows, jsonNum becomes 4: slot 0 holds the caller's
                // log and slots 1 to 3 hold the rows.
                mDataInfo = new LogDataInfo[jsonNum];

                if (log_id == 0 ||
                    log_id == 1 ||
                    log_id == 114)
                {
                    var totalIndex = 0;
                    mDataInfo[totalIndex] = new LogDataInfo();
                    // For id 0 the last stored row is moved to the front; rows A, B, C are sent as
                    // C, A, B.
                    if (log_id == 0)
                    {
                        var info = mNodes[jsonNum - 1];
                        mDataInfo[totalIndex].logId = (string)info["INFOID"];
                        mDataInfo[totalIndex].logKey = (string)info["INFOKEY"];
                        mDataInfo[totalIndex].logVal = (string)info["INFOVAL"];
                    }
                    else if (log_id == 1 ||
                             log_id == 114)
                    {
                        mDataInfo[totalIndex].logId = logID.ToString();
                        mDataInfo[totalIndex].logKey = logKey;
                        mDataInfo[totalIndex].logVal = logVal;
                    }

                    totalIndex += 1;
                    // jsonNum - 1 covers every stored row for ids 1 and 114, and every row but the
                    // last for id 0, since that row already sits first.
                    for (int i = 0; i < jsonNum - 1; i++)
                    {
                        var info = mNodes[i];
                        mDataInfo[totalIndex] = new LogDataInfo();
                        mDataInfo[totalIndex].logId = (string)info["INFOID"];
                        mDataInfo[totalIndex].logKey = (string)info["INFOKEY"];
                        mDataInfo[totalIndex].logVal = (string)info["INFOVAL"];
                        totalIndex += 1;
                    }
                }
                else
                {
                    for (int i = 0; i < jsonNum; i++)
                    {
                        var info = mNodes[i];
                        mDataInfo[i] = new LogDataInfo();
                        mDataInfo[i].logId = (string)info["INFOID"];
                        mDataInfo[i].logKey = (string)info["INFOKEY"];
                        mDataInfo[i].logVal = (string)info["INFOVAL"];
                    }
                }

                // Starts the countdown that getLogsInfo reduces as pages are built.
                mSendingLogNumber = jsonNum;
            }

            return mlogID;
        }

        /// <summary>
        /// A null allow list rejects every id, an empty list accepts every id, and otherwise the id
        /// must match an entry exactly.
        /// </summary>
        public bool DetermineLegalLog(string logId)
        {
            var legalLog = false;
            if (validLogsInfo != null)
            {
                var inum = validLogsInfo.Count;
                LTBaseSdkLog.Log("LTStatisticsLog validLogsInfo : " + validLogsInfo);

                if (inum == 0) legalLog = true;
                else
                {
                    for (var i = 0; i < inum; i++)
                    {
                        if (logId.Equals(validLogsInfo[i]))
                        {
                            legalLog = true;
                            break;
                        }
                    }
                }
            }

            return legalLog;
        }

        /// <summary>
        /// Returns the periodicity of the first config whose logid matches, or 2 when the list is
        /// null or nothing matches; int.Parse throws on text that is not a number.
        /// </summary>
        public int DetermineSpecialLogs(string logId)
        {
            var periodicity = 2;

            if (logConfigsInfos != null)
            {
                var inum = logConfigsInfos.Count;
                for (var i = 0; i < inum; i++)
                {
                    var info = logConfigsInfos[i];
                    if (logId.Equals(info.logid))
                    {
                        periodicity = int.Parse(info.periodicity);
                        break;
                    }
                }
            }

            return periodicity;
        }

        private JsonData getDeviceObject()
        {
            var device = new JsonData();
            try
            {
                var sdkInfo = new JsonData();

                var s = "";
                // A failure to get the random device id is ignored, so s stays empty when it goes
                // through getHeaderValue.
                try
                {
                    s = LTBaseAccountNetLoginQuick.GetUserRandomDeviceId();
                }
                catch (Exception)
                {
                }

                device["deviceUniqueId"] = OBRARAUtils.getHeaderValue(s);
                device["logDeviceId"] = OBRARAUtils.getLogDeviceId();
                device["idfa"] = "";
                device["imei"] = "";
                var mapLauchServer = new JsonData();
                mapLauchServer["url"] = mStatisticsUrl;
                device["lauchServer"] = mapLauchServer;
                device["mac"] = OBRARAUtils.getHeaderValue(LTBaseDataCollector.GetInstance().MapPhoneInfo["p_info_mac"]);
                device["openuuid"] = "";
                sdkInfo["platform"] = LTBaseDataCollector.GetInstance().DataLocalInfo.DeviceGroupID;
                sdkInfo["locale"] = LTBaseDataCollector.GetInstance().DataLocalInfo.LocaleID;
                device["sdkInfo"] = sdkInfo;
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log("LTStatisticsLogJSONException e = " + e);
            }

            return device;
        }

        /// <summary>
        /// Fills page number count: it starts at count * pageSize and takes up to pageSize rows,
        /// limited by what mSendingLogNumber says is left. With 45 rows and a page size of 20,
        /// count 0 sends rows 0 to 19 and leaves 25, count 1 sends 20 to 39 and leaves 5, and count
        /// 2 sends 40 to 44 and leaves 0.
        /// </summary>
        private JsonData getLogsInfo(int count)
        {
            var logJsonArray = new JsonData();
            if (mDataInfo != null && mDataInfo.Length > 0)
            {
                var mRequestDataNum = mSendingLogNumber;
                var pageSize = mPageSize;
                // A short final page sends everything left and sets the remainder to zero.
                if (mRequestDataNum < pageSize)
                {
                    mSendingLogNumber = 0;
                }
                else
                {
                    mSendingLogNumber = mRequestDataNum - pageSize;
                    mRequestDataNum = pageSize;
                }

                LTBaseSdkLog.Log("LTStatisticsLoggetLogsInfo count=" + count + " pageSize=" + pageSize +
                                   "  dataNum = " + mRequestDataNum);
                for (var i = count * pageSize; i < mRequestDataNum + count * pageSize; i++)
                {
                    logJsonArray.Add(createSubUpdateData(
                        mDataInfo[i].logId, mDataInfo[i].logKey, mDataInfo[i].logVal));
                }
            }

            return logJsonArray;
        }

        /// <summary>
        /// infoVal holds JSON text and is parsed back into a nested value; an empty value becomes
        /// an empty JsonData, and a JsonException during parsing returns the entry without val.
        /// </summary>
        private JsonData createSubUpdateData(String infoID, String infoKey, String infoVal)
        {
            var logObject = new JsonData();
            try
            {
                logObject["id"] = infoID;
                logObject["key"] = infoKey;
                
                if (!OBRARAUtils.isEmpty(infoVal))
                {
                    logObject["val"] = JsonMapper.ToObject(infoVal);
                }
                else
                {
                    logObject["val"] = new JsonData();
                }
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log("LTStatisticsLogJSONException e = " + e);
            }

            return logObject;
        }
    }

    /// <summary>
    /// Per-log settings read by DetermineSpecialLogs; periodicity is kept as text and parsed there.
    /// </summary>
    internal class LogConfigsInfo
    {
        public string logid = "";
        public string logkey = "";
        public string periodicity = "";
    }

    internal class LogAccountInfo
    {
        public string accountName = "";
        public string userPhone = "";
        public string userEmail = "";
        public string ucenter = "";
        public string uid = "";
        public string uidv1 = "";
        public string uidv2 = "";
    }

    internal class LogRoleInfo
    {
        public string logicDeployNodeCode = "";
        public string roleId = "";
        public string roleName = "";
    }

    /// <summary>
    /// One stored log row: its id, its key and the JSON text of its value.
    /// </summary>
    internal class LogDataInfo
    {
        public string logId = "";
        public string logKey = "";
        public string logVal = "";
    }
}
