// Stands in for UnityEngine.Sprite: a named placeholder with local bounds (default: a 1x1 unit
// square centred on the pivot; the host may set others). It holds no texture or pixels.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>Extra: settable for the host, as sprite art is not loaded.</summary>
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

        /// <summary>Extra: a blank placeholder sprite.</summary>
        public Sprite(string name) { this.name = name; }
    }
}
