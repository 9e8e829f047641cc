// Stands in for UnityEngine.Tilemaps.Tilemap: tiles by cell on a GridLayout (cell size 1).
// Nothing is drawn and no colliders are made here. Extra: GetUsedPositions() lists the cells that hold a tile.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class Tilemap : GridLayout
    {
        // Kept as lists so Instantiate copies them; the index is rebuilt from them on demand.
        [SerializeField] List<Vector3Int> m_Positions = new List<Vector3Int>();
        [SerializeField] List<TileBase> m_Tiles = new List<TileBase>();
        [NonSerialized] Dictionary<(int, int, int), int> index;

        Dictionary<(int, int, int), int> Index
        {
            get
            {
                if (index == null || index.Count != m_Positions.Count)
                {
                    index = new Dictionary<(int, int, int), int>();
                    for (int i = 0; i < m_Positions.Count; i++) index[Key(m_Positions[i])] = i;
                }
                return index;
            }
        }

        static (int, int, int) Key(Vector3Int p) => (p.x, p.y, p.z);

        /// <summary>A null tile removes the cell's tile.</summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            var idx = Index;
            var key = Key(position);
            if (idx.TryGetValue(key, out int i))
            {
                if (tile != null) { m_Tiles[i] = tile; return; }
                int last = m_Positions.Count - 1;
                m_Positions[i] = m_Positions[last];
                m_Tiles[i] = m_Tiles[last];
                idx[Key(m_Positions[i])] = i;
                m_Positions.RemoveAt(last);
                m_Tiles.RemoveAt(last);
                idx.Remove(key);
            }
            else if (tile != null)
            {
                idx[key] = m_Positions.Count;
                m_Positions.Add(position);
                m_Tiles.Add(tile);
            }
        }

        public TileBase GetTile(Vector3Int position) => Index.TryGetValue(Key(position), out int i) ? m_Tiles[i] : null;

        public void ClearAllTiles()
        {
            m_Positions.Clear();
            m_Tiles.Clear();
            index = null;
        }

        /// <summary>Extra: the cells that hold a tile.</summary>
        public List<Vector3Int> GetUsedPositions() => new List<Vector3Int>(m_Positions);
    }
}
