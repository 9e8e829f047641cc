/*
 * Places random enemies on a map at every cell tagged with the swarm difficulty property. Higher
 * local player levels make a spawn more likely.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour, IPutable
{
    public PlayerConfigLevelList levelList;
    public const string k_SwarmDifficultyProperty = "SwarmDifficulty";
    public EnemyCfg[] cfgs;
    public LocalPlayerValue localPlayer;
    public MapSettings mapSetting;
    int fuzzPara = 5;
    public void PutOn(MapManager map)
    {

        var gridInfo = map.GetComponent<UnityEngine.Tilemaps.GridInformation>();
        var grid = map.GetComponent<Grid>();

        if (grid == null || gridInfo == null)
        {
            return;
        }
        foreach (var position in gridInfo.GetAllPositions(k_SwarmDifficultyProperty))
        {
            // Both values use integer division by fuzzPara. With 40 levels and player level 12,
            // all is 8 and cur is 2, so r in 0 to 7 spawns on 0, 1 or 2: three chances in eight.
            int all = levelList.LevelLength()/fuzzPara;
            int cur = localPlayer.prop.Value.cfgCtrl.playerLevel.Value/fuzzPara;
            int r = Random.Range(0, all);
            if (r <= cur)
            {
                // A null entry picked from cfgs spawns nothing at that cell.
                var cfg = cfgs[Random.Range(0, cfgs.Length)];
                var pos = grid.transform.position + grid.GetCellCenterLocal(position);
                pos.z = 0;
                if (cfg != null)
                {
                    cfg.PutEnemy(pos, map);
                        
                }
            }
            
        }
    }
}
