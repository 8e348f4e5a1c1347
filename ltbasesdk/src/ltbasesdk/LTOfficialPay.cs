/*
 * Opens the official payment center in a web view with a navigation bar, through a singleton
 * created lazily under a lock.
 */
using UnityEngine;
using LitJson;

namespace ltbasesdk
{
	public class LTOfficialPay
	{
		private static LTOfficialPay instance = null;
		private static readonly object _lock = new object();
		private LTOfficialPay()
		{
		}

		public static LTOfficialPay GetInstance()
		{
			if (instance == null)
			{
				lock (_lock)
				{
					if (instance == null)
					{
						instance = new LTOfficialPay();
					}
				}
			}
			return instance;

		}

		public void startPay(string url)
		{
			// An empty url fails the payment with code 106. Otherwise the url only gates the call;
			// the page shown is PcenterIndexUrl from the init data.
			if (OBRARAUtils.isEmpty(url))
				{
				LTBaseUnionCallBack.PaymentFail(106, "", "");
					return;
				}
				ObraRaWebview mWebView = new ObraRaWebview();
				mWebView.WebviewZoom = 3f;
				mWebView.adjustmentProportion(0.82f, 0.82f);
				mWebView.isShowNavigationBar = true;

				// Closing the navigation bar reports the order as successful.
				mWebView.SetNavigationBarCloseEvent(delegate
				{
					LTBaseUnionCallBack.PaymentOrderSuccess();
				});
				mWebView.showWebView(LTBaseDataCollector.GetInstance().InitDataInfo.PcenterIndexUrl);
			}
		}
}
