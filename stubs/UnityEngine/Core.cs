// Stand-in of the Unity engine: time, screen, prefs, log, maths, attributes, application and device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Engine statics for time, screen, prefs, logging, maths and randomness, with attributes that
	/// only mark code and an Android bridge that answers package queries.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		/// <summary>
		/// The fullscreen argument is ignored here, unlike Unity, which switches the window mode
		/// with it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static int Min(int a, int b) { return a < b ? a : b; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0 to 1, both included.
		public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static float Range(float min, float max) { return min + value * (max - min); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0f) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(d * a.x, d * a.y, d * a.z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public static class Application
	{
		public static string bundleIdentifier = ""; // the player setting, set by the host

		/// <summary>
		/// Only prints the address in this stub, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	// The device's Java side, as deep as InAppUI reads it: the apps installed on the stand-in device.
	public class AndroidJavaObject
	{
		public static readonly List<string> installedPackages = new List<string>(); // host: none until installed
		protected object value;

		internal AndroidJavaObject(object value) { this.value = value; }

		/// <summary>
		/// Only these four method names are answered and any other throws NotSupportedException,
		/// unlike Unity, which forwards the call to Java.
		/// </summary>
		public T Call<T>(string method, params object[] args)
		{
			object result;
			switch (method)
			{
				case "getPackageManager": result = new AndroidJavaObject("packageManager"); break;
				case "getInstalledPackages": result = new AndroidJavaObject(installedPackages.ToArray()); break;
				case "size": result = ((string[])value).Length; break;
				case "get": result = new AndroidJavaObject(((string[])value)[(int)args[0]]); break;
				default: throw new NotSupportedException(method);
			}
			return (T)result;
		}

		public T Get<T>(string field)
		{
			if (field != "packageName") throw new NotSupportedException(field);
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string field)
		{
			if (field != "currentActivity") throw new NotSupportedException(field);
			return (T)(object)new AndroidJavaObject("currentActivity");
		}
	}
}
