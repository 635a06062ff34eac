/*
 * Moves an object every frame with Translate at speedX sideways and speedY vertically. When the
 * object touches something whose name contains "Cloud" on the side it is heading toward, it turns
 * around. Start makes the sign of speedX match objDirection. A turn negates speedY and then either
 * rotates the moved transform 180 degrees about y, which reverses its local right axis, or negates
 * speedX.
 */
using UnityEngine;

namespace JumpUp
{ 
    public class MoveX : MonoBehaviour
    {
        public enum Direction { ToLeft, ToRight }

        public Direction objDirection;
        public float speedX;
        public float speedY;

        public bool isRotateY = true;

        Rigidbody2D objRigidBody;
        GameManager gameManager;
        Transform movedObj;

        AudioSource audioSource;

        // Use this for initialization
        void Awake()
        {

            //getting any refs
            objRigidBody = GetComponent<Rigidbody2D>();
            objRigidBody.mass = 100;
            var parent = transform.parent;
            // Expects a parent. Inside an EnemyXHeliCopter parent the parent is moved instead,
            // with its rotation zeroed so local axes start aligned with the world.
            if (parent.name.Contains("EnemyXHeliCopter"))
            {
                movedObj = parent;
                movedObj.eulerAngles = Vector3.zero;
            }
            else 
            {
                movedObj = transform;    
            }

            if (GetComponent<AudioSource>())
            {
                audioSource = GetComponent<AudioSource>();
            }
        }

        void Start()
        {
            gameManager = GameManager.Instance;
            if (objDirection == Direction.ToLeft)
            {
                // Only the magnitude comes from the inspector; the sign is always derived from
                // objDirection.
                speedX = -Mathf.Abs(speedX);  
            }
            else 
            {
                speedX = Mathf.Abs (speedX);
            }
            
        }

        // Update is called once per frame
        void Update()
        {

            if (audioSource != null)
            {
                AudioManager.Instance.PlayMoveObj(audioSource, transform);
            }

            // Translate uses local space, which is why the 180-degree y turn in Move reverses the
            // horizontal travel.
            movedObj.Translate(Vector3.right * speedX * Time.deltaTime);
            movedObj.Translate(Vector3.up * speedY * Time.deltaTime);
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            Debug.Log("Coll-> " + coll.gameObject.name);
            if (coll.gameObject.name.Contains("Cloud"))
            {
                Debug.Log("<color=green>Collcloud</color>");
                MoveCorrect(coll.transform);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.name.Contains("Cloud"))
            {
                MoveCorrect(other.transform);
            }
        }

        void MoveCorrect(Transform tr)
        {
            // Turns only when the cloud is on the side of the camera centre the object is heading
            // to. Moving right with the camera at x 0 and a cloud at x 3 turns it; a cloud on the
            // left is ignored, so touching that same cloud again does not flip it back.
            if (tr.position.x > gameManager.MainCamera.position.x && objDirection == Direction.ToRight)
            {
                Move();
            }
            else if (tr.position.x < gameManager.MainCamera.position.x && objDirection == Direction.ToLeft)
            {
                Move();
            }
        }

        void Move()
        {
            // Vertical drift reverses on every turn along with the horizontal direction.
            speedY = -speedY;
            if (objDirection == Direction.ToRight)
            {
                objDirection = Direction.ToLeft;
            }
            else 
            {
                objDirection = Direction.ToRight;
            }
            // With isRotateY off, the sprite keeps its facing and only the speed sign changes.
            if (isRotateY)
            {
                movedObj.transform.eulerAngles = new Vector3(0, movedObj.transform.eulerAngles.y + 180, movedObj.transform.eulerAngles.z);
            }
            else if (!isRotateY)
            {
                speedX = -speedX;
            }
        }
    }
}
