/*
 * A finite field built over a subfield, together with its extension degree.
 */
using System;

namespace Org.BouncyCastle.Math.Field
{
	public interface IExtensionField : IFiniteField
	{
		IFiniteField Subfield
		{
			get;
		}

		int Degree
		{
			get;
		}
	}
}
