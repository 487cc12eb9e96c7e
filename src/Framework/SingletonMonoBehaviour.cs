using UnityEngine;

namespace com.jalnevo.framework
{
    /// <summary>
    /// Instance finds the one live T, or makes it on a new object kept across scene loads. It
    /// declares no Awake, so T may have its own.
    /// </summary>
    class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject singleton = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(singleton);
                        instance = singleton.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
