// Stands in for UnityEngine.LayerMask: a bit mask of layers (implicit int conversions) and
// the project's fixed layer table: 0 Default, 1 TransparentFX, 2 Ignore Raycast, 4 Water, 5 UI,
// 8 Player, 9 Enemy, 10 Wall, 11 Key, 12 MoveItem, 13 PlayerBullet, 14 EnemyBullet, 15 Item, 16 Floor.
// Does not do: editing the table at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Player", 8 }, { "Enemy", 9 }, { "Wall", 10 }, { "Key", 11 }, { "MoveItem", 12 },
            { "PlayerBullet", 13 }, { "EnemyBullet", 14 }, { "Item", 15 }, { "Floor", 16 },
        };

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>Layer index of the name, -1 if the table has no such layer.</summary>
        public static int NameToLayer(string layerName) =>
            layerName != null && layers.TryGetValue(layerName, out int i) ? i : -1;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }

        public override string ToString() => m_Mask.ToString();
    }
}
