namespace ltbasesdk
{
	public interface LTBaseGameNoticeListener
	{
		/// <summary>
		/// Success passes a size and a data string; failure passes only a code.
		/// </summary>
		void getNoticeSuccess(int code, int dataSize, string data);

		void getNoticeFail(int code);
	}
}
