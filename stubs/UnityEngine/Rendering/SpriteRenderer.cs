// Stands in for UnityEngine.SpriteRenderer: a record of the sprite and color.
// Nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
