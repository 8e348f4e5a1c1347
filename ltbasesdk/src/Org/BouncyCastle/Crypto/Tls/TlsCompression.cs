/*
 * Declares two hooks, each taking a stream and returning a stream to use instead.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
	public interface TlsCompression
	{
		global::System.IO.Stream Compress(global::System.IO.Stream output);

		global::System.IO.Stream Decompress(global::System.IO.Stream output);
	}
}
