using System;
using UnityEngine;

namespace GymHost
{
    /// <summary>
    /// The start: dotnet run --project host -- gym|battle [--prefs FILE]. Builds the scene, runs
    /// the first frame, resumes the app as a phone does, then reads typed commands until quit or
    /// the end of its input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "gym";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) PlayerPrefs.FilePath = args[++i];
                else scene = args[i];
            }
            Screen.width = 1080;
            Screen.height = 1920;
            if (scene == "gym") GymScene.Build();
            else if (scene == "battle") BattleScene.Build();
            else
            {
                Console.WriteLine("usage: GymHost gym|battle [--prefs FILE]");
                return 2;
            }
            Engine.Step(1f / 30f);
            Engine.Broadcast("OnApplicationPause", false);
            Console.WriteLine("started " + scene + "; type commands (click NAME, tap X Y, key KEY, drag NAME DX, wait S, show, pause, resume, quit)");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line)) return 0;
            }
            Commands.Quit();
            return 0;
        }
    }
}
