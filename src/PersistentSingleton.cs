using UnityEngine;

namespace JumpUp
{
    /// <summary>
    /// One instance of T for the game. Instance returns the one that registered in Awake, else
    /// the scene's T, so an Awake override that skips base, or an instance destroyed with its
    /// scene, is found again.
    /// </summary>
    public class PersistentSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        public virtual void Awake()
        {
            instance = this as T;
        }
    }
}
