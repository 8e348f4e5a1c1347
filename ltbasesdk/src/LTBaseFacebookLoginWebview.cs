/*
 * Shows an embedded-browser login page on the canvas named by LTBaseDataCollector and turns the
 * login redirect into a result for the listener. The constructor builds the window from a prefab
 * and subscribes to the browser's load, fetch-error and navigation events. showWebView must come
 * after it: it clears cookies, loads the URL and applies any size set earlier by
 * adjustmentProportion. When a loaded URL starts with redirectUri and holds "?#", the text after
 * it is parsed for access_token and state. Closing by button or by an event=close URL reports a
 * cancel, while a finished login closes without one.
 */
using UnityEngine;
using LitJson;
using ZenFulcrum.EmbeddedBrowser;
using UnityEngine.UI;
using System;
using ltbasesdk;
using System.Collections.Generic;
using ZXing;

/// <summary>
/// longtu手机 web sdk模式的webview管理.
/// </summary>
public class LTBaseFacebookLoginWebview  {
	/// <summary>
	/// Close button found under the prefab's UINavigationBar. showNavigationBar shows or hides it
	/// from isShowNavigationBar, which starts false, so the button is hidden once a page loads
	/// unless a caller sets the flag first.
	/// </summary>
	private GameObject closebtnObj;
	/// <summary>
	/// 承载浏览器对象.
	/// </summary>
	private Browser browser;

	/// <summary>
	/// 当前实例化webview对象
	/// </summary>
	private GameObject instance;

	/// <summary>
	/// 加载动画.
	/// </summary>
	private RalroRoLoading mRalroRoLoading;

	/// <summary>
	/// 关闭webview时回调执行.
	/// </summary>
	protected RalroRo_Webview_Base_Close_callback mClose_callback;

	/// <summary>
	/// Facebook登录监听器
	/// </summary>
	#pragma warning disable 0649
	private LTBaseFacebookLoginListener mLTBaseLoginListener;

	/// <summary>
	/// The width proportion.
	/// </summary>
	private float GameObjectWidthProportion;

	/// <summary>
	/// The height proportion.
	/// </summary>
	private float GameObjectHeightProportion;

	//是否显示关闭按钮
	public bool isShowNavigationBar;

	/// <summary>
	/// 用户协议同意之后回调
	/// </summary>
	private System.Action mOnClickListener_Agreement;

	/// <summary>
	/// adjustments the proportion.
	/// </summary>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public void adjustmentProportion (float width, float height)
	{
		// Stores fractions of the screen for the browser's size. Only showWebView reads them, so
		// this must be called before it, and a value of 0 or below in either one leaves the
		// prefab's own layout.
		GameObjectWidthProportion = width;
		GameObjectHeightProportion = height;

	}

	/// <summary>
	/// 打开url.
	/// </summary>
	private void openUrlAnalysis (string url)
	{
		// URLs carrying event=openurl reach here from the navigation handler and are only logged.
		LTBaseSdkLog.Log (" LTBaseFacebookLoaginWebview openUrlAnalysis  url == " + url);
	}
    /// <summary>
    /// Prefix a loaded URL must start with to count as the login redirect. The one-argument
    /// constructor leaves it empty, and every string starts with the empty string, so any loaded
    /// URL containing "?#" then matches.
    /// </summary>
    private string redirectUri = "";

	/// <summary>
	/// Builds a second window with no redirect, listener or close callback and loads the URL in it.
	/// </summary>
	private void showSpecifyWebview (string url)
	{
		LTBaseFacebookLoginWebview loginWebView = new LTBaseFacebookLoginWebview ();

		loginWebView.showWebView (url, null);
	}
	/// <summary>
	/// The redirect prefix and listener given here decide which loads count as the redirect and who
	/// hears success, fail and cancel.
	/// </summary>
	public LTBaseFacebookLoginWebview(string redirect,RalroRo_Webview_Base_Close_callback callback = null, LTBaseFacebookLoginListener listener = null) {
        redirectUri = redirect;
		mLTBaseLoginListener = listener;
		initWebview (callback);
	}
    /// <summary>
    /// With this constructor redirectUri stays empty and there is no listener, so only the close
    /// callback hears about a close.
    /// </summary>
    public LTBaseFacebookLoginWebview(RalroRo_Webview_Base_Close_callback callback = null) {
        initWebview(callback);
    }


