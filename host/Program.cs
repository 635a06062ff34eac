using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game from the console: commands are read from standard input, one a line, the
    /// screen goes to standard output and the log to standard error.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            PlayerPrefs.FilePath = "PlayerPrefs.txt";
            Screen.width = 1080;
            Screen.height = 1920;
            Play play = new Play(Console.Out);
            play.Start();
            string command;
            while ((command = Console.ReadLine()) != null)
            {
                play.Run(command);
            }
            play.Stop();
        }
    }
}
