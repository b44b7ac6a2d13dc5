// Part of the engine stand-in: renderers, materials, text meshes and particle emitters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Renderer : Component
    {
        bool mEnabled = true;
        Material[] mShared = new Material[0];
        Material[] mMine = new Material[0];   // the instances this renderer made, slot by slot
        int mOwnerId;                         // another object's id after a clone: the clone then makes its own instances

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

        public Material sharedMaterial
        {
            get { return mShared.Length > 0 ? mShared[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mShared.Clone(); }
            set { mShared = value != null ? (Material[])value.Clone() : new Material[0]; mMine = new Material[mShared.Length]; mOwnerId = GetInstanceID(); }
        }

        /// <summary>This renderer's own copy of its first material (made on first use; a new one if it has none).</summary>
        public Material material
        {
            get
            {
                if (mShared.Length == 0) sharedMaterials = new Material[] { null };
                return materials[0];
            }
            set { sharedMaterial = value; }
        }

        /// <summary>This renderer's own copies of its materials.</summary>
        public Material[] materials
        {
            get
            {
                if (mOwnerId != GetInstanceID()) { mShared = (Material[])mShared.Clone(); mMine = new Material[mShared.Length]; mOwnerId = GetInstanceID(); }
                for (int i = 0; i < mShared.Length; i++)
                {
                    if (mShared[i] != null && mShared[i] == mMine[i]) continue;
                    Material m = mShared[i] != null ? new Material(mShared[i]) : new Material();
                    if (mShared[i] != null) m.name = mShared[i].name + " (Instance)";
                    mShared[i] = mMine[i] = m;
                }
                return (Material[])mShared.Clone();
            }
            set { sharedMaterials = value; }
        }

        /// <summary>World box: the text of a TextMesh, else the BoxCollider, else a unit box.</summary>
        public virtual Bounds bounds
        {
            get
            {
                TextMesh tm = GetComponent<TextMesh>();
                if (tm != null) return tm.WorldBounds();
                BoxCollider bc = GetComponent<BoxCollider>();
                if (bc != null) return bc.bounds;
                // Unity takes a renderer's bounds from the mesh it draws; no mesh is read here.
                return WorldBox.Of(transform, Vector3.zero, Vector3.one);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] mPoints = new Vector3[0];
        int mOwnerId;

        public bool useWorldSpace = true;
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;

        void Own()
        {
            if (mOwnerId != GetInstanceID()) { mPoints = (Vector3[])mPoints.Clone(); mOwnerId = GetInstanceID(); }
        }

        public int positionCount { get { return mPoints.Length; } }

        public void SetVertexCount(int count)
        {
            Own();
            Array.Resize(ref mPoints, Math.Max(0, count));
        }

        public void SetPosition(int index, Vector3 position)
        {
            Own();
            if (index >= 0 && index < mPoints.Length) mPoints[index] = position;
            else Debug.LogError("SetPosition index out of bounds!");
        }

        public Vector3 GetPosition(int index) { return mPoints[index]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

        public override Bounds bounds
        {
            get
            {
                if (mPoints.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Matrix4x4 m = useWorldSpace ? Matrix4x4.identity : WorldBox.LocalToWorld(transform);
                Bounds b = new Bounds(m.MultiplyPoint3x4(mPoints[0]), Vector3.zero);
                foreach (Vector3 p in mPoints) b.Encapsulate(m.MultiplyPoint3x4(p));
                return b;
            }
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// This is a public, writable field here, and every shader starts at 2000. Unity's
        /// Shader.renderQueue is read-only and comes from the shader source.
        /// </summary>
        public int renderQueue = 2000;
        /// <summary>
        /// Always true here, whereas Unity's answer depends on the graphics hardware.
        /// </summary>
        public bool isSupported { get { return true; } }

        /// <summary>Every shader name is known: gives a shader of that name.</summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    /// <summary>Named properties (textures with scale and offset, colours, floats) on a shader.</summary>
    public class Material : Object
    {
        Dictionary<string, object> mProps = new Dictionary<string, object>();
        int mOwnerId;   // another object's id after a clone: the clone then copies the properties before its first write
        int mRenderQueue = -1;

        public Shader shader;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// The string is taken as a shader name here, whereas Unity's constructor of this form
        /// takes the source text of a shader.
        /// </summary>
        public Material(string contents) { shader = Shader.Find(contents); }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mRenderQueue = source.mRenderQueue;
            mProps = new Dictionary<string, object>(source.mProps);
        }

        object Get(string key) { object v; return mProps.TryGetValue(key, out v) ? v : null; }

        void Set(string key, object value)
        {
            if (mOwnerId != GetInstanceID()) { mProps = new Dictionary<string, object>(mProps); mOwnerId = GetInstanceID(); }
            mProps[key] = value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        /// <summary>The shader's queue (2000) unless set.</summary>
        public int renderQueue
        {
            get { return mRenderQueue >= 0 ? mRenderQueue : (shader != null ? shader.renderQueue : 2000); }
            set { mRenderQueue = value; }
        }

        /// <summary>_MainTex and _Color, and any property set.</summary>
        public bool HasProperty(string propertyName)
        {
            // Unity asks the shader which properties it declares, but this never looks at the
            // shader. Each stored key has its kind prefix cut off before comparing, so a colour
            // set as _Tint makes HasProperty("_Tint") true.
            if (propertyName == "_MainTex" || propertyName == "_Color") return true;
            foreach (string key in mProps.Keys)
                if (key.Substring(key.IndexOf(':') + 1) == propertyName) return true;
            return false;
        }

        public Texture GetTexture(string propertyName) { return Get("tex:" + propertyName) as Texture; }
        public void SetTexture(string propertyName, Texture texture) { Set("tex:" + propertyName, texture); }
        public Vector2 GetTextureScale(string propertyName) { object v = Get("scale:" + propertyName); return v != null ? (Vector2)v : Vector2.one; }
        public void SetTextureScale(string propertyName, Vector2 scale) { Set("scale:" + propertyName, scale); }
        public Vector2 GetTextureOffset(string propertyName) { object v = Get("offset:" + propertyName); return v != null ? (Vector2)v : Vector2.zero; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { Set("offset:" + propertyName, offset); }
        public Color GetColor(string propertyName) { object v = Get("color:" + propertyName); return v != null ? (Color)v : Color.white; }
        public void SetColor(string propertyName, Color color) { Set("color:" + propertyName, color); }
        public float GetFloat(string propertyName) { object v = Get("float:" + propertyName); return v != null ? (float)v : 0f; }
        public void SetFloat(string propertyName, float value) { Set("float:" + propertyName, value); }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1f;
        public int fontSize;
        public float lineSpacing = 1f;
        public TextAnchor anchor = TextAnchor.UpperLeft;

        /// <summary>
        /// The text's world box: a character is half an em wide and a line one em (times lineSpacing) high,
        /// where an em is a tenth of the font size (16 when 0) times characterSize; placed by anchor.
        /// </summary>
        internal Bounds WorldBounds()
        {
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.TrimEnd('\r').Length);
            float em = 0.1f * (fontSize > 0 ? fontSize : 16) * characterSize;
            float w = longest * em * 0.5f, h = lines.Length * em * lineSpacing;
            int col = (int)anchor % 3, row = (int)anchor / 3;
            Vector3 center = new Vector3(w / 2f - col * w / 2f, -h / 2f + row * h / 2f, 0);
            return WorldBox.Of(transform, center, new Vector3(w, h, 0));
        }
    }

    public class GUIText : Behaviour
    {
        Material mMaterial;

        public string text = "";
        public int fontSize;
        public TextAnchor anchor = TextAnchor.UpperLeft;

        public Material material
        {
            get { if (mMaterial == null) mMaterial = new Material(); return mMaterial; }
            set { mMaterial = value; }
        }
    }

    public class ParticleEmitter : Component
    {
        bool mEnabled = true;

        /// <summary>
        /// This is only a flag in this stub, which makes no particles. Unity's emitter emits
        /// particles while it is true.
        /// </summary>
        public bool emit = true;
        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
    }
}
