using UnityEngine;

/// <summary>
/// One way of moving the player; PlayerControl.ChangeTo enables the one a map asks for.
/// </summary>
public abstract class PlayerMotion : MonoBehaviour
{
    public abstract Rigidbody2D GetRigidbody2D();

    /// <summary>
    /// Binds to the player and wires input; called again for every new run or revive.
    /// </summary>
    public abstract void Init(PlayerControl player);

    public abstract void OnDead();

    public abstract void OnHit();
}
