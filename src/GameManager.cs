/*
 * Holds the shared game state: preference key names, pause and game-over flags, score, the player
 * and camera transforms, and sprite and material arrays loaded from Resources. Awake seeds
 * first-run preferences, creates the coin particle instance and builds the coin threshold for each
 * unlockable character. Start measures the initial camera-to-player height offset. Other managers
 * read all of this through the singleton instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace JumpUp
{
    public class GameManager : PersistentSingleton<GameManager>
    {

        public string[] charactersNames;

        public ParticleSystem particleCoins;

        public int characterPrice = 70;


        [HideInInspector]
        public Dictionary<string, int> coinLimitForCharacters = new Dictionary<string, int>();

        public readonly string COINS_AMOUNT_PREFS = "CoinsAmount";
        public readonly string CHARACTER_SELECT_PREFS = "CharacterSelect";
        public readonly string IS_SOUND_ON__PREFS = "IsSoundOn";
        public readonly string SessionCount_PREFS = "SessionCount";
        /// <summary>
        /// The key text must stay exactly as written, because saved high scores are read back under
        /// this string.
        /// </summary>
        public readonly string HIGH_SCORE_PREFS = "HighSore";
        public readonly string IS_TUTORIAL_DONE_PREFS = "isTutorialDone";

        public enum Game
        {
            Start,
            Play,
            GameOver
        }

        public enum Pause
        {
            Disable,
            Enable
        }

        public Pause PauseStatus { get; set; }

        public Transform MainCamera { get; set; }


        public Transform Player { get; set; }

        public Sprite[] CharactersGamePlay { get; private set; }
        public Sprite[] CharactersWhite { get; private set; }
        public Sprite[] CharactersInColor { get; private set; }
        public Material[] Materials4Particles { get; private set; }

        public float DeltaInit { get; private set; }
        public int Score { get; set; }
        public bool IsGameOver { get; set; }

        public bool IsStart { get; set; }

        public override void Awake()
        {

            // GetInt returns 0 for a missing key, so this block runs only on the first session. It
            // sets the count to 1 and turns sound on. Later sessions skip it because the count
            // stays 1.
            if (PlayerPrefs.GetInt(SessionCount_PREFS) == 0)
            {
                PlayerPrefs.SetInt(SessionCount_PREFS, PlayerPrefs.GetInt(SessionCount_PREFS) + 1);
                PlayerPrefsX.SetBool(IS_SOUND_ON__PREFS, true);
            }

            particleCoins = Instantiate(particleCoins, new Vector3(0, 0, 0), Quaternion.identity);
            particleCoins.name = "particlesCoin";

            Materials4Particles = Resources.LoadAll<Material>("TailsMaterials");
            CharactersGamePlay = Resources.LoadAll<Sprite>("CharactersPics/CharactersGamePlay");
            CharactersWhite = Resources.LoadAll<Sprite>("CharactersPics/Characters_White");
            CharactersInColor = Resources.LoadAll<Sprite>("CharactersPics/Characters_InColor");

            // Index 0 gets no threshold, so that character is never offered as the next unlock.
            // With price 70, index 1 needs 70 coins, index 2 needs 140 and index 3 needs 210.
            for (int i = 1; i < charactersNames.Length; i++)
            {
                InitLimit(charactersNames[i], characterPrice + characterPrice * (i - 1));
            }
        }

        void Start()
        {
            // Player and MainCamera must be assigned before Start runs.
            DeltaInit = MainCamera.position.y - Player.position.y;
            IsGameOver = false;
        }

        /// <summary>
        /// Keeps the first limit given for a name; a later duplicate is ignored.
        /// </summary>
        void InitLimit(string animal, int limit)
        {
            if (!coinLimitForCharacters.ContainsKey(animal))
            {
                coinLimitForCharacters.Add(animal, limit);
            }
        }
    }
}
