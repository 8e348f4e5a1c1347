/*
 * Runs the official account flows: login, account switching, binding, user center pages and
 * logout. Login reads the first saved user record and either logs in without a page through
 * LTAccountLogin or opens a web page whose URL comes from LTBaseDataCollector's init data. Every
 * page-based flow builds a new ObraRaWebview. CurrentUserLoginType on the shared collector is set
 * to 0 for logins without a page and to 1 for page-based or first-launch tourist login. logout
 * writes UserLoginFlag = 1 back to the user database, so the next Login and isAutomLogin skip auto
 * login for that record.
 */
using System;
using System.Collections.Generic;

namespace ltbasesdk
{
	public class LTAccount
	{
		/// <summary>
		/// Only the first stored record decides the path, and a UserLoginFlag of 0 lets it log in
		/// without a page. The record's data picks the call: tourists log in by UserID, records
		/// whose UserLoginType has one of the listed token-style prefixes go through the
		/// access-token call with name and password, and all others log in with an account name
		/// chosen from CurrentUserType.
		/// </summary>
		public static void Login()
		{
			LTBaseSdkLog.Log("LTAccount");
			List<LTUserInfo> mUserList = LTUserInfoDatabase.getUserInfoList(false, false);
			LTBaseSdkLog.Log(" mUserList.size = " + mUserList.Count);
			if (mUserList.Count > 0)
			{
				LTUserInfo mUserInfo = mUserList[0];
				LTBaseSdkLog.Log(" mUserInfo.getUserLoginFlag = " + mUserInfo.UserLoginFlag);
				if (mUserInfo.UserLoginFlag == 0)
				{
					LTAccountLogin loginFun = new LTAccountLogin();
					LTBaseDataCollector.GetInstance().CurrentUserLoginType = 0;
					LTBaseSdkLog.Log(" mUserInfo.getUserType() = " + mUserInfo.UserType);
					if (mUserInfo.UserType == LTUserInfo.USER_TYPE_Tourist)
					{
						LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_start", "自动登录开始",
							"自动登录", "自动登录", "UserType 游客登录");
						// Tourist records log in by UserID alone; no password is passed.
						loginFun.Login_TouristAuth(mUserInfo.UserID);
						return;
					}
					else if (mUserInfo.UserLoginType.StartsWith("accessToken") ||
					         mUserInfo.UserLoginType.StartsWith("thirdHidden") ||
					         mUserInfo.UserLoginType.StartsWith("phoneVerifyCodeLogin") ||
					         mUserInfo.UserLoginType.StartsWith("phoneVerifyCodeRegister") ||
					         mUserInfo.UserLoginType.StartsWith("QRLogin"))
					{
						LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_start", "自动登录开始",
							"自动登录", "自动登录", "UserLoginType TokenLogin:" + mUserInfo.UserLoginType + " name:" + mUserInfo.UserName);
						loginFun.Login_AutoLogin_accessToken(mUserInfo.UserName, mUserInfo.UserPwd, mUserInfo);
					}
					else
					{
						string accountName = mUserInfo.UserName;
						// Example: CurrentUserType "phone" logs in with UserPhone, "email" with
						// UserEmail, and any other value with UserName.
						if (mUserInfo.CurrentUserType.Equals("phone"))
						{
							accountName = mUserInfo.UserPhone;
						}
						else if (mUserInfo.CurrentUserType.Equals("email"))
						{
							accountName = mUserInfo.UserEmail;
						}
						else
						{
							accountName = mUserInfo.UserName;
						}
                        
						LTBaseDataCollector.GetInstance().SendSDKCustomPoint("sdkclient_autologin_start", "自动登录开始",
							"自动登录", "自动登录", "CurrentUserType accountNameLogin:" + mUserInfo.CurrentUserType + " name:" + accountName);
						loginFun.Login_AutoLogin(accountName, mUserInfo.UserPwd, mUserInfo);
					}
				}
				else
				{
					// A record with a nonzero flag, such as one written by logout, gets the
					// switch-login page instead of auto login.
					LTBaseDataCollector.GetInstance().CurrentUserLoginType = 1;
					ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
					LTBaseSdkLog.Log("AccountSwittchLoginUrl ===== " +
					                 LTBaseDataCollector.GetInstance().InitDataInfo.AccountSwittchLoginUrl);
					mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountSwittchLoginUrl);
				}
			}
			else
			{
				LTBaseDataCollector.GetInstance().CurrentUserLoginType = 1;
				// ReadConfigCfg returns "error" when prop.cfg is missing and "" when the key is
				// missing. Only an explicit value of "1" starts a tourist login on a device with
				// no saved users.
				if (!OBRARAUtils.isEmpty(OBRARAUtils.ReadConfigCfg("/prop.cfg", "auto_login_at_first_lanch")) &&
				    OBRARAUtils.ReadConfigCfg("/prop.cfg", "auto_login_at_first_lanch").Equals("1"))
				{
					LTAccountLogin loginFun = new LTAccountLogin();
					loginFun.Login_Tourist();
				}
				else
				{
					ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
					LTBaseSdkLog.Log("AccountLoginUrl ===== " + LTBaseDataCollector.GetInstance().InitDataInfo.AccountLoginUrl);
					mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountLoginUrl);
				}
			}
		}

		public static void SwitchAccount()
		{
			LTBaseDataCollector.GetInstance().CurrentUserLoginType = 1;
			ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
			// Unlike the other pages, this view is marked with SetisSwittch(true) before the URL
			// is shown.
			mObraRaWebview.SetisSwittch(true);
			mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountSwittchLoginUrl);
		}

		/// <summary>
		/// Goes straight to LTAccountLogin with the given credentials. There is no stored-user
		/// lookup and no change to CurrentUserLoginType.
		/// </summary>
		public static void Login(string username, string pwd)
		{
			LTAccountLogin loginFun = new LTAccountLogin();
			loginFun.LTBase_Login_SupportPreApi(username, pwd);
		}

		public static void BindAccount()
		{
			// Tourist and OtherUser accounts get the upgrade page; all other user types get the
			// bind page.
			if (LTBaseDataCollector.GetInstance().UserInfo.UserType == LTUserInfo.USER_TYPE_Tourist)
			{
				ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
				mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountUpgradeUrl);
			}
			else if (LTBaseDataCollector.GetInstance().UserInfo.UserType == LTUserInfo.USER_TYPE_OtherUser)
			{
				ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
				mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountUpgradeUrl);
			}
			else
			{
				ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
				mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountBindUrl);
			}
		}

		public static void UserCenter()
		{
			// Without a logged-in user nothing is opened and no tracking point is sent.
			if (!LTBaseDataCollector.GetInstance().isLogin())
			{
				LTBaseSdkLog.Log("! isLogin");
				return;
			}

			LTBaseDataCollector.GetInstance()
				.SendSDKCustomPoint("sdkclient_userinfopage_load", "打开用户中心页面", "用户中心",
					"用户中心",
					"url:" + LTBaseDataCollector.GetInstance().InitDataInfo.AccountIndex);
			ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
			mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountIndex);
		}

		public static void Login_autom(LitJson.JsonData loginResultData)
		{
			LTBaseDataCollector.GetInstance().CurrentUserLoginType = 1;
			ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
			// Opens the same page as SwitchAccount, but loginResultData is handed to the view and
			// the switch mark is not set.
			mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountSwittchLoginUrl, loginResultData);
		}
		
		/// <summary>
		/// Repeats Login's first check with no effect beyond logging. It returns true only when a
		/// saved user exists and that user's UserLoginFlag is 0.
		/// </summary>
		public static bool isAutomLogin()
		{
			List<LTUserInfo> mUserList = LTUserInfoDatabase.getUserInfoList(false, false);
			LTBaseSdkLog.Log("LTBaseSDKLog mUserList.size = " + mUserList.Count);
			if (mUserList.Count > 0)
			{
				LTUserInfo mUserInfo = mUserList[0];
				LTBaseSdkLog.Log("LTBaseSDKLog mUserList.getUserLoginFlag = " + mUserInfo.UserLoginFlag);
				if (mUserInfo.UserLoginFlag == 0)
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Works like BindAccount but uses the pay upgrade page. For any other user type, when
		/// PayIdentityAuth is 1 and UserIdentity is "0" or "-1", the pay upgrade page is shown
		/// instead of the bind page.
		/// </summary>
		public static void BindAccount_PAY()
		{
			if (LTBaseDataCollector.GetInstance().UserInfo.UserType == LTUserInfo.USER_TYPE_Tourist)
			{
				ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
				mObraRaWebview.showWebView(
					LTBaseDataCollector.GetInstance().InitDataInfo.PayUpgradeUrl);
			}
			else if (LTBaseDataCollector.GetInstance().UserInfo.UserType == LTUserInfo.USER_TYPE_OtherUser)
			{
				ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
				mObraRaWebview.showWebView(
					LTBaseDataCollector.GetInstance().InitDataInfo.PayUpgradeUrl);
			}
			else
			{
				if (LTBaseDataCollector.GetInstance().InitDataInfo.PayIdentityAuth == 1)
				{
					if ("0".Equals(LTBaseDataCollector.GetInstance().UserInfo.UserIdentity)
					    || "-1".Equals(LTBaseDataCollector.GetInstance().UserInfo.UserIdentity))
					{
						ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
						mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.PayUpgradeUrl);
						return;
					}
				}

				ObraRaWebview mObraRaWebview1 = new ObraRaWebview(null, null);
				mObraRaWebview1.showWebView(
					LTBaseDataCollector.GetInstance().InitDataInfo.AccountBindUrl);
			}
		}

		public static bool checkUserType()
		{
			// True only for USER_TYPE_Member and USER_TYPE_OtherUser; tourists and every other
			// type give false.
			if (LTBaseDataCollector.GetInstance().UserInfo.UserType != LTUserInfo.USER_TYPE_Member
			    && LTBaseDataCollector.GetInstance().UserInfo.UserType != LTUserInfo.USER_TYPE_OtherUser)
			{
				return false;
			}

			return true;
		}

		public static void logout()
		{
			LTBaseSdkLog.Log(" logout start ");
			// Only a logged-in user's record is rewritten with flag 1 and saved, which turns off
			// auto login for that record on the next Login.
			if (LTBaseDataCollector.GetInstance().isLogin())
			{
				LTBaseSdkLog.Log(" logout 当前为登录状态。重置当前用户为不自动登录 ");
				LTBaseDataCollector.GetInstance().UserInfo.UserLoginFlag = 1;
				LTUserInfoDatabase.save(LTBaseDataCollector.GetInstance().UserInfo);
			}

			// These last steps run whether or not a user was logged in, so LogoutSuccess fires
			// even when no one was logged in.
			LTBaseDataCollector.GetInstance().CurrentUserLoginType = 1;
			LTBaseSdkLog.Log(" logout end  LogoutSuccess ");
			LTBaseUnionCallBack.LogoutSuccess();
		}
		
		public static void UserBing()
		{
			// Returns without logging when no user is logged in, unlike UserCenter_Menu.
			if (!LTBaseDataCollector.GetInstance().isLogin())
			{
				return;
			}

			ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
			mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountBindUrl);
		}

		public static void UserCenter_Menu()
		{
			if (!LTBaseDataCollector.GetInstance().isLogin())
			{
				LTBaseSdkLog.Log("用户未登录");
				return;
			}

			ObraRaWebview mObraRaWebview = new ObraRaWebview(null, null);
			mObraRaWebview.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.AccountMenuUrl);
		}
	}
}
