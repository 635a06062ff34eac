using System;
using System.Globalization;
using System.IO;
using System.Text;
using JumpUp;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Plays the engine's part: loads the scene, runs frames at 60 a second, turns typed commands
    /// into key presses, touches and button clicks, and prints the screen after each.
    /// </summary>
    public class Play
    {
        private readonly TextWriter output;

        public Play(TextWriter output)
        {
            this.output = output;
        }

        public void Start()
        {
            Scene.Build();
            Engine.Load(Scene.ExecutionOrder);
            Engine.Frame();
            PrintScreen();
        }

        public void Stop()
        {
            Engine.Unload();
        }

        /// <summary>left, right, tap X Y, wait S or click NAME.</summary>
        public void Run(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = 0;
            float y = 0;
            bool numbers = words.Length == 2 && Number(words[1], out x) || words.Length == 3 && Number(words[1], out x) && Number(words[2], out y);
            string verb = words.Length > 0 ? words[0] : string.Empty;
            if ((verb == "left" || verb == "right") && words.Length == 1)
            {
                Input.PressKey(verb == "left" ? KeyCode.A : KeyCode.D);
                Engine.Frame();
            }
            else if (verb == "tap" && words.Length == 3 && numbers)
            {
                Input.BeginTouch(new Vector2(x, y));
                Engine.Frame();
            }
            else if (verb == "wait" && words.Length == 2 && numbers && x >= 0)
            {
                for (int frame = (int)Math.Round(x * 60); frame > 0; frame--)
                {
                    Engine.Frame();
                }
            }
            else if (verb == "click" && words.Length == 2)
            {
                Click(words[1]);
            }
            else
            {
                output.WriteLine("unknown command, or a missing or wrong number: " + command);
            }
            PrintScreen();
        }

        private void Click(string name)
        {
            GameObject found = GameObject.Find(name);
            Button button = found == null ? null : found.GetComponent<Button>();
            if (button == null)
            {
                output.WriteLine("no button " + name + " on the screen");
            }
            else if (!button.enabled)
            {
                output.WriteLine(name + " is locked");
            }
            else
            {
                button.onClick.Invoke();
                Engine.Frame();
            }
        }

        private static bool Number(string word, out float value)
        {
            return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public void PrintScreen()
        {
            GameManager gameManager = PersistentSingleton<GameManager>.Instance;
            StringBuilder screen = new StringBuilder();
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "player ({0:F2}, {1:F2})  camera ({2:F2}, {3:F2})",
                gameManager.Player.position.x, gameManager.Player.position.y, gameManager.MainCamera.position.x, gameManager.MainCamera.position.y));
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
                Vector3 position = gameObject.transform.position;
                if (gameObject.activeInHierarchy && renderer != null && renderer.sprite != null && renderer.color.a > 0 && Math.Abs(position.y - gameManager.MainCamera.position.y) <= 5)
                {
                    screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1}] ({2:F2}, {3:F2})", gameObject.name, renderer.sprite.name, position.x, position.y));
                }
            }
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                if (gameObject.activeInHierarchy && gameObject.GetComponent<Text>() != null)
                {
                    screen.AppendLine(gameObject.name + ": " + gameObject.GetComponent<Text>().text);
                }
                if (gameObject.activeInHierarchy && gameObject.GetComponent<Image>() != null)
                {
                    Sprite sprite = gameObject.GetComponent<Image>().sprite;
                    screen.AppendLine(gameObject.name + " [" + (sprite == null ? string.Empty : sprite.name) + "]");
                }
            }
            output.Write(screen.ToString());
            output.WriteLine();
        }
    }
}
