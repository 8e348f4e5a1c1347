using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ltbasesdk
{
    /// <summary>
    /// Modal message box on the game's canvas. Constructing it shows it; the GameObject tree keeps
    /// it alive until a button closes (destroys) it. Also holds the small UI builders that the
    /// SDK's other dialogs share: a clickable control is a GameObject with a Button and a child
    /// holding a Text with its label.
    /// </summary>
    public class LTMessageBoxUI
    {
        private readonly GameObject root;

        public LTMessageBoxUI(DialogInfo info)
        {
            LTBaseSdkLog.Log("LTMessageBoxUI show type = " + info.openType + " warnInfo = " + info.warnInfo);
            root = CreateRoot("LTMessageBoxUI");
            AddText(root, "Message", info.warnInfo);
            if (info.openType == OpenMessageType.Middle)
            {
                AddButton(root, "MiddleButton", Label(info.sureBtnInfo, "OK"), () =>
                {
                    Close();
                    info.onMiddle?.Invoke();
                });
            }
            else
            {
                AddButton(root, "SureButton", Label(info.sureBtnInfo, "OK"), Close);
                AddButton(root, "CancelButton", Label(info.cancleBtnInfo, "Cancel"), () =>
                {
                    Close();
                    info.onCancel?.Invoke();
                });
            }
        }

        private void Close()
        {
            LTBaseSdkLog.Log("LTMessageBoxUI close");
            UnityEngine.Object.Destroy(root);
        }

        /// <summary>
        /// A new, active GameObject under the canvas named CanvasName; at the top level (with a
        /// warning) when there is no such canvas, so that the dialog can still be used.
        /// </summary>
        internal static GameObject CreateRoot(string name)
        {
            GameObject go = new GameObject(name);
            GameObject canvas = GameObject.Find(LTBaseDataCollector.GetInstance().CanvasName);
            if (canvas == null)
            {
                LTBaseSdkLog.LogWarning(name + ": no canvas named " + LTBaseDataCollector.GetInstance().CanvasName);
            }
            else
            {
                go.transform.SetParent(canvas.transform, false);
            }
            return go;
        }

        internal static Text AddText(GameObject parent, string name, string text)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            Text t = go.AddComponent<Text>();
            t.text = text ?? "";
            return t;
        }

        internal static Button AddButton(GameObject parent, string name, string label, UnityAction onClick)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            Button button = go.AddComponent<Button>();
            AddText(go, "Text", label);
            button.onClick.AddListener(onClick);
            return button;
        }

        internal static string Label(string given, string fallback)
        {
            return OBRARAUtils.isEmpty(given) ? fallback : given;
        }
    }
}
