namespace ltbasesdk
{
    /// <summary>
    /// Login result codes passed to LTBaseUnionCallBack; each takes the LTBaseErrorCode value of
    /// the same case.
    /// </summary>
    public class LTLogin
    {
        public const int LOGIN_FAIL = LTBaseErrorCode.Login_Error;
        public const int LOGIN_CANCEL = LTBaseErrorCode.Login_Cancel;
        public const int LOGIN_KICKED = LTBaseErrorCode.ACCOUNT_Error;
        public const int LOGIN_VERIFY_FAIL = LTBaseErrorCode.Login_Verify;
        public const int LOGIN_SYSTEM_ERROR = LTBaseErrorCode.SDK_Error;
        public const int LOGIN_NO_FINISH = LTBaseErrorCode.Login_Error_StateFailure;
    }
}
