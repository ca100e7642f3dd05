/*
 * Persistent scene router kept across loads. It loads scenes asynchronously, either directly or
 * through the loading scene, and tracks which scene is active. From that it hands out the active
 * scene's DialogManager and ScreenManager to code that does not know which scene it is in. It also
 * lazily owns the in-app purchase helper. activeScene starts as Start and changes only inside
 * LoadSceneAsync.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SceneManager : Singleton<SceneManager> {

    /// <summary>
    /// PlayerPrefs key for the casino start-screen index read by CasinoSceneManager.
    /// </summary>
    public const string KEY_CASINO_ITEM = "kksnoitm";

    public const string SCENE_GAME = "game";
    public const string SCENE_START = "start";
    public const string SCENE_DEFUSE = "defuse";
    public const string SCENE_FLAPPY = "flappy";
    public const string SCENE_CASINO = "casino";
    public const string SCENE_LOADING = "loading";

    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }

    public enum Scene
    {
        Loading,
        Game,
        Flappy,
        Defuse,
        Start,
        Casino
    }

    private Scene activeScene;
    public Scene ActiveScene
    {
        get
        {
            return activeScene;
        }
    }

    /// <summary>
    /// Created on first access through IAP and then reused, since this object persists across
    /// loads.
    /// </summary>
    private IAPurchaser inapp;
    public IAPurchaser IAP
    {
        get
        {
            if (inapp == null)
            {
                inapp = new IAPurchaser();
            }
            return inapp;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        activeScene = Scene.Start;
    }

    /// <summary>
    /// Two-step load: stores the real target, loads the loading scene, and that scene's Start then
    /// calls LoadScene with the target.
    /// </summary>
    public void LoadSceneLoading(string loadSceneName)
    {
        LoadingSceneManager.targetScene = loadSceneName;
        StartCoroutine(LoadSceneAsync(SCENE_LOADING));
    }


    public void LoadScene(string loadSceneName)
    {
        StartCoroutine(LoadSceneAsync(loadSceneName));
    }

    /// <summary>
    /// Lets another object's coroutine wait for the load; it finishes once activation has been
    /// allowed, not once the new scene is running.
    /// </summary>
    public IEnumerator LoadSceneEnumerator(string loadSceneName)
    {
        yield return StartCoroutine(LoadSceneAsync(loadSceneName));
    }

    IEnumerator LoadSceneAsync(string loadSceneName)
    {

        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(loadSceneName, LoadSceneMode.Single);
        // With activation disallowed, Unity holds progress at 0.9 and does not set isDone, so the
        // loop waits for progress to reach 0.9.
        async.allowSceneActivation = false;
        
        while (!async.isDone && async.progress < 0.9f)
        {
            yield return null;
        }
        // activeScene is switched before activation.
        if (loadSceneName.Equals(SCENE_GAME))
        {
            activeScene = Scene.Game;
        }
        else if (loadSceneName.Equals(SCENE_DEFUSE))
        {
            activeScene = Scene.Defuse;
        }
        else if (loadSceneName.Equals(SCENE_FLAPPY))
        {
            activeScene = Scene.Flappy;
        }
        else if (loadSceneName.Equals(SCENE_CASINO))
        {
            activeScene = Scene.Casino;
        }
        else if (loadSceneName.Equals(SCENE_LOADING))
        {
            activeScene = Scene.Loading;
        }
        else if (loadSceneName.Equals(SCENE_START))
        {
            activeScene = Scene.Start;
        }
        // Activation is allowed only after activeScene is updated, so code in the new scene's
        // Awake and Start already gets that scene's managers from the getters below. A name that
        // matches no constant leaves activeScene unchanged.
        async.allowSceneActivation = true;
    }

    /// <summary>
    /// Returns null for the Loading and Start scenes.
    /// </summary>
    public DialogManager GetActiveSceneDialogManager()
    {
        switch (activeScene)
        {
            case Scene.Game:
                return GameSceneManager.Instance.DialogManager;
            case Scene.Defuse:
                return DefuseSceneManager.Instance.DialogManager;
            case Scene.Flappy:
                return FlappySceneManager.Instance.DialogManager;
            case Scene.Casino:
                return CasinoSceneManager.Instance.DialogManager;
            default:
                return null;
        }
    }

    /// <summary>
    /// Only the Game and Casino scenes have a screen manager; every other scene gets null.
    /// </summary>
    public ScreenManager GetActiveSceneScreenManager()
    {
        switch (activeScene)
        {
            case Scene.Game:
                return GameSceneManager.Instance.ScreenManager;
            case Scene.Casino:
                return CasinoSceneManager.Instance.ScreenManager;
            default:
                return null;
        }
    }

    protected override void OnAppPause(bool pause, bool quitStatus)
    {
        base.OnAppPause(pause, quitStatus);
    }

}
