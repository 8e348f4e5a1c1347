/*
 * Receives the outcome of a login verification. It hides the loader, drops the collector's verify
 * reference and forwards the result to the union login callbacks. On success, the channel manager
 * is told first, and the session id from the init data is passed along with the user info.
 */
using ltbasesdk;

public class LTBaseLoginVerifyListener : LTBaseLoginVerify.OnCompleteListener
{
    
    public void onComplete_Fail(int code, string message)
    {
        LTBaseSdkLog.Log(" LTBaseDataCollector LTBaseLoginVerifyListener onComplete_Fail code = " + code + " message = " + message);
        LTBaseDataCollector.GetInstance().hideloading();
        
        LTBaseDataCollector.GetInstance().mLTBaseLoginVerify = null;
        LTBaseUnionCallBack.LoginFail(code, message);
    }

    
    public void onComplete_Success(string user_token, string userinfo)
    {
        LTBaseSdkLog.Log(" LTBaseDataCollector LTBaseLoginVerifyListener onComplete_Success userinfo = " + userinfo);
        LTBaseDataCollector.GetInstance().hideloading();
        
        LTBaseDataCollector.GetInstance().mLTBaseLoginVerify = null;
        LTChannelsManage.GetInstance().LoginVerifySuccess();
        
        LTBaseUnionCallBack.LoginSuccess(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId, userinfo);
    }
}
