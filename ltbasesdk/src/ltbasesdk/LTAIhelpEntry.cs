/*
 * Opens a customer-service web page in the browser, built from the SDK page URL held by the shared
 * data collector. A lazily created singleton exposes ShowAIhelp, which logs the address and passes
 * it to the browser helper. The address keeps only the scheme and host of the configured page URL.
 * It then appends a fixed page path and query parameters taken from the product, the user and the
 * current role.
 */
using UnityEngine;

namespace ltbasesdk
{
public class LTAIhelpEntry
{
    private static LTAIhelpEntry instance;
    private LTAIhelpEntry()
    {
    }
    public static LTAIhelpEntry GetInstance()
    {
        if (instance == null)
        {
            // Double-checked locking: the second null test inside the lock stops two threads that
            // both passed the first test from each creating an instance.
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new LTAIhelpEntry();
                }
            }
        }
        return instance;
    }

    public void ShowAIhelp()
    {
        LTBaseSdkLog.Log("urlContent === " + urlContent());
        // urlContent is called a second time here, so the logged address and the opened one are
        // built separately from the same shared data.
        OBRARAUtils.openBrower(urlContent());
    }

    private string urlContent()
    {
        string initUrl = LTBaseDataCollector.GetInstance().InitDataInfo.SdkPageUrl;
        if (OBRARAUtils.isEmpty(initUrl))
        {
            // With no configured page URL the browser helper is handed an empty string.
            return "";
        }

        //格式兼容
        string temp = "";
        string tempInitUrl = "";
        if (initUrl.StartsWith("http://"))
        {
            temp = initUrl.Substring("http://".Length);
            // The host part: all of temp when no "/" follows the host.
            tempInitUrl = "http://" + temp.Split('/')[0];
        }
        else if (initUrl.StartsWith("https://"))
        {
            temp = initUrl.Substring("https://".Length);
            tempInitUrl = "https://" + temp.Split('/')[0];
        }
        LTBaseSdkLog.Log("service tempInitUrl =" + tempInitUrl);

        // Only productname and rolename go through UrlEncode; the other values are appended as
        // they stand, with null replaced by an empty string.
        return tempInitUrl + "/sdk3.0/customer-service-center/index.html?" +
            "productname=" + OBRARAUtils.UrlEncode(UnityEngine.Application.productName) +
            "&pcode=" + LTBaseDataCollector.GetInstance().getPcode() +
            "&userid=" + OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().UserInfo.UserID) +
            "&roleid=" + OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleId) +
            "&rolename=" + OBRARAUtils.UrlEncode(OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleName)) +
            "&level=" + OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.RoleLv) +
            "&serverid=" + OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().RoleInfo.GameServerId + "&gameversion=" + UnityEngine.Application.version);
    }

    /// <summary>
    /// Shared lock object that serialises creation of the singleton in GetInstance.
    /// </summary>
    private static object _lock = new object();
}
}
