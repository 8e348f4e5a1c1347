/*
 * Holds a user's account and login data and fills it from login responses. Each of the two parse
 * methods first unwraps an optional "data" envelope and copies fields from the JSON into the
 * properties. It then looks up the saved record for the same user id through LTUserInfoDatabase,
 * so a field the response leaves out, leaves empty or sets to the text "null" keeps the stored
 * value; some fields fall back further to fixed defaults or SDK-wide values. The server parser
 * reads nested objects for phone binding, limits and identity checks, while the web parser reads
 * similar data as flat keys and also restores the password and the third-party login type. The
 * return JSON and the extension parameter are kept as strings and parsed again on each read.
 */
using System;
using LitJson;

namespace ltbasesdk
{
    /// <summary>
    /// Mutable data holder. A parse method writes only the fields its branches reach, so a value
    /// set before the call survives wherever neither the response nor the saved record supplies
    /// one.
    /// </summary>
    public class LTUserInfo
    {
        public const int USER_Flag_IS_LTUser = 0;// 是lt用户
        public const int USER_Flag_IS_OTHERUSER = 1;// 是其他用户
        public const string ImplicitLogin_RandomDeviceId = "RandomDeviceId";//隐式登陆
        /// <summary>
        /// USER_TYPE_Tourist and USER_TYPE_Member are the two values isTour returns.
        /// </summary>
        public const int USER_TYPE_Member = 0;
        public const int USER_TYPE_Tourist = 1;
        public const int USER_TYPE_OtherUser = 2;

        public const int USER_LOGIN_AUTOM = 0;
        public const int USER_LOGIN_MANUAL = 1;
        /// <summary>
        /// UserLoginOtherType takes these values. setUserOtherLoginType maps platform IDs to every
        /// one of them except LT, and because an int field defaults to 0, a new instance reports
        /// USER_OTHERLOGIN_TYPE_LT until something assigns it.
        /// </summary>
        public const int USER_OTHERLOGIN_TYPE_LT = 0;
        public const int USER_OTHERLOGIN_TYPE_QQ = 1;
        public const int USER_OTHERLOGIN_TYPE_WECHAT = 2;
        public const int USER_OTHERLOGIN_TYPE_GOOGLE = 3;
        public const int USER_OTHERLOGIN_TYPE_FACEBOOK = 4;
        public const int USER_OTHERLOGIN_TYPE_AppleSign = 5;
        public const int USER_OTHERLOGIN_TYPE_TwitterSign = 6;
        public const int USER_OTHERLOGIN_TYPE_WEIBO = 7;

        private String userID;
        private String userID_V1;//原来的userid
        private String userID_V2;//新userId
        private String userName;
        private String userPwd;
        private String userToken;
        private String userNick;
        private String userEmail;
        private String userPhone;
        private String userHeadUrl;
        private int userType;
        private int userLoginOtherType;
        private string userThirdType;//登陆方式
        private String userLoginToken;
        private String userLoginType;
        private int userLoginFlag;
        private int userBindPhoneisNeed;
        private String userLoginTime;
        private int userLoginIsLimit;
        private String userLoginLimitDesc;
        /// <summary>
        /// Filled only by praseToBaseInfo_Web from the response key "deviceId"; the server parser
        /// leaves it unchanged.
        /// </summary>
        private String userRandomDeviceId;
        private String originalUserType;
        private String currentUserType;
        private String userIdentity;
        private String userIdentityIdNum;
        private String userIdentityRealName;
        private String userAge;
        private String userisAdult;
        private String identityId;
        private String userOtherID;
        private String userOtherToken;
        private String userPlatformID;
        /// <summary>
        /// Kept as serialized JSON text rather than JsonData. getUserReturnJson parses it again on
        /// every call, so edits to a returned JsonData are lost unless passed back through
        /// setUserReturnJson.
        /// </summary>
        private String userReturnJson;
        private String speedyLoginforceBindUIShowSwitch;//闪电登陆 游戏是否要直接调用登陆框
        private int userIsPayedUser;//0未支付过 1支付过
        /// <summary>
        /// Both parsers leave this non-null: it holds the response's bindChannelIds node, or a
        /// fresh empty JsonData when the key is absent or its value is null.
        /// </summary>
        private JsonData userBindPlatformId;
        private String userDeviceType;
        private String userSnid;
        private int userIsLTUser;// 0 是lt用户

        /// <summary>
        /// Serialized JSON text; getSdkExtParamInfo parses it once per lookup.
        /// </summary>
        private string sdkExtParam;
        private string viewName;
        private string viewType;

        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        public string UserID_V1
        {
            get { return userID_V1; }
            set { userID_V1 = value; }
        }


