/*
 * Defines what each channel implementation must provide: LTChannelsManage creates one subclass by
 * reflection and forwards its SDK calls to it. A subclass must implement the abstract members. The
 * virtual members have defaults, so a channel that overrides none of them gets false from Exit and
 * Action_Pause, only a log line from sendRoleInfo and LoginVerifySuccess, the word unchanged from
 * FilterDirtyWords, and null from channelsPayJson and Channel_Extend.
 */
using System.Collections.Generic;
using LitJson;

namespace ltbasesdk
{
    public abstract class LTBaseInterfaceClass
    {
        public abstract void Init();
        public abstract bool Login();
        public abstract bool Pay();
        public virtual bool Exit()
        {

            return false;
        }

        public abstract void SwitchAccount();
        public abstract void Goto_UserCenter();

        public virtual bool Action_Pause()
        {

            return false;
        }

        public abstract void logout();

        //根据充值Data分析返回值
        public abstract bool Analysis_ChargrInfo(JsonData data);

        public abstract bool isUserCenterEnable();
        public abstract bool isSwitchAccountEnable();
        public abstract bool isLogoutEnable();

        public abstract void ShowFloatFrame();
        public abstract void CloseFloatFrame();

        public virtual void sendRoleInfo(int type, string serverid, string rolename, string roleid)
        {
            LTBaseSdkLog.Log("LTBaseSDKLogsendRoleInfo, type == " + type + ", serverid == " + serverid + ", rolename == " + rolename + ", roleid == " + roleid);
        }

        public virtual void LoginVerifySuccess()
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LoginVerifySuccess");
        }

        /// <summary>
        /// LTChannelsManage calls Update, OnEnable and OnDestroy one-to-one from its methods of the
        /// same names, and skips them when no channel object was created.
        /// </summary>
        public abstract void Update();
        public abstract void OnEnable();
        public abstract void OnDestroy();

        public abstract string getSnid();

        public virtual string FilterDirtyWords(string word)
        {
            LTBaseSdkLog.Log("LTBaseSDKLog LTBaseInterfaceClass FilterDirtyWords");
            return word; 
        }
		public virtual JsonData channelsPayJson()
		{
			return null;
		}

		public virtual string Channel_Extend(string funName, Dictionary<string, object> value, LTBaseExtendListener listener)
		{
			LTBaseSdkLog.Log("LTBaseSDKLog LTBaseInterfaceClass Channel_Extend");
			return null;
		}
	}
}
