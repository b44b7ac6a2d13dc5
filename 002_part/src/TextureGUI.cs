/*
 * Estimates how much memory the main textures of enabled renderers use, and shows the result as a
 * debug GUI element. UpdateGUI rebuilds a text report through GetTextureInfo, and DisplayGUI draws
 * whatever string was last built. Both static scans collect the distinct Texture2D and
 * RenderTexture objects in each "_MainTex" slot. Each texture is sized as width × height × bits
 * per pixel, rounded up to whole bytes. GetTextureMemory returns only the sum, while
 * GetTextureInfo lists textures largest first and ends with a total. Formats missing from the
 * lookup tables log an error and count as zero bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TextureGUI : DebugGUI.Element
{
    /// <summary>
    /// Last report built by UpdateGUI; empty until the first update runs.
    /// </summary>
    private string textureInfo = String.Empty;

    public TextureGUI()
    {

    }

    public int Order()
    {
        return 25;
    }

    /// <summary>
    /// Rescans the whole scene on every call, so cost grows with the number of renderers and
    /// materials.
    /// </summary>
    public void UpdateGUI(bool inMenu)
    {
        textureInfo = GetTextureInfo();
    }

    public void DisplayGUI(bool inMenu)
    {
        GUILayout.Box(textureInfo);
    }

    // Dumb / slow method. Works for now...
    public static int GetTextureMemory()
    {
        // FindObjectsOfType returns only components on active GameObjects; disabled renderers are
        // skipped below.
        UnityEngine.Object[] renderers = UnityEngine.Object.FindObjectsOfType(typeof(Renderer));
        // Sets ensure a texture shared by several materials or renderers is counted once.
        HashSet<Texture2D> textures = new HashSet<Texture2D>();
        HashSet<RenderTexture> renderTextures = new HashSet<RenderTexture>();

        int bytes = 0;

        foreach (UnityEngine.Object obj in renderers)
        {
            Renderer renderer = obj as Renderer;
            if (!renderer.enabled)
            {
                continue;
            }

            // sharedMaterials reads the assets without creating per-renderer material copies, as
            // the materials property would.
            foreach (Material material in renderer.sharedMaterials)
            {
                if (!material.HasProperty("_MainTex"))
                {
                    continue;
                }

                // An empty slot yields null, both casts then fail, and nothing is added.
                Texture texture = material.GetTexture("_MainTex");
                Texture2D texture2D = texture as Texture2D;
                // Other texture kinds, such as cubemaps, match neither cast and are ignored.
                RenderTexture renderTexture = texture as RenderTexture;

                if (texture2D != null)
                {
                    textures.Add(texture2D);
                }

                if (renderTexture != null)
                {
                    renderTextures.Add(renderTexture);
                }
            }
        }

        foreach (Texture2D texture in textures)
        {
            int pixels = texture.width * texture.height;
            int bitsPerPixel = GetBitsPerPixel(texture.format);
            // Counts only the base level, with no mipmaps. For example, a 256x256 texture at 4
            // bits is (65536*4+7)/8 = 32768 bytes. A 3x3 texture at 2 bits is 18 bits, which
            // rounds up to (18+7)/8 = 3 bytes.
            int bytesForTexture = (pixels * bitsPerPixel + 7) / 8;
            bytes += bytesForTexture;
        }

        foreach (RenderTexture renderTexture in renderTextures)
        {
            int pixels = renderTexture.width * renderTexture.height;
            int bitsPerPixel = GetBitsPerPixel(renderTexture.format);
            int bytesForTexture = (pixels * bitsPerPixel + 7) / 8;
            bytes += bytesForTexture;
        }

        return bytes;
    }

    /// <summary>
    /// Only two render-texture formats are sized; any other format logs an error and adds 0 bytes.
    /// </summary>
    private static int GetBitsPerPixel(RenderTextureFormat format)
    {
        switch (format)
        {
            case RenderTextureFormat.ARGB32: return 32;
            case RenderTextureFormat.ARGBHalf: return 64;
            // Depth gets its own message but the same zero result.
            case RenderTextureFormat.Depth:
                Debug.LogError("Can't handle Depth render texture");
                return 0;
            default:
                Debug.LogError("Unknown texture format: " + format.ToString());
                return 0;
        }
    }

    /// <summary>
    /// Block-compressed formats are given as an average per pixel. For example, DXT1 packs each 4x4
    /// block into 64 bits, which is 4 bits per pixel.
    /// </summary>
    private static int GetBitsPerPixel(TextureFormat format)
    {
        switch (format)
        {
            case TextureFormat.ARGB32:
            case TextureFormat.RGBA32:
                return 32;

            case TextureFormat.RGB24:
                return 24;

            case TextureFormat.RGB565:
            case TextureFormat.ARGB4444:
                return 16;

            case TextureFormat.Alpha8:
                return 8;

            case TextureFormat.PVRTC_RGBA4:
            case TextureFormat.PVRTC_RGB4:
                return 4;

            case TextureFormat.PVRTC_RGB2:
            case TextureFormat.PVRTC_RGBA2:
                return 2; // is this right?

            case TextureFormat.DXT5:
                return 8;

            case TextureFormat.DXT1:
                return 4;

            // Not sure about these ...
            case TextureFormat.ETC_RGB4:
                return 4;

            // The error is logged on every scan, so it repeats with each UpdateGUI call.
            default:
                Debug.LogError("Unknown texture format: " + format.ToString());
                return 0;
        }
    }

    public static string GetTextureInfo()
    {
        UnityEngine.Object[] renderers = UnityEngine.Object.FindObjectsOfType(typeof(Renderer));
        HashSet<Texture2D> textures = new HashSet<Texture2D>();
        HashSet<RenderTexture> renderTextures = new HashSet<RenderTexture>();

        foreach (UnityEngine.Object obj in renderers)
        {
            Renderer renderer = obj as Renderer;
            if (!renderer.enabled)
            {
                continue;
            }

            foreach (Material material in renderer.sharedMaterials)
            {
                if (!material.HasProperty("_MainTex"))
                {
                    continue;
                }

                Texture texture = material.GetTexture("_MainTex");
                Texture2D texture2D = texture as Texture2D;
                RenderTexture renderTexture = texture as RenderTexture;

                if (texture2D != null)
                {
                    textures.Add(texture2D);
                }

                if (renderTexture != null)
                {
                    renderTextures.Add(renderTexture);
                }
            }
        }

        // Key is the byte size and Value is the texture name; two textures with the same name
        // still get separate entries.
        List<KeyValuePair<int, string>> sizes = new List<KeyValuePair<int, string>>();

        foreach (Texture2D texture in textures)
        {
            int pixels = texture.width * texture.height;
            int bitsPerPixel = GetBitsPerPixel(texture.format);
            int bytes = (pixels * bitsPerPixel + 7) / 8;
            KeyValuePair<int, string> kvp = new KeyValuePair<int, string>(bytes, texture.name);
            sizes.Add(kvp);
        }

        foreach (RenderTexture renderTexture in renderTextures)
        {
            int pixels = renderTexture.width * renderTexture.height;
            int bitsPerPixel = GetBitsPerPixel(renderTexture.format);
            int bytes = (pixels * bitsPerPixel + 7) / 8;
            KeyValuePair<int, string> kvp = new KeyValuePair<int, string>(bytes, renderTexture.name);
            sizes.Add(kvp);
        }

        // Sorts largest first. List.Sort is unstable, so textures of equal size may appear in any
        // order.
        sizes.Sort(new ReverseTextureSizeComparer());

        StringBuilder builder = new StringBuilder();
        int totalSize = 0;
        foreach (KeyValuePair<int, string> kvp in sizes)
        {
            int value = kvp.Key;
            totalSize += value;
            // "{0,-10}" left-aligns the size in ten characters, for example "32768     :Grass".
            builder.AppendLine(String.Format("{0,-10}:{1}", value, kvp.Value));
        }
        builder.AppendLine("Total:" + totalSize);

        // TrimEnd drops the newline left by the last AppendLine.
        return builder.ToString().TrimEnd();
    }

    public static void LogTextures()
    {
        Debug.Log(GetTextureInfo());
    }

    class ReverseTextureSizeComparer : IComparer<KeyValuePair<int, string>>
    {
        /// <summary>
        /// Inverts numeric order, so the larger Key sorts first. Comparing 100 with 50 returns -1.
        /// </summary>
        int IComparer<KeyValuePair<int, string>>.Compare(KeyValuePair<int, string> x, KeyValuePair<int, string> y)
        {
            if (x.Key == y.Key)
            {
                return 0;
            }

            return x.Key > y.Key ? -1 : 1;
        }
    }
}
