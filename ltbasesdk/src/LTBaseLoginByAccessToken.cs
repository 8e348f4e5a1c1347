/*
 * Logs in with an access token against the user-centre URL and interprets the server reply.
 * LoginByAccessToken builds a JSON body with the service name, session id, token and activate
 * token id, shows the loader and starts the request through the base class. Response either
 * forwards the raw reply to a static override callback, or parses it into a success, a limit
 * dialog or a failure on mCallback.
 */
using LitJson;
using ltbasesdk;
using ltbasesdk_statistics;
using System;


public class LTBaseLoginByAccessToken : LTBaseAccountNet
{
     private const string LOGINFLAG_Service_Login = "palm.platform.ucenter.loginByAccessToken";
    
    /// <summary>
    /// Static, so a callback set on one instance applies to every instance until it is replaced.
    /// </summary>
    private static LTBaseLoginByAccessToken_callback mLTBaseLoginByAccessToken_callback;
    private string message;
    private string reset;
    
    public void setLoginByAccessCallback(LTBaseLoginByAccessToken_callback callback)
    {
        mLTBaseLoginByAccessToken_callback = callback;
    }

    
    public LTBaseLoginByAccessToken(IAccount_Net_callback callback) : base(callback)
    {
    }
    
    public void LoginByAccessToken(string accessToken)
    {
        this.Url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;

        // Returns without starting a request when IsUrl is false.
        if (!IsUrl())
        {
            return;
        }

        string json = null;

        try
        {
            JsonData jsonVal = new JsonData();
            jsonVal["service"] = LOGINFLAG_Service_Login;
            jsonVal["sessionId"] = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;
            jsonVal["accessToken"] = accessToken;
            jsonVal["activateTokenId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.ActivateTokenId);

            LTBaseSdkLog.Log(" LoginByAccessToken  service = " + LOGINFLAG_Service_Login);
            json = jsonVal.ToJson();
            
        }
        catch (JsonException e)
        {
            LTBaseSdkLog.Log(e.Message);
        }


        LTBaseSdkLog.Log("LoginByAccessToken  cjson_params length = " + json.Length);

        LTBaseDataCollector.GetInstance().startloading();
        this.startTask(this.Url, json);
    }
    
    protected override bool Response(string data)
    {
        LTBaseSdkLog.Log(" LTBaseLoginByAccessToken !!!!!!!");
        LTBaseSdkLog.Log("LTBaseLoginByAccessToken  data== " + data);
        LTBaseDataCollector.GetInstance().hideloading();

        // When an override callback is set, it receives the raw reply and none of the parsing
        // below runs.
        if (mLTBaseLoginByAccessToken_callback != null)
        {
            mLTBaseLoginByAccessToken_callback.Data_Response(data);
            return true;
        }

        message = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_net_logincheck_fail");
        // An empty reply fails with code -1 and the configured login-check tip.
        if (OBRARAUtils.isEmpty(data))
        {
            mCallback.Fail(-1, message);

            return false;
        }

        try
        {
            JsonData rsJSon = LitJson.JsonMapper.ToObject(data);

            string status = (string)rsJSon["status"];
            reset = (string)rsJSon["errorCode"];
            message = (string)rsJSon["errorDesc"];

            // Status "1" is success; any other status fails with errorCode parsed as an int.
            if ("1".Equals(status))
            {

                JsonData userDataJson = rsJSon["data"];
                JsonData limitJson = userDataJson["limit"];
                string isLimit = (string)limitJson["isLimit"];
                string limitDesc = (string)limitJson["limitDesc"];
                // A limited account gets a one-button dialog showing limitDesc. The failure is
                // reported only when the user confirms, through onClickConfirm, using the stored
                // reset and message.
                if ("1".Equals(isLimit))
                {
                    DialogInfo info = new DialogInfo()
                    {
                        openType = OpenMessageType.Middle,
                        warnInfo = limitDesc,
                        onMiddle = onClickConfirm
                    };

                    new LTMessageBoxUI(info);

                    return false;
                    
                }

                
                // User info is filled from the whole reply before the account-login statistic is
                // sent for login types starting with accessToken.
                LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server(rsJSon);
                
                LTBaseDataCollector.GetInstance().UserInfo.UserIsLTUser = 1;
                if (LTBaseDataCollector.GetInstance().UserInfo.UserLoginType.StartsWith("accessToken"))
                {
                    LTStatisticsEntry.GetInstance().sendAccountLogin();
                }
                
                mCallback.Success(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId, userDataJson);
                

            }
            else
            {
                mCallback.Fail(int.Parse(reset), message);
            }
        }
        catch (JsonException ex)
        {
            LTBaseSdkLog.Log("LoginCheckResult, e == " + ex.Message);
            LTBaseSdkLog.Log("LoginCheckResult, e == " + ex);
            // A parse failure reports Login_Verify with the tip text, or with errorDesc if it was
            // already read.
            mCallback.Fail(LTBaseErrorCode.Login_Verify, message);
        }
        return true;
    }
    
    private void onClickConfirm()
    {
        mCallback.Fail(int.Parse(reset), message);
    }
    
    public interface LTBaseLoginByAccessToken_callback
    {
        void Data_Response(string data);
    }
}
