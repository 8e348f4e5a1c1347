/*
 * Adds splitting a scalar into an array of BigInteger parts to an endomorphism.
 */
using System;

namespace Org.BouncyCastle.Math.EC.Endo
{
	public interface GlvEndomorphism : ECEndomorphism
	{
		Org.BouncyCastle.Math.BigInteger[] DecomposeScalar(Org.BouncyCastle.Math.BigInteger k);
	}
}
