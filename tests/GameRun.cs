using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using JumpUp;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One start of the game through host/'s scene and commands, with PlayerPrefs in memory,
    /// cleared first; the screen and the log are kept for the asserts.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        private readonly StringWriter screen = new StringWriter();
        private readonly StringWriter log = new StringWriter();
        private readonly TextWriter error = Console.Error;
        private readonly Play play;

        public GameRun(Action savedValues = null)
        {
            PlayerPrefs.FilePath = null;
            PlayerPrefs.DeleteAll();
            if (savedValues != null) savedValues();
            UnityEngine.Random.InitState(1);
            Console.SetError(log);
            play = new Play(screen);
            play.Start();
        }

        public static GameManager Manager { get { return PersistentSingleton<GameManager>.Instance; } }
        public static Transform Player { get { return Manager.Player; } }
        public static Transform Camera { get { return Manager.MainCamera; } }
        public string Log { get { return log.ToString(); } }

        public void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                play.Run(command);
            }
        }

        /// <summary>What the last screen shows: text by name, or [sprite] for an image.</summary>
        public Dictionary<string, string> Screen
        {
            get
            {
                string last = screen.ToString().TrimEnd().Split("\n\n").Last();
                Dictionary<string, string> shown = new Dictionary<string, string>();
                foreach (string line in last.Split('\n').SkipWhile(l => !l.StartsWith("player (")).Skip(1))
                {
                    int colon = line.IndexOf(": ");
                    shown[colon > 0 ? line.Substring(0, colon) : line.Substring(0, line.IndexOf(" ["))] = colon > 0 ? line.Substring(colon + 2) : line.Substring(line.IndexOf(" [") + 1);
                }
                return shown;
            }
        }

        public string Output { get { return screen.ToString(); } }

        public static GameObject Find(string name)
        {
            return Engine.SceneObjects.First(o => o.name == name);
        }

        public static IEnumerable<Transform> Below(Transform parent)
        {
            foreach (Transform child in parent)
            {
                yield return child;
                foreach (Transform below in Below(child)) yield return below;
            }
        }

        public static Transform In(Transform parent, string name)
        {
            return Below(parent).First(t => t.name == name);
        }

        /// <summary>The pool's active blocks, lowest first.</summary>
        public static List<Transform> ActiveBlocks
        {
            get { return Find("Pool").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OrderBy(t => t.position.y).ToList(); }
        }

        /// <summary>Takes a pooled block out at that height, as ObstaclesControl does.</summary>
        public static Transform Place(string block, float y)
        {
            Transform placed = Find("Pool").transform.Cast<Transform>().First(t => t.name == block);
            placed.position = new Vector3(0, y, 0);
            placed.gameObject.SetActive(true);
            Engine.Frame();
            return placed;
        }

        /// <summary>Moves the player onto that point and lets the physics see it.</summary>
        public static void Touch(Vector3 point)
        {
            Engine.Frame();
            Player.position = new Vector3(point.x, point.y, Player.position.z);
            Engine.Frame();
        }

        /// <summary>Ends the run on an enemy of the lowest block.</summary>
        public static void HitEnemy()
        {
            Touch(Below(ActiveBlocks[0]).First(t => t.name.Contains("Enemy") && t.GetComponent<BoxCollider2D>() != null).position);
        }

        /// <summary>Ends the run with no rewarded ad ready, and waits for the end menu.</summary>
        public void EndMenu()
        {
            AdColony.Configure("1.1", "app-android", "interstitial-android");
            HitEnemy();
            Do("wait 1");
        }

        public void Dispose()
        {
            play.Stop();
            Console.SetError(error);
        }
    }
}
