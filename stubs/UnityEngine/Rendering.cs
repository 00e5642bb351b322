// Stand-in for the game engine's rendering: bookkeeping only (sprites, renderers, textures,
// materials, text meshes); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        static readonly List<string> sortingLayers = new List<string> { "Default" };
        string layerName = "Default";

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        // Layers get their ids in the order their names are first seen; "Default" is 0.
        public string sortingLayerName
        {
            get => layerName;
            set { layerName = value ?? "Default"; if (!sortingLayers.Contains(layerName)) sortingLayers.Add(layerName); }
        }
        public int sortingLayerID => sortingLayers.IndexOf(layerName);
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        // The sprite's bounds (mirrored by the flips) through the transform, as an axis-aligned box.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds s = sprite.bounds;
                Vector3 c = s.center, e = s.extents;
                if (flipX) c.x = -c.x;
                if (flipY) c.y = -c.y;
                var b = new Bounds(transform.TransformPoint(c - e), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector2 pivot { get; private set; } // in pixels from the rect's bottom-left, as the engine reports it

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, pivot = Vector2.Scale(pivot, rect.size) };

        // Local bounds: rect size in units, placed so that the pivot is at the origin; 0.2 deep as in the engine.
        public Bounds bounds => new Bounds(
            new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }

        public void SetFloat(string name, float value) { }
        public void SetColor(string name, Color value) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    // Editor-only drawing: no-ops.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
