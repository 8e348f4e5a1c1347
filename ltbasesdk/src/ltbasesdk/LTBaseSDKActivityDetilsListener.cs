/*
 * Listener for activity events keyed by ID: start, close with string data, or nothing to show.
 */
namespace ltbasesdk
{
	public interface LTBaseSDKActivityDetilsListener
	{
		void LTBaseSDKActivityDetilsStart(string activityId);

		void LTBaseSDKActivityDetilsClose(string activityId, string data);

		void LTBaseSDKNoActivityDetils(string activityId);
	}
}
