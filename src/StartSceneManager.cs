/*
 * Boot-scene controller that runs a per-frame state machine: it waits up to 5 seconds for a
 * connectivity result, makes sure the asset bundles are available, loads player data and then
 * moves to the game scene. OnAwake initializes the third-party SDKs and the server time service
 * and subscribes to connection status changes, which can end the first stage sooner than polling.
 * SetText keeps the status text in step with the state. A failed bundle load keeps the scene in
 * AssetBundleCheck showing a no-connection dialog.
 */
using UnityEngine;

public class StartSceneManager : Singleton<StartSceneManager>
{

    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Stages in order of progress. LoadingNewScene is the last one and has no status text, so the
    /// SceneChange text stays on screen.
    /// </summary>
    private enum State
    {
        ConnectionCheck,
        AssetBundleCheck,
        SceneChange,
        LoadingNewScene
    }

    [SerializeField]
    private I2.Loc.Localize textInfo;
    [SerializeField]
    private AssetBundleLoader bundleLoader;
    [SerializeField]
    private DialogManager dialogManager;

    private State currState;
    /// <summary>
    /// True only when reachability reported Online; First and a timeout both leave it false, and
    /// the bundle loader receives this flag.
    /// </summary>
    private bool isConnected;
    /// <summary>
    /// Seconds spent in ConnectionCheck, compared against connTimeout.
    /// </summary>
    private float currConnTime;
    /// <summary>
    /// Makes PlayerData.Load start only once, even though SceneChange is polled every frame.
    /// </summary>
    private bool isLoadingPlayerData;

    private float connTimeout = 5f;

    protected override void OnAwake()
    {
        base.OnAwake();
        dialogManager.OnAwake();
        isConnected = false;
        isLoadingPlayerData = false;
        currConnTime = 0f;
        ChangeState(State.ConnectionCheck);
        SetText();
        FirebaseController.Instance.Init();

        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setIsDebug(true);
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.trackAppLaunch();

        FacebookManager.Instance.Init();
        ServerTime.Instance.Init();
        // Event-driven way out of ConnectionCheck; OnUpdate polls the same condition as a
        // fallback.
        EventManager.AddHandler(EVENT.CONNECTION_STATUS, OnInternetStatusChanged);
    }

    protected override void OnDisabled()
    {
        base.OnDisabled();
        dialogManager.Destroy();
        EventManager.RemoveHandler(EVENT.CONNECTION_STATUS, OnInternetStatusChanged);
    }

    private void OnInternetStatusChanged()
    {
        // Acts only in ConnectionCheck, so a later status change cannot rewind or repeat the
        // bundle check. Online and First both end the wait, but only Online counts as connected.
        if (currState == State.ConnectionCheck && (InternetReachabilityWrapper.Instance.GetState() == InternetReachabilityWrapper.State.Online || InternetReachabilityWrapper.Instance.GetState() == InternetReachabilityWrapper.State.First))
        {
            isConnected = InternetReachabilityWrapper.Instance.GetState() == InternetReachabilityWrapper.State.Online;
            ChangeState(State.AssetBundleCheck);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (currState == State.ConnectionCheck)
        {
            currConnTime += Time.deltaTime;
            // Example: if reachability never reports Online or First, the state moves on after
            // just over 5 seconds and continues as offline.
            if (currConnTime > connTimeout)
            {
                isConnected = false;
                ChangeState(State.AssetBundleCheck);
                return;
            }
            if (InternetReachabilityWrapper.Instance.GetState() == InternetReachabilityWrapper.State.Online || InternetReachabilityWrapper.Instance.GetState() == InternetReachabilityWrapper.State.First)
            {
                isConnected = InternetReachabilityWrapper.Instance.GetState() == InternetReachabilityWrapper.State.Online;
                ChangeState(State.AssetBundleCheck);
            }
        }
        else if (currState == State.AssetBundleCheck)
        {
            if (bundleLoader.Result == AssetBundleLoader.ResultState.None)
            {
                // This is called every frame while Result is still None, so the loader has to
                // cope with repeated calls.
                bundleLoader.InitStreamingAssets(isConnected);
            }
            else if (bundleLoader.Result == AssetBundleLoader.ResultState.LoadedFromCache || bundleLoader.Result == AssetBundleLoader.ResultState.Downloaded || bundleLoader.Result == AssetBundleLoader.ResultState.LoadedStreaming)
            {
                // Loading from cache, downloading and loading streaming assets all count as
                // success.
                ChangeState(State.SceneChange);
            }
            else if (bundleLoader.Result == AssetBundleLoader.ResultState.NotLoaded)
            {
                // NotLoaded keeps the state in AssetBundleCheck, so this branch runs again on
                // every frame.
                textInfo.SetTerm("Message.InternetRequired");
                dialogManager.ShowInfo(I2.Loc.LocalizationManager.GetTranslation("Dialog.Title.NoConnected"), I2.Loc.LocalizationManager.GetTranslation("Dialog.Msg.NoConnected"), TextAnchor.MiddleCenter, true);
            }
        }
        else if (currState == State.SceneChange)
        {
            if (!isLoadingPlayerData)
            {
                PlayerData.Instance.Load();
                isLoadingPlayerData = true;
            }

            // Polled each frame until loading finishes; purchasing is initialized only after the
            // player data exists.
            if (PlayerData.Instance.IsLoaded)
            {
                SceneManager.Instance.IAP.InitializePurchasing();
                // Switching to LoadingNewScene before starting the load makes sure the coroutine
                // starts only once; the game scene is loaded directly, not through the loading
                // scene.
                ChangeState(State.LoadingNewScene);
                StartCoroutine(SceneManager.Instance.LoadSceneEnumerator(SceneManager.SCENE_GAME));
                
            }
        }
    }

    private void ChangeState(State newState)
    {
        currState = newState;
        SetText();
    }

    private void SetText()
    {
        if (currState == State.ConnectionCheck)
        {
            textInfo.SetTerm("Loading.CheckingConnection");
        }
        else if (currState == State.AssetBundleCheck)
        {
            textInfo.SetTerm("Loading.CheckingData");
        }
        else if (currState == State.SceneChange)
        {
            textInfo.SetTerm("Loading.StartingGame");
        }
    }

}
