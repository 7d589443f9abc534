// Stand-in of the ID.net SDK: sign-up, login with a token saved in PlayerPrefs, and each user's
// online save, kept in memory for the run. Callbacks answer at once, but Get's, which answers on
// the next frame with the value saved when it was asked, as a web request would.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Idnet
{
	public enum GameMode { LocalSave, OnlineSave }

	public class User
	{
		public string Nickname;
		internal Dictionary<string, object> save = new Dictionary<string, object>();

		public static User Current { get; set; } // the host sets null for a new launch

		public static bool LoggedIn() { return Current != null; }
	}

	const string tokenKey = "idnet_token";
	static Dictionary<string, User> accounts = new Dictionary<string, User>(); // by token

	public static string AppId;
	public static string signUpNickname = "Player"; // host: the nickname typed in the sign-up form
	public static Idnet I { get; private set; } = new Idnet();

	public GameMode CurrentMode;

	public void Initialize(string appId, bool debug) { AppId = appId; }

	public void AutoLogin(Action<User, Exception> callback)
	{
		if (!accounts.TryGetValue(PlayerPrefs.GetString(tokenKey), out User user))
		{
			callback(null, new Exception("No saved login"));
			return;
		}
		User.Current = user;
		callback(user, null);
	}

	public void Register(Action<Exception> callback)
	{
		var user = new User { Nickname = signUpNickname };
		string token = Guid.NewGuid().ToString("N");
		accounts[token] = user;
		PlayerPrefs.SetString(tokenKey, token);
		User.Current = user;
		callback?.Invoke(null);
	}

	public void Profile(Action<User, Exception> callback) { AutoLogin(callback ?? ((user, e) => { })); }

	public void Get<T>(string key, Action<KeyValuePair<string, T>, Exception> callback)
	{
		object value = null;
		Action answer;
		if (User.Current == null || !User.Current.save.TryGetValue(key, out value))
			answer = () => callback(new KeyValuePair<string, T>(key, default(T)), new KeyNotFoundException(key));
		else
		{
			var pair = new KeyValuePair<string, T>(key, (T)Convert.ChangeType(value, typeof(T)));
			answer = () => callback(pair, null);
		}
		Host.nextFrame.Add(answer);
	}

	public void Set(string key, object value)
	{
		if (User.Current != null) User.Current.save[key] = value;
	}

	internal static void reset()
	{
		accounts.Clear();
		User.Current = null;
		AppId = null;
		signUpNickname = "Player";
		I = new Idnet();
	}
}
