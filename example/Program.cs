// The host: plays Unity's part. Starts the game-server stand-in on a free loopback port, points the game
// centre at it, creates the GameLoader object and runs frames at 30 a second while it reads commands
// from standard input, one a line (see the README).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using Common;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// One frame in seconds: 1/30, about 0.0333. Frames sleeps (int)(Frame * 1000) = 33 ms after
    /// each tick.
    /// </summary>
    private const float Frame = 1f / 30f;

    public static void Main()
    {
        var server = new GameServer.Server();
        // Port 0 lets the server pick the port, and server.Url carries it only after Start, which
        // is why the game-centre URL is built next.
        server.Start(0);
        GameCenter.BaseSeverUrls = new[] { server.Url + "/gamecenter/index.php/server/index1" };
        // The "open" command's Resources.Load reads prefabs from the server's Assets/Resources
        // tree.
        UnityHost.ResourcesRoot = Path.Combine(server.Root, "Assets", "Resources");
        // The GameLoader object is created once, before any frame is ticked.
        new GameObject("GameLoader").AddComponent<GameLoader>();

        // Standard input is read on its own thread, so the main loop keeps ticking frames while no
        // line has arrived; the collection hands lines across threads.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            // Marking the end of input lets the main loop stop once every line has been taken.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // Each pass runs one waiting command or, when none is waiting, one frame. It ends on a
        // quit request, or when input has ended and no lines remain.
        while (!UnityHost.QuitRequested)
        {
            string line;
            if (lines.TryTake(out line))
                Run(line.Trim());
            else if (lines.IsCompleted)
                break;
            else
                Frames(1);
        }
        server.Stop();
    }

    private static void Frames(int count)
    {
        // A quit during the run stops the remaining frames.
        for (var i = 0; i < count && !UnityHost.QuitRequested; i++)
        {
            UnityHost.Tick(Frame);
            Thread.Sleep((int)(Frame * 1000));
        }
    }

    private static void Run(string line)
    {
        // At most three parts: the command, an object name, and the rest kept whole, so "type Name
        // hello world" gives ["type", "Name", "hello world"].
        var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return;
        // The target is looked up for every command, though only the second switch uses it.
        GameObject target = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
        switch (parts[0])
        {
            case "screen":
                foreach (var root in UnityHost.Roots)
                    Print(root.transform, 0);
                return;
            case "wait":
                // Seconds divided by the frame length and truncated to whole frames.
                Frames((int)(float.Parse(parts[1], CultureInfo.InvariantCulture) / Frame));
                return;
            case "quit":
                Application.Quit();
                return;
            case "key":
                // Any "key" command presses Escape, whatever follows it.
                UnityHost.PressKey(KeyCode.Escape);
                Frames(1);
                return;
            case "touch":
                // The coordinates come from splitting on every space: "touch 100 200" begins a
                // touch at (100, 200) with zero movement.
                var xy = line.Split(' ');
                UnityHost.AddTouch(new Vector2(float.Parse(xy[1], CultureInfo.InvariantCulture),
                    float.Parse(xy[2], CultureInfo.InvariantCulture)), TouchPhase.Began, Vector2.zero);
                Frames(1);
                return;
            case "open":
                // The prefab is loaded by Resources path and an instance is centred under the
                // stretch anchor; a frame runs even when nothing was found.
                var prefab = Resources.Load(parts[1]);
                if (prefab == null)
                    Console.WriteLine("no prefab " + parts[1]);
                else
                    GlobalUtils.AddGameObjectChild((GameObject)UnityEngine.Object.Instantiate(prefab),
                        GlobalUtils.GetStretchGameObject(), true);
                Frames(1);
                return;
        }
        // The commands below act on the object named in the second part.
        if (target == null)
        {
            Console.WriteLine("no object " + (parts.Length > 1 ? parts[1] : "") + " (try: screen)");
            return;
        }
        switch (parts[0])
        {
            case "click":
                var button = target.GetComponent<UIButton>();
                // A disabled NGUI button is reported instead of clicked; objects without a
                // UIButton still get OnClick.
                if (button != null && !button.isEnabled)
                    Console.WriteLine("button disabled");
                else
                    target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "send":
                // The third part is split once more into a method name and one string argument:
                // "send Obj Show now" calls Show("now"), and "send Obj Show" calls Show with none.
                var methodArg = parts.Length > 2 ? parts[2].Split(new[] { ' ' }, 2) : new string[0];
                if (methodArg.Length > 1)
                    target.SendMessage(methodArg[0], methodArg[1]);
                else
                    target.SendMessage(methodArg[0]);
                break;
            case "type":
                // Typing into an NGUI input writes its label; a bare label takes the text itself.
                var text = parts.Length > 2 ? parts[2] : "";
                var input = target.GetComponent<UIInput>();
                if (input != null)
                    input.text = text;
                else
                    target.GetComponent<UILabel>().text = text;
                break;
            default:
                Console.WriteLine("unknown command " + parts[0]);
                return;
        }
        // Each acting command runs one frame so its effect shows before the next command; an
        // unknown command returns without one.
        Frames(1);
    }

    private static void Print(Transform node, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!node.gameObject.activeSelf)
            return;
        var label = node.GetComponent<UILabel>();
        var effect = node.GetComponent<ParticleSystem>();
        // Two spaces per depth, then the name, any label text in quotes with newlines written as
        // \n, and the world position of a playing particle system.
        Console.WriteLine(new string(' ', depth * 2) + node.gameObject.name +
                          (label != null ? " \"" + label.text.Replace("\n", "\\n") + "\"" : "") +
                          (effect != null && effect.isPlaying ? " playing at " + node.position : ""));
        for (var i = 0; i < node.childCount; i++)
            Print(node.GetChild(i), depth + 1);
    }
}
