/*
 * Moves an object up and down between its starting local y and endLimit's local y using
 * SmoothDamp. Each frame, DirectionDefine chooses the target before Move applies it. Y_OFFSET sets
 * each target slightly past its limit, so the object actually crosses the limit and the direction
 * changes; without it, SmoothDamp would only approach the limit. The switches assume endLimit sits
 * below the start, because ToEnd begins once y rises above the start and ToStart once y falls to
 * the end.
 */
using UnityEngine;

namespace JumpUp
{
    public class MoveY : MonoBehaviour
    {
        #region --VAR----
        private Vector3 velocity = Vector3.zero;
        private float endPosY;
        private float startPosY;
        private const float Y_OFFSET = 0.1f;

        public GameObject endLimit;

        public float smoothTime = 1;
       
        public enum YDirection { ToEnd, ToStart }
        [Header("---- Direction Elevator ---")]
        public YDirection currentDirection;
        AudioSource audioSource;
        #endregion


        private void Awake()
        {
            if (GetComponent<AudioSource>())
            {
                audioSource = GetComponent<AudioSource>();
            }
        }


        #region --Start--

        // Use this for initialization
        void Start()
        {
            endPosY = endLimit.transform.localPosition.y;
            startPosY = transform.localPosition.y;
            if (currentDirection == YDirection.ToStart)
            {
                // Starting in ToStart places the object at the end limit, where DirectionDefine's
                // "<=" keeps it heading to the start.
                transform.localPosition = new Vector3(transform.localPosition.x, endPosY, transform.localPosition.z);
            }

        }

        #endregion

        // Update is called once per frame
        void Update()
        {
            DirectionDefine();
            Move();

            if(audioSource != null) 
            {
                AudioManager.Instance.PlayMoveObj(audioSource, transform);
            }
        }
        #region Methods

        void DirectionDefine()
        {
            // Between the two limits neither branch matches, so the current direction carries on.
            if (transform.localPosition.y > startPosY)
            {
                currentDirection = YDirection.ToEnd;
            }
            else if (transform.localPosition.y <= endPosY)
            {
                currentDirection = YDirection.ToStart;
            }
        }

        void Move()
        {
            if (currentDirection == YDirection.ToEnd)
            {
                // velocity.y is shared by both directions, so the speed carries across a switch
                // and the reversal eases in rather than snapping.
                transform.localPosition = new Vector3(transform.localPosition.x, Mathf.SmoothDamp(transform.localPosition.y, endPosY - Y_OFFSET , ref velocity.y, smoothTime), transform.localPosition.z);
            }
            else if (currentDirection == YDirection.ToStart)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, Mathf.SmoothDamp(transform.localPosition.y, startPosY + Y_OFFSET, ref velocity.y, smoothTime), transform.localPosition.z);
            }


        }
        
        #endregion

    }
}
