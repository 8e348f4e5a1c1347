/*
 * Registers an account by user name and password. Register builds a JSON request holding the
 * user-centre register service name, the session id and the activation token, then sends it to the
 * user-centre URL through the base class's startTask. Response later stores the server reply into
 * the shared user info.
 */
using UnityEngine;
using LitJson;

namespace ltbasesdk
{
	public class LTBaseAccountNetRegister : LTBaseAccountNet
	{
		public LTBaseAccountNetRegister(IAccount_Net_callback callback) : base(callback)
		{
		}

		protected override bool Response (string data)
		{
			LTBaseSdkLog.Log(" LTBaseAccountNetRegister !!!!!!!");
			// The raw reply text is handed to the user-info parser, and the method returns true
			// whatever the reply holds.
			LTBaseDataCollector.GetInstance().UserInfo.praseToBaseInfo_Server((JsonData) data);	
			return true;

		}

		public void Register(string username, string userpwd)
		{
			string url = LTBaseDataCollector.GetInstance().InitDataInfo.UserCentreUrl;
		
			LTBaseSdkLog.Log("Register url ===== " + url);
			// If the URL, name or password is empty, the method returns silently: no request is
			// sent and no callback runs.
			if(string.IsNullOrEmpty(url) || string.IsNullOrEmpty(username) || string.IsNullOrEmpty(userpwd))
			{
				return;
			}
			JsonData jd = new JsonData();
            jd["service"] = "palm.platform.ucenter.userNameRegister";
            jd["sessionId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.SessionId);
            jd["userPwd"] = userpwd;
            jd["userName"] = username;
            jd["activateTokenId"] = OBRARAUtils.getNotNull(LTBaseDataCollector.GetInstance().InitDataInfo.ActivateTokenId);
            // The binding phone is always sent as an empty string.
            jd["bindingPhone"] = "";
            string param = jd.ToJson();
            startTask(url, param);
        }

    }
}
