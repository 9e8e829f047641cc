/*
 * Chooses a box prefab by weight, instantiates it under a parent at a local position and
 * initialises it.
 */
using System;
using UnityEngine;

[Serializable]
public class WeightBox{
    public Box prefab;
    public int weight;
}
[CreateAssetMenu(fileName = "ChooseBoxCfg", menuName = "Data/ChooseBoxCfg", order = 0)]
public class ChooseBoxCfg : ScriptableObject
{
    public WeightBox[] prefabs;

    public virtual void PutOnMap(Transform parent, Vector3 pos){
        Box dropBox = this.RandomBox(prefabs);
        Box box = Instantiate(dropBox,parent);
        box.transform.localPosition = pos;
        // Init runs right after Instantiate, before the box's Start, so the contents are rolled at
        // once.
        box.Init();
    }

    /// <summary>
    /// With weights 2, 2 and 6 the roll is in 0–9: 0–1 picks the first, 2–3 the second, 4–9 the
    /// third. A zero total returns the first.
    /// </summary>
    public Box RandomBox(WeightBox[] boxArray){
        int totalWeight = 0;
        for(int i = 0;i < boxArray.Length;i++) {
            totalWeight += boxArray[i].weight;
        }
        int currentWeight = UnityEngine.Random.Range(0, totalWeight);
        int sumWeight = 0;
        for(int i = 0;i < boxArray.Length;i++) {
            sumWeight += boxArray[i].weight;
            if(currentWeight < sumWeight) {
                return boxArray[i].prefab;
            }
        }
        return boxArray[0].prefab;
    }
}
