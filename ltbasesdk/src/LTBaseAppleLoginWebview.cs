/*
 * Shows an embedded browser window on the configured canvas for Apple sign-in and turns its
 * outcome into listener calls. The constructor instantiates the browser prefab under the canvas
 * and wires the close button and browser events. showWebView then clears cookies and loads the
 * URL; once loaded, it hides the loader, applies the navigation-bar setting and disables input on
 * the collector's PreviousObj. A loaded URL that starts with the redirect URI and carries ?param=
 * is unescaped and parsed into state, code and id_token for the listener. Closing the window
 * restores PreviousObj input and destroys the browser instance.
 */
using ltbasesdk;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;
using LitJson;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class LTBaseAppleLoginWebview
{
    private Browser browser;                                            // The browser component
    private GameObject closebtnObj;

    private GameObject instance;

    private RalroRoLoading mRalroRoLoading;

    protected RalroRo_Webview_Base_Close_callback mClose_callback;

    private LTBaseAppleLoginListener mLTBaseAppleLoginListener;

    
    /// <summary>
    /// Screen fractions used by showWebView; while either stays 0, the browser keeps its prefab
    /// layout.
    /// </summary>
    private float GameObjectWidthProportion = 0f;
    private float GameObjectHeightProportion = 0f;

    /// <summary>
    /// Read by showNavigationBar; with false, the default, the close button is hidden.
    /// </summary>
    public bool isShowNavigationBar;

    
    private System.Action mOnClickListener_Agreement;
    
    /// <summary>
    /// 设置webView位置
    /// </summary>
    /// <param name="width">宽度比例 0～1f</param>
    /// <param name="height">高度比例 0～1f</param>
    public void adjustmentProportion(float width, float height)
    {
        GameObjectWidthProportion = width;
        GameObjectHeightProportion = height;
    }
    
    private void openUrlAnalysis(string url)
    {
        
        LTBaseSdkLog.Log(" LTBaseAppleLoginWebview openUrlAnalysis  url == " + url);
    }
    
    private void showSpecifyWebview(string url)
    {
        // Builds a separate window through the callback-only constructor, so that window has no
        // redirect URI and no sign-in listener.
        LTBaseAppleLoginWebview webview = new LTBaseAppleLoginWebview();
        webview.showWebView(url);
    }


    private string redirectUri = "";
    public LTBaseAppleLoginWebview(string redirect, RalroRo_Webview_Base_Close_callback callback = null,LTBaseAppleLoginListener listener = null)
    {
        redirectUri = redirect;
        mLTBaseAppleLoginListener = listener;
        this.initWebview(callback);
    }

    public LTBaseAppleLoginWebview(RalroRo_Webview_Base_Close_callback callback = null)
    {
        this.initWebview(callback);
    }

    private void initWebview(RalroRo_Webview_Base_Close_callback callback = null)
    {
        // A GameObject named by the collector's CanvasName must exist. The prefab is loaded from
        // Resources and parented with worldPositionStays false, so it takes the canvas layout.
        GameObject canvasObj = GameObject.Find(LTBaseDataCollector.GetInstance().CanvasName);
        this.instance = Object.Instantiate(Resources.Load("Browser (GUI)")) as GameObject;

        this.instance.transform.SetParent(canvasObj.transform, false);

        closebtnObj = instance.transform.Find("UINavigationBar/CloseButton").gameObject;
        Button button = closebtnObj.GetComponent<Button>();

        // The close button goes through CloseWebview, so the listener sees a cancel.
        if (button)
        {
            button.onClick.AddListener(delegate ()
            {
                this.CloseWebview();
            });
        }

        this.browser = this.instance.GetComponent<Browser>();

        // The canvas's loading component, added by the first window; closing a window hides it.
        mRalroRoLoading = canvasObj.GetComponent<RalroRoLoading>();
        // One loading component is shared per canvas; it is added only when the canvas has none
        // yet.
        if (mRalroRoLoading == null)
        {
            mRalroRoLoading = canvasObj.AddComponent<RalroRoLoading>();
        }

        browser.onLoad += Browser_onLoad;
        browser.onFetchError += Browser_FetchError;
        browser.EvalJSCSP("document.body.style.background = 'white';", "scripted command");


        // Runs on every navigation change. It forces zoom 3, closes the window when the URL
        // contains event=close, and only logs URLs containing event=openurl.
        browser.onNavStateChange += () =>
        {

            LTBaseSdkLog.Log(" LTBaseAppleLoginWebview onNavStateChange  browser.Zoom == "+browser.Zoom);
            browser.Zoom = 3;


            string url = this.browser.Url;
            LTBaseSdkLog.Log(" LTBaseAppleLoginWebview onNavStateChange  url == " + url);
            if (OBRARAUtils.isEmpty(url))
            {
                return;
            }

            if (url.IndexOf("event=close") != -1)
            {
                this.CloseWebview();
                return;
            }
            else if (url.IndexOf("event=openurl") != -1)
            {
                openUrlAnalysis(url);
            }
        };

        mClose_callback = callback;
    }

    private void LoginSuccess(string data)
    {
        // The window is removed before parsing, without the cancel and close callbacks that
        // CloseWebview would fire.
        CloseWebviewDialog();
        string state = "";
        string code = "";
        string id_token = "";

        // The param value arrives percent-encoded, e.g. %7B%22code%22%3A unescapes to {"code":.
        string dataJson = System.Uri.UnescapeDataString(data);

        LTBaseSdkLog.Log(" LTBaseAppleLoginWebview LoginSuccess");

        try
        {
            JsonData jsonData = LitJson.JsonMapper.ToObject(dataJson);
            // A result without state, code or id_token (e.g. the user cancelled) is a fail.
            if (!jsonData.ContainsKey("state") || !jsonData.ContainsKey("code") || !jsonData.ContainsKey("id_token"))
            {
                if (mLTBaseAppleLoginListener != null)
                {
                    mLTBaseAppleLoginListener.AppleSignInFail();
                }
                return;
            }
            state = (string)jsonData["state"];
            code = (string)jsonData["code"];
            id_token = (string)jsonData["id_token"];


            if (mLTBaseAppleLoginListener != null)
            {
                mLTBaseAppleLoginListener.AppleSignInSuccess(state,code,id_token);
            }

        }
        catch (JsonException e)
        {

            // Malformed JSON is logged and reported to the listener as a sign-in failure.
            LTBaseSdkLog.Log(e.Message);

            if (mLTBaseAppleLoginListener != null)
            {
                mLTBaseAppleLoginListener.AppleSignInFail();
            }
            
        }

    }


    private void Browser_onLoad(JSONNode obj)
    {
        LTBaseSdkLog.Log(" LTBaseAppleLoginWebview Browser_onLoad  obj == " + obj.AsJSON);
        // The load event node is re-parsed from its JSON text so its status and url fields can be
        // read with LitJson.
        JsonData jsonData = LitJson.JsonMapper.ToObject(obj.AsJSON);
        string status = jsonData["status"].ToString();

        string url = jsonData["url"].ToString();

        LTBaseSdkLog.Log(" LTBaseAppleLoginWebview Browser_onLoad  url == " + url);

        // Example: the redirect URI followed by ?param=abc passes, and LoginSuccess receives abc.
        // LastIndexOf takes the text after the last param= in the URL.
        if (url.StartsWith(redirectUri) && url.IndexOf("?param=") != -1)
        {

            string LoginData = url.Substring(url.LastIndexOf("param=")+ "param=".Length);
            LTBaseSdkLog.Log(" LTBaseAppleLoginWebview 苹果登录结束");
            LoginSuccess(LoginData);
        }

    }

    private void Browser_FetchError(JSONNode obj)
    {
        LTBaseSdkLog.Log(" LTBaseAppleLoginWebview Browser_FetchError  obj == " + obj.AsJSON);

        // On a fetch error, the page is replaced by a bundled local error page and the close
        // button is hidden.
        this.browser.QueuePageReplacer(delegate ()
        {
            this.browser.Url = "localGame://longtubase_html/ralroro_error.html";
        }, -1000f);

        isShowNavigationBar = false;
        showNavigationBar();
    }
   

    public void setWebview_Base_Close_callback(RalroRo_Webview_Base_Close_callback callback)
    {
        this.mClose_callback = callback;
    }

    void Start()
    {

    }

    public void showWebView(string url,JsonData loginResultData = null,System.Action action = null)
    {

        mOnClickListener_Agreement = action;
        this.startloading();
        // Cookies are cleared before each load, so the sign-in page starts without an earlier
        // session.
        browser.CookieManager.ClearAll();
        LTBaseSdkLog.Log("WebView login showWebView url= " + url);
        this.browser.Url = url;


        // Three WhenLoaded callbacks are queued in order: hide the loader, apply the
        // navigation-bar setting, then block input on the previous UI object.
        browser.WhenLoaded(delegate ()
        {
            this.hideloading();
        });

        browser.WhenLoaded(delegate ()
        {
            showNavigationBar();
        });

        browser.WhenLoaded(delegate ()
        {
            ClosePreviousObjClick();
        });

        browser.baseColor = new Color32(255, 255, 255, 255);
        
        browser.Zoom = 3;

        // Centers the browser in the given screen fraction. Example: on 1920x1080 with 0.8 and
        // 0.5, offsetMin is (192, 270) and offsetMax is (-192, -270).
        if (GameObjectWidthProportion > 0f && GameObjectHeightProportion > 0f)
        {
            this.browser.GetComponent<RectTransform>().offsetMin = new Vector2((Screen.width - (Screen.width * GameObjectWidthProportion)) / 2, (Screen.height - (Screen.height * GameObjectHeightProportion)) / 2);//左下角
            this.browser.GetComponent<RectTransform>().offsetMax = new Vector2((Screen.width * GameObjectWidthProportion - Screen.width) / 2, (Screen.height * GameObjectHeightProportion - Screen.height) / 2);//右上角
        }
        


    }

    private void pageBack()
    {
        // Calls the page's pageBack function and closes the window once it returns.
        this.browser.CallFunction("pageBack").Then(delegate (JSONNode ret)
        {
            this.CloseWebview();
        }).Done();
    }


    void Update()
    {
        if (Input.GetKey(KeyCode.H))
        {
            this.browser.CallFunction("myMethod", "").Done();
        }

    }



    private void GoBack()
    {
        this.browser.GoBack();
    }

    private void GoForward()
    {
        this.browser.GoForward();
    }

    /// <summary>
    /// Closing by the user reports a cancel and calls the close callback; CloseWebviewDialog closes
    /// without either.
    /// </summary>
    public void CloseWebview()
    {
        LTBaseSdkLog.Log("LTBaseSDKLog invokeSdkCloseWebiewinvokeSdkCloseWebiew ");
        // Input on the previous object is restored first. The listener then gets a cancel and the
        // close callback fires before the instance is destroyed.
        OpenPreviousObjClick();
        if (mLTBaseAppleLoginListener != null)
        {
            mLTBaseAppleLoginListener.AppleSignInCance();
        }
        if (mClose_callback != null)
        {
            mClose_callback.Close_Webview();
        }
        this.hideloading();
        Object.Destroy(this.instance);
        
    }

    public void CloseWebviewDialog()
    {
        LTBaseSdkLog.Log("LTBaseSDKLog CloseWebviewDialog ");
        // Used once a sign-in result has arrived: it restores the previous object and removes the
        // window, leaving the listener calls to LoginSuccess.
        OpenPreviousObjClick();
        this.hideloading();
        Object.Destroy(this.instance);
    }


    private void startloading()
    {
        if (mRalroRoLoading != null)
        {
            mRalroRoLoading.enabled = true;
        }
    }

    private void hideloading()
    {
        if (mRalroRoLoading != null)
        {
            mRalroRoLoading.enabled = false;
        }
    }

    private void showNavigationBar()
    {
        if (isShowNavigationBar)
        {
            this.closebtnObj.SetActive(true);
        }
        else
        {
            this.closebtnObj.SetActive(false);
        }
    }

    /// <summary>
    /// 当弹出webview 关闭上一层界面按钮点击
    /// </summary>
    private void ClosePreviousObjClick()
    {
        if (LTBaseDataCollector.GetInstance().PreviousObj != null)
        {
            // PreviousObj must carry a PointerUIGUI component. OnDeselect(null) clears its
            // selection while mouse input is switched off.
            PointerUIGUI current = LTBaseDataCollector.GetInstance().PreviousObj.GetComponent<PointerUIGUI>();
            current.enableMouseInput = false;
            current.OnDeselect(null);
        }
    }

    /// <summary>
    /// 当关闭 webview 关闭上一层界面按钮最后点击的按钮恢复可点击状态
    /// </summary>
    private void OpenPreviousObjClick()
    {
        if (LTBaseDataCollector.GetInstance().PreviousObj != null)
        {
            PointerUIGUI current = LTBaseDataCollector.GetInstance().PreviousObj.GetComponent<PointerUIGUI>();
            current.enableMouseInput = true;
            current.OnDeselect(null);
        }
    }


    


    /// <summary>
    /// Implemented by callers that need to know when the window was closed through CloseWebview.
    /// </summary>
    public interface RalroRo_Webview_Base_Close_callback
    {
        void Close_Webview();
    }
}
