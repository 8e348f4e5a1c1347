/*
 * Keeps one process-wide manager that picks the channel implementation and routes SDK calls to it.
 * init asks init_BaseClass to read LTBase_Channels_Info by reflection and create the named
 * LTBaseInterfaceClass subclass into mCharging_Base; the result decides whether success is
 * reported directly or initialisation is handed to the channel. Each forwarding method calls
 * mCharging_Base, and when it is null it logs and returns a fallback: false, nothing, the
 * unchanged word, "2280" or null. init must run first, because until then mCharging_Base is null.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ltbasesdk
{
    public class LTChannelsManage
    {
        /// <summary>
        /// GetInstance creates this lazily; the null check, the lock and the second null check
        /// together let only one thread construct it.
        /// </summary>
        private static LTChannelsManage _instance;
        private static object _lock = new object();
        /// <summary>
        /// The channel object built in init_BaseClass. It is null before init, after an empty
        /// package or class name, and after the reflection step throws.
        /// </summary>
        private LTBaseInterfaceClass mCharging_Base;
        /// <summary>
        /// Progress marker set by init_BaseClass: 1 once reflection starts, 2 after the three info
        /// values are read, 3 after the channel instance exists.
        /// </summary>
        private int step;

        private LTChannelsManage()
        {
        }

        public static LTChannelsManage GetInstance()
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new LTChannelsManage();
                    }
                }
            }

            return _instance;
        }

        private static string TAG = " LTChannelsManage >> ";

        public void init()
        {
            // Resetting both fields lets a repeated init start from scratch instead of keeping an
            // earlier channel.
            mCharging_Base = null;
            step = 0;
            try
            {
                // A return of 1 means init_BaseClass caught an exception, for example when
                // Type.GetType found no channel class and CreateInstance got null. That path calls
                // InitSucess itself, uses the GWSDKVER version suffix and sets isRalroRoOfficial
                // to true, all without any channel object.
                if (init_BaseClass() == 1)
                {
                    LTBaseConstant.SDKVER = LTBaseConstant.SDKVERSIN + "." + LTBaseConstant.GWSDKVER;
					LTBaseSdkLog.Log("LTBaseSDKLoginit   LTBaseUnionCallBack.InitSucess ");
                    LTBaseDataCollector.isRalroRoOfficial = true;
                    LTBaseUnionCallBack.InitSucess();
                    return;
                }
                else
                {
					// With a return of 0, isRalroRoOfficial is true only when no channel was
					// created. A created channel receives Init; without one, the caller gets
					// InitFail with code 2.
					LTBaseDataCollector.isRalroRoOfficial = !checkChanne();

					if (mCharging_Base != null)
					{
                        mCharging_Base.Init();
					}
					else
					{
						LTBaseSdkLog.Log("LTBaseSDKLog LTChannelsManage init  mCharging_Base == null");
						LTBaseUnionCallBack.InitFail(2, "");
					}

				}
            }
            catch (Exception e)
            {
                // An exception from the calls above, such as the channel's Init, lands here. This
                // path still sets isRalroRoOfficial from whether a channel exists and reports
                // InitFail with code 2.
                LTBaseSdkLog.Log("LTBaseSDKLog LTChannelsManage init  Exception e:" + e.ToString());
				LTBaseDataCollector.isRalroRoOfficial = !checkChanne();
                LTBaseUnionCallBack.InitFail(2, "");
            }
			// Reached on every path except the early success return.
			LTBaseSdkLog.Log("LTBaseSDKLog init  isRalroRoOfficial:" + LTBaseDataCollector.isRalroRoOfficial);

		}
        
		public bool checkChanne()
		{
			if(mCharging_Base == null)
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Returns 1 when anything in the reflection block throws and 0 otherwise, including when
        /// the names were empty and no instance was made, so callers must also test mCharging_Base.
        /// Along the way it sets SDKVER to SDKVERSIN plus the channel version; with the shown info
        /// class that gives SDKVERSIN followed by ".10567.005".
        /// </summary>
        private int init_BaseClass()
        {
            String PackageName = null;
            String className = null;
            String mChannelsVer = null;
            step = 1;
            // Type.GetType returns null instead of throwing when the name is not found; the
            // GetMethod call inside the try then throws, and the method returns 1.
            System.Type infoClass = System.Type.GetType("ltbasesdk.LTBase_Channels_Info");
            try
            {

				MethodInfo method = infoClass.GetMethod("getPackageName");
				// The getters are static and take no parameters, so Invoke gets a null target and
				// an empty argument array.
				object[] obArr=new object[]{};
				PackageName = method.Invoke(null, obArr).ToString();
				
				method = infoClass.GetMethod("getClassName");
				className =method.Invoke(null, obArr).ToString();
				
				method = infoClass.GetMethod("getCHANNELS_VER");
				mChannelsVer = method.Invoke(null, obArr).ToString();

				
                step = 2;

                LTBaseConstant.SDKVER = LTBaseConstant.SDKVERSIN + "." + mChannelsVer;

                LTBaseSdkLog.Log("LTBaseSDKLog init_BaseClass  PackageName:" + PackageName + " className:" + className + " ChannelsVer:" + mChannelsVer);


                if (!OBRARAUtils.isEmpty(PackageName) && !OBRARAUtils.isEmpty(className))
                {
                    System.Type channelClass = System.Type.GetType(PackageName + "." + className);
                    // The named class must derive from LTBaseInterfaceClass and have a public
                    // parameterless constructor. Otherwise the exception leaves mCharging_Base
                    // null and the method returns 1.
                    mCharging_Base = (LTBaseInterfaceClass)Activator.CreateInstance(channelClass);
                    step = 3;
                }
            }
            catch (Exception e1)
            {
				LTBaseSdkLog.Log("LTBaseSDKLoginit_BaseClass  IllegalArgumentException e = " + e1.Message);
                return 1;
            }
            return 0;
        }

        /**
		 * 渠道登录
		 */
        public bool Login()
        {
            // Same guard as every forwarding method below: with no channel it logs and returns the
            // fallback instead of throwing.
            if (mCharging_Base == null)
            {
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Login() mCharging_Base is NULL!!!");
                return false;
            }
            return mCharging_Base.Login();
        }

        /***
		 * 渠道订单
		 */
        public bool Pay()
        {
            if (mCharging_Base == null)
            {
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Pay() mCharging_Base is NULL!!!");
                return false;
            }
            return mCharging_Base.Pay();
        }

        public bool Exit()
        {
            if (mCharging_Base == null)
            {
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Exit() mCharging_Base is NULL!!!");
                return false;
            }
            return mCharging_Base.Exit();
        }

        /**
		 * 渠道切换账户
		 */
        public void SwitchAccount()
        {
            if (mCharging_Base == null)
            {
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->SwitchAccount() mCharging_Base is NULL!!!");
                return;
            }
            mCharging_Base.SwitchAccount();
        }

        public void Goto_UserCenter()
        {
            if (mCharging_Base == null)
            {
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Goto_UserCenter() mCharging_Base is NULL!!!");
                return;
            }
            mCharging_Base.Goto_UserCenter();
        }

        public void logout()
        {
            if (mCharging_Base == null)
            {
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->logout() mCharging_Base is NULL!!!");
                return;
            }
            mCharging_Base.logout();
        }
        /**
		 * 分析ChargrInfo
		 */
        public bool Analysis_ChargrInfo(JsonData data)
        {
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Analysis_ChargrInfo() mCharging_Base is NULL!!!");
				return false;
			}
			return mCharging_Base.Analysis_ChargrInfo(data);
        }

		/**
		 * 检测渠道是否有【会员中心】功能
		 * 
		 * @return true:表示有此功能，false:表示无此功能
		 */
		public bool isUserCenterEnable()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->isUserCenterEnable() mCharging_Base is NULL!!!");
				return false;
			}
            return mCharging_Base.isUserCenterEnable();
		}

		/**
		 * 检测渠道是否有【切换帐号】功能
		 * 
		 * @return true:表示有此功能，false:表示无此功能
		 */
		public bool isSwitchAccountEnable()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->isSwitchAccountEnable() mCharging_Base is NULL!!!");
				return false;
			}
			return mCharging_Base.isSwitchAccountEnable();
		}

		/**
		 * 检测渠道是否有【退出】功能
		 * 
		 * @return true:表示有此功能，false:表示无此功能
		 */
		public bool isLogoutEnable()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->isLogoutEnable() mCharging_Base is NULL!!!");
				return false;
			}
			return mCharging_Base.isLogoutEnable();
		}

		public bool Action_Pause()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Action_Pause() mCharging_Base is NULL!!!");
				return false;
			}
			return mCharging_Base.Action_Pause();
		}

		public void ShowFloatFrame()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->ShowFloatFrame() mCharging_Base is NULL!!!");
				return;
			}
			mCharging_Base.ShowFloatFrame();
		}

		public void CloseFloatFrame()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->CloseFloatFrame() mCharging_Base is NULL!!!");
				return;
			}
			mCharging_Base.CloseFloatFrame();
		}

		public void sendRoleInfo(int type, string serverid, string rolename, string roleid)
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->sendRoleInfo() mCharging_Base is NULL!!!");
				return;
			}
			mCharging_Base.sendRoleInfo(type, serverid, rolename, roleid);
		}

		public void LoginVerifySuccess()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->LoginVerifySuccess() mCharging_Base is NULL!!!");
				return;
			}
			mCharging_Base.LoginVerifySuccess();
		}


		public void Update()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Update() mCharging_Base is NULL!!!");
				return;
			}
			mCharging_Base.Update();
		}
		public void OnEnable()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->OnEnable() mCharging_Base is NULL!!!");
				return;
			}
			mCharging_Base.OnEnable();
		}
		public void OnDestroy()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Destroyed() mCharging_Base is NULL!!!");
				return;
			}
			mCharging_Base.OnDestroy();
		}
		public string FilterDirtyWords(string word)
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->FilterDirtyWords() mCharging_Base is NULL!!!");
				// With no channel the text passes through unfiltered, the same as the base class
				// default.
				return word;
			}
			return mCharging_Base.FilterDirtyWords(word);
		}

		public string getSnid()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->getSnid() mCharging_Base is NULL!!!");
				// A fixed snid is returned when no channel exists.
				return "2280";
			}
			return mCharging_Base.getSnid();
		}
		public JsonData channelsPayJson()
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->channelsPayJson() mCharging_Base is NULL!!!");
				return null;
			}
			return mCharging_Base.channelsPayJson();
		}
		/// <summary>
		/// Unlike the other forwarders, this one is virtual. It returns null both when no channel
		/// exists and when the channel keeps the base default.
		/// </summary>
		public virtual string Channel_Extend(string funName, Dictionary<string, object> value, LTBaseExtendListener listener)
		{
			if (mCharging_Base == null)
			{
				LTBaseSdkLog.Log("LTBaseSDKLog" + TAG + "--->Channel_Extend() mCharging_Base is NULL!!!");
				return null;
			}
			return mCharging_Base.Channel_Extend(funName, value, listener);
		}
	}
}
