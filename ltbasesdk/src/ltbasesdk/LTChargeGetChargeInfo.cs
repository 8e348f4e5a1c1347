/*
 * Builds and sends billing-center requests, either to place an order or to exchange a gift code,
 * and passes the decoded reply to an IGetChargeInfo_Listener. Each start method stores the
 * listener, calls its start(), and builds a JSON with a "common" header from ReqData_head and an
 * "options" body. startTask and Run encrypt the JSON with a fresh key for each request and post
 * it; OnRequestFinished decrypts the reply with that same key, and Response parses it. The QR-code
 * variant hands the request to a web view instead. ReqData_head records the request kind in
 * currentFlag, which onClickConfirm reads later.
 */
using System;
using UnityEngine;
using LitJson;

namespace ltbasesdk
{
    public class LTChargeGetChargeInfo : LTBaseNetWork
    {
        private string GetBilling_Url;
        /// <summary>
        /// These flags choose the interfaceId in the header and tell onClickConfirm whether an
        /// order was being placed.
        /// </summary>
        private const int net_flag_getcharge = 0;
        private const int net_flag_getproplist = 1;
		private const int net_flag_GiftExchange = 2;

		public interface IGetChargeInfo_Listener
		{
			void start();
			void GetChargeInfo_Res(int status, int code, string des, JsonData res);
		}

		private LTPropInfo mPropInfo;
		private LTUserInfo mUserInfo;
		private LTRoleInfo mRoleInfo;
		private IGetChargeInfo_Listener mListener;
		private string ExtendParams;
		private string Gameurl;

        /// <summary>
        /// Holds the key of the latest request so the reply can be decrypted with it. Starting
        /// another request on this instance before the reply arrives replaces it.
        /// </summary>
        private string _key = "";

        public LTChargeGetChargeInfo()
        {
            // User and role info are read once here, so request fields come from the objects the
            // collector held at construction.
            mUserInfo = LTBaseDataCollector.GetInstance().UserInfo;
            mRoleInfo = LTBaseDataCollector.GetInstance().RoleInfo;
            // The billing URL is the init data's BillingUrl with "/gameClient/main.do" appended.
            GetBilling_Url = LTBaseDataCollector.GetInstance().InitDataInfo.BillingUrl+ "/gameClient/main.do";
		}


		/// <summary>
		/// The listener is optional; every callback to it goes through a null check.
		/// </summary>
		public void start_getChargeInfo_new(string propid, string propname, string propcount, string chargeCash, string currencyType, string Params, string gameurl, string virtualCoinUnit, string virtualCoin, IGetChargeInfo_Listener listener, string rolelv, string roleviplv)
        {
            mPropInfo = LTBaseDataCollector.GetInstance().getLTPropInfo(propid);
			ExtendParams = Params;
			Gameurl = gameurl;
			mListener = listener;
            if (mListener != null)
            {
                mListener.start();
            }

            if (OBRARAUtils.isEmpty(GetBilling_Url))
            {
                string message = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_payurlerror");
                LTBaseSdkLog.Log("message = = = " + message);
				LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_placeorder_fail", "SDK下单失败", "支付", "支付", " 计费中心地址错误");
				mListener?.GetChargeInfo_Res(-1, LTBaseErrorCode.SDK_Error_Url, "", null);
                return;
            }
			// Flag net_flag_getcharge makes the header carry interfaceId "0002".
			startTask(GetBilling_Url, ReqData_getChargeInfo_new(net_flag_getcharge, propid, propname, propcount, chargeCash, currencyType, virtualCoinUnit, virtualCoin, rolelv, roleviplv));
		}

		public void start_PCQRcodeChargeInfo(string propid, string propname, string propcount, string chargeCash, string currencyType, string Params, string gameurl, string virtualCoinUnit, string virtualCoin, IGetChargeInfo_Listener listener, string rolelv, string roleviplv)
		{
			LTBaseSdkLog.Log("start_PCQRcodeChargeInfo start ");
			ExtendParams = Params;
			Gameurl = gameurl;
			mListener = listener;
			if (mListener != null)
			{
				mListener.start();
			}
			// Builds the same order JSON as the network path but sends nothing over HTTP. The
			// string goes to the web view, which shows the QR-code index page.
			string str = ReqData_getChargeInfo_new(net_flag_getcharge, propid, propname, propcount, chargeCash, currencyType, virtualCoinUnit, virtualCoin, rolelv, roleviplv);
			// Stores the prop details in the collector with an empty OrderId.
			LTBaseDataCollector.GetInstance().ChargeInfo = new LTChargeInfo
			{
				PropId = propid,
				PropName = propname,
				PropCount = propcount,
				OrderId = ""
			};
			ObraRaWebview mWebView = new ObraRaWebview(null, str);
			LTBaseSdkLog.Log("start_PCQRcodeChargeInfo ===== " + LTBaseDataCollector.GetInstance().InitDataInfo.PcenterQrcodeIndexUrl);
			mWebView.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.PcenterQrcodeIndexUrl);
		}

