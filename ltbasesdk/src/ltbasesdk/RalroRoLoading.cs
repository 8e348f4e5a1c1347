using UnityEngine;

namespace ltbasesdk
{
    /// <summary>
    /// Loading overlay, added to the canvas GameObject. While the component is enabled a child
    /// GameObject "RalroRoLoading" covers the canvas; disabling or destroying the component
    /// removes it. Each component has its own overlay, so several may sit on one canvas.
    /// </summary>
    public class RalroRoLoading : MonoBehaviour
    {
        private GameObject overlay;

        private void OnEnable()
        {
            if (overlay == null)
            {
                overlay = new GameObject("RalroRoLoading");
                overlay.transform.SetParent(transform, false);
            }
        }

        private void OnDisable()
        {
            Hide();
        }

        private void OnDestroy()
        {
            Hide();
        }

        private void Hide()
        {
            if (overlay != null)
            {
                Destroy(overlay);
            }
            overlay = null;
        }
    }
}
