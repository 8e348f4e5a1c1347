/*
 * Listener for the login notice and activity notice: start, close, or no notice; only the activity
 * close carries data.
 */
namespace ltbasesdk
{
	public interface LTBaseSDKNoticeListener
	{
		void LTBaseSDKLoginNoticeStart();

		void LTBaseSDKLoginNoticeClose();

		void LTBaseSDKNoLoginNotice();

		void LTBaseSDKActivityNoticeStart();

		void LTBaseSDKNoActivityNotice();

		void LTBaseSDKActivityNoticeClose(string data);
	}
}
