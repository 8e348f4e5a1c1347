/*
 * Posts a JSON body naming a Steam order to the notify URL it is given, through startTask from
 * LTBaseNetWork, and treats a reply with status "1" as done. mOrderId holds the order id between
 * the send and the reply, so Fail can tag its custom point from either side. A later call on the
 * same instance overwrites it.
 */
using System;
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// Tells the order's notify_url that Steam authorized the order
    /// (palm.platform.bcenter.steamNotify); the server then finishes the transaction. The game has
    /// already been told onPayUnknown, so the reply is only logged (custom point on failure).
    /// </summary>
    public class LTBase_PayResultVerify : LTBaseNetWork
    {
        private string mOrderId = "";

        public void SendPayResultToServer(string notifyUrl, string appId, string orderId)
        {
            LTBaseSdkLog.Log("LTBase_PayResultVerify SendPayResultToServer notifyUrl = " + notifyUrl + " appId = " + appId + " orderId = " + orderId);
            // Set before any check, so even the empty-URL failure reports the order id.
            mOrderId = orderId;
            try
            {
                if (OBRARAUtils.isEmpty(notifyUrl))
                {
                    Fail("notify_url is empty");
                    return;
                }
                LTBaseDataCollector collector = LTBaseDataCollector.GetInstance();
                JsonData json = new JsonData();
                json["service"] = "palm.platform.bcenter.steamNotify";
                json["appId"] = OBRARAUtils.getNotNull(appId);
                json["steamOrderId"] = OBRARAUtils.getNotNull(orderId);
                // Missing init or user info becomes whatever getNotNull gives for null; the
                // request is still sent.
                json["sessionId"] = OBRARAUtils.getNotNull(collector.InitDataInfo == null ? null : collector.InitDataInfo.SessionId);
                json["userId"] = OBRARAUtils.getNotNull(collector.UserInfo == null ? null : collector.UserInfo.UserID);
                // The body goes to startTask as plain JSON text; this class applies no DES step.
                startTask(notifyUrl, json.ToJson());
            }
            catch (Exception e)
            {
                Fail(e.Message);
            }
        }

        protected override bool Response(string res)
        {
            LTBaseSdkLog.Log("LTBase_PayResultVerify Response = " + res);
            try
            {
                // Only status "1" counts as success, unlike the questionnaire's "0"; an empty
                // body, a parse error, another status or a non-string status all fall through to
                // Fail.
                if (!OBRARAUtils.isEmpty(res) && "1".Equals((string)JsonMapper.ToObject(res)["status"]))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("LTBase_PayResultVerify Response parse fail: " + e.Message);
            }
            // Each failure logs a warning and sends one custom point whose detail reads "
            // steamOrderId:<id> <detail>".
            Fail("response: " + res);
            return false;
        }

        private void Fail(string detail)
        {
            LTBaseSdkLog.LogWarning("LTBase_PayResultVerify fail " + detail);
            LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_paynotify_fail", "支付结果通知失败", "支付", "支付", " steamOrderId:" + mOrderId + " " + detail);
        }
    }
}
