// A stand-in for the Unity engine: only what the game's scripts and the example host call.
// It simulates no physics beyond forces changing velocities; sounds, animations and logs are printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		public static readonly List<GameObject> sceneObjects = new List<GameObject>();	// Objects of the loaded scene.
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform = new Transform();
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name) { this.name = name; sceneObjects.Add(this); }

		public static GameObject FindWithTag(string tag) => sceneObjects.Find(o => o.tag == tag);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// The stand-in's objects have no children, so only the object itself is searched.
		public T GetComponentInChildren<T>() => GetComponent<T>();

		// Calls the named method, private ones too, on each script of the object that has it.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>())
			{
				MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class MonoBehaviour : Component { }

	public class Transform
	{
		public Vector3 position;
	}

	public record struct Vector2(float x, float y)
	{
		public static Vector2 zero => new Vector2(0, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
		public static Vector2 operator -(Vector2 v) => new Vector2(-v.x, -v.y);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0, 0, 0);
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color clear => new Color(0, 0, 0, 0);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		// Both ends can be drawn.
		public static float Range(float min, float max) => min + (max - min) * generator.Next(16777217) / 16777216f;

		// The upper end is excluded.
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;	// One physics step.
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;

		// Mass 1: a force changes the velocity by force times one step.
		public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);

		// The body has no rotation, so a relative force acts like a plain one.
		public void AddRelativeForce(Vector2 force) => AddForce(force);
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Rigidbody2D rigidbody;
	}

	public class Collider : Component { }

	public enum KeyCode { Space }

	public enum TouchPhase { Moved }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host for one frame.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
		public static readonly List<Touch> touches = new List<Touch>();

		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
	}

	public static class Screen
	{
		public static int width;
	}

	public class AudioClip
	{
		public string name;
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"[sound] {gameObject.name} plays {clip.name} at {volumeScale:0.00}");
	}

	public class Animator : Component
	{
		public void SetTrigger(string name) => Console.WriteLine($"[animation] {gameObject.name} {name}");
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine($"[log] {message}");
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("[vibrate]");
	}

	public static class Application
	{
		public static int loadedLevel;
		public static Action<int> buildLevel;	// Set by the host: builds and starts the scene of a level.

		// Drops the loaded scene's objects and has the level built anew.
		public static void LoadLevel(int level)
		{
			GameObject.sceneObjects.Clear();
			loadedLevel = level;
			buildLevel(level);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Slider : Component
	{
		private float current;
		public float minValue;
		public float maxValue = 1;

		// Kept within minValue and maxValue, as the engine's slider does.
		public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
	}
}