    /// <summary>
    /// 加载webview对象
    /// </summary>
    private void initWebview (RalroRo_Webview_Base_Close_callback callback = null)
	{
		// 获取当前世界坐标Canvas

		GameObject mCanvas = GameObject.Find(LTBaseDataCollector.GetInstance().CanvasName);


		// Each window makes its own copy of the prefab from Resources; passing false to SetParent
		// keeps the copy's local layout relative to the canvas rather than its world position.
		instance = UnityEngine.Object.Instantiate (Resources.Load ("Browser (GUI)")) as GameObject;
		instance.transform.SetParent (mCanvas.transform,false );

		closebtnObj = instance.transform.Find ("UINavigationBar/CloseButton").gameObject;
		Button closeBtn = closebtnObj.GetComponent<Button> ();
		// A click goes through CloseWebview, so the listener hears a cancel.
		if(closeBtn) {
			closeBtn.onClick.AddListener(()=>{
				CloseWebview();
			});
		}

		// The Browser component on the prefab root drives every later load, zoom and script call.
		browser = instance.GetComponent<Browser> ();

		// The canvas's loading component, added by the first window; closing a window hides it.
		mRalroRoLoading = mCanvas.GetComponent<RalroRoLoading> ();
		if (mRalroRoLoading == null) {
			mRalroRoLoading = mCanvas.AddComponent<RalroRoLoading> ();
		}

		//page load events
		browser.onLoad+= Browser_onLoad;
		browser.onFetchError += Browser_FetchError;

		// Runs on each navigation change. Zoom is forced back to 3, and the URL is scanned for
		// plain substrings; event=close is checked first and returns, so it wins when both markers
		// appear.
		browser.onNavStateChange += () => {
			LTBaseSdkLog.Log(" LTBaseFacebookLoginWebview onNavStateChange  browser.Zoom == " + browser.Zoom);
			browser.Zoom = 3;

			string url = browser.Url;
			LTBaseSdkLog.Log (" LTBaseFacebookLoginWebview onNavStateChange  url == " + url);
			if(OBRARAUtils.isEmpty(url)){
				return;
			}
			if(url.IndexOf("event=close") != -1) {
				CloseWebview ();
				return;
			}
			if(url.IndexOf("event=openurl") != -1) {
				openUrlAnalysis (url);
			}





		};


		// Stored last; setWebview_Base_Close_callback can replace it later.
		mClose_callback = callback;

	}
	/// <summary>
	/// Called by Browser_onLoad with the text after "?#". The window is torn down first through
	/// CloseWebviewDialog, so no path here reports a cancel or runs the close callback. Example:
	/// "access_token%3Dabc%26state%3Ds1" unescapes to "access_token=abc&amp;state=s1"; when the
	/// parsed map holds access_token "abc" and state "s1", FacebookLoginSuccess receives ("s1",
	/// "abc"), state first.
	/// </summary>
	private  void LoginSuccess(string data)
	{
		CloseWebviewDialog();
		if (OBRARAUtils.isEmpty (data)) {
			if(mLTBaseLoginListener!=null){
				mLTBaseLoginListener.FacebookLoginFail ();
			}
			return;
		}
		string dataJson = System.Uri.UnescapeDataString(data);
		LTBaseSdkLog.Log (" LTBaseFacebookLoginWebview LoginSuccess");
        Dictionary<string, string> dataMap = OBRARAUtils.GetParseQuerFormData(dataJson);
       
        // A fragment without access_token or state (an error response) is reported as a fail.
        string access_token, state;
        if (!dataMap.TryGetValue("access_token", out access_token) || !dataMap.TryGetValue("state", out state)) {
			if(mLTBaseLoginListener!=null){
				mLTBaseLoginListener.FacebookLoginFail ();
			}
			return;
        }
        LTBaseSdkLog.Log (" LoginSuccess 登录结束");
		if(mLTBaseLoginListener!=null){
			mLTBaseLoginListener.FacebookLoginSuccess(state, access_token);
			}

	}



