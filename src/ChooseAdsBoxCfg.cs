/*
 * Places the box only when the ad manager reports an AdBox ad as ready; otherwise nothing spawns.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChooseAdsBoxCfg", menuName = "Data/ChooseAdsBoxCfg", order = 0)]
public class ChooseAdsBoxCfg:ChooseBoxCfg
{
    public override void PutOnMap(Transform parent, Vector3 pos)
    {
        if(AdsManager.Instance!=null && AdsManager.Instance.IsReady(AdsType.AdBox))
        {
            // The weights are ignored and the first entry is always used.
            Box dropBox = prefabs[0].prefab;
            Box box = Instantiate(dropBox, parent);
            box.transform.localPosition = pos;
            box.Init();
        }
    }
}
