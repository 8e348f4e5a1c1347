using System;
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// WeChat H5 pay (driverid 2105440001120000), started by the official pay page through
    /// invokeSdkOpenNativePay. data is that call's "data" node; its "url" (or "payUrl") is the H5
    /// pay page, opened in a nested webview. Closing it reports PaymentOrderSuccess (result
    /// unknown) through the calling webview; no URL reports PayFail.
    /// </summary>
    public class LTOfficialPayWXpayH5
    {
        public void Pay(JsonData data, ObraRaWebview webview)
        {
            OpenPayPage("LTOfficialPayWXpayH5", data, webview);
        }

        internal static void OpenPayPage(string tag, JsonData data, ObraRaWebview webview)
        {
            LTChargeInfo chargeInfo = LTBaseDataCollector.GetInstance().ChargeInfo;
            string ssid = chargeInfo == null ? "" : OBRARAUtils.getNotNull(chargeInfo.OrderId);
            string pbid = chargeInfo == null ? "" : OBRARAUtils.getNotNull(chargeInfo.PropId);
            string url = ReadPayUrl(data);
            LTBaseSdkLog.Log(tag + " Pay url = " + url + " ssid = " + ssid + " pbid = " + pbid);
            if (OBRARAUtils.isEmpty(url))
            {
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_h5pay_fail", "H5支付失败", "支付", "支付", tag + " 支付地址为空");
                webview.PayFail(ssid, pbid);
                return;
            }
            ObraRaWebview payWebview = new ObraRaWebview();
            payWebview.WebviewZoom = 3f;
            payWebview.adjustmentProportion(0.82f, 0.82f);
            payWebview.isShowNavigationBar = true;
            payWebview.SetNavigationBarCloseEvent(delegate
            {
                webview.PaymentOrderSuccess(ssid, pbid);
            });
            payWebview.showWebView(url);
        }

        /// <summary>
        /// The pay page URL: "url", else "payUrl"; data may also be the object's JSON text.
        /// </summary>
        private static string ReadPayUrl(JsonData data)
        {
            try
            {
                if (data != null && data.IsString)
                {
                    data = JsonMapper.ToObject((string)data);
                }
                if (data == null || !data.IsObject)
                {
                    return null;
                }
                foreach (string key in new[] { "url", "payUrl" })
                {
                    if (data.Keys.Contains(key) && data[key] != null && data[key].IsString)
                    {
                        return (string)data[key];
                    }
                }
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("ReadPayUrl fail: " + e.Message);
            }
            return null;
        }
    }
}
