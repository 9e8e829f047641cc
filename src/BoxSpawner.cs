using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class BoxSpawner : MonoBehaviour, IPutable
{
    public ChooseBoxCfg cfg;


    public List<Vector3Int> m_Targets;
    Vector3 offset = new Vector3(0.5f, 0, 0);


    public void PutOn(MapManager map)
    {
        Grid grid = map.GetComponent<Grid>();
        if (grid == null)
        {
            return;
        }
        foreach (var key in m_Targets)
        {
            Vector3 _pt = grid.CellToLocal(key) + offset;
            _pt.z = 0;
            if (cfg != null)
            {
                cfg.PutOnMap(transform, _pt);
            }
            else
            {
                Debug.Log("---boxcfg null " + map.name);
            }
        }
    }
}