		private string ReqData_getChargeInfo_new(int flag, string propid, string propname, string propcount, string chargeCash, string currencyType, string virtualCoinUnit, string virtualCoin, string rolelv, string roleviplv)
        {
            JsonData Req = new JsonData();
			JsonData options = new JsonData();
			try {
				options["chargeCash"] = chargeCash;
				options["currencyType"] = currencyType;
                options["propId"] = getNotNull(propid);
                // A missing coin unit or amount is sent as "-1", while other missing strings
                // become "" through getNotNull.
                options["virtualCoinUnit"] = getNotEmptyOrMinusOne(virtualCoinUnit);
                options["virtualCoin"] = getNotEmptyOrMinusOne(virtualCoin);
                options["propName"] = getNotNull(propname);
                options["propCount"] = getNotNull(propcount);
                options["sdkVersion"] = getNotNull(LTBaseConstant.SDKVER);
                options["userId"] = getNotNull(mUserInfo.UserID);
                options["userIdV1"] = getNotNull(mUserInfo.UserID_V1);
                options["userIdV2"] = getNotNull(mUserInfo.UserID_V2);
                options["deviceType"] = getNotNull(mUserInfo.UserDeviceType);
                options["userVersion"] = getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.UserVersion);
                options["roleId"] = getNotNull(mRoleInfo.RoleId);
                options["roleName"] = getNotNull(mRoleInfo.RoleName);
                options["gameType"] = getNotNull("1");
                options["gameServerId"] = getNotNull(mRoleInfo.GameServerId);
                options["gameClientVersion"] = getNotNull(LTBaseDataCollector.GetInstance().GameInfo.GameVersion);
                options["extendParams"] = getNotNull(ExtendParams);
                options["deliverUrl"] = getNotNull(Gameurl);
                options["roleLevel"] = getNotNull(rolelv);
                options["roleVipLevel"] = getNotNull(roleviplv);

                // Channel info from the channel manager is extended with the user's age, adult
                // flag and identity ID. If the manager returns null, an empty object is used.
                JsonData channelInfo = LTChannelsManage.GetInstance().channelsPayJson();
                if (channelInfo == null)
                {
                    channelInfo = new JsonData();
                }
                channelInfo["age"] = getNotNull(mUserInfo.UserAge);
                channelInfo["isAdult"] = getNotNull(mUserInfo.UserisAdult);
                channelInfo["identityId"] = getNotNull(mUserInfo.IdentityId);
                options["channelInfo"] = channelInfo;

                // Role level and VIP level are each passed through
                // OBRARAUtils.StringTransformation and then joined with "|".
                options["netGameExtendInfo"] = OBRARAUtils.StringTransformation(rolelv) + "|" + OBRARAUtils.StringTransformation(roleviplv);
                Req["common"] = ReqData_head(flag);
                Req["options"] = options;
            }
            catch (JsonException) { }
            LTBaseSdkLog.Log("ReqData_getChargeInfo()  = " + Req.ToJson());
            return Req.ToJson();
        }
        private JsonData ReqData_head(int flag)
        {
            // Sets currentFlag as a side effect; onClickConfirm relies on it matching the last
            // request built.
            currentFlag = flag;
            JsonData head = new JsonData();
            try
            {
                JsonData optionsinfo = new JsonData();
                // Flag 0 gives "0002", 1 gives "0001" and 2 gives "0008"; any other flag leaves
                // interfaceId out.
                switch (flag)
                {
                    case net_flag_getcharge:
                        head["interfaceId"] = "0002";
                        break;
                    case net_flag_getproplist:
                        head["interfaceId"] = "0001";
                        break;
                    case net_flag_GiftExchange:
                        head["interfaceId"] = "0008";
                        break;
                    default:
                        break;
                }
                head["tokenId"] = getNotNull(mUserInfo.UserToken);
                head["sessionId"] = getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId);
                head["serviceId"] = getNotNull(LTBaseDataCollector.GetInstance().DataLocalInfo.ServiceID);
                head["channelId"] = getNotNull(LTBaseDataCollector.GetInstance().DataLocalInfo.ChannelID);
                head["deviceGroupId"] = getNotNull(LTBaseDataCollector.GetInstance().DataLocalInfo.DeviceGroupID);
                head["localeId"] = getNotNull(LTBaseDataCollector.GetInstance().DataLocalInfo.LocaleID);

                head["pCode"] = getNotNull(LTBaseDataCollector.GetInstance().getPcode());
                optionsinfo["mac"] = getNotNull(LTBaseDataCollector.GetInstance().MapPhoneInfo["p_info_mac"]);
                // idfa and deviceUniqueId are always sent empty; mac and phone number come from
                // MapPhoneInfo.
                optionsinfo["idfa"] = "";
                optionsinfo["deviceUniqueId"] = "";
                optionsinfo["phoneNum"] = getNotNull(LTBaseDataCollector.GetInstance().MapPhoneInfo["p_info_phonenum"]);
                head["device"] = optionsinfo;
            }
            catch (JsonException) { }
            return head;
        }

        private string getNotNull(string arg)
        {
            if (arg == null)
            {
                return "";
            }
            return arg;
        }

		/// <summary>
		/// Returns "-1" for any input that OBRARAUtils.isEmpty reports as empty, and the input
		/// otherwise.
		/// </summary>
		private string getNotEmptyOrMinusOne(string arg)
        {
            if (OBRARAUtils.isEmpty(arg))
            {
                return "-1";
            }
            return arg;
        }

		public void start_GiftExchange(IGetChargeInfo_Listener listener, string GiftCode, string url, string extendParams)
		{
			mListener = listener;
			if (mListener != null)
			{
				mListener.start();
			}

			if (OBRARAUtils.isEmpty(GetBilling_Url))
			{
				string message = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_payurlerror");
				mListener?.GetChargeInfo_Res(-1, LTBaseErrorCode.SDK_Error_Url, "", null);
				return;
			}
			// Flag net_flag_GiftExchange gives interfaceId "0008".
			startTask(GetBilling_Url, ReqData_GiftExchange(net_flag_GiftExchange, GiftCode, url, extendParams));
		}

		private string ReqData_GiftExchange(int flag, string GiftCode, string URL, string extendParams)
		{
			JsonData Req = new JsonData();
			JsonData options = new JsonData();
			try
			{
				options["gamecode"] = GiftCode;
				options["userId"] = getNotNull(mUserInfo.UserID);
				options["roleId"] = getNotNull(mRoleInfo.RoleId);
				options["roleName"] = getNotNull(mRoleInfo.RoleName);
				// Unlike the order request, role and VIP level come from the stored role info, not
				// from arguments.
				options["roleLevel"] = getNotNull(mRoleInfo.RoleLv);
				options["roleVipLevel"] = getNotNull(mRoleInfo.RoleVipLv);
				options["gameServerName"] = getNotNull(mRoleInfo.GameServerName);
				options["gameServerId"] = getNotNull(mRoleInfo.GameServerId);
				options["deliverUrl"] = getNotNull(URL);
				options["extendParams"] = getNotNull(extendParams);

				Req["common"] = ReqData_head(flag);
				Req["options"] = options;
			}
			catch (JsonException) { }
			LTBaseSdkLog.Log("ReqData_GiftExchange()  = " + Req.ToJson());

			return Req.ToJson();
		}

		protected override bool Response(string data)
		{
			// The collector's status and data texts are reset to their prefixes before parsing.
			// StatusInfo is filled in once reset, status and desc have been read.
			LTBaseDataCollector.GetInstance().StatusInfo = "下单回调状态: ";
			LTBaseDataCollector.GetInstance().DataInfo = "下单回调数据: ";
			string desc = "";
			// An empty reply, including the null that follows a network failure, reports (-1, -1,
			// "", null) and returns false. Every other path returns true.
			if (data == null || data == "")
			{
				LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_placeorder_fail", "SDK下单失败", "支付", "支付", " 服务端返回数据为null");
				mListener?.GetChargeInfo_Res(-1, -1, "", null);
				return false;
			}
			JsonData common = null;
			JsonData res = null;
			// These "-1" defaults remain if parsing fails before the fields are read. An exception
			// partway leaves whatever was read so far, and that still reaches the listener.
			string reset = "-1";
			string status = "-1";
			try
			{
				JsonData Response = JsonMapper.ToObject(data);
				common = Response["common"];
				res = Response["options"];
				status = (string)common["status"];
				reset = (string)common["reset"];
				desc = (string)common["desc"];
				LTBaseDataCollector.GetInstance().StatusInfo = "下单回调状态: reset = " + reset + "  status = " + status + "  errorDesc = " + desc;
				LTBaseSdkLog.Log("---------" + LTBaseDataCollector.GetInstance().StatusInfo);
				// A status of "1" with reset "26000" is the server's limit case. A message box
				// shows desc and the listener is not called here; onClickConfirm answers later,
				// when the user confirms.
				if (status == "1" && reset == "26000")
				{
					LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_placeorder_fail", "SDK下单失败", "支付", "支付", " 服务端返回限制 req:" + data);
					new LTMessageBoxUI(new DialogInfo() { openType = OpenMessageType.Middle, warnInfo =desc , onMiddle = onClickConfirm });
					return true;
				}
			}
			catch (Exception){ }
			if (mListener != null)
			{
				// For example, common {"status":"0","reset":"0","desc":"ok"} gives the listener
				// OBRARAUtils.parseInt of "0" twice, then "ok", then the options node.
				mListener.GetChargeInfo_Res(OBRARAUtils.parseInt(status), OBRARAUtils.parseInt(reset), desc, res);
			}
			return true;
		}

		public void onClickConfirm()
        {
			// After a limited order, confirming reports a payment failure with -4 through
			// LTBaseUnionCallBack instead of the listener. For a gift exchange, the listener gets
			// (-1, -1, "", null).
			if (currentFlag == net_flag_getcharge)
            {
				LTBaseUnionCallBack.PaymentFail(-4);
				return;
            }
			if (mListener != null)
			{
				mListener.GetChargeInfo_Res(-1, -1, "", null);
			}
		}

		public void onClickCancel()
        {
		}
		private int currentFlag = 0;

        protected void startTask(string url, string data)
        {
            LTBaseSdkLog.Log(" startTask data = " + data);

            requestUrl = url;
            Run(data);
        }
        protected void Run(object data)
        {
            LTBaseSdkLog.Log("data == " + data);
            LTBaseSdkLog.Log("url == " + requestUrl);
            // A new secret key for each request encrypts the data. The key itself is encrypted
            // with EncryptByDESFromdefKey and sent as dk, so both travel as query parameters of
            // the POST.
            _key = OBRARAUtils.CreateSecretKey();
            LTBaseSdkLog.Log("_key created");
            string dataEn = LTBaseSdkDes.LTBASE_EncryptDataKey((string)data, _key);
            string dk = LTBaseSdkDes.EncryptByDESFromdefKey(_key);
            LTBaseSdkLog.Log("jsonStr=" + dataEn + "&dk=" + dk);
            request = new BestHTTP.HTTPRequest(new Uri(requestUrl + "?jsonStr=" + dataEn + "&dk=" + dk), BestHTTP.HTTPMethods.Post, false, true, OnRequestFinished);
            request.SetHeaderList(LTBaseDataCollector.GetInstance().getNetHeader());
            request.Send();
        }
        protected void OnRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
        {
            string dataDe = null;
            if (response != null)
            {
                LTBaseSdkLog.Log("fanhui" + response.StatusCode);
                string dataAsText = response.DataAsText;
                LTBaseSdkLog.Log("Request Finished!Text received DataAsText: " + response.DataAsText);
                if (!OBRARAUtils.isEmpty(dataAsText))
                {
                    // Decryption uses the same _key that Run created for this request.
                    dataDe = LTBaseSdkDes.LTBASE_DecryptDataKey(dataAsText, _key);
                }
            }
            else
            {
                // Without a response, dataDe stays null, so Response reports the empty-reply
                // failure.
                LTBaseSdkLog.Log("response == null url: " + requestUrl + "  reason : " + request.Exception);
                LTBaseDataCollector.GetInstance().SendSDKCustomDBUG("SDK_NetError", "网络错误", "SDK_NetError", "网络错误", "URL == " + requestUrl + "  Error Info: " + request.Exception);
            }
            LTBaseSdkLog.Log("res: " + dataDe);
            Response(dataDe);
        }

    }
}
