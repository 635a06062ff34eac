/*
 * Runs the game through GameRun and checks first-start defaults, saved sound, jumps from keys and
 * touches, camera follow, rejected text commands and data kept between runs. A run can take a
 * setup action that writes PlayerPrefs. Each run sits in a using block so it is disposed before
 * the next starts. Input goes through text commands passed to Do, or through direct key presses
 * followed by Engine.Frame. Player, Camera, Find and Touch are static on GameRun, so they always
 * refer to the current run.
 */
using System.IO;
using System.Linq;
using JumpUp;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayTests
    {
        [Fact]
        public void FirstStartShowsTutorialAndSavesDefaults()
        {
            using (GameRun game = new GameRun())
            {
                Assert.Equal("0", game.Screen["TextScore"]);
                Assert.Equal("0", game.Screen["TextCoins"]);
                Assert.True(game.Screen.ContainsKey("Tutorial"));
                Assert.False(game.Screen.ContainsKey("TextTapToPlay"));
                Assert.Equal("MonkeyGame", GameRun.Player.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal("IconSoundOn", GameRun.Find("BtnSound").GetComponent<UnityEngine.UI.Image>().sprite.name);
                // The first start is expected to write SessionCount 1 and IsSoundOn true.
                Assert.Equal(1, PlayerPrefs.GetInt("SessionCount"));
                Assert.True(PlayerPrefsX.GetBool("IsSoundOn"));
            }
            // The setup marks the tutorial done, so the screen should show TextTapToPlay in place
            // of Tutorial.
            using (GameRun game = new GameRun(() => PlayerPrefsX.SetBool("isTutorialDone", true)))
            {
                Assert.True(game.Screen.ContainsKey("TextTapToPlay"));
                Assert.False(game.Screen.ContainsKey("Tutorial"));
            }
        }

        [Fact]
        public void LaterStartKeepsSoundOff()
        {
            // With sound saved off, the player's AudioSource should start at volume 0, and
            // SessionCount is expected to stay at 1.
            using (GameRun game = new GameRun(() => { PlayerPrefs.SetInt("SessionCount", 1); PlayerPrefsX.SetBool("IsSoundOn", false); }))
            {
                Assert.False(PlayerPrefsX.GetBool("IsSoundOn"));
                Assert.Equal(0f, GameRun.Player.GetComponent<AudioSource>().volume);
                Assert.Equal(1, PlayerPrefs.GetInt("SessionCount"));
            }
        }

        [Fact]
        public void KeysJumpWithSoundAndPoint()
        {
            using (GameRun game = new GameRun())
            {
                game.Do("right", "wait 0.2");
                Assert.True(GameRun.Player.position.x > 0 && GameRun.Player.position.y > -3);
                // The first tap leaves from the start line, where no point counts.
                Assert.Equal("0", game.Screen["TextScore"]);
                Assert.Contains("Sound Jump at volume 0.5", game.Log);
                Assert.False(game.Screen.ContainsKey("Tutorial"));
                Assert.True(PlayerPrefsX.GetBool("isTutorialDone"));

                // The second tap starts away from the start line, so it earns the first point.
                float x = GameRun.Player.position.x;
                game.Do("left", "wait 0.1");
                Assert.True(GameRun.Player.position.x < x);
                Assert.Equal("1", game.Screen["TextScore"]);

                x = GameRun.Player.position.x;
                // Pressing the key directly and stepping one frame checks input without going
                // through Do.
                Input.PressKey(KeyCode.RightArrow);
                Engine.Frame();
                game.Do("wait 0.1");
                Assert.True(GameRun.Player.position.x > x);

                x = GameRun.Player.position.x;
                // D and LeftArrow land in the same frame and the player goes left. That frame is
                // expected to count as one tap: right, left, right, then this frame, which makes
                // 4.
                Input.PressKey(KeyCode.D);
                Input.PressKey(KeyCode.LeftArrow);
                Engine.Frame();
                game.Do("wait 0.1");
                Assert.True(GameRun.Player.position.x < x);
                Assert.Equal(4, GameRun.Player.GetComponent<PlayerManager>().TapCount);
            }
        }

        [Fact]
        public void TouchHalvesJumpAndTopSixthDoesNothing()
        {
            using (GameRun game = new GameRun())
            {
                // Neither tap should move the player off y -3 or count as a tap.
                game.Do("tap 200 1700", "tap 540 800", "wait 0.5");
                Assert.Equal(-3f, GameRun.Player.position.y);
                Assert.Equal(0, GameRun.Player.GetComponent<PlayerManager>().TapCount);

                // A tap at x 200 moves the player left, and the tap at x 900 below moves it right.
                game.Do("tap 200 800", "wait 0.1");
                Assert.True(GameRun.Player.position.x < 0);
                float x = GameRun.Player.position.x;
                game.Do("tap 900 1500", "wait 0.1");
                Assert.True(GameRun.Player.position.x > x);
            }
        }

        [Fact]
        public void CameraFollowsFromSecondTap()
        {
            using (GameRun game = new GameRun())
            {
                // After one tap the camera should still be at y 0. It only rises after the second
                // tap.
                game.Do("right", "wait 0.25");
                Assert.Equal(0f, GameRun.Camera.position.y);
                game.Do("left", "wait 0.25");
                Assert.True(GameRun.Camera.position.y > 0);
            }
        }

        [Fact]
        public void CameraKeepsUpWithFastTaps()
        {
            using (GameRun game = new GameRun())
            {
                // Over 30 fast taps, the player may never get more than 3 units above the camera.
                for (int i = 0; i < 30; i++)
                {
                    game.Do("right", "wait 0.1");
                    Assert.True(GameRun.Player.position.y - GameRun.Camera.position.y <= 3);
                }
            }
        }

        [Fact]
        public void WrongCommandsChangeNothing()
        {
            using (GameRun game = new GameRun())
            {
                // A bad command must not advance the frame count. Each one is instead expected to
                // produce an error message in Output.
                int frame = Time.frameCount;
                game.Do("jump", "wait", "wait soon", "tap 10", "left now", "click BtnPlay");
                Assert.Equal(frame, Time.frameCount);
                Assert.Contains("unknown command, or a missing or wrong number: wait soon", game.Output);
                Assert.Contains("no button BtnPlay on the screen", game.Output);
                Assert.True(game.Screen.ContainsKey("Tutorial"));
            }
        }

        [Fact]
        public void SecondRunRemembersSavedData()
        {
            // Both runs point PlayerPrefs at the same temp file, so the second run reads what the
            // first one saved.
            string file = Path.GetTempFileName();
            using (GameRun game = new GameRun(() => PlayerPrefs.FilePath = file))
            {
                // Touching the first coin below the first active block collects one coin, and the
                // next run should show it as "1".
                GameRun.Touch(GameRun.Below(GameRun.ActiveBlocks[0]).First(t => t.name == "Coin").position);
            }
            using (GameRun game = new GameRun(() => PlayerPrefs.FilePath = file))
            {
                Assert.Equal("1", game.Screen["TextCoins"]);
            }
            File.Delete(file);
        }
    }
}
