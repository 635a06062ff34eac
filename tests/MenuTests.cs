/*
 * Checks how runs end and what the menus do by driving GameRun with wait, click, left and right
 * commands, then reading the last printed screen, the captured log, PlayerPrefs and components.
 * Runs end by HitEnemy, by falling, or through EndMenu, which leaves no rewarded ad ready and
 * waits a second for the end menu. Saved values go in through the GameRun callback after
 * PlayerPrefs is cleared. Count checks that a sound, ad or banner line appears a set number of
 * times.
 */
using System.Linq;
using System.Text.RegularExpressions;
using JumpUp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Regex.Escape makes the line match literally, so a '.' or '(' in it does not act as a
        /// pattern. Matches do not overlap.
        /// </summary>
        static int Count(string log, string line)
        {
            return Regex.Matches(log, Regex.Escape(line)).Count;
        }

        [Fact]
        public void EnemyEndsRunOnceIntoReviveCountdownThenEndMenu()
        {
            using (GameRun game = new GameRun())
            {
                // The second hit lands after the run has ended and must not play GameOver again.
                GameRun.HitEnemy();
                GameRun.HitEnemy();
                Assert.Equal(1, Count(game.Log, "Sound GameOver"));
                // The countdown shows 3 one second after the hit, then 2, 1 and 0 a second apart.
                // One second after 0, the end menu replaces it.
                game.Do("wait 1");
                Assert.Equal("3", game.Screen["TextCountRevive"]);
                foreach (string count in new[] { "2", "1", "0" })
                {
                    game.Do("wait 1");
                    Assert.Equal(count, game.Screen["TextCountRevive"]);
                }
                game.Do("wait 1");
                Assert.False(game.Screen.ContainsKey("TextCountRevive"));
                Assert.True(game.Screen.ContainsKey("TextScoreEnd"));
            }
        }

        [Fact]
        public void FallingEndsRunAndWithoutAdEndMenuComesAfterASecond()
        {
            using (GameRun game = new GameRun())
            {
                AdColony.Configure("1.1", null);
                // Brackets the fall: the run is still on 0.9 s after moving right and over at 1.0
                // s.
                game.Do("right", "wait 0.9");
                Assert.False(GameRun.Manager.IsGameOver);
                game.Do("wait 0.1");
                Assert.True(GameRun.Manager.IsGameOver);
                Assert.Contains("Sound GameOver", game.Log);
                // Applies the same bracket to the end menu, 0.9 to 1.0 s after game over, with no
                // revive countdown in between.
                game.Do("wait 0.9");
                Assert.False(game.Screen.ContainsKey("TextScoreEnd"));
                game.Do("wait 0.1");
                Assert.True(game.Screen.ContainsKey("TextScoreEnd"));
                Assert.False(game.Screen.ContainsKey("TextCountRevive"));
            }
        }

        [Fact]
        public void EndMenuShowsScoreAndKeepsHighScore()
        {
            using (GameRun game = new GameRun(() => PlayerPrefs.SetInt("HighSore", 9)))
            {
                // The saved high score of 9 is beaten by 12, so 12 is shown twice. The next run's
                // 5 leaves the high score at 12, which is also saved under HighSore.
                GameRun.Manager.Score = 12;
                game.EndMenu();
                Assert.Equal("12", game.Screen["TextScoreEnd"]);
                Assert.Equal("12", game.Screen["TextHighScoreEnd"]);
                game.Do("click BtnPlay");
                GameRun.Manager.Score = 5;
                game.EndMenu();
                Assert.Equal("5", game.Screen["TextScoreEnd"]);
                Assert.Equal("12", game.Screen["TextHighScoreEnd"]);
                Assert.Equal(12, PlayerPrefs.GetInt("HighSore"));
            }
        }

        [Fact]
        public void EndMenuShowsCoinsTowardLowestLockedCharacter()
        {
            using (GameRun game = new GameRun(() => { PlayerPrefs.SetInt("CoinsAmount", 100); PlayerPrefsX.SetBool("Panda", true); }))
            {
                game.EndMenu();
                // With Panda owned, the lowest locked character is Fox at 140, so 100 coins show
                // as 100/140 and unlock nothing.
                Assert.Equal("100/140", game.Screen["TextCoinsToNext"]);
                Assert.Equal("[FoxWhite]", game.Screen["NextCharacter"]);
                Assert.False(game.Screen.ContainsKey("TextNew"));
            }
        }

        [Fact]
        public void EnoughCoinsUnlockNewCharacter()
        {
            using (GameRun game = new GameRun(() => PlayerPrefs.SetInt("CoinsAmount", 70)))
            {
                // 70 coins exactly meet Panda's price of 70, so an equal amount counts as enough.
                game.EndMenu();
                Assert.Equal("NEW!", game.Screen["TextNew"]);
                Assert.Equal("[PandaColor]", game.Screen["NewCharacterGet"]);
                Assert.True(PlayerPrefsX.GetBool("Panda"));
                Assert.Contains("Sound Success", game.Log);

                // This button selects the new character. After BtnPlay, the player's sprite and
                // tail material follow that selection.
                game.Do("click BntNewCharacter");
                Assert.Equal("Panda", game.Screen["TextNew"]);
                Assert.Equal("Panda", PlayerPrefs.GetString("CharacterSelect"));

                game.Do("click BtnPlay");
                Assert.Equal("PandaGame", GameRun.Player.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal("Panda", GameRun.In(GameRun.Player, "Tail").GetComponent<ParticleSystemRenderer>().material.name);
            }
        }

        [Fact]
        public void InterstitialComesWithEveryThirdEndMenu()
        {
            using (GameRun game = new GameRun())
            {
                // The log is never cleared, so the counts are cumulative: no interstitial after
                // the first two end menus, then one after the third.
                for (int end = 1; end <= 3; end++)
                {
                    game.EndMenu();
                    Assert.Equal(end == 3 ? 1 : 0, Count(game.Log, "AdColony: video ad shown in zone interstitial-android"));
                    game.Do("click BtnPlay");
                }
            }
        }

        [Fact]
        public void ReviveDropsBlocksBelowAndOffersNoSecondRevive()
        {
            using (GameRun game = new GameRun())
            {
                game.Do("right");
                GameRun.Manager.Score = 1;
                // The trigger adds a second block at 12 above the starting one at 6. HitEnemy then
                // strikes the one at 6 as the lowest.
                GameRun.Touch(GameRun.Find("LineObstaclesCollide").transform.position);
                GameRun.HitEnemy();
                game.Do("wait 1", "click BtnReviveWatchedAd");
                // Reviving drops the block the player died on, leaving the one at 12. The camera
                // sits 3 below it at 9, and the player another 3 lower at 6.
                Assert.Equal(12f, GameRun.ActiveBlocks.Single().position.y);
                Assert.Equal(9f, GameRun.Camera.position.y);
                Assert.Equal(new Vector3(0, 6, 0), GameRun.Player.position);
                Assert.Equal("0", game.Screen["TextScore"]);
                Assert.False(game.Screen.ContainsKey("TextCountRevive"));

                // There is no second revive. Five quiet seconds bring no end menu, but after a
                // fall the end menu appears within two seconds, whereas a revive countdown alone
                // takes five, as the first test shows.
                game.Do("wait 5");
                Assert.False(game.Screen.ContainsKey("TextScoreEnd"));
                game.Do("right", "wait 2");
                Assert.True(game.Screen.ContainsKey("TextScoreEnd"));
            }
            using (GameRun game = new GameRun())
            {
                game.Do("right");
                GameRun.HitEnemy();
                float died = GameRun.Player.position.y;
                game.Do("wait 1", "click BtnReviveWatchedAd");
                // Without the extra block, the revived block sits 3 above the camera. The camera
                // ends no lower than where the player died and at most 6 above it.
                Assert.Equal(GameRun.Camera.position.y + 3, GameRun.ActiveBlocks.Single().position.y);
                Assert.InRange(GameRun.Camera.position.y - died, 0, 6);
            }
        }

        [Fact]
        public void CloseReviveShowsEndMenuOnce()
        {
            using (GameRun game = new GameRun())
            {
                GameRun.HitEnemy();
                // Four more seconds leave the end menu up with a single Banner due line in the
                // log.
                game.Do("wait 1", "click BtnCloseMenuRevive");
                Assert.True(game.Screen.ContainsKey("TextScoreEnd"));
                game.Do("wait 4");
                Assert.Equal(1, Count(game.Log, "Banner due"));
                Assert.True(game.Screen.ContainsKey("TextScoreEnd"));
            }
        }

        [Fact]
        public void RewardVideoAddsCoinsItShows()
        {
            using (GameRun game = new GameRun(() => { PlayerPrefs.SetInt("CoinsAmount", 5); PlayerPrefsX.SetBool("Panda", true); PlayerPrefsX.SetBool("Fox", true); PlayerPrefsX.SetBool("Owl", true); }))
            {
                GameRun.HitEnemy();
                game.Do("wait 1", "click BtnCloseMenuRevive");
                // The offer is +10, +20 or +30. After the video, the same text shows as earned and
                // the end total is 5 plus that amount, so +20 gives 25.
                string reward = game.Screen["TextRewardCoinsInBtn"];
                Assert.Contains(reward, new[] { "+10", "+20", "+30" });
                game.Do("click BtnVideoReward");
                Assert.Equal(reward, game.Screen["TextRewardCoins"]);
                Assert.Equal((5 + int.Parse(reward)).ToString(), game.Screen["TextCoinsEnd"]);
                Assert.False(game.Screen.ContainsKey("TextRewardCoinsInBtn"));
            }
        }

        [Fact]
        public void RestartPutsLevelBackAndPlayerWaits()
        {
            using (GameRun game = new GameRun())
            {
                // Touching both lines first moves a cloud, the lines and the blocks away from
                // their start, so the checks below show that a restart puts them back.
                game.Do("right");
                GameRun.Manager.Score = 3;
                GameRun.Touch(GameRun.Find("LineCloudCollide").transform.position);
                GameRun.Touch(GameRun.Find("LineObstaclesCollide").transform.position);
                GameRun.HitEnemy();
                game.Do("wait 1", "click BtnCloseMenuRevive", "click BtnPlay");
                Assert.Equal("0", game.Screen["TextScore"]);
                // The level starts again from where the camera is.
                float camera = GameRun.Camera.position.y;
                Assert.Equal(camera + 6, GameRun.ActiveBlocks.Single().position.y);
                Assert.Equal(new Vector3(-2.4f, -4, 0), GameRun.Find("Cloud1").transform.localPosition);
                Assert.Equal(camera + 2, GameRun.Find("LineCloudCollide").transform.position.y);
                Assert.Equal(camera + 3, GameRun.Find("LineObstaclesCollide").transform.position.y);
                // The player waits 3 below the camera. It must still be in place after two seconds
                // and move up on input once three seconds have passed.
                Vector3 waiting = GameRun.Player.position;
                Assert.Equal(camera - 3, waiting.y);
                game.Do("wait 2");
                Assert.Equal(waiting, GameRun.Player.position);
                game.Do("wait 1", "right", "wait 0.1");
                Assert.True(GameRun.Player.position.y > waiting.y);
            }
        }

        [Fact]
        public void PauseStopsPlayerEnemiesAndCountdown()
        {
            using (GameRun game = new GameRun())
            {
                Transform enemy = GameRun.In(GameRun.Place("BlockLight1", 4), "EnemyX");
                // While paused, a left press and a second of time change nothing, and the pause
                // button shows IconPlay.
                game.Do("right", "click BtnPause");
                Assert.Equal("[IconPlay]", game.Screen["IconPause"]);
                Vector3 player = GameRun.Player.position;
                Vector3 moving = enemy.position;
                game.Do("left", "wait 1");
                Assert.Equal(player, GameRun.Player.position);
                Assert.Equal(moving, enemy.position);
                game.Do("click BtnPause", "wait 0.1");
                Assert.Equal("[IconPause]", game.Screen["IconPause"]);
                Assert.NotEqual(moving, enemy.position);

                // ActiveBlocks[0] is now BlockLight1 at 4, below the starting block at 6, so the
                // hit is on its EnemyX. Pausing then holds the countdown back: three paused
                // seconds show none, and one unpaused second brings up 3.
                GameRun.HitEnemy();
                game.Do("click BtnPause", "wait 3");
                Assert.False(game.Screen.ContainsKey("TextCountRevive"));
                game.Do("click BtnPause", "wait 1");
                Assert.Equal("3", game.Screen["TextCountRevive"]);
            }
        }

        [Fact]
        public void SoundButtonFlipsSettingIconAndVolumes()
        {
            using (GameRun game = new GameRun())
            {
                game.EndMenu();
                // With cleared prefs, sound starts on. The first click saves IsSoundOn as false
                // and zeroes the player's and camera's volumes; the second click turns sound back
                // on and restores the camera's volume to 1.
                game.Do("click BtnSound");
                Assert.Equal("[IconSoundOff]", game.Screen["BtnSound"]);
                Assert.False(PlayerPrefsX.GetBool("IsSoundOn"));
                Assert.Equal(0f, GameRun.Player.GetComponent<AudioSource>().volume);
                Assert.Equal(0f, GameRun.Camera.GetComponent<AudioSource>().volume);
                game.Do("click BtnSound");
                Assert.Equal("[IconSoundOn]", game.Screen["BtnSound"]);
                Assert.True(PlayerPrefsX.GetBool("IsSoundOn"));
                Assert.Equal(1f, GameRun.Camera.GetComponent<AudioSource>().volume);
            }
        }

        [Fact]
        public void MovingObstacleSoundFadesWithHeight()
        {
            using (GameRun game = new GameRun())
            {
                Transform enemy = GameRun.In(GameRun.Place("BlockLight1", 0), "EnemyX");
                // At height 0 the expected volume is 1 − 4 / 4.5 ≈ 0.111, to three decimals.
                Assert.Equal(1 - 4 / 4.5f, enemy.GetComponent<AudioSource>().volume, 3);
                // Place finds the same pooled BlockLight1 by name, so enemy is still its EnemyX,
                // now 4 units higher. The volume must stop at 0 rather than go negative.
                GameRun.Place("BlockLight1", 4);
                Assert.Equal(0f, enemy.GetComponent<AudioSource>().volume);
            }
        }

        [Fact]
        public void CharacterMenuLocksByPriceAndSelectsOne()
        {
            using (GameRun game = new GameRun(() => PlayerPrefs.SetInt("CoinsAmount", 100)))
            {
                game.EndMenu();
                game.Do("click BtnCharacter");
                // 100 coins reach Panda's price of 70 but not Fox's 140 or Owl's 210, so only
                // Panda shows its colour image. With no selection saved, the name shown is Monkey.
                Assert.Equal("Monkey", game.Screen["TextCharacterName"]);
                Assert.Equal("[PandaColor]", game.Screen["Panda"]);
                Assert.Equal("[FoxWhite]", game.Screen["Fox"]);
                Assert.Equal("[OwlWhite]", game.Screen["Owl"]);
                Assert.Equal(new[] { 70, 140, 210 }, new[] { "Panda", "Fox", "Owl" }.Select(n => GameRun.Manager.coinLimitForCharacters[n]));

                // Clicking the locked Fox prints a notice. Clicking Panda selects and saves it,
                // gives its button the selectedColor and sets Monkey's button back to white.
                game.Do("click BtnFox");
                Assert.Contains("BtnFox is locked", game.Output);
                game.Do("click BtnPanda");
                Assert.Equal("Panda", game.Screen["TextCharacterName"]);
                Assert.Equal("Panda", PlayerPrefs.GetString("CharacterSelect"));
                Color selected = GameRun.Manager.GetComponent<MenuManager>().selectedColor;
                Assert.Equal(selected, GameRun.Find("BtnPanda").GetComponent<Image>().color);
                Assert.Equal(Color.white, GameRun.Find("BtnMonkey").GetComponent<Image>().color);

                // Closing the character menu returns to the end menu.
                game.Do("click BtnCloseMenuCharacters");
                Assert.False(game.Screen.ContainsKey("TextCharacterName"));
                Assert.True(game.Screen.ContainsKey("TextScoreEnd"));
            }
        }
    }
}
