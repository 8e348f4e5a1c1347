/*
 * A mapping that takes one curve point and returns another.
 */
using System;

namespace Org.BouncyCastle.Math.EC
{
	public interface ECPointMap
	{
		Org.BouncyCastle.Math.EC.ECPoint Map(Org.BouncyCastle.Math.EC.ECPoint p);
	}
}
