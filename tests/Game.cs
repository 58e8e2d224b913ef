// Test helper: starts a new game through the example host on a fresh data folder, and sends it
// the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static string Folder;
    public static List<string> Log = new List<string>();

    static Game()
    {
        EngineHost.LogHook += m => Log.Add(m);
    }

    // A new game on an empty data folder: SceneLoader loads SceneMain by itself.
    public static void New()
    {
        Folder = Path.Combine(Path.GetTempPath(), "merge-game-tests", Guid.NewGuid().ToString("N"));
        Start();
        Run(1f);
    }

    // Starts the host again on the same folder, as a player coming back.
    public static void Start()
    {
        Environment.SetEnvironmentVariable("STUB_ADS_FAIL", null);
        Facebook.Unity.FB.LogOut();
        Unity.Notifications.Android.AndroidNotificationCenter.Scheduled.Clear();
        Unity.Notifications.Android.AndroidNotificationCenter.Cancelled.Clear();
        EngineHost.Quiet = true;
        Host.Start(Folder);
        Log.Clear();
    }

    public static string Do(string command)
    {
        return Host.Execute(command);
    }

    public static void Run(float seconds)
    {
        EngineHost.Run(seconds);
    }

    public static PersistentDataManager Data => PersistentDataManager.Instance;
    public static GameController Controller => GameController.instance;
    public static UIIngame Ui => GameController.instance._uiIngame;

    public static T Find<T>() where T : UnityEngine.Object
    {
        return Resources.FindObjectsOfTypeAll<T>().First(o => o != null);
    }

    // The live creatures of a world (science branch), by level.
    public static List<CreatureMover> Creatures(int world = 0)
    {
        var list = new List<CreatureMover>();
        for (int i = 0; i < 20; i++)
        {
            var go = Controller.creaturesArray[world, i];
            if (go != null)
            {
                list.Add(go.GetComponent<CreatureMover>());
            }
        }
        return list;
    }

    // Taps and drags as the host's tap and drag commands send them.
    public static void Tap(GameObject go)
    {
        Host.Tap(go);
    }

    public static void Drag(GameObject go, GameObject onto)
    {
        Host.Drag(go, onto.transform.position);
    }

    // Plays the tutorial through: both eggs hatched, the first merge to level 2, window closed.
    public static void PlayTutorialMerge()
    {
        Tap(Creatures()[0].gameObject);
        Do("call UINewEvo CloseWindow");
        Run(1f);
        var egg = Creatures().First(c => c.creatureLevel == 0);
        Tap(egg.gameObject);
        Run(1f);
        var pair = Creatures().Where(c => c.creatureLevel == 1).ToList();
        Drag(pair[1].gameObject, pair[0].gameObject);
        Do("call UINewEvo CloseWindow");
        Run(1f);
    }

    public static List<Exception> Errors => EngineHost.Exceptions;

    // Arranges a creature through the game's debug spawn (science branch); returns it. Windows it
    // opens stay open.
    public static CreatureMover Spawn(int level)
    {
        int world = Math.Max(0, (level - 1) / 6);
        var before = Creatures(world);
        Do("call GameController DebugSpawn " + level);
        return Creatures(world).Except(before).Single(c => c.creatureLevel == level);
    }

    // Hides every open window (as their close buttons do).
    public static void CloseWindows()
    {
        UIBaseWindow open;
        while ((open = Resources.FindObjectsOfTypeAll<UIBaseWindow>().FirstOrDefault(w => w != null && w.IsActive())) != null)
        {
            open.Hide();
        }
        EngineHost.Frame();
    }

    // Press on the object, move it to the world point, release.
    public static void DragTo(GameObject go, Vector2 to)
    {
        Host.Drag(go, to);
    }

    // A new game past the tutorial's merge whose best creature has the level; windows closed.
    public static void Reach(int level)
    {
        New();
        PlayTutorialMerge();
        Spawn(level);
        CloseWindows();
    }
}
