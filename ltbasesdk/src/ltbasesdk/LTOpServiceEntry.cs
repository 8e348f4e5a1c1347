/*
 * Opens the account-question page in a web view through a lazily created singleton.
 * EnterServiceQuestion refreshes the URL from the init data just before showing it.
 */
using System;

namespace ltbasesdk
{
    public class LTOpServiceEntry
    {
        private string initUrl;
        private static LTOpServiceEntry instance = null;
        private static readonly object _lock = new object();
        private LTOpServiceEntry()
        {
        }

        public static LTOpServiceEntry GetInstance()
        {
            if (instance == null)
            {
                // The second null check inside the lock keeps two threads from both creating an
                // instance.
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new LTOpServiceEntry();
                    }
                }
            }
            return instance;

        }

        public void EnterServiceQuestion()
        {
            setInitUrl();
			new ObraRaWebview().showWebView(initUrl);
		}

        private void setInitUrl()
        {
			string gscFrontUrl = LTBaseDataCollector.GetInstance().InitDataInfo.GscFrontUrl;
			// Without GscFrontUrl, the web view is given an empty URL.
			if (OBRARAUtils.isEmpty(gscFrontUrl))
			{
                initUrl = "";
                return;
            }
			string tempInitUrl = "";
			if (gscFrontUrl.StartsWith("http://"))
			{
				tempInitUrl = gscFrontUrl.Substring("http://".Length);
			}
			else if (gscFrontUrl.StartsWith("https://"))
			{
				tempInitUrl = gscFrontUrl.Substring("https://".Length);
			}
			string ServiceURL = tempInitUrl.Split('/')[0];
			LTBaseSdkLog.Log("service tempInitUrl =" + ServiceURL);

            // Whenever GscFrontUrl is set, the page shown is AccountQuestionUrl from the init
            // data.
            initUrl = LTBaseDataCollector.GetInstance().InitDataInfo.AccountQuestionUrl;
		}
    }
}
