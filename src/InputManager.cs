/*
 * Turns keyboard presses and screen touches into left or right jumps on the PlayerManager
 * singleton, checked every frame.
 */
using UnityEngine;


namespace JumpUp
{
    public class InputManager : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            Input.multiTouchEnabled = true;
        }

        // Update is called once per frame
        void Update()
        {
            // Because of the else-if, the keys give at most one jump per frame; A or Left wins
            // when both sides are pressed.
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                PersistentSingleton<PlayerManager>.Instance.JumpLeft();
            }
            else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                PersistentSingleton<PlayerManager>.Instance.JumpRight();
            }


            // Touch y counts up from the bottom, so touches above height / 1.2 (the top sixth) are
            // ignored; on a 1920-pixel-tall screen only y below 1600 counts. Each new touch jumps
            // toward its half of the screen: on a 1080-wide screen, x below 540 goes left. Only
            // the Began phase counts, so holding a finger does not repeat the jump. A touch
            // exactly on the midline triggers neither jump.
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).position.y < Screen.height / 1.2f)
                    {
                        if (Input.GetTouch(i).position.x < Screen.width / 2)
                        {
                            // test to see if it has begun.
                            if (Input.GetTouch(i).phase == TouchPhase.Began)
                            {
                                PersistentSingleton<PlayerManager>.Instance.JumpLeft();
                            }
                        }

                        if (Input.GetTouch(i).position.x > Screen.width / 2)
                        {
                            // test to see if it has begun.
                            if (Input.GetTouch(i).phase == TouchPhase.Began)
                            {
                                PersistentSingleton<PlayerManager>.Instance.JumpRight();
                            }
                        }
                    }
                }
            }
        }
    }
}
