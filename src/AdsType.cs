/// <summary>
/// Where an ad is offered: replaying a level (ad door), the ad box, the cutscene, reviving.
/// </summary>
public enum AdsType
{
    replayLevel,
    AdBox,
    end,
    relive
}
