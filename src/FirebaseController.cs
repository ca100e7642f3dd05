/*
 * Sets up Firebase once its dependencies check out, then offers promo-code redemption, Facebook
 * sign-in, and saving or loading a user's raw JSON. IsInitialized turns true only at the end of
 * InitializeFirebase, and other classes wait on it. A promo code is checked in two reads. First,
 * codes_list maps a lowercase code to its type and is cached in promoCodesList after a successful
 * read. Then codes_data/<code> supplies the limit, use count and value. Saving and loading need
 * user, which is set only after a successful LoginWithFacebookCredentials; without it they report
 * failure at once.
 */
using System;
using Firebase;
using Firebase.Analytics;
using Firebase.Database;
using Firebase.Unity.Editor;
using UnityEngine;

using Firebase.Auth;

public class FirebaseController : Singleton<FirebaseController>
{
	// Set various variables
	private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
	protected override bool IsDontDestroyOnLoad
	{
		get
		{
			return true;
		}
	}

	//PromoCode
	DataSnapshot promoCodesList;
	/// <summary>
	/// Full means the use limit is reached. SuccessMoney and SuccessWeapon carry the value, and
	/// only SuccessWeapon also carries wear.
	/// </summary>
	public enum promoCodeResultState
	{
		Full, SuccessWeapon, SuccessMoney, DoesntExist, Error
	}

	public FirebaseAuth auth;
	public FirebaseUser user;
	public bool IsInitialized;

	public void Init()
	{
		// Reset before the check so anything waiting on IsInitialized keeps waiting during setup.
		IsInitialized = false;
		InitFirebaseDependency();
	}

	//Dependency check
	private void InitFirebaseDependency()
	{
		dependencyStatus = FirebaseApp.CheckDependencies();
		if (dependencyStatus != DependencyStatus.Available)
		{
			// The fix runs asynchronously and the status is checked again afterwards; if it is
			// still unavailable, IsInitialized stays false.
			FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
			{
				dependencyStatus = FirebaseApp.CheckDependencies();
				if (dependencyStatus == DependencyStatus.Available)
				{
					InitializeFirebase();
				}
				else
				{
					Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});
		}
		else
		{
			InitializeFirebase();
		}
	}

	//Firebase config
	private void InitializeFirebase()
	{
		// Turns off analytics collection and sets the database URL used when running in the Unity
		// editor.
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
		FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://game-database.example/");
		auth = FirebaseAuth.DefaultInstance;
		this.IsInitialized = true;
	}

	//Validate code
	public void CheckPromoCode(String promoCode, Action<promoCodeResultState, double, int> callback)
	{
		// The list is fetched only while nothing is cached; after one success, later checks reuse
		// the snapshot without a network read.
		if (promoCodesList == null)
		{
			FirebaseDatabase.DefaultInstance.GetReference("codes_list").GetValueAsync().ContinueWith(task =>
			{
				if (task.IsFaulted)
				{
					if (callback != null)
					{
						callback(promoCodeResultState.Error, 0, 0);
					}
				}
				else if (task.IsCompleted)
				{
					promoCodesList = task.Result;
					// The code is lowercased before lookup, so "Summer" matches the child
					// "summer".
					if (promoCodesList.HasChild(promoCode.ToLower()))
					{
						// The child's value is the code type, passed on as text and parsed to an
						// int in CheckPromocodeData.
						CheckPromocodeData(promoCode, promoCodesList.Child(promoCode.ToLower()).Value.ToString(), (result, data, extra) =>
						{
							if (callback != null)
							{
								callback(result, data, extra);
							}
						});
					}
					else
					{
						if (callback != null)
						{
							callback(promoCodeResultState.DoesntExist, 0, 0);
						}
					}
				}
			});
		}
		else
		{
			if (promoCodesList.HasChild(promoCode.ToLower()))
			{
				CheckPromocodeData(promoCode, promoCodesList.Child(promoCode.ToLower()).Value.ToString(), (result, data, extra) =>
				{
					if (callback != null)
					{
						callback(result, data, extra);
					}
				});
			}
			else
			{
				if (callback != null)
				{
					callback(promoCodeResultState.DoesntExist, 0, 0);
				}
			}
		}
	}

