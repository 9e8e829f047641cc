/// <summary>
/// Outcome of an ad; newRound starts each ad so an older result is not taken for its own.
/// </summary>
public enum AdsResult
{
    newRound,
    Rewarded,
    Error,
    Skip
}
