/*
 * Holds the order data returned when a purchase is placed. praseToChargeInfo fills it from a
 * server JSON object and from the prop id and currency type given by the caller. It also records a
 * summary in the data collector's DataInfo. Every other member is a plain property over its field.
 */
using System;
using LitJson;

namespace ltbasesdk
{
	public class LTChargeInfo
	{
		private string orderId;
		private string synAddr;
		private string chargeType;
		private string currencyType;
		private string currencyPrice;
		private string combinePrice;
		private string propId;
		private string propName;
		private string propCount;
		private string propDes;
		private string virtualCoinUnit;
		private string virtualCoin;
		private string otherOrderid;
		private string otherPrice;
		private string othercCurrencyType;
		private JsonData channelData;
		
        /// <summary>
        /// -1 means the server gave no payment count.
        /// </summary>
        private int paymentNum = -1;
		
		public string OrderId {
			get {
				return orderId;
			}
			set {
				orderId = value;
			}
		}
		
		public string SynAddr {
			get {
				return synAddr;
			}
			set {
				synAddr = value;
			}
		}
		
		public string ChargeType {
			get {
				return chargeType;
			}
			set {
				chargeType = value;
			}
		}
		
		public string CurrencyType {
			get {
				return currencyType;
			}
			set {
				currencyType = value;
			}
		}
		
		public string CurrencyPrice {
			get {
				return currencyPrice;
			}
			set {
				currencyPrice = value;
			}
		}
		
		public string CombinePrice {
			get {
				return combinePrice;
			}
			set {
				combinePrice = value;
			}
		}
		
		public string PropId {
			get {
				return propId;
			}
			set {
				propId = value;
			}
		}
		
		public string PropName {
			get {
				return propName;
			}
			set {
				propName = value;
			}
		}
		
		public string PropCount {
			get {
				return propCount;
			}
			set {
				propCount = value;
			}
		}
		
		public string PropDes {
			get {
				return propDes;
			}
			set {
				propDes = value;
			}
		}
		
		public string VirtualCoinUnit {
			get {
				return virtualCoinUnit;
			}
			set {
				virtualCoinUnit = value;
			}
		}
		
		public string VirtualCoin {
			get {
				return virtualCoin;
			}
			set {
				virtualCoin = value;
			}
		}
		
		public string OtherOrderid {
			get {
				return otherOrderid;
			}
			set {
				otherOrderid = value;
			}
		}
		
		public string OtherPrice {
			get {
				return otherPrice;
			}
			set {
				otherPrice = value;
			}
		}
		
		public string OthercCurrencyType {
			get {
				return othercCurrencyType;
			}
			set {
				othercCurrencyType = value;
			}
		}
		
		public JsonData ChannelData {
			get {
				return channelData;
			}
			set {
				channelData = value;
			}
		}
		
		public int PaymentNum {
			get {
				return paymentNum;
			}
			set {
				paymentNum = value;
			}
		}

		/// <summary>
		/// Set only by praseToChargeInfo, when the channel data carries ageSettingFlag "1".
		/// </summary>
		private bool isShowAgeSetting = false;

		public bool IsShowAgeSetting {
			get {
				return isShowAgeSetting;
			}
			set {
				isShowAgeSetting = value;
			}
		}
		
		/// <summary>
		/// Returns null when LitJson raises JsonException, so callers must check for null. Other
		/// exceptions are not caught here and reach the caller.
		/// </summary>
		public static LTChargeInfo praseToChargeInfo(string propId,string currencyType,JsonData jObject)
		{
			LTChargeInfo chargeInfo = new LTChargeInfo();
			
			try
			{
				chargeInfo.propId = propId;
				chargeInfo.currencyType = currencyType;
				chargeInfo.orderId = (string)jObject["orderId"];
				// synAddr is always reset to an empty string here, whatever the reply holds.
				chargeInfo.synAddr = "";
				// currencyPrice is read as a JSON integer and stored as decimal text, e.g. 600
				// becomes "600".
				chargeInfo.currencyPrice = ((int)jObject["currencyPrice"]).ToString();
				chargeInfo.chargeType = (string)jObject["chargeType"];
				chargeInfo.combinePrice = (string)jObject["combinePrice"];
				
				LTBaseSdkLog.Log("orderId = " + chargeInfo.orderId + "currencyPrice = " + chargeInfo.currencyPrice + "chargeType = "+ chargeInfo.chargeType + "combinePrice = "+chargeInfo.combinePrice);
			    LTBaseDataCollector.GetInstance().DataInfo = "下单回调数据: orderId = " + chargeInfo.orderId + "currencyPrice = " + chargeInfo.currencyPrice + "chargeType = "+ chargeInfo.chargeType + "combinePrice = "+chargeInfo.combinePrice;

				string hisBillTimeStr=null;
				// hisBillTimes is optional. If it is missing or empty, paymentNum is -1; "3" gives
				// 3. Text that is not a number makes int.Parse throw FormatException, which the
				// JsonException handler does not catch.
				if(jObject.Keys.Contains("hisBillTimes"))
				{
					hisBillTimeStr = (string)jObject["hisBillTimes"];
				}
                
                if (string.IsNullOrEmpty(hisBillTimeStr))
                {
                    chargeInfo.paymentNum = -1;
                }
                else
                {
                    chargeInfo.paymentNum = int.Parse(hisBillTimeStr);
                }
                
				// The "data" object is required and is kept whole as channelData. Only an
				// ageSettingFlag of "1" turns on isShowAgeSetting; a missing flag or any other
				// value leaves it false.
				chargeInfo.channelData = jObject["data"];
				if (jObject["data"].Keys.Contains("ageSettingFlag"))
				{
					var ageSettingFlag = (string)jObject["data"]["ageSettingFlag"];
					if ("1".Equals(ageSettingFlag))
					{
						chargeInfo.isShowAgeSetting = true;
					}
				}
			}
			catch(JsonException e)
			{
				LTBaseSdkLog.Log(" praseToChargeInfo is error , e == !!!!!!!");
				return null;
			}
			
			return chargeInfo;
		}
			
	}
}
