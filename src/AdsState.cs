/// <summary>
/// Progress of a shown ad; listeners act on Closed.
/// </summary>
public enum AdsState
{
    Started,
    Opened,
    Closed
}
