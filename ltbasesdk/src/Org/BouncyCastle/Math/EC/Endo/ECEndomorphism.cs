/*
 * An endomorphism that exposes its point map and whether that map is efficient.
 */
using System;
using Org.BouncyCastle.Math.EC;

namespace Org.BouncyCastle.Math.EC.Endo
{
	public interface ECEndomorphism
	{
		ECPointMap PointMap
		{
			get;
		}

		bool HasEfficientPointMap
		{
			get;
		}
	}
}