	/// <summary>
	/// 监听加载页面.
	/// </summary>
	private void Browser_onLoad (JSONNode obj)
	{
		LTBaseSdkLog.Log (" LTBaseFacebookLoginWebview Browser_onLoad  obj == " + obj.AsJSON);

		// The event JSON is read by key, and only url decides anything here.
		JsonData eventInfo = JsonMapper.ToObject (obj.AsJSON);
		string status = eventInfo ["status"].ToString ();

		string url = eventInfo ["url"].ToString ();
		LTBaseSdkLog.Log (" LTBaseFacebookLoginWebview Browser_onLoad  url == " + url);

        if(url.StartsWith(redirectUri)&&url.IndexOf ("?#")!=-1) {

			string data = url.Substring(url.LastIndexOf("?#")+2);
			LTBaseSdkLog.Log (" LTBaseFacebookLoginWebview 登录结束");
			LoginSuccess (data);
		}
			

	}

	/// <summary>
	/// 监听页面加载错误.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void Browser_FetchError (JSONNode obj)
	{
		LTBaseSdkLog.Log (" LTBaseFacebookLoginWebview Browser_FetchError  obj == " + obj.AsJSON);

		//load a simple failover page
		browser.QueuePageReplacer (delegate {
			// QueuePageReplacer swaps the failed page for a bundled error page under the localGame
			// scheme.
			browser.Url = "localGame://longtubase_html/ralroro_error.html";
		}, -1000);


		//webview隐藏关闭按钮
		isShowNavigationBar = false;
		// The flag is cleared first so showNavigationBar hides the close button, and it stays
		// false for later loads in this window too.
		showNavigationBar ();

	}

	/// <summary>
	/// 设置webview关闭回调接口.
	/// </summary>
	public void setWebview_Base_Close_callback(RalroRo_Webview_Base_Close_callback callback) {
		mClose_callback = callback;
	}

	void Start () {

	}


	/// <summary>
	/// 调起webview  另加参数设置返回按钮回调 展示之前webview中的内容 调用过载方法设置.
	/// </summary>
	public void showWebView (string url,JsonData loginResultData = null, System.Action action = null)
	{
		mOnClickListener_Agreement = action;
		// The loading component stays enabled until the first WhenLoaded callback below turns it
		// off.
		startloading ();

		// Cookies are cleared before the URL is set, so no earlier browser session carries into
		// this login.
		browser.CookieManager.ClearAll ();


		LTBaseSdkLog.Log ("WebView login showWebView url= " + url);
		browser.Url = url;
		// Once the page has loaded, three callbacks run in the order they are registered: loading
		// is hidden, the close-button flag is applied, then PreviousObj loses mouse input.
		browser.WhenLoaded (() => {
			hideloading ();
		});
		browser.WhenLoaded (() => {
			showNavigationBar ();
		});
		browser.WhenLoaded (() => {
			ClosePreviousObjClick ();
		});

		browser.Zoom = 3f;

		//设置webview的ui显示比例
		if (GameObjectWidthProportion > 0 && GameObjectHeightProportion > 0) {
			// Each edge is inset by half the unused screen. Example: a 1000x500 screen with 0.8
			// and 0.6 gives offsetMin (100, 100) and offsetMax (-100, -100), so every edge moves
			// 100 pixels inward.
			browser.GetComponent<RectTransform> ().offsetMin = new Vector2 ((Screen.width - Screen.width * GameObjectWidthProportion) / 2,
				(Screen.height - Screen.height * GameObjectHeightProportion) / 2);

			browser.GetComponent<RectTransform> ().offsetMax = new Vector2 ((Screen.width * GameObjectWidthProportion - Screen.width) / 2,
				(Screen.height * GameObjectHeightProportion - Screen.height) / 2);

		}
	
		
	}
	/// <summary>
	/// 后退.
	/// </summary>
	private void pageBack() {
		// Calls the page's pageBack script function and, once that call's promise resolves, closes
		// the window with a cancel report.
		browser.CallFunction ("pageBack").Then ((ret) => {
			CloseWebview ();
		}).Done ();
	}



