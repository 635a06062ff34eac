/*
 * Drives the game's menus and in-game labels. Awake looks up child widgets of the menu roots by
 * exact name and caches their components. Start resets the score and the panels and restores the
 * sound, tutorial and character settings from PlayerPrefs. The public Btn methods are button
 * handlers. At game over, MenuGameOver starts a GameOverMenuBehavior coroutine for the revive or
 * end screen. A finished rewarded ad comes back through AfterVideoAd_MenuEnd, which either raises
 * OnRevive or adds AddedScore to the stored coins. The static OnRestart and OnRevive events let
 * other scripts react without holding a reference to this manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JumpUp
{
    public class MenuManager : PersistentSingleton<MenuManager>
    {
        public List<int> coinsRewardVideoAd;

        public GameObject textScore;
        public GameObject textCoins;
        public GameObject textTapToPlay;
        public GameObject tutorial;
        public GameObject scoreEnd;
        public GameObject highScoreEnd;
        public GameObject coinsEnd;
        public GameObject menuInGamePlay;
        public GameObject menuEnd;
        public GameObject menuRevive;
        public GameObject menuCharacters;

        public Sprite iconPlay;
        public Sprite iconPause;
        public Sprite iconSoundOn;
        public Sprite iconSoundOff;

        public Color selectedColor = new Color32(0xFF,0xAE,0,0xFF);

        /// <summary>
        /// Filled in Awake from the children of PanelCharacters, in hierarchy order. BtnCharacter
        /// refreshes every entry each time the character screen opens.
        /// </summary>
        [HideInInspector]
        public List<Character> characterSripts = new List<Character>();


        [HideInInspector]
        public Text txtCompCharacterName;

        [HideInInspector]
        public GameObject btnPause;
        [HideInInspector]
        public GameObject panelReward;
        [HideInInspector]
        public GameObject btnVideoReward;

        [HideInInspector]
        public Text txtCompScore;
        [HideInInspector]
        public Text txtCompCoins;

        [HideInInspector]
        public Text txtCompScoreEnd;
        [HideInInspector]
        public Text txtCompCoinsEnd;
        [HideInInspector]
        public Text txtCompCountRevive;

        [HideInInspector]
        public Text txtCompRewardCoins;
        [HideInInspector]
        public Text txtCompCoinsToNext;

        private Image imagePauseIcon;
        private Image imgSound;
        /// <summary>
        /// Allows one ad-based revive per run. BtnReviveWatchedAd clears it, so the next game over
        /// goes straight to the end menu, and BtnPlay sets it again.
        /// </summary>
        private bool canRevive = true;

        public delegate void MenuAction();
        /// <summary>
        /// Both events are checked for null before they are raised, so having no subscribers is
        /// allowed.
        /// </summary>
        public static event MenuAction OnRestart;
        public static event MenuAction OnRevive;

        /// <summary>
        /// Not set in this class. AfterVideoAd_MenuEnd adds its current value to the stored coin
        /// total and shows it as the reward text.
        /// </summary>
        public int AddedScore { get; set;}
       
        // Script references
        GameManager gameManager;
        GameOverMenuBehavior menuBehavior;
        


        /// <summary>
        /// Only direct children are matched, by exact name. Both menuEnd and menuInGamePlay are
        /// scanned for PanelReward, and the later loop overwrites the earlier one, so an in-game
        /// PanelReward wins. One of them must have it, because the loop after them reads
        /// panelReward.transform.
        /// </summary>
        public override void Awake()
        {
            txtCompScore = textScore.GetComponent<Text>(); 
            txtCompCoins = textCoins.GetComponent<Text>(); 
            txtCompCoinsEnd = coinsEnd.GetComponent<Text>();   
            foreach (Transform item in menuEnd.transform)
            {
                if (item.name == "PanelReward")
                {
                    panelReward = item.gameObject;
                }
                else if (item.name == "BtnSound")
                {
                    imgSound = item.GetComponent<Image>();
                }
                else if (item.name == "BtnVideoReward")
                {
                    btnVideoReward = item.gameObject;
                }
                
            }
            foreach (Transform item in menuInGamePlay.transform)
            {
                if (item.name == "BtnPause")
                {
                    btnPause = item.gameObject;
                    // The pause icon image is taken from the first child of BtnPause, not from the
                    // button itself.
                    imagePauseIcon = btnPause.transform.GetChild(0).gameObject.GetComponent<Image>();
                }
                else if (item.name == "PanelReward")
                {
                    panelReward = item.gameObject;
                }
            }

            foreach (Transform item in panelReward.transform) 
            {
                if (item.name == "TextRewardCoins")
                {
                    txtCompRewardCoins = item.GetComponent<Text>();
                }
            }

            foreach (Transform item in menuCharacters.transform) 
            {
                if (item.name == "TextCharacterName")
                {
                    txtCompCharacterName = item.GetComponent<Text>();
                }
                else if (item.name == "PanelCharacters")
                {
                    // Each direct child of PanelCharacters is added in order. BtnCharacter later
                    // calls both check methods on every entry.
                    foreach (Transform panelItem in item.transform)
                    {
                        characterSripts.Add(panelItem.GetComponent<Character>());
                    }
                }
               
            }

            // Plain instance. MenuGameOver runs its methods as coroutines through this component's
            // StartCoroutine.
            menuBehavior = new GameOverMenuBehavior();
        }
        /// <summary>
        /// Also called directly by BtnPlay and BtnReviveWatchedAd, so each of those resets the
        /// score to 0, shows only the gameplay panel and re-enables the pause and video-reward
        /// buttons.
        /// </summary>
        void Start()
        {
            gameManager = GameManager.Instance;
            gameManager.Score = 0;
            // Concatenating with an empty string turns the int score into label text.
            txtCompScore.text = string.Empty + gameManager.Score;
            textTapToPlay.SetActive(true);
            btnPause.SetActive(true);
            btnVideoReward.SetActive(true);
            PanelsActivity(true, false, false, false);
            CoinsShow();
            if (PlayerPrefsX.GetBool(gameManager.IS_SOUND_ON__PREFS)) 
            {
                imgSound.sprite = iconSoundOn;
            }
            else
            {
                imgSound.sprite = iconSoundOff;
            }
            // On a first run the tutorial replaces the tap-to-play hint. TextTapToContinueHide
            // stores the done flag, so later Starts skip the tutorial.
            if (PlayerPrefsX.GetBool(gameManager.IS_TUTORIAL_DONE_PREFS))
            {
                tutorial.SetActive(false);
                textTapToPlay.SetActive(true);
            }
            else 
            {
                tutorial.SetActive(true);
                textTapToPlay.SetActive(false);
            }
            // PlayerPrefs.GetString returns an empty string when the key was never saved, so the
            // label is then blank.
            txtCompCharacterName.text = PlayerPrefs.GetString(gameManager.CHARACTER_SELECT_PREFS);
            Debug.Log("<color=brown>CHARACTER_SELECT:</color> " + PlayerPrefs.GetString(gameManager.CHARACTER_SELECT_PREFS));
        }
        // button Play
        public void BtnPlay()
        {
            // Start runs before OnRestart is raised, so listeners already see score 0 and the
            // gameplay panel.
            Start();
            canRevive = true;
            if (OnRestart != null) OnRestart();
        }
        // Show menu coins
        public void CoinsShow()
        {
            // The coin total lives only in PlayerPrefs (0 if unset). Both the in-game label and
            // the end-menu label show it.
            txtCompCoins.text = string.Empty + PlayerPrefs.GetInt(gameManager.COINS_AMOUNT_PREFS);
            txtCompCoinsEnd.text = string.Empty + PlayerPrefs.GetInt(gameManager.COINS_AMOUNT_PREFS);
        }

        public void BtnVideoAd()
        {
            // Passes false, while BtnReviveWatchedAd passes true for the revive ad.
            AdsManager.Instance.ShowRewardedVideo(false);
        }

        public void OnReviveCall()
        {
            if (OnRevive != null) OnRevive();
        }
        // Shows the score
        public void ScoreUp()
        {
            // Counts only while the camera is less than DeltaInit above the player. For example,
            // with camera y 10, player y 8 and DeltaInit 3, the gap is 2 < 3, so the score rises
            // by one.
            if (gameManager.MainCamera.position.y - gameManager.Player.position.y < gameManager.DeltaInit)
            {
                gameManager.Score++;
                txtCompScore.text = string.Empty + gameManager.Score;
            }
        }
        public void MenuGameOver()
        {
            // The revive screen appears only if this run has not used its revive and a rewarded ad
            // is ready. Otherwise the end menu follows after 1 second.
            if (canRevive && AdsManager.Instance.IsReadyRewardedAd())
            {
                StartCoroutine(menuBehavior.ReviveMenu(1f));
            }
            else 
            {
                StartCoroutine(menuBehavior.WaitAndShowMenuEnd(1f));
            }
        }

        public void BtnCloseMenuRevive()
        {
            // Leaves only the end menu visible before GameOverMenuBehavior shows its contents.
            PanelsActivity(false,false,true,false);
            StopCoroutine("ReviveMenu");
            menuBehavior.ShowMenuEnd();
        }
        public void BtnCloseMenuCharacters()
        {
            PanelsActivity(false,false,true,false);
            
        }

        public void BtnPause()
        {
            // A timeScale of 0 halts time-scaled updates, and the button icon switches to play.
            // Any other Pause value leaves everything unchanged.
            if (gameManager.PauseStatus == GameManager.Pause.Disable)
            {
                Time.timeScale = 0;
                print ("OnPause");
                gameManager.PauseStatus = GameManager.Pause.Enable;
                imagePauseIcon.sprite = iconPlay;
            }
            else if (gameManager.PauseStatus == GameManager.Pause.Enable) 
            {
                print("OnPlay");
                Time.timeScale = 1;
                gameManager.PauseStatus = GameManager.Pause.Disable;
                imagePauseIcon.sprite = iconPause;
            }
        }

        public void BtnSound() 
        {
            // The icon is set opposite to the stored flag before AudioManager.SoundChangeVolume
            // runs.
            if (PlayerPrefsX.GetBool(gameManager.IS_SOUND_ON__PREFS)) 
            {
                imgSound.sprite = iconSoundOff;
            }
            else 
            {
                imgSound.sprite = iconSoundOn;    
            }
            AudioManager.Instance.SoundChangeVolume();
        }

        public void BtnCharacter()
        {
            // Shows only the character screen and refreshes each character button's state and
            // colour.
            PanelsActivity(false, false, false, true);
            txtCompCharacterName.text = PlayerPrefs.GetString(gameManager.CHARACTER_SELECT_PREFS);
            for (int i = 0; i < characterSripts.Count; i++ )
            {
                characterSripts[i].CheckForBtnActive();
                characterSripts[i].CheckForBtnImgColor();
            }

        }

        public void BtnNewCharacter()
        {
            menuBehavior.NewCharacterSelected();
        }

        public void TextTapToContinueHide()
        {
            textTapToPlay.SetActive(false);
            tutorial.SetActive(false);
            // The first tap stores the tutorial as done. The flag is written only once.
            if (!PlayerPrefsX.GetBool(gameManager.IS_TUTORIAL_DONE_PREFS))
            {
                PlayerPrefsX.SetBool(gameManager.IS_TUTORIAL_DONE_PREFS, true);
            }
        }

        public void BtnReviveWatchedAd()
        {
            // Start runs first, then canRevive is cleared so a later game over in this run skips
            // the revive offer.
            Start();
            canRevive = false;
            AdsManager.Instance.ShowRewardedVideo(true);
        }

        public void AfterVideoAd_MenuEnd(bool isReviveMenu)
        {
            // true raises OnRevive. false grants coins: the video button is hidden until the next
            // Start, and AddedScore is added to the saved total. For example, 50 stored + 20 gives
            // 70 and the text "+20".
            if (isReviveMenu)
            {
                OnReviveCall();
            }
            else if (!isReviveMenu)
            {
                panelReward.SetActive(true);
                btnVideoReward.SetActive(false);
                PlayerPrefs.SetInt(gameManager.COINS_AMOUNT_PREFS, PlayerPrefs.GetInt(gameManager.COINS_AMOUNT_PREFS) + AddedScore);
                txtCompRewardCoins.text = "+" + AddedScore;
                CoinsShow();
            }
            
        }

        /// <summary>
        /// Each of the four menu roots is set independently from its own flag.
        /// </summary>
        public void PanelsActivity(bool isMenuGamePlayOn, bool isMenuReviveOn, bool isMenuEndOn, bool isMenuCharactersOn)
        {
            menuInGamePlay.SetActive(isMenuGamePlayOn);
            menuRevive.SetActive(isMenuReviveOn);
            menuEnd.SetActive(isMenuEndOn);
            menuCharacters.SetActive(isMenuCharactersOn);
        }



    }
}
