/*
 * Listener notified when a notice closes, with an integer type and string data.
 */
namespace ltbasesdk
{
	public interface SDKNoticeListener
	{
		void NoticeClose(int type, string data);
	}
}
