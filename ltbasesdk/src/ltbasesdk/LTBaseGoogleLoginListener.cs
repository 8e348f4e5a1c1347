/*
 * Listener for Google login cancel, failure, or success with a state, a code and an ID token.
 */
namespace ltbasesdk
{
	public interface LTBaseGoogleLoginListener
	{
		void GoogleLoginCance();

		void GoogleLoginFail();

		void GoogleLoginSuccess(string state, string code, string idToken);
	}
}
