/*
 * Listener for account binding outcomes, each given an integer type and string data.
 */
namespace ltbasesdk
{
	public interface LTBaseAccountBindListener
	{
		void LTBaseBindSuccess(int type, string data);

		void LTBaseBindFail(int type, string data);
	}
}
