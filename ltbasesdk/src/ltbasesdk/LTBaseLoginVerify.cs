/*
 * Verifies a third-party login against the user centre and reports the result through the
 * OnCompleteListener given at construction. start checks the user-centre URL, builds the request
 * with LoginCheck and sends it with startTask. The Response override later parses the reply. The
 * fields message, reset and _data carry the last reply's error text, error code and raw body from
 * Response to onClickConfirm, which runs after a limit dialog is confirmed. setResponseAllData
 * chooses whether callbacks get the raw reply or a reduced form.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

namespace ltbasesdk
{
	public class LTBaseLoginVerify : LTBaseNetWork
	{
		private string userPlatformId; 
		protected OnCompleteListener mOnCompleteListener;
		/// <summary>
		/// When true, success passes the raw reply text, failure passes the raw reply, and no login
		/// or register statistics are sent. When false, success passes the reply's data object with
		/// userName blanked, and failure passes errorDesc.
		/// </summary>
		private bool isResponseAllData=false;
		
		public void setResponseAllData(bool isResponseAllData)
		{
			this.isResponseAllData = isResponseAllData;
		}
		public LTBaseLoginVerify(string platformId,OnCompleteListener callback)
		{
			userPlatformId = platformId;
			mOnCompleteListener = callback;
		}
		
		public void start(Dictionary<string, string> logindata)
		{
			string url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;

			if (OBRARAUtils.isEmpty(url))
			{
				string tiperrorU = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_net_usercenterurl_error");

				LTBaseSdkLog.Log("tiperror ===== " + tiperrorU);
				// A missing user-centre URL fails at once with SDK_Error_Url and a tip read from
				// the config file; no request is sent.
				mOnCompleteListener.onComplete_Fail(LTBaseErrorCode.SDK_Error_Url,tiperrorU);
				return;
			}

            // LoginCheck returns null if building the JSON throws JsonException, which is then
            // reported as a parameter error.
            string param = LoginCheck(logindata);

			if (OBRARAUtils.isEmpty(param))
			{
				string tiperrorP = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_tip_paramserror");

				LTBaseSdkLog.Log("tiperror ===== " + tiperrorP);
				mOnCompleteListener.onComplete_Fail(LTBaseErrorCode.Login_Verify_Params_Error,tiperrorP);
				return;
			}

			startTask(url,param);
		}

        private string LoginCheck(Dictionary<string, string> logindata)
        {
            string param = null;

            try
            {
                JsonData jd = new JsonData();
                JsonData subJd = new JsonData();
                jd["service"] = "palm.platform.ucenter.thirdHiddenLogin";
                jd["sessionId"] = LTBaseDataCollector.GetInstance().InitDataInfo.SessionId;
                jd["userPlatformId"] = getNotNull(userPlatformId);
                // Each entry of logindata is copied under the same key into sdkParams, so
                // logindata must not be null.
                foreach (KeyValuePair<string, string> kvp in logindata)
                {
                    subJd[kvp.Key] = kvp.Value;
                }
                jd["sdkParams"] = subJd;
                jd["activateTokenId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.ActivateTokenId);
                LTBaseSdkLog.Log("LTBaseSDKLog LoginCheck  cjson_params.toString() = " + jd.ToJson());
                param = jd.ToJson();
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.StackTrace);
            }
            return param;
        }

        protected override bool Response (string data)
		{
			LTBaseSdkLog.Log("LTBaseSDKLogLoginCheckResult  data== " + data);

			// The loading indicator is hidden first, and message is preset to the config fail
			// text. That text is what the callback gets when the reply is empty or cannot be
			// parsed before errorDesc is read.
			LTBaseDataCollector.GetInstance().hideloading();
			message = OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_net_logincheck_fail");
            _data = data;
            if (OBRARAUtils.isEmpty(data))
            {
                // An empty reply fails with code -1 and returns false.
                mOnCompleteListener.onComplete_Fail(-1, message);
                return false;
            }
            try{
                JsonData jo=JsonMapper.ToObject(data);
                
		        // errorCode and errorDesc are stored before branching so that the failure path and
		        // the later dialog callback can use them. A status of "1" means the server
		        // accepted the login.
		        var status = (string)jo["status"];
                reset = (string)jo["errorCode"];
                message = (string)jo["errorDesc"];
                if ("1".Equals(status))
				{
						JsonData jodata = jo["data"];

                    JsonData josublimit = jodata["limit"];
                    var subisLimit = (string)josublimit["isLimit"];
					var subLimitDesc = (string)josublimit["limitDesc"];

						// isLimit "1" shows a one-button dialog with limitDesc and returns false.
						// Confirming it calls onClickConfirm, which reports failure with the
						// stored code and raw reply.
						if ("1".Equals(subisLimit))
						{
                            new LTMessageBoxUI(new DialogInfo { openType = OpenMessageType.Middle, warnInfo = subLimitDesc, onMiddle = onClickConfirm});
                            return false;
						}
						else
						{
							// Stores the whole reply in the shared user info and marks the user
							// with UserIsLTUser = 1 before any callback runs.
							LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server(jo);		
							LTBaseDataCollector.GetInstance().UserInfo.UserIsLTUser = 1;
							
							string type = LTBaseDataCollector.GetInstance().UserInfo.UserLoginType;
							
							if(isResponseAllData)
							{
                                jodata["userName"] = "";
                                LTBaseSdkLog.Log("LTBaseSDKLogLoginCheckResult  isResponseAllData...");
								// A CDK-limited user gets the CDK prompt web page instead of a
								// success callback; the listener is not called on this path.
								if (LTBaseDataCollector.GetInstance().UserInfo.UserLoginIsLimit == LTBaseConstant.LOGIN_USER_LIMIT_CDK)
								{
									ObraRaWebview webview = new ObraRaWebview(null, null);
									webview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.CdkPromptUrl, null, null);
								}
								else
								{
									mOnCompleteListener.onComplete_Success(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId, data);						
								}
								return true;
							}
							// The login type read from the stored user info decides which
							// statistics event is sent; other types send none.
							if("thirdHiddenRegister".Equals(type))
							{
								ltbasesdk_statistics.LTStatisticsEntry.GetInstance().sendAccountRegister();
							}
							else if("thirdHiddenLogin".Equals(type))
							{
								ltbasesdk_statistics.LTStatisticsEntry.GetInstance().sendAccountLogin();
							}
							
                            // userName is blanked in the data object so that the serialized user
                            // info passed to onComplete_Success does not carry it.
                            jodata["userName"] = "";
							if (LTBaseDataCollector.GetInstance().UserInfo.UserLoginIsLimit == LTBaseConstant.LOGIN_USER_LIMIT_CDK)
							{
								ObraRaWebview webview = new ObraRaWebview(null, null);
								webview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.CdkPromptUrl, null, null);
							}
							else
							{
								mOnCompleteListener.onComplete_Success(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId, jodata.ToJson());
							}
						}
						
						
	            }
				else
				{
                    // A missing or non-numeric errorCode is handled below as an unreadable reply.
                    if(isResponseAllData)
                        mOnCompleteListener.onComplete_Fail(int.Parse(reset),data);
                    else
                        mOnCompleteListener.onComplete_Fail(int.Parse(reset),message);
	            }
		
            }
            catch(Exception e) when (e is JsonException || e is FormatException || e is KeyNotFoundException)
            {
                // Parse failures, non-numeric codes and missing keys all fail with Login_Verify,
                // passing either the raw reply or the current message.
                LTBaseSdkLog.Log("LTBaseSDKLogLoginCheckResult, e == " + e.StackTrace);
                if(isResponseAllData)
                    mOnCompleteListener.onComplete_Fail(LTBaseErrorCode.Login_Verify,data);
                else
                    mOnCompleteListener.onComplete_Fail(LTBaseErrorCode.Login_Verify,message);
            }
	        // Every parsed reply returns true here, including failures already reported to the
	        // listener.
	        return true;
		}

        private string message;
        private string reset;
        private string _data;
        private void onClickConfirm(){
            int code;
            // If reset is null or not a number, TryParse leaves code at 0.
            int.TryParse(reset, out code);
            mOnCompleteListener.onComplete_Fail(code,_data);
        }

		private string getNotNull(string arg)
		{
			
			return arg == null ? "" : arg;
		}
		
	   /// <summary>
	   /// Callback contract: success receives the session id and a user-info string, and failure
	   /// receives an error code and a text.
	   /// </summary>
	   public interface OnCompleteListener
    	{
    		void onComplete_Success(string user_token, string userinfo);
    		
    		void onComplete_Fail(int code,string message);
    	}
		
	}
}
