/*
 * A session with an ID, a resumability flag, invalidation, and parameter export.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
	public interface TlsSession
	{
		SessionParameters ExportSessionParameters();

		byte[] SessionID
		{
			get;
		}

		void Invalidate();

		bool IsResumable
		{
			get;
		}
	}
}