	void Update () {
		if(Input.GetKey(KeyCode.H)){
			browser.CallFunction("myMethod","").Done();
		}

	}

	void GoBack() {
		browser.GoBack ();
	}
	void GoForward() {
		browser.GoForward ();

	}



	/// <summary>
	/// 关闭webview界面.
	/// </summary>
	public void CloseWebview()
	{
		LTBaseSdkLog.Log ("LTBaseSDKLog invokeSdkCloseWebiewinvokeSdkCloseWebiew ");
		// Order of teardown: input goes back to PreviousObj, the listener gets FacebookLoginCance,
		// the close callback runs, then loading is hidden and the prefab copy is destroyed.
		OpenPreviousObjClick ();
        if (mLTBaseLoginListener != null)
        {
            mLTBaseLoginListener.FacebookLoginCance();
        }
		if (mClose_callback != null) {
			mClose_callback.Close_Webview ();
		}
		hideloading ();
		GameObject.Destroy (instance);
	}

	/// <summary>
	/// Same teardown without the cancel report or close callback; LoginSuccess uses it, so a
	/// finished login is reported only as success or fail.
	/// </summary>
	public void CloseWebviewDialog()
	{
        LTBaseSdkLog.Log ("LTBaseSDKLog CloseWebviewDialog ");
		OpenPreviousObjClick ();
		hideloading ();
		GameObject.Destroy (instance);
	}




	/// <summary>
	/// onLoading开始.
	/// </summary>
	private void startloading() {
		if (mRalroRoLoading != null) {
			mRalroRoLoading.enabled = true;

		}

	}

	/// <summary>
	/// onLoading结束.
	/// </summary>
	private void hideloading() {
		// Only toggles enabled on the component shared by the canvas, so hiding it here hides it
		// for every window on that canvas.
		if (mRalroRoLoading != null) {
			mRalroRoLoading.enabled = false;
		}
	}


	/// <summary>
	/// 是否显示关闭按钮.
	/// </summary>
	private void showNavigationBar()
	{
		if(isShowNavigationBar) {
			closebtnObj.SetActive (true);
		}else {
			closebtnObj.SetActive (false);
		}

	}

	/// <summary>
	/// 关闭页面之前的的点击事件.
	/// </summary>
	private void ClosePreviousObjClick() {
		// When PreviousObj is set, its PointerUIGUI loses mouse input so clicks don't reach it
		// while this window is shown, and OnDeselect(null) drops any focus it holds.
		if (LTBaseDataCollector.GetInstance ().PreviousObj != null) {
			PointerUIGUI pointerUIGUI = LTBaseDataCollector.GetInstance ().PreviousObj.GetComponent<PointerUIGUI> ();
			pointerUIGUI.enableMouseInput = false;
			pointerUIGUI.OnDeselect (null);

		}

	}
	/// <summary>
	/// 开启页面之前的的点击事件.
	/// </summary>
	private void OpenPreviousObjClick() {
		// Undoes ClosePreviousObjClick; both close paths call it first.
		if (LTBaseDataCollector.GetInstance ().PreviousObj != null) {
			PointerUIGUI pointerUIGUI = LTBaseDataCollector.GetInstance ().PreviousObj.GetComponent<PointerUIGUI> ();
			pointerUIGUI.enableMouseInput = true;
			pointerUIGUI.OnDeselect (null);

		}
	}



	/// <summary>
	/// 定义关闭webview接口.
	/// </summary>
	public interface RalroRo_Webview_Base_Close_callback{

		/// <summary>
		/// 关闭.
		/// </summary>
		void Close_Webview();

	}

}
