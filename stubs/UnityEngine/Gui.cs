// Part of the engine stand-in: immediate-mode GUI (GUI, GUILayout) that records what it draws and replays scripted input.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the immediate-mode GUI without rendering anything. The GUI and GUILayout controls
    /// all funnel into Draw, DoButton, DoToggle, DoField and DoValue. These append lines to a
    /// per-frame transcript and answer from queued clicks and texts, while GUISkin resolves styles
    /// by name for the string-to-GUIStyle conversion. BeginFrame must run before each OnGUI pass to
    /// clear the transcript, the last label and the per-frame flags. Reset also drops the default
    /// skin, the depth and any pending input. Styles and layout options are accepted but shape
    /// nothing.
    /// </summary>
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIContent
    {
        public string text = "";
        public string tooltip = "";
        public Texture image;

        public static GUIContent none { get { return new GUIContent(""); } }

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) { text = src.text; tooltip = src.tooltip; image = src.image; }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public int fontSize;
        public bool wordWrap;
        public float fixedWidth;
        public float fixedHeight;
        public bool stretchWidth = true;
        public bool stretchHeight;

        public static GUIStyle none { get { return new GUIStyle(); } }

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
            alignment = other.alignment; fontSize = other.fontSize; wordWrap = other.wordWrap;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
        }

        static GUIStyleState Copy(GUIStyleState s)
        {
            GUIStyleState c = new GUIStyleState();
            c.textColor = s.textColor;
            c.background = s.background;
            return c;
        }

        internal static GUIStyle Named(string name, TextAnchor alignment)
        {
            GUIStyle s = new GUIStyle();
            s.name = name;
            s.alignment = alignment;
            s.normal.textColor = Color.white;
            return s;
        }

        /// <summary>The style of that name in the current skin.</summary>
        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

        public override string ToString() { return string.Format("GUIStyle '{0}'", name); }
    }

    public class GUISkin : Object
    {
        public GUIStyle box = GUIStyle.Named("box", TextAnchor.UpperCenter);
        public GUIStyle button = GUIStyle.Named("button", TextAnchor.MiddleCenter);
        public GUIStyle label = GUIStyle.Named("label", TextAnchor.UpperLeft);
        public GUIStyle textField = GUIStyle.Named("textfield", TextAnchor.UpperLeft);
        public GUIStyle textArea = GUIStyle.Named("textarea", TextAnchor.UpperLeft);
        public GUIStyle toggle = GUIStyle.Named("toggle", TextAnchor.UpperLeft);
        public GUIStyle window = GUIStyle.Named("window", TextAnchor.UpperCenter);
        public GUIStyle horizontalSlider = GUIStyle.Named("horizontalslider", TextAnchor.UpperLeft);
        public GUIStyle verticalScrollbar = GUIStyle.Named("verticalscrollbar", TextAnchor.UpperLeft);
        public GUIStyle scrollView = GUIStyle.Named("scrollview", TextAnchor.UpperLeft);
        public GUIStyle[] customStyles = new GUIStyle[0];

        /// <summary>By name, ignoring case, among the built-in then the custom styles; null if none.</summary>
        public GUIStyle FindStyle(string styleName)
        {
            GUIStyle[] builtIn = { box, button, label, textField, textArea, toggle, window, horizontalSlider, verticalScrollbar, scrollView };
            foreach (GUIStyle[] group in new[] { builtIn, customStyles })
                foreach (GUIStyle s in group)
                    if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }

        /// <summary>FindStyle; a skin lacking the style (a blank placeholder) gives a plain style of that name.</summary>
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            // Unity's GetStyle logs a warning and returns the skin's error style when the name is
            // missing. This stub stays silent and returns a fresh style.
            if (s == null) { s = new GUIStyle(); s.name = styleName; }
            return s;
        }
    }

    public sealed class GUILayoutOption
    {
        public readonly string type;
        public readonly float value;

        internal GUILayoutOption(string type, float value) { this.type = type; this.value = value; }
    }

    /// <summary>
    /// Controls draw nothing: each records a line "Control: caption" in the frame's transcript (StandIn.GuiTranscript).
    /// A caption is the content's text, else "[image name]", else its tooltip. A click queued by StandIn.QueueClick
    /// for a caption makes the next enabled Button (or Toggle) with it return true (flip) once; text queued by
    /// StandIn.QueueText is returned by the next TextField/TextArea drawn after the named Label.
    /// </summary>
    public static class GUI
    {
        static GUISkin sSkin;
        static GUISkin sDefaultSkin;

        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static Color contentColor = Color.white;
        public static int depth;
        public static bool enabled = true;
        public static bool changed;
        /// <summary>
        /// It is reset each frame but never applied: Hover tests the raw Rect, whereas Unity
        /// transforms drawing and mouse input by this matrix.
        /// </summary>
        public static Matrix4x4 matrix = Matrix4x4.identity;

        /// <summary>The tooltip of the hovered control with a Rect drawn this frame ("" if none).</summary>
        public static string tooltip = "";

        /// <summary>The current skin; setting null brings back the default one.</summary>
        public static GUISkin skin
        {
            get
            {
                if (sSkin == null)
                {
                    if (sDefaultSkin == null) sDefaultSkin = new GUISkin();
                    sSkin = sDefaultSkin;
                }
                return sSkin;
            }
            set { sSkin = value; }
        }

        internal static List<string> sLines = new List<string>();
        internal static List<string> sClicks = new List<string>();
        internal static List<KeyValuePair<string, string>> sTexts = new List<KeyValuePair<string, string>>();
        static string sLastLabel;

        /// <summary>Starts a GUI frame: the per-frame state as the engine resets it before OnGUI.</summary>
        internal static void BeginFrame()
        {
            sLines = new List<string>();
            sLastLabel = null;
            sSkin = null;
            color = backgroundColor = contentColor = Color.white;
            enabled = true;
            changed = false;
            matrix = Matrix4x4.identity;
            tooltip = "";
        }

        internal static void Reset()
        {
            BeginFrame();
            sDefaultSkin = null;
            depth = 0;
            sClicks.Clear();
            sTexts.Clear();
        }

        internal static GUIContent C(string text) { return new GUIContent(text ?? ""); }
        internal static GUIContent C(Texture image) { return new GUIContent(image); }

        static string Caption(GUIContent c)
        {
            if (!string.IsNullOrEmpty(c.text)) return c.text;
            if (c.image != null) return "[" + c.image.name + "]";
            return c.tooltip ?? "";
        }

        static void Hover(GUIContent c, Rect? r)
        {
            if (r == null || string.IsNullOrEmpty(c.tooltip)) return;
            Vector3 m = Input.mousePosition;
            if (r.Value.Contains(new Vector2(m.x, Screen.height - m.y))) tooltip = c.tooltip;
        }

        internal static void Draw(string kind, GUIContent c, Rect? r)
        {
            sLines.Add(kind + ": " + Caption(c));
            if (kind == "Label") sLastLabel = c.text;
            Hover(c, r);
        }

        internal static bool DoButton(GUIContent c, Rect? r)
        {
            Draw("Button", c, r);
            return enabled && sClicks.Remove(Caption(c));
        }

        internal static bool DoToggle(bool value, GUIContent c, Rect? r)
        {
            string caption = Caption(c);
            if (enabled && sClicks.Remove(caption)) { value = !value; changed = true; }
            sLines.Add("Toggle: " + (value ? "[x] " : "[ ] ") + caption);
            Hover(c, r);
            return value;
        }

        internal static string DoField(string kind, string text)
        {
            string value = text ?? "";
            for (int i = 0; enabled && i < sTexts.Count; i++)
            {
                if (sTexts[i].Key != null && sTexts[i].Key != sLastLabel) continue;
                value = sTexts[i].Value;
                sTexts.RemoveAt(i);
                changed = true;
                break;
            }
            sLines.Add(kind + ": " + value);
            return value;
        }

        internal static float DoValue(string kind, float value)
        {
            sLines.Add(kind + ": " + value.ToString(CultureInfo.InvariantCulture));
            return value;
        }

        public static bool Button(Rect position, string text) { return DoButton(C(text), position); }
        public static bool Button(Rect position, GUIContent content) { return DoButton(content, position); }
        public static bool Button(Rect position, Texture image) { return DoButton(C(image), position); }
        /// <summary>
        /// The style argument is ignored here, as in the other styled overloads of this class,
        /// whereas Unity draws and measures the control with it.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(C(text), position); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(content, position); }

        public static void Label(Rect position, string text) { Draw("Label", C(text), position); }
        public static void Label(Rect position, GUIContent content) { Draw("Label", content, position); }
        public static void Label(Rect position, Texture image) { Draw("Label", C(image), position); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", C(text), position); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw("Label", content, position); }

        public static void Box(Rect position, string text) { Draw("Box", C(text), position); }
        public static void Box(Rect position, GUIContent content) { Draw("Box", content, position); }
        public static void Box(Rect position, Texture image) { Draw("Box", C(image), position); }
        public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", C(text), position); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { Draw("Box", content, position); }

        public static void DrawTexture(Rect position, Texture image) { Draw("DrawTexture", C(image), position); }

        public static string TextField(Rect position, string text) { return DoField("TextField", text); }
        public static string TextField(Rect position, string text, GUIStyle style) { return DoField("TextField", text); }
        public static string TextArea(Rect position, string text) { return DoField("TextArea", text); }

        public static bool Toggle(Rect position, bool value, string text) { return DoToggle(value, C(text), position); }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return DoToggle(value, content, position); }

        /// <summary>
        /// Empty here, whereas Unity makes later Rects relative to the group and clips them, so
        /// Hover treats Rects inside a group as screen coordinates.
        /// </summary>
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }

    /// <summary>Automatic layout: groups and options place nothing; controls record and answer as GUI's do.</summary>
    public static class GUILayout
    {
        /// <summary>
        /// Options only carry a type name and a value. No layout call here reads them, whereas
        /// Unity's layout uses them to size controls.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1 : 0); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1 : 0); }

        /// <summary>
        /// Empty here. In Unity these open layout groups, and unbalanced Begin/End pairs raise
        /// errors; this stub places nothing and checks no pairing.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// Returns the position unchanged, because no user scrolling happens in this stub, whereas
        /// Unity gives back the scrolled position.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        /// <summary>
        /// Passes no Rect, so layout controls never set GUI.tooltip, unlike Unity, where a hovered
        /// layout control does.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DoButton(GUI.C(text), null); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.DoButton(content, null); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.DoButton(GUI.C(image), null); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(GUI.C(text), null); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(content, null); }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("Label", GUI.C(text), null); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { GUI.Draw("Label", content, null); }
        public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Draw("Label", GUI.C(image), null); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("Label", GUI.C(text), null); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("Label", content, null); }

        public static void Box(string text, params GUILayoutOption[] options) { GUI.Draw("Box", GUI.C(text), null); }
        public static void Box(GUIContent content, params GUILayoutOption[] options) { GUI.Draw("Box", content, null); }
        public static void Box(Texture image, params GUILayoutOption[] options) { GUI.Draw("Box", GUI.C(image), null); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("Box", GUI.C(text), null); }
        public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("Box", content, null); }

        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DoField("TextField", text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoField("TextField", text); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.DoField("TextArea", text); }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoField("TextArea", text); }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.DoToggle(value, GUI.C(text), null); }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return GUI.DoToggle(value, content, null); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoToggle(value, GUI.C(text), null); }

        /// <summary>The value kept within its range (nothing drags in the stand-in).</summary>
        public static float VerticalScrollbar(float value, float size, float topValue, float bottomValue, params GUILayoutOption[] options)
        {
            float lo = Math.Min(topValue, bottomValue), hi = Math.Max(lo, Math.Max(topValue, bottomValue) - size);
            return GUI.DoValue("VerticalScrollbar", Mathf.Clamp(value, lo, hi));
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return GUI.DoValue("HorizontalSlider", Mathf.Clamp(value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue)));
        }
    }
}
