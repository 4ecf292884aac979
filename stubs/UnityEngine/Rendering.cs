// Stand-in for Unity's rendering types: Camera (orthographic point conversions as plain math),
// Canvas, SpriteRenderer, Sprite, Texture2D, Material, RenderSettings, DynamicGI and FogMode.
// Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera looking down the z axis over the whole screen.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Only the camera's position is used here and its rotation is ignored, whereas Unity
        /// converts points through the camera's full view and projection.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(
                center.x + (position.x - 0.5f) * 2f * HalfWidth,
                center.y + (position.y - 0.5f) * 2f * orthographicSize,
                center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(
                ((position.x - center.x) / (2f * HalfWidth) + 0.5f) * Screen.width,
                ((position.y - center.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                position.z - center.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        private float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public bool flipX { get; set; }
    }

    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }

        /// <summary>
        /// A sprite showing the texture, named after it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are dropped and the sprite keeps no link to the texture, whereas
            // Unity's Sprite reports them through its rect, pivot and texture properties.
            return new Sprite { name = texture.name };
        }
    }

    public sealed class Texture2D : Object
    {
        internal Texture2D()
        {
        }

        public int width { get; private set; }

        public int height { get; private set; }

        /// <summary>
        /// Reads the size from a PNG, JPEG or GIF header; null for anything else.
        /// </summary>
        internal static Texture2D FromImage(byte[] bytes)
        {
            if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                return new Texture2D { width = BigEndian(bytes, 16), height = BigEndian(bytes, 20) };
            }
            if (bytes.Length >= 10 && bytes[0] == 'G' && bytes[1] == 'I' && bytes[2] == 'F')
            {
                return new Texture2D { width = bytes[6] | (bytes[7] << 8), height = bytes[8] | (bytes[9] << 8) };
            }
            if (bytes.Length >= 4 && bytes[0] == 0xFF && bytes[1] == 0xD8)
            {
                var i = 2;
                while (i + 9 < bytes.Length && bytes[i] == 0xFF)
                {
                    var marker = bytes[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        return new Texture2D { height = (bytes[i + 5] << 8) | bytes[i + 6], width = (bytes[i + 7] << 8) | bytes[i + 8] };
                    }
                    i += 2 + ((bytes[i + 2] << 8) | bytes[i + 3]);
                }
            }
            return null;
        }

        private static int BigEndian(byte[] bytes, int offset)
        {
            return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
        }
    }

    public sealed class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        internal Material()
        {
        }

        public void SetColor(string name, Color color)
        {
            _colors[name] = color;
        }
    }

    public enum FogMode
    {
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static float ambientIntensity { get; set; }
        public static float haloStrength { get; set; }
        public static float flareStrength { get; set; }
        public static Material skybox { get; set; }
        public static float reflectionIntensity { get; set; }
    }

    public static class DynamicGI
    {
        /// <summary>
        /// Nothing is lit, so there is nothing to update.
        /// </summary>
        public static void UpdateEnvironment()
        {
        }
    }
}
