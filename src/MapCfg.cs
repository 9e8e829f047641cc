/*
 * Per-map settings: player movement mode, regeneration interval and regeneration count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MapCfg", menuName = "Data/MapCfg", order = 0)]
public class MapCfg : ScriptableObject
{
	public PlayerMoveType playerMoveType;

  public float reGenInterval = 300;
  public int reGenNum = 3;
}
