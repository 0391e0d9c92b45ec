// Stand-in for the Unity engine's immediate-mode GUI, screen and input device (UnityEngine: GUI,
// GUISkin, GUIStyle, GUIStyleState, GUIContent, RectOffset, TextAnchor, Screen, Input, Touch).
// Nothing is drawn: engine_stand_in.screen records each control that the last OnGUI pass drew (its
// kind, rectangle and text, value or texture name), and the typed commands of the start program
// give the taps, text, tilts, axes and keys. As in the engine, the first control drawn under a tap
// that takes clicks gets it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin default_skin = new GUISkin();
		static GUISkin current;
		public static GUISkin skin { get { return current ?? default_skin; } set { current = value; } }
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image)
		{
			engine_stand_in.screen.draw("texture", position, image == null ? "(none)" : image.name);
		}
		public static void Label(Rect position, string text) { engine_stand_in.screen.draw("label", position, text); }
		public static void Box(Rect position, string text) { engine_stand_in.screen.draw("box", position, text); }
		public static bool Button(Rect position, string text) { return engine_stand_in.screen.draw("button", position, text, true); }
		internal static bool Button(Rect position, GUIContent content, GUIStyle style) { return engine_stand_in.screen.draw("button", position, content.text, true); }
		internal static void Box(Rect position, string text, GUIStyle style) { engine_stand_in.screen.draw("box", position, text); }
		public static bool RepeatButton(Rect position, string text) { return engine_stand_in.screen.draw("repeat_button", position, text, true); }
		public static bool Toggle(Rect position, bool value, string text)
		{
			if (engine_stand_in.screen.tapped(position)) value = !value;
			engine_stand_in.screen.draw("toggle", position, (value ? "[x] " : "[ ] ") + text);
			return value;
		}
		public static string TextField(Rect position, string text)
		{
			text = engine_stand_in.screen.text_field(position, text ?? string.Empty);
			engine_stand_in.screen.draw("text_field", position, text);
			return text;
		}
		// top is the value at the slider's top edge, bottom the value at its bottom edge
		public static float VerticalSlider(Rect position, float value, float top, float bottom)
		{
			if (engine_stand_in.screen.tapped(position, out Vector2 at))
				value = top + (bottom - top) * Mathf.Clamp01((at.y - position.y) / position.height);
			engine_stand_in.screen.draw("slider", position, value.ToString("0.##", CultureInfo.InvariantCulture));
			return value;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle textArea = new GUIStyle();
		public GUIStyle toggle = new GUIStyle();
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public RectOffset padding = new RectOffset();
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public enum SleepTimeout { NeverSleep = -1 }

	public static class Screen
	{
		public static int width { get { return engine_stand_in.screen.width; } }
		public static int height { get { return engine_stand_in.screen.height; } }
		public static SleepTimeout sleepTimeout;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> keys = new HashSet<string>();
		internal static Vector2? tap;
		// Input.mousePosition and the touches count from the bottom left, as in the engine
		public static Vector3 mousePosition { get { return tap.HasValue ? new Vector3(tap.Value.x, Screen.height - tap.Value.y, 0f) : Vector3.zero; } }
		public static Touch[] touches
		{
			get
			{
				if (!tap.HasValue) return new Touch[0];
				return new[] { new Touch { position = new Vector2(tap.Value.x, Screen.height - tap.Value.y), phase = TouchPhase.Began } };
			}
		}
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetButtonDown(string name) { return name == "Fire1" && tap.HasValue; }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
	}
}

namespace engine_stand_in
{
	using UnityEngine;

	// The stand-in's screen: what the last OnGUI pass drew, and the tap and text waiting for it
	public static class screen
	{
		public static int width = 960, height = 600;
		public static List<string> last = new List<string>();
		static List<string> drawing = new List<string>();
		static bool tap_taken;
		static int text_fields_drawn;
		static int focused_text_field = -1;
		static string typed;

		static screen()
		{
			string size = Environment.GetEnvironmentVariable("SCREEN_SIZE");
			if (size != null && size.Split('x') is string[] wh && wh.Length == 2)
			{
				width = int.Parse(wh[0]);
				height = int.Parse(wh[1]);
			}
		}

		// A tap at a point of the screen (from the top left), given to the next frame
		public static void tap(float x, float y) { Input.tap = new Vector2(x, y); tap_taken = false; }
		public static void type(string text) { typed = (typed ?? string.Empty) + text; }

		internal static void begin_gui()
		{
			drawing = new List<string>();
			text_fields_drawn = 0;
		}

		internal static void end_gui()
		{
			last = drawing;
			// a tap that no control took leaves the text field without focus
			if (Input.tap.HasValue && !tap_taken) focused_text_field = -1;
			Input.tap = null;
			typed = null;
		}

		internal static bool tapped(Rect r) { return tapped(r, out Vector2 at); }
		internal static bool tapped(Rect r, out Vector2 at)
		{
			at = Input.tap ?? default(Vector2);
			if (!Input.tap.HasValue || tap_taken || !r.contains(at)) return false;
			tap_taken = true;
			return true;
		}

		internal static string text_field(Rect r, string text)
		{
			int index = text_fields_drawn++;
			if (tapped(r)) focused_text_field = index;
			if (index == focused_text_field && typed != null)
			{
				// \b in the typed text is the backspace key
				string[] parts = typed.Split("\\b");
				text += parts[0];
				for (int i = 1; i < parts.Length; i++) text = text.Substring(0, Math.Max(0, text.Length - 1)) + parts[i];
				typed = null;
			}
			return text;
		}

		internal static bool draw(string kind, Rect r, string text, bool takes_taps = false)
		{
			bool hit = takes_taps && tapped(r);
			string skin = GUI.skin.name;
			drawing.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:0} {2:0} {3:0} {4:0}{5} {6}", kind, r.x, r.y, r.width, r.height,
				takes_taps && skin.Length > 0 ? " [" + skin + "]" : string.Empty, (text ?? string.Empty).Replace("\n", "\\n")).TrimEnd());
			return hit;
		}
	}
}
