/*
 * Extends credentials with signing a hash and reporting which signature and hash algorithm is
 * used.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
	public interface TlsSignerCredentials : TlsCredentials
	{
		byte[] GenerateCertificateSignature(byte[] hash);

		SignatureAndHashAlgorithm SignatureAndHashAlgorithm
		{
			get;
		}
	}
}
