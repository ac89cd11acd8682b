using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the client as the host does: a fresh scene, a fresh game-server stand-in on a loopback port,
// the real resources and bundles, frames ticked with short real pauses so that HTTP can answer.
public sealed class TestGame : IDisposable
{
    public static readonly string Root = FindRoot();
    public GameServer.Server Server { get; private set; }

    public TestGame()
    {
        UnityHost.Reset();
        UnityHost.ResourcesRoot = Path.Combine(Root, "Assets", "Resources");
        UnityHost.DataRoot = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Server = new GameServer.Server(Root);
        Server.Start(0);
        GameCenter.BaseSeverUrls = new[] { Server.Url + "/gamecenter/index.php/server/index1" };
    }

    // The whole start, up to the main page.
    public TestGame Boot()
    {
        new GameObject("GameLoader").AddComponent<GameLoader>();
        Assert.True(Until(() => Navigation.currentPageName == "Prefab/MainPage/MainPage" &&
                                GameObject.Find("UIRoot/Camera/Anchor_Stretch/MainPage(Clone)") != null),
                    "start did not reach the main page: " + string.Join("; ", UnityHost.Errors));
        return this;
    }

    // Instantiates a prefab from the resources under the UI root, as a screen is opened.
    public GameObject Open(string prefab)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
        Common.GlobalUtils.AddGameObjectChild(go, Common.GlobalUtils.GetStretchGameObject(), true);
        Tick(1);
        return go;
    }

    public static void Tick(int frames)
    {
        for (var i = 0; i < frames; i++)
            UnityHost.Tick(1f / 30f);
    }

    // Ticks frames until the condition holds or 10 real seconds pass.
    public static bool Until(Func<bool> condition, double seconds = 10)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
                return false;
            UnityHost.Tick(1f / 30f);
            Thread.Sleep(2);
        }
        return true;
    }

    public void Dispose()
    {
        Server.Stop();
        Navigation.currentPageName = null;
    }

    private static string FindRoot([System.Runtime.CompilerServices.CallerFilePath] string here = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(here));
    }
}
