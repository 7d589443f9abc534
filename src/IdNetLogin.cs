using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Startup panel for choosing online save through ID.net, which requires login, or local save.
/// </summary>
public class IdNetLogin : MonoBehaviour 
{
	// Init popup until game loaded
	private void Start()
	{
		// The child panel starts shown and stays up until the player picks a save mode.
		transform.GetChild(0).gameObject.SetActive(true);

		if (String.IsNullOrEmpty(Idnet.AppId))
		{
			/* Invoke the static method `I` on Idnet to get the SDK instance and then
				* invoke `Initialize` with appId as parameter.
				*/
			Idnet.I.Initialize(
				"YOUR_IDNET_APP_ID",
				false
			);
		}

		// If user is already logged in, don't do anything
		if (!Idnet.User.LoggedIn())
		{
			Login();
		}

		setButtonName();
	}

	private void Login()
	{
		// Is there an already logged in user, i.e. token is saved in PlayerPrefs?
		if (Idnet.User.LoggedIn())
		{
			/* Since we have an already logged in user, we can retrieve the profile for
				* the logged in user using the token (which is secret, by the way).
				*/
			Idnet.I.Profile(null);
		}
		else
		{
			/* Check for autologin: either login using a previously seen token, which gets 
				* invalidated with every login event, or using a device ID if the game is
				* connected to IDnet social login. Try the former first.
				*/
			Idnet.I.AutoLogin(
				(user, autoLoginException) =>
				{
					// A failed autologin is ignored silently and the panel keeps its login text.
					if (autoLoginException != null)
					{
						// Autologin failed: no popups
					}
					else if (Idnet.User.LoggedIn())
					{	
						/* Autologin was succesfull and we got a User object. Let's check whether the
							* user is really logged in using `User.loggedIn()`.
							*/
						
						UnityEngine.Debug.Log("Auto login success. Nickname " + Idnet.User.Current.Nickname);
						setButtonName();
					}
				}
			);
		}
	}

	public void btn_OnlineSave()
	{
		// Online save only works with a logged-in user; otherwise registration is prompted and the
		// panel stays open.
		if(Idnet.User.LoggedIn())
		{
			// Dealing with Idnet
			Idnet.I.CurrentMode = Idnet.GameMode.OnlineSave;
			loadPlayerPrefs();
			// The panel hides at once, while the values loaded from ID.net arrive later through
			// callbacks.
			gameObject.SetActive(false);
		}
		else
		{
			promptRegistration();
		}
	}

	public void btn_LocalSave()
	{
		Idnet.I.CurrentMode = Idnet.GameMode.LocalSave;

		gameObject.SetActive(false);
	}


	private void promptRegistration()
	{
		/* Prompt the user to register. Customize the registration flow by
			* opening a sign up modal (REGISTRATION_METHOD = POPUP) or by 
			* loading socials to complete the registration flow using
			* the socially acquired information (REGISTRATION_METHOD = SOCIAL).
			*/
		Idnet.I.Register(
		(loginRegisterException) =>
		{
			// The promptRegistration callback is optional.
			if (Idnet.User.LoggedIn())
			{
				/* User logged in successfully presumably via SOCIAL route, which provided
					* us with a `user_token`. 
					*/
				UnityEngine.Debug.Log("User logged in: Nickname " + Idnet.User.Current.Nickname);
				setButtonName();
			}
		});
	}

	private void setButtonName()
	{
		if (Idnet.User.LoggedIn())
			welcomeText.text = "Welcome " + Idnet.User.Current.Nickname;
		else
			welcomeText.text = "Login to use online save";
	}

	// Retrieve all PlayerPrefs that exist on IdNet
	private void loadPlayerPrefs()
	{
		Debug.Log("Loading all PlayerPrefs...");

		loadInt(PlayerPrefsManager.Coins, () =>
		{
			// Starting coins, once the saved value has arrived
			if(PlayerPrefs.GetInt(PlayerPrefsManager.Coins) == 0)
				PlayerPrefsManager.SetInt(PlayerPrefsManager.Coins, 5000);
		});

		loadInt(PlayerPrefsManager.CurrentBadgeId);
		loadInt(PlayerPrefsManager.LastCompletedLevel);
		loadInt(PlayerPrefsManager.TotalScore);
		
		loadInt(PlayerPrefsManager.Tutorial.Consumable);
		loadInt(PlayerPrefsManager.Tutorial.EquipGun);

		loadInt(PlayerPrefsManager.GamePlayedSinceLastBought);

		// Consumables
		loadInt(PlayerPrefsManager.Consumables.airStrike);
		loadInt(PlayerPrefsManager.Consumables.blast);
		loadInt(PlayerPrefsManager.Consumables.grenade);
		loadInt(PlayerPrefsManager.Consumables.healthPack);

		// Guns
		loadString(PlayerPrefsManager.Guns.equipedGuns);
		loadInt(PlayerPrefsManager.Guns.equipedGun);
		loadInt(PlayerPrefsManager.Guns.lastUnlockedGunID);
		// Each gun's level is stored under its gunID plus the level extension.
		for(int i = 0; i < GunsList.instance.allGuns.Count; i++)
		{
			Gun g = GunsList.instance.allGuns[i];
			loadInt(g.gunID + PlayerPrefsManager.Guns.levelExtension);
		}
	}

	void loadInt(string name, Action loaded = null)
	{
		Idnet.I.Get<int>(name, (keyValuePair, getException) =>
		{
			// A failed Get keeps the value saved locally.
			int value = PlayerPrefs.GetInt(name);

			if (getException != null)
			{
				Debug.Log("Get failed for " + keyValuePair.Key);
            }
            else
            {
                value = keyValuePair.Value;
            }
			
			PlayerPrefs.SetInt(name, value);
			if (loaded != null)
				loaded();
		});
	}

	void loadFloat(string name)
	{
		Idnet.I.Get<float>(name, (keyValuePair, getException) =>
		{
			float value = PlayerPrefs.GetFloat(name);

			if (getException != null)
			{
				Debug.Log("Get failed for " + keyValuePair.Key);
            }
            else
            {
                value = keyValuePair.Value;
            }
			
			PlayerPrefs.SetFloat(name, value);
		});
	}

	void loadString(string name)
	{
		Idnet.I.Get<string>(name, (keyValuePair, getException) =>
		{
			// A failed Get keeps the string saved locally, for example the equipped gun list.
			string value = PlayerPrefs.GetString(name);

			if (getException != null)
			{
				Debug.Log("Get failed for " + keyValuePair.Key);
            }
            else
            {
                value = keyValuePair.Value;
            }
			
			PlayerPrefs.SetString(name, value);
		});
	}



	[SerializeField] private Text welcomeText;


}
