/*
 * Linear price: with initPrice 10 and addPrice 5, sellTime 2 costs 20.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ConsoleBoxPriceCfg", menuName = "Data/ConsoleBoxPriceCfg", order = 0)]
public class ConsoleBoxPriceCfg:ScriptableObject{
    public int initPrice;
    public int addPrice;

    public int ComputePrice(int sellTime){
        return initPrice+ sellTime * addPrice;
    }
}
