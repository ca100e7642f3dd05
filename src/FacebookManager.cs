/*
 * Initializes the Facebook SDK and, if a saved flag says the user logged in before, logs in again
 * with public_profile and email permissions. A successful login passes the access token to
 * FirebaseController for sign-in and sets the flag; LogOut clears it. Init must run first, since
 * it loads the flag that Initialize and InitCallback check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Auth;

public class FacebookManager : Singleton<FacebookManager>
{
    private const string KEY_WAS_LOGGED = "key_fblgd";
    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }

    bool wasLoggedIn; // IGNORE THIS (hack since I cannot check if logged in)
    private FirebaseUser user;
    private Action<bool> loginCallback;

    public void Init()
    {
        // Defaults to false, so a first run never triggers an automatic login.
        wasLoggedIn = ObscuredPrefs.GetBool(KEY_WAS_LOGGED, false);
        Initialize();
    }

    private void Initialize()
    {
        // FB.Init finishes asynchronously and continues in InitCallback; if the SDK is already
        // initialized, the same steps run at once.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
            if (wasLoggedIn)
            {
                Login(LoginCallback);
            }
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            if (wasLoggedIn)
            {
                Login(LoginCallback);
            }
        }
    }

    protected override void OnAppPause(bool pause, bool quitStatus)
    {
        base.OnAppPause(pause, quitStatus);
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    public void Login(FacebookDelegate<ILoginResult> loginCallback)
    {
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, loginCallback);
    }

    public void LogOut()
    {
        ObscuredPrefs.SetBool(KEY_WAS_LOGGED, false);
        wasLoggedIn = false;
        FB.LogOut();
    }

    public void LoginCallback(ILoginResult result)
    {
        // This checks the SDK's login state rather than the result, so a cancelled or failed login
        // changes nothing.
        if (FB.IsLoggedIn)
        {
            Singleton<FirebaseController>.Instance.LoginWithFacebookCredentials(AccessToken.CurrentAccessToken.TokenString);

            // The flag is written only once; repeat logins skip the prefs write.
            if(!wasLoggedIn)
            {
                ObscuredPrefs.SetBool(KEY_WAS_LOGGED, true);
                wasLoggedIn = true;
            }
        }
    }
}
