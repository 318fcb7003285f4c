using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh launch of the game: static state cleared, the GamePlay scene loaded
/// as the host loads it, standard output captured (ads, addresses and logs are written there).
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

    protected GameTest()
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine") || type.ContainsGenericParameters) continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsLiteral) continue;
                // A fresh launch holds the first values (MyPlayerPrefs' keys are strings set once), no object.
                if (!f.IsInitOnly && !initial.ContainsKey(f)) initial[f] = f.FieldType.IsValueType || f.FieldType == typeof(string) ? f.GetValue(null) : null;
                if (!f.IsInitOnly) f.SetValue(null, initial[f]);
                else if (f.GetValue(null) is IDictionary d) d.Clear();
            }
        }
        Host.Reset();
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
        Host.Scene(GamePlayScene.Name, GamePlayScene.Build);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>Launches (or reloads) the GamePlay scene, then plays that many seconds.</summary>
    protected void Load(float seconds = 0f)
    {
        Application.LoadLevel(GamePlayScene.Name);
        Host.Run(seconds);
    }

    /// <summary>Starts level n as a user does: Play in the main menu, the level's watch-video route in
    /// level selection (open for every level), then Select in the robot shop.</summary>
    protected void Play(int level, float seconds = 0f)
    {
        Load();
        Find<MainMenuHandler>().PlayButtonClicked();
        Find<LevelSelectionScript>().watchVideoToPlay(level);
        Find<RobotSelectionHandler>().SelectClicked();
        Host.Run(seconds);
    }

    /// <summary>The scene's script of that type, on an active object if one holds it.</summary>
    protected static T Find<T>() where T : Component
    {
        var found = GamePlayScene.Scripts.OfType<T>().Where(c => c).ToList();
        return found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found.First();
    }

    protected static bool Active(GameObject go) => go.activeInHierarchy;

    protected static GamePlayManager Gp => Find<GamePlayManager>();

    protected static GpUiManager Ui => Find<GpUiManager>();

    /// <summary>The levels whose opening shows the objective again at its end.</summary>
    static readonly int[] Openings = { 1, 2, 3, 4, 7, 9, 16, 17, 18 };

    /// <summary>Plays frame by frame until it is done, for at most that many frames.</summary>
    protected static void Until(Func<bool> done, int frames = 3600)
    {
        for (int i = 0; i < frames && !done(); i++) Host.Run(1 / 60f);
    }

    /// <summary>A trigger message to the zone's object, from that collider.</summary>
    protected static void Trigger(Component zone, Collider other, string kind = "Enter") => zone.gameObject.SendMessage("OnTrigger" + kind, other);

    /// <summary>Plays until the objective dialogue opens (at most 20 s), then presses OK.</summary>
    protected static void Ok()
    {
        Until(() => Active(Ui.objectiveDialogue.gameObject), 1200);
        Assert.True(Active(Ui.objectiveDialogue.gameObject));
        Ui.objectiveDialogue.OkButtonClicked();
    }

    /// <summary>Plays the level past its objective dialogue, and past its opening's, pressing OK.</summary>
    protected void PastObjective(int level)
    {
        Play(level);
        Ok();
        if (Openings.Contains(level)) Ok();
    }
}
