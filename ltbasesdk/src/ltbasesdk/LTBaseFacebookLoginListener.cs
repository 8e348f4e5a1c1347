/*
 * Listener for Facebook login cancel, failure, or success with a state and an ID token.
 */
namespace ltbasesdk
{
	public interface LTBaseFacebookLoginListener
	{
		void FacebookLoginCance();

		void FacebookLoginFail();

		void FacebookLoginSuccess(string state, string idToken);
	}
}
