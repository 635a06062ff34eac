/*
 * Moves the object along the points1List waypoints in x and y at speed units per second, keeping
 * its own z. Each frame it eases its z rotation with Slerp toward a direction-based angle. Open
 * paths ping-pong: the index counts up to the last point, then down to the first. loopDirection
 * flips when the object's x and y exactly equal an end point, which works because
 * Vector3.MoveTowards lands exactly on the target once within one step. Closed loops run round
 * continuously, wrapping the index to 0. When an AudioSource is attached, movement sound plays
 * through AudioManager each frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JumpUp
{
    public class MoveByPath : MonoBehaviour
    {
        enum PathLoopDirection { ToWard, BackWard };
        PathLoopDirection loopDirection;
        public List<GameObject> points1List = new List<GameObject>();
        public float speed = 4.0f;
        public bool isClosedLoop = false;

        /// <summary>
        /// Index of the waypoint being approached. targetWayPoint normally refers to points1List at
        /// this index.
        /// </summary>
        int currentWayPoint = 0;
        GameObject targetWayPoint;
        /// <summary>
        /// Slerp fraction applied every frame, so the turn rate depends on frame rate. 1 snaps
        /// instantly and 0 never turns.
        /// </summary>
        public float rotationSpeed = 0.1f;

        AudioSource audioSource;

        private void Awake()
        {
            if (GetComponent<AudioSource>())
            {
                audioSource = GetComponent<AudioSource>();
            }
        }

        // Use this for initialization
        void Start()
        {
            loopDirection = PathLoopDirection.ToWard;
            // The list needs at least one point here, or indexing it throws.
            targetWayPoint = points1List[0];
        }

        // Update is called once per frame
        void Update()
        {

            if (audioSource != null)
            {
                AudioManager.Instance.PlayMoveObj(audioSource, transform);
            }

            if (!isClosedLoop)
            {
                // On an open path the direction flips only after the object sits exactly on the
                // end point. The same frame's MoveNonClosedLoop then steps the index the other
                // way.
                if (currentWayPoint <= points1List.Count - 1 && loopDirection == PathLoopDirection.ToWard)
                {
                    if (transform.position.x == points1List[points1List.Count - 1].transform.position.x && transform.position.y == points1List[points1List.Count - 1].transform.position.y)
                    {
                        loopDirection = PathLoopDirection.BackWard;
                    }
                    MoveNonClosedLoop();
                }
                else if (currentWayPoint >= 0 && loopDirection == PathLoopDirection.BackWard)
                {
                    if (transform.position.x == points1List[0].transform.position.x && transform.position.y == points1List[0].transform.position.y)
                    {
                        loopDirection = PathLoopDirection.ToWard;
                    }
                    MoveNonClosedLoop();
                }
            }
            else // ClosedLoop
            {
                print("MoveClosedLoop");
                if (currentWayPoint <= points1List.Count - 1)
                {
                    // Recovers a target from the current index if none is set.
                    if (targetWayPoint == null)
                    {
                        targetWayPoint = points1List[currentWayPoint];
                    }

                    MoveClosedLoop();
                    // Resets once the last point is reached, so the next target is the start point.
                    if (currentWayPoint == points1List.Count)
                    {
                        currentWayPoint = 0;
                    }
                }
                

            }
           
        }
        private void MoveClosedLoop()
        {
            Quaternion angl = new Quaternion();
            // When the next point is higher, the object faces it; for a point straight above,
            // Atan2 gives 90, so z is 0. Otherwise the object only tilts a fixed 15 degrees: +15
            // if the point lies to the right, -15 if not.
            if (points1List[currentWayPoint].transform.position.y > transform.position.y)
            {
                Vector3 dir = (points1List[currentWayPoint].transform.position - transform.position).normalized;
                float zAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                angl.eulerAngles = new Vector3(0, 0, zAngle - 90);
                
            }
            else
            {
                float newAngel = 0f;
                if (points1List[currentWayPoint].transform.position.x > transform.position.x)
                {
                    newAngel = 15f;
                }
                else
                {
                    newAngel = -15f;
                }
                angl.eulerAngles = new Vector3(0, 0, newAngel);
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, angl, rotationSpeed);

            // The target keeps the object's own z, so only x and y change.
            Vector3 targetPosition = new Vector3(targetWayPoint.transform.position.x, targetWayPoint.transform.position.y, transform.position.z);
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPosition, speed * Time.deltaTime);


            // Past the last point the index reaches Count, which Update resets; the target wraps
            // to the start point.
            if (transform.position.x == targetWayPoint.transform.position.x && transform.position.y == targetWayPoint.transform.position.y)
            {
                currentWayPoint++;
                targetWayPoint = points1List[currentWayPoint % points1List.Count];
            }
            
        }

        private void MoveNonClosedLoop()
        {
            
            // Always faces the current waypoint. A point straight to the right gives Atan2 0, so
            // the z rotation is -90.
            Vector3 dir = (points1List[currentWayPoint].transform.position - transform.position).normalized;
            float zAngle = Mathf.Atan2(dir.y, dir.x)  * Mathf.Rad2Deg;
            Quaternion angl = new Quaternion();
            angl.eulerAngles = new Vector3(0, 0, zAngle - 90);
            transform.rotation = Quaternion.Slerp(transform.rotation, angl, rotationSpeed);
            
            Vector3 targetPosition = new Vector3(targetWayPoint.transform.position.x, targetWayPoint.transform.position.y, transform.position.z);
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPosition, speed * Time.deltaTime);

            
            if (this.transform.position.x == targetWayPoint.transform.position.x && this.transform.position.y == targetWayPoint.transform.position.y)
            {
                // At either end the index stays put, since it cannot pass the last or first point.
                // After Update flips loopDirection, the next arrival check moves the index back
                // inside the list.
                if (loopDirection == PathLoopDirection.ToWard && currentWayPoint < points1List.Count - 1)
                {
                    currentWayPoint++;
                }
                else if (loopDirection == PathLoopDirection.BackWard && currentWayPoint > 0)
                {
                    currentWayPoint--;
                }
                targetWayPoint = points1List[currentWayPoint];
            }
        }
    }
}
