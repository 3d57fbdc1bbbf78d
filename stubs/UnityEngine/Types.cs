// Stand-in for the Unity engine (not rebuilt here): math, time, input, physics, prefs and the
// components the scripts use. What a person would see or hear is logged, one line each.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => 0;
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity => new Quaternion { w = 1 };

		/// <summary>Degrees, turned about z, then x, then y.</summary>
		public static Quaternion Euler(Vector3 euler)
		{
			const float half = MathF.PI / 360;
			return new Quaternion { y = MathF.Sin(euler.y * half), w = MathF.Cos(euler.y * half) }
				* new Quaternion { x = MathF.Sin(euler.x * half), w = MathF.Cos(euler.x * half) }
				* new Quaternion { z = MathF.Sin(euler.z * half), w = MathF.Cos(euler.z * half) };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion
		{
			w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
			x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		};

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion { x = v.x, y = v.y, z = v.z } * new Quaternion { x = -q.x, y = -q.y, z = -q.z, w = q.w };
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class HideInInspector : Attribute { }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("error: " + message);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
	}

	/// <summary>The host sets the button's down and up for one frame, and the finger's position in pixels.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool buttonDown, buttonUp;
		/// <summary>
		/// The button number is ignored, so every button reads as the one the host sets, whereas
		/// Unity tells left, right and middle buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => buttonDown;
		public static bool GetMouseButtonUp(int button) => buttonUp;
	}

	public class GUIStyle { }

	public static class GUI
	{
		/// <summary>True in the frame of a touch released inside position, whose y runs down from the top.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			return Input.buttonUp && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) => SceneManager.LoadScene(index);
		public static void OpenURL(string url) => Debug.Log("open URL " + url);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		public static bool HasKey(string key) => ints.ContainsKey(key);
		public static void DeleteAll() => ints.Clear();
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>max is left out.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public enum ForceMode { Impulse }

	/// <summary>Mass 1; collisions are reported by the host.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity, angularVelocity;
		public float maxAngularVelocity = 7;

		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

		/// <summary>
		/// The whole torque is added to angularVelocity at once, as if it were an impulse on unit
		/// inertia, whereas Unity's default ForceMode.Force spreads it over the physics step.
		/// </summary>
		public void AddTorque(float x, float y, float z)
		{
			angularVelocity += new Vector3(x, y, z);
			if (angularVelocity.magnitude > maxAngularVelocity)
				angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
		}

		/// <summary>
		/// Only velocity moves the body: angularVelocity never turns rotation here, unlike Unity's
		/// physics.
		/// </summary>
		internal void Step()
		{
			if (isKinematic) return;
			velocity += Physics.gravity * 0.02f;
			transform.position += velocity * 0.02f;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Animator : Component
	{
		public void SetBool(string name, bool value) => Debug.Log("animator " + name + " " + (value ? "true" : "false"));
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("sound " + clip.name);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Button : Component { }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The host lists the scenes in build order, each a method that creates its objects.</summary>
	public static class SceneManager
	{
		public static Action[] scenes = new Action[0];
		static int next = -1;

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene(int index)
		{
			if (index >= 0 && index < scenes.Length) next = index;
			else Debug.LogError("scene " + index + " is not in the build");
		}

		internal static void Finish()
		{
			if (next < 0) return;
			foreach (var o in Engine.objects.ToArray()) if (!Root(o).kept) Object.Kill(o);
			Application.loadedLevel = next;
			next = -1;
			scenes[Application.loadedLevel]();
			Debug.Log("scene " + Application.loadedLevel + " loaded");
		}

		static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);
	}
}
