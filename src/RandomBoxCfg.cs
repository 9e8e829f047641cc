/*
 * Instantiates boxPrefab at a spawn point, gives it this asset's boxCfg, parents it to the point
 * and initialises it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RandomBoxCfg", menuName = "Data/RandomBoxCfg", order = 0)]
public class RandomBoxCfg:ScriptableObject
{
    public BoxCfg boxCfg;
    public Box boxPrefab;

    public void PutOnMap(Transform spawnPt, MapManager map)
    {
        Box box = Instantiate(boxPrefab);
        // Set before Init, because Init rolls the item from boxCfg.
        box.boxCfg = boxCfg;
        box.transform.SetParent(spawnPt);
        box.transform.position = spawnPt.position;

        box.Init();
    }
}
