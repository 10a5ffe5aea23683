using System;
using System.IO;
using GymHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GymGame.Tests
{
    /// <summary>
    /// Each test starts from an empty engine and its own prefs file, builds its scene through the
    /// host's builder and drives it with the host's typed commands.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "gymprefs-" + Guid.NewGuid().ToString("N") + ".json");

        protected SceneTest()
        {
            Engine.Reset();
            PlayerPrefs.FilePath = PrefsPath;
            Screen.width = 1080;
            Screen.height = 1920;
        }

        protected GymSceneManager Gym { get { return GymSceneManager.Instance; } }
        protected SaveData Save { get { return GymSceneManager.Instance.saveData; } }

        /// <summary>Makes a new save, as the first start would, for a test to change before it starts.</summary>
        protected static void NewSave()
        {
            new SaveData().Load();
        }

        /// <summary>Marks the tutorial steps as seen, as a save past them would.</summary>
        protected static void SkipTutorials()
        {
            foreach (string step in new[] { "welcome", "clickacc", "levelup", "doublebuff", "lv3", "lv4", "lv5", "lv6", "lv20" })
                PlayerPrefs.SetInt("ftue_" + step, 1);
        }

        /// <summary>Builds the gym, runs its first frame and resumes the app, as the host does.</summary>
        protected void StartGym()
        {
            GymScene.Build();
            Engine.Step(1f / 30f);
            Engine.Broadcast("OnApplicationPause", false);
        }

        /// <summary>Starts a save at a level of world 1 with the tutorials seen; seed changes it first.</summary>
        protected void StartGymAt(int level, Action seed = null)
        {
            NewSave();
            SkipTutorials();
            PlayerPrefs.SetInt("TotalLevel1", level);
            if (seed != null) seed();
            StartGym();
            Do("wait 0.5");
        }

        /// <summary>Saves and quits, then starts the gym again from the same prefs file.</summary>
        protected void Restart()
        {
            Commands.Quit();
            Engine.Reset();
            PlayerPrefs.FilePath = PrefsPath;
            StartGym();
        }

        protected static void Do(params string[] commands)
        {
            foreach (string command in commands) Commands.Run(command);
        }

        protected static T Find<T>(string name) where T : Component
        {
            foreach (GameObject go in SceneKit.FindAll(name))
            {
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            throw new InvalidOperationException("no " + typeof(T).Name + " on " + name);
        }

        public void Dispose()
        {
            Engine.Reset();
            if (File.Exists(PrefsPath)) File.Delete(PrefsPath);
        }
    }
}
