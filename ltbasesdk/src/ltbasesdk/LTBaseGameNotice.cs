/*
 * Fetches a login or activity game notice and reports it to a listener the caller supplies.
 * getGameNotice maps the numeric type to a notice name, and sendNet hands that name to a new
 * LTBaseGameNoticeNet. The nested GameNoticeNetCallback turns that class's Success and Fail into
 * listener calls.
 */
using System;
using LitJson;

namespace ltbasesdk
{
	public interface LTBaseGameNoticeListener
	{
		void getNoticeSuccess(int status, int requestStatus, string res);

		void getNoticeFail(int code);
	}

	public class LTBaseGameNotice
	{
		private LTBaseGameNoticeListener ltBaseGameNoticeListener;

		private LTBaseGameNoticeNet mLTBaseGameNoticeNet;

		public LTBaseGameNotice()
		{
		}
		public void getGameNotice(int type, LTBaseGameNoticeListener listener)
		{
			ltBaseGameNoticeListener = listener;
			// With a null listener nothing is sent and no callback can fire; the call only logs.
			if (ltBaseGameNoticeListener == null) {
				LTBaseSdkLog.Log("LTBaseSDKLog LTBaseGameNoticeListener is null, LTBaseGameNoticeListener 不能为null");
				return;
			}
			string noticeType = "";
			if (type == LTBaseParam.GAME_NOTICE_TYPE_LOGIN) {
				noticeType = "login";
			} else if (type == LTBaseParam.GAME_NOTICE_TYPE_ACTIVITY) {
				noticeType = "activity";
			} else {
				LTBaseSdkLog.Log("LTBaseSDKLog noticeType is null, noticeType 不能为null");
				ltBaseGameNoticeListener.getNoticeFail(0);
				return;
			}
			sendNet(noticeType);
		}
		private void sendNet(string noticeType)
		{
			mLTBaseGameNoticeNet = new LTBaseGameNoticeNet(new GameNoticeNetCallback(ltBaseGameNoticeListener));
			mLTBaseGameNoticeNet.sendGetNotice(noticeType);
		}

		private class GameNoticeNetCallback : LTBaseGameNoticeNet.GameNoticeNet_Net_callback
		{
			private LTBaseGameNoticeListener _ltBaseGameNoticeListener;
			public GameNoticeNetCallback(LTBaseGameNoticeListener lTBaseGameNoticeListener)
			{
				_ltBaseGameNoticeListener = lTBaseGameNoticeListener;
			}
			public void Fail(int code) {
				// The incoming code is not passed on; the listener always receives 0.
				_ltBaseGameNoticeListener.getNoticeFail(0);
			}
			public void Success(JsonData data) {
				// Success reports status 1, the element count of the returned data as
				// requestStatus, and the data serialized back to JSON text.
				_ltBaseGameNoticeListener.getNoticeSuccess(1, data.Count, data.ToJson());
			}
		}
	}
}
