/*
 * Runs the user-center init request and reports the outcome to an IinitNetCallback. StartInit
 * sends a JSON with the service name, pCode and net source to the locally configured init URL.
 * Response lets InitDataInfo.parseToBaseInfo parse the reply; on success it updates the float
 * view, calls InitSuccess and starts the heartbeat. The flag passed to StartInit is handed back in
 * InitSuccess or InitFail.
 */
using UnityEngine;
using LitJson;

namespace ltbasesdk
{
    public class LTInitNetWork : LTBaseNetWork
    {
        public static int INIT_NET_INIT = 0;
        public static int INIT_NET_LOGIN = 1;
        /// <summary>
        /// This field is static, so every instance shares the flag. A setflag call or a later
        /// StartInit changes what a pending Response reports.
        /// </summary>
        private static int mFlag = INIT_NET_INIT;

        private IinitNetCallback mCallback;

        /// <summary>
        /// Blocks a second concurrent init on this instance: while it is true, StartInit returns
        /// without any callback. Response clears it.
        /// </summary>
        private bool isinitneting = false;

        public LTInitNetWork(IinitNetCallback callback)
        {
            mCallback = callback;
        }

        public void StartInit(int flag)
        {
			if (isinitneting)
			{
				return;
			}
			string initUrl = LTBaseDataCollector.GetInstance().DataLocalInfo.InitUrl;
			LTBaseSdkLog.Log("url === " + initUrl);
			LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_ucenterinit_start", "用户中心初始化开始", "初始化", "初始化", "url:" + LTBaseDataCollector.GetInstance().DataLocalInfo.InitUrl);
			if (string.IsNullOrEmpty(initUrl))
			{
				LTBaseSdkLog.Log(" 联网失败 INITURL == NULL ");
				LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_ucenterinit_fail", "用户中心初始化失败", "初始化", "初始化", "联网失败 INITURL == NULL");
				mCallback.InitFail(flag);
				return;
			}
			isinitneting = true;
			mFlag = flag;
			try
			{
				JsonData jsonData = new JsonData
				{
					["service"] = "palm.platform.ucenter.init",
				};
				// pCode joins the service, channel, device group and locale IDs with no separator.
				string pCode = LTBaseDataCollector.GetInstance().DataLocalInfo.ServiceID + LTBaseDataCollector.GetInstance().DataLocalInfo.ChannelID + LTBaseDataCollector.GetInstance().DataLocalInfo.DeviceGroupID + LTBaseDataCollector.GetInstance().DataLocalInfo.LocaleID;
				LTBaseSdkLog.Log("pCode" + pCode);
				jsonData["pCode"] = pCode;
				jsonData["netSourceInfo"] = LTBaseDataCollector.GetInstance().getNetSourceInfo();
				jsonData["netSource"] = "1";
				jsonData["userType"] = "";
				jsonData["signKey"] = "";
				jsonData["apkMd5"] = "";
				jsonData["extra_csharp"] = "";
				startTask(initUrl, jsonData.ToJson());
			}
			catch (JsonException ex)
			{
				LTBaseSdkLog.Log(" 联网失败 数据出现异常");
				LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_ucenterinit_fail", "用户中心初始化失败", "初始化", "初始化", " 联网失败 数据出现异常");
				LTBaseSdkLog.Log(ex.Message);
				mCallback.InitFail(flag);
			}
		}

		protected override bool Response(string res)
		{
			LTBaseSdkLog.Log(" Response response = " + res);
			// An empty reply fails with the stored flag and clears the in-progress mark.
			if (string.IsNullOrEmpty(res))
			{
				LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_ucenterinit_fail", "用户中心初始化失败", "初始化", "初始化", " 联网失败 返回的数据为null");
				isinitneting = false;
				mCallback.InitFail(mFlag);
				return true;
			}
			// The heartbeat starts only after InitSuccess has returned.
			if (LTBaseDataCollector.GetInstance().InitDataInfo.parseToBaseInfo(res))
			{
				LTBaseFloatView.GetInstance().updateWindowPosition();
				mCallback.InitSuccess(mFlag);
				LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_ucenterinit_success", "用户中心初始化成功", "初始化", "初始化", " 联网成功数据为:" + res);
				LTBaseDataCollector.GetInstance().getLTAccountHeartBeat().startHeartbeat(false);
			}
			else
			{
				LTBaseSdkLog.Log(" Response praseToBaseInfo fail = ");
				LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_ucenterinit_fail", "用户中心初始化失败", "初始化", "初始化", " 联网失败 返回的数据解析失败数据为:" + res);
				mCallback.InitFail(mFlag);
			}
			isinitneting = false;
			return true;
		}
		public bool isInitNeting()
		{
			return isinitneting;
		}
        public void setflag(int flag) 
        {
            mFlag = flag;
        }
    }
}
