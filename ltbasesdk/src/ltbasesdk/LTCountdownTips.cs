using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ltbasesdk
{
    /// <summary>
    /// Countdown popup used by the heartbeat before a forced logout or exit: it shows a title, a
    /// message and the remaining seconds, counts down once a second, then closes and runs the
    /// action. It has no button, so the action cannot be skipped. One popup at a time: a new call
    /// replaces an open popup (its action does not run).
    /// </summary>
    public class LTCountdownTips
    {
        private static LTCountdownTips instance;
        static object _lock = new object();
        private GameObject root;

        private LTCountdownTips()
        {
        }

        public static LTCountdownTips GetInstance()
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new LTCountdownTips();
                    }
                }
            }
            return instance;
        }

        public void ShowLTCountdownPopup(string title, string content, Action action, int seconds)
        {
            LTBaseSdkLog.Log("LTCountdownTips ShowLTCountdownPopup seconds = " + seconds + " content = " + content);
            if (root != null)
            {
                UnityEngine.Object.Destroy(root);
            }
            root = LTMessageBoxUI.CreateRoot("LTCountdownTips");
            LTMessageBoxUI.AddText(root, "Title", title);
            LTMessageBoxUI.AddText(root, "Content", content);
            Text remaining = LTMessageBoxUI.AddText(root, "Seconds", "");
            LTMonoSys.Instance.StartCoroutine(CountDown(root, remaining, action, seconds));
        }

        private IEnumerator CountDown(GameObject popup, Text remaining, Action action, int seconds)
        {
            for (int left = seconds; left > 0; left--)
            {
                remaining.text = left.ToString();
                yield return new WaitForSeconds(1f);
                if (popup == null)
                {
                    // Replaced by a newer popup.
                    yield break;
                }
            }
            LTBaseSdkLog.Log("LTCountdownTips countdown over");
            UnityEngine.Object.Destroy(popup);
            action?.Invoke();
        }
    }
}
