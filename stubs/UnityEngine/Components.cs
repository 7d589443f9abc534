// Stand-in of the Unity engine: camera, sprites, renderers, animator, audio and scenes.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Minimal engine types for the game's components: audio timing follows game time, while
	/// mixers, sliders and scrollbars hold plain values.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// The first active camera.
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>
		/// The texture and pivot are ignored here, unlike Unity, which builds the sprite from them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Animator : Behaviour { }

	public struct AnimatorStateInfo { }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class CanvasGroup : Behaviour
	{
		float _alpha = 1f;
		public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public AudioClip lastOneShot; // host: the clip PlayOneShot played last
		float end = -1f;

		// From Play until the clip's length has passed in game time.
		public bool isPlaying { get { return clip && Time.time < end; } }

		public void Play() { end = clip ? Time.time + clip.length : -1f; }

		public void Stop() { end = -1f; }

		public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> exposed = new Dictionary<string, float>();

		/// <summary>
		/// Any name is stored and true returned in this stub, unlike Unity, which returns false for
		/// a parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value)
		{
			exposed[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	// No scene content is built: a load clears the scene's objects and names the new one.
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.sceneToLoad = sceneName; }

		public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite, overrideSprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1f;
		float _value;
		public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class Scrollbar : Selectable
	{
		float _value;
		public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
	}

	public class LayoutElement : Behaviour
	{
		public float preferredWidth, preferredHeight;
	}
}
