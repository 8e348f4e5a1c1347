// The game's part, and no more: engine paths, the canvas, the listener, the frame loop.
using System;
using System.Globalization;
using System.IO;
using dravanor;
using ltbasesdk;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

namespace Game
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // A PC's culture always names a region ("en-US"), as the SDK's locale code expects.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture.Name.Contains("-") ? CultureInfo.CurrentCulture : new CultureInfo("en-US");
            string root = AppDomain.CurrentDomain.BaseDirectory;
            Application.streamingAssetsPath = Path.GetFullPath(Path.Combine(root, "../../../../../002_ltbasesdk/StreamingAssets"));
            Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "gamedata");
            Directory.CreateDirectory(Application.persistentDataPath);
            BrowserGUI.Register();
            new GameObject("Canvas");
            DravaNorListener.GetInstance().Handler = (name, values) => Console.WriteLine("callback " + name + " " + string.Join(" ", values));

            LTBaseSDK.GetInstance().LTBase_Start();
            LTBaseSDK.GetInstance().LTBase_init("1.0.0", "1", "");
            EngineLoop.RunUntil(() => false, 5);
        }
    }
}
