/*
 * Base for the SDK's HTTP requests. startTask stores the URL, and Run POSTs the encrypted payload
 * as the UTF-8 request body with the data collector's headers. OnRequestFinished decrypts any
 * non-empty reply text and hands it to the subclass's Response, or hands null when nothing came
 * back.
 */
using BestHTTP;
using System;
using UnityEngine;

namespace ltbasesdk
{
    public abstract class LTBaseNetWork
    {
        protected string requestUrl;
        protected HTTPRequest request;
        protected void startTask(string url, string data)
        {
            LTBaseSdkLog.Log(" startTask data = " + data);
            this.requestUrl = url;
            this.Run(data);
        }
        protected void Run(System.Object data)
        {
            LTBaseSdkLog.Log("data == " + data);
            LTBaseSdkLog.Log("url == " + this.requestUrl);
            request = new HTTPRequest(new System.Uri(this.requestUrl), HTTPMethods.Post, false, true, OnRequestFinished);
            string res = LTBaseSdkDes.LTBASE_Encrypt((string)data);
            LTBaseSdkLog.Log("key == " + res);
            request.RawData = System.Text.Encoding.UTF8.GetBytes(res);

            request.SetHeaderList(LTBaseDataCollector.GetInstance().getNetHeader());
            request.Send();
        }
        protected void OnRequestFinished(HTTPRequest request, HTTPResponse response)
        {
            string res = null;
            if (response != null)
            {
                LTBaseSdkLog.Log("fanhui" + response.StatusCode+ " Url:"+ requestUrl);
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
                // A missing response is also reported as a custom debug event with the URL and the
                // exception before Response receives null.
                LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("SDK_NetError","网络错误","SDK_NetError", "网络错误", "URL == " + requestUrl+"  Error Info: "+request.Exception);
            }
            LTBaseSdkLog.Log("res: " + res);
            this.Response(res);
        }
        /// <summary>
        /// Implemented once per request type. It must accept null, which arrives when no response
        /// or no reply text came back.
        /// </summary>
        protected abstract bool Response(string res);
    }
}
