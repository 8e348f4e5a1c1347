/*
 * Asks the server whether login and activity notices exist and returns the reply's data object to
 * an LTBaseNativeNoticeNet_Net_callback. The constructor builds the endpoint once from the front
 * URL's scheme and host plus a fixed status path. sendGetNotice builds a JSON body with the notice
 * type and a server id and encrypts it into the secretStr query parameter of a POST.
 * OnRequestFinished decrypts the reply and passes it to Response, which calls Success for status
 * "0" and Fail otherwise. A flag drops new requests while one is pending.
 */
using BestHTTP;
using System;
using UnityEngine;

namespace ltbasesdk
{
    public class LTBaseNativeNoticeNet : LTBaseNetWork
    {
        private LTBaseNativeNoticeNet_Net_callback mCallback = null;
        /// <summary>
        /// Set just before sending and cleared at the top of Response, which runs after every
        /// completion, including one with no response.
        /// </summary>
        private bool isConnectioning = false; 
        private const string LoginSubURL = "/api/sdk/notice/status.htm";
        private string NoticeUrl = null;
        /// <summary>
        /// Declared again in this class, so sendGetNotice reaches this startTask and its Run rather
        /// than the base pair, which would send the payload as the body.
        /// </summary>
        protected void startTask(string url, string data)
        {
            this.requestUrl = url;
            this.Run(data);
        }
        protected void Run(System.Object data)
        {
            LTBaseSdkLog.Log("url == " + this.requestUrl);
            LTBaseSdkLog.Log("data == " + data);
            // The encrypted payload goes into the URL as secretStr and the POST carries no body.
            // The headers come from the data collector.
            string res = LTBaseSdkDes.LTBASE_Encrypt((string)data);
            LTBaseSdkLog.Log("dataEn == " + res);
            request = new HTTPRequest(new System.Uri(this.requestUrl + "?secretStr=" + res), HTTPMethods.Post, false, true, OnRequestFinished);
            request.SetHeaderList(LTBaseDataCollector.GetInstance().getNetHeader());
            request.Send();
        }

        /// <summary>
        /// Bound by Run as the completion handler. Non-empty text is decrypted, and a missing
        /// response is logged with the request's exception. Response then runs with null, which
        /// becomes Fail.
        /// </summary>
        protected void OnRequestFinished(HTTPRequest request, HTTPResponse response)
        {
            string res = null;
            if (response != null)
            {
                LTBaseSdkLog.Log("fanhui" + response.StatusCode);
                string datares = response.DataAsText;
                LTBaseSdkLog.Log("Request Finished!Text received DataAsText: " + response.DataAsText);
                if (!OBRARAUtils.isEmpty(datares))
                {
                    res = LTBaseSdkDes.LTBASE_Decrypt(datares);
                }
            }
            else
            {
                LTBaseSdkLog.Log("response == null url: " + this.requestUrl + "  reason : " + request.Exception);
                LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("SDK_NetError","网络错误","SDK_NetError", "网络错误", "URL == " + requestUrl + "  Error Info: " + request.Exception);
            }
            LTBaseSdkLog.Log("res: " + res);
            this.Response(res);
        }

        public LTBaseNativeNoticeNet(LTBaseNativeNoticeNet_Net_callback callback)
        {
            this.mCallback = callback;     

            // Computed once. If the init data's front URL is empty, the stored URL is empty and
            // every sendGetNotice fails at once with Fail(-1, "").
            NoticeUrl = getNoticetUrl();
        }

        private string getNoticetUrl()
        {
            string gscFrontUrl = LTBaseDataCollector.GetInstance().InitDataInfo.GscFrontUrl;
            if (OBRARAUtils.isEmpty(gscFrontUrl))
            {
                return "";
            }

            string tempInitUrl = "";
            string tempHeadHttp = "";
            if (gscFrontUrl.StartsWith("http://"))
            {
                tempHeadHttp = gscFrontUrl.Substring("http://".Length);
                int slashIndex = tempHeadHttp.IndexOf("/");
                tempInitUrl = "http://" + (slashIndex < 0 ? tempHeadHttp : tempHeadHttp.Substring(0, slashIndex));
            }
            else if (gscFrontUrl.StartsWith("https://"))
            {
                tempHeadHttp = gscFrontUrl.Substring("https://".Length);
                int slashIndex = tempHeadHttp.IndexOf("/");
                tempInitUrl = "https://" + (slashIndex < 0 ? tempHeadHttp : tempHeadHttp.Substring(0, slashIndex));
            }
            LTBaseSdkLog.Log("service tempInitUrl =" + tempInitUrl);
            return tempInitUrl + LoginSubURL;
        }

        /// <summary>
        /// Always returns false. It hides no loading indicator, since sendGetNotice never shows
        /// one.
        /// </summary>
        protected override bool Response(string data)
        {
            this.isConnectioning = false;
            LitJson.JsonData jsondata = null;
            if (data == null || data.Length <= 0)
            {
                if (mCallback != null)
                {
                    mCallback.Fail(-1,"");
                }

                return false;
            }

            string status = null;
            try
            {
                jsondata = LitJson.JsonMapper.ToObject(data);
                string desc = (string)jsondata["desc"];
                status = (string)jsondata["status"];
                string reset = (string)jsondata["reset"];

                // Success requires a status of exactly "0". Any other status passes the whole
                // reply as JSON text to Fail as its description, while empty or unparsable replies
                // pass an empty description.
                if (!OBRARAUtils.isEmpty(status) && "0".Equals(status))
                {
                    mCallback.Success(jsondata["data"]);
                    return false;
                }
                mCallback.Fail(-1,jsondata.ToJson());
                return false;
            }
            catch (Exception e)
            {
                mCallback.Fail(-1,"");
            }
            return false;
        }

        public interface LTBaseNativeNoticeNet_Net_callback
        {
            void Fail(int code,String des);
            void Success(LitJson.JsonData data);
        }

        /// <summary>
        /// A call while a request is pending returns without any callback, so the manager's
        /// openNotice is not reached for it.
        /// </summary>
        public void sendGetNotice(string type, string serverId)
        {
            if (this.isConnectioning)
            {
                return;
            }
            if (OBRARAUtils.isEmpty(NoticeUrl))
            {
                mCallback.Fail(-1,"");
                return;
            }


            LitJson.JsonData mJsonData = new LitJson.JsonData();
          

            try
            {

                mJsonData["noticeType"] = type;
                // A non-empty serverId argument wins. Otherwise the current role's GameServerId is
                // used if present, and with neither the body holds only noticeType.
                if (!OBRARAUtils.isEmpty(serverId))
                {
                    mJsonData["serverId"] = serverId;
                }
                else
                {
                    if (LTBaseDataCollector.GetInstance().RoleInfo != null)
                    {
                        string targetRoleServerId = LTBaseDataCollector.GetInstance().RoleInfo.GameServerId;
                        if (!OBRARAUtils.isEmpty(targetRoleServerId))
                        {
                            mJsonData["serverId"] = targetRoleServerId;
                        }
                    } 
                }
            }
            catch (LitJson.JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }
            this.isConnectioning = true;
            this.startTask(NoticeUrl, mJsonData.ToJson());
        }
    }
}
