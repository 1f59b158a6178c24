using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

// The engine stand-in is one world per process: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh start of the game on the example host's scenes: the engine reset, the
/// game's statics cleared, a save folder of its own, and the console captured. A logged exception
/// fails the test unless it expects errors.
/// </summary>
public abstract class GameTest : IDisposable {

    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    protected bool ErrorsExpected;

    protected GameTest() {
        Fresh();
        ((HashSet<string>)typeof(Billing).GetField("paid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NPBinding.Billing)).Clear();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        UnityEngine.Random.InitState(1);
        Console.SetOut(log);
    }

    public void Dispose() {
        Host.Reset();
        Console.SetOut(console);
        Directory.Delete(Application.persistentDataPath, true);
        if (!ErrorsExpected) {
            Assert.DoesNotContain("Exception", Log);
        }
    }

    /// <summary>As a new process: no objects, no singletons, no subscribers, the screen as it was.</summary>
    static void Fresh() {
        Host.Reset();
        foreach (Assembly assembly in new[] { typeof(GameManager).Assembly, typeof(Billing).Assembly }) {
            foreach (Type type in assembly.GetTypes()) {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (!field.IsInitOnly && (typeof(Delegate).IsAssignableFrom(field.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))) {
                        field.SetValue(null, null);
                    }
                }
            }
        }
        DontDestroy.created = false;
        ChangeQuality.SpriteDictionary.Clear();
        Screen.width = 720;
        Screen.height = 1280;
    }

    protected string Log => log.ToString();

    /// <summary>The next start: everything gone but the save file, then up to the menu.</summary>
    protected static SceneController Reload() {
        Fresh();
        Play.ToMenu();
        return SceneController.controller;
    }

    protected static SceneController Player => SceneController.controller;
    protected static WindowController Windows => WindowController.instance;
    protected static GameObject Ball => GameObject.FindWithTag("Player");

    protected static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>The game scene, its boosters window open.</summary>
    protected static GameManager OpenGame() {
        Play.ToMenu();
        Play.Click("PlayButton");
        Play.Seconds(1.5f);
        return GameObject.FindWithTag("GameController").GetComponent<GameManager>();
    }

    /// <summary>The game started: the first row has come and scrolled in.</summary>
    protected static GameManager StartGame() {
        GameManager manager = OpenGame();
        Play.Click("Boosters/StartButton");
        Play.Seconds(2.5f);
        return manager;
    }

    /// <summary>A prefab put on the field as GameManager puts a row's squares, then one frame.</summary>
    protected static GameObject Place(GameObject prefab, float x, float y) {
        GameManager manager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        GameObject placed = UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), prefab.transform.rotation, manager.TheGameField.transform);
        Host.RunFrames(1, Play.Frame);
        return placed;
    }

    /// <summary>Runs with a StreamingAssets file moved away, as a file that never loads.</summary>
    protected static void WithoutFile(string name, Action run) {
        string file = Path.Combine(Application.streamingAssetsPath, name);
        File.Move(file, file + ".away");
        try {
            run();
        } finally {
            File.Move(file + ".away", file);
        }
    }

    /// <summary>Something in the death zone, then a shot that lands.</summary>
    protected static void Die(GameManager manager) {
        Place(manager.TheDimond, 0, -4.1f);
        Play.Shoot(0);
        Play.Land();
        Play.Seconds(1.5f);
    }
}
