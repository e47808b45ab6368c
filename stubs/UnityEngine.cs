// A stand-in for the game engine (UnityEngine), not the engine: only the members that the game's scripts, Utility and
// the host in example/ call, each doing its plain work. There is no renderer, physics or sound: the camera is a flat
// projection, a host (example/) sets the input and the time for each frame and shows what the objects hold.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;

		// Time.time at which Destroy's delay has passed; a host removes the clone from clones then.
		public float destroyTime = float.PositiveInfinity;

		// The clones made by Instantiate that a host has not removed yet.
		public static List<Object> clones = new List<Object>();

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clones.Add(clone);
			return clone;
		}

		public static void Destroy(Object obj, float t)
		{
			obj.destroyTime = Time.time + t;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
	}

	public class GameObject : Object {
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.name = name;
			component.gameObject = this;
			return component;
		}
	}

	public class Transform : Component {
		public Vector3 position;

		public Quaternion rotation = Quaternion.identity;
	}

	public struct Vector2 {
		public float x;

		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (float) Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Quaternion {
		public float x;

		public float y;

		public float z;

		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// z degrees about the z axis, then x about the x axis, then y about the y axis.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);
		}

		private static Quaternion AngleAxis(float degrees, float ax, float ay, float az)
		{
			double half = degrees * Math.PI / 360;
			float s = (float) Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float) Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), u being the vector part of q.
			float cx = q.y * v.z - q.z * v.y;
			float cy = q.z * v.x - q.x * v.z;
			float cz = q.x * v.y - q.y * v.x;
			return new Vector3(v.x + 2 * (q.w * cx + q.y * cz - q.z * cy), v.y + 2 * (q.w * cy + q.z * cx - q.x * cz), v.z + 2 * (q.w * cz + q.x * cy - q.y * cx));
		}
	}

	public struct Rect {
		public float x;

		public float y;

		public float width;

		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component {
		// The screen area, in pixels from the bottom left, that the flat camera shows this collider in.
		public Rect area;

		public static List<Collider> all = new List<Collider>();

		public Collider()
		{
			all.Add(this);
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			foreach (Collider collider in Collider.all)
			{
				if (collider.area.Contains(ray.origin))
				{
					hitInfo.collider = collider;
					return true;
				}
			}
			return false;
		}
	}

	public class Camera : Behaviour {
		public static Camera main;

		public static Camera mainCamera { get { return main; } }

		public virtual Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = new Vector3(position.x, position.y, 0) };
		}
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public Vector2 position;

		public Vector2 deltaPosition;

		public TouchPhase phase;

		public int tapCount;
	}

	public enum KeyCode {
		None,
		Escape
	}

	// A host sets the input for one frame and clears it after.
	public static class Input {
		public static Vector3 mousePosition;

		public static bool mouseButtonDown;

		public static Touch[] touches = new Touch[0];

		public static KeyCode keyDown;

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseButtonDown;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == keyDown;
		}

		// As on the engine's devices, a touch that begins presses the mouse too, where the first finger is.
		public static void SetTouches(params Touch[] fingers)
		{
			touches = fingers;
			if (fingers[0].phase == TouchPhase.Began)
			{
				mousePosition = fingers[0].position;
				mouseButtonDown = true;
			}
		}

		public static void Clear()
		{
			mouseButtonDown = false;
			touches = new Touch[0];
			keyDown = KeyCode.None;
		}
	}

	public static class Time {
		public static float time;
	}

	public static class Screen {
		public static int width;

		public static int height;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		private static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public static class Application {
		// Set by Quit, for the host to stop the player.
		public static bool quitting;

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			quitting = true;
			Console.WriteLine("quit");
		}
	}

	public static class Random {
		private static System.Random generator = new System.Random();

		public static float value { get { return (float) generator.NextDouble(); } }
	}

	public class GUISkin {
		public Font font;
	}

	// Keeps what is drawn until a host clears it for the next frame, so it can show it and press a button by its label.
	public static class GUI {
		public static GUISkin skin = new GUISkin();

		public static Dictionary<string, Rect> buttons = new Dictionary<string, Rect>();

		public static List<string> labels = new List<string>();

		// GUI rects count y from the top of the screen, the mouse from the bottom.
		public static bool Button(Rect position, string text)
		{
			buttons[text] = position;
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void Label(Rect position, string text)
		{
			labels.Add(text);
		}
	}

	public class Font : Object {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class Light : Behaviour {
		public float intensity;
	}

	public class TextMesh : Component {
		public string text;
	}

	public class GUIText : Behaviour {
		public string text;

		public Font font;
	}

	// The player's log goes to standard error, so that the screen on standard output stays readable.
	public static class Debug {
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
}
