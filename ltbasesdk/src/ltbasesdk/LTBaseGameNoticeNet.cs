/*
 * Sends an encrypted notice-list request to a host taken from the init data and parses the
 * decrypted reply. The constructor builds the URL once. sendGetNotice wraps the type as
 * {"noticeType":...}, and startTask and Run post it. OnRequestFinished decrypts the body, and
 * Response then calls Success or Fail on the callback given to the constructor.
 */
using System;
using BestHTTP;
using LitJson;

namespace ltbasesdk
{
	public class LTBaseGameNoticeNet : LTBaseNetWork
	{
		private GameNoticeNet_Net_callback mCallback;
		private string NoticeUrl;

		public interface GameNoticeNet_Net_callback
		{
			void Fail(int code);
			void Success(JsonData data);
		}
		public LTBaseGameNoticeNet(GameNoticeNet_Net_callback callback)
		{
			mCallback = callback;
			NoticeUrl = getNoticetUrl();
		}
		public void sendGetNotice(string type)
		{
			// An empty URL means GscFrontUrl was missing; the callback fails with -1 and no
			// request is sent.
			if (OBRARAUtils.isEmpty(NoticeUrl))
			{
				mCallback.Fail(-1);
				return;
			}
			JsonData jsonData = new JsonData();
			try {
				jsonData["noticeType"] = type;
			} catch (JsonException) { }
			startTask(NoticeUrl, jsonData.ToJson());
		}


		protected void startTask(string url, string data)
		{
			requestUrl = url;
			Run(data);
		}

		protected void Run(object data)
		{
			LTBaseSdkLog.Log("url == " + requestUrl);
			LTBaseSdkLog.Log("data == " + data);
			// The encrypted JSON goes in the secretStr query parameter of the POST, not in its
			// body.
			string dataEn = LTBaseSdkDes.LTBASE_Encrypt((string)data);
			LTBaseSdkLog.Log("dataEn == " + dataEn);
			base.request = new HTTPRequest(new Uri(requestUrl + "?secretStr=" + dataEn), HTTPMethods.Post, isKeepAlive: false, disableCache: true, OnRequestFinished);
			request.SetHeaderList(LTBaseDataCollector.GetInstance().getNetHeader());
			request.Send();
		}

		protected void OnRequestFinished(HTTPRequest request, HTTPResponse response)
		{
			string dataDe = null;
			// Without a response, dataDe stays null, so Response ends in Fail(-1) after the
			// network error has been reported.
			if (response != null)
			{
				LTBaseSdkLog.Log("fanhui" + response.StatusCode);
				string dataAsText = response.DataAsText;
				LTBaseSdkLog.Log("Request Finished!Text received DataAsText: " + response.DataAsText);
				if (!OBRARAUtils.isEmpty(dataAsText))
				{
					dataDe = LTBaseSdkDes.LTBASE_Decrypt(dataAsText);
				}
			}
			else
			{
				LTBaseSdkLog.Log("response == null url: " + requestUrl + "  reason : " + request.Exception);
				LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("SDK_NetError", "网络错误", "SDK_NetError", "网络错误", "URL == " + requestUrl + "  Error Info: " + request.Exception);
			}
			LTBaseSdkLog.Log("res: " + dataDe);
			Response(dataDe);
		}
		private string getNoticetUrl()
        {
			string gscFrontUrl = LTBaseDataCollector.GetInstance().InitDataInfo.GscFrontUrl;
            if (OBRARAUtils.isEmpty(gscFrontUrl))
            {
				return "";
			}
			string tempInitUrl = "";
			string ServiceURL = "";
			if (gscFrontUrl.StartsWith("http://"))
			{
				tempInitUrl = gscFrontUrl.Substring("http://".Length);
				ServiceURL = "http://" + tempInitUrl.Split('/')[0];
			}
			else if (gscFrontUrl.StartsWith("https://"))
			{
				tempInitUrl = gscFrontUrl.Substring("https://".Length);
				ServiceURL = "https://" + tempInitUrl.Split('/')[0];
			}
			LTBaseSdkLog.Log("LTBaseSDKLogservice tempInitUrl =" + ServiceURL);
			return ServiceURL + "/api/sdk/notice/list.htm";
		}

        protected override bool Response(string data)
        {
			JsonData Response = null;
			if ((data == null) || (data.Length <= 0))
			{
				if (mCallback != null)
				{
					mCallback.Fail(-1);
				}
				return false;
			}
			try
			{
				Response = JsonMapper.ToObject(data);
				string Des = (string)Response["desc"];
				string status = (string)Response["status"];
				string reset = (string)Response["reset"];
				// Only a status of "0" succeeds, and then only the "data" node is passed on. Any
				// other status, or an exception while reading desc, status or reset, ends in
				// Fail(-1).
				if ((!OBRARAUtils.isEmpty(status)) && ("0".Equals(status)))
				{
					mCallback.Success(Response["data"]);
					return false;
				}
				else
				{
					mCallback.Fail(-1);
					return false;
				}
			}
			catch (Exception)
			{
				mCallback.Fail(-1);
			}
			return false;
        }
	}
}
