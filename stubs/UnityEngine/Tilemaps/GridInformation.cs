// Stands in for the 2d-extras UnityEngine.Tilemaps.GridInformation: int properties stored
// per cell position and name, and GetAllPositions(name) in the order they were first set. No
// string/object/color properties, no erase.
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
            public float value;
        }

        [SerializeField] List<Entry> m_Entries = new List<Entry>();

        Entry Find(Vector3Int position, string name)
        {
            foreach (var e in m_Entries)
                if (e.name == name && e.position.x == position.x && e.position.y == position.y && e.position.z == position.z)
                    return e;
            return null;
        }

        bool Set(Vector3Int position, string name, float value)
        {
            var e = Find(position, name);
            if (e == null) m_Entries.Add(new Entry { position = position, name = name, value = value });
            else e.value = value;
            return true;
        }

        public bool SetPositionProperty(Vector3Int position, string name, int positionProperty) => Set(position, name, positionProperty);

        public Vector3Int[] GetAllPositions(string propertyName)
        {
            var list = new List<Vector3Int>();
            foreach (var e in m_Entries)
                if (e.name == propertyName) list.Add(e.position);
            return list.ToArray();
        }
    }
}
