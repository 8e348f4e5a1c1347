/*
 * Named integer codes for two notice types and for entering or leaving server-list selection.
 */
namespace dravanor
{
	public enum LTBaseParam
	{
		GAME_NOTICE_TYPE_LOGIN = 0,
		GAME_NOTICE_TYPE_ACTIVITY = 1,
		GAME_PROCESS_EVENT_TYPE_IN_SELECT_SERVERLIST = 3,
		GAME_PROCESS_EVENT_TYPE_OUT_SELECT_SERVERLIST = 4,
	}
}
