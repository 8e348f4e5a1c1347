/*
 * Fetches the details of one activity by id through LTBaseNativeNoticeDetilsNet. When the reply
 * carries a URL, it opens that URL in an ObraRaWebview and reports start, missing details and
 * close to an optional LTBaseSDKActivityDetilsListener. sendGetNotice stores the id and starts the
 * request. The nested NoticeDetilsNetCallback receives the parsed reply, fills the static name,
 * URL and content fields and builds the web view, and CloseCallback forwards the view's close. The
 * activity fields and the web view are static, so every instance shares them and they hold the
 * values of the latest request.
 */
using UnityEngine;

namespace ltbasesdk
{
    public class LTBaseNativeNoticeDetiles
    {
        private static ObraRaWebview mLTSpecifyingWebView;
        private LTBaseNativeNoticeDetilsNet mLTBaseNativeNoticeDetilsNet;
        /// <summary>
        /// Read by both nested callbacks when they report to the listener. It is set only by
        /// sendGetNotice, so it names the id of the most recent request from any instance.
        /// </summary>
        private static string mActivityId;
        private static string mActivityName;
        private static string mActivtyUrl;
        private static string mActivityContent;
        /// <summary>
        /// Chains to the listener constructor with null. Every listener call below is null-checked,
        /// so the request and the web view still work without a listener.
        /// </summary>
        public LTBaseNativeNoticeDetiles() : this(null)
        {

        }
        LTBaseSDKActivityDetilsListener mLTBaseSDKActivityDetilsListener;
        public LTBaseNativeNoticeDetiles(LTBaseSDKActivityDetilsListener listener)
        {
            this.mLTBaseSDKActivityDetilsListener = listener;

            // The network object is created once per instance with its callback, and that callback
            // keeps its own reference to the listener.
            this.mLTBaseNativeNoticeDetilsNet = new LTBaseNativeNoticeDetilsNet(new NoticeDetilsNetCallback(mLTBaseSDKActivityDetilsListener));
        }

        private class NoticeDetilsNetCallback : LTBaseNativeNoticeDetilsNet.LTBaseNativeNoticeNet_Net_callback
        {
            private LTBaseSDKActivityDetilsListener ltBaseSDKActivityDetilsListener;
            public NoticeDetilsNetCallback(LTBaseSDKActivityDetilsListener LtBaseSDKActivityDetilsListener)
            {
                this.ltBaseSDKActivityDetilsListener = LtBaseSDKActivityDetilsListener;
            }
            public void Fail(int code)
            {
                LTBaseDataCollector.GetInstance().hideloading();
                LTBaseSdkLog.Log("LTBaseNativeNoticeDetiles LTBaseNativeNoticeNet_Net_callback  Fail code = " + code);
                if (ltBaseSDKActivityDetilsListener != null)
                {
                    ltBaseSDKActivityDetilsListener.LTBaseSDKNoActivityDetils(LTBaseNativeNoticeDetiles.mActivityId);
                }
            }
            public void Success(LitJson.JsonData data)
            {
                LTBaseSdkLog.Log("LTBaseNativeNoticeDetiles LTBaseNativeNoticeNet_Net_callback  Success data = " + data.ToJson());
                LTBaseDataCollector.GetInstance().hideloading();
                try
                {
                    // A failed lookup or cast lands in the catch. The catch clears the URL, so the
                    // check below skips the web view after Fail has already reported that no
                    // details exist.
                    LTBaseNativeNoticeDetiles.mActivityName = (string)data["activityName"];
                    LTBaseNativeNoticeDetiles.mActivtyUrl = (string)data["url"];
                    LTBaseNativeNoticeDetiles.mActivityContent = (string)data["activityContent"];

                }
                catch (System.Exception) { LTBaseNativeNoticeDetiles.mActivtyUrl = null; Fail(-1); }
                // Only a non-empty URL opens the view. An empty URL that threw no exception
                // reports nothing to the listener.
                if (!OBRARAUtils.isEmpty(LTBaseNativeNoticeDetiles.mActivtyUrl))
                {
                    if (ltBaseSDKActivityDetilsListener != null)
                    {
                        ltBaseSDKActivityDetilsListener.LTBaseSDKActivityDetilsStart(LTBaseNativeNoticeDetiles.mActivityId);
                    }
                    mLTSpecifyingWebView = new ObraRaWebview(new CloseCallback(ltBaseSDKActivityDetilsListener), null);
                    // Zoom, size proportions and the navigation bar are all set before showWebView
                    // is called.
                    mLTSpecifyingWebView.WebviewZoom = 3f;
                    mLTSpecifyingWebView.adjustmentProportion(0.82f, 0.82f);
                    mLTSpecifyingWebView.isShowNavigationBar = true;
                    LTBaseNativeNoticeDetiles.mLTSpecifyingWebView.showWebView(LTBaseNativeNoticeDetiles.mActivtyUrl, null, null);
                }
            }
        }

        public void sendGetNotice(string activityId, string serverId, string roleId, string roleLevel, string roleVipLevel)
        {
            // Stored before the request because the callbacks receive only the reply and need this
            // id to report to the listener.
            mActivityId = activityId;
            mLTBaseNativeNoticeDetilsNet.sendGetNotice(activityId, serverId, roleId, roleLevel, roleVipLevel);
        }


        private class CloseCallback : ObraRaWebview.RalroRo_Webview_Base_Close_callback
        {
            LTBaseSDKActivityDetilsListener mLTBaseSDKActivityDetilsListener;
            public CloseCallback(LTBaseSDKActivityDetilsListener lTBaseSDKActivityDetilsListener)
            {
                mLTBaseSDKActivityDetilsListener = lTBaseSDKActivityDetilsListener;
            }

            public void Close_Webview()
            {
                LTBaseSdkLog.Log("LTBaseNativeNoticeDetiles RalroRo_Webview_Base_Close_callback  Close_Webview ");
                if (mLTBaseSDKActivityDetilsListener != null)
                {
                    mLTBaseSDKActivityDetilsListener.LTBaseSDKActivityDetilsClose(LTBaseNativeNoticeDetiles.mActivityId,null);
                }
            }
        }
    }
}
