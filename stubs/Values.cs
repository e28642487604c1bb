// Stand-in for the Unity engine, not the engine: values, maths, time, input, the application and the GUI, with
// only what src/ and the example call. GUI draws are kept as lines for the example's look.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = (float)System.Math.Sqrt(sqrMagnitude); return m > 0 ? this * (1 / m) : zero; } }

		public static float Distance(Vector3 a, Vector3 b) {
			return (float)System.Math.Sqrt((a - b).sqrMagnitude);
		}

		// In degrees; 0 where either is zero.
		public static float Angle(Vector3 from, Vector3 to) {
			double d = System.Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			return d < 1e-15 ? 0 : (float)(System.Math.Acos(System.Math.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / d, -1, 1)) * 180 / System.Math.PI);
		}

		public override string ToString() {
			return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	// Carries a direction only: no rotation maths beyond a transform's forward.
	public struct Quaternion {
		internal Vector3 forward;
		public static Quaternion identity { get { return new Quaternion { forward = new Vector3(0, 0, 1) }; } }

		public static Quaternion LookRotation(Vector3 forward) {
			return new Quaternion { forward = forward.normalized };
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }

		public static Color Lerp(Color a, Color b, float t) {
			return new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector3 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString() {
			return string.Format("({0:0}, {1:0}, {2:0}, {3:0})", x, y, width, height);
		}
	}

	public static class Mathf {
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Abs(float f) { return f < 0 ? -f : f; }
		public static float Clamp01(float f) { return Min(Max(f, 0), 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0; }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float time, deltaTime;
	}

	/// <summary>
	/// Only four of Unity's key codes exist here, so "key" with any other name cannot be parsed.
	/// </summary>
	public enum KeyCode { T, Escape, Return, KeypadEnter }

	// The example sets what went down this frame and the held axes.
	public static class Input {
		public static List<KeyCode> keys = new List<KeyCode>();
		public static bool mouse;
		public static Vector3 mousePosition;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
		/// <summary>
		/// An axis that was never set reads 0 here. Unity reports an error for an axis that is not
		/// set up.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Print(message.ToString()); }
	}

	public static class Application {
		public static int targetFrameRate;
		public static Dictionary<int, System.Action> levels = new Dictionary<int, System.Action>();
		internal static int level = -1;
		public static void Quit() { Engine.quit = true; }
		public static void LoadLevel(int index) { level = index; }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		public static bool lockCursor, showCursor = true;
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public string name;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin {
		public GUIStyle box, button;
		public GUIStyle[] customStyles;
		public GUIStyle GetStyle(string styleName) { return customStyles.First(s => s.name == styleName); }
	}

	public static class GUI {
		public static Color color = new Color(1, 1, 1, 1);
		public static List<string> lines = new List<string>();

		static void Draw(string what, Rect position) {
			lines.Add(string.Format("{0} {1} alpha {2:0.00}", what, position, color.a));
		}

		public static void Box(Rect position, string text, GUIStyle style) { Draw("box " + style.name, position); }
		public static void DrawTexture(Rect position, Texture2D image) { Draw("texture " + image.name, position); }

		/// <summary>
		/// Returns true on the frame the left button goes down inside the rectangle. Unity's
		/// GUI.Button fires when the button is released over it.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style) {
			Draw("button " + style.name, position);
			return Input.GetMouseButtonDown(0) && position.Contains(Input.mousePosition);
		}
	}

	// Only the editor draws gizmos.
	public static class Gizmos {
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
