/// <summary>
/// How MapSettings builds a map: CellularAutomata fills grass and sand cells, DungeonRoom lays
/// rooms joined by corridors.
/// </summary>
public enum Algorithm
{
    CellularAutomata,
    DungeonRoom
}
