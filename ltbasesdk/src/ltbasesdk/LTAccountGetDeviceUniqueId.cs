/*
 * Resolves a device identifier for the account flow, preferring the random device id already
 * stored through LTBaseAccountNetLoginQuick and otherwise asking a network helper to create one.
 * The asynchronous GetDeviceUniqueId keeps the caller's callback and a retry count in instance
 * fields. The nested Account_Net_callback reads those fields when the request finishes, and either
 * retries through GetDeviceUniqueId or reports success or failure to the stored callback. The
 * synchronous overload returns only what is stored now, and starts the asynchronous path when
 * nothing is stored.
 */
namespace ltbasesdk
{
    //	获取deviceid   返回 字符串
    public class LTAccountGetDeviceUniqueId
    {
        private const string LOG_TAG = "GetDeviceUniqueId >> ";
        /// <summary>
        /// Fail compares mRetryNum against this limit, and mRetryNum is raised before each request.
        /// A cycle that starts at 0 therefore sends three create requests (counts 1, 2 and 3)
        /// before getDeviceUniqueIdFail is raised.
        /// </summary>
        private const int RetryNum_MAX = 3;
        private LTBaseAccountNetCreateRandomDeviceId mLTBaseAccountNetCreateRandomDeviceId;
        public getDeviceUniqueId_Callback mCallback;
        public int mRetryNum;

        public LTAccountGetDeviceUniqueId()
        {
            LTBaseSdkLog.Log(LOG_TAG + "LTAccountGetDeviceUniqueId  init");
            // The helper's callback holds this instance, so a finished request can reach mCallback
            // and mRetryNum.
            mLTBaseAccountNetCreateRandomDeviceId = new LTBaseAccountNetCreateRandomDeviceId(new Account_Net_callback(this));
        }

        public interface getDeviceUniqueId_Callback
        {
            //成功
            void getDeviceUniqueId(string id);

            //失败
            void getDeviceUniqueIdFail();
        }

        //	获取deviceid
        public void GetDeviceUniqueId(getDeviceUniqueId_Callback callback)
        {
            mCallback = callback;
            var DeviceId = ReadDeviceUniqueId();
            LTBaseSdkLog.Log(LOG_TAG + "GetDeviceUniqueId  mRetryNum = " + mRetryNum + " DeviceId = " + DeviceId);
            // Counted before the request is sent, so Fail sees how many attempts have already been
            // made.
            mRetryNum++;
            if (OBRARAUtils.isEmpty(DeviceId))
            {
                mLTBaseAccountNetCreateRandomDeviceId.CreateRandomDeviceId();
            }
            else
            {
                // Reset so that the next caller starts a fresh retry cycle.
                mRetryNum = 0;
                if (mCallback != null) mCallback.getDeviceUniqueId(DeviceId);
            }
        }

        //	用户同步调用返回方法
        public string GetDeviceUniqueId()
        {
            string DeviceId = ReadDeviceUniqueId();
            LTBaseSdkLog.Log("DeviceId ==== " + DeviceId);
            // Returns null at once when nothing is stored. An id created by the request started
            // here reaches only whatever callback an earlier asynchronous call left in mCallback.
            if (OBRARAUtils.isEmpty(DeviceId)) GetDeviceUniqueId(mCallback);
            return DeviceId;
        }

        public static string ReadDeviceUniqueId()
        {
            // Empty values come back as null, so callers get either a non-empty id or null.
            var RandomDeviceId = LTBaseAccountNetLoginQuick.GetUserRandomDeviceId();
            if (!OBRARAUtils.isEmpty(RandomDeviceId))
                return RandomDeviceId;
            else
                return null;
        }

        private class Account_Net_callback : LTBaseAccountNet.IAccount_Net_callback
        {
            private readonly LTAccountGetDeviceUniqueId mOwner;

            public Account_Net_callback(LTAccountGetDeviceUniqueId owner)
            {
                mOwner = owner;
            }

            public void Fail(int code, string msg)
            {
                LTBaseSdkLog.Log(LOG_TAG + "AccountNetFail   mRetryNum= " + mOwner.mRetryNum);
                // A retry reuses the saved callback. Once mRetryNum reaches 3, the cycle ends and
                // the counter is reset for the next call.
                if (mOwner.mRetryNum < RetryNum_MAX)
                {
                    mOwner.GetDeviceUniqueId(mOwner.mCallback);
                }
                else
                {
                    mOwner.mRetryNum = 0;
                    if (mOwner.mCallback != null)
                        mOwner.mCallback.getDeviceUniqueIdFail();
                }
            }

            public void Success(string token, LitJson.JsonData userinfo)
            {
                var DeviceId = ReadDeviceUniqueId();
                LTBaseSdkLog.Log(LOG_TAG + "AccountNetSuccess  mRetryNum = " + mOwner.mRetryNum + " DeviceId = " + DeviceId + " token = " + token);
                // If no id can be read back from storage after a successful create, the token from
                // the response is handed out as the id instead.
                if (OBRARAUtils.isEmpty(DeviceId)) DeviceId = token;
                mOwner.mRetryNum = 0;
                if (mOwner.mCallback != null)
                    mOwner.mCallback.getDeviceUniqueId(DeviceId);
            }
        }
    }
}