        public string UserID_V2
        {
            get { return userID_V2; }
            set { userID_V2 = value; }
        }

        public String UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public String UserPwd
        {
            get { return userPwd; }
            set { userPwd = value; }
        }

        public String UserToken
        {
            get { return userToken; }
            set { userToken = value; }
        }

        public String UserNick
        {
            get { return userNick ; }
            set { userNick = value; }
        }

        public String UserEmail
        {
            get { return userEmail; }
            set { userEmail = value; }
        }

        public String UserPhone
        {
            get { return userPhone; }
            set { userPhone = value; }
        }

        public String UserHeadUrl
        {
            get { return userHeadUrl; }
            set { userHeadUrl = value; }
        }

        public int UserType
        {
            get { return userType; }
            set { userType = value; }
        }

        public int UserLoginOtherType
        {
            get { return userLoginOtherType; }
            set { userLoginOtherType = value; }
        }

        public String UserLoginToken
        {
            get { return userLoginToken; }
            set { userLoginToken = value; }
        }

        public String UserLoginType
        {
            get { return userLoginType; }
            set { userLoginType = value; }
        }

        /***----------绑定界面增加字段,代表第一次登陆还是第x次登陆----****/
        public int UserLoginFlag
        {
            get { return userLoginFlag; }
            set { userLoginFlag = value; }
        }

        /// <summary>
        /// Integer taken from isNeed in the server response or needBindPhone in the web response;
        /// neither parser consults the saved record for it, so it keeps its earlier value when the
        /// key is missing.
        /// </summary>
        public int UserBindPhoneisNeed
        {
            get { return userBindPhoneisNeed; }
            set { userBindPhoneisNeed = value; }
        }

        //陌生人登录模式添加
        public string UserLoginTime
        {
            get { return userLoginTime; }
            set { userLoginTime = value; }
        }
        public int UserLoginIsLimit
        {
            get { return userLoginIsLimit; }
            set { userLoginIsLimit = value; }
        }
        public string UserLoginLimitDesc
        {
            get { return userLoginLimitDesc; }
            set { userLoginLimitDesc = value; }
        }
        public string UserRandomDeviceId
        {
            get { return userRandomDeviceId; }
            set { userRandomDeviceId = value; }
        }
        public string OriginalUserType
        {
            get { return originalUserType; }
            set { originalUserType = value; }
        }
        public string CurrentUserType
        {
            get { return currentUserType; }
            set { currentUserType = value; }
        }
        public string UserIdentity
        {
            get { return userIdentity; }
            set { userIdentity = value; }
        }
        public string UserIdentityIdNum
        {
            get { return userIdentityIdNum; }
            set { userIdentityIdNum = value; }
        }
        public string UserIdentityRealName
        {
            get { return userIdentityRealName; }
            set { userIdentityRealName = value; }
        }


        public string UserAge
        {
            get { return userAge; }
            set { userAge = value; }
        }
        public string UserisAdult
        {
            get { return userisAdult; }
            set { userisAdult = value; }
        }
        public string IdentityId
        {
            get { return identityId; }
            set { identityId = value; }
        }
        public string UserOtherID
        {
            get { return userOtherID; }
            set { userOtherID = value; }
        }
        public string UserOtherToken
        {
            get { return userOtherToken; }
            set { userOtherToken = value; }
        }
        public string UserPlatformID
        {
            get { return userPlatformID; }
            set { userPlatformID = value; }
        }
        /// <summary>
        /// Raw access to the stored text, bypassing the parsing that getUserReturnJson does.
        /// </summary>
        public string UserReturnJson
        {
            get { return userReturnJson; }
            set { userReturnJson = value; }
        }

        /// <summary>
        /// 获取返回的Json数据
        /// </summary>
        /// <returns>成功则返回JsonData，为空则返回空的JsonData，解析失败则返回null</returns>
        public JsonData getUserReturnJson()
        {
            JsonData jsonData = null;
            if (OBRARAUtils.isEmpty(userReturnJson))
            {
                jsonData = new JsonData();
            }
            else
            {
                try
                {
                    // JsonMapper.ToObject builds a new tree on each call, so every caller gets its
                    // own copy and the stored text stays the only source of truth.
                    jsonData = JsonMapper.ToObject(userReturnJson);
                }
                catch (JsonException e)
                {
                    LTBaseSdkLog.Log(e.Message);
                }
            }
            return jsonData;
        }

