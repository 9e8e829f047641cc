/// <summary>
/// How the player moves on a map (MapCfg.playerMoveType): OnFoot uses PlayerOnFootControl,
/// OnMobile uses PlayerOnMobileControl.
/// </summary>
public enum PlayerMoveType
{
    OnFoot,
    OnMobile
}
