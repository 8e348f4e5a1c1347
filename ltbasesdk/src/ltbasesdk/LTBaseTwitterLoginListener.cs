/*
 * Listener for Twitter login cancel, failure, or success with a state, a code and an ID token.
 */
namespace ltbasesdk
{
	public interface LTBaseTwitterLoginListener
	{
		void TwitterLoginCancel();

		void TwitterLoginFail();

		void TwitterLoginSuccess(string state, string code, string idToken);
	}
}
