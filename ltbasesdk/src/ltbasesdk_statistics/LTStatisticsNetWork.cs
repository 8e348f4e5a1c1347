/*
 * Posts one page of statistics JSON to the shared statistics URL with BestHTTP and reports the
 * outcome to an IOnCompleteListener. sendLogs keeps the row flags, startTask stores the URL, and
 * Run builds and sends the request. OnRequestFinished passes the reply text to Response, which
 * reports success or failure. Each instance holds the flags of one request, so a new instance is
 * used per page.
 */
using ltbasesdk;
using UnityEngine;
using System;

using System.Text;
using BestHTTP;

namespace ltbasesdk_statistics
{
    public class LTStatisticsNetWork : LTBaseNetWork
    {
        private IOnCompleteListener mOnCompleteListener;

        private string[] mStatisicsDataFlag;

        public LTStatisticsNetWork(IOnCompleteListener callback)
        {
            mOnCompleteListener = callback;
        }
        public void sendLogs(string data,string[] DataFlag)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsNetWork sendLogs data:" + data);

            mStatisicsDataFlag = DataFlag;
            string url = LTStatisticsData.getStatisticsUrl();

            // An empty URL fails at once with code -2, without building a request.
            if (OBRARAUtils.isEmpty(url))
            {
                if (mOnCompleteListener != null)
                {
                    mOnCompleteListener.OnCompleteFail(-2, "");
                }
                return;
            }
            startTask(url, data);
        }
        
        protected void startTask(string _url,string _data){
            // The URL is held in the base-class field requestUrl, which Run and the logs read.
            requestUrl = _url;
            Run(_data);
        }
        
        protected void Run(object data)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsNetWork Run data:"+data);
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsNetWork Run Url:"+requestUrl);

            // new Uri throws for a malformed URL, and that exception reaches the caller of
            // sendLogs. The two true flags are BestHTTP's keep-alive and disable-cache options.
            request = new HTTPRequest(new Uri(requestUrl), HTTPMethods.Post, true, true,OnRequestFinished);
            request.RawData = (Encoding.UTF8).GetBytes((string)data);
            // Headers are taken from the collector for every request.
            request.SetHeaderList(LTBaseDataCollector.GetInstance().getNetHeader());
            request.Send();
        }
        
        protected void OnRequestFinished(HTTPRequest request, HTTPResponse response)
        {
            string res_tem = null;
            // The status code is only logged; the body text is passed on whatever the status.
            if (response != null)
            {
                LTBaseSdkLog.Log("fanhui"+response.StatusCode +" url:"+requestUrl);
                res_tem = response.DataAsText;
                LTBaseSdkLog.Log("Request Finished!Text received DataAsText: " + response.DataAsText); 
            }
            else
            {
                // With no response, res_tem stays null, and Response reports that as failure -3.
                LTBaseSdkLog.Log("response == null url: "+requestUrl +"  reason : "+request.Exception);
            }

            LTBaseSdkLog.Log("res_tem: " + res_tem);
            Response(res_tem);
        }
        protected override bool Response(string res)
        {
            LTBaseSdkLog.Log("LTStatisticsLog LTStatisticsNetWork Response res:" + res);
            LTBaseSdkLog.Log("LTStatisticsLog mStatisicsDataFlag:" + mStatisicsDataFlag);
            // Null or empty text fails with -3. Otherwise the text and the flags kept by sendLogs
            // go to OnCompleteSuccess.
            if (OBRARAUtils.isEmpty(res))
            {
                if (mOnCompleteListener != null)
                {
                    
                    mOnCompleteListener.OnCompleteFail(-3, "");
                }
                return false;
            }

            if (mOnCompleteListener != null)
            {
                mOnCompleteListener.OnCompleteSuccess(res, mStatisicsDataFlag);
            }
            return true;
        }
    }
}
