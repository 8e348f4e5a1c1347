/*
 * Credentials that expose a single read-only Certificate property.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
	public interface TlsCredentials
	{
		Org.BouncyCastle.Crypto.Tls.Certificate Certificate
		{
			get;
		}
	}
}
