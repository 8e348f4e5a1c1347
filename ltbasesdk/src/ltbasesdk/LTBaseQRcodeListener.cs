/*
 * Listener with a single notification for the QR code closing.
 */
namespace ltbasesdk
{
	public interface LTBaseQRcodeListener
	{
		void QRcodeClose();
	}
}
