using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the start makes it: a PlayerPrefs file of its own (a fresh player unless
/// one is handed on), the seed 1 and a cohort, the scenes built and loaded by the start's code, then
/// played through the start's script commands. The game's log and the commands' output go to Log.
/// </summary>
public class Game
{
    public readonly StringWriter Log = new StringWriter();
    public readonly List<GamePhase> Phases = new List<GamePhase>();
    public readonly string Prefs;
    private readonly Commands m_Commands;

    public Game(string _Cohort = null, string _Prefs = null)
    {
        Prefs = Fresh(_Prefs);
        CyveBex.SetPlayerCohort(_Cohort);
        Console.SetOut(Log);
        Scenes.PhaseListener = Phases.Add;
        Scenes.Register();
        EngineLoop.LoadFirstScene();
        m_Commands = new Commands(Log);
        Run("wait 0.5");
    }

    /// <summary>
    /// A PlayerPrefs file as an earlier session left it.
    /// </summary>
    public static string SavedPrefs(string _Json)
    {
        string path = NewPrefs();
        File.WriteAllText(path, _Json);
        return path;
    }

    private static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    /// <summary>
    /// A new start of the program with no scene: the engine reset, the seed 1, the PlayerPrefs file
    /// _Prefs (a new one when null), and the game's saved values held in static fields read again.
    /// </summary>
    public static string Fresh(string _Prefs = null)
    {
        _Prefs = _Prefs ?? NewPrefs();
        Environment.SetEnvironmentVariable("GAME_PREFS", _Prefs);
        Environment.SetEnvironmentVariable("GAME_SEED", "1");
        foreach (Type type in typeof(FSMManager).Assembly.GetTypes().Where(_Type => !_Type.ContainsGenericParameters))
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(PersistentVariable<>))
                    field.SetValue(null, null);
        EngineLoop.Reset();
        return _Prefs;
    }

    public GamePhase Phase => FSMManager.Instance.currentPhase;

    /// <summary>
    /// Runs script lines; returns what they printed.
    /// </summary>
    public string Run(params string[] _Lines)
    {
        int start = Log.GetStringBuilder().Length;
        foreach (string line in _Lines)
            m_Commands.Run(line);
        return Log.ToString().Substring(start);
    }

    /// <summary>
    /// Taps a button that must be on screen and enabled.
    /// </summary>
    public void Press(string _Button)
    {
        string output = Run("press " + _Button);
        Assert.DoesNotContain("no button", output);
        Assert.DoesNotContain("not interactable", output);
    }

    public string Show() => Run("show");

    /// <summary>
    /// Plays as the example's match script does: runs up the pitch, skips each break (goes on into
    /// the golden goal after a draw), until the phase is one of _Phases.
    /// </summary>
    public void PlayUntil(params GamePhase[] _Phases)
    {
        for (int i = 0; i < 60 && !_Phases.Contains(Phase); i++)
        {
            Run("swipe 0 300 4");
            if (!_Phases.Contains(Phase))
                Run(Phase == GamePhase.OVERTIME ? "press ContinueButton" : "press SkipButton", "wait 1");
        }
        Assert.Contains(Phase, _Phases);
    }

    /// <summary>
    /// Waits in steps of a second until the phase is one of _Phases.
    /// </summary>
    public void WaitUntil(float _Seconds, params GamePhase[] _Phases)
    {
        for (float t = 0; t < _Seconds && !_Phases.Contains(Phase); t++)
            Run("wait 1");
        Assert.Contains(Phase, _Phases);
    }

    /// <summary>
    /// Sets a serialized field, as the inspector does.
    /// </summary>
    public static void Set(object _Target, string _Field, object _Value)
        => _Target.GetType().GetField(_Field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(_Target, _Value);

    /// <summary>
    /// The value saved under _Key in the PlayerPrefs file, as JSON text; null when none is.
    /// </summary>
    public string Pref(string _Key)
    {
        if (!File.Exists(Prefs))
            return null;
        JsonElement saved = JsonDocument.Parse(File.ReadAllText(Prefs)).RootElement;
        return saved.TryGetProperty(_Key, out JsonElement value) ? value.ToString() : null;
    }
}
