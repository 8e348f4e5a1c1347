using UnityEngine;

namespace ltbasesdk
{
    /// <summary>
    /// Hidden MonoBehaviour that runs the SDK's coroutines; made on first use, on the main thread.
    /// </summary>
    public class LTMonoSys : MonoBehaviour
    {
        private static LTMonoSys _instance;

        public static LTMonoSys Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("LTMonoSys");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<LTMonoSys>();
                }
                return _instance;
            }
        }
    }
}
