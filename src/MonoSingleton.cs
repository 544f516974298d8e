/*
 * Gives one shared component of type T. Instance returns the cached one, else searches the scene,
 * else creates a new GameObject carrying T. Awake registers the first instance to wake and calls
 * Init. OnDestroy clears the cache so the next access searches again.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour
    where T : MonoSingleton<T>
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    instance = new GameObject(string.Format("MonoSingleton<{0}>", typeof(T).ToString()), typeof(T)).GetComponent<T>();
                }
            }
            return instance;
        }
    }
    protected abstract void Init();

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            Init();
        }
    }
    void OnDestroy()
    {
        instance = null;
    }

}
