/*
 * Listener that receives an extension event ID with a dictionary of named arguments.
 */
using System.Collections.Generic;

namespace ltbasesdk
{
	public interface LTBaseExtendListener
	{
		void extendListener(string id, Dictionary<string, object> arg);
	}
}
