/*
 * Receives a login verification outcome during account switching. It hides the loader, clears the
 * collector's verify reference and reports to the switching callbacks.
 */
using ltbasesdk;

public class LTBaseSwitchLoginVerifyListener : LTBaseLoginVerify.OnCompleteListener
{
    
    public void onComplete_Fail(int code, string message)
    {
        LTBaseSdkLog.Log(" LTBaseDataCollector LTBaseLoginVerifyListener onComplete_Fail code = " + code + " message = " + message);
        LTBaseDataCollector.GetInstance().hideloading();
        
        LTBaseDataCollector.GetInstance().mLTBaseLoginVerify = null;
        // The verifier's code and message are not passed on; failure is always reported as
        // LOGIN_FAIL with an empty message.
        LTBaseUnionCallBack.SwitchingLoginFail(LTLogin.LOGIN_FAIL, "");
    }

    
    public void onComplete_Success(string user_token, string userinfo)
    {
        LTBaseSdkLog.Log(" LTBaseDataCollector LTBaseLoginVerifyListener onComplete_Success userinfo = " + userinfo);
        LTBaseDataCollector.GetInstance().hideloading();
        
        LTBaseDataCollector.GetInstance().mLTBaseLoginVerify = null;
        LTBaseDataCollector.GetInstance().RoleInfo = null;
        // Role info is replaced with a fresh LTRoleInfo, so the previous account's role does not
        // carry over after the switch.
        LTBaseDataCollector.GetInstance().RoleInfo = new LTRoleInfo();
        LTChannelsManage.GetInstance().LoginVerifySuccess();
        
        LTBaseUnionCallBack.SwitchingLoginSuccess(user_token, userinfo);
    }
}