	//Get value after code type check
	private void CheckPromocodeData(String promoCode, String type, Action<promoCodeResultState, double, int> callback)
	{
		FirebaseDatabase.DefaultInstance.GetReference("codes_data/" + promoCode.ToLower()).GetValueAsync().ContinueWith(result =>
		{
			if (result.IsFaulted)
			{
				if (callback != null)
				{
					callback(promoCodeResultState.Error, 0, 0);
				}
			}
			else if (result.IsCompleted)
			{
				// count is the number of uses allowed and act_count the number so far. With count
				// 100 and act_count 99, one more use is allowed and 100 is written; at act_count
				// 100 the result is Full.
				double actualUses = Double.Parse(result.Result.Child("count").Value.ToString());
				double currentUses = Double.Parse(result.Result.Child("act_count").Value.ToString());
				if (currentUses < actualUses)
				{
					double newUses = currentUses + 1;
					// The new count is written without waiting for the write to finish, and
					// success is reported right after.
					FirebaseDatabase.DefaultInstance.GetReference("codes_data/" + promoCode.ToLower() + "/act_count").SetValueAsync(newUses);
					int number = int.Parse(type);
					// Type 0 is money and carries only a value; any other number is a weapon,
					// whose wear is also read.
					if (number == 0)
					{
						if (callback != null)
						{
							callback(promoCodeResultState.SuccessMoney, Double.Parse(result.Result.Child("value").Value.ToString()), 0);
						}
					}
					else
					{
						if (callback != null)
						{
							var value = Double.Parse(result.Result.Child("value").Value.ToString());
							int wear = int.Parse(result.Result.Child("wear").Value.ToString());
							callback(promoCodeResultState.SuccessWeapon, value, wear);
						}
					}
				}
				else
				{
					if (callback != null)
					{
						callback(promoCodeResultState.Full, 0, 0);
					}
				}
			}
		});
    }

    public string GetFirebaseUserID()
    {
		if(user == null)
        {
			return String.Empty;
        }

		// Returns empty text when no one is signed in; otherwise the id follows a label and a line
		// break.
		return "User ID:\n" + user.UserId; //please show it only for debug Json editor purposes. It's better be player nickname or hash username
    }

	public void LoginWithFacebookCredentials(string accessToken)
	{
		Credential credential = FacebookAuthProvider.GetCredential(accessToken);
		// On cancel or fault only an error is logged, and user keeps its previous value.
		auth.SignInWithCredentialAsync(credential).ContinueWith(task =>
		{
			if (task.IsCanceled)
			{
				Debug.LogError("SignInWithCredentialAsync was canceled.");
				return;
			}
			if (task.IsFaulted)
			{
				Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
				return;
			}

			user = task.Result;
		});
	}

	public void SaveData(string data, Action<bool> callback)
	{
		if (user != null)
		{
			// Replaces the whole users/<UserId> node with the given JSON text.
			FirebaseDatabase.DefaultInstance.GetReference("users/" + user.UserId + "/").SetRawJsonValueAsync(data).ContinueWith(task =>
			{
				// Success needs the task completed, not faulted and not cancelled; the callback
				// then runs inside the task continuation.
				if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
				{
					if (callback != null)
					{
						callback(true);
					}
				}
				else
				{
					if (callback != null)
					{
						callback(false);
					}
				}
			});
		}
		else
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}

	public void LoadData(Action<bool, string> callback)
	{
		if (user != null)
		{
			// Reads the same users/<UserId> node that SaveData writes and returns it as raw JSON.
			FirebaseDatabase.DefaultInstance.GetReference("users/" + user.UserId + "/").GetValueAsync().ContinueWith(task =>
			{
				if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
				{
					if (callback != null)
					{
						callback(true, task.Result.GetRawJsonValue());
					}
				}
				else
				{
					if (callback != null)
					{
						callback(false, string.Empty);
					}
				}
			});
		}
		else
		{
			if (callback != null)
			{
				// Without a signed-in user, the failure and empty text are reported synchronously,
				// before LoadData returns.
				callback(false, string.Empty);
			}
		}
	}
}
