using UnityEngine;

namespace JumpUp
{
    /// <summary>
    /// The player: waits for the first tap, jumps up and to the side on each tap, falls under
    /// gravity between the cloud walls, and raises the line and game-over events.
    /// </summary>
    public class PlayerManager : PersistentSingleton<PlayerManager>
    {
        #region Init

        public ParticleSystem tail;
        public float speedJumpX = 2f;
        public float speedJumpY = 6f;
        public float gravity = 20f;
        public float limitX = 1.8f;
        // Falling this far below the camera ends the run.
        public float fallLimit = 6f;

        private GameManager gameManager;
        private SpriteRenderer spriteRenderer;
        private CharactersCtrl charactersCtrl;
        private Vector3 speed;

        public delegate void PlayerAction();
        public static event PlayerAction OnLineCloudCollide;
        public static event PlayerAction OnLineObstaclesCollide;
        public static event PlayerAction OnGameOver;

        public int TapCount { get; private set; }

        #endregion

        #region Unity lifecycle

        public override void Awake()
        {
            base.Awake();
            gameManager = PersistentSingleton<GameManager>.Instance;
            gameManager.Player = transform;
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        /// <summary>
        /// Also run on restart and on revive: applies the selected character and, after a run,
        /// puts the player DeltaInit below the camera to wait for the first tap.
        /// </summary>
        public void Start()
        {
            if (charactersCtrl == null)
            {
                charactersCtrl = new CharactersCtrl(tail, spriteRenderer);
            }
            charactersCtrl.CharacterChange();
            if (gameManager.IsStart)
            {
                transform.position = new Vector3(0, gameManager.MainCamera.position.y - gameManager.DeltaInit, transform.position.z);
            }
            TapCount = 0;
            speed = Vector3.zero;
            gameManager.IsStart = false;
            gameManager.IsGameOver = false;
        }

        private void Update()
        {
            if (!gameManager.IsStart || gameManager.IsGameOver)
            {
                return;
            }
            speed.y -= gravity * Time.deltaTime;
            Vector3 newPos = transform.position + speed * Time.deltaTime;
            transform.position = new Vector3(Mathf.Clamp(newPos.x, -limitX, limitX), newPos.y, newPos.z);
            if (gameManager.MainCamera.position.y - transform.position.y > fallLimit)
            {
                GameOver();
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            Collide(other.name);
        }

        private void OnCollisionEnter2D(Collision2D coll)
        {
            Collide(coll.gameObject.name);
        }

        #endregion

        public void JumpLeft()
        {
            Jump(-speedJumpX);
        }

        public void JumpRight()
        {
            Jump(speedJumpX);
        }

        void Jump(float speedX)
        {
            if (gameManager.IsGameOver || gameManager.PauseStatus == GameManager.Pause.Enable)
            {
                return;
            }
            if (!gameManager.IsStart)
            {
                gameManager.IsStart = true;
                PersistentSingleton<MenuManager>.Instance.TextTapToContinueHide();
            }
            TapCount++;
            speed = new Vector3(speedX, speedJumpY, 0);
            PersistentSingleton<AudioManager>.Instance.PlayJump();
            PersistentSingleton<MenuManager>.Instance.ScoreUp();
        }

        void Collide(string otherName)
        {
            if (otherName == "LineCloudCollide")
            {
                if (OnLineCloudCollide != null) OnLineCloudCollide();
            }
            else if (otherName == "LineObstaclesCollide")
            {
                if (OnLineObstaclesCollide != null) OnLineObstaclesCollide();
            }
            else if (otherName.Contains("Enemy"))
            {
                GameOver();
            }
        }

        // Once a run: later hits and falls are ignored until Start.
        void GameOver()
        {
            if (gameManager.IsGameOver)
            {
                return;
            }
            gameManager.IsGameOver = true;
            if (OnGameOver != null) OnGameOver();
        }
    }
}
