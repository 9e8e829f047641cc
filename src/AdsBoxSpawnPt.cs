/*
 * Places ad boxes on the map only when an AdBox ad is ready, choosing boxOnMapCount random points
 * from boxList.
 */
using UnityEngine;
//使用广告可以生成广告宝箱
public class AdsBoxSpawnPt : MonoBehaviour, IPutable
{
    public int boxOnMapCount;
    public RandomBoxCfg randomBoxCfg;
    public Transform[] boxList;

    public void PutOn(MapManager map)
    {
        if (AdsManager.Instance!=null&&AdsManager.Instance.IsReady(AdsType.AdBox))
        {
            Shuffle();
            // Takes the first boxOnMapCount entries of the shuffled array; for example, 2 of 5
            // points each get a box.
            for (int i = 0; i < boxOnMapCount; ++i)
            {
                Transform p = boxList[i];
                randomBoxCfg.PutOnMap(p, map);
            }
        }
    }

    void Shuffle()
    {
        for (int i = 0; i < boxList.Length; i++)
        {
            Transform tmp = boxList[i];
            // Each position swaps with any index, itself included.
            int randomIndex = Random.Range(0, boxList.Length);
            boxList[i] = boxList[randomIndex];
            boxList[randomIndex] = tmp;
        }
    }
}
