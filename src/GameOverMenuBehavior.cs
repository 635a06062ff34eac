/*
 * Drives the revive countdown and the end-of-game screen. The constructor takes the MenuManager
 * and GameManager singletons and finds the needed Text, Image and RectTransform components by
 * child name under the revive and end menus, so those names must match the scene. ReviveMenu and
 * WaitAndShowMenuEnd are coroutines that a MonoBehaviour must start. Both lead to ShowMenuEnd,
 * which saves the high score, shows ads and finds the cheapest locked character. It then unlocks
 * that character, shows progress toward it, or offers a rewarded-video coin bonus.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


namespace JumpUp
{
    public class GameOverMenuBehavior
    {


        MenuManager menuManager;
        GameManager gameManager;


        GameObject panelReward;
        GameObject panelCoinsToNextChar;
        GameObject panelNewCharacter;
        string strNextCharacter;

        Text txtCompScoreEnd;
        Text txtCompHighScoreEnd;
        Text txtCompCountRevive;
        Text txtCompRewardCoins;
        Text txtCompRewardCoinsInBtn;
        Text txtCompCoinsToNext;
        Text txtCompNew;

        Image imgNextCharacter;
        Image imgBtnNewCharacter;
        Image imgNewCharacterGet;

        RectTransform rectTrNextCharacter;
        RectTransform rectTrNewCharacterGet;

        /// <summary>
        /// Counts the end screens shown by this instance; the count is passed to the interstitial
        /// ad call on each one.
        /// </summary>
        int gamesCount;
        Color initialBtnColor;
        /// <summary>
        /// Controls how rarely the video reward is offered when the next character is not yet
        /// affordable; see the roll in ShowMenuEnd.
        /// </summary>
        int interstitialRatio = 3;

        public GameOverMenuBehavior()
        {
            menuManager = PersistentSingleton<MenuManager>.Instance;
            gameManager = PersistentSingleton<GameManager>.Instance;

            txtCompHighScoreEnd = menuManager.highScoreEnd.GetComponent<Text>();
            txtCompScoreEnd = menuManager.scoreEnd.GetComponent<Text>();
            // The reward amount label is the first child of the video button.
            txtCompRewardCoinsInBtn = menuManager.btnVideoReward.transform.GetChild(0).GetComponent<Text>();
            menuManager.btnVideoReward.SetActive(true);

            // Children are matched by name. If no child matches, the field stays null and later
            // uses of it throw.
            foreach (Transform dObj in menuManager.menuRevive.transform)
            {
                if (dObj.name == "TextCountRevive")
                {
                    txtCompCountRevive = dObj.GetComponent<Text>();
                }
            }

            foreach (Transform dObj in menuManager.menuEnd.transform)
            {
                if (dObj.name == "PanelReward")
                {
                    panelReward = dObj.gameObject;
                }
                else if (dObj.name == "PanelNewCharacter")
                {
                    panelNewCharacter = dObj.gameObject;

                    foreach (Transform child in panelNewCharacter.transform)
                    {
                        if (child.name == "TextNew")
                        {
                            txtCompNew = child.GetComponent<Text>();
                        }
                        else if (child.name == "BntNewCharacter")
                        {
                            imgBtnNewCharacter = child.GetComponent<Image>();
                            // The button's starting color is saved so that ShowNewCharacter can
                            // restore it after NewCharacterSelected has tinted it.
                            initialBtnColor = imgBtnNewCharacter.color;
                            imgNewCharacterGet = imgBtnNewCharacter.transform.GetChild(0).GetComponent<Image>();
                            rectTrNewCharacterGet = imgNewCharacterGet.GetComponent<RectTransform>();
                        }
                    }
                }
                else if (dObj.name == "PanelCoinsToNextChar")
                {
                    panelCoinsToNextChar = dObj.gameObject;

                    foreach (Transform child in panelCoinsToNextChar.transform)
                    {
                        if (child.name == "TextCoinsToNext")
                        {
                            txtCompCoinsToNext = child.GetComponent<Text>();
                        }
                        else if (child.name == "NextCharacter")
                        {
                            imgNextCharacter = child.GetComponent<Image>();
                            rectTrNextCharacter = child.GetComponent<RectTransform>();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After waitTime, the revive panel shows a 3-2-1-0 countdown, one step per second. If the
        /// revive panel is still active when the count ends, the end menu replaces it. If the panel
        /// was hidden earlier, nothing more happens.
        /// </summary>
        public IEnumerator ReviveMenu(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            menuManager.btnPause.SetActive(false);
            menuManager.PanelsActivity(false, true, false, false);

            txtCompCountRevive.text = "3";
            yield return new WaitForSeconds(1f);
            txtCompCountRevive.text = "2";
            yield return new WaitForSeconds(1f);
            txtCompCountRevive.text = "1";
            yield return new WaitForSeconds(1f);
            txtCompCountRevive.text = "0";
            yield return new WaitForSeconds(1f);

            if (menuManager.menuRevive.activeInHierarchy)
            {
                ShowMenuEnd();
            }
        }

        public IEnumerator WaitAndShowMenuEnd(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            ShowMenuEnd();
        }


        public void ShowMenuEnd()
        {
            // Each call counts as one finished game for the interstitial ad decision.
            gamesCount++;


            menuManager.PanelsActivity(false, false, true, false);

            // All three optional panels start hidden. The branches below turn on at most one of
            // them.
            menuManager.panelReward.SetActive(false);
            panelNewCharacter.SetActive(false);
            panelCoinsToNextChar.SetActive(false);

            // The saved best is replaced only by a strictly higher score, so the high-score text
            // below always shows the current best.
            if (gameManager.Score > PlayerPrefs.GetInt(gameManager.HIGH_SCORE_PREFS))
            {
                PlayerPrefs.SetInt(gameManager.HIGH_SCORE_PREFS, gameManager.Score);
            }

            txtCompScoreEnd.text = string.Empty + gameManager.Score;
            txtCompHighScoreEnd.text = string.Empty + PlayerPrefs.GetInt(gameManager.HIGH_SCORE_PREFS);

            PersistentSingleton<AdsManager>.Instance.BannerShow();
            PersistentSingleton<AdsManager>.Instance.ShowInterstitial(gamesCount);

            menuManager.CoinsShow();

            // Cleared first because NextCharacterFind writes it only when a locked character
            // exists. Empty means every character with a limit is unlocked, so only the video
            // reward can be offered.
            strNextCharacter = string.Empty;

            NextCharacterFind();

            if (string.IsNullOrEmpty(strNextCharacter))
            {
                if (PersistentSingleton<AdsManager>.Instance.IsReadyRewardedAd())
                {
                    ShowBtnVideReward();
                }
                else
                {
                    menuManager.btnVideoReward.SetActive(false);
                }
            }
            else
            {
                //Check for new
                bool isGetNew = ShowNewCharacter();

                if (!isGetNew)
                {
                    //не получили нового, показ на выбор 


                    if (PersistentSingleton<AdsManager>.Instance.IsReadyRewardedAd())
                    {
                        // Integer Random.Range excludes its upper bound, so with interstitialRatio
                        // 3 this picks 0 to 3. The video button appears in 1 of 4 cases; the other
                        // 3 show coin progress.
                        int chance = Random.Range(0, interstitialRatio + 1);
                        if (chance == 1)
                        {
                            ShowBtnVideReward();
                        }
                        else
                        {
                            ShowCoinsToNextCharacter();
                        }
                    }
                    else
                    {
                        ShowCoinsToNextCharacter();
                    }
                }
            }
        }

        /// <summary>
        /// Scans every character that has a coin limit and keeps the locked one (saved flag false)
        /// with the smallest limit. The strict comparison keeps the first of equal limits. For
        /// example, limits 70, 140 and 210 with the 70 one unlocked give the 140 one.
        /// </summary>
        void NextCharacterFind()
        {
            int min = int.MaxValue;

            foreach (string key in gameManager.coinLimitForCharacters.Keys)
            {
                if (min > gameManager.coinLimitForCharacters[key] && !PlayerPrefsX.GetBool(key))
                {
                    strNextCharacter = key;
                    min = gameManager.coinLimitForCharacters[key];
                }
            }
            Debug.Log("<color=red>Next character-> :</color> " + strNextCharacter);
        }


        /// <summary>
        /// Unlocks the next character once the saved coin total reaches its limit. Coins are
        /// compared, not spent: with 150 coins and a next limit of 140, the unlock happens and true
        /// is returned. Setting the character's key to true saves the unlock, so NextCharacterFind
        /// skips that character next time.
        /// </summary>
        bool ShowNewCharacter()
        {

            if (PlayerPrefs.GetInt(gameManager.COINS_AMOUNT_PREFS) >= gameManager.coinLimitForCharacters[strNextCharacter] && !PlayerPrefsX.GetBool(strNextCharacter))
            {
                panelNewCharacter.SetActive(true);

                menuManager.btnVideoReward.SetActive(false);

                foreach (Sprite spr in gameManager.CharactersInColor)
                {
                    // Matching is by substring, so every sprite whose name contains the key is
                    // applied in turn and the last one wins.
                    if (spr.name.Contains(strNextCharacter))
                    {
                        txtCompNew.text = "NEW!";
                        imgNewCharacterGet.sprite = spr;
                        // The image is sized from the sprite's bounds times 100 and then scaled
                        // down to a quarter.
                        rectTrNewCharacterGet.sizeDelta = new Vector2(spr.bounds.size.x * 100f, spr.bounds.size.y * 100f);
                        float localScale = 0.25f;
                        rectTrNewCharacterGet.localScale = new Vector2(localScale, localScale);
                        imgBtnNewCharacter.color = initialBtnColor;
                    }
                }

                menuManager.btnVideoReward.SetActive(false);
                panelCoinsToNextChar.SetActive(false);
                PersistentSingleton<AudioManager>.Instance.PlayGetNewCharacter();

                PlayerPrefsX.SetBool(strNextCharacter, true);

                return true;
            }
            return false;
        }

        void ShowCoinsToNextCharacter()
        {
            menuManager.btnVideoReward.SetActive(false);
            panelCoinsToNextChar.SetActive(true);

            foreach (Sprite spr in gameManager.CharactersWhite)
            {
                if (spr.name.Contains(strNextCharacter))
                {
                    imgNextCharacter.sprite = spr;
                    rectTrNextCharacter.sizeDelta = new Vector2(spr.bounds.size.x * 100f, spr.bounds.size.y * 100f);
                }
            }

            // Shows saved coins over the target, for example 95/140.
            txtCompCoinsToNext.text = PlayerPrefs.GetInt(gameManager.COINS_AMOUNT_PREFS) + "/" + gameManager.coinLimitForCharacters[strNextCharacter];
        }



        void ShowBtnVideReward()
        {
            Debug.Log("<color=green>Video Ad is loaded :</color> ");
            menuManager.btnVideoReward.SetActive(true);
            // Picks a random entry from coinsRewardVideoAd. Integer Random.Range excludes its
            // upper bound, so every index can come up. The list needs at least one entry.
            menuManager.AddedScore = menuManager.coinsRewardVideoAd[Random.Range(0, menuManager.coinsRewardVideoAd.Count)];
            txtCompRewardCoinsInBtn.text = "+" + menuManager.AddedScore;
        }

        /// <summary>
        /// Works on strNextCharacter from the latest ShowMenuEnd. It saves that name as the
        /// selected character and tints the button to mark the choice.
        /// </summary>
        public void NewCharacterSelected()
        {
            imgBtnNewCharacter.color = menuManager.selectedColor;
            txtCompNew.text = strNextCharacter;

            PlayerPrefs.SetString(gameManager.CHARACTER_SELECT_PREFS, strNextCharacter);
        }
    }
}
