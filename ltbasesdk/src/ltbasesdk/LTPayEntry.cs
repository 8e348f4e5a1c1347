/*
 * Places a pay order and routes its reply, and exchanges gift codes. Both go as requests through
 * LTChargeGetChargeInfo, whose listener gets start and then GetChargeInfo_Res. LTPayFormSdk stores
 * a provisional LTChargeInfo in LTBaseDataCollector.ChargeInfo before sending. PayListener
 * replaces it with the parsed order, then either opens the official pay page or asks
 * LTChannelsManage to read the channel data and pay. A failure at any step ends in
 * LTBaseUnionCallBack.PaymentFail, with a code that names the step. Gift codes are checked for an
 * empty code or URL and for login before sending, and GiftListener maps the reply onto the game's
 * listener.
 */
using System;
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// Pay and gift-code entry. Pay places the order (billing 0002), then hands it to the official
    /// pay page or to the channel; every pay path ends in an LTBaseUnionCallBack.Payment* call,
    /// which also clears isIsExecutePay. Gift codes go through billing 0008 to the game's listener.
    /// </summary>
    public class LTPayEntry
    {
        /// <summary>Gift result codes (reset) documented at LTBaseSDK.LTBaseSDKGiftCodeExchange.</summary>
        public const int GIFT_SUCCESS = 660021;
        /// <summary>
        /// GIFT_NOT_LOGIN is reported before any request is sent. GIFT_NET_ERROR replaces the
        /// server code when the reply has status -1.
        /// </summary>
        public const int GIFT_NOT_LOGIN = 660001;
        public const int GIFT_NET_ERROR = 660000;

        private static LTPayEntry instance = null;
        private static readonly object _lock = new object();

        private LTPayEntry()
        {
        }

        public static LTPayEntry GetInstance()
        {
            // The outer check skips the lock once the instance exists. The inner check stops two
            // threads that both passed the outer check from each making an instance.
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new LTPayEntry();
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Every parameter goes unchanged into the order request. The provisional order keeps only
        /// propId, currencyType and the product text fields. Nothing is returned: the result
        /// reaches the game through LTBaseUnionCallBack.
        /// </summary>
        public void LTPayFormSdk(string propId, string chargeCash, string currencyType, string propName, string propCount, string propDes, string gameUrl, string virtualCoinUnit, string virtualCoin, string extendParams, string roleLv, string roleVipLv)
        {
            LTBaseSdkLog.Log("LTPayEntry LTPayFormSdk propId = " + propId + " chargeCash = " + chargeCash + " currencyType = " + currencyType);
            // A provisional order, so that a failure before the reply still names the product.
            LTChargeInfo order = new LTChargeInfo
            {
                PropId = propId,
                CurrencyType = currencyType,
                OrderId = ""
            };
            CopyProduct(order, propName, propCount, propDes, virtualCoinUnit, virtualCoin);
            // OrderId stays empty until the reply. LTOfficialPayWXpayH5 reads OrderId and PropId
            // from ChargeInfo for its PayFail and PaymentOrderSuccess calls.
            LTBaseDataCollector.GetInstance().ChargeInfo = order;
            try
            {
                // The listener holds the provisional order. It takes propId and currencyType from
                // it for parsing and copies its product fields onto the parsed order.
                PayListener listener = new PayListener(order);
                new LTChargeGetChargeInfo().start_getChargeInfo_new(propId, propName, propCount, chargeCash, currencyType, extendParams, gameUrl, virtualCoinUnit, virtualCoin, listener, roleLv, roleVipLv);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.LogError("LTPayEntry LTPayFormSdk order not sent: " + e.Message);
                // The listener's start shows loading. It may already have run before the throw, so
                // loading is hidden before the failure is reported.
                LTBaseDataCollector.GetInstance().hideloading();
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_placeorder_fail", "SDK下单失败", "支付", "支付", " 下单请求异常:" + e.Message);
                LTBaseUnionCallBack.PaymentFail(LTBaseErrorCode.SDK_Error);
            }
        }

        public void LTPayExchangeGiftCode(string giftCode, string url, string extendParams, LTBaseGiftCodeListener listener)
        {
            LTBaseSdkLog.Log("LTPayEntry LTPayExchangeGiftCode giftCode = " + giftCode + " url = " + url);
            // One params-error tip serves both the empty-code and the empty-URL checks; only the
            // error code tells them apart.
            string tip = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_paramserror");
            if (OBRARAUtils.isEmpty(giftCode))
            {
                listener.GiftCodeFail(LTBaseErrorCode.GiftExchange_GiftCode, tip);
                return;
            }
            if (OBRARAUtils.isEmpty(url))
            {
                listener.GiftCodeFail(LTBaseErrorCode.GiftExchange_URL, tip);
                return;
            }
            // Both a login and InitDataInfo are required. This case passes an empty message
            // instead of the tip.
            if (!LTBaseDataCollector.GetInstance().isLogin() || LTBaseDataCollector.GetInstance().InitDataInfo == null)
            {
                listener.GiftCodeFail(GIFT_NOT_LOGIN, "");
                return;
            }
            try
            {
                // extendParams is sent with the request and is also held by GiftListener, which
                // hands it back on success.
                new LTChargeGetChargeInfo().start_GiftExchange(new GiftListener(listener, extendParams), giftCode, url, extendParams);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.LogError("LTPayEntry LTPayExchangeGiftCode not sent: " + e.Message);
                LTBaseDataCollector.GetInstance().hideloading();
                listener.GiftCodeFail(LTBaseErrorCode.GiftExchange_Data, e.Message);
            }
        }

        /// <summary>
        /// Copies only the game-supplied display fields. PropId, CurrencyType and OrderId on the
        /// target are left as they are.
        /// </summary>
        private static void CopyProduct(LTChargeInfo info, string propName, string propCount, string propDes, string virtualCoinUnit, string virtualCoin)
        {
            info.PropName = propName;
            info.PropCount = propCount;
            info.PropDes = propDes;
            info.VirtualCoinUnit = virtualCoinUnit;
            info.VirtualCoin = virtualCoin;
        }

        /// <summary>
        /// Order reply: parse it, then the official pay page or the channel.
        /// </summary>
        private class PayListener : LTChargeGetChargeInfo.IGetChargeInfo_Listener
        {
            private LTChargeInfo mOrder;

            public PayListener(LTChargeInfo order)
            {
                mOrder = order;
            }

            public void start()
            {
                LTBaseDataCollector.GetInstance().startloading();
            }

            public void GetChargeInfo_Res(int status, int code, string des, JsonData res)
            {
                LTBaseSdkLog.Log("LTPayEntry GetChargeInfo_Res status = " + status + " code = " + code + " des = " + des);
                // Loading is hidden before any branch, so every reply path clears what start
                // showed.
                LTBaseDataCollector.GetInstance().hideloading();
                // On a failed status or an empty body, the server code goes straight to the game.
                // For example, status 0 with code 7 gives PaymentFail(7).
                if (status != 1 || res == null)
                {
                    LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_placeorder_fail", "SDK下单失败", "支付", "支付", " status:" + status + " code:" + code + " desc:" + des);
                    LTBaseUnionCallBack.PaymentFail(code);
                    return;
                }
                LTChargeInfo info = null;
                // A parse exception is only logged. info then stays null, so a throw and a null
                // result both end in PraseData_Error.
                try
                {
                    info = LTChargeInfo.praseToChargeInfo(mOrder.PropId, mOrder.CurrencyType, res);
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.LogError("LTPayEntry praseToChargeInfo: " + e.Message);
                }
                if (info == null)
                {
                    LTBaseSdkLog.Log(OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_prasecharginfoerror"));
                    LTBaseUnionCallBack.PaymentFail(LTBaseErrorCode.PraseData_Error);
                    return;
                }
                // The parsed order gets the product fields from the game's call. It then replaces
                // the provisional one in ChargeInfo, where later readers such as the H5 pay paths
                // find it.
                CopyProduct(info, mOrder.PropName, mOrder.PropCount, mOrder.PropDes, mOrder.VirtualCoinUnit, mOrder.VirtualCoin);
                LTBaseDataCollector.GetInstance().ChargeInfo = info;
                LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_placeorder_success", "SDK下单成功", "支付", "支付", " order:" + info.OrderId);

                // The official flag takes precedence: ChannelData is not read at all on this path.
                if (LTBaseDataCollector.isRalroRoOfficial)
                {
                    // The cashier page reads the order through invokeSdkGetOrderInfo; closing it
                    // reports PaymentOrderSuccess.
                    LTOfficialPay.GetInstance().startPay(LTBaseDataCollector.GetInstance().InitDataInfo.PcenterIndexUrl);
                    return;
                }
                bool paying = false;
                try
                {
                    // && short-circuits, so Pay runs only when Analysis_ChargrInfo returned true.
                    // Either one returning false gives Charging_Error; either one throwing gives
                    // PraseData_Error.
                    paying = LTChannelsManage.GetInstance().Analysis_ChargrInfo(info.ChannelData) && LTChannelsManage.GetInstance().Pay();
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.LogError("LTPayEntry channel pay: " + e.Message);
                    LTBaseUnionCallBack.PaymentFail(LTBaseErrorCode.PraseData_Error);
                    return;
                }
                if (!paying)
                {
                    LTBaseUnionCallBack.PaymentFail(LTBaseErrorCode.Charging_Error);
                }
                // Otherwise the channel's authorization callback reports the result.
            }
        }

        /// <summary>
        /// Gift reply: reset 660021 is success; any other server code is passed on, and no reply
        /// at all (status -1) is a network error.
        /// </summary>
        private class GiftListener : LTChargeGetChargeInfo.IGetChargeInfo_Listener
        {
            private LTBaseGiftCodeListener mListener;
            private string mExtendParams;

            public GiftListener(LTBaseGiftCodeListener listener, string extendParams)
            {
                mListener = listener;
                mExtendParams = extendParams;
            }

            public void start()
            {
                LTBaseDataCollector.GetInstance().startloading();
            }

            public void GetChargeInfo_Res(int status, int code, string des, JsonData res)
            {
                LTBaseSdkLog.Log("LTPayEntry Gift GetChargeInfo_Res status = " + status + " code = " + code + " des = " + des);
                LTBaseDataCollector.GetInstance().hideloading();
                // Success is decided by code alone; status is not checked. For example, status -1
                // with code 0 gives GiftCodeFail(660000, des), and status 1 with code 5 gives
                // GiftCodeFail(5, des).
                if (code == GIFT_SUCCESS)
                {
                    string giftId = "";
                    if (res != null && res.IsObject && res.Keys.Contains("giftId") && res["giftId"] != null)
                    {
                        // giftId stays "" when the body is missing, is not an object or has no
                        // giftId. ToString lets a non-string id through as well.
                        giftId = res["giftId"].ToString();
                    }
                    mListener.GiftCodeSuccess(giftId, mExtendParams);
                    return;
                }
                mListener.GiftCodeFail(status == -1 ? GIFT_NET_ERROR : code, des);
            }
        }
    }
}
