/*
 * A lazily found or created single instance per component type T, with access guarded by a lock.
 * Once any T instance is destroyed, Instance returns null from then on.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour 
	where T : MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();
    private static bool applicationIsQuitting = false; 

    public static T Instance
    {
        get
        {
            // The flag is static per T, so after one OnDestroy no new object is created.
            if ( applicationIsQuitting )
            {
                return null;
            }
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
 
                    // With duplicates present, the first one found is returned and nothing is
                    // created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }
 
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) "+ typeof(T).ToString();
 
                        // The created object survives scene loads.
                        DontDestroyOnLoad(singleton);
                    }
                }
 
                return _instance;
            }
        }
    }

    public void OnDestroy()
    {
        applicationIsQuitting = true;
    }
}
