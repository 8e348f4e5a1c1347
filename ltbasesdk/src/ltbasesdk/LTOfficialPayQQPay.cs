using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// QQ wallet H5 pay (driverid 2105440003120000): the same flow as WeChat H5, see
    /// LTOfficialPayWXpayH5.
    /// </summary>
    public class LTOfficialPayQQPay
    {
        public void Pay(JsonData data, ObraRaWebview webview)
        {
            LTOfficialPayWXpayH5.OpenPayPage("LTOfficialPayQQPay", data, webview);
        }
    }
}
