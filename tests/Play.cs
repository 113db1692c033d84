using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh run of the example's scenes, driven by its typed commands, with output captured.</summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Engine.Reset();
        SoundManager.instance = null;
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    protected static GameObject Named(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

    protected static T Find<T>() where T : Component => Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    /// <summary>MainGame with the given player steering the character, after its first frame.</summary>
    protected static void StartRound(int player)
    {
        PlayerPrefs.SetInt("PlayerControllingCharacter", player);
        Engine.Load("MainGame");
        Do("wait 0.02");
    }

    protected static string Clock => Named("roundTimer").GetComponent<Text>().text;
    protected static Vector3 Character => Named("jogador").transform.position;
    protected static bool Flag(string name) => Named("jogador").GetComponent<Animator>().parameters.GetValueOrDefault(name);

    /// <summary>Pad 2 moves the crosshair from the middle onto the character, which starts at (-7, -3.5).</summary>
    protected static void AimAtCharacter() =>
        Do("stick 2 LeftStickX -1", "stick 2 LeftStickY -1", "wait 0.36", "stick 2 LeftStickY 0", "wait 0.34", "stick 2 LeftStickX 0");

    /// <summary>Compares two positions to within a tolerance.</summary>
    protected class Near : IEqualityComparer<(float, float)>
    {
        readonly float tolerance;
        public Near(float tolerance = 0.05f) => this.tolerance = tolerance;
        public bool Equals((float, float) a, (float, float) b) =>
            Math.Abs(a.Item1 - b.Item1) <= tolerance && Math.Abs(a.Item2 - b.Item2) <= tolerance;
        public int GetHashCode((float, float) position) => 0;
    }
}
