using UnityEngine;

/// <summary>
/// Base for the managers that exist once. Instance finds the object in the scene, or creates one,
/// on first use, so it can be read before the object's own Awake. T must be the concrete subclass.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a scene-local manager is found
            // again in the next scene.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    // AddComponent runs Awake at once, which registers the new object.
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// True for managers that live for the whole run, false for those that belong to one scene.
    /// </summary>
    protected abstract bool IsDontDestroyOnLoad { get; }

    private void Awake()
    {
        // The first object keeps the place; a second copy is removed before it runs OnAwake.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = (T)this;
        if (IsDontDestroyOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    private void Update()
    {
        OnUpdate();
    }

    private void OnDisable()
    {
        OnDisabled();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        OnAppPause(pauseStatus, false);
    }

    /// <summary>
    /// Quit goes through OnAppPause too, with quitStatus set to true.
    /// </summary>
    private void OnApplicationQuit()
    {
        OnAppPause(false, true);
    }

    protected virtual void OnAwake()
    {

    }

    protected virtual void OnStart()
    {

    }

    protected virtual void OnUpdate()
    {

    }

    protected virtual void OnDisabled()
    {

    }

    protected virtual void OnAppPause(bool pause, bool quitStatus)
    {

    }
}
