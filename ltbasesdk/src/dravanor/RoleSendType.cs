/*
 * Integer codes for role send kinds: change is 0, login is 1, register is 2.
 */
namespace dravanor
{
	public enum RoleSendType
	{
		LTROLE_SENDTYPE_REGISTER = 2,
		LTROLE_SENDTYPE_LOGIN = 1,
		LTROLE_SENDTYPE_CHANGE = 0,
	}
}
