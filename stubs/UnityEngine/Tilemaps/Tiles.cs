// Stands in for UnityEngine.Tilemaps.TileBase, Tile (with Tile.ColliderType), TileData and ITilemap,
// and for the 2d-extras UnityEngine.RuleTile: tile assets. Tile is a plain asset; RuleTile fills TileData
// for a cell and applies no rules: it gives its default collider type. Nothing here calls
// GetTileData or makes an ITilemap. No animation, flags, transforms or refresh.
namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
    }

    public class Tile : TileBase
    {
        public enum ColliderType { None, Sprite }
    }

    public struct TileData
    {
        public Tile.ColliderType colliderType { get; set; }
    }

    /// <summary>The read view of a Tilemap that tiles get in GetTileData.</summary>
    public class ITilemap
    {
        readonly Tilemap map;

        public TileBase GetTile(Vector3Int position) => map.GetTile(position);
    }
}

namespace UnityEngine
{
    using UnityEngine.Tilemaps;

    public class RuleTile : TileBase
    {
        public Tile.ColliderType m_DefaultColliderType = Tile.ColliderType.Sprite;

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.colliderType = m_DefaultColliderType;
        }
    }
}
