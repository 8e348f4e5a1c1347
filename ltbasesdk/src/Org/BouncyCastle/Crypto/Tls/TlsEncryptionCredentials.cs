/*
 * Extends credentials with decrypting an encrypted pre-master secret into plain bytes.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
	public interface TlsEncryptionCredentials : TlsCredentials
	{
		byte[] DecryptPreMasterSecret(byte[] encryptedPreMasterSecret);
	}
}
