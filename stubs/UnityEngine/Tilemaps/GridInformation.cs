// Stands in for the 2d-extras UnityEngine.Tilemaps.GridInformation: records the cell positions given
// an int property of a name (not the value), and GetAllPositions(name) gives them in the order they
// were first set. No string/object/color properties, no erase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class GridInformation : MonoBehaviour
    {
        [Serializable]
        class Entry
        {
            public Vector3Int position;
            public string name;
        }

        [SerializeField] List<Entry> m_Entries = new List<Entry>();

        Entry Find(Vector3Int position, string name)
        {
            foreach (var e in m_Entries)
                if (e.name == name && e.position.x == position.x && e.position.y == position.y && e.position.z == position.z)
                    return e;
            return null;
        }

        bool Set(Vector3Int position, string name)
        {
            if (Find(position, name) == null) m_Entries.Add(new Entry { position = position, name = name });
            return true;
        }

        public bool SetPositionProperty(Vector3Int position, string name, int positionProperty) => Set(position, name);

        public Vector3Int[] GetAllPositions(string propertyName)
        {
            var list = new List<Vector3Int>();
            foreach (var e in m_Entries)
                if (e.name == propertyName) list.Add(e.position);
            return list.ToArray();
        }
    }
}