        public void setUserReturnJson(JsonData userReturnJson)
        {
            // A null argument still stores a value, the serialization of a fresh JsonData, so this
            // method never leaves the field null.
            if (userReturnJson != null)
            {
                this.userReturnJson = userReturnJson.ToJson();
                return;
            }
            this.userReturnJson = new JsonData().ToJson();
        }

        public string SpeedyLoginforceBindUIShowSwitch
        {
            get { return speedyLoginforceBindUIShowSwitch; }
            set { speedyLoginforceBindUIShowSwitch = value; }
        }
        public int UserIsPayedUser
        {
            get { return userIsPayedUser; }
            set { userIsPayedUser = value; }
        }

        public string UserThirdType
        {
            get { return userThirdType; }
            set { userThirdType = value; }
        }

        public int UserIsLTUser
        {
            get { return userIsLTUser; }
            set { userIsLTUser = value; }
        }

        /// <summary>
        /// 绑定平台id列表
        /// </summary>
        public JsonData UserBindPlatformId
        {
            get { return userBindPlatformId; }
            set { userBindPlatformId = value; }
        }

        /// <summary>
        /// 设备类型 0001:ios 0002:android 0003:pc
        /// </summary>
        public string UserDeviceType
        {
            get { return userDeviceType; }
            set { userDeviceType = value; }
        }

        /// <summary>
        /// 用户推广集合snid
        /// </summary>
        public string UserSnid
        {
            get { return userSnid; }
            set { userSnid = value; }
        }

        /// <summary>
        /// 闪电登陆界面需要
        /// </summary>
        public string SdkExtParam
        {
            get { return sdkExtParam; }
            set { sdkExtParam = value; }
        }

        public string ViewName
        {
            get { return viewName; }
            set { viewName = value; }
        }

        public string ViewType
        {
            get { return viewType; }
            set { viewType = value; }
        }

