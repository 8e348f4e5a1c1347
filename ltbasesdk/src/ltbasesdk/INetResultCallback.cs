/*
 * Network result callback: a failure carries a code and description, and a success carries JSON
 * data.
 */
namespace ltbasesdk
{
	public interface INetResultCallback
	{
		void Fail(string eventid, string code, string desc);

		void Success(string eventid, string blockChainType, LitJson.JsonData flag);
	}
}
