// Test helper: a fresh save folder and scene, driven by the example host's typed commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string saveDir;

    // a new scene over a new save folder, with the given save file's lines, if any
    public static void start(params string[] save)
    {
        saveDir = Path.Combine(Path.GetTempPath(), "ninja-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveDir);
        Environment.SetEnvironmentVariable("NINJA_SAVE_DIR", saveDir);
        if (save.Length > 0) File.WriteAllLines(Path.Combine(saveDir, "savegame.txt"), save);
        UnityEngine.Random.InitState(7);
        Scene.load();
        Engine.frame();
    }

    // typed commands, one a line, as the host takes them
    public static void type(params string[] commands)
    {
        foreach (string command in commands) Program.command(command);
    }

    // runs frames until the condition holds, at most max
    public static void until(Func<bool> done, int max = 600)
    {
        for (int i = 0; i < max && !done(); i++) type("wait 1");
        Assert.True(done());
    }

    public static T get<T>(string tag) { return GameObject.FindGameObjectWithTag(tag).GetComponent<T>(); }
    public static GameMaster gm { get { return get<GameMaster>("GameMaster"); } }
    public static Player player { get { return get<Player>("Player"); } }
    public static Transform menu { get { return GameObject.FindGameObjectWithTag("ui_menu").transform; } }
}
