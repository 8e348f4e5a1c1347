/*
 * Gives access to X.509 extensions: the set of critical extension OIDs, the set of non-critical
 * extension OIDs, and an extension's octet-string value looked up by OID, either as a string or as
 * a DerObjectIdentifier.
 */
using System;

namespace Org.BouncyCastle.X509
{
	public interface IX509Extension
	{
		Org.BouncyCastle.Utilities.Collections.ISet GetCriticalExtensionOids();

		Org.BouncyCastle.Utilities.Collections.ISet GetNonCriticalExtensionOids();

		[Obsolete("Use version taking a DerObjectIdentifier instead")]
		Org.BouncyCastle.Asn1.Asn1OctetString GetExtensionValue(string oid);

		Org.BouncyCastle.Asn1.Asn1OctetString GetExtensionValue(Org.BouncyCastle.Asn1.DerObjectIdentifier oid);
	}
}
