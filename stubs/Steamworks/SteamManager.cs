// Stand-in for the game's own SteamManager script (global namespace): a MonoBehaviour on its own
// GameObject "SteamManager", made when Instance is first read. It starts the Steam client
// stand-in in Awake (so Initialized is set as soon as Instance exists), pumps its callbacks in
// Update on each frame, and shuts it down in OnDestroy.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    public static bool Initialized { get; private set; }

    public static SteamManager Instance
    {
        get
        {
            if (instance == null)
            {
                new GameObject("SteamManager").AddComponent<SteamManager>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        Initialized = SteamAPI.Init();
    }

    private void Update()
    {
        if (Initialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }
        instance = null;
        Initialized = false;
        SteamAPI.Shutdown();
    }
}
