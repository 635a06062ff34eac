/*
 * Orbits this object around moveAround's position about the world z axis, at angle degrees every
 * time seconds (360 and 4 give 90 degrees per second). When an AudioSource is attached,
 * AudioManager.PlayMoveObj is called every frame.
 */
using UnityEngine;


namespace JumpUp
{ 
    public class MoveAroundItSelf : MonoBehaviour
    {
        public GameObject moveAround;
        public float angle = 360; // Set this to 360 (full rotation) by default, or change to desired value

        public float time = 4f;

       
        AudioSource audioSource;

        private Vector3 axis = Vector3.forward;

        private void Awake()
        {
            if (GetComponent<AudioSource>())
            {
                audioSource = GetComponent<AudioSource>();
            }
        }

        private void Update()
        {
            if (audioSource != null)
            {
                AudioManager.Instance.PlayMoveObj(audioSource, transform);
            }
            GetComponent<Transform>().RotateAround(moveAround.transform.position, axis, (angle * Time.deltaTime / time));
        }

    }
}
