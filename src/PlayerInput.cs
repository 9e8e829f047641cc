using CnControls;
using UniRx;
using UnityEngine;

/// <summary>
/// Reads the on-screen joysticks and buttons (CnControls) every frame into the shared input
/// assets: the move and fire sticks, the fire button, the skill (jump) button and the E button.
/// With enable8dirValue on, the move stick snaps to the nearest of 8 directions.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public Vector2Value playerMoveAxis;
    public Vector2Value playerFireAxis;
    public BoolValue firePress;
    public UnitValue playerSkillSignal;
    public BoolValue playerEButton;
    public BoolValue enable8dirValue;

    public string moveHorizontal = "Horizontal";
    public string moveVertical = "Vertical";
    public string fireHorizontal = "FireHorizontal";
    public string fireVertical = "FireVertical";
    public string fireButton = "Fire";
    public string skillButton = "Jump";
    public string eButton = "EButton";

    void Update()
    {
        var move = new Vector2(CnInputManager.GetAxis(moveHorizontal), CnInputManager.GetAxis(moveVertical));
        if (enable8dirValue != null && enable8dirValue.prop.Value)
        {
            move = Snap8(move);
        }
        // A held stick is sent every frame, so the motion takes it up again once a dash or hit
        // reaction gives control back.
        if (move != Vector2.zero)
        {
            playerMoveAxis.prop.SetValueAndForceNotify(move);
        }
        else
        {
            playerMoveAxis.prop.Value = move;
        }
        playerFireAxis.prop.Value = new Vector2(CnInputManager.GetAxis(fireHorizontal), CnInputManager.GetAxis(fireVertical));
        firePress.prop.Value = CnInputManager.GetButton(fireButton);
        playerEButton.prop.Value = CnInputManager.GetButtonDown(eButton);
        if (CnInputManager.GetButtonDown(skillButton))
        {
            // Unit never changes, so the signal is forced.
            playerSkillSignal.prop.SetValueAndForceNotify(Unit.Default);
        }
    }

    /// <summary>
    /// Keeps the length and rounds the angle to a multiple of 45 degrees, e.g. (1, 0.8) becomes
    /// about (0.91, 0.91) and (1, 0.3) becomes about (1.04, 0).
    /// </summary>
    public static Vector2 Snap8(Vector2 v)
    {
        float length = v.magnitude;
        if (length == 0) return v;
        float step = Mathf.PI / 4;
        float angle = Mathf.Round(Mathf.Atan2(v.y, v.x) / step) * step;
        return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * length;
    }
}
