/*
 * Swings the object about its z axis between +angle and -angle, keeping the x and y angles it had
 * at Start. The Lerp weight (sin(t*speed + π/2) + 1)/2 is 1 at t = 0, so the swing starts at
 * -angle. One full swing takes 2π/speed seconds, about 3.14 seconds at speed 2.
 */
using UnityEngine;

namespace JumpUp
{ 
    public class MovePendulum : MonoBehaviour
    {
        public float speed = 2;
        public float angle = 45;

        float startTime;
        Quaternion qStart;
        Quaternion qEnd;

        // Use this for initialization
        void Start()
        {
            qStart = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, angle);
            qEnd = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, -angle);
        }

        // Update is called once per frame
        void Update()
        {
            startTime += Time.deltaTime;
            transform.rotation = Quaternion.Lerp(qStart, qEnd, (Mathf.Sin(startTime * speed + Mathf.PI / 2) + 1) / 2);
        }
    }
}
