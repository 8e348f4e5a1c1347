/*
 * Completion listener: success with a result string and a flag array, or failure with a code and
 * message.
 */
namespace ltbasesdk_statistics
{
	public interface IOnCompleteListener
	{
		void OnCompleteSuccess(string res, string[] dataFlag);

		void OnCompleteFail(int code, string msg);
	}
}
