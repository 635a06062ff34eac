/*
 * Runs the game's sound. It finds the AudioSource components on the player and the main camera and
 * applies a saved on/off sound flag to both as volume 1 or 0. It plays one-shot clips for jumps,
 * coins, game over and character unlocks, each at its own inspector volume. PlayMoveObj fades
 * another object's source by its height difference from the player. Everything is reached through
 * the GameManager singleton, whose Player and MainCamera must already be set when Awake runs.
 */
using UnityEngine;


namespace JumpUp
{
    public class AudioManager : PersistentSingleton<AudioManager>
    {
        /// <summary>
        /// Both sources are cached before SoundCtrlVolume runs, because that method writes to them.
        /// The lookups need GameManager's Player and MainCamera to be assigned already.
        /// </summary>
        public override void Awake()
        {
            gameManager = PersistentSingleton<GameManager>.Instance;


            playerAudio = gameManager.Player.GetComponent<AudioSource>();
            mainCameraAudio = gameManager.MainCamera.GetComponent<AudioSource>();

            SoundCtrlVolume();
        }


        public AudioClip soundJump;
        public AudioClip soundGameOver;
        public AudioClip soundCoin;
        public AudioClip soundSuccess;

        GameManager gameManager;
        [HideInInspector]
        public AudioSource playerAudio;
        AudioSource mainCameraAudio;


        [Range(0f, 1f)]
        public float volumeJump;
        [Range(0f, 1f)]
        public float volumeGameOver;
        [Range(0f, 1f)]
        public float volumeCoin;
        [Range(0f, 1f)]
        public float volumeSuccess;

        /// <summary>
        /// Reapplies the saved flag without changing it. True gives volume 1 on both sources;
        /// otherwise false is written back and both are muted.
        /// </summary>
        public void SoundCtrlVolume()
        {
            if (PlayerPrefsX.GetBool(PersistentSingleton<GameManager>.Instance.IS_SOUND_ON__PREFS))
            {
                PlayerPrefsX.SetBool(gameManager.IS_SOUND_ON__PREFS, true);
                playerAudio.volume = 1f;
                mainCameraAudio.volume = 1f;
            }
            else
            {
                PlayerPrefsX.SetBool(gameManager.IS_SOUND_ON__PREFS, false);
                playerAudio.volume = 0f;
                mainCameraAudio.volume = 0f;
            }
        }

        /// <summary>
        /// Inverts the saved flag and applies the new state, so each call alternates between muted
        /// and full volume.
        /// </summary>
        public void SoundChangeVolume()
        {
            if (PlayerPrefsX.GetBool(gameManager.IS_SOUND_ON__PREFS))
            {
                PlayerPrefsX.SetBool(gameManager.IS_SOUND_ON__PREFS, false);
                playerAudio.volume = 0f;
                mainCameraAudio.volume = 0f;
            }
            else
            {
                PlayerPrefsX.SetBool(gameManager.IS_SOUND_ON__PREFS, true);
                playerAudio.volume = 1f;
                mainCameraAudio.volume = 1f;
            }
        }


        /// <summary>
        /// Volume falls linearly with vertical distance to the player across 4.5 units. An object
        /// 1.8 units away gets 1 - 1.8/4.5 = 0.6, and one level with the player gets 1. The two
        /// later checks run after the fade and set volume to 0 on game over or pause.
        /// </summary>
        public void PlayMoveObj(AudioSource objAudio, Transform movingObject)
        {
            if (gameManager.PauseStatus == GameManager.Pause.Disable && !gameManager.IsGameOver)
            {
                float diffJump = Mathf.Abs(gameManager.Player.position.y - movingObject.position.y);

                if (gameManager.Player.position.y - movingObject.position.y > 4.5f)
                {
                    objAudio.volume = 0f;
                }

                float localVolume = diffJump / 4.5f;
                if (objAudio.enabled)
                    objAudio.volume = 1f - localVolume;
            }

            if (gameManager.IsGameOver)
            {
                objAudio.volume = 0f;
            }

            if (gameManager.PauseStatus == GameManager.Pause.Enable)
            {
                objAudio.volume = 0f;
            }
        }

        public void PlayGetNewCharacter()
        {
            mainCameraAudio.PlayOneShot(soundSuccess, volumeSuccess);
        }

        public void PlayJump()
        {
            playerAudio.PlayOneShot(soundJump, volumeJump);
        }

        public void PlayGameOver()
        {
            mainCameraAudio.PlayOneShot(soundGameOver, volumeGameOver);
        }


        public void PlayGoinCollide()
        {
            mainCameraAudio.PlayOneShot(soundCoin, volumeCoin);
        }
    }
}
