/*
 * Listener for gift code results: success with a gift ID and extra parameters, or failure with a
 * code and message.
 */
namespace ltbasesdk
{
	public interface LTBaseGiftCodeListener
	{
		void GiftCodeSuccess(string giftid, string extendParams);

		void GiftCodeFail(int code, string msg);
	}
}
