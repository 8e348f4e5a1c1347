using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace ltbasesdk
{
    /// <summary>
    /// The floating menu: one button per floatingbar.cfg item that is switched on ("1") and has an
    /// LTBaseSDK call, placed by the cfg layout keys. It is shown only when the cfg is in use and a
    /// user is logged in. A show asked for before login waits for loginNoticeListener; a logout
    /// closes the menu and the next login shows it again, until closeFloatView.
    /// </summary>
    public class LTBaseFloatView
    {
        private const float ItemWidth = 160f;
        private const float ItemHeight = 48f;
        private static LTBaseFloatView instance;
        static object _lock = new object();
        private GameObject root;
        private readonly List<RectTransform> items = new List<RectTransform>();
        private bool wanted;

        private LTBaseFloatView()
        {
        }

        public static LTBaseFloatView GetInstance()
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new LTBaseFloatView();
                    }
                }
            }
            return instance;
        }

        public void showFloatView()
        {
            LTBaseSdkLog.Log("LTBaseFloatView showFloatView");
            wanted = true;
            Open();
        }

        public void closeFloatView()
        {
            LTBaseSdkLog.Log("LTBaseFloatView closeFloatView");
            wanted = false;
            Close();
        }

        /// <summary>After a login: shows the menu if the game asked for it.</summary>
        public void loginNoticeListener()
        {
            LTBaseSdkLog.Log("LTBaseFloatView loginNoticeListener wanted = " + wanted);
            if (wanted)
            {
                Open();
            }
        }

        /// <summary>After a logout: closes the menu. Never throws.</summary>
        public void logoutNoticeListener()
        {
            LTBaseSdkLog.Log("LTBaseFloatView logoutNoticeListener");
            try
            {
                Close();
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("LTBaseFloatView logoutNoticeListener e = " + e);
            }
        }

        /// <summary>Places an open menu again (cfg layout, current screen size).</summary>
        public void updateWindowPosition()
        {
            LTBaseSdkLog.Log("LTBaseFloatView updateWindowPosition");
            if (root != null)
            {
                Place(LTBaseDataCollector.GetInstance().LocalFloatViewInitData);
            }
        }

        private void Open()
        {
            LTInitFloatViewInfo data = LTBaseDataCollector.GetInstance().LocalFloatViewInitData;
            if (data == null || !data.IsUseFloatView)
            {
                LTBaseSdkLog.Log("LTBaseFloatView not in use (floatingbar.cfg)");
                return;
            }
            if (!LTBaseDataCollector.GetInstance().isLogin())
            {
                LTBaseSdkLog.Log("LTBaseFloatView waits for a login");
                return;
            }
            Close();
            root = LTMessageBoxUI.CreateRoot("LTBaseFloatView");
            LTBaseSDK sdk = LTBaseSDK.GetInstance();
            AddItem(data.UserCenter, "userCenter", sdk.LTBaseSDKShowUserCenter);
            AddItem(data.Notice, "notice", sdk.LTBaseOpenLoginNotice);
            AddItem(data.SwitchAccount, "switchAccount", sdk.LTBaseSDKSwitchAccount);
            AddItem(data.Logout, "logout", sdk.LTBaseSDKLogout);
            AddItem(data.Customer, "customer", sdk.LTBaseSDKFeedback);
            AddItem(data.Agreement, "agreement", sdk.LTBaseOpenAgreement);
            Place(data);
        }

        /// <summary>
        /// Adds the item when its cfg value is "1". Its label is ini [LTTipsInfo] ltbase_float_KEY,
        /// or KEY when that is empty.
        /// </summary>
        private void AddItem(string value, string key, Action call)
        {
            if (value != "1")
            {
                return;
            }
            string label = LTMessageBoxUI.Label(OBRARAUtils.ReadConfigIni("LTTipsInfo", "ltbase_float_" + key), key);
            items.Add((RectTransform)LTMessageBoxUI.AddButton(root, key, label, () =>
            {
                LTBaseSdkLog.Log("LTBaseFloatView click " + key);
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.LogError("LTBaseFloatView " + key + " e = " + e);
                }
            }).transform);
        }

        /// <summary>
        /// Items of ItemWidth x ItemHeight in a column (or a row when viewOrientation is
        /// "horizontal"), margin pixels from the left edge (the right one when leftOrRight is
        /// "right"), the first topSize pixels from the top, spacing pixels apart. Offsets are
        /// taken from a canvas that fills the screen.
        /// </summary>
        private void Place(LTInitFloatViewInfo data)
        {
            bool right = data.LeftOrRight == "right";
            bool horizontal = data.ViewOrientation == "horizontal";
            float margin = Number(data.Margin);
            float top = Number(data.TopSize);
            float spacing = Number(data.Spacing);
            int n = items.Count;
            float width = horizontal ? n * ItemWidth + Math.Max(n - 1, 0) * spacing : ItemWidth;
            float left = right ? Screen.width - margin - width : margin;
            for (int i = 0; i < n; i++)
            {
                float x = left + (horizontal ? i * (ItemWidth + spacing) : 0f);
                float y = top + (horizontal ? 0f : i * (ItemHeight + spacing));
                items[i].offsetMin = new Vector2(x, Screen.height - y - ItemHeight);
                items[i].offsetMax = new Vector2(x + ItemWidth - Screen.width, -y);
            }
        }

        private void Close()
        {
            if (root != null)
            {
                UnityEngine.Object.Destroy(root);
            }
            root = null;
            items.Clear();
        }

        private static float Number(string value)
        {
            float number;
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0f;
        }
    }
}
