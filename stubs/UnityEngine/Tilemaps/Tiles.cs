// Stands in for UnityEngine.Tilemaps.TileBase, Tile (with Tile.ColliderType), TileData and ITilemap,
// and for the 2d-extras UnityEngine.RuleTile: tile assets that fill TileData for a cell. RuleTile
// here applies no rules: it gives its default sprite and collider type. No animation, flags,
// transforms or refresh.
namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
    }

    public class Tile : TileBase
    {
        public enum ColliderType { None, Sprite, Grid }

        public Sprite sprite;
        public Color color = Color.white;
        public ColliderType colliderType = ColliderType.Sprite;

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = sprite;
            tileData.color = color;
            tileData.colliderType = colliderType;
        }
    }

    public struct TileData
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
        public Tile.ColliderType colliderType { get; set; }
    }

    /// <summary>The read view of a Tilemap that tiles get in GetTileData.</summary>
    public class ITilemap
    {
        readonly Tilemap map;

        internal ITilemap(Tilemap map) { this.map = map; }

        public TileBase GetTile(Vector3Int position) => map.GetTile(position);
        public T GetTile<T>(Vector3Int position) where T : TileBase => map.GetTile(position) as T;
    }
}

namespace UnityEngine
{
    using UnityEngine.Tilemaps;

    public class RuleTile : TileBase
    {
        public Sprite m_DefaultSprite;
        public Tile.ColliderType m_DefaultColliderType = Tile.ColliderType.Sprite;

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = m_DefaultSprite;
            tileData.color = Color.white;
            tileData.colliderType = m_DefaultColliderType;
        }
    }
}
