/*
 * Listener for the user agreement opening and for its agree-or-decline result with JSON details.
 */
namespace ltbasesdk
{
	public interface LTBaseUserAgreementListener
	{
		void UserAgreementOpen();

		void UserAgreementResult(bool isAgree, LitJson.JsonData agreeDetails);
	}
}
