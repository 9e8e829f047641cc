/*
 * Puts boxes on boxOnMapCount spots taken from boxList, shuffling the list in place first so each
 * call picks different spots.
 */
using UnityEngine;

public class BoxSpawnPt : MonoBehaviour,IPutable
{
    public int boxOnMapCount;

    public RandomBoxCfg randomBoxCfg;
    public Transform[] boxList;

    public void PutOn(MapManager map){
        Shuffle();
        // boxOnMapCount must not exceed boxList.Length.
        for(int i = 0;i<boxOnMapCount;i++){
            Transform t = boxList[i];
            randomBoxCfg.PutOnMap(t,map);
        }
    }

    /// <summary>
    /// Each slot swaps with a random index anywhere in the list.
    /// </summary>
    private void Shuffle(){
        for (int i = 0; i < boxList.Length; i++){
            Transform temp = boxList[i];
            int randomIndex = UnityEngine.Random.Range(0,boxList.Length);
            boxList[i] = boxList[randomIndex];
            boxList[randomIndex] = temp;
        }
    }
}
