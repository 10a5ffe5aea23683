using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton: Instance is the scene's T, or a new one on its own GameObject kept
/// across loads when the scene has none. It needs no Awake, so T may declare its own.
/// </summary>
public class MyMonoSingletons<T> : MonoBehaviour where T : MonoBehaviour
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
