/*
 * Plain data holders for an SDK layer: product purchase details, player role info, share requests
 * with their type and flag constants, login user info that inherits error fields, and payment
 * results. Every field is a public string except the role's send type, so numeric-looking values
 * such as price, buy count and levels are held as text.
 */
namespace dravanor
{
    public class LTProduct
	{   
		public string productId;
		public string price;
		public string currencyType;
		public string productName;
		public string buyNum;
		public string productDesc;
		public string currency;
		public string gamedDeliverUrl;
		public string extension;
		public string rolelv;
		public string roleVipLv;
	}

    public class LTRoleInfo
    {
        /// <summary>
        /// The only field in these classes that is not a string.
        /// </summary>
        public RoleSendType sendType;
        public string serverName;
        public string serverID;
        public string gameRoleName;
        public string gameRoleID;
        public string gameRoleLevel;
        public string vipLevel;
        public string laborunion;
        public string roleCreateTime;
        public string roleLevelMTime;
    }

    public class LTShareInfo
    {
        /// <summary>
        /// This and the next constant both equal 0, so either name matches the same unknown share
        /// type.
        /// </summary>
        public const int Share_Type_Unkown = 0;
        public const int Share_Type_Unkonw = 0;
        public const int Share_Type_QQ = 1;
        public const int Share_Type_Qzone = 2;
        public const int Share_Type_WeChat = 3;
        public const int Share_Type_WeChatLine = 4;
        public const int Share_Type_SinaWeiBo = 5;
        public const int Share_Type_Facebook = 6;
        public const int Share_Type_Twitter = 7;
        /// <summary>
        /// Flag constants are strings, unlike the integer share type codes above.
        /// </summary>
        public const string Share_Flag_Text = "text";
        public const string Share_Flag_TextImage = "textimage";
        public const string Share_Flag_Link = "link";

        public string shareFlag;
        public string shareTaskID;
        public string shareText;
        public string shareImagepath;
        public string shareThumbImage;
        public string shareUrl;
        public string shareTitle;
    }

    public class ErrorMsg
    {
        public string errMsg;
        public string errCode;
    }

    /// <summary>
    /// Inherits errMsg and errCode, so one object can carry both user details and error fields.
    /// </summary>
    public class UserInfo : ErrorMsg
    {
        public string uid;
        public string token;
        public string channelid;
        public string ext;
        public string username;
        public string nickname;
        public string sex;
        public string headimg;
        public string logintype;
        public string returnJson;
        public string deviceType;
        public string snid;
        public string serviceId;
    }

    public class PayResult
    {
        public string pbid;
        public string orderID;
    }
}
