/*
 * Listener for Apple sign-in cancel, failure, or success with a state, a code and an ID token.
 */
namespace ltbasesdk
{
	public interface LTBaseAppleLoginListener
	{
		void AppleSignInCance();

		void AppleSignInFail();

		void AppleSignInSuccess(string state, string code, string idToken);
	}
}
