// Stand-in for the Unity engine: sound, animation, particles, rendering and device parts (device
// and renderer stand-ins: they print what a phone would play or do, and draw nothing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float time;
		public float volume = 1f;

		/// <summary>
		/// PlayDelayed ignores delay and only prints the clip's name, at once, where Unity starts
		/// the clip after delay seconds.
		/// </summary>
		public void PlayDelayed(float delay)
		{
			if (!AudioListener.pause && clip != null) Console.WriteLine("[audio] " + clip.name);
		}

		/// <summary>
		/// Stop does nothing here, while Unity's stops the clip that is playing.
		/// </summary>
		public void Stop() { }
	}

	/// <summary>One clip: a length and its events, sent to the object by SendMessage as the clip
	/// passes them. With playAutomatically it plays whenever its object is enabled.</summary>
	public class Animation : Component
	{
		public bool playAutomatically = true;
		public float length = 1f;
		public List<Tuple<float, string, string>> events = new List<Tuple<float, string, string>>();
		float position = -1f;

		public bool isPlaying { get { return position >= 0f; } }

		public void Play() { position = 0f; }

		void OnEnable()
		{
			if (playAutomatically) Play();
		}

		void Update()
		{
			if (position < 0f) return;
			float from = position;
			position += Time.deltaTime;
			foreach (var e in events.Where(e => e.Item1 >= from && e.Item1 < position))
				gameObject.SendMessage(e.Item2, e.Item3);
			if (position >= length) position = -1f;
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		float startTime;

		void OnEnable() { startTime = Time.time; }

		/// <summary>
		/// IsAlive only checks whether duration seconds have passed since OnEnable, where Unity's
		/// asks whether the system still has live particles or is still emitting.
		/// </summary>
		public bool IsAlive() { return Time.time - startTime < duration; }
	}

	public class Material : Object { }

	public class Texture : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("[vibrate]"); }
	}

	public class GUIStyle { }

	public class GUISkin : Object
	{
		public GUIStyle textArea = new GUIStyle();
	}

	public static class GUI
	{
		public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class ContextMenuAttribute : Attribute
	{
		public ContextMenuAttribute(string itemName) { }
	}

	/// <summary>Reaches the Java plug-in stand-ins in stubs/Android by their class name.</summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }

		object Call(string methodName, object[] args)
		{
			MethodInfo m = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			return m.Invoke(null, args);
		}

		public void Dispose() { }
	}
}
