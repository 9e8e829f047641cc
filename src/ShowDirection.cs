/*
 * Turns the object toward the player's move axis each time that value changes.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// 怪物朝向
/// </summary>
public class ShowDirection : MonoBehaviour
{

    public Vector2Value playerMoveAxis;

    private void Start()
    {
        playerMoveAxis.prop.Subscribe(v =>
        {
            OnAxis(v);
        }).AddTo(this);
    }

    /// <summary>
    /// 位移、扇形摇动
    /// </summary>
    void OnAxis(Vector2 v)
    {
        // Using v turned 90 degrees as the up vector points local x along v; for example, v =
        // (1,0) gives no rotation.
        var direction = Vector3.Cross(Vector3.forward, v);
        transform.localRotation = Quaternion.LookRotation(Vector3.forward, direction);
    }
}
