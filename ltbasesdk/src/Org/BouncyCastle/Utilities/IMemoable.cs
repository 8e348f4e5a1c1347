/*
 * Copies an object's state out, or resets this object from another instance's state.
 */
namespace Org.BouncyCastle.Utilities
{
	public interface IMemoable
	{
		Org.BouncyCastle.Utilities.IMemoable Copy();

		void Reset(Org.BouncyCastle.Utilities.IMemoable other);
	}
}
