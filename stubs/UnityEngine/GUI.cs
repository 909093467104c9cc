// Stands in for the Unity engine: immediate-mode GUI. Every control drawn in a frame is recorded
// in order as one screen line; the host answers a control on the next frame (a press, or text
// typed into a field). Layout, styles, skins, colours and the matrix are kept as values only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>One control drawn in a frame, as the host shows it.</summary>
	public class GUIControl
	{
		public string Kind, Text, Tooltip;
		public bool Disabled;
		/// <summary>Where it lies on the screen in GUI coordinates (top left origin), when known.</summary>
		public Rect? ScreenRect;
		internal int occurrence;
		internal bool Same(GUIControl o) { return o.Kind == Kind && o.Text == Text && o.occurrence == occurrence; }
		public override string ToString()
		{
			return Kind + (Text == null ? "" : " \"" + Text.Replace("\n", "\\n") + "\"") + (Disabled ? " (disabled)" : "");
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public bool wordWrap;
		public Font font;
		public float fixedHeight;
		public string name = "";
		/// <summary>
		/// A name gives a new style holding only that name, where Unity looks up the style of that
		/// name in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		internal string Shown { get { return image != null && string.IsNullOrEmpty(text) ? image.name : text; } }
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white, contentColor = Color.white, backgroundColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static bool enabled = true;
		public static string tooltip = "";

		internal static List<GUIControl> frame = new List<GUIControl>();
		/// <summary>The controls drawn in the last whole frame, in order.</summary>
		public static List<GUIControl> Screen { get; private set; } = new List<GUIControl>();
		private static GUIControl pressed;
		private static string typed;
		private static Vector2 windowOffset;

		internal static void Reset()
		{
			frame.Clear(); Screen = new List<GUIControl>(); pressed = null; typed = null;
		}

		/// <summary>The host presses control N of the last frame: on the next frame it answers as pressed.</summary>
		public static void Press(int index)
		{
			pressed = Screen[index];
			typed = null;
			Physics.Pointed = null;
			if (pressed.ScreenRect.HasValue) Point(index);
			Input.PressMouse(0);
		}

		/// <summary>The host types into text field N of the last frame: on the next frame it returns the text.</summary>
		public static void TypeInto(int index, string text)
		{
			pressed = Screen[index];
			typed = text;
		}

		/// <summary>The host moves the mouse over control N of the last frame.</summary>
		public static void Point(int index)
		{
			Rect r = Screen[index].ScreenRect.Value;
			Input.mousePosition = new Vector3(r.center.x, UnityEngine.Screen.height - r.center.y, 0);
			Physics.Pointed = null;
		}

		internal static void BeginFrame()
		{
			frame = new List<GUIControl>();
			color = contentColor = backgroundColor = Color.white;
			matrix = Matrix4x4.identity;
			enabled = true;
			depth = 0;
		}
		internal static void BeginScript(MonoBehaviour b)
		{
			matrix = Matrix4x4.identity;
			enabled = true;
			tooltip = "";
			windowOffset = Vector2.zero;
		}
		internal static bool HasInput { get { return pressed != null; } }
		internal static void EndInput() { pressed = null; typed = null; }
		internal static void EndFrame()
		{
			Screen = frame;
			pressed = null;
			typed = null;
		}

		internal static GUIControl Record(string kind, string text, Rect? rect, string tip = null)
		{
			var c = new GUIControl { Kind = kind, Text = text, Disabled = !enabled, Tooltip = tip };
			c.occurrence = frame.Count(o => o.Kind == kind && o.Text == text);
			if (rect.HasValue)
			{
				Rect r = rect.Value;
				Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + windowOffset.x, r.y + windowOffset.y, 0));
				Vector3 b = matrix.MultiplyPoint(new Vector3(r.xMax + windowOffset.x, r.yMax + windowOffset.y, 0));
				c.ScreenRect = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
				var mouse = new Vector2(Input.mousePosition.x, UnityEngine.Screen.height - Input.mousePosition.y);
				if (!string.IsNullOrEmpty(tip) && c.ScreenRect.Value.Contains(mouse)) tooltip = tip;
			}
			frame.Add(c);
			return c;
		}

		internal static bool IsPressed(GUIControl c) { return pressed != null && enabled && typed == null && pressed.Same(c); }
		internal static string Typed(GUIControl c, string text) { return pressed != null && enabled && typed != null && pressed.Same(c) ? typed : text; }

		internal static string Text(string text, GUIContent content, Texture image)
		{
			return content != null ? content.Shown : image != null ? image.name : text;
		}

		public static void Label(Rect position, string text) { Record("Label", text, position); }
		/// <summary>
		/// The style argument is ignored by each styled overload here, where Unity draws the
		/// control with it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, position); }
		public static void Label(Rect position, Texture image) { Record("Label", Text(null, null, image), position); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", Text(null, null, image), position); }
		public static void Label(Rect position, GUIContent content) { Record("Label", content.Shown, position, content.tooltip); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", content.Shown, position, content.tooltip); }

		public static bool Button(Rect position, string text) { return IsPressed(Record("Button", text, position)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return IsPressed(Record("Button", text, position)); }
		public static bool Button(Rect position, Texture image) { return IsPressed(Record("Button", Text(null, null, image), position)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return IsPressed(Record("Button", Text(null, null, image), position)); }
		public static bool Button(Rect position, GUIContent content) { return IsPressed(Record("Button", content.Shown, position, content.tooltip)); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return IsPressed(Record("Button", content.Shown, position, content.tooltip)); }

		/// <summary>
		/// The rectangle comes back exactly as passed in, where Unity returns it moved or resized
		/// if the player dragged the window.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", text, clientRect);
			Vector2 outer = windowOffset;
			windowOffset = new Vector2(outer.x + clientRect.x, outer.y + clientRect.y);
			try { func(id); }
			finally { windowOffset = outer; }
			return clientRect;
		}
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return Window(id, clientRect, func, Text(null, null, image)); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style) { return Window(id, clientRect, func, content.Shown); }

		/// <summary>
		/// Hands the scroll position back unchanged, so content never scrolls, where Unity returns
		/// the position as the player has scrolled it.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
		/// <summary>
		/// Names nothing in this stub, unlike Unity, where the name lets GUI.FocusControl and
		/// GUI.GetNameOfFocusedControl find the next control.
		/// </summary>
		public static void SetNextControlName(string name) { }
	}

	public static class GUILayout
	{
		private static string Text(string text, GUIContent content, Texture image) { return GUI.Text(text, content, image); }
		private static GUIControl Record(string kind, string text, string tip = null) { return GUI.Record(kind, text, null, tip); }

		/// <summary>
		/// The option carries no value in this stub, unlike Unity, where it sets the size that
		/// layout gives the control.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { Record("Label", text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Record("Label", text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Record("Label", Text(null, null, image)); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Record("Label", Text(null, null, image)); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Record("Label", content.Shown, content.tooltip); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { Record("Label", content.Shown, content.tooltip); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.IsPressed(Record("Button", text)); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.IsPressed(Record("Button", text)); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.IsPressed(Record("Button", Text(null, null, image))); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.IsPressed(Record("Button", Text(null, null, image))); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.IsPressed(Record("Button", content.Shown, content.tooltip)); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.IsPressed(Record("Button", content.Shown, content.tooltip)); }
		/// <summary>
		/// True only on the frame after the host presses it, where Unity's repeat button is true on
		/// every frame that it is held down.
		/// </summary>
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.IsPressed(Record("RepeatButton", text)); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, text, null, options); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUIControl c = Record("Toggle", text);
			c.Text = text + (value ? " [on]" : " [off]");
			return GUI.IsPressed(c) ? !value : value;
		}
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
		{
			int result = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				GUIControl c = Record("Toolbar", texts[i] + (i == selected ? " [selected]" : ""));
				if (GUI.IsPressed(c)) result = i;
			}
			return result;
		}
		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, int.MaxValue, options); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			string result = GUI.Typed(Record("TextField", text), text);
			return result != null && result.Length > maxLength ? result.Substring(0, maxLength) : result;
		}
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			string typed = GUI.Typed(Record("Slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)), null);
			return typed == null ? value : Mathf.Clamp(float.Parse(typed, System.Globalization.CultureInfo.InvariantCulture), leftValue, rightValue);
		}

		/// <summary>
		/// Layout groups, areas and spaces do nothing here, so layout controls get no ScreenRect
		/// and never set GUI.tooltip, unlike Unity, which places them and shows their tooltips.
		/// </summary>
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void BeginArea(Rect screenRect, Texture image) { }
		public static void BeginArea(Rect screenRect, Texture image, GUIStyle style) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
