// Stand-in for Unity's Renderer, MeshRenderer and SpriteRenderer (nothing is drawn: materials, sprite, colour and
// size are kept; reading .material gives this renderer its own copy of the shared material, as Unity does).
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool ownsMaterial;

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set
            {
                if (shared.Length == 0)
                    shared = new Material[1];
                shared[0] = value;
                ownsMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    var source = sharedMaterial;
                    var copy = source != null ? new Material(source) { name = source.name + " (Instance)" } : new Material(Shader.Find("Standard"));
                    sharedMaterial = copy;
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite spriteValue;
        Vector2? sizeValue;

        public Sprite sprite
        {
            get => spriteValue;
            set => spriteValue = value;
        }

        public Color color { get; set; } = Color.white;

        // The drawn size: the sprite's own size unless set (Unity uses a set size in Sliced and Tiled modes).
        public Vector2 size
        {
            get => sizeValue ?? (spriteValue != null ? (Vector2)spriteValue.bounds.size : Vector2.zero);
            set => sizeValue = value;
        }
    }
}