        /// <summary>
        /// Server-response parser. The saved record is fetched once and used as the fallback for
        /// origin type, current type, return JSON, access token, other-login type, third type,
        /// device type, snid, view name, extension parameter and view type. Example: with the
        /// response {"data":{"userId":"a","viewType":"null"}} and a saved record whose viewType is
        /// "v", ViewType ends up "v".
        /// </summary>
        public void praseToBaseInfo_Server(JsonData response)
        {
            LTBaseSdkLog.LogWarning("parseToBaseInfo!!!!");

            JsonData userJson;
            // Accepts either an envelope with the user object under "data" or the user object
            // itself.
            if (response.Keys.Contains("data"))
            {
                userJson = response["data"];
            }
            else
            {
                userJson = response;
            }
            // These fields are filled by getJsonString straight from the response; the saved
            // record is not consulted for them.
            UserID = OBRARAUtils.getJsonString(userJson, "userId");
            UserID_V1 = OBRARAUtils.getJsonString(userJson, "userIdV1");
            UserID_V2 = OBRARAUtils.getJsonString(userJson, "userIdV2");
            // isPayedUser must be a JSON string that holds an integer, because the cast and
            // int.Parse throw on any other form and nothing here catches the exception. An absent
            // key gives 0, not the saved value.
            if (userJson.Keys.Contains("isPayedUser"))
            {
                UserIsPayedUser = int.Parse((string)userJson["isPayedUser"]);
            }
            else
            {
                UserIsPayedUser = 0;
            }
            UserPlatformID = OBRARAUtils.getJsonString(userJson, "userPlatformId");
            UserName = OBRARAUtils.getJsonString(userJson, "userName");
            UserNick = OBRARAUtils.getJsonString(userJson, "nickName");
            UserPhone = OBRARAUtils.getJsonString(userJson, "phone");
            UserEmail = OBRARAUtils.getJsonString(userJson, "email");
            UserLoginType = OBRARAUtils.getJsonString(userJson, "loginType");
            userSnid = OBRARAUtils.getJsonString(userJson, "snid");
            userDeviceType = OBRARAUtils.getJsonString(userJson, "deviceType");
            if (OBRARAUtils.isEmpty(userSnid))
            {
                userSnid = LTChannelsManage.GetInstance().getSnid();
            }
            if (OBRARAUtils.isEmpty(userDeviceType))
            {
                userDeviceType = "0003";
            }

            // The lookup casts the raw userId node rather than reading UserID, so userId must be a
            // JSON string. The result is checked for null before each use; when it is null, each
            // fallback below is skipped and the field keeps its current value unless a default is
            // given.
            LTUserInfo userDB = LTUserInfoDatabase.getUserInfo_id((string)userJson["userId"]);

            // Pattern repeated for most fields below: a non-empty value other than the text "null"
            // wins; otherwise the saved record's value is copied; otherwise the property is left
            // as it was.
            if (userJson.Keys.Contains("originalUserType"))
            {
                string originalUserType_json = (string)userJson["originalUserType"];
                if (OBRARAUtils.isEmpty(originalUserType_json) || "null".Equals(originalUserType_json))
                {
                    if (userDB != null)
                    {
                        OriginalUserType = userDB.OriginalUserType;
                    }
                }
                else
                {
                    OriginalUserType = (string)userJson["originalUserType"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    OriginalUserType = userDB.OriginalUserType;
                }
            }

            if (userJson.Keys.Contains("currentUserType"))
            {
                string currentUserType_json = (string)userJson["currentUserType"];
                if (OBRARAUtils.isEmpty(currentUserType_json) || "null".Equals(currentUserType_json))
                {
                    if (userDB != null)
                    {
                        CurrentUserType = userDB.CurrentUserType;
                    }
                }
                else
                {
                    CurrentUserType = (string)userJson["currentUserType"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    CurrentUserType = userDB.CurrentUserType;
                }
            }


            // Entered only when bindPhone serializes to non-empty text. In that case isNeed must
            // be a numeric string, and bindTokenId becomes UserToken.
            if (userJson.Keys.Contains("bindPhone") && !OBRARAUtils.isEmpty(userJson["bindPhone"].ToJson()))
            {
                JsonData userbindPhone = userJson["bindPhone"];
                UserBindPhoneisNeed = int.Parse((string)userbindPhone["isNeed"]);
                UserToken = OBRARAUtils.getJsonString(userbindPhone, "bindTokenId");
            }


            // An empty isLimit means not limited (0); otherwise it is parsed as an integer.
            // Without the limit key, both UserLoginIsLimit and UserLoginLimitDesc keep their
            // earlier values.
            if (userJson.Keys.Contains("limit"))
            {
                JsonData userLimit = userJson["limit"];
                string isLimit = (string)userLimit["isLimit"];
                if (OBRARAUtils.isEmpty(isLimit))
                {
                    UserLoginIsLimit = 0;
                }
                else
                {
                    UserLoginIsLimit = int.Parse(isLimit);
                }
                UserLoginLimitDesc = (string)userLimit["limitDesc"];
            }

            // Identity status, id number and real name come only from the nested identityAuth
            // object; without that object they keep their earlier values, with no saved-record
            // fallback.
            if (userJson.Keys.Contains("identityAuth"))
            {
                JsonData identityAuth = userJson["identityAuth"];
                UserIdentity = (string)identityAuth["status"];
                UserIdentityIdNum = (string)identityAuth["idNum"];
                UserIdentityRealName = (string)identityAuth["realName"];
            }

            // A missing loginTime is replaced with the device's local clock in yyyy-MM-dd HH:mm:ss
            // form, so UserLoginTime is assigned on every parse.
            if (userJson.Keys.Contains("loginTime"))
            {
                UserLoginTime = (string)userJson["loginTime"];
            }
            else
            {
                UserLoginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // Acts only when the key exists. A non-empty node is stored; an empty one restores the
            // saved record's return JSON. If the key is absent, the stored text is untouched.
            if (userJson.Keys.Contains("returnJson"))
            {
                if (!OBRARAUtils.isEmpty(userJson["returnJson"].ToJson()))
                {
                    setUserReturnJson(userJson["returnJson"]);
                }
                else
                {
                    // getUserReturnJson returns null only when parsing fails, so a malformed saved
                    // value is skipped and this instance keeps its own text.
                    if (userDB != null && userDB.getUserReturnJson() != null)
                    {
                        setUserReturnJson(userDB.getUserReturnJson());
                    }
                }
            }

            // A present, non-null value is copied; a present but null value leaves the switch
            // unchanged; an absent key resets it to "0".
            if (userJson.Keys.Contains("loginForceBindUIShowSwitch"))
            {
                if (userJson["loginForceBindUIShowSwitch"] != null)
                {
                    SpeedyLoginforceBindUIShowSwitch = (string)userJson["loginForceBindUIShowSwitch"];
                }
            }
            else
            {
                SpeedyLoginforceBindUIShowSwitch = "0";
            }

            if (userJson.Keys.Contains("accessToken"))
            {
                string accessToken = (string)userJson["accessToken"];
                if (OBRARAUtils.isEmpty(accessToken) || "null".Equals(accessToken))
                {
                    if (userDB != null)
                    {
                        UserLoginToken = userDB.UserLoginToken;
                    }
                }
                else
                {
                    UserLoginToken = (string)userJson["accessToken"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    UserLoginToken = userDB.UserLoginToken;
                }
            }

            // The server response never sets the other-login type or the third type. They come
            // only from the saved record and otherwise keep their current values.
            if (userDB != null)
            {
                UserLoginOtherType = userDB.UserLoginOtherType;
                UserThirdType = userDB.UserThirdType;
            }

            if (userJson.Keys.Contains("bindChannelIds"))
            {
                JsonData jsonData = userJson["bindChannelIds"];
                if (jsonData != null)
                {
                    UserBindPlatformId = jsonData;
                }
                else
                {
                    UserBindPlatformId = new JsonData();
                }
            }
            else
            {
                UserBindPlatformId = new JsonData();
            }

            // Device type falls back in three steps: the response value, then a non-empty saved
            // value, then "0003". Example: deviceType "null" with no saved record gives "0003".
            if (userJson.Keys.Contains("deviceType"))
            {
                string deviceType = (string)userJson["deviceType"];
                if (OBRARAUtils.isEmpty(deviceType) || "null".Equals(deviceType))
                {
                    if (userDB != null)
                    {
                        if (!OBRARAUtils.isEmpty(userDB.UserDeviceType))
                        {
                            UserDeviceType = userDB.UserDeviceType;
                        }
                        else
                        {
                            UserDeviceType = "0003";
                        }
                    }
                    else
                    {
                        UserDeviceType = "0003";
                    }
                }
                else
                {
                    UserDeviceType = (string)userJson["deviceType"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    if (!OBRARAUtils.isEmpty(userDB.UserDeviceType))
                    {
                        UserDeviceType = userDB.UserDeviceType;
                    }
                    else
                    {
                        UserDeviceType = "0003";
                    }
                }
                else
                {
                    UserDeviceType = "0003";
                }
            }

            // The same three steps apply to snid, with LTBaseSDK.GetInstance().getsnId() as the
            // last step instead of a constant.
            if (userJson.Keys.Contains("snid"))
            {
                string snid = (string)userJson["snid"];
                if (OBRARAUtils.isEmpty(snid) || "null".Equals(snid))
                {
                    if (userDB != null)
                    {
                        if (!OBRARAUtils.isEmpty(userDB.UserSnid))
                        {
                            UserSnid = userDB.UserSnid;
                        }
                        else
                        {
                            UserSnid = LTBaseSDK.GetInstance().getsnId();
                        }
                    }
                    else
                    {
                        UserSnid = LTBaseSDK.GetInstance().getsnId();
                    }
                }
                else
                {
                    UserSnid = (string)userJson["snid"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    if (!OBRARAUtils.isEmpty(userDB.UserSnid))
                    {
                        UserSnid = userDB.UserSnid;
                    }
                    else
                    {
                        UserSnid = LTBaseSDK.GetInstance().getsnId();
                    }
                }
                else
                {
                    UserSnid = LTBaseSDK.GetInstance().getsnId();
                }
            }

            // View name, extension parameter and view type follow the usual rule: a real response
            // value, else the saved record's value, else unchanged.
            if (userJson.Keys.Contains("viewName"))
            {
                string viewNameJson = (string)userJson["viewName"];
                if (OBRARAUtils.isEmpty(viewNameJson) || "null".Equals(viewNameJson))
                {
                    if (userDB != null)
                    {
                        ViewName = userDB.viewName;
                    }
                }
                else
                {
                    ViewName = (string)userJson["viewName"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    ViewName = userDB.ViewName;
                }
            }

            if (userJson.Keys.Contains("sdkExtParam"))
            {
                string sdkExtParamJson = (string)userJson["sdkExtParam"];
                if (OBRARAUtils.isEmpty(sdkExtParamJson) || "null".Equals(sdkExtParamJson))
                {
                    if (userDB != null)
                    {
                        SdkExtParam = userDB.SdkExtParam;
                    }
                }
                else
                {
                    SdkExtParam = (string)userJson["sdkExtParam"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    SdkExtParam = userDB.SdkExtParam;
                }
            }

            if (userJson.Keys.Contains("viewType"))
            {
                string viewTypeJson = (string)userJson["viewType"];
                if (OBRARAUtils.isEmpty(viewTypeJson) || "null".Equals(viewTypeJson))
                {
                    if (userDB != null)
                    {
                        ViewType = userDB.ViewType;
                    }
                }
                else
                {
                    ViewType = (string)userJson["viewType"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    ViewType = userDB.ViewType;
                }
            }
        }

        /// <summary>
        /// Web-response parser. Unlike the server parser, it reads phone, email, limit and identity
        /// data as flat keys and assigns originalUserType and currentUserType straight from the
        /// response without a saved-record fallback. It also restores the password and derives the
        /// third-party login type.
        /// </summary>
        public void praseToBaseInfo_Web(JsonData response)
        {
            LTBaseSdkLog.LogWarning("praseToBaseInfo_Web!!!!");
            JsonData userJson;
            if (response.Keys.Contains("data"))
            {
                userJson = response["data"];
            }
            else
            {
                userJson = response;
            }
            UserID = OBRARAUtils.getJsonString(userJson, "userId");
            UserID_V1 = OBRARAUtils.getJsonString(userJson, "userIdV1");
            UserID_V2 = OBRARAUtils.getJsonString(userJson, "userIdV2");
            // Same rule as in the server parser: a numeric string, or 0 when the key is absent.
            if (userJson.Keys.Contains("isPayedUser"))
            {
                UserIsPayedUser = int.Parse((string)userJson["isPayedUser"]);
            }
            else
            {
                UserIsPayedUser = 0;
            }
            UserPlatformID = OBRARAUtils.getJsonString(userJson, "userPlatformId");
            UserName = OBRARAUtils.getJsonString(userJson, "userName");
            UserNick = OBRARAUtils.getJsonString(userJson, "nickName");
            UserLoginType = OBRARAUtils.getJsonString(userJson, "loginType");
            OriginalUserType = OBRARAUtils.getJsonString(userJson, "originalUserType");
            CurrentUserType = OBRARAUtils.getJsonString(userJson, "currentUserType");
            // Here bindPhone holds the phone number itself, not an object as in the server
            // response.
            if (userJson.Keys.Contains("bindPhone"))
            {
                UserPhone = OBRARAUtils.getJsonString(userJson, "bindPhone");
            }

            // bindTokenId is read at the top level on every call, whether or not bindPhone is
            // present.
            UserToken = OBRARAUtils.getJsonString(userJson, "bindTokenId");
            // When both keys exist, email is read last and so overrides bindEmail.
            if (userJson.Keys.Contains("bindEmail"))
            {
                UserEmail = OBRARAUtils.getJsonString(userJson, "bindEmail");
            }
            if (userJson.Keys.Contains("email"))
            {
                UserEmail = OBRARAUtils.getJsonString(userJson, "email");
            }

            // As in the server parser, userId must be a JSON string for this cast, and the saved
            // record may be null.
            LTUserInfo userDB = LTUserInfoDatabase.getUserInfo_id((string)userJson["userId"]);


            // needBindPhone, when present, must be a numeric string, since int.Parse throws
            // otherwise.
            if (userJson.Keys.Contains("needBindPhone"))
            {
                UserBindPhoneisNeed = int.Parse((string)userJson["needBindPhone"]);
            }
            /**陌生人模式参数添加**/
            if (userJson.Keys.Contains("isLimit"))
            {
                // An empty isLimit counts as not limited (0); a missing key leaves the earlier
                // value.
                if (OBRARAUtils.isEmpty((string)userJson["isLimit"]))
                {
                    UserLoginIsLimit = 0;
                }
                else
                {
                    UserLoginIsLimit = int.Parse((string)userJson["isLimit"]);
                }
            }

            // These five are assigned on every call straight from the response, with no
            // saved-record fallback.
            UserLoginLimitDesc = OBRARAUtils.getJsonString(userJson, "limitDesc"); ;
            UserRandomDeviceId = OBRARAUtils.getJsonString(userJson, "deviceId");
            UserIdentity = OBRARAUtils.getJsonString(userJson, "identityAuthStatus");
            UserIdentityIdNum = OBRARAUtils.getJsonString(userJson, "identityAuthIdNum");
            UserIdentityRealName = OBRARAUtils.getJsonString(userJson, "identityAuthRealName");

            if (userJson.Keys.Contains("loginTime"))
            {
                UserLoginTime = (string)userJson["loginTime"];
            }
            else
            {
                UserLoginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // The password comes from the response, else from the saved record; with neither, it
            // keeps its current value.
            if (userJson.Keys.Contains("password"))
            {
                UserPwd = (string)userJson["password"];
            }
            else
            {
                if (userDB != null)
                {
                    UserPwd = userDB.UserPwd;
                }
            }

            if (userJson.Keys.Contains("loginForceBindUIShowSwitch"))
            {
                if (userJson["loginForceBindUIShowSwitch"] != null)
                {
                    SpeedyLoginforceBindUIShowSwitch = (string)userJson["loginForceBindUIShowSwitch"];
                }
            }
            else
            {
                SpeedyLoginforceBindUIShowSwitch = "0";
            }

            //登录方式thirdType
            if (userJson.Keys.Contains("thirdType"))
            {
                this.UserThirdType = (string)userJson["thirdType"];
            }
            else
            {
                // When thirdType is absent, the saved record supplies it. With no saved record,
                // setUserOtherLoginType derives it from the platform ID and also sets
                // UserLoginOtherType.
                if (userDB != null)
                {
                    UserThirdType = userDB.UserThirdType;
                }
                else
                {
                    // setUserOtherLoginType leaves both fields unchanged when the platform ID
                    // matches none of its codes.
                    setUserOtherLoginType();
                }
            }

            if (userJson.Keys.Contains("accessToken"))
            {
                string accessToken = (string)userJson["accessToken"];
                if (OBRARAUtils.isEmpty(accessToken) || "null".Equals(accessToken))
                {
                    if (userDB != null)
                    {
                        UserLoginToken = userDB.UserLoginToken;
                    }
                }
                else
                {
                    UserLoginToken = (string)userJson["accessToken"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    UserLoginToken = userDB.UserLoginToken;
                }
            }

            // When there is no saved record, the other-login type is derived from the platform ID;
            // the third-party type read above is kept.
            if (userDB != null)
            {
                UserLoginOtherType = userDB.UserLoginOtherType;
            }
            else
            {
                // thirdType is saved and restored around the call because setUserOtherLoginType
                // overwrites UserThirdType whenever the platform ID matches; this way only
                // UserLoginOtherType changes here.
                string thirdType = UserThirdType;
                setUserOtherLoginType();
                UserThirdType = thirdType;
            }

            if (userJson.Keys.Contains("bindChannelIds"))
            {
                JsonData jsonData = userJson["bindChannelIds"];
                if (jsonData != null)
                {
                    UserBindPlatformId = jsonData;
                }
                else
                {
                    UserBindPlatformId = new JsonData();
                }
            }
            else
            {
                UserBindPlatformId = new JsonData();
            }

            // Same device-type fallback chain as in the server parser, ending in "0003".
            if (userJson.Keys.Contains("deviceType"))
            {
                string deviceType = (string)userJson["deviceType"];
                if (OBRARAUtils.isEmpty(deviceType) || "null".Equals(deviceType))
                {
                    if (userDB != null)
                    {
                        if (!OBRARAUtils.isEmpty(userDB.UserDeviceType))
                        {
                            UserDeviceType = userDB.UserDeviceType;
                        }
                        else
                        {
                            UserDeviceType = "0003";
                        }
                    }
                    else
                    {
                        UserDeviceType = "0003";
                    }
                }
                else
                {
                    UserDeviceType = (string)userJson["deviceType"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    if (!OBRARAUtils.isEmpty(userDB.UserDeviceType))
                    {
                        UserDeviceType = userDB.UserDeviceType;
                    }
                    else
                    {
                        UserDeviceType = "0003";
                    }
                }
                else
                {
                    UserDeviceType = "0003";
                }
            }
            // Same snid fallback chain, ending in LTBaseSDK.GetInstance().getsnId().
            if (userJson.Keys.Contains("snid"))
            {
                string snid = (string)userJson["snid"];
                if (OBRARAUtils.isEmpty(snid) || "null".Equals(snid))
                {
                    if (userDB != null)
                    {
                        if (!OBRARAUtils.isEmpty(userDB.UserSnid))
                        {
                            UserSnid = userDB.UserSnid;
                        }
                        else
                        {
                            UserSnid = LTBaseSDK.GetInstance().getsnId();
                        }
                    }
                    else
                    {
                        UserSnid = LTBaseSDK.GetInstance().getsnId();
                    }
                }
                else
                {
                    UserSnid = (string)userJson["snid"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    if (!OBRARAUtils.isEmpty(userDB.UserSnid))
                    {
                        UserSnid = userDB.UserSnid;
                    }
                    else
                    {
                        UserSnid = LTBaseSDK.GetInstance().getsnId();
                    }
                }
                else
                {
                    UserSnid = LTBaseSDK.GetInstance().getsnId();
                }
            }


            // View name, extension parameter and view type use the usual rule: a real response
            // value, else the saved record's value, else unchanged.
            if (userJson.Keys.Contains("viewName"))
            {
                string viewNameJson = (string)userJson["viewName"];
                if (OBRARAUtils.isEmpty(viewNameJson) || "null".Equals(viewNameJson))
                {
                    if (userDB != null)
                    {
                        ViewName = userDB.viewName;
                    }
                }
                else
                {
                    ViewName = (string)userJson["viewName"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    ViewName = userDB.ViewName;
                }
            }

            if (userJson.Keys.Contains("sdkExtParam"))
            {
                string sdkExtParamJson = (string)userJson["sdkExtParam"];
                if (OBRARAUtils.isEmpty(sdkExtParamJson) || "null".Equals(sdkExtParamJson))
                {
                    if (userDB != null)
                    {
                        SdkExtParam = userDB.SdkExtParam;
                    }
                }
                else
                {
                    SdkExtParam = (string)userJson["sdkExtParam"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    SdkExtParam = userDB.SdkExtParam;
                }
            }

            if (userJson.Keys.Contains("viewType"))
            {
                string viewTypeJson = (string)userJson["viewType"];
                if (OBRARAUtils.isEmpty(viewTypeJson) || "null".Equals(viewTypeJson))
                {
                    if (userDB != null)
                    {
                        ViewType = userDB.ViewType;
                    }
                }
                else
                {
                    ViewType = (string)userJson["viewType"];
                }
            }
            else
            {
                if (userDB != null)
                {
                    ViewType = userDB.ViewType;
                }
            }
        }

        /// <summary>
        /// Returns USER_TYPE_Tourist (1) when CurrentUserType begins with "speedy", for example
        /// "speedyUser", and USER_TYPE_Member (0) otherwise. A null CurrentUserType throws
        /// NullReferenceException; this happens, for example, on a fresh instance after a server
        /// parse whose response lacks currentUserType and that has no saved record.
        /// </summary>
        public int isTour()
        {
            if (CurrentUserType.StartsWith("speedy"))
            {
                return LTUserInfo.USER_TYPE_Tourist;
            }
            else
            {
                return LTUserInfo.USER_TYPE_Member;
            }
        }

        /// <summary>
        /// Maps UserPlatformID to both the numeric UserLoginOtherType and the UserThirdType label;
        /// for example, "0231" gives USER_OTHERLOGIN_TYPE_FACEBOOK (4) and "FBLogin". The
        /// comparison is exact, and an empty, null or unlisted ID changes neither property.
        /// </summary>
        public void setUserOtherLoginType()
        {
            if (!OBRARAUtils.isEmpty(UserPlatformID) && UserPlatformID.Equals("0494"))
            {
                UserLoginOtherType = USER_OTHERLOGIN_TYPE_GOOGLE;
                UserThirdType = "GoogleLogin";
            }
            else if (!OBRARAUtils.isEmpty(UserPlatformID) && UserPlatformID.Equals("0231"))
            {
                UserLoginOtherType = USER_OTHERLOGIN_TYPE_FACEBOOK;
                UserThirdType = "FBLogin";
            }
            else if (!OBRARAUtils.isEmpty(UserPlatformID) && UserPlatformID.Equals("0493"))
            {
                UserLoginOtherType = USER_OTHERLOGIN_TYPE_AppleSign;
                UserThirdType = "appleLogin";
            }
            else if (!OBRARAUtils.isEmpty(UserPlatformID) && UserPlatformID.Equals("0507"))
            {
                UserLoginOtherType = USER_OTHERLOGIN_TYPE_TwitterSign;
                UserThirdType = "TwitterLogin";
            }
            else if (!OBRARAUtils.isEmpty(UserPlatformID) && UserPlatformID.Equals("0331"))
            {
                UserLoginOtherType = USER_OTHERLOGIN_TYPE_QQ;
                UserThirdType = "QQ";
            }
            else if (!OBRARAUtils.isEmpty(UserPlatformID) && UserPlatformID.Equals("0332"))
            {
                UserLoginOtherType = USER_OTHERLOGIN_TYPE_WEIBO;
                UserThirdType = "Weibo";
            }
            else if (!OBRARAUtils.isEmpty(UserPlatformID) && UserPlatformID.Equals("0509"))
            {
                UserLoginOtherType = USER_OTHERLOGIN_TYPE_WECHAT;
                UserThirdType = "Wechat";
            }
        }


        /// <summary>
        /// Parses SdkExtParam on every call and returns the value under jsonkey through
        /// getJsonString. An empty SdkExtParam is searched as an empty JsonData. Text that fails to
        /// parse, or any JsonException thrown during the lookup, gives an empty string.
        /// </summary>
        public String getSdkExtParamInfo(string jsonkey)
        {
            try
            {
                JsonData jsonData;
                if (OBRARAUtils.isEmpty(SdkExtParam))
                {
                    jsonData = new JsonData();
                }
                else
                {
                    jsonData = JsonMapper.ToObject(SdkExtParam);
                }
                return OBRARAUtils.getJsonString(jsonData, jsonkey);
            }
            catch (JsonException e)
            {
            }
            return "";
        }

    }
}
