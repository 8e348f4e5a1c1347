/*
 * Callback for login failure or success, each with an integer flag.
 */
namespace ltbasesdk
{
	public interface IloginCallback
	{
		void LoginFail(int flag);

		void LoginSuccess(int flag);
	}
}
