/*
 * Multiplies a curve point by a BigInteger scalar and returns the resulting point.
 */
using System;

namespace Org.BouncyCastle.Math.EC.Multiplier
{
	public interface ECMultiplier
	{
		Org.BouncyCastle.Math.EC.ECPoint Multiply(Org.BouncyCastle.Math.EC.ECPoint p, Org.BouncyCastle.Math.BigInteger k);
	}
}
