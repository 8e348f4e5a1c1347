/*
 * Listener for a path request: JSON path data on success, or an integer code on failure.
 */
namespace ltbasesdk
{
	public interface LTBaseUpdatePCDNPathListener
	{
		void getPathSuccess(LitJson.JsonData cdnPath);

		void getPathFail(int code);
	}
}
