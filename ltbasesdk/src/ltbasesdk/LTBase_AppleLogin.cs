/*
 * Runs Sign in with Apple inside a web view and reports the result to an LTBaseOtherLoginListener.
 * The constructor reads the client id and the redirect URL from prop.cfg. StartLogin checks both
 * values, builds the authorize URL and opens LTBaseAppleLoginWebview, whose callbacks reach the
 * nested AppleLoginListener. That wrapper turns them into loginListener calls with the status
 * "Success", "Fail" or "Cance". Call setLoginListener before StartLogin, because the listener is
 * captured when the web view is created.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ltbasesdk
{
	public class LTBase_AppleLogin{

		public LTBaseOtherLoginListener mLTBaseOtherLoginListener;

		static String LOGTag = " LTBase_AppleLogin ";

		private static string appleLoginUrl = "https://appleid.apple.com/auth/authorize?client_id=";
		
		private string applesign_clientId;
		private string applesign_RedirectUrl; // 重定向的url

		public LTBase_AppleLogin()
		{
			LTBaseSdkLog.Log("LTBaseSDKLog "+" LTBase_AppleLogin init start");
			applesign_clientId = OBRARAUtils.ReadConfigCfg("/prop.cfg", "LTBase_applesig_clientId");
			applesign_RedirectUrl = OBRARAUtils.ReadConfigCfg("/prop.cfg", "LTBase_applesign_RedirectUrl");

		}

		public void StartLogin()
		{
			LTBaseSdkLog.Log("LTBaseSDKLog "+" LTBase_AppleLogin StartLogin start");
			// If either config value is empty, the attempt ends at once with a "Fail" callback
			// carrying no data, and no web view is opened.
			if (OBRARAUtils.isEmpty(applesign_clientId) || OBRARAUtils.isEmpty(applesign_RedirectUrl))
			{
				LTBaseSdkLog.LogError("LTBaseSDKLog"+LOGTag+" 参数为空，返回失败");
				if (mLTBaseOtherLoginListener != null)
				{
					mLTBaseOtherLoginListener.loginListener("Fail", null);
				}
				return;
			}
			appleLogin(applesign_clientId, applesign_RedirectUrl, "123");
		}

		private void appleLogin(string CliendID, string redirectUri, string state)
        {
			LTBaseSdkLog.Log("LTBaseSDKLog "+" LTBase_AppleLogin appleLogin start");
			// response_type asks Apple for both an authorization code and an id_token, and
			// response_mode=form_post has Apple deliver them by POST to the redirect URL.
			string url = appleLoginUrl + CliendID + "&redirect_uri=" + redirectUri + "&response_type=code id_token" + "&state=" + state + "&scope=name email&response_mode=form_post";

			

			// The wrapper copies the current mLTBaseOtherLoginListener, so a later
			// setLoginListener call does not reach a web view that is already open.
			LTBaseAppleLoginWebview loaginWebview = new LTBaseAppleLoginWebview(redirectUri,null,new AppleLoginListener(mLTBaseOtherLoginListener));
			loaginWebview.adjustmentProportion(0.3f,0.82f);
			loaginWebview.isShowNavigationBar = true;


			LTBaseSdkLog.Log("LTBaseAppleLoaginWebview  url ===== " + url);
			loaginWebview.showWebView(url, null, null);

		}

		public void setLoginListener(LTBaseOtherLoginListener listener){ 
			mLTBaseOtherLoginListener = listener;
		}



		//apple登录登录进度回调接口。
		class AppleLoginListener : LTBaseAppleLoginListener 
        {

			LTBaseOtherLoginListener mOtherLoginListener;
			public AppleLoginListener (LTBaseOtherLoginListener listener) 
            {
				this.mOtherLoginListener = listener;
			}

			public void AppleSignInCance()
            {

				LTBaseSdkLog.Log("LTBaseSDKLog "+" LTBase_AppleLogin AppleSignInCance ");
				if (mOtherLoginListener != null)
				{
					mOtherLoginListener.loginListener("Cance", null);
				}
			}

			public void AppleSignInFail()
            {
				LTBaseSdkLog.Log("LTBaseSDKLog "+" LTBase_AppleLogin AppleSignInFail ");
				if (mOtherLoginListener != null)
				{
					mOtherLoginListener.loginListener("Fail", null);
				}
			}

			/// <summary>
			/// Packs the three values under the keys "state", "code" and "idToken". When no
			/// listener was set, the result is dropped after the log line.
			/// </summary>
			public void AppleSignInSuccess(string state,string code,string idToken)
            {
				LTBaseSdkLog.Log("LTBaseSDKLog "+" LTBase_AppleLogin AppleSignInSuccess ");
				
				Dictionary<string, object> loginDic = new Dictionary<string, object> ();
				loginDic["state"] = state;
				loginDic["code"] = code;
				loginDic["idToken"] = idToken;

				if (mOtherLoginListener != null)
				{
					mOtherLoginListener.loginListener("Success", loginDic);
				}

			}

		}
	}
}
