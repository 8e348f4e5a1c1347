// Stand-in for ZenFulcrum Embedded Browser's UI input components and its "Browser (GUI)" prefab.
// No input reaches a page here; PointerUIGUI only takes the calls that the code makes.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class PointerUIBase : MonoBehaviour
    {
        public bool enableMouseInput = true;
    }

    public class PointerUIGUI : PointerUIBase
    {
        public void OnDeselect(BaseEventData eventData)
        {
        }
    }

    /// <summary>Host side: builds the "Browser (GUI)" prefab (Resources.Load("Browser (GUI)")).</summary>
    public static class BrowserGUI
    {
        public const string PrefabPath = "Browser (GUI)";

        /// <summary>Makes Resources.Load("Browser (GUI)") + Instantiate give a new browser.</summary>
        public static void Register()
        {
            Resources.Register(PrefabPath, Create);
        }

        /// <summary>"Browser (GUI)" with Browser and PointerUIGUI, and a child UINavigationBar/CloseButton with a Button.</summary>
        public static GameObject Create()
        {
            GameObject root = new GameObject(PrefabPath);
            root.AddComponent<Browser>();
            root.AddComponent<PointerUIGUI>();
            GameObject bar = new GameObject("UINavigationBar");
            bar.transform.SetParent(root.transform, false);
            GameObject close = new GameObject("CloseButton");
            close.transform.SetParent(bar.transform, false);
            close.AddComponent<Button>();
            return root;
        }
    }
}
