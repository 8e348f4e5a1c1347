/*
 * Callback that receives a single integer update flag on success.
 */
namespace ltbasesdk
{
	public interface IUpdateCallback
	{
		void Success(int UpdateFlag);
	}
}
