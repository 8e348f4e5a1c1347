/*
 * Callback for network initialization failure or success, each with an integer flag.
 */
namespace ltbasesdk
{
	public interface IinitNetCallback
	{
		void InitFail(int flag);

		void InitSuccess(int flag);
	}
}
