using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: builds the scenes, loads the first one and plays the script named on the command
    /// line (or standard input), printing each phase change and the game's log.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] _Args)
        {
            Scenes.PhaseListener = _Phase => Console.WriteLine("phase: " + _Phase);
            Scenes.Register();
            EngineLoop.LoadFirstScene();
            using (TextReader script = _Args.Length > 0 ? File.OpenText(_Args[0]) : Console.In)
                new Commands(Console.Out).RunAll(script);
            EngineLoop.Quit();
        }
    }
}
