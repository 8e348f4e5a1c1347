/*
 * Encodes or decodes a byte range, or decodes a string, writing the output to a stream; each
 * method returns an int.
 */
namespace Org.BouncyCastle.Utilities.Encoders
{
	public interface IEncoder
	{
		int Encode(byte[] data, int off, int length, global::System.IO.Stream outStream);

		int Decode(byte[] data, int off, int length, global::System.IO.Stream outStream);

		int DecodeString(string data, global::System.IO.Stream outStream);
	}
}
