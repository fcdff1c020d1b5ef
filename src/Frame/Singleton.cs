using UnityEngine;

namespace Game.Frame
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance
        {
            get { return instance ??= new T(); }
        }
    }

    // The scene's object, found on first use and found again once that one is destroyed.
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<T>();
                return instance;
            }
        }
    }
}
