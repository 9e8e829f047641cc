/*
 * A rule tile that keeps the collider from the base rules only when the same tile sits directly
 * above it. Any other cell above, including an empty one, removes the collider.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

[Serializable]
[CreateAssetMenu(menuName = "Tile/WallTile")]
public class WallTile : RuleTile
{
public override void GetTileData (Vector3Int position, ITilemap tileMap, ref TileData tileData)
    {
        base.GetTileData (position, tileMap, ref tileData);
        TileBase overLay = tileMap.GetTile(position + Vector3Int.up);
        // A wall column's top tile therefore gets no collider, while the tiles below it keep
        // theirs.
        if (overLay == null || overLay != this)
        {
            tileData.colliderType = Tile.ColliderType.None;
        }
    }

    /// <summary>
    /// True only when the cell holds this very tile asset. Empty cells and other tiles give false.
    /// </summary>
    bool TileValue(ITilemap tileMap, Vector3Int position)
    {
        TileBase tile = tileMap.GetTile(position);
        return tile != null && tile == this;
    }
}
