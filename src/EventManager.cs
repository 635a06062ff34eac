/*
 * Connects the static events raised by PlayerManager and MenuManager to handlers on the cloud,
 * obstacle, menu, audio and player components. It subscribes while enabled and removes the same
 * handlers when disabled. Most components come from this GameObject; only PlayerManager is taken
 * from the GameManager's player transform.
 */
using UnityEngine;

namespace JumpUp
{
    public class EventManager : MonoBehaviour
    {
        CloudsControl cloudsControl;
        ObstaclesControl obControl;
        PlayerManager playerManager;
        MenuManager menuManager;
        AudioManager audioManager;
        GameManager gameManager;

        /// <summary>
        /// Unity runs Awake before OnEnable, so every reference is set before the subscriptions
        /// below use it.
        /// </summary>
        void Awake()
        {
            cloudsControl = GetComponent<CloudsControl>();
            obControl = GetComponent<ObstaclesControl>();
            playerManager = PersistentSingleton<GameManager>.Instance.Player.GetComponent<PlayerManager>();
            menuManager = GetComponent<MenuManager>();
            audioManager = GetComponent<AudioManager>();

            gameManager = GetComponent<GameManager>();
        }


        /// <summary>
        /// Handlers on one event run in the order they were added. So the cloud order changes
        /// before the clouds move, and a block is added before the obstacle line moves. On restart,
        /// obstacles reset before the player and the clouds.
        /// </summary>
        private void OnEnable()
        {
            PlayerManager.OnLineCloudCollide += cloudsControl.OrderCloudChange;
            PlayerManager.OnLineCloudCollide += cloudsControl.LineCloudMove;

            PlayerManager.OnLineObstaclesCollide += obControl.AddBlockOnScene; //Добавление препятствия
            PlayerManager.OnLineObstaclesCollide += obControl.LineObstaclesMove;//Передвижение линии препятствий

            PlayerManager.OnGameOver += menuManager.MenuGameOver;
            PlayerManager.OnGameOver += audioManager.PlayGameOver;

            MenuManager.OnRestart += obControl.Start;
            MenuManager.OnRestart += playerManager.Start;
            MenuManager.OnRestart += cloudsControl.Start;

            MenuManager.OnRevive += obControl.Revive;
            MenuManager.OnRevive += playerManager.Start;
        }

        /// <summary>
        /// Each removal must match a subscription in OnEnable. A handler left on a static event
        /// would still be called after this component is disabled.
        /// </summary>
        private void OnDisable()
        {
            PlayerManager.OnLineCloudCollide -= cloudsControl.OrderCloudChange;
            PlayerManager.OnLineCloudCollide -= cloudsControl.LineCloudMove;

            PlayerManager.OnLineObstaclesCollide -= obControl.AddBlockOnScene;
            PlayerManager.OnLineObstaclesCollide -= obControl.LineObstaclesMove;

            PlayerManager.OnGameOver -= menuManager.MenuGameOver;
            PlayerManager.OnGameOver -= audioManager.PlayGameOver;

            MenuManager.OnRestart -= obControl.Start;
            MenuManager.OnRestart -= playerManager.Start;
            MenuManager.OnRestart -= cloudsControl.Start;

            MenuManager.OnRevive -= obControl.Revive;
            MenuManager.OnRevive -= playerManager.Start;
        }
    }
}
