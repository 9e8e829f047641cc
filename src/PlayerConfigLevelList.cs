/*
 * ScriptableObject asset that holds one PlayerConfig per level; GetLevel returns a new default
 * PlayerConfig for any index outside the array.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "PlayerConfigLevelList", menuName = "Player/PlayerConfigLevelList", order = 0)]
public class PlayerConfigLevelList : ScriptableObject
{
    public PlayerConfig[] cfgs;

    public PlayerConfig GetLevel(int l)
    {
        if(l >= 0 && l < cfgs.Length)
        {
            return cfgs[l];
        }
        return new PlayerConfig();
    }

    public int LevelLength()
    {
        return cfgs.Length;
    }
}
