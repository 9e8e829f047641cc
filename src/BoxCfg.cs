/*
 * Box contents and pricing: a weighted pick from boxItemList, a base price scaled by
 * finishRoundRatio plus a per-sale step, and a pooled effect for empty boxes.
 */
using System;
using UniRx;
using UnityEngine;
[Serializable]
public class ItemCfgWeight {
    public ItemCfg cfg;
    public int weight;
    public int itemNum=1;
}
[CreateAssetMenu(fileName = "BoxCfg", menuName = "Data/BoxCfg", order = 0)]
public class BoxCfg : ScriptableObject {
    public int initPrice;
    public int addPrice;
    public ItemCfgWeight[] boxItemList;

    public LocalPlayerValue localPlayer;
    public TimerEffect emptyEffectPrefab;
    /// <summary>
    /// Static, so every BoxCfg asset shares one pool; it is created by the first asset whose
    /// PutEmptyEffect runs with a prefab set.
    /// </summary>
    protected static ObjectPooler<TimerEffect> emptyEffectPool;

    void Init() {
        if (emptyEffectPool == null && emptyEffectPrefab != null) {
            emptyEffectPool = new ObjectPooler<TimerEffect>(emptyEffectPrefab, null);
            emptyEffectPool.PreloadAsync(3, 1).Subscribe();
        }
    }

    /// <summary>
    /// With weights 1 and 3 the total is 4 and the roll is in 0–3: 0 picks the first entry, 1–3 the
    /// second. A zero total makes the roll 0 and falls back to the first entry.
    /// </summary>
    public ItemCfgWeight GetRandomItem() {
        int totalWeight = 0;
        for(int i = 0;i < boxItemList.Length;i++) {
            totalWeight += boxItemList[i].weight;
        }
        int currentWeight = UnityEngine.Random.Range(0, totalWeight);
        int sumWeight = 0;
        for(int i = 0;i < boxItemList.Length;i++) {
            sumWeight += boxItemList[i].weight;
            if(currentWeight < sumWeight) {
                return boxItemList[i];
            }
        }
        return boxItemList[0];
    }

    public int InitPrice(){
        // initPrice 10 with ratio 1.5 gives 15.
        return Mathf.RoundToInt(initPrice*DataStore.Instance.finishRoundRatio);
    }

    public int ComputePrice(int sellTime){
        return InitPrice()+ sellTime * addPrice;
    }

    public void PutEmptyEffect(Vector3 pos) {
        Init();
        if (emptyEffectPool != null) {
            TimerEffect te = emptyEffectPool.Rent();
            te.Init(emptyEffectPool,pos, Quaternion.identity);
        }
    }

}
