/*
 * An extension field that also exposes its minimal polynomial.
 */
using System;

namespace Org.BouncyCastle.Math.Field
{
	public interface IPolynomialExtensionField : IExtensionField, IFiniteField
	{
		IPolynomial MinimalPolynomial
		{
			get;
		}
	}
}
