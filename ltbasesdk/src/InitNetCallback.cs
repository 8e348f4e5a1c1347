/*
 * Handles the result of the SDK's network initialization. On failure it sends a custom data point
 * and may replay a stored agreement result to the agreement listener. If the failed init was the
 * login one, it also reports a login failure. On success it passes the flag to the shared data
 * collector.
 */
using ltbasesdk;


public class InitNetCallback : IinitNetCallback
{
    
    public void InitFail(int flag)
    {
        LTBaseSdkLog.Log("InitNetCallback InitFail = " + flag);

        LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_init_fail", "初始化失败", "初始化", "初始化", " 初始化失败  flag: " + flag);
        

        // Runs only when the collector asks for a repeated agreement callback. An empty stored
        // string reports false for the second argument; otherwise the stored JSON is parsed and
        // reported once.
        if (LTBaseDataCollector.GetInstance().isRepeatAgreementCallBack)
        {
            

            string agreementData = OBRARAUtils.GetString("sp_agreement_data_Key", "");

            if (OBRARAUtils.isEmpty(agreementData))
            {
                
                LTBaseUnionCallBack.AgreementListener(false, false, new LitJson.JsonData());
            }
            else
            {
                if (!LTBaseDataCollector.GetInstance().isCallBackAgreement)
                {
                    LitJson.JsonData jsonData = null;
                    try
                    {
                        if (!OBRARAUtils.isEmpty(agreementData))
                        {
                            jsonData = LitJson.JsonMapper.ToObject(agreementData);
                        }
                        else
                        {
                            jsonData = new LitJson.JsonData();
                        }

                        // Set before the listener runs, so a later failure skips this branch and
                        // does not report the agreement again.
                        LTBaseDataCollector.GetInstance().isCallBackAgreement = true;
                        LTBaseUnionCallBack.AgreementListener(false, true, jsonData);
                    }
                    catch(LitJson.JsonException)
                    {

                    }
                }
            }
        }
        

        // For a login init failure, the collector's isExecuteLogin flag is reset, then
        // Login_InitFail is reported with the configured tip text.
        if (flag == LTInitNetWork.INIT_NET_LOGIN)
        {
            LTBaseDataCollector.isExecuteLogin = false;
            LTBaseSdkLog.Log(" 初始化失败了。。。。。。。");
            LTBaseUnionCallBack.LoginFail(LTBaseErrorCode.Login_InitFail, OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_LoginFail_Login_Error"));
        }
    }

    
    public void InitSuccess(int flag)
    {
        LTBaseSdkLog.Log("InitNetCallback InitSuccess = " + flag);
        LTBaseDataCollector.GetInstance().InitCallbackSuccess(flag);
    }
}
