using System;
using System.Linq;
using Common;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class HeroChatTests
{
    private readonly ITestOutputHelper _out;
    public HeroChatTests(ITestOutputHelper o) { _out = o; }

    void Dump(Transform t, int d)
    {
        var l = t.GetComponent<UILabel>();
        _out.WriteLine(new string(' ', d * 2) + t.name + (t.gameObject.activeSelf ? "" : " (off)") + (l != null ? " '" + l.text + "'" : ""));
        for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), d + 1);
    }

    [Fact]
    public void Explore()
    {
        using (var game = new TestGame().Boot())
        {
            var chat = game.Open("Prefab/Pages/Chat");
            TestGame.Until(() => false, 3);
            Dump(chat.transform, 0);
            var arr = game.Open("Prefab/Pages/MyArray");
            TestGame.Tick(3);
            Dump(arr.transform, 0);
            _out.WriteLine(string.Join("\n", UnityHost.Errors));
        }
    }
}
