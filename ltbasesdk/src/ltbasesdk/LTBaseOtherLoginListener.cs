/*
 * Listener that receives a login event ID with a dictionary of named arguments.
 */
using System.Collections.Generic;

namespace ltbasesdk
{
	public interface LTBaseOtherLoginListener
	{
		void loginListener(string id, Dictionary<string, object> arg);
	}
}
