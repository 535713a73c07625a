/*
 * Generic MonoBehaviour base whose static Instance finds the scene's object of type T on first
 * read, or creates a GameObject holding one that persists across scene loads. Each closed type T
 * has its own cached instance and quit flag. OnApplicationQuit stops any further lookup.
 */
namespace Singleton
{
    using UnityEngine;
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        #region Region
        private static T _instance;

        private static bool isQuitingProcess;

        public static T Instance
        {
            get
            {
                // Lookup is lazy. Once the application quits, the flag stays set and this returns
                // the cached value or null without searching again.
                if (_instance == null && isQuitingProcess == false)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // When more than one object exists, the error is logged and the first one
                    // found is returned without OnInitialize. Because that one is already cached,
                    // later reads return it without the check.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        Debug.LogError("someting went really wrong  - there should never be more than 1 singleton! Re-openning the scene might fix it.");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        var goSingleton = new GameObject();
                        // A component created here does not get OnInitialize from this getter;
                        // only a found scene instance does.
                        _instance = goSingleton.AddComponent<T>();
                        goSingleton.name = "(s)" + typeof(T).ToString();

                        DontDestroyOnLoad(goSingleton);

                        Debug.Log("an instance of " + typeof(T) +
                            " is needed in the scene, so '" + goSingleton + "' was created with DontDestroyOnLoad.");
                    }
                    else
                    {
                        (_instance as Singleton<T>).OnInitialize();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Reads the cache only, so it never searches the scene or creates an instance.
        /// </summary>
        public static bool HasInstance { get { return _instance != null; } }

        private void OnApplicationQuit()
        {
            isQuitingProcess = true;
        }
        #endregion
        /// <summary>
        /// Hook for subclasses, called once when Instance first finds an existing object in the
        /// scene.
        /// </summary>
        public virtual void OnInitialize() { }
    }
}
