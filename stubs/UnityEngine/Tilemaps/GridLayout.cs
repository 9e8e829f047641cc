// Stands in for UnityEngine.GridLayout and UnityEngine.Grid: a rectangular grid of 1x1 cells whose
// origin is the transform's position. Rotation and scale of the transform are ignored, there is one
// cell layer (cell z is always 0), and no other cell layouts or swizzles.
using System;

namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        public Vector3 CellToLocal(Vector3Int cellPosition) => new Vector3(cellPosition.x, cellPosition.y, 0f);

        public Vector3 CellToLocalInterpolated(Vector3 cellPosition) => new Vector3(cellPosition.x, cellPosition.y, 0f);

        public Vector3 LocalToWorld(Vector3 localPosition) => transform.position + localPosition;

        public Vector3 WorldToLocal(Vector3 worldPosition) => worldPosition - transform.position;

        /// <summary>The cell holding the point: floor of the local x and y.</summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var l = WorldToLocal(worldPosition);
            return new Vector3Int((int)Math.Floor(l.x), (int)Math.Floor(l.y), 0);
        }

        public Vector3 GetCellCenterLocal(Vector3Int position) => CellToLocal(position) + new Vector3(0.5f, 0.5f, 0f);
    }

    public class Grid : GridLayout { }
}
