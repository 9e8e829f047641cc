/// <summary>
/// Steps of LevelGenerator, in the order it goes through them.
/// </summary>
public enum MapGenerateState
{
    Start,
    Creating,
    RenderMap,
    AfterRenderMap,
    Spawning,
    End
}
